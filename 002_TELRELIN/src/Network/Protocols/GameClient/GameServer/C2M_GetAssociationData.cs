/*
 * Sends a request that has no fields of its own, so only the base fields and, when packed with an
 * ID, ProtocolID.C2M_GetAssociationData travel.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetAssociationData : ProtocolBase
    {
        public C2M_GetAssociationData()
        {
            ID = ProtocolID.C2M_GetAssociationData;
        }

        /// <summary>
        /// Builds a new instance and fills it from bytes through the base Unpack; the string
        /// overload fills it through Parse instead.
        /// </summary>
        public static C2M_GetAssociationData Load(byte[] UnpackData)
        {
            C2M_GetAssociationData t = new C2M_GetAssociationData();
            t.Unpack(UnpackData);
            return t;
        }

        public static C2M_GetAssociationData Load(string p)
        {
            C2M_GetAssociationData t = new C2M_GetAssociationData();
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
            // Without packID the buffer holds only what base.PackMembers writes.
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
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // unpackID has to match the packing choice; UnpackedIndex records how far into
            // UnpackData reading got.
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
        }

        public override string DefaultToString()
        {
            // Returns an empty string when the base text is empty, otherwise "{base},".
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";

            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // Every path returns true; after an optional "{...}," prefix nothing more is read, so
            // any trailing text is ignored.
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

            return true;
        }

        #endregion
    }
}
