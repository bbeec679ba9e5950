/*
 * Defines six ProtocolBase messages, each with a binary codec and a comma-separated text codec.
 * Their bodies are a DB_COLLECT_EQUIP_DATA array, a byte and uint pair, an array of those pairs,
 * or nothing at all. The constructor stamps the message's ProtocolID. DefaultPack optionally
 * writes that ID as a u32 and then calls PackMembers, which writes base members before the class's
 * own fields; DefaultUnpack and UnpackMembers read the same sequence back. DefaultToString and
 * DefaultParse do the same in text, with base members in braces ahead of the fields. TechCmd is
 * both a message and the element type of C2M_TechLevelUp's array, and three classes carry no
 * fields of their own.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries an array of DB_COLLECT_EQUIP_DATA records, each packed, unpacked, printed and parsed
    /// through the array helpers on ProtocolBase.
    /// </summary>
    public class M2C_UpdateCollectEquip : ProtocolBase
    {
        /// <summary>
        /// Starts as a zero-length array rather than null, so a message built without records still
        /// has an empty list to pack and print.
        /// </summary>
        public DB_COLLECT_EQUIP_DATA[] CollectEquipData = new DB_COLLECT_EQUIP_DATA[0];
        public M2C_UpdateCollectEquip()
        {
            // DefaultPack writes this ID when packID is true, and DefaultUnpack replaces it with
            // whatever ID it reads from the buffer.
            this.ID = ProtocolID.M2C_UpdateCollectEquip;
        }
        /// <summary>
        /// Builds a message from binary data through the inherited Unpack and returns the new
        /// instance to the caller.
        /// </summary>
        public static M2C_UpdateCollectEquip Load(byte[] UnpackData)
        {
            M2C_UpdateCollectEquip p = new M2C_UpdateCollectEquip();
            p.Unpack(UnpackData);
            return p;
        }
        /// <summary>
        /// Text counterpart of the binary Load, using the inherited Parse; DefaultParse below reads
        /// the same layout that DefaultToString writes.
        /// </summary>
        public static M2C_UpdateCollectEquip Load(string p)
        {
            M2C_UpdateCollectEquip pp = new M2C_UpdateCollectEquip();
            pp.Parse(p);
            return pp;
        }
        /// <summary>
        /// Builds a fresh buffer each call, so repeated packing never appends to old output, and
        /// stores it in Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            // A buffer packed with packID false has no ID header, so it must be read with unpackID
            // false; otherwise the first u32 of the body would be taken as the ID.
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        /// <summary>
        /// Base members are written before CollectEquipData, and UnpackMembers reads them in
        /// exactly this order, so a new field has to go at the same position in both methods.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.PackArray(this.CollectEquipData);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // Mirrors DefaultPack: the ID header only when unpackID is set, then the members in
            // pack order.
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            // Records the reader's position after the last field, the point where this message's
            // data ends inside UnpackData.
            this.UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Replaces the array with a new one whose length and contents both come from the
            // buffer; the previous array is not reused.
            this.CollectEquipData = Unpacker.GetArray_ProtocolBase<DB_COLLECT_EQUIP_DATA>();
        }
        public override string DefaultToString()
        {
            // Base members, when they produce any text, are wrapped as "{...}," so DefaultParse
            // can find and skip them by their closing "},".
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            // Every field in the text form ends with a comma, including the last, so the next
            // field or message can be read straight after it.
            ret += ProtocolBase.ArrayToString(this.CollectEquipData) + ",";
            return ret;
        }
        /// <summary>
        /// Reads the DefaultToString layout from the front of p and leaves p pointing past what was
        /// consumed. An empty string counts as success and leaves the fields at their current
        /// values.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            // A leading brace marks a base-member section. It is parsed from the text after the
            // brace, and p moves past the first "}," only when that parse succeeds and the marker
            // is found.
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

            // A failure in the array parse fails the whole message.
            if (!ProtocolBase.ParseArray<DB_COLLECT_EQUIP_DATA>(ref p, out this.CollectEquipData))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// A tech type and level pair, usable as a message of its own and as the element type of
    /// C2M_TechLevelUp.aTechCmdS, so its field order is part of that array's layout too.
    /// </summary>
    public class TechCmd : ProtocolBase
    {
        #region Enum
        /// <summary>
        /// Named values for cType, backed by byte, so each value fits the byte field without loss.
        /// </summary>
        public enum TechType : byte
        {
            None = 0,
            Atk = 1,
            Def = 2,
            Money = 3,
            Exp = 4,
        }
        #endregion Enum

        /// <summary>
        /// Kept as a raw byte on the wire and in text; nothing in this class limits it to the
        /// TechType values.
        /// </summary>
        public byte cType;
        public uint uLevel;
        public TechCmd()
        {
            this.ID = ProtocolID.TechCmd;
        }
        public static TechCmd Load(byte[] UnpackData)
        {
            TechCmd p = new TechCmd();
            p.Unpack(UnpackData);
            return p;
        }
        public static TechCmd Load(string p)
        {
            TechCmd pp = new TechCmd();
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
        /// <summary>
        /// Wire order is cType then uLevel, matching UnpackMembers, DefaultToString and
        /// DefaultParse; changing one order means changing all four.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_byte(this.cType);

            packer.Pack_uint32(this.uLevel);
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
            // Reads in the same order that PackMembers wrote.
            this.cType = Unpacker.Get_byte();
            this.uLevel = Unpacker.Get_uint32();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            // Fields are written in lowercase hex with no prefix. With an empty base string, cType
            // 2 and uLevel 26 give "2,1a,".
            ret += this.cType.ToString("x") + ",";
            ret += this.uLevel.ToString("x") + ",";
            return ret;
        }
        /// <summary>
        /// Parses cType and then uLevel, in the order DefaultToString wrote them. If cType fails,
        /// uLevel is not read and keeps its old value.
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

            if (!ProtocolBase.ParseByte(ref p, ref this.cType))
            {
                return false;
            }
            if (!ProtocolBase.ParseUInt(ref p, ref this.uLevel))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Sends a batch of TechCmd entries in one message.
    /// </summary>
    public class C2M_TechLevelUp : ProtocolBase
    {
        /// <summary>
        /// Empty by default; a message with no entries still packs and prints a zero-length list.
        /// </summary>
        public TechCmd[] aTechCmdS = new TechCmd[0];
        public C2M_TechLevelUp()
        {
            this.ID = ProtocolID.C2M_TechLevelUp;
        }
        public static C2M_TechLevelUp Load(byte[] UnpackData)
        {
            C2M_TechLevelUp p = new C2M_TechLevelUp();
            p.Unpack(UnpackData);
            return p;
        }
        public static C2M_TechLevelUp Load(string p)
        {
            C2M_TechLevelUp pp = new C2M_TechLevelUp();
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

            packer.PackArray(this.aTechCmdS);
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
            // Each element is rebuilt as a new TechCmd from the buffer, and the old array is
            // discarded.
            this.aTechCmdS = Unpacker.GetArray_ProtocolBase<TechCmd>();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            ret += ProtocolBase.ArrayToString(this.aTechCmdS) + ",";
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

            // The message fails if any part of the array text cannot be read.
            if (!ProtocolBase.ParseArray<TechCmd>(ref p, out this.aTechCmdS))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Body-less message: only the optional ID header and base members are written, so the ID alone
    /// distinguishes it from the other empty messages.
    /// </summary>
    public class M2C_TechLevelUp : ProtocolBase
    {
        public M2C_TechLevelUp()
        {
            this.ID = ProtocolID.M2C_TechLevelUp;
        }
        public static M2C_TechLevelUp Load(byte[] UnpackData)
        {
            M2C_TechLevelUp p = new M2C_TechLevelUp();
            p.Unpack(UnpackData);
            return p;
        }
        public static M2C_TechLevelUp Load(string p)
        {
            M2C_TechLevelUp pp = new M2C_TechLevelUp();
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
        /// With no fields of its own, this returns true for any input; at most a leading brace
        /// section is consumed from p.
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
    /// Another body-less message, told apart only by the ID set in its constructor.
    /// </summary>
    public class C2M_TechReset : ProtocolBase
    {
        public C2M_TechReset()
        {
            this.ID = ProtocolID.C2M_TechReset;
        }
        public static C2M_TechReset Load(byte[] UnpackData)
        {
            C2M_TechReset p = new C2M_TechReset();
            p.Unpack(UnpackData);
            return p;
        }
        public static C2M_TechReset Load(string p)
        {
            C2M_TechReset pp = new C2M_TechReset();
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
        /// Returns true for any input; only a leading base-member section is consumed.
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
    /// Body-less message with the same layout as C2M_TechReset; only the constructor's ID differs.
    /// </summary>
    public class M2C_TechReset : ProtocolBase
    {
        public M2C_TechReset()
        {
            this.ID = ProtocolID.M2C_TechReset;
        }
        public static M2C_TechReset Load(byte[] UnpackData)
        {
            M2C_TechReset p = new M2C_TechReset();
            p.Unpack(UnpackData);
            return p;
        }
        public static M2C_TechReset Load(string p)
        {
            M2C_TechReset pp = new M2C_TechReset();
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
        /// Returns true for any input, and p changes only when a brace section is parsed
        /// successfully.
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
}
