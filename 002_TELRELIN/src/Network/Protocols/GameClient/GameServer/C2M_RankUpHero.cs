/*
 * Carries a client-to-server request naming one hero by its 64-bit id, lHeroUID, after the base
 * class's members. PackMembers writes that id after the base members, and UnpackMembers reads it
 * back at the same point. The text round trip writes it as lowercase hex through DefaultToString
 * and reads it with ParseLong in DefaultParse. Load(byte[]) and Load(string) each return a new
 * instance filled from one of these forms.
 */
using System.Text;
using TELRELIN.Common;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 升级英雄等阶
    /// </summary>
	public class C2M_RankUpHero : ProtocolBase
	{
        public C2M_RankUpHero()
        {
            ID = ProtocolID.C2M_RankUpHero;
        }
        
        public static C2M_RankUpHero Load(byte[] UnpackData)
        {
            C2M_RankUpHero p = new C2M_RankUpHero();
            p.Unpack(UnpackData);
            return p;
        }

        public static C2M_RankUpHero Load(string p)
        {
            C2M_RankUpHero ret = new C2M_RankUpHero();
            ret.Parse(p);
            return ret;
        }


#region 私有方法
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID is written as an unsigned 32-bit value only when packID is set, so a
                // reader must know whether the buffer starts with it.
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
            // One 64-bit value follows the base members; UnpackMembers must read exactly one
            // Get_int64 at the same point.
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
            // The Index left after reading lHeroUID becomes UnpackedIndex, the position just past
            // this message's fields.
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
                result.Insert(0, "{").Append("},");
            }

            // The id is written in lowercase hex: 1000 appears as "3e8,".
            result.Append(lHeroUID.ToString("x")).Append(",");
            return result.ToString();
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
           
            // If the base wrote a "{...}," block, it is parsed first and skipped up to just after
            // its closing "},".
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
            
            // A parse failure returns false and leaves lHeroUID at its previous value.
            if (!ParseLong(ref p, ref lHeroUID))
            {
                return false;
            }
            return true;
        }
#endregion 私有方法
	}
}
