/*
 * Defines seven ProtocolBase messages. Their bodies are a DB_GYM_DATA array, a long unique ID
 * (plus a bool in one case), a hero record with earlier-experience longs, or nothing. Each class
 * follows the same pipeline: the constructor sets the ID, DefaultPack writes an optional u32 ID
 * and then PackMembers, and DefaultUnpack reads that sequence back and stores the end position in
 * UnpackedIndex. The text codec puts base members in braces and then each field in hex followed by
 * a comma, and DefaultParse consumes that text from the front of a ref string. Field order is
 * fixed per class, is not always declaration order, and must match between pack and unpack and
 * between ToString and parse.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries a DB_GYM_DATA array and has the same shape as M2C_UpdateCollectEquip: base members,
    /// then the array.
    /// </summary>
    public class M2C_UpdateGYM : ProtocolBase
    {
        /// <summary>
        /// Zero-length by default, so a fresh message packs and prints an empty list rather than
        /// failing on null.
        /// </summary>
        public DB_GYM_DATA[] GYMData = new DB_GYM_DATA[0];
        public M2C_UpdateGYM()
        {
            this.ID = ProtocolID.M2C_UpdateGYM;
        }
        public static M2C_UpdateGYM Load(byte[] UnpackData)
        {
            M2C_UpdateGYM p = new M2C_UpdateGYM();
            p.Unpack(UnpackData);
            return p;
        }
        public static M2C_UpdateGYM Load(string p)
        {
            M2C_UpdateGYM pp = new M2C_UpdateGYM();
            pp.Parse(p);
            return pp;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.PackArray(this.GYMData);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Array length and contents both come from the buffer, and the old array is replaced.
            this.GYMData = Unpacker.GetArray_ProtocolBase<DB_GYM_DATA>();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            // The array text is followed by a comma, like every other field in this format.
            ret += ProtocolBase.ArrayToString(this.GYMData) + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            // An empty string succeeds and keeps GYMData as it was.
            if (p == string.Empty)
            {
                return true;
            }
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

            // Fails the message if the array text cannot be read.
            if (!ProtocolBase.ParseArray<DB_GYM_DATA>(ref p, out this.GYMData))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Carries a hero record together with an earlier experience value.
    /// </summary>
    public class M2C_FinishGYM : ProtocolBase
    {
        /// <summary>
        /// Declared before HeroData, but every codec in this class handles it after HeroData; the
        /// declaration order has no effect, while the order of the calls defines the format.
        /// </summary>
        public long lOldExp;
        /// <summary>
        /// Initialised so that DefaultToString can call HeroData.ToString() on a freshly built
        /// message without a null reference.
        /// </summary>
        public DB_HERO_DATA HeroData = new DB_HERO_DATA();
        public M2C_FinishGYM()
        {
            this.ID = ProtocolID.M2C_FinishGYM;
        }
        public static M2C_FinishGYM Load(byte[] UnpackData)
        {
            M2C_FinishGYM p = new M2C_FinishGYM();
            p.Unpack(UnpackData);
            return p;
        }
        public static M2C_FinishGYM Load(string p)
        {
            M2C_FinishGYM pp = new M2C_FinishGYM();
            pp.Parse(p);
            return pp;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The nested record is written with the flag false, and UnpackMembers reads it with
            // the same flag; keep both in step, or the reader and writer will disagree.
            packer.PackProtocolBase(this.HeroData, false);
            packer.Pack_int64(this.lOldExp);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // GetProtocolBase supplies a new DB_HERO_DATA, replacing the default instance made at
            // construction.
            this.HeroData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            this.lOldExp = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            // The hero record is wrapped in braces so that its own commas stay inside one group.
            // lOldExp follows in hex, so 1000 becomes "3e8,".
            ret += "{" + this.HeroData.ToString() + "},";
            ret += this.lOldExp.ToString("x") + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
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

            // Parse order matches DefaultToString: hero record first, then lOldExp. A failure on
            // the record leaves lOldExp unread.
            if (!ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out this.HeroData))
            {
                return false;
            }
            if (!ProtocolBase.ParseLong(ref p, ref this.lOldExp))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Request with no body fields; the ID written by the constructor is the only thing that
    /// identifies it.
    /// </summary>
    public class C2M_TutorialLvUpHero : ProtocolBase
    {
        public C2M_TutorialLvUpHero()
        {
            this.ID = ProtocolID.C2M_TutorialLvUpHero;
        }
        public static C2M_TutorialLvUpHero Load(byte[] UnpackData)
        {
            C2M_TutorialLvUpHero p = new C2M_TutorialLvUpHero();
            p.Unpack(UnpackData);
            return p;
        }
        public static C2M_TutorialLvUpHero Load(string p)
        {
            C2M_TutorialLvUpHero pp = new C2M_TutorialLvUpHero();
            pp.Parse(p);
            return pp;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            return ret;
        }
        /// <summary>
        /// Returns true for any input, since there are no fields to read after the optional brace
        /// section.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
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
            return true;
        }
    }
    /// <summary>
    /// Same kinds of data as M2C_FinishGYM plus lTFlag, in a different order: both longs come
    /// before the hero record.
    /// </summary>
    public class M2C_TutorialLvUpHero : ProtocolBase
    {
        public long lTFlag;
        public long lOldExp;
        /// <summary>
        /// Default instance so that DefaultToString works before any data has been unpacked or
        /// parsed.
        /// </summary>
        public DB_HERO_DATA HeroData = new DB_HERO_DATA();
        public M2C_TutorialLvUpHero()
        {
            this.ID = ProtocolID.M2C_TutorialLvUpHero;
        }
        public static M2C_TutorialLvUpHero Load(byte[] UnpackData)
        {
            M2C_TutorialLvUpHero p = new M2C_TutorialLvUpHero();
            p.Unpack(UnpackData);
            return p;
        }
        public static M2C_TutorialLvUpHero Load(string p)
        {
            M2C_TutorialLvUpHero pp = new M2C_TutorialLvUpHero();
            pp.Parse(p);
            return pp;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Order is lTFlag, lOldExp, HeroData, the reverse of M2C_FinishGYM's record-then-long
            // order, so one reader cannot decode both messages.
            packer.Pack_int64(this.lTFlag);
            packer.Pack_int64(this.lOldExp);
            packer.PackProtocolBase(this.HeroData, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads the two longs and then the record, exactly as PackMembers wrote them.
            this.lTFlag = Unpacker.Get_int64();
            this.lOldExp = Unpacker.Get_int64();
            this.HeroData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            // Longs print as two's-complement hex, so a negative value takes all 16 digits; -1
            // becomes "ffffffffffffffff,".
            ret += this.lTFlag.ToString("x") + ",";
            ret += this.lOldExp.ToString("x") + ",";
            ret += "{" + this.HeroData.ToString() + "},";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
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

            // Each step advances p past its field. The first failure stops parsing and leaves the
            // later fields unchanged.
            if (!ProtocolBase.ParseLong(ref p, ref this.lTFlag))
            {
                return false;
            }
            if (!ProtocolBase.ParseLong(ref p, ref this.lOldExp))
            {
                return false;
            }
            if (!ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out this.HeroData))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Names an entry by lUniqueID and carries a single boolean flag alongside it.
    /// </summary>
    public class C2M_OnSpeedUpGYM : ProtocolBase
    {
        public long lUniqueID;
        public bool useitem;
        public C2M_OnSpeedUpGYM()
        {
            this.ID = ProtocolID.C2M_OnSpeedUpGYM;
        }
        public static C2M_OnSpeedUpGYM Load(byte[] UnpackData)
        {
            C2M_OnSpeedUpGYM p = new C2M_OnSpeedUpGYM();
            p.Unpack(UnpackData);
            return p;
        }
        public static C2M_OnSpeedUpGYM Load(string p)
        {
            C2M_OnSpeedUpGYM pp = new C2M_OnSpeedUpGYM();
            pp.Parse(p);
            return pp;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(this.lUniqueID);
            // The bool follows the long on the wire, and UnpackMembers reads them in the same
            // order.
            packer.Pack_boolean(this.useitem);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lUniqueID = Unpacker.Get_int64();
            this.useitem = Unpacker.Get_boolean();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            ret += this.lUniqueID.ToString("x") + ",";
            // The bool is written as "1," or "0," instead of hex. With lUniqueID 255 and useitem
            // true, the fields give "ff,1,".
            ret += this.useitem ? "1," : "0,";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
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

            // The ID is parsed first and the flag second, matching DefaultToString. If the ID
            // fails, useitem is left unchanged.
            if (!ProtocolBase.ParseLong(ref p, ref this.lUniqueID))
            {
                return false;
            }
            if (!ProtocolBase.ParseBool(ref p, ref this.useitem))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Body is a single long, lUniqueID, written after the base members.
    /// </summary>
    public class C2M_CancelGYM : ProtocolBase
    {
        public long lUniqueID;
        public C2M_CancelGYM()
        {
            this.ID = ProtocolID.C2M_CancelGYM;
        }
        public static C2M_CancelGYM Load(byte[] UnpackData)
        {
            C2M_CancelGYM p = new C2M_CancelGYM();
            p.Unpack(UnpackData);
            return p;
        }
        public static C2M_CancelGYM Load(string p)
        {
            C2M_CancelGYM pp = new C2M_CancelGYM();
            pp.Parse(p);
            return pp;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(this.lUniqueID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lUniqueID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            // lUniqueID 4096 prints as "1000,", which is hex and not decimal.
            ret += this.lUniqueID.ToString("x") + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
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

            // Fails the message if the hex long cannot be read.
            if (!ProtocolBase.ParseLong(ref p, ref this.lUniqueID))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Same layout as C2M_CancelGYM; only the ID set by the constructor tells the two apart on the
    /// wire and in text.
    /// </summary>
    public class C2M_FinishGYM : ProtocolBase
    {
        public long lUniqueID;
        public C2M_FinishGYM()
        {
            this.ID = ProtocolID.C2M_FinishGYM;
        }
        public static C2M_FinishGYM Load(byte[] UnpackData)
        {
            C2M_FinishGYM p = new C2M_FinishGYM();
            p.Unpack(UnpackData);
            return p;
        }
        public static C2M_FinishGYM Load(string p)
        {
            C2M_FinishGYM pp = new C2M_FinishGYM();
            pp.Parse(p);
            return pp;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(this.lUniqueID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The only body field, read right after the base members.
            this.lUniqueID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            ret += this.lUniqueID.ToString("x") + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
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

            // Empty input succeeds earlier without touching lUniqueID; here a malformed value
            // fails the message.
            if (!ProtocolBase.ParseLong(ref p, ref this.lUniqueID))
            {
                return false;
            }
            return true;
        }
    }
}
