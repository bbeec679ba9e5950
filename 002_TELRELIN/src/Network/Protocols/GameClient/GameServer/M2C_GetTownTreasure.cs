/*
 * Carries the server's reply for a town treasure: a DB_TOWN_DATA record, a treasure ID and a
 * monster index. The record goes first in both forms, ahead of the two numbers, whatever the
 * declaration order.
 */
using FYNetworkService.Data;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetTownTreasure : ProtocolBase
    {
        public uint unTownTreasureID = 0;
        public int nMonsterIndex = 0;
        /// <summary>
        /// Initialized so packing or ToString on a fresh message has a record to work with instead
        /// of null.
        /// </summary>
        public DB_TOWN_DATA dbTownData = new DB_TOWN_DATA();

        public M2C_GetTownTreasure()
        {
            ID = ProtocolID.M2C_GetTownTreasure;
        }

        public static M2C_GetTownTreasure Load(byte[] UnpackData)
        {
            M2C_GetTownTreasure t = new M2C_GetTownTreasure();
            t.Unpack(UnpackData);
            return t;
        }

        public static M2C_GetTownTreasure Load(string p)
        {
            M2C_GetTownTreasure t = new M2C_GetTownTreasure();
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
            // The ID goes first as a uint32 only when packID is set; the body follows.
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
            // The record is nested with false on both the pack and unpack side; the two must agree
            // for the following fields to line up.
            base.PackMembers(ref packer);
            packer.PackProtocolBase(dbTownData, false);
            packer.Pack_uint32(unTownTreasureID);
            packer.Pack_int32(nMonsterIndex);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // unpackID must match packing; UnpackedIndex lands after nMonsterIndex.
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
            // Replaces dbTownData with whatever GetProtocolBase returns.
            dbTownData = Unpacker.GetProtocolBase<DB_TOWN_DATA>(false);
            unTownTreasureID = Unpacker.Get_uint32();
            nMonsterIndex = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            // The record's own text is wrapped in braces before the two hex numbers, e.g.
            // "{record},3,c," for ID 3 and index 12.
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";

            result += "{" + dbTownData.ToString() + "},";
            result += unTownTreasureID.ToString("x") + ",";
            result += nMonsterIndex.ToString("x") + ",";
            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string returns true and keeps the current record and numbers.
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

            // ParseProtocol assigns dbTownData through out, replacing the initial instance; the
            // two numbers follow in written order.
            if (!ParseProtocol(ref p, out dbTownData)) return false;
            if (!ParseUInt(ref p, ref unTownTreasureID)) return false;
            if (!ParseInt(ref p, ref nMonsterIndex)) return false;

            return true;
        }

        #endregion
    }
}
