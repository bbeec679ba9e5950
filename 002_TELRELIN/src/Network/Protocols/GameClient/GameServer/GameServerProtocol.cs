/*
 * Defines world-boss, battle-join and encounter-battle message classes that derive from
 * ProtocolBase and convert between a binary form and a comma-separated text form. Binary packing
 * runs DefaultPack, then PackMembers, which writes the base class's fields and then this class's
 * fields in a fixed order; the result goes into Data. Unpacking mirrors this through DefaultUnpack
 * and UnpackMembers and stores the reader's final position in UnpackedIndex. Text runs through
 * DefaultToString and back through DefaultParse, with the base class's part in a leading brace
 * group and a comma after every field. In each class the field order and types must match across
 * all four methods, or values land in the wrong fields.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Message with a 64-bit wait time and a one-byte result code; on the wire and in text,
    /// lWaitTime comes before cResult.
    /// </summary>
    public class M2C_JoinBattleStart : ProtocolBase
    {
        /// <summary>
        /// In text form this is written as lowercase hex, so 300 becomes "12c" and -1 becomes
        /// "ffffffffffffffff".
        /// </summary>
        public long lWaitTime;
        public byte cResult;
	    /// <summary>
	    /// Setting ID here means DefaultPack(true) writes the matching tag without the caller
	    /// setting it.
	    /// </summary>
	    public M2C_JoinBattleStart()
	    {
            ID = ProtocolID.M2C_JoinBattleStart;
            }
	    /// <summary>
	    /// Builds a fresh instance, so the ID is already set, then fills it from bytes through the
	    /// inherited Unpack.
	    /// </summary>
	    public static M2C_JoinBattleStart Load(byte[] UnpackData)
	    {
		    M2C_JoinBattleStart ret = new M2C_JoinBattleStart();
		    ret.Unpack(UnpackData);
		    return ret;
		    }
	    /// <summary>
	    /// Text counterpart of the byte overload; whether Parse succeeded is not reported, so
	    /// fields that fail to parse keep their defaults.
	    /// </summary>
	    public static M2C_JoinBattleStart Load(string p)
	    {
		    M2C_JoinBattleStart ret = new M2C_JoinBattleStart();
		    ret.Parse(p);
		    return ret;
		    }
	    public override void DefaultPack(bool packID)
	    {
		    // Each call uses a new packer, so Data holds only this message and not earlier output.
		    BinaryPacker packer = new BinaryPacker();
		    // The tag is only written when packID is true; the reader must pass a matching
		    // unpackID, or every later field is read four positions off.
		    if (packID)
		    {
			    packer.PackU32((uint)ID);
			    }
		    // Called virtually, so a subclass that overrides PackMembers still fits inside the
		    // same ID-then-fields layout.
		    PackMembers(ref packer);
		    Data = packer.GetBuffer();
		    }
	    public override void PackMembers(ref BinaryPacker packer)
	    {
		    // Base fields go first; UnpackMembers reads base first too, and both sides must keep
		    // that order.
		    base.PackMembers(ref packer);
            packer.Pack_int64(lWaitTime);
            packer.Pack_byte(cResult);
            }
	    public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
	    {
		    BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		    if (unpackID)
		    {
			    // The raw tag is cast to ProtocolID without a range check and replaces the value
			    // the constructor set.
			    ID = (ProtocolID)Unpacker.GetU32();
			    }
		    UnpackMembers(ref Unpacker);
		    // Stores the unpacker's Index as it stands after the last field, which marks where
		    // this message's data ends inside UnpackData.
		    UnpackedIndex = Unpacker.Index;
		    }
	    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	    {
		    base.UnpackMembers(ref Unpacker);
            // Reads in exactly the order PackMembers wrote: int64 first, then one byte.
            lWaitTime = Unpacker.Get_int64();
            cResult = Unpacker.Get_byte();
            }
	    public override string DefaultToString()
	    {
		    // The base text is wrapped as "{...}," only when it is non-empty. With an empty base
		    // part, lWaitTime 300 and cResult 1 give "12c,1,".
		    string ret = base.DefaultToString();
		    if (ret != string.Empty)
		    {
			    ret = "{" + ret + "}" + ",";
			    }
            ret += lWaitTime.ToString("x") + ",";
            ret += cResult.ToString("x") + ",";
            return ret;
		    }
        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves every field unchanged.
            if (p == string.Empty)
                return true;

            // A leading brace marks the base part. For text "{B},12c,1," the base parser gets
            // "B},12c,1,", and p then moves past the first "}," it finds.
            if (p[0] == '{')
            {
		        string s = p.Substring(1);
		        if (base.DefaultParse(ref s))
		        {
			        // The search runs on s after base.DefaultParse may have advanced it, so "},"
			        // is looked for in what the base parser left. If base parsing fails or no "},"
			        // is found, p keeps its brace and the field parsers start on it.
			        int index = s.IndexOf("},");
			        if (index >= 0)
			        {
				        p = s.Substring(index + 2);
				        }
			        }
		        }
            // Each parser consumes its field from p and returns false on failure; returning early
            // leaves the fields already parsed set and the later ones untouched.
            if (!ParseLong(ref p, ref lWaitTime))
	            return false;
            if (!ParseByte(ref p, ref cResult))
	            return false;
            return true;
        }
    }
    /// <summary>
    /// Message with one 64-bit id, a last-hit flag and a 32-bit hurt amount, written and read in
    /// that order.
    /// </summary>
    public class C2M_UpdateWorldBoss : ProtocolBase
    {
        public long HerolUID = 0; //玩家UID
        public bool m_IsLast = false; //是否最后一击
        /// <summary>
        /// Signed 32-bit; in text a hurt of -1 comes out as "ffffffff".
        /// </summary>
        public int m_Hurt = 0;

	    public C2M_UpdateWorldBoss()
	    {
            // Ties every new instance to the C2M_UpdateWorldBoss tag.
            ID = ProtocolID.C2M_UpdateWorldBoss;
            }
	    public static C2M_UpdateWorldBoss Load(byte[] UnpackData)
	    {
		    C2M_UpdateWorldBoss ret = new C2M_UpdateWorldBoss();
		    ret.Unpack(UnpackData);
		    return ret;
		    }
	    public static C2M_UpdateWorldBoss Load(string p)
	    {
		    C2M_UpdateWorldBoss ret = new C2M_UpdateWorldBoss();
		    ret.Parse(p);
		    return ret;
		    }
	    public override void DefaultPack(bool packID)
	    {
		    BinaryPacker packer = new BinaryPacker();
		    if (packID)
		    {
			    packer.PackU32((uint)ID);
			    }
		    // The layout is optional ID, then base fields, then HerolUID, m_IsLast and m_Hurt.
		    PackMembers(ref packer);
		    Data = packer.GetBuffer();
		    }
	    public override void PackMembers(ref BinaryPacker packer)
	    {
		    base.PackMembers(ref packer);
            packer.Pack_int64(HerolUID);
            // The flag sits between the two integers, so UnpackMembers must call Get_boolean
            // between the int64 and int32 reads.
            packer.Pack_boolean(m_IsLast);
            packer.Pack_int32(m_Hurt);
        }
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
            HerolUID = Unpacker.Get_int64();
            // Must stay at this position, mirroring Pack_boolean in PackMembers.
            m_IsLast = Unpacker.Get_boolean();
            m_Hurt = Unpacker.Get_int32();
        }
	    public override string DefaultToString()
	    {
		    string ret = base.DefaultToString();
		    if (ret != string.Empty)
		    {
			    ret = "{" + ret + "}" + ",";
			    }
            ret += HerolUID.ToString("x") + ",";
            // Booleans become "1" or "0" rather than hex. HerolUID 31, m_IsLast true and m_Hurt
            // 250 give "1f,1,fa,".
            ret += (m_IsLast ? "1" : "0") + ",";
            ret += m_Hurt.ToString("x") + ",";
            return ret;
		    }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
		        string s = p.Substring(1);
		        if (base.DefaultParse(ref s))
		        {
			        int index = s.IndexOf("},");
			        if (index >= 0)
			        {
				        p = s.Substring(index + 2);
				        }
			        }
		        }
            if (!ParseLong(ref p, ref HerolUID))
	            return false;
            // ParseBool reads back the "1"/"0" form that DefaultToString writes.
            if (!ParseBool(ref p, ref m_IsLast))
	            return false;
            // A failure here leaves HerolUID and m_IsLast already overwritten from the text.
            if (!ParseInt(ref p, ref m_Hurt))
	            return false;
	        return true;
        }
    }
    /// <summary>
    /// Wider message that pairs a login id, an invite string and a nested hero record with the same
    /// last-hit flag and hurt amount, plus a name and a level.
    /// </summary>
    public class M2A_UpdateWorldBoss : ProtocolBase
    {
        public long LoginID;                                            //用户ID
        public string InviteID = string.Empty;                          //邀请ID
        /// <summary>
        /// Starts as a new object so that packing or printing a fresh message has a record to
        /// write; unpacking and parsing replace this instance.
        /// </summary>
        public DB_HERO_DATA DBHero = new DB_HERO_DATA();                //玩家数据
        public bool m_IsLast;
        public int m_Hurt;
        /// <summary>
        /// Starts empty rather than null; it is written as a string in both binary and text forms.
        /// </summary>
        public string pName = string.Empty;
        public int nLevel = 0;
        public M2A_UpdateWorldBoss()
        {
            ID = ProtocolID.M2A_UpdateWorldBoss;
        }

        public static M2A_UpdateWorldBoss Load(byte[] UnpackData)
        {
            M2A_UpdateWorldBoss ret = new M2A_UpdateWorldBoss();
            ret.Unpack(UnpackData);
            return ret;
        }
        public static M2A_UpdateWorldBoss Load(string p)
        {
            M2A_UpdateWorldBoss ret = new M2A_UpdateWorldBoss();
            ret.Parse(p);
            return ret;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(LoginID);
            // Strings go through Pack_string and come back through Get_string, in the same
            // position on both sides.
            packer.Pack_string(InviteID);
            // The hero record is packed in place as a nested protocol object, so its own field
            // layout becomes part of this message's layout.
            packer.PackProtocolBase(DBHero);
            packer.Pack_boolean(m_IsLast);
            packer.Pack_int32(m_Hurt);
            packer.Pack_string(pName);
            packer.Pack_int32(nLevel);
        }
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
            LoginID = Unpacker.Get_int64();
            InviteID = Unpacker.Get_string();
            // Assigns whatever GetProtocolBase returns, replacing the default DBHero object.
            DBHero = Unpacker.GetProtocolBase<DB_HERO_DATA>();
            m_IsLast = Unpacker.Get_boolean();
            m_Hurt = Unpacker.Get_int32();
            pName = Unpacker.Get_string();
            nLevel = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "}" + ",";
            }
            ret = ret + LoginID.ToString("x") + ",";
            // Strings are copied into the text as they are, with no hex conversion.
            ret = ret + InviteID + ",";
            // The nested record's own text is wrapped in braces so ParseProtocol can find where it
            // ends.
            ret = ret + "{" + DBHero.ToString() + "}" + ",";
            ret += (m_IsLast ? "1" : "0") + ",";
            ret += m_Hurt.ToString("x") + ",";
            ret = ret + pName + ",";
            ret = ret + nLevel.ToString("x") + ",";

            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string s = p.Substring(1);
                if (base.DefaultParse(ref s))
                {
                    int index = s.IndexOf("},");
                    if (index >= 0)
                    {
                        p = s.Substring(index + 2);
                    }
                }
            }
            if (!ParseLong(ref p, ref LoginID))
                return false;
            // InviteID is passed by ref, so a failed parse may still leave it changed, depending
            // on ParseString.
            if (!ParseString(ref p, ref InviteID))
                return false;
            // Because DBHero is an out argument, ParseProtocol must assign it whenever it returns,
            // so the old record is replaced even when the call returns false.
            if (!ParseProtocol(ref p, out DBHero))
                return false;
            if (!ParseBool(ref p, ref m_IsLast))
                return false;
	        if (!ParseInt(ref p, ref m_Hurt))
		        return false;
	        if (!ParseString(ref p, ref pName))
		        return false;
            // nLevel was written in hex and must be read back as an int at this last position.
            if (!ParseInt(ref p, ref nLevel))
                return false;
	    return true;
	    }
    }
    //AS消息处理
    public class A2M_UpdateWorldBoss : ProtocolBase
    {
  	    /// <summary>
  	    /// Stands first in every form of this message, before the two nested boss records.
  	    /// </summary>
  	    public long LoginID;                                            //用户ID
        /// <summary>
        /// Both nested records start as new objects so a freshly built message can be packed or
        /// printed without null members.
        /// </summary>
        public DB_WORLDBOSS_DATA WorldBoss = new DB_WORLDBOSS_DATA();
        public DB_WORLD_MONSTER_BOSS_DATA MonsterBoss = new DB_WORLD_MONSTER_BOSS_DATA();

        /// <summary>
        /// A 64-bit count written after both nested records.
        /// </summary>
        public long MaxAtkNum = 0;
        public bool NewPlayerFlag = false;
	    public A2M_UpdateWorldBoss()
	    {
            ID = ProtocolID.A2M_UpdateWorldBoss;
            }
	    public static A2M_UpdateWorldBoss Load(byte[] UnpackData)
	    {
		    A2M_UpdateWorldBoss ret = new A2M_UpdateWorldBoss();
		    ret.Unpack(UnpackData);
		    return ret;
		    }
	    public static A2M_UpdateWorldBoss Load(string p)
	    {
		    A2M_UpdateWorldBoss ret = new A2M_UpdateWorldBoss();
		    ret.Parse(p);
		    return ret;
		    }
	    public override void DefaultPack(bool packID)
	    {
		    BinaryPacker packer = new BinaryPacker();
		    if (packID)
		    {
			    packer.PackU32((uint)ID);
			    }
		    PackMembers(ref packer);
		    Data = packer.GetBuffer();
		    }
	    public override void PackMembers(ref BinaryPacker packer)
	    {
		    base.PackMembers(ref packer);
            packer.Pack_int64(LoginID);
            // The two records are packed one after the other, WorldBoss first; swapping them here
            // without swapping UnpackMembers and the text methods would misread both.
            packer.PackProtocolBase(WorldBoss);
            packer.PackProtocolBase(MonsterBoss);
            packer.Pack_int64(MaxAtkNum);
            packer.Pack_boolean(NewPlayerFlag);
        }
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
            LoginID = Unpacker.Get_int64();
            // The generic type argument must match the record that was packed at this position.
            WorldBoss = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>();
            MonsterBoss = Unpacker.GetProtocolBase<DB_WORLD_MONSTER_BOSS_DATA>();
            MaxAtkNum = Unpacker.Get_int64();
            // The flag is the last value read, matching its place at the end of PackMembers.
            NewPlayerFlag = Unpacker.Get_boolean();
        }
	    public override string DefaultToString()
	    {
		    string ret = base.DefaultToString();
		    if (ret != string.Empty)
		    {
			    ret = "{" + ret + "}" + ",";
			    }
            ret = ret + LoginID.ToString("x") + ",";
            // Each nested record appears in its own brace group, followed by a comma, in the same
            // order as in the binary form.
            ret = ret + "{" + WorldBoss.ToString() + "}" + ",";
            ret = ret + "{" + MonsterBoss.ToString() + "}" + ",";
            ret = ret + MaxAtkNum.ToString("x") + ",";
            // The flag is written as "1" or "0", like the other booleans in these messages.
            ret += (NewPlayerFlag ? "1" : "0") + ",";

            return ret;
		    }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
		        string s = p.Substring(1);
		        if (base.DefaultParse(ref s))
		        {
			        int index = s.IndexOf("},");
			        if (index >= 0)
			        {
				        p = s.Substring(index + 2);
				        }
			        }
		        }
            if (!ParseLong(ref p, ref LoginID))
	            return false;
            // Each ParseProtocol call replaces its record outright; if the second one fails,
            // WorldBoss has already been replaced.
            if (!ParseProtocol(ref p, out WorldBoss))
	            return false;
            if (!ParseProtocol(ref p, out MonsterBoss))
	            return false;
            if (!ParseLong(ref p, ref MaxAtkNum))
	            return false;
            if (!ParseBool(ref p, ref NewPlayerFlag))
	            return false;
	        return true;
        }
    }

    /// <summary>
    /// Message with the same two boss records and count as A2M_UpdateWorldBoss, with no login id or
    /// new-player flag, and with a trailing unsigned string id.
    /// </summary>
    public class M2C_UpdateWorldBoss : ProtocolBase
    {
       public DB_WORLDBOSS_DATA WorldBoss = new DB_WORLDBOSS_DATA();
       public DB_WORLD_MONSTER_BOSS_DATA MonsterBoss = new DB_WORLD_MONSTER_BOSS_DATA();
       public long MaxAtkNum = 0;
       /// <summary>
       /// Unsigned 32-bit, so it is packed with Pack_uint32 and parsed with ParseUInt; its text
       /// form is hex with no sign.
       /// </summary>
       public uint StringID;                                 //公告系统
       public M2C_UpdateWorldBoss()
        {
            ID = ProtocolID.M2C_UpdateWorldBoss;
            }
        public static M2C_UpdateWorldBoss Load(byte[] UnpackData)
        {
            M2C_UpdateWorldBoss ret = new M2C_UpdateWorldBoss();
            ret.Unpack(UnpackData);
            return ret;
            }
        public static M2C_UpdateWorldBoss Load(string p)
        {
            M2C_UpdateWorldBoss ret = new M2C_UpdateWorldBoss();
            ret.Parse(p);
            return ret;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Layout after the base fields is WorldBoss, MonsterBoss, MaxAtkNum, StringID.
            packer.PackProtocolBase(WorldBoss);
            packer.PackProtocolBase(MonsterBoss);
            packer.Pack_int64(MaxAtkNum);
            packer.Pack_uint32(StringID);
        }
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
            WorldBoss = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>();
            MonsterBoss = Unpacker.GetProtocolBase<DB_WORLD_MONSTER_BOSS_DATA>();
            MaxAtkNum = Unpacker.Get_int64();
            // Get_uint32 must pair with the Pack_uint32 call above; a signed read at this position
            // would turn large values negative.
            StringID = Unpacker.Get_uint32();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "}" + ",";
            }
            ret = ret + "{" + WorldBoss.ToString() + "}" + ",";
            ret = ret + "{" + MonsterBoss.ToString() + "}" + ",";
            ret = ret + MaxAtkNum.ToString("x") + ",";
            // Hex output, so 4096 is written as "1000".
            ret = ret + StringID.ToString("x") + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string s = p.Substring(1);
                if (base.DefaultParse(ref s))
                {
                    int index = s.IndexOf("},");
                    if (index >= 0)
                    {
                        p = s.Substring(index + 2);
                    }
                }
            }
            if (!ParseProtocol(ref p, out WorldBoss))
                return false;
            if (!ParseProtocol(ref p, out MonsterBoss))
                return false;
            if (!ParseLong(ref p, ref MaxAtkNum))
                return false;
            // Fails if the text at this point is not the unsigned hex value written above.
            if (!ParseUInt(ref p, ref StringID))
                return false;
            return true;
        }
    }
    /// <summary>
    /// Request carrying no fields of its own; both binary and text forms hold only the optional ID
    /// and whatever the base class writes.
    /// </summary>
    public class C2M_GetWorldBossRank : ProtocolBase
    {
        public C2M_GetWorldBossRank()
        {
            ID = ProtocolID.C2M_GetWorldBossRank;
        }
        public static C2M_GetWorldBossRank Load(byte[] UnpackData)
        {
            C2M_GetWorldBossRank ret = new C2M_GetWorldBossRank();
            ret.Unpack(UnpackData);
            return ret;
        }
        public static C2M_GetWorldBossRank Load(string p)
        {
            C2M_GetWorldBossRank ret = new C2M_GetWorldBossRank();
            ret.Parse(p);
            return ret;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// Only the base fields are packed, so with packID false and an empty base, Data holds no
        /// payload.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }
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
            // Reads nothing beyond the base fields, so UnpackedIndex shows only what the ID and
            // base consumed.
            base.UnpackMembers(ref Unpacker);
        }
        public override string DefaultToString()
        {
            // When the base part is empty, the whole text is an empty string.
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "}" + ",";
            }
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string s = p.Substring(1);
                if (base.DefaultParse(ref s))
                {
                    int index = s.IndexOf("},");
                    if (index >= 0)
                    {
                        p = s.Substring(index + 2);
                    }
                }
            }
            // Returns true whatever the base parse did, because this class has no fields of its
            // own to check.
            return true;
        }
    }
    /// <summary>
    /// Carries only a login id after the base fields.
    /// </summary>
    public class M2A_GetWorldBossRank : ProtocolBase
    {
        public long LoginID;                                               //用户ID
        public M2A_GetWorldBossRank()
        {
            ID = ProtocolID.M2A_GetWorldBossRank;
        }

        public static M2A_GetWorldBossRank Load(byte[] UnpackData)
        {
            M2A_GetWorldBossRank ret = new M2A_GetWorldBossRank();
            ret.Unpack(UnpackData);
            return ret;
        }
        public static M2A_GetWorldBossRank Load(string p)
        {
            M2A_GetWorldBossRank ret = new M2A_GetWorldBossRank();
            ret.Parse(p);
            return ret;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The only field, so the payload is the optional ID, the base fields, then one int64.
            packer.Pack_int64(LoginID);
        }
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
            LoginID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "}" + ",";
            }
            // The result is just the hex id and a comma when the base part is empty, for example
            // "2a," for 42.
            ret = ret + LoginID.ToString("x") + ",";

            return ret;
            }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string s = p.Substring(1);
                if (base.DefaultParse(ref s))
                {
                    int index = s.IndexOf("},");
                    if (index >= 0)
                    {
                        p = s.Substring(index + 2);
                    }
                }
            }
            // The only field check; an unreadable id is the only way this parse returns false.
            if (!ParseLong(ref p, ref LoginID))
                return false;
            return true;
        }
    }
    //AS消息处理
    public class A2M_GetWorldBossRank : ProtocolBase
    {
        /// <summary>
        /// Written before the list, in both binary and text forms.
        /// </summary>
        public long LoginID;                                            //用户ID
        /// <summary>
        /// Starts as an empty array rather than null, so a fresh message packs and prints a list
        /// with no entries.
        /// </summary>
        public DB_WORLDBOSS_DATA[] WorldBosses = new DB_WORLDBOSS_DATA[0];
        public A2M_GetWorldBossRank()
        {
            ID = ProtocolID.A2M_GetWorldBossRank;
        }
        public static A2M_GetWorldBossRank Load(byte[] UnpackData)
        {
            A2M_GetWorldBossRank ret = new A2M_GetWorldBossRank();
            ret.Unpack(UnpackData);
            return ret;
        }
        public static A2M_GetWorldBossRank Load(string p)
        {
            A2M_GetWorldBossRank ret = new A2M_GetWorldBossRank();
            ret.Parse(p);
            return ret;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(LoginID);
            // PackArray writes the whole array as one field; UnpackMembers reads it back with
            // GetArray_ProtocolBase for the same record type.
            packer.PackArray(WorldBosses);
        }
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
            LoginID = Unpacker.Get_int64();
            // Replaces the array with the one the unpacker builds; the default empty array is
            // dropped.
            WorldBosses = Unpacker.GetArray_ProtocolBase<DB_WORLDBOSS_DATA>();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "}" + ",";
            }
            ret = ret + LoginID.ToString("x") + ",";
            // ArrayToString formats the whole list as one field, followed by a single comma.
            ret = ret + ArrayToString(WorldBosses) + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string s = p.Substring(1);
                if (base.DefaultParse(ref s))
                {
                    int index = s.IndexOf("},");
                    if (index >= 0)
                    {
                        p = s.Substring(index + 2);
                    }
                }
            }
            if (!ParseLong(ref p, ref LoginID))
                return false;
            // ParseArray is an out call, so WorldBosses is reassigned even when it reports
            // failure.
            if (!ParseArray(ref p, out WorldBosses))
                return false;

            return true;
        }
    }

    /// <summary>
    /// Same record list as A2M_GetWorldBossRank without the leading login id, so the list directly
    /// follows the base fields.
    /// </summary>
    public class M2C_GetWorldBossRank : ProtocolBase
    {
        /// <summary>
        /// Empty by default; a message that is packed before the list is filled carries no records.
        /// </summary>
        public DB_WORLDBOSS_DATA[] WorldBosses = new DB_WORLDBOSS_DATA[0];
        public M2C_GetWorldBossRank()
        {
            ID = ProtocolID.M2C_GetWorldBossRank;
        }
        public static M2C_GetWorldBossRank Load(byte[] UnpackData)
        {
            M2C_GetWorldBossRank ret = new M2C_GetWorldBossRank();
            ret.Unpack(UnpackData);
            return ret;
        }
        public static M2C_GetWorldBossRank Load(string p)
        {
            M2C_GetWorldBossRank ret = new M2C_GetWorldBossRank();
            ret.Parse(p);
            return ret;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The array is the first and only field after the base fields.
            packer.PackArray(WorldBosses);
        }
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
            // The element type must match what was packed, since the array is the only thing after
            // the base fields.
            WorldBosses = Unpacker.GetArray_ProtocolBase<DB_WORLDBOSS_DATA>();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "}" + ",";
            }
            // With an empty base part, the text is the list's own formatting plus a trailing
            // comma.
            ret = ret + ArrayToString(WorldBosses) + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string s = p.Substring(1);
                if (base.DefaultParse(ref s))
                {
                    int index = s.IndexOf("},");
                    if (index >= 0)
                    {
                        p = s.Substring(index + 2);
                    }
                }
            }
            // The list is the only field to parse; a failure leaves WorldBosses set to whatever
            // ParseArray assigned.
            if (!ParseArray(ref p, out WorldBosses))
                return false;

            return true;
        }
    }

    /// <summary>
    /// Message carrying a list of invite strings followed by an unsigned boss id.
    /// </summary>
    public class M2A_LastKillerBoss : ProtocolBase
    {
        /// <summary>
        /// Starts as an empty array, so a fresh message has a list of zero strings.
        /// </summary>
        public string[] TeamInviteID = new string[0];                   //组队邀请ID
        public uint bossID;
        public M2A_LastKillerBoss()
	    {
		    ID = ProtocolID.M2A_LastKillerBoss;
		    }
	    public static M2A_LastKillerBoss Load(byte[] UnpackData)
	    {
		    M2A_LastKillerBoss ret = new M2A_LastKillerBoss();
		    ret.Unpack(UnpackData);
		    return ret;
		    }
	    public static M2A_LastKillerBoss Load(string p)
	    {
		    M2A_LastKillerBoss ret = new M2A_LastKillerBoss();
		    ret.Parse(p);
		    return ret;
		    }
	    public override void DefaultPack(bool packID)
	    {
		    BinaryPacker packer = new BinaryPacker();
		    if (packID)
		    {
			    packer.PackU32((uint)ID);
			    }
		    PackMembers(ref packer);
            Data = packer.GetBuffer();
		    }
	    public override void PackMembers(ref BinaryPacker packer)
	    {
		    base.PackMembers(ref packer);
            // The string array is packed with the generic PackArray but read back with
            // GetArray_string; both must keep handling the same element type at this position.
            packer.PackArray(TeamInviteID);
            // bossID follows the array, so the array's packed length decides where bossID starts
            // in the data.
            packer.Pack_uint32(bossID);
        }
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
            // Must read the strings before bossID, mirroring PackMembers.
            TeamInviteID = Unpacker.GetArray_string();
            bossID = Unpacker.Get_uint32();
        }
	    public override string DefaultToString()
	    {
		    string ret = base.DefaultToString();
		    if (ret != string.Empty)
		    {
			    ret = "{" + ret + "}" + ",";
			    }
		    ret = ret + ArrayToString(TeamInviteID) + ",";
            // bossID is written in hex after the array's text, so 255 comes out as "ff".
            ret = ret + bossID.ToString("x") + ",";

            return ret;
		    }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;

            if(p[0] == '{')
            {
                string s = p.Substring(1);
                if (base.DefaultParse(ref s))
                {
                    int index = s.IndexOf("},");
                    if (index >= 0)
                    {
                        p = s.Substring(index + 2);
                    }
                }
            }
            // The list must be parsed first; only once ParseArray has consumed it does p start at
            // bossID.
            if(!ParseArray(ref p, out TeamInviteID))
                return false;
            if (!ParseUInt(ref p, ref bossID))
                return false;
            return true;
        }
    }
    /************************************************************************/
    /*  触发遭遇战                                                          */
    /************************************************************************/
    public class C2M_TriggerEncounterBattle : ProtocolBase
    {
        /// <summary>
        /// Request with no fields of its own; its binary and text forms carry only the optional tag
        /// and base data.
        /// </summary>
        public C2M_TriggerEncounterBattle()
        {
            ID = ProtocolID.C2M_TriggerEncounterBattle;
            }
	    public static C2M_TriggerEncounterBattle Load(byte[] UnpackData)
	    {
		    C2M_TriggerEncounterBattle ret = new C2M_TriggerEncounterBattle();
		    ret.Unpack(UnpackData);
		    return ret;
		    }
	    public static C2M_TriggerEncounterBattle Load(string p)
	    {
		    C2M_TriggerEncounterBattle ret = new C2M_TriggerEncounterBattle();
		    ret.Parse(p);
		    return ret;
		    }
	    public override void DefaultPack(bool packID)
	    {
		    BinaryPacker packer = new BinaryPacker();
		    if (packID)
		    {
			    packer.PackU32((uint)ID);
			    }
		    PackMembers(ref packer);
		    Data = packer.GetBuffer();
		    }
	    public override void PackMembers(ref BinaryPacker packer)
	    {
		    // Nothing but base fields, so the packed payload is empty beyond the ID when the base
		    // writes nothing.
		    base.PackMembers(ref packer);
            }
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
		    // Reads only the base fields; no field of this class can be left half-read.
		    base.UnpackMembers(ref Unpacker);
            }
	    public override string DefaultToString()
	    {
		    string ret = base.DefaultToString();
		    if (ret != string.Empty)
		    {
			    ret = "{" + ret + "}" + ",";
			    }
            // Returns the base text in braces, or an empty string when the base writes nothing.
            return ret;
		    }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;

            if(p[0] == '{')
            {
                string s = p.Substring(1);
                if (base.DefaultParse(ref s))
                {
                    int index = s.IndexOf("},");
                    if (index >= 0)
                    {
                        p = s.Substring(index + 2);
                    }
                }
            }
            // Succeeds whatever the base parse did, since no field of its own needs checking.
            return true;
        }
    }
    /************************************************************************/
    /*  获得遭遇战信息                                                      */
    /************************************************************************/
    public class M2C_TriggerEncounterBattle : ProtocolBase
    {
        /// <summary>
        /// Starts as a new record so the message can be packed or printed before it is filled;
        /// unpacking and parsing replace it.
        /// </summary>
        public DB_ENCOUNTERBATTLE_DATA DBEncounter = new DB_ENCOUNTERBATTLE_DATA();
	    public M2C_TriggerEncounterBattle()
	    {
            ID = ProtocolID.M2C_TriggerEncounterBattle;
            }
	    public static M2C_TriggerEncounterBattle Load(byte[] UnpackData)
	    {
		    M2C_TriggerEncounterBattle ret = new M2C_TriggerEncounterBattle();
		    ret.Unpack(UnpackData);
		    return ret;
		    }
	    public static M2C_TriggerEncounterBattle Load(string p)
	    {
		    M2C_TriggerEncounterBattle ret = new M2C_TriggerEncounterBattle();
		    ret.Parse(p);
		    return ret;
		    }
	    public override void DefaultPack(bool packID)
	    {
		    BinaryPacker packer = new BinaryPacker();
		    if (packID)
		    {
			    packer.PackU32((uint)ID);
			    }
		    PackMembers(ref packer);
		    Data = packer.GetBuffer();
		    }
	    public override void PackMembers(ref BinaryPacker packer)
	    {
		    base.PackMembers(ref packer);
                // The whole encounter record is packed as one nested protocol object straight
                // after the base fields.
                packer.PackProtocolBase(DBEncounter);
        }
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
                // Replaces the default DBEncounter with the record the unpacker builds.
                DBEncounter = Unpacker.GetProtocolBase<DB_ENCOUNTERBATTLE_DATA>();
            }
	    public override string DefaultToString()
	    {
		    string ret = base.DefaultToString();
		    if (ret != string.Empty)
		    {
			    ret = "{" + ret + "}" + ",";
			    }
                    // The record's text goes in its own brace group so ParseProtocol can tell
                    // where it ends.
                    ret = ret + "{" + DBEncounter.ToString() + "}" + ",";
            return ret;
		    }
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;

            if(p[0] == '{')
            {
                string s = p.Substring(1);
                if (base.DefaultParse(ref s))
                {
                    int index = s.IndexOf("},");
                    if (index >= 0)
                    {
                        p = s.Substring(index + 2);
                    }
                }
            }
                    // DBEncounter is reassigned by this out call whenever it returns, even on
                    // failure.
                    if (!ParseProtocol(ref p, out DBEncounter))
	            return false;
            return true;
        }
    }
}
