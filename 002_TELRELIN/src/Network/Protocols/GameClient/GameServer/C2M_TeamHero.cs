/*
 * Carries a client-to-server team request made of one 64-bit id, lHeroUID, and an int array,
 * cParty, after the base class's members. PackMembers and UnpackMembers move the id and then the
 * array in binary. DefaultToString and DefaultParse do the same in comma-separated text, with the
 * array formatted by ArrayToString and read back by ParseArray. Both directions of each format
 * must keep this field order.
 */
using System.Text;
using TELRELIN.Common;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 编队
    /// </summary>
	public class C2M_TeamHero : ProtocolBase
	{
        public C2M_TeamHero()
        {
            ID = ProtocolID.C2M_TeamHero;
        }
        
        public static C2M_TeamHero Load(byte[] UnpackData)
        {
            C2M_TeamHero p = new C2M_TeamHero();
            p.Unpack(UnpackData);
            return p;
        }

        public static C2M_TeamHero Load(string p)
        {
            C2M_TeamHero ret = new C2M_TeamHero();
            ret.Parse(p);
            return ret;
        }


#region 私有方法
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The 32-bit ID comes first only when packID is true; unpacking must pass the same
                // choice in unpackID.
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
            // The array follows the id. UnpackMembers reads it with GetArray_int32, so the element
            // type on both sides must stay 32-bit.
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
            // UnpackedIndex records the unpacker's Index once both fields have been read.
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

            result.Append(lHeroUID.ToString("x")).Append(",");
            // The array's text comes from ArrayToString, followed by a comma like the other
            // fields.
            result.Append(TELRELIN.Common.ProtocolBase.ArrayToString(cParty)).Append(",");
            return result.ToString();
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
           
            // A leading '{' starts the wrapped base part. It is handed to the base parser, and
            // reading resumes after the first "}," in what remains.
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
            // The id must parse before cParty is attempted. On failure cParty keeps whatever it
            // held, and the method returns false.
            if (!ParseArray(ref p, out cParty))
            {
                return false;
            }
            return true;
        }
#endregion 私有方法
	}
}
