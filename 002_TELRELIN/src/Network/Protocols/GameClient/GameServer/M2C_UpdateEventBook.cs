/*
 * Defines one message whose body is an array of DB_EVENTBOOK_DATA records, with the same binary
 * and text codecs as the other array messages. The constructor sets the ProtocolID. DefaultPack
 * writes that ID as a u32 when asked, then base members followed by the array, and DefaultUnpack
 * reads them back in that order and records the end position in UnpackedIndex. DefaultToString
 * emits base members in braces and then the array text, and DefaultParse consumes that layout from
 * the front of a string.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_UpdateEventBook : ProtocolBase
    {
        /// <summary>
        /// Zero-length by default, so a message built without records still packs and prints an
        /// empty list.
        /// </summary>
        public DB_EVENTBOOK_DATA[] EventBookData = new DB_EVENTBOOK_DATA[0];
        public M2C_UpdateEventBook()
        {
            this.ID = ProtocolID.M2C_UpdateEventBook;
        }
        public static M2C_UpdateEventBook Load(byte[] UnpackData)
        {
            M2C_UpdateEventBook p = new M2C_UpdateEventBook();
            p.Unpack(UnpackData);
            return p;
        }
        public static M2C_UpdateEventBook Load(string p)
        {
            M2C_UpdateEventBook pp = new M2C_UpdateEventBook();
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

            packer.PackArray(this.EventBookData);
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
            // Length and records both come from the buffer, and the previous array is replaced.
            this.EventBookData = Unpacker.GetArray_ProtocolBase<DB_EVENTBOOK_DATA>();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            ret += ProtocolBase.ArrayToString(this.EventBookData) + ",";
            return ret;
        }
        /// <summary>
        /// Empty input succeeds and keeps the current array; otherwise a failed array parse fails
        /// the whole message.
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

            if (!ProtocolBase.ParseArray<DB_EVENTBOOK_DATA>(ref p, out this.EventBookData))
            {
                return false;
            }
            return true;
        }
    }
}
