/*
 * Sends a hero UID and a one-byte type code for that hero; both follow the base fields in the
 * binary body and the text form, UID first.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_HeroAddFeel : ProtocolBase
    {
        /// <summary>
        /// 64-bit hero UID, first after the base fields.
        /// </summary>
        public long lHeroUID = 0;
        /// <summary>
        /// A raw byte; any value is packed as-is.
        /// </summary>
        public byte bAddFeelType = 0;

        public C2M_HeroAddFeel()
        {
            ID = ProtocolID.C2M_HeroAddFeel;
        }

        public static C2M_HeroAddFeel Load(byte[] UnpackData)
        {
            C2M_HeroAddFeel t = new C2M_HeroAddFeel();
            t.Unpack(UnpackData);
            return t;
        }

        public static C2M_HeroAddFeel Load(string p)
        {
            C2M_HeroAddFeel t = new C2M_HeroAddFeel();
            t.Parse(p);
            return t;
        }

        /// <summary>
        /// 必须覆盖的系统函数
        /// </summary>
        /// <param name="packID">是否打包ID，如果是client想server发送协议，需要打包id，如果通过Send的方式发送，不需要打包ID</param>
        #region override functions

        public override void DefaultPack(bool packID)
        {
            // The ID, when packed, is a uint32 ahead of the body; the bytes are kept in Data.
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
            // Body is the UID as eight bytes, then the type as one byte, after the base fields.
            base.PackMembers(ref packer);
            packer.Pack_int64(lHeroUID);
            packer.Pack_byte(bAddFeelType);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // unpackID must match packing; UnpackedIndex ends up just past the type byte.
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lHeroUID = Unpacker.Get_int64();
            bAddFeelType = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            // UID 4096 with type 1 gives "1000,1," after any "{base}," prefix.
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";

            result += lHeroUID.ToString("x") + ",";
            result += bAddFeelType.ToString("x") + ",";
            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string returns true and keeps both fields.
            if (p == string.Empty) return true; 		//success

            if (p[0] == '{')
            {
                string t = p.Substring(1);
                ;
                if (base.DefaultParse(ref t))
                {
                    int i = t.IndexOf("},");
                    if (i >= 0) p = t.Substring(i + 2);
                }
            }

            // The UID is read before the type, mirroring DefaultToString; a failure on the type
            // leaves the new UID in place.
            if (!ParseLong(ref p, ref lHeroUID)) return false;
            if (!ParseByte(ref p, ref bAddFeelType)) return false;
            return true;
        }

        #endregion
    }
}
