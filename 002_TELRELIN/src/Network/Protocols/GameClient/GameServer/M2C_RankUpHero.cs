/*
 * Carries a server-to-client reply made of a full hero record and a result message, after the base
 * class's members. Binary packing nests the hero as a protocol object and then writes the string,
 * and unpacking reads them back in that same order. The text form puts the hero's own ToString
 * output inside "{...}," and then the message. DefaultParse reads them in that order and stops at
 * the first failure.
 */
using System.Text;
using TELRELIN.Common;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 升级英雄等阶
    /// </summary>
	public class M2C_RankUpHero : ProtocolBase
	{
        public M2C_RankUpHero()
        {
            ID = ProtocolID.M2C_RankUpHero;
        }
        
        public static M2C_RankUpHero Load(byte[] UnpackData)
        {
            M2C_RankUpHero p = new M2C_RankUpHero();
            p.Unpack(UnpackData);
            return p;
        }

        public static M2C_RankUpHero Load(string p)
        {
            M2C_RankUpHero ret = new M2C_RankUpHero();
            ret.Parse(p);
            return ret;
        }


#region 私有方法
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // Prepending the ID depends on packID, and DefaultUnpack reads it back only under
                // the same unpackID choice.
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);
            
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// hero
        /// </summary>
        public DB_HERO_DATA hero = new DB_HERO_DATA();
        /// <summary>
        /// pResultMessage
        /// </summary>
        public string pResultMessage = string.Empty;
        
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The nested hero comes before the string. UnpackMembers mirrors this with
            // GetProtocolBase followed by Get_string.
            packer.PackProtocolBase(hero);
            packer.Pack_string(pResultMessage);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // UnpackedIndex holds the unpacker's Index once the message string has been read.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            hero = Unpacker.GetProtocolBase<DB_HERO_DATA>();
            pResultMessage = Unpacker.Get_string();
        }
        
        public override string DefaultToString()
        {
            StringBuilder result = new StringBuilder(base.DefaultToString());
            if (result.Length > 0)
            {
                result.Insert(0, "{").Append("},");
            }

            // hero.ToString() is called directly, so hero must not be null. The initialiser covers
            // a new instance.
            result.Append("{").Append(hero.ToString()).Append("},");
            // Unlike the numeric fields of other messages, the string is copied as text rather
            // than formatted as hex.
            result.Append(pResultMessage).Append(",");
            return result.ToString();
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
           
            // When the text opens with '{', the base parses from after the brace, and this method
            // continues past the first "}," left.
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
            
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out hero))
            {
                return false;
            }
            // The message is only read after the hero parsed successfully. A failure returns false
            // and keeps the previous text.
            if (!ParseString(ref p, ref pResultMessage))
            {
                return false;
            }
            return true;
        }
#endregion 私有方法
	}
}
