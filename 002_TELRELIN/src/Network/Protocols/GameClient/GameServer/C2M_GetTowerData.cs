/*
 * Sends a request with no fields of its own; apart from the base fields the message is identified
 * only by ProtocolID.C2M_GetTowerData.
 */
using FYNetworkService.Data;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetTowerData : ProtocolBase
    {
        public C2M_GetTowerData()
        {
            ID = ProtocolID.C2M_GetTowerData;
        }

        /// <summary>
        /// Creates the message and lets the base Unpack fill it from a byte buffer; the overload
        /// below uses Parse on text.
        /// </summary>
        public static C2M_GetTowerData Load(byte[] UnpackData)
        {
            C2M_GetTowerData t = new C2M_GetTowerData();
            t.Unpack(UnpackData);
            return t;
        }

        public static C2M_GetTowerData Load(string p)
        {
            C2M_GetTowerData t = new C2M_GetTowerData();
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
            // The body comes only from base.PackMembers, so with packID false the buffer holds
            // nothing else from this class.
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
            // Reads the ID only when unpackID is set, matching how the bytes were packed;
            // UnpackedIndex keeps the reader's final position.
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
            // Either empty or "{base},", depending on what the base text returns.
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";

            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // Returns true in every case; only the optional braced base section is consumed.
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
