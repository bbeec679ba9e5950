/*
 * Carries the server's reply to a hero feel change: a DB_HERO_DATA record followed by an int
 * amount. The record comes first in both the binary and text forms.
 */
using FYNetworkService.Data;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_HeroAddFeel : ProtocolBase
    {
        public int nAddFeel = 0;
        /// <summary>
        /// Initialized so a fresh message can be packed or printed without a null record.
        /// </summary>
        public DB_HERO_DATA dbHeroData = new DB_HERO_DATA();

        public M2C_HeroAddFeel()
        {
            ID = ProtocolID.M2C_HeroAddFeel;
        }

        public static M2C_HeroAddFeel Load(byte[] UnpackData)
        {
            M2C_HeroAddFeel t = new M2C_HeroAddFeel();
            t.Unpack(UnpackData);
            return t;
        }

        public static M2C_HeroAddFeel Load(string p)
        {
            M2C_HeroAddFeel t = new M2C_HeroAddFeel();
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
            // A uint32 ID comes first only with packID; Data gets the result.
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
            // The nested record uses false on both sides, then the amount follows as four bytes.
            base.PackMembers(ref packer);
            packer.PackProtocolBase(dbHeroData, false);
            packer.Pack_int32(nAddFeel);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // unpackID must agree with packing; UnpackedIndex is left after nAddFeel.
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
            // The record is replaced by the instance GetProtocolBase returns.
            dbHeroData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            nAddFeel = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            // Yields "{record}," then the amount in hex, e.g. 5 gives "5,", and -1 gives
            // "ffffffff,".
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";

            result += "{" + dbHeroData.ToString() + "},";
            result += nAddFeel.ToString("x") + ",";
            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty text succeeds and leaves both fields unchanged.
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

            // The record is read before the amount; a failure on either returns false.
            if (!ParseProtocol(ref p, out dbHeroData)) return false;
            if (!ParseInt(ref p, ref nAddFeel)) return false;
            return true;
        }

        #endregion
    }
}
