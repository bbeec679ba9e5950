/*
 * Carries a client-to-server request holding one 64-bit hero id, lHeroUID, after the base class's
 * members. In binary the id is written by PackMembers and read back by UnpackMembers. In text
 * DefaultToString writes it as lowercase hex and DefaultParse reads it back. The two static Load
 * methods create an instance and fill it from bytes or from that text.
 */
using System.Text;
using TELRELIN.Common;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 英雄升级上限
    /// </summary>
	public class C2M_HeroLevelLimitUp : ProtocolBase
	{
        public C2M_HeroLevelLimitUp()
        {
            ID = ProtocolID.C2M_HeroLevelLimitUp;
        }
        
        public static C2M_HeroLevelLimitUp Load(byte[] UnpackData)
        {
            C2M_HeroLevelLimitUp p = new C2M_HeroLevelLimitUp();
            p.Unpack(UnpackData);
            return p;
        }

        public static C2M_HeroLevelLimitUp Load(string p)
        {
            C2M_HeroLevelLimitUp ret = new C2M_HeroLevelLimitUp();
            ret.Parse(p);
            return ret;
        }


#region 私有方法
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID prefix appears only when packID is true, so the unpacking side must pass
                // the same choice as unpackID.
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);
            
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// lHeroUID
        /// </summary>
        public long lHeroUID;
        
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The base members are written before lHeroUID, and UnpackMembers reads them in that
            // same order.
            packer.Pack_int64(lHeroUID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // UnpackedIndex keeps the unpacker's Index after the last field, marking where this
            // message's data ends in the buffer.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lHeroUID = Unpacker.Get_int64();
        }
        
        public override string DefaultToString()
        {
            StringBuilder result = new StringBuilder(base.DefaultToString());
            if (result.Length > 0)
            {
                // When the base contributes text, it is wrapped as "{...}," so DefaultParse can
                // find where the base part stops. With base text "A" and lHeroUID 255 the result
                // is "{A},ff,".
                result.Insert(0, "{").Append("},");
            }

            result.Append(lHeroUID.ToString("x")).Append(",");
            return result.ToString();
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves lHeroUID unchanged.
            if (p == string.Empty)
            {
                return true;
            }
           
            if (p[0] == '{')
            {
                string tmp = p.Substring(1);
                if(base.DefaultParse(ref tmp))
                {
                    int length = tmp.IndexOf("},");
                    if(length >= 0)
                    {
                        p = tmp.Substring(length + 2);
                    }
                }
            }
            
            if (!ParseLong(ref p, ref lHeroUID))
            {
                return false;
            }
            return true;
        }
#endregion 私有方法
	}
}
