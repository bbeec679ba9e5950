/*
 * Sends one monster index to the server; nMonsterIndex follows the base fields in both the binary
 * and the text form.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_KillTownMonster : ProtocolBase
    {
        /// <summary>
        /// Signed 32-bit index, written as four bytes after the base fields.
        /// </summary>
        public int nMonsterIndex = 0;

        public C2M_KillTownMonster()
        {
            ID = ProtocolID.C2M_KillTownMonster;
        }

        /// <summary>
        /// Fills a new instance from bytes through the base Unpack; the text overload goes through
        /// Parse.
        /// </summary>
        public static C2M_KillTownMonster Load(byte[] UnpackData)
        {
            C2M_KillTownMonster t = new C2M_KillTownMonster();
            t.Unpack(UnpackData);
            return t;
        }

        public static C2M_KillTownMonster Load(string p)
        {
            C2M_KillTownMonster t = new C2M_KillTownMonster();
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
            // Prepends the ID as a uint32 only when packID is set, then stores the result in Data.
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
            // One int after the base fields makes up the whole body of this class.
            base.PackMembers(ref packer);
            packer.Pack_int32(nMonsterIndex);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // unpackID has to agree with the packing side; UnpackedIndex holds how far reading
            // got.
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
            nMonsterIndex = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            // Index 255 with empty base text gives "ff,".
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";

            result += nMonsterIndex.ToString("x") + ",";
            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty text succeeds and leaves nMonsterIndex unchanged.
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

            // false means the index text couldn't be read; base fields already parsed keep their
            // values.
            if (!ParseInt(ref p, ref nMonsterIndex)) return false;
            return true;
        }

        #endregion
    }
}
