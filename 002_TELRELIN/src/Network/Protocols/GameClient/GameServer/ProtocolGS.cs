/*
 * Defines message classes exchanged between peers abbreviated A, M and C in the class names, each
 * deriving from ProtocolBase and holding its payload in public fields. Every class follows one
 * pattern: the constructor stamps its ProtocolID, DefaultPack writes an optional ID and then
 * PackMembers into Data, DefaultUnpack reads that layout back and records UnpackedIndex, and
 * DefaultToString and DefaultParse give a comma-separated text form. In all four paths the
 * base-class members come before the class's own fields. Within each class, the field order in
 * PackMembers must equal that in UnpackMembers, and the order in DefaultToString must equal that
 * in DefaultParse. The shop activity messages share DB_ACTIVITY_DATA arrays, and only the M2A and
 * A2M ones also carry a LoginID.
 */
using System;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	// GS < -- > M
	// A -> M common vitem data so that M can forward it to the client
	public class A2M_RequestCommonVitem : ProtocolBase
	{		
        /// <summary>
        /// Defaults to an empty array rather than null, so a message whose array is never filled
        /// still packs and prints an empty array. UnpackMembers and DefaultParse replace this
        /// reference rather than filling the existing array.
        /// </summary>
        public DB_VItem_DATA[] Vitems = new DB_VItem_DATA[0];
		//----------------------------------------
		public A2M_RequestCommonVitem()
		{
			// The constructor is the only place this class sets its ID, so DefaultPack(true)
			// writes this value. DefaultUnpack with unpackID true overwrites it with whatever ID
			// the bytes carry and does not compare the two.
			ID = ProtocolID.A2M_RequestCommonVitem;
		}

		//----------------------------------------------------------------
		public static A2M_RequestCommonVitem Load(byte[] UnpackData)
		{
			// A fresh instance means the defaults (ID and empty array) are in place before the
			// inherited Unpack runs. Load reports no error itself, so the caller gets whatever
			// state Unpack leaves behind.
			A2M_RequestCommonVitem obj = new A2M_RequestCommonVitem();
			obj.Unpack(UnpackData);
			return obj;
		}

		//----------------------------------------------------------------
		public static A2M_RequestCommonVitem Load(string p)
		{
			// The text overload mirrors the binary one through the inherited Parse. Load does not
			// check any result of Parse, so a partly parsed message is still returned.
			A2M_RequestCommonVitem obj = new A2M_RequestCommonVitem();
			obj.Parse(p);
			return obj;
		}

		//--------------------------------------------------------------------
		public override void DefaultPack(bool packID) 
		{
			// A new packer on each call means Data is rebuilt from scratch every time rather than
			// appended to.
			BinaryPacker packer = new BinaryPacker();
			// packID decides whether the ID leads the buffer as an unsigned 32-bit value. The
			// reader must pass the same choice as unpackID; otherwise the ID is read as payload,
			// or payload is read as an ID, and every later field shifts.
			if (packID == true)
			{
                packer.PackU32((UInt32)ID);
			}
			PackMembers(ref packer);
			// Data reflects the field values at the moment of this call only. Changing a field
			// afterwards needs another pack before the change reaches Data.
			Data = packer.GetBuffer();
		}
		/// <summary>
		/// This method sets the wire layout: base members first, then this class's fields.
		/// UnpackMembers reads in the same order, so reordering only one of the two misaligns every
		/// field after the change.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer) 
		{
			base.PackMembers(ref packer);
			packer.PackArray(Vitems);
		}
		//-------------------------------------------------------------------
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
		{
			// Reading starts at the beginning of UnpackData, and the ID is consumed only when
			// unpackID is true.
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
                ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			// UnpackedIndex keeps the reader's position after the last field, which shows a caller
			// how far into UnpackData this message reached.
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) 
		{
			base.UnpackMembers(ref Unpacker);
            // Builds a new DB_VItem_DATA array from the stream, which replaces the default empty
            // one.
            Vitems = Unpacker.GetArray_ProtocolBase<DB_VItem_DATA>();
		}
		//------------------------------------------------------------------
		public override string DefaultToString()
		{
			// The base text is wrapped as "{base}," only when it is non-empty. That leading brace
			// is what DefaultParse checks for before it hands a block to the base parser.
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// Every field is followed by a comma, including the last one. With a non-empty base
			// the whole text reads "{base},<array>,", and with an empty base it is just
			// "<array>,".
			p += ProtocolBase.ArrayToString(Vitems) + ",";
			
			return p;
		}
		//----------------------------------------------------------------
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves every field at its current value.
			if (p == string.Empty)
			{
				return true;
			}
			// A leading '{' marks a base-class block. The base parses a copy without the brace,
			// and p moves past the first "}," only if the base parse succeeded and the marker
			// exists. Otherwise p keeps its leading '{' and the field parsers start there.
			if ((p[0] == '{'))
			{
				string thisP = p.Substring(1);
				if (base.DefaultParse(ref thisP))
				{
					// IndexOf finds the earliest "}," in whatever thisP holds after the base
					// parse, so the skip always stops at the first such marker.
					int closeBracketIndex = thisP.IndexOf("},");
					if (closeBracketIndex >= 0)
					{
						// Adding 2 skips both characters of "},". For example, if thisP holds
						// "abc},rest", the index is 3 and p becomes "rest".
						p = thisP.Substring(closeBracketIndex + 2);
					}
				}
			}
            // Vitems is an out argument, so ParseArray reassigns it whether or not parsing
            // succeeds. A false return ends parsing and is passed up to the caller.
            if (!ProtocolBase.ParseArray<DB_VItem_DATA>(ref p, out Vitems))
			{
				return false;
			}
			return true;
		}

	};
    

    // C -> M send gift item to hero
    public class C2M_SendGiftItem : ProtocolBase
    {
        /// <summary>
        /// Declared before SendItemUids, but packed, unpacked, printed and parsed after it. Both
        /// the wire order and the text order are SendItemUids, then HeroUId.
        /// </summary>
        public Int64 HeroUId;
        /// <summary>
        /// With the empty-array default, a message with no item UIDs packs an empty array instead
        /// of meeting a null.
        /// </summary>
        public Int64[] SendItemUids = new Int64[0];
        //----------------------------------------
        public C2M_SendGiftItem()
        {
            ID = ProtocolID.C2M_SendGiftItem;
        }

        //----------------------------------------------------------------
        public static C2M_SendGiftItem Load(byte[] UnpackData)
        {
            C2M_SendGiftItem obj = new C2M_SendGiftItem();
            obj.Unpack(UnpackData);
            return obj;
        }

        //----------------------------------------------------------------
        public static C2M_SendGiftItem Load(string p)
        {
            C2M_SendGiftItem obj = new C2M_SendGiftItem();
            obj.Parse(p);
            return obj;
        }

        //--------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Writes the UID array first and the 64-bit hero UID after it; UnpackMembers must keep
            // that order.
            packer.PackArray(SendItemUids);
            packer.Pack_int64(HeroUId);
        }
        //-------------------------------------------------------------------
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The array is read before HeroUId, matching PackMembers; swapping these two reads
            // would take the array's bytes as the hero UID.
            SendItemUids = Unpacker.GetArray_int64();
            HeroUId = Unpacker.Get_int64();
        }
        //------------------------------------------------------------------
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }
            p += ProtocolBase.ArrayToString(SendItemUids) + ",";
            // Formats the value in lowercase hexadecimal without a prefix. For example, 255
            // becomes "ff," and -1 becomes "ffffffffffffffff,", so the text round trip relies on
            // ParseLong reading hexadecimal.
            p +=  HeroUId.ToString("x") + ",";
            return p;
        }
        //----------------------------------------------------------------
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if ((p[0] == '{'))
            {
                string thisP = p.Substring(1);
                if (base.DefaultParse(ref thisP))
                {
                    int closeBracketIndex = thisP.IndexOf("},");
                    if (closeBracketIndex >= 0)
                    {
                        p = thisP.Substring(closeBracketIndex + 2);
                    }
                }
            }
            // This is the non-generic ParseArray used for a long array. SendItemUids is assigned
            // through out even when parsing fails.
            if (!ProtocolBase.ParseArray(ref p, out SendItemUids))
            {
                return false;
            }
            // HeroUId is passed by ref, so its value after a failed parse is whatever ParseLong
            // leaves. The method returns false as soon as either field fails.
            if (!ProtocolBase.ParseLong(ref p, ref HeroUId))
            {
                return false;
            }
            return true;
        }
    };

    // M -> C send gift item response
    public class M2C_SendGiftItem : ProtocolBase
    {
        /// <summary>
        /// Starts as a new DB_HERO_DATA, so DefaultToString can call Hero.ToString() on a freshly
        /// built message.
        /// </summary>
        public DB_HERO_DATA Hero = new DB_HERO_DATA();
        public DB_ITEM_DATA[] Items = new DB_ITEM_DATA[0];
        //----------------------------------------
        public M2C_SendGiftItem()
        {
            ID = ProtocolID.M2C_SendGiftItem;
        }

        //----------------------------------------------------------------
        public static M2C_SendGiftItem Load(byte[] UnpackData)
        {
            M2C_SendGiftItem obj = new M2C_SendGiftItem();
            obj.Unpack(UnpackData);
            return obj;
        }

        //----------------------------------------------------------------
        public static M2C_SendGiftItem Load(string p)
        {
            M2C_SendGiftItem obj = new M2C_SendGiftItem();
            obj.Parse(p);
            return obj;
        }

        //--------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Items are written before Hero. The false passed to PackProtocolBase must match the
            // false passed to GetProtocolBase on the reading side.
            packer.PackArray(Items);
            packer.PackProtocolBase(Hero, false);
        }
        //-------------------------------------------------------------------
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            Items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            // Uses the same false flag as PackMembers; changing it on one side only would misread
            // the nested hero data.
            Hero = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
        }
        //------------------------------------------------------------------
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }
            p += ProtocolBase.ArrayToString(Items) + ",";
            // The hero's text is wrapped in braces as a nested block. It follows the item array,
            // which is the order ParseProtocol consumes it in.
            p += "{" + Hero.ToString() + "},";
            return p;
        }
        //----------------------------------------------------------------
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if ((p[0] == '{'))
            {
                string thisP = p.Substring(1);
                if (base.DefaultParse(ref thisP))
                {
                    int closeBracketIndex = thisP.IndexOf("},");
                    if (closeBracketIndex >= 0)
                    {
                        p = thisP.Substring(closeBracketIndex + 2);
                    }
                }
            }
            // Items is parsed first because DefaultToString writes the array before the hero
            // block.
            if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out Items))
            {
                return false;
            }
            // ParseProtocol assigns Hero through out, so Hero is replaced by whatever it produces,
            // even on failure.
            if (!ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out Hero))
            {
                return false;
            }
            return true;
        }
    };

    // C send friend hero to gift item
    public class C2M_FriendSendGift : ProtocolBase
    {
        /// <summary>
        /// Holds an array of M2C_DB_FRIEND_DATA, the same element type that M2C_FriendSendGift
        /// carries, so each entry has one layout in both directions.
        /// </summary>
        public M2C_DB_FRIEND_DATA[] FriendSSendGift = new M2C_DB_FRIEND_DATA[0];
        //----------------------------------------
        public C2M_FriendSendGift()
        {
            ID = ProtocolID.C2M_FriendSendGift;
        }

        //----------------------------------------------------------------
        public static C2M_FriendSendGift Load(byte[] UnpackData)
        {
            C2M_FriendSendGift obj = new C2M_FriendSendGift();
            obj.Unpack(UnpackData);
            return obj;
        }

        //----------------------------------------------------------------
        public static C2M_FriendSendGift Load(string p)
        {
            C2M_FriendSendGift obj = new C2M_FriendSendGift();
            obj.Parse(p);
            return obj;
        }

        //--------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The array is the only payload after the base members.
            packer.PackArray(FriendSSendGift);
        }
        //-------------------------------------------------------------------
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Replaces the default empty array with the entries read from the stream.
            FriendSSendGift = Unpacker.GetArray_ProtocolBase<M2C_DB_FRIEND_DATA>();
        }
        //------------------------------------------------------------------
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }
            // Gives the array text plus a trailing comma, after the optional base block.
            p += ProtocolBase.ArrayToString(FriendSSendGift) + ",";
            return p;
        }
        //----------------------------------------------------------------
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if ((p[0] == '{'))
            {
                string thisP = p.Substring(1);
                if (base.DefaultParse(ref thisP))
                {
                    int closeBracketIndex = thisP.IndexOf("},");
                    if (closeBracketIndex >= 0)
                    {
                        p = thisP.Substring(closeBracketIndex + 2);
                    }
                }
            }
            // The array is the last field, so text left in p after it is not examined here.
            if (!ProtocolBase.ParseArray<M2C_DB_FRIEND_DATA>(ref p, out FriendSSendGift))
            {
                return false;
            }
            return true;
        }
    };

    /// <summary>
    /// Carries the same single M2C_DB_FRIEND_DATA array as C2M_FriendSendGift, so its payload and
    /// text are laid out identically. Only the ProtocolID tells the two apart.
    /// </summary>
    public class M2C_FriendSendGift : ProtocolBase
    {
        public M2C_DB_FRIEND_DATA[] FriendSSendGift = new M2C_DB_FRIEND_DATA[0];
        //----------------------------------------
        public M2C_FriendSendGift()
        {
            // When packed without the ID, this message's bytes match those of a C2M_FriendSendGift
            // with the same entries.
            ID = ProtocolID.M2C_FriendSendGift;
        }

        //----------------------------------------------------------------
        public static M2C_FriendSendGift Load(byte[] UnpackData)
        {
            M2C_FriendSendGift obj = new M2C_FriendSendGift();
            obj.Unpack(UnpackData);
            return obj;
        }

        //----------------------------------------------------------------
        public static M2C_FriendSendGift Load(string p)
        {
            M2C_FriendSendGift obj = new M2C_FriendSendGift();
            obj.Parse(p);
            return obj;
        }

        //--------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Same layout as the request: base members, then the friend array.
            packer.PackArray(FriendSSendGift);
        }
        //-------------------------------------------------------------------
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads the array in the same place PackMembers wrote it.
            FriendSSendGift = Unpacker.GetArray_ProtocolBase<M2C_DB_FRIEND_DATA>();
        }
        //------------------------------------------------------------------
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }
            // Array text followed by a comma, after the optional base block.
            p += ProtocolBase.ArrayToString(FriendSSendGift) + ",";
            return p;
        }
        //----------------------------------------------------------------
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if ((p[0] == '{'))
            {
                string thisP = p.Substring(1);
                if (base.DefaultParse(ref thisP))
                {
                    int closeBracketIndex = thisP.IndexOf("},");
                    if (closeBracketIndex >= 0)
                    {
                        p = thisP.Substring(closeBracketIndex + 2);
                    }
                }
            }
            // FriendSSendGift is reassigned through out even when this fails.
            if (!ProtocolBase.ParseArray<M2C_DB_FRIEND_DATA>(ref p, out FriendSSendGift))
            {
                return false;
            }
            return true;
        }
    };

    // C -> M  Friend Send Prick Hero
    public class C2M_PrickHero : ProtocolBase
    {
        /// <summary>
        /// A plain long, packed with the same 64-bit calls used for the Int64 fields elsewhere in
        /// this file.
        /// </summary>
        public long heroUid;

        public C2M_PrickHero()
        {
            ID = ProtocolID.C2M_PrickHero;
        }
        //----------------------------------------------------------------
        public static C2M_PrickHero Load(byte[] UnpackData)
        {
            C2M_PrickHero obj = new C2M_PrickHero();
            obj.Unpack(UnpackData);
            return obj;
        }

        //----------------------------------------------------------------
        public static C2M_PrickHero Load(string p)
        {
            C2M_PrickHero obj = new C2M_PrickHero();
            obj.Parse(p);
            return obj;
        }

        //--------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The hero UID is the only field after the base members.
            packer.Pack_int64(heroUid);
        }
        //-------------------------------------------------------------------
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads the single 64-bit value that PackMembers wrote.
            heroUid = Unpacker.Get_int64();
        }
        //------------------------------------------------------------------
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }

            // Written in hexadecimal, so a UID of 4096 prints as "1000,".
            p += heroUid.ToString("x") + ",";
            return p;
        }
        //----------------------------------------------------------------
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if ((p[0] == '{'))
            {
                string thisP = p.Substring(1);
                if (base.DefaultParse(ref thisP))
                {
                    int closeBracketIndex = thisP.IndexOf("},");
                    if (closeBracketIndex >= 0)
                    {
                        p = thisP.Substring(closeBracketIndex + 2);
                    }
                }
            }

            // The only field, so a failure here is the only way this method returns false.
            if (!ProtocolBase.ParseLong(ref p, ref heroUid))
            {
                return false;
            }
            return true;
        }
    };

    // M -> C Friend Send respond hero data
    public class M2C_PrickHero : ProtocolBase
    {
        /// <summary>
        /// Starts as a new instance, so DefaultToString can call dbHeroData.ToString() before
        /// anything is unpacked.
        /// </summary>
        public DB_HERO_DATA dbHeroData = new DB_HERO_DATA();

        public M2C_PrickHero()
        {
            ID = ProtocolID.M2C_PrickHero;
        }
        //----------------------------------------------------------------
        public static M2C_PrickHero Load(byte[] UnpackData)
        {
            M2C_PrickHero obj = new M2C_PrickHero();
            obj.Unpack(UnpackData);
            return obj;
        }

        //----------------------------------------------------------------
        public static M2C_PrickHero Load(string p)
        {
            M2C_PrickHero obj = new M2C_PrickHero();
            obj.Parse(p);
            return obj;
        }

        //--------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The nested hero is packed with false, matching GetProtocolBase(false) in
            // UnpackMembers.
            packer.PackProtocolBase(dbHeroData, false);
        }
        //-------------------------------------------------------------------
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Replaces the default instance with the hero read from the stream.
            dbHeroData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
        }
        //------------------------------------------------------------------
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }
            // The hero text is wrapped in braces as a nested block, ahead of the trailing comma.
            p += "{" + dbHeroData.ToString() + "},";
            return p;
        }
        //----------------------------------------------------------------
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if ((p[0] == '{'))
            {
                string thisP = p.Substring(1);
                if (base.DefaultParse(ref thisP))
                {
                    int closeBracketIndex = thisP.IndexOf("},");
                    if (closeBracketIndex >= 0)
                    {
                        p = thisP.Substring(closeBracketIndex + 2);
                    }
                }
            }
            // dbHeroData is reassigned through out, whether or not ParseProtocol succeeds.
            if (!ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out dbHeroData))
            {
                return false;
            }
            return true;
        }
    };
    
    //C -> M Send Tutor Flag
    public class C2M_SendTutorFlag : ProtocolBase
    {
        /// <summary>
        /// Holds tutorial bits as a plain long rather than as TUTOR_FLAG, so callers cast when they
        /// set it. For example, (long)(TUTOR_FLAG.FIRST_LOGIN | TUTOR_FLAG.FIRST_BATTLE) gives 3.
        /// </summary>
        public long uAddTutorFlag;

        /// <summary>
        /// The underlying type is long, so values above 32 bits fit, from WorkBaseWnd at
        /// 0x100000000 up to EXCEED_TUTOR_OVER at 0x10000000000. Each member that is neither
        /// FIRST_ALL nor an alias uses exactly one bit, so flags combine with bitwise OR.
        /// </summary>
        public enum TUTOR_FLAG : long
        {
            FIRST_LOGIN =       0x00000001,         //First Login tutorial
            FIRST_BATTLE =      0x00000002,         //First battle game tutorial
            TEACH_DRAW_EQUIP =  0x00000004,         //Teach player how to draw equipment
            TEACH_CHANGE_EQUIP = 0x00000008,        //Teach player how to change hero equipment
            SECOND_BATTLE =     0x00000010,         //Second battle teach player how to level all hero
            TEACH_DRAW_HERO =   0x00000020,         //Teach player how to draw hero
            TEACH_TOWN_LVUP =   0x00000040,         //Teach player how to lv up town
            TEACH_HERO_LVUP =   0x00000080,         //Teach player how to lv up hero
            TEACH_SET_PARTY =   0x00000100,         //Teach player how to set party
            /// <summary>
            /// FIRST_ALL is the OR of the nine flags above it, 0x1 through 0x100, which sums to
            /// 0x1ff. It leaves out FIRST_DRAW_HERO, FIRST_DRAW_EQUIP and every window flag, so
            /// (value &amp; FIRST_ALL) == FIRST_ALL tests only those nine.
            /// </summary>
            FIRST_ALL =         0x000001ff,

            /// <summary>
            /// No member uses bit 0x800; the window group starts at 0x1000 and runs without gaps up
            /// to 0x200000000.
            /// </summary>
            FIRST_DRAW_HERO =   0x00000200,         //First draw Hero
            FIRST_DRAW_EQUIP =  0x00000400,         //First draw Equip

            FightTogetherMapWnd         = 0X00001000,
            SupportMapWnd               = 0X00002000,      
            HeroWnd                     = 0X00004000,                     
            HeroRankUpWnd               = 0X00008000,                      
            HeroExceedWnd               = 0X00010000,                      
            EquipWnd                    = 0X00020000,                     
            EquipMergeWnd               = 0X00040000,                      
            EquipUpdateElementWnd       = 0X00080000,                       
            EquipRankUpWnd              = 0X00100000,                     
            EquipSellWnd                = 0X00200000,                    
            FriendWndList               = 0X00400000,                     
            FriendWndApply              = 0X00800000,                    
            FriendWndInvite             = 0X01000000,                     
            ShopWnd                     = 0X02000000,                    
            QuestWnd                    = 0X04000000,                    
            MailWnd                     = 0X08000000,                    
            TownWnd                     = 0X10000000,                    
            LibraryWnd                  = 0X20000000,                    
            Hostel                      = 0X40000000,                    
            /// <summary>
            /// This is bit 31. Because the enum is long it stays a positive value here, where a
            /// 32-bit int would have it as its sign bit.
            /// </summary>
            GoldChainWnd                = 0X80000000,
            WorkBaseWnd                 = 0X100000000,         
            ExploreWnd                  = 0x200000000,

            // The names that the windows use: each window's own tutorial is its window flag, and the
            // home screen's steps are the first-play flags.
            MAP = FIRST_BATTLE, PARTY = TEACH_SET_PARTY, DRAW = TEACH_DRAW_HERO, HEROLV = TEACH_HERO_LVUP,
            /// <summary>
            /// Several names share each of these values, so Enum.ToString or a debugger may show
            /// any of the names for the same bit.
            /// </summary>
            EQUIPITEMRANK = TEACH_CHANGE_EQUIP, TOWN = TEACH_TOWN_LVUP, TOWERLIB = SECOND_BATTLE,
            PkMode = FightTogetherMapWnd, TF_14 = SupportMapWnd, im_tutor_hero_edit = HeroWnd,
            TUTOR_RANK_HERO = HeroRankUpWnd, TUTOR_FLAG_HERO_EXCEED = HeroExceedWnd, TF_UPGRADE_EQUIP = EquipMergeWnd,
            EQUIP_ELEMENT_ENTER = EquipUpdateElementWnd, TT_EQUIPRANKUPWND = EquipRankUpWnd,
            SELL_EQUIP_WND_OPEN = EquipSellWnd, TUTOR_FLAG_FRIENDLIST = FriendWndList, TUTOR_FLAG_ADDFRIEND = FriendWndApply,
            TUTOR_FLAG_JIERU = FriendWndInvite, LOTTERY = ShopWnd, TF_QUEST_START = QuestWnd, TUTOR_FLAG_MAIL = MailWnd,
            TUTOR_FLAG_START_GAME = TownWnd, TUTOR_WEAPON_INTRODUCTION = LibraryWnd, m_Hostel3 = Hostel,
            Tutor_DefineOfPiggyBanner = GoldChainWnd, FINISH_SHOW_WORKHOUSE = WorkBaseWnd, _ENTER_TO_EXPLORE = ExploreWnd,
            // Steps with no flag of their own take the next free bits.
            COOP = 0x400000000, TUTOR_3 = 0x800000000, TF_FIFTH_TIME = 0x1000000000, TF_SIXTH_TIME = 0x2000000000,
            /// <summary>
            /// These continue with one bit each. The highest is bit 40 (0x10000000000), which
            /// leaves bits 41 to 62 of a long unused.
            /// </summary>
            TF_BACK_EQUIPMENT_MAIN = 0x4000000000, RNAKUP_TUTOR_OVER = 0x8000000000, EXCEED_TUTOR_OVER = 0x10000000000,
        };

        //----------------------------------------
        public C2M_SendTutorFlag()
        {
            ID = ProtocolID.C2M_SendTutorFlag;
        }

        //----------------------------------------------------------------
        public static C2M_SendTutorFlag Load(byte[] UnpackData)
        {
            C2M_SendTutorFlag obj = new C2M_SendTutorFlag();
            obj.Unpack(UnpackData);
            return obj;
        }

        //----------------------------------------------------------------
        public static C2M_SendTutorFlag Load(string p)
        {
            C2M_SendTutorFlag obj = new C2M_SendTutorFlag();
            obj.Parse(p);
            return obj;
        }

        //--------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The whole flag mask packs as one 64-bit value.
            packer.Pack_int64(uAddTutorFlag);
        }
        //-------------------------------------------------------------------
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The mask is read back as a raw long, and no check is made that it uses only defined
            // TUTOR_FLAG bits.
            uAddTutorFlag = Unpacker.Get_int64();
        }
        //------------------------------------------------------------------
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }
            // Hexadecimal output keeps the bits readable; FIRST_LOGIN | TEACH_SET_PARTY prints as
            // "101,".
            p += uAddTutorFlag.ToString("x") + ",";
            return p;
        }
        //----------------------------------------------------------------
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if ((p[0] == '{'))
            {
                string thisP = p.Substring(1);
                if (base.DefaultParse(ref thisP))
                {
                    int closeBracketIndex = thisP.IndexOf("},");
                    if (closeBracketIndex >= 0)
                    {
                        p = thisP.Substring(closeBracketIndex + 2);
                    }
                }
            }
            // The mask is the only field, so its parse result is the method's result.
            if (!ProtocolBase.ParseLong(ref p, ref uAddTutorFlag))
            {
                return false;
            }
            return true;
        }
    };

    //M -> C Send Tutor Flag result
    public class M2C_SendTutorFlag : ProtocolBase
    {
        /// <summary>
        /// Uses the same long encoding as uAddTutorFlag, so TUTOR_FLAG bits can be tested on it
        /// after a cast.
        /// </summary>
        public long uTutorFlag;

        //----------------------------------------
        public M2C_SendTutorFlag()
        {
            ID = ProtocolID.M2C_SendTutorFlag;
        }

        //----------------------------------------------------------------
        public static M2C_SendTutorFlag Load(byte[] UnpackData)
        {
            M2C_SendTutorFlag obj = new M2C_SendTutorFlag();
            obj.Unpack(UnpackData);
            return obj;
        }

        //----------------------------------------------------------------
        public static M2C_SendTutorFlag Load(string p)
        {
            M2C_SendTutorFlag obj = new M2C_SendTutorFlag();
            obj.Parse(p);
            return obj;
        }

        //--------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // One 64-bit mask after the base members, the same layout as the request.
            packer.Pack_int64(uTutorFlag);
        }
        //-------------------------------------------------------------------
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads the mask at the position PackMembers wrote it.
            uTutorFlag = Unpacker.Get_int64();
        }
        //------------------------------------------------------------------
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }
            // Printed in hexadecimal, so 0x1ff (FIRST_ALL) appears as "1ff,".
            p += uTutorFlag.ToString("x") + ",";
            return p;
        }
        //----------------------------------------------------------------
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if ((p[0] == '{'))
            {
                string thisP = p.Substring(1);
                if (base.DefaultParse(ref thisP))
                {
                    int closeBracketIndex = thisP.IndexOf("},");
                    if (closeBracketIndex >= 0)
                    {
                        p = thisP.Substring(closeBracketIndex + 2);
                    }
                }
            }
            // The only field, so its parse result decides success.
            if (!ProtocolBase.ParseLong(ref p, ref uTutorFlag))
            {
                return false;
            }
            return true;
        }
    };

    //C -> M req 商店活动数据
    public class C2M_ShopActivity : ProtocolBase
    {

        //----------------------------------------
        public C2M_ShopActivity()
        {
            // The class has no fields of its own, so the packed form is the optional ID plus the
            // base members only.
            ID = ProtocolID.C2M_ShopActivity;
        }

        //----------------------------------------------------------------
        public static C2M_ShopActivity Load(byte[] UnpackData)
        {
            C2M_ShopActivity obj = new C2M_ShopActivity();
            obj.Unpack(UnpackData);
            return obj;
        }

        //----------------------------------------------------------------
        public static C2M_ShopActivity Load(string p)
        {
            C2M_ShopActivity obj = new C2M_ShopActivity();
            obj.Parse(p);
            return obj;
        }

        //--------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // No fields follow the base members here. Adding one needs a matching read in
            // UnpackMembers and matching text handling in DefaultToString and DefaultParse.
            base.PackMembers(ref packer);
            
        }
        //-------------------------------------------------------------------
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            // Reads nothing beyond the base members, which matches PackMembers.
            base.UnpackMembers(ref Unpacker);
            
        }
        //------------------------------------------------------------------
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }
            // The text is just the wrapped base block, or empty when the base has nothing to
            // print.
            return p;
        }
        //----------------------------------------------------------------
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if ((p[0] == '{'))
            {
                string thisP = p.Substring(1);
                if (base.DefaultParse(ref thisP))
                {
                    int closeBracketIndex = thisP.IndexOf("},");
                    if (closeBracketIndex >= 0)
                    {
                        p = thisP.Substring(closeBracketIndex + 2);
                    }
                }
            }
            
            // Once reached, this always returns true, because no field can fail; any text left in
            // p after the base block is ignored.
            return true;
        }
    };

    //M -> A req 商店活动数据
    public class M2A_ShopActivity : ProtocolBase
    {
        /// <summary>
        /// The only field. A2M_ShopActivity declares a LoginID of the same type, and it is written
        /// first there as well.
        /// </summary>
        public Int64 LoginID;

        //----------------------------------------
        public M2A_ShopActivity()
        {
            ID = ProtocolID.M2A_ShopActivity;
        }

        //----------------------------------------------------------------
        public static M2A_ShopActivity Load(byte[] UnpackData)
        {
            M2A_ShopActivity obj = new M2A_ShopActivity();
            obj.Unpack(UnpackData);
            return obj;
        }

        //----------------------------------------------------------------
        public static M2A_ShopActivity Load(string p)
        {
            M2A_ShopActivity obj = new M2A_ShopActivity();
            obj.Parse(p);
            return obj;
        }

        //--------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // LoginID is the only field after the base members.
            packer.Pack_int64(LoginID);
        }
        //-------------------------------------------------------------------
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads the single 64-bit LoginID.
            LoginID = Unpacker.Get_int64();
        }
        //------------------------------------------------------------------
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }

            // LoginID is printed in hexadecimal, e.g. 10 becomes "a,".
            p += LoginID.ToString("x") + ",";
            return p;
        }
        //----------------------------------------------------------------
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if ((p[0] == '{'))
            {
                string thisP = p.Substring(1);
                if (base.DefaultParse(ref thisP))
                {
                    int closeBracketIndex = thisP.IndexOf("},");
                    if (closeBracketIndex >= 0)
                    {
                        p = thisP.Substring(closeBracketIndex + 2);
                    }
                }
            }
            // ParseLong works on the LoginID by ref, and its result is the method's result.
            if (!ProtocolBase.ParseLong(ref p, ref LoginID))
            {
                return false;
            }
            return true;
        }
    };

    //A -> M res 商店活动数据
    public class A2M_ShopActivity : ProtocolBase
    {
        /// <summary>
        /// LoginID comes before Activity in all four paths: pack, unpack, text and parse.
        /// </summary>
        public Int64 LoginID;
        public DB_ACTIVITY_DATA[] Activity = new DB_ACTIVITY_DATA[0];

        //----------------------------------------
        public A2M_ShopActivity()
        {
            ID = ProtocolID.A2M_ShopActivity;
        }

        //----------------------------------------------------------------
        public static A2M_ShopActivity Load(byte[] UnpackData)
        {
            A2M_ShopActivity obj = new A2M_ShopActivity();
            obj.Unpack(UnpackData);
            return obj;
        }

        //----------------------------------------------------------------
        public static A2M_ShopActivity Load(string p)
        {
            A2M_ShopActivity obj = new A2M_ShopActivity();
            obj.Parse(p);
            return obj;
        }

        //--------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(LoginID);
            // The activity array follows the 64-bit LoginID, which is the order UnpackMembers
            // reads.
            packer.PackArray(Activity);
        }
        //-------------------------------------------------------------------
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // LoginID is read before the array; swapping these two reads would take the array's
            // bytes as the ID.
            LoginID = Unpacker.Get_int64();
            Activity = Unpacker.GetArray_ProtocolBase<DB_ACTIVITY_DATA>();
        }
        //------------------------------------------------------------------
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }

            p += LoginID.ToString("x") + ",";
            // The array text follows the hex LoginID, matching the parse order below.
            p += ProtocolBase.ArrayToString(Activity) + ",";
            return p;
        }
        //----------------------------------------------------------------
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if ((p[0] == '{'))
            {
                string thisP = p.Substring(1);
                if (base.DefaultParse(ref thisP))
                {
                    int closeBracketIndex = thisP.IndexOf("},");
                    if (closeBracketIndex >= 0)
                    {
                        p = thisP.Substring(closeBracketIndex + 2);
                    }
                }
            }
            // LoginID has to parse before the array is attempted, and a failure here stops parsing
            // before Activity is touched.
            if (!ProtocolBase.ParseLong(ref p, ref LoginID))
            {
                return false;
            }

            // Activity is reassigned through out even when ParseArray fails.
            if (!ProtocolBase.ParseArray<DB_ACTIVITY_DATA>(ref p, out Activity))
            {
                return false;
            }
            return true;
        }
    };

    //M -> C res 商店活动数据
    public class M2C_ShopActivity : ProtocolBase
    {
        /// <summary>
        /// Holds only the activity array, with no LoginID. Its payload is therefore the
        /// A2M_ShopActivity payload without the leading 64-bit value.
        /// </summary>
        public DB_ACTIVITY_DATA[] Activity = new DB_ACTIVITY_DATA[0];

        //----------------------------------------
        public M2C_ShopActivity()
        {
            ID = ProtocolID.M2C_ShopActivity;
        }

        //----------------------------------------------------------------
        public static M2C_ShopActivity Load(byte[] UnpackData)
        {
            M2C_ShopActivity obj = new M2C_ShopActivity();
            obj.Unpack(UnpackData);
            return obj;
        }

        //----------------------------------------------------------------
        public static M2C_ShopActivity Load(string p)
        {
            M2C_ShopActivity obj = new M2C_ShopActivity();
            obj.Parse(p);
            return obj;
        }

        //--------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The array is the only payload after the base members.
            packer.PackArray(Activity);
        }
        //-------------------------------------------------------------------
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Replaces the default empty array with the activities read from the stream.
            Activity = Unpacker.GetArray_ProtocolBase<DB_ACTIVITY_DATA>();
        }
        //------------------------------------------------------------------
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }

            // Array text plus a trailing comma, after the optional base block.
            p += ProtocolBase.ArrayToString(Activity) + ",";
            return p;
        }
        //----------------------------------------------------------------
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if ((p[0] == '{'))
            {
                string thisP = p.Substring(1);
                if (base.DefaultParse(ref thisP))
                {
                    int closeBracketIndex = thisP.IndexOf("},");
                    if (closeBracketIndex >= 0)
                    {
                        p = thisP.Substring(closeBracketIndex + 2);
                    }
                }
            }

            // Activity is reassigned through out, and a false return is passed up as failure.
            if (!ProtocolBase.ParseArray<DB_ACTIVITY_DATA>(ref p, out Activity))
            {
                return false;
            }
            return true;
        }
    };
}
