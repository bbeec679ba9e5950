/*
 * Carries a server-to-client message holding a hero record and an item record, after the base
 * class's members. Both are nested protocol objects: in binary they are packed and unpacked one
 * after the other, Hero first. In text each is printed by its own ToString inside "{...},".
 * DefaultParse reads them back with ParseProtocol in the same order, and the two Load methods
 * build an instance from either form.
 */
using System.Text;
using TELRELIN.Common;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_HeroUpByItem : ProtocolBase
	{
        public M2C_HeroUpByItem()
        {
            ID = ProtocolID.M2C_HeroUpByItem;
        }
        
        public static M2C_HeroUpByItem Load(byte[] UnpackData)
        {
            M2C_HeroUpByItem p = new M2C_HeroUpByItem();
            p.Unpack(UnpackData);
            return p;
        }

        public static M2C_HeroUpByItem Load(string p)
        {
            M2C_HeroUpByItem ret = new M2C_HeroUpByItem();
            ret.Parse(p);
            return ret;
        }


#region 私有方法
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID is written only when packID is true, and the reader has to pass the
                // matching unpackID flag.
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);
            
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// hero
        /// </summary>
        public DB_HERO_DATA Hero = new DB_HERO_DATA();
        /// <summary>
        /// item
        /// </summary>
        public DB_ITEM_DATA Item = new DB_ITEM_DATA();
        
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(Hero);
            // Item is packed after Hero, and UnpackMembers reads them in that order. Swapping one
            // side only would make each reader parse the other's bytes.
            packer.PackProtocolBase(Item);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // UnpackedIndex records where the unpacker stopped after the item record.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            Hero = Unpacker.GetProtocolBase<DB_HERO_DATA>();
            Item = Unpacker.GetProtocolBase<DB_ITEM_DATA>();
        }
        
        public override string DefaultToString()
        {
            StringBuilder result = new StringBuilder(base.DefaultToString());
            if (result.Length > 0)
            {
                result.Insert(0, "{").Append("},");
            }

            // Both records are printed through ToString without a null check, so Hero and Item
            // must be non-null. The field initialisers ensure this for a new instance.
            result.Append("{").Append(Hero.ToString()).Append("},");
            result.Append("{").Append(Item.ToString()).Append("},");
            return result.ToString();
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
           
            // A leading '{' indicates the base class's wrapped text. It is parsed by the base,
            // then skipped up to just past its first "},".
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
            
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out Hero))
            {
                return false;
            }
            // Item is parsed only after Hero succeeds. A failure returns false, leaving any new
            // Hero value in place.
            if (!ParseProtocol<DB_ITEM_DATA>(ref p, out Item))
            {
                return false;
            }
            return true;
        }
#endregion 私有方法
	}
}
