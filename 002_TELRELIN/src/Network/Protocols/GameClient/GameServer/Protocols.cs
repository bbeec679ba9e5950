/*
 * Defines network messages and value records that each convert to and from two forms: a binary
 * buffer built with BinaryPacker and BinaryUnpacker, and a comma-separated text form built by
 * DefaultToString and read back by DefaultParse. Each constructor stamps the message's ProtocolID,
 * and the two static Load overloads create an instance and fill it from bytes or from text. In
 * both forms the inherited base members come first and then the class's own fields in one fixed
 * order, and each reader consumes fields in exactly the order its writer produced them. Nested
 * records are written and read through PackProtocolBase and GetProtocolBase with a false flag, and
 * appear in braces in the text form. ItemProb extends ItemCnt by chaining each step to it and then
 * adding one float.
 */
using System;
using TELRELIN.Network.Protocols;
using Network.Misc;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 击杀履历冒险boss 所有人血量同步
	/// </summary>
    public class M2A_UpdateEncounterBoss: ProtocolBase
    {
        /// <summary>
        /// Starts as an empty array, so PackArray and ArrayToString have a non-null array when the
        /// caller never assigns one. UnpackMembers and DefaultParse replace the whole array rather
        /// than filling it.
        /// </summary>
        public long[]                 LoginID = new long[0];//角色ID
		public uint                   BossID;//bossid
		/// <summary>
		/// Signed value printed in hex by DefaultToString, so a negative HP such as -1 appears as
		/// ffffffff.
		/// </summary>
		public int                    iBossHP;//boss hp


		/// <summary>
		/// Because the ID is set here, every instance, including those made by Load, carries this
		/// message's ID before any unpack. DefaultUnpack called with unpackID true overwrites it
		/// with the ID read from the buffer.
		/// </summary>
		public M2A_UpdateEncounterBoss()
		{
            ID = ProtocolID.M2A_UpdateEncounterBoss;
		}

		/// <summary>
		/// Only creates the object and hands the bytes to the inherited Unpack. Whether an ID
		/// header is expected is not decided in this method.
		/// </summary>
		public static M2A_UpdateEncounterBoss Load( byte[] UnpackData )
		{
			M2A_UpdateEncounterBoss r = new M2A_UpdateEncounterBoss();
			r.Unpack( UnpackData );
			return r;
		}

		/// <summary>
		/// Returns whatever Parse leaves in the fields. Nothing here checks that the text parsed
		/// completely.
		/// </summary>
		public static M2A_UpdateEncounterBoss Load( string p )
		{
			M2A_UpdateEncounterBoss t = new M2A_UpdateEncounterBoss();
			t.Parse( p );
			return t;
		}

		/// <summary>
		/// Writes into a fresh packer and stores the finished buffer in Data. With packID true the
		/// ID goes first as a uint. DefaultUnpack reads it back only when unpackID is true, so if
		/// the two flags differ the ID bytes are read as member data, or member data as the ID.
		/// </summary>
		public override void DefaultPack( bool packID )
		{
			BinaryPacker packer = new BinaryPacker();
			if ( packID )
				packer.PackU32( (uint)ID );
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// Wire layout is base members, then LoginID, BossID and iBossHP. UnpackMembers reads them
		/// back by position with matching types, so any change to the order or a type has to be
		/// made on both sides.
		/// </summary>
		public override void PackMembers( ref BinaryPacker packer )
		{
			base.PackMembers( ref packer );
			packer.PackArray(LoginID);
			packer.Pack_uint32(BossID);
			packer.Pack_int32(iBossHP);
		}

		/// <summary>
		/// UnpackedIndex keeps the unpacker's Index after the last field. That is how far into
		/// UnpackData this message reached, including the ID when unpackID is true.
		/// </summary>
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			BinaryUnpacker unpacker = new BinaryUnpacker( UnpackData );
			if ( unpackID )
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
			// GetArray_int64 is the reader paired with PackArray on a long array. It assigns a new
			// array to LoginID.
			LoginID = Unpacker.GetArray_int64();
			BossID = Unpacker.Get_uint32();
			iBossHP = Unpacker.Get_int32();
		}

		/// <summary>
		/// The base part is wrapped as "{...}," only when it is non-empty, and every field after it
		/// ends with a comma. For example, with an empty base part, BossID 255 and iBossHP 1000,
		/// the output ends in ",ff,3e8,", following whatever ArrayToString produced for LoginID.
		/// </summary>
		public override string DefaultToString()
		{
			string r = base.DefaultToString();
			if( r != string.Empty )
				r = "{" + r + "}," ;
			r += ArrayToString( LoginID ) + ",";
			r += BossID.ToString("x") + ",";
			r += iBossHP.ToString("x") + ",";
			return r;
		}

		/// <summary>
		/// An empty string returns true and leaves every field unchanged. Fields are consumed in
		/// DefaultToString's order, and on a false return the fields parsed before the failure keep
		/// their new values.
		/// </summary>
		public override bool DefaultParse( ref string p )
		{
			if( p == string.Empty )
				return true;

			// A leading brace marks the base part. The base parses from t, the text after the
			// brace, and then p jumps past the first "}," left in t. If the base parse returns
			// false or no "}," remains, p is left unchanged, still beginning with the brace, and
			// the field parsers start there.
			if( p[ 0 ] == '{' )
			{
				string t = p.Substring( 1 );
				if( base.DefaultParse( ref t ) )
				{
					int i = t.IndexOf( "}," );
					if( i >= 0 )
						p = t.Substring( i + 2 );
				}
			}

			// ParseArray fills LoginID through out, so the previous array is replaced even before
			// the later fields are checked.
			if( !ParseArray( ref p, out LoginID ) )
				return false;

			if( !ParseUInt( ref p, ref BossID ) )
				return false;

            if (!ParseInt(ref p, ref iBossHP))
				return false;

			return true;
		}
	}

	/// <summary>
	/// 击杀履历冒险boss 所有人血量同步
	/// </summary>
    public class A2M_UpdateEncounterBoss : ProtocolBase
    {
        /// <summary>
        /// Holds one long, where M2A_UpdateEncounterBoss holds an array of them.
        /// </summary>
        public long                 LoginID;//角色ID
        /// <summary>
        /// Both records are created up front, so PackMembers and DefaultToString always have
        /// objects to call into. UnpackMembers and DefaultParse replace them with new references,
        /// so copies of the old references held elsewhere stop matching these fields.
        /// </summary>
        public DB_AWARD_RECORD      AwardRecord = new DB_AWARD_RECORD();
        public DB_ENCOUNTERBATTLE_DATA DBEncounter = new DB_ENCOUNTERBATTLE_DATA();

        public A2M_UpdateEncounterBoss()
		{
            ID = ProtocolID.A2M_UpdateEncounterBoss;
		}

        public static A2M_UpdateEncounterBoss Load(byte[] UnpackData)
		{
            A2M_UpdateEncounterBoss r = new A2M_UpdateEncounterBoss();
			r.Unpack( UnpackData );
			return r;
		}

        public static A2M_UpdateEncounterBoss Load(string p)
		{
            A2M_UpdateEncounterBoss t = new A2M_UpdateEncounterBoss();
			t.Parse( p );
			return t;
		}

		public override void DefaultPack( bool packID )
		{
			BinaryPacker packer = new BinaryPacker();
			if ( packID )
				packer.PackU32( (uint)ID );
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
			base.PackMembers( ref packer );
            packer.Pack_int64(LoginID);
            // The false flag here must match the one given to GetProtocolBase for the same field
            // in UnpackMembers, because both readers and writers use it for every nested record.
            packer.PackProtocolBase((ProtocolBase)AwardRecord, false);
            packer.PackProtocolBase((ProtocolBase)DBEncounter, false);
		}

		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			BinaryUnpacker unpacker = new BinaryUnpacker( UnpackData );
			if ( unpackID )
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
            // Reads in PackMembers' order: base members, LoginID, AwardRecord, DBEncounter.
            LoginID = Unpacker.Get_int64();
            AwardRecord = Unpacker.GetProtocolBase<DB_AWARD_RECORD>(false);
            DBEncounter = Unpacker.GetProtocolBase<DB_ENCOUNTERBATTLE_DATA>(false);
		}

		public override string DefaultToString()
		{
			string r = base.DefaultToString();
			if( r != string.Empty )
				r = "{" + r + "}," ;
            // Each nested record is printed in braces with a trailing comma. For example, LoginID
            // 31 with records printing A and B gives "1f,{A},{B},".
            r += LoginID.ToString("x") + ",";
            r += "{" + AwardRecord.ToString() + "},";
            r += "{" + DBEncounter.ToString() + "},";
			return r;
		}

		public override bool DefaultParse( ref string p )
		{
			if( p == string.Empty )
				return true;

			if( p[ 0 ] == '{' )
			{
				string t = p.Substring( 1 );
				if( base.DefaultParse( ref t ) )
				{
					int i = t.IndexOf( "}," );
					if( i >= 0 )
						p = t.Substring( i + 2 );
				}
			}

            // LoginID is read first, and each ParseProtocol call then assigns a new record through
            // out.
            if (!ParseLong(ref p, ref LoginID))
				return false;

            if (!ParseProtocol<DB_AWARD_RECORD>(ref p, out AwardRecord))
				return false;

            if (!ParseProtocol<DB_ENCOUNTERBATTLE_DATA>(ref p, out DBEncounter))
				return false;

			return true;
		}
	}
	/// <summary>
	/// 击杀履历冒险boss 所有人血量同步
	/// </summary>
    public class M2C_UpdateEncounterBoss : ProtocolBase
    {
        /// <summary>
        /// Carries the same two records as A2M_UpdateEncounterBoss but no LoginID, so the binary
        /// layout is base members, then AwardRecord, then DBEncounter.
        /// </summary>
        public DB_AWARD_RECORD AwardRecord = new DB_AWARD_RECORD();
        public DB_ENCOUNTERBATTLE_DATA DBEncounter = new DB_ENCOUNTERBATTLE_DATA();

        public M2C_UpdateEncounterBoss()
		{
            ID = ProtocolID.M2C_UpdateEncounterBoss;
		}

        public static M2C_UpdateEncounterBoss Load(byte[] UnpackData)
		{
            M2C_UpdateEncounterBoss r = new M2C_UpdateEncounterBoss();
			r.Unpack( UnpackData );
			return r;
		}

        public static M2C_UpdateEncounterBoss Load(string p)
		{
            M2C_UpdateEncounterBoss t = new M2C_UpdateEncounterBoss();
			t.Parse( p );
			return t;
		}

		public override void DefaultPack( bool packID )
		{
			BinaryPacker packer = new BinaryPacker();
			if ( packID )
				packer.PackU32( (uint)ID );
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
			base.PackMembers( ref packer );
			// Packed in the same order, and with the same false flag, that UnpackMembers uses to
			// read them.
			packer.PackProtocolBase((ProtocolBase)AwardRecord, false);
			packer.PackProtocolBase((ProtocolBase)DBEncounter, false);
		}

		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			BinaryUnpacker unpacker = new BinaryUnpacker( UnpackData );
			if ( unpackID )
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
            AwardRecord = Unpacker.GetProtocolBase<DB_AWARD_RECORD>(false);
            DBEncounter = Unpacker.GetProtocolBase<DB_ENCOUNTERBATTLE_DATA>(false);
		}

		public override string DefaultToString()
		{
			string r = base.DefaultToString();
			if( r != string.Empty )
				r = "{" + r + "}," ;
            // Gives "{A},{B}," for records printing A and B, after the braced base part if there
            // is one.
            r += "{" + AwardRecord.ToString() + "},";
            r += "{" + DBEncounter.ToString() + "},";
			return r;
		}

		public override bool DefaultParse( ref string p )
		{
			if( p == string.Empty )
				return true;

			if( p[ 0 ] == '{' )
			{
				string t = p.Substring( 1 );
				if( base.DefaultParse( ref t ) )
				{
					int i = t.IndexOf( "}," );
					if( i >= 0 )
						p = t.Substring( i + 2 );
				}
			}

            // The first ParseProtocol starts wherever the base-part handling left p.
            if (!ParseProtocol<DB_AWARD_RECORD>(ref p, out AwardRecord))
				return false;

            if (!ParseProtocol<DB_ENCOUNTERBATTLE_DATA>(ref p, out DBEncounter))
				return false;

			return true;
		}
	}

	/// <summary>
	/// 请求开启AB的Item
	/// </summary>
    public class C2M_CheckOpenEncounterBattleItem : ProtocolBase
    {

		/// <summary>
		/// Has no fields of its own. Its binary form is the optional ID plus the base members, and
		/// its text form is only the braced base part, which may be empty.
		/// </summary>
		public C2M_CheckOpenEncounterBattleItem()
		{
            ID = ProtocolID.C2M_CheckOpenEncounterBattleItem;
		}

        public static C2M_CheckOpenEncounterBattleItem Load(byte[] UnpackData)
		{
            C2M_CheckOpenEncounterBattleItem r = new C2M_CheckOpenEncounterBattleItem();
			r.Unpack( UnpackData );
			return r;
		}

        public static C2M_CheckOpenEncounterBattleItem Load(string p)
		{
            C2M_CheckOpenEncounterBattleItem t = new C2M_CheckOpenEncounterBattleItem();
			t.Parse( p );
			return t;
		}

		public override void DefaultPack( bool packID )
		{
			BinaryPacker packer = new BinaryPacker();
			if ( packID )
				packer.PackU32( (uint)ID );
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
			// Forwards to the base only, so the member bytes are exactly the base members' bytes.
			base.PackMembers( ref packer );
		}

		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			BinaryUnpacker unpacker = new BinaryUnpacker( UnpackData );
			if ( unpackID )
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
		}

		public override string DefaultToString()
		{
			string r = base.DefaultToString();
			if( r != string.Empty )
				r = "{" + r + "}," ;
			return r;
		}

		/// <summary>
		/// Every path returns true, so even text whose base part fails to parse is reported as
		/// parsed.
		/// </summary>
		public override bool DefaultParse( ref string p )
		{
			if( p == string.Empty )
				return true;

			if( p[ 0 ] == '{' )
			{
				string t = p.Substring( 1 );
				if( base.DefaultParse( ref t ) )
				{
					int i = t.IndexOf( "}," );
					if( i >= 0 )
						p = t.Substring( i + 2 );
				}
			}

			return true;
		}
	}



	/// <summary>
	/// 请求开启AB的Item
	/// </summary>
    public class M2C_CheckOpenEncounterBattleItem : ProtocolBase
    {
        /// <summary>
        /// Holds a single item record. M2C_GetEncounterBattleAward carries an array of the same
        /// type.
        /// </summary>
        public DB_ITEM_DATA         DBItem = new DB_ITEM_DATA();
		public M2C_CheckOpenEncounterBattleItem()
		{
            ID = ProtocolID.M2C_CheckOpenEncounterBattleItem;
		}

        public static M2C_CheckOpenEncounterBattleItem Load(byte[] UnpackData)
		{
            M2C_CheckOpenEncounterBattleItem r = new M2C_CheckOpenEncounterBattleItem();
			r.Unpack( UnpackData );
			return r;
		}

        public static M2C_CheckOpenEncounterBattleItem Load(string p)
		{
            M2C_CheckOpenEncounterBattleItem t = new M2C_CheckOpenEncounterBattleItem();
			t.Parse( p );
			return t;
		}

		public override void DefaultPack( bool packID )
		{
			BinaryPacker packer = new BinaryPacker();
			if ( packID )
				packer.PackU32( (uint)ID );
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
			base.PackMembers( ref packer );
			// Packed with the same false flag that GetProtocolBase receives in UnpackMembers.
			packer.PackProtocolBase(DBItem,false);
		}

		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			BinaryUnpacker unpacker = new BinaryUnpacker( UnpackData );
			if ( unpackID )
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
			DBItem = Unpacker.GetProtocolBase<DB_ITEM_DATA>(false);
		}

		public override string DefaultToString()
		{
			string r = base.DefaultToString();
			if( r != string.Empty )
				r = "{" + r + "}," ;
			// The item record is printed in braces with a trailing comma, as "{X}," for a record
			// printing X.
			r += "{" + DBItem.ToString() + "}," ;
			return r;
		}

		public override bool DefaultParse( ref string p )
		{
			if( p == string.Empty )
				return true;

			if( p[ 0 ] == '{' )
			{
				string t = p.Substring( 1 );
				if( base.DefaultParse( ref t ) )
				{
					int i = t.IndexOf( "}," );
					if( i >= 0 )
						p = t.Substring( i + 2 );
				}
			}

            // ParseProtocol assigns DBItem through out, replacing the record created at
            // construction.
            if (!ParseProtocol<DB_ITEM_DATA>(ref p, out DBItem))
				return false;

			return true;
		}
	}


    /// <summary>
    /// Has the same shape as C2M_CheckOpenEncounterBattleItem. Packed with packID false, the two
    /// produce identical bytes, so only the ID tells them apart.
    /// </summary>
    public class C2M_GetEncounterBattleAward : ProtocolBase
    {
        public C2M_GetEncounterBattleAward()
        {
            ID = ProtocolID.C2M_GetEncounterBattleAward;
        }

        public static C2M_GetEncounterBattleAward Load(byte[] UnpackData)
        {
            C2M_GetEncounterBattleAward r = new C2M_GetEncounterBattleAward();
            r.Unpack(UnpackData);
            return r;
        }

        public static C2M_GetEncounterBattleAward Load(string p)
        {
            C2M_GetEncounterBattleAward t = new C2M_GetEncounterBattleAward();
            t.Parse(p);
            return t;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            string r = base.DefaultToString();
            if (r != string.Empty)
                r = "{" + r + "},";
            return r;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string t = p.Substring(1);
                if (base.DefaultParse(ref t))
                {
                    int i = t.IndexOf("},");
                    if (i >= 0)
                        p = t.Substring(i + 2);
                }
            }

            // Reached on every path that does not return early, so this method never returns
            // false.
            return true;
        }
    }

    /// <summary>
    /// 领取奖励成功通知
    /// </summary>
    public class M2C_GetEncounterBattleAward : ProtocolBase
    {
        /// <summary>
        /// Starts as an empty array, so packing and DefaultToString have an array when no items are
        /// set.
        /// </summary>
        public DB_ITEM_DATA[] DBItem = new DB_ITEM_DATA[0];
        public DB_AWARD_RECORD AwardRecord = new DB_AWARD_RECORD();
        public M2C_Resources Resources = new M2C_Resources();
        public M2C_UpdatePoint Points = new M2C_UpdatePoint();
        /// <summary>
        /// Starts empty, so DefaultToString appends only a comma for it.
        /// </summary>
        public string pNote = string.Empty;

        public M2C_GetEncounterBattleAward()
        {
            ID = ProtocolID.M2C_GetEncounterBattleAward;
        }

        public static M2C_GetEncounterBattleAward Load(byte[] UnpackData)
        {
            M2C_GetEncounterBattleAward r = new M2C_GetEncounterBattleAward();
            r.Unpack(UnpackData);
            return r;
        }

        public static M2C_GetEncounterBattleAward Load(string p)
        {
            M2C_GetEncounterBattleAward t = new M2C_GetEncounterBattleAward();
            t.Parse(p);
            return t;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Layout is base members, the item array, AwardRecord, Resources, Points, and then pNote.
        /// Resources and Points are full message classes embedded as records with the false flag.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(DBItem);
            packer.PackProtocolBase((ProtocolBase)AwardRecord, false);
            packer.PackProtocolBase((ProtocolBase)Resources, false);
            packer.PackProtocolBase((ProtocolBase)Points, false);
            packer.Pack_string(pNote);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // GetArray_ProtocolBase of DB_ITEM_DATA is the reader paired with PackArray on the
            // record array.
            DBItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            AwardRecord = Unpacker.GetProtocolBase<DB_AWARD_RECORD>(false);
            Resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
            Points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
            pNote = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string r = base.DefaultToString();
            if (r != string.Empty)
                r = "{" + r + "},";
            r += ArrayToString(DBItem) + ",";
            r += "{" + AwardRecord.ToString() + "},";
            r += "{" + Resources.ToString() + "},";
            r += "{" + Points.ToString() + "},";
            // The only field that is not numeric or braced: pNote is appended as-is, followed by a
            // comma.
            r += pNote + ",";
            return r;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string t = p.Substring(1);
                if (base.DefaultParse(ref t))
                {
                    int i = t.IndexOf("},");
                    if (i >= 0)
                        p = t.Substring(i + 2);
                }
            }

            // Five fields are parsed in DefaultToString's order, ending with the string, and any
            // failure stops at that field.
            if (!ParseArray<DB_ITEM_DATA>(ref p, out DBItem))
                return false;

            if (!ParseProtocol<DB_AWARD_RECORD>(ref p, out AwardRecord))
                return false;

            if (!ParseProtocol<M2C_Resources>(ref p, out Resources))
                return false;

            if (!ParseProtocol<M2C_UpdatePoint>(ref p, out Points))
                return false;

            if (!ParseString(ref p, ref pNote))
                return false;

            return true;
        }

    }

	/// <summary>
	/// One message covers every kind of action. cType says which kind it is, but PackMembers writes
	/// all the fields whatever cType holds, so fields that kind does not use travel with their
	/// current values, which are zero unless set.
	/// </summary>
	public class C2M_PlayerAct : ProtocolBase
    {
        /// <summary>
        /// Values follow declaration order: None 0, Hero_Move 1, Use_Hero_Skill 2, Show_Expression
        /// 3, Exit 4, Revive 5.
        /// </summary>
        public enum Type : byte
        {
            None = 0, 
            Hero_Move, 

            Use_Hero_Skill, 
            Show_Expression, 
            Exit, 
            Revive, 
        }

        /// <summary>
        /// Values follow declaration order: None 0, HeroSkill 1, EquipSkill 2.
        /// </summary>
        public enum SkillType : byte
        {
            None = 0, 
            HeroSkill, 
            EquipSkill
        }

		/// <summary>
		/// Noword is another name for NoWord (4), and the Battle_ members reuse 0 to 6, so several
		/// names share a value: Battle_Info equals None and Battle_Release equals Sad.
		/// Enum.ToString on a shared value can return any one of its names.
		/// </summary>
		public enum ExpressionType : byte
		{
			None = 0,
			Happy  =1,
			Angry = 2,
			Sad = 3,
			NoWord = 4,
			Noword = NoWord,
			// The event codes that BattleHeroTip hands to BattleWnd.BattleHeroTipCallBack.
			Battle_Info = 0, Battle_Abort = 1, Battle_Range_Onset = 2, Battle_Release = 3,
			Battle_Range_Release = 4, Battle_Range_Abort = 5, Battle_Skill_Change = 6,
		}

        /// <summary>Type under the names that BattleWnd uses.</summary>
        public enum BattleType : byte
        {
            /// <summary>
            /// These equal Type's values: BattleMove 1, SkillUse 2, BattleExpression 3, BattleExit
            /// 4, BattleRevive 5. (byte)BattleType.BattleExit is 4, the same byte as Type.Exit, so
            /// either enum can supply cType.
            /// </summary>
            BattleMove = Type.Hero_Move, SkillUse = Type.Use_Hero_Skill, BattleExpression = Type.Show_Expression,
            BattleExit = Type.Exit, BattleRevive = Type.Revive
        }

        /// <summary>BAction.AttackType under the names that BattleWnd uses.</summary>
        public enum AutoUseType : byte
        {
            /// <summary>
            /// The numbers come from BAction.AttackType, so changing that enum changes these, and
            /// its values have to fit in a byte.
            /// </summary>
            Attack = BAction.AttackType.NormalAttack, Hero = BAction.AttackType.HeroSkill,
            Equip = BAction.AttackType.EquipSkill, Monster_Skill = BAction.AttackType.MonsterSkill
        }

        public long lPlayerID;
        /// <summary>
        /// A raw byte rather than Type, so any value from 0 to 255 round-trips, including values
        /// with no Type member.
        /// </summary>
        public byte cType;

        // Hero Move
        public long lHeroID;
        /// <summary>
        /// Starts at (0, 0), so acts other than a move still pack and print a vector.
        /// </summary>
        public fVector2 vPos = new fVector2(0.0f, 0.0f);

        // Use hero skill
        public long lTarHeroID;
        public byte cExpressionType;

        public byte cSkillType;

        public C2M_PlayerAct()
        {
			ID = ProtocolID.C2M_PlayerAct;
        }


        public static C2M_PlayerAct Load(byte[] UnpackData)
        {
            C2M_PlayerAct r = new C2M_PlayerAct();
            r.Unpack(UnpackData);
            return r;
        }

        public static C2M_PlayerAct Load(string p)
        {
            C2M_PlayerAct t = new C2M_PlayerAct();
            t.Parse(p);
            return t;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Order on the wire is lPlayerID, cType, lHeroID, vPos, lTarHeroID, cExpressionType,
        /// cSkillType. UnpackMembers and DefaultParse follow the same sequence.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lPlayerID);
            packer.Pack_byte(cType);
            packer.Pack_int64(lHeroID);
            packer.PackProtocolBase(vPos, false);
            packer.Pack_int64(lTarHeroID);
            packer.Pack_byte(cExpressionType);
            packer.Pack_byte(cSkillType);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lPlayerID = Unpacker.Get_int64();
            cType = Unpacker.Get_byte();
            lHeroID = Unpacker.Get_int64();
            vPos = Unpacker.GetProtocolBase<fVector2>(false);
            lTarHeroID = Unpacker.Get_int64();
            cExpressionType = Unpacker.Get_byte();
            cSkillType = Unpacker.Get_byte();
            
        }

        /// <summary>
        /// Longs print in hex, so a lPlayerID of -1 appears as ffffffffffffffff. vPos is printed in
        /// braces.
        /// </summary>
        public override string DefaultToString()
        {
            string r = base.DefaultToString();
            if (r != string.Empty)
                r = "{" + r + "},";
            r += lPlayerID.ToString("x") + ",";
            r += cType.ToString("x") + ",";
            r += lHeroID.ToString("x") + ",";
            r += "{" + vPos.ToString() + "},";
            r += lTarHeroID.ToString("x") + ",";
            r += cExpressionType.ToString("x") + ",";
            r += cSkillType.ToString("x") + ",";
            return r;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string t = p.Substring(1);
                if (base.DefaultParse(ref t))
                {
                    int i = t.IndexOf("},");
                    if (i >= 0)
                        p = t.Substring(i + 2);
                }
            }

            // Seven fields are read in DefaultToString's order, and a failure at any of them
            // leaves the later fields at their previous values.
            if (!ParseLong(ref p, ref lPlayerID))
                return false;

            if (!ParseByte(ref p, ref cType))
                return false;

            if (!ParseLong(ref p, ref lHeroID))
                return false;

            if (!ParseProtocol<fVector2>(ref p, out vPos))
                return false;

            if (!ParseLong(ref p, ref lTarHeroID))
                return false;

            if (!ParseByte(ref p, ref cExpressionType))
                return false;

            if (!ParseByte(ref p, ref cSkillType))
                return false;

            return true;
        }


	}

    /// <summary>
    /// 物品和数量
    /// </summary>
    public class ItemCnt : ProtocolBase
    {
        /// <summary>
        /// Both values are unsigned, so DefaultToString prints them in hex without a sign.
        /// </summary>
        public uint uItemID; //!< 道具ID
        public uint uNum; //!< 数量


        /// <summary>
        /// ItemProb's parameterless constructor chains here, so this ID assignment runs first and
        /// ItemProb then overwrites it.
        /// </summary>
        public ItemCnt(): base()
        {
            ID = ProtocolID.ItemCnt;
        }

        /// <summary>
        /// Fills the two fields only. The parameterless constructor does not run on this path, so
        /// its ID assignment does not either.
        /// </summary>
        public ItemCnt(uint itemID, uint num)
        {
            uItemID = itemID;
            uNum = num;
        }

        public static ItemCnt Load(byte[] UnpackData)
        {
            ItemCnt r = new ItemCnt();
            r.Unpack(UnpackData);
            return r;
        }

        public static ItemCnt Load(string p)
        {
            ItemCnt t = new ItemCnt();
            t.Parse(p);
            return t;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Layout is base members, uItemID, uNum. ItemProb calls this method first and appends its
        /// float after it.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32(uItemID);
            packer.Pack_uint32(uNum);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uItemID = Unpacker.Get_uint32();
            uNum = Unpacker.Get_uint32();
        }

        public override string DefaultToString()
        {
            string r = base.DefaultToString();
            if (r != string.Empty)
                r = "{" + r + "},";
            // For example, item 1001 with count 5 prints as "3e9,5,".
            r += uItemID.ToString("x") + ",";
            r += uNum.ToString("x") + ",";
            return r;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string t = p.Substring(1);
                if (base.DefaultParse(ref t))
                {
                    int i = t.IndexOf("},");
                    if (i >= 0)
                        p = t.Substring(i + 2);
                }
            }

            // The item ID is parsed before the count, matching DefaultToString.
            if (!ParseUInt(ref p, ref uItemID))
                return false;

            if (!ParseUInt(ref p, ref uNum))
                return false;

            return true;
        }
    }

    /// <summary>
    /// 物品和数量和概率
    /// </summary>
    public class ItemProb : ItemCnt
    {
        public float fProb; //!< 概率



        /// <summary>
        /// ItemCnt() runs first and sets ItemCnt's ID, and the assignment here replaces it with
        /// ItemProb's.
        /// </summary>
        public ItemProb()
            : base()
        {
            ID = ProtocolID.ItemProb;
        }

        /// <summary>
        /// Chains to ItemCnt(itemID, num), so neither class's ID assignment runs when this
        /// constructor is used.
        /// </summary>
        public ItemProb(uint itemID, uint num, float prob): base(itemID, num)
        {
            fProb = prob;
        }

        /// <summary>
        /// The new modifier hides ItemCnt.Load, so calling it through ItemProb yields an ItemProb,
        /// while calling ItemCnt.Load yields a plain ItemCnt.
        /// </summary>
        public static new ItemProb Load(byte[] UnpackData)
        {
            ItemProb r = new ItemProb();
            r.Unpack(UnpackData);
            return r;
        }


        public static new ItemProb Load(string p)
        {
            ItemProb t = new ItemProb();
            t.Parse(p);
            return t;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// base here is ItemCnt, so the layout is ProtocolBase members, uItemID, uNum, and then
        /// fProb, read back in the same order by UnpackMembers.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_single(fProb);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            fProb = Unpacker.Get_single();
        }

        /// <summary>
        /// base here is ItemCnt's DefaultToString, so the ItemCnt part gets wrapped in braces. If
        /// it prints "3e9,5,", the result is "{3e9,5,},0.5,". The invariant culture keeps '.' as
        /// the decimal point, so the number never adds a comma next to the field separators.
        /// </summary>
        public override string DefaultToString()
        {
            string r = base.DefaultToString();
            if (r != string.Empty)
                r = "{" + r + "},";
            r += fProb.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            return r;
        }

        /// <summary>
        /// Takes the text back apart. From "{3e9,5,},0.5,", ItemCnt.DefaultParse reads from
        /// "3e9,5,},0.5,", the first "}," left is skipped, and ParseFloat receives "0.5,".
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string t = p.Substring(1);
                if (base.DefaultParse(ref t))
                {
                    int i = t.IndexOf("},");
                    if (i >= 0)
                        p = t.Substring(i + 2);
                }
            }

            if (!ParseFloat(ref p, ref fProb))
                return false;

            return true;
        }
    }

    /// <summary>
	/// 科技属性
	/// </summary>
    public class TechAttr : ProtocolBase
    {
        /// <summary>
        /// Declares only None. cType is stored as a raw byte and is not checked against this enum.
        /// </summary>
        public enum Type : byte
        {
            None = 0, //无
        }

        public byte cType; //<! 类型
        /// <summary>
        /// Printed with the invariant culture, so the decimal separator is always '.' and never
        /// collides with the comma separators.
        /// </summary>
        public float fEffect; //<! 效果


        public TechAttr()
        {
            ID = ProtocolID.TechAttr;
        }

        public static TechAttr Load(byte[] UnpackData)
        {
            TechAttr r = new TechAttr();
            r.Unpack(UnpackData);
            return r;
        }

        public static TechAttr Load(string p)
        {
            TechAttr t = new TechAttr();
            t.Parse(p);
            return t;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Byte first, then the float, in the same order UnpackMembers reads them.
            packer.Pack_byte(cType);
            packer.Pack_single(fEffect);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cType = Unpacker.Get_byte();
            fEffect = Unpacker.Get_single();
        }

        public override string DefaultToString()
        {
            string r = base.DefaultToString();
            if (r != string.Empty)
                r = "{" + r + "},";
            r += cType.ToString("x") + ",";
            r += fEffect.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            return r;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string t = p.Substring(1);
                if (base.DefaultParse(ref t))
                {
                    int i = t.IndexOf("},");
                    if (i >= 0)
                        p = t.Substring(i + 2);
                }
            }

            // The byte is parsed before the float, matching DefaultToString's order.
            if (!ParseByte(ref p, ref cType))
                return false;

            if (!ParseFloat(ref p, ref fEffect))
                return false;

            return true;
        }
    }



    /// <summary>
    /// 请求领取每日活跃奖励，
    /// </summary>
    public class C2M_GetDailyActivityAward : ProtocolBase
    {
        /// <summary>
        /// Signed int that travels with Pack_int32 and Get_int32.
        /// </summary>
        public int     AwardPos; // 奖励的ID
        public C2M_GetDailyActivityAward()
        {
            ID = ProtocolID.C2M_GetDailyActivityAward;
        }

        public static C2M_GetDailyActivityAward Load(byte[] UnpackData)
        {
            C2M_GetDailyActivityAward r = new C2M_GetDailyActivityAward();
            r.Unpack(UnpackData);
            return r;
        }

        public static C2M_GetDailyActivityAward Load(string p)
        {
            C2M_GetDailyActivityAward t = new C2M_GetDailyActivityAward();
            t.Parse(p);
            return t;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The only member after the base members, so this message's member bytes are base
            // members plus one int.
            packer.Pack_int32(AwardPos);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            AwardPos = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string r = base.DefaultToString();
            if (r != string.Empty)
                r = "{" + r + "},";
            // Printed in hex, so an AwardPos of 10 appears as "a" and -1 as "ffffffff".
            r += AwardPos.ToString("x") + ",";
            return r;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string t = p.Substring(1);
                if (base.DefaultParse(ref t))
                {
                    int i = t.IndexOf("},");
                    if (i >= 0)
                        p = t.Substring(i + 2);
                }
            }

            // The single field is parsed right after the optional braced base part.
            if (!ParseInt(ref p, ref AwardPos))
                return false;

            return true;
        }

    }
}
