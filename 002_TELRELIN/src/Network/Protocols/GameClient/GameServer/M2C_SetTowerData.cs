/*
 * Carries one DB_TOWER_DATA record from the server, nested after the base fields in the binary
 * body and wrapped in braces in the text form.
 */
using FYNetworkService.Data;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 通知获取主城副本数据结果
    /// </summary>
    public class M2C_SetTowerData : ProtocolBase
    {
        /// <summary>
        /// Initialized so a fresh message packs or prints without a null record.
        /// </summary>
        public DB_TOWER_DATA dbTowerData = new DB_TOWER_DATA();

        public M2C_SetTowerData()
        {
            ID = ProtocolID.M2C_SetTowerData;
        }

        /// <summary>
        /// Creates the message and fills it from bytes through the base Unpack; the string overload
        /// uses Parse.
        /// </summary>
        public static M2C_SetTowerData Load(byte[] UnpackData)
        {
            M2C_SetTowerData t = new M2C_SetTowerData();
            t.Unpack(UnpackData);
            return t;
        }

        public static M2C_SetTowerData Load(string p)
        {
            M2C_SetTowerData t = new M2C_SetTowerData();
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
            // A uint32 ID prefix is added only when packID is set.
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
            // The record is nested with false; UnpackMembers passes the same flag so the bytes
            // line up.
            base.PackMembers(ref packer);
            packer.PackProtocolBase(dbTowerData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // unpackID must match how the bytes were packed; UnpackedIndex keeps the position
            // after the record.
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
            // The field is replaced by the record GetProtocolBase returns.
            dbTowerData = Unpacker.GetProtocolBase<DB_TOWER_DATA>(false);
        }

        public override string DefaultToString()
        {
            // Output is any "{base}," prefix followed by "{record},".
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";

            result += "{" + dbTowerData.ToString() + "},";
            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input succeeds and leaves dbTowerData unchanged.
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

            // ParseProtocol assigns dbTowerData through out, replacing the current instance.
            if (!ParseProtocol(ref p, out dbTowerData)) return false;
            return true;
        }

        #endregion
    }
}
