/*
 * Carries a server-to-client reply holding a full hero record and a result message string, after
 * the base class's members. PackMembers writes the hero as a nested protocol object and then the
 * string, and UnpackMembers reads them back in that order. DefaultToString prints the hero inside
 * "{...}," followed by the message and a comma. DefaultParse reads them with ParseProtocol and
 * then ParseString.
 */
using System.Text;
using TELRELIN.Common;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 英雄升级上限
    /// </summary>
	public class M2C_HeroLevelLimitUp : ProtocolBase
	{
        public M2C_HeroLevelLimitUp()
        {
            ID = ProtocolID.M2C_HeroLevelLimitUp;
        }
        
        public static M2C_HeroLevelLimitUp Load(byte[] UnpackData)
        {
            M2C_HeroLevelLimitUp p = new M2C_HeroLevelLimitUp();
            p.Unpack(UnpackData);
            return p;
        }

        public static M2C_HeroLevelLimitUp Load(string p)
        {
            M2C_HeroLevelLimitUp ret = new M2C_HeroLevelLimitUp();
            ret.Parse(p);
            return ret;
        }


#region 私有方法
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The 32-bit ID is prepended only when packID is true; DefaultUnpack expects the
                // same choice through unpackID.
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
            packer.PackProtocolBase(hero);
            // The string follows the nested hero, so UnpackMembers must finish reading the whole
            // hero before Get_string.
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
            // The unpacker's Index after the message string is stored in UnpackedIndex.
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

            // The hero is bracketed so that its internal commas stay separate from this message's
            // own fields.
            result.Append("{").Append(hero.ToString()).Append("},");
            // The message is appended as it stands, not in hex, followed by a comma.
            result.Append(pResultMessage).Append(",");
            return result.ToString();
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
           
            // With a leading '{', the base part is parsed from the text after the brace, and
            // parsing continues after the first "}," in what remains.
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
            // Runs only after the hero record parsed. On failure pResultMessage keeps its previous
            // value, and the method returns false.
            if (!ParseString(ref p, ref pResultMessage))
            {
                return false;
            }
            return true;
        }
#endregion 私有方法
	}
}
