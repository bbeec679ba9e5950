/*
 * Carries a server-to-client team reply with one 64-bit id, lHeroUID, and an int array, cParty,
 * after the base class's members. The binary and text forms carry the same two fields in the same
 * order as the matching client request. PackMembers and UnpackMembers handle the binary form, and
 * DefaultToString and DefaultParse handle the comma-separated text. Changing the field order in
 * one method only breaks decoding of everything after it.
 */
using System.Text;
using TELRELIN.Common;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 编队
    /// </summary>
	public class M2C_TeamHero : ProtocolBase
	{
        public M2C_TeamHero()
        {
            ID = ProtocolID.M2C_TeamHero;
        }
        
        public static M2C_TeamHero Load(byte[] UnpackData)
        {
            M2C_TeamHero p = new M2C_TeamHero();
            p.Unpack(UnpackData);
            return p;
        }

        public static M2C_TeamHero Load(string p)
        {
            M2C_TeamHero ret = new M2C_TeamHero();
            ret.Parse(p);
            return ret;
        }


#region 私有方法
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // When packID is true the ID is written first as an unsigned 32-bit value. The
                // unpacking side must pass the same choice as unpackID.
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);
            
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// lHeroUID
        /// </summary>
        public long lHeroUID;
        /// <summary>
        /// 编队
        /// </summary>
        public int[] cParty = new int[0];
        
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lHeroUID);
            // The array is packed right after the id. UnpackMembers reads it with GetArray_int32,
            // matching the int element type.
            packer.PackArray(cParty);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // UnpackedIndex takes the unpacker's Index once both the id and the array have been
            // read.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lHeroUID = Unpacker.Get_int64();
            cParty = Unpacker.GetArray_int32();
        }
        
        public override string DefaultToString()
        {
            StringBuilder result = new StringBuilder(base.DefaultToString());
            if (result.Length > 0)
            {
                result.Insert(0, "{").Append("},");
            }

            // The id is written in lowercase hex: 4095 appears as "fff,".
            result.Append(lHeroUID.ToString("x")).Append(",");
            result.Append(TELRELIN.Common.ProtocolBase.ArrayToString(cParty)).Append(",");
            return result.ToString();
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
           
            // A '{' at the start marks the base class's wrapped text. It is parsed first, then
            // skipped through the first "},".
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
            // Reached only if the id parsed. cParty is assigned through out, and a failure returns
            // false.
            if (!ParseArray(ref p, out cParty))
            {
                return false;
            }
            return true;
        }
#endregion 私有方法
	}
}
