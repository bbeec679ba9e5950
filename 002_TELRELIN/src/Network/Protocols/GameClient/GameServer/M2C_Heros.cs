/*
 * Carries a server-to-client list of hero records, after the base class's members. In binary the
 * list is a single array of nested protocol objects written by PackArray and read by
 * GetArray_ProtocolBase. In text, ArrayToString produces the array form, followed by a comma, and
 * DefaultParse reads it back with ParseArray. The Load overloads create an instance and fill it
 * from either form.
 */
using System.Text;
using TELRELIN.Common;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 英雄仓库
    /// </summary>
	public class M2C_Heros : ProtocolBase
	{
        public M2C_Heros()
        {
            ID = ProtocolID.M2C_Heros;
        }
        
        public static M2C_Heros Load(byte[] UnpackData)
        {
            M2C_Heros p = new M2C_Heros();
            p.Unpack(UnpackData);
            return p;
        }

        public static M2C_Heros Load(string p)
        {
            M2C_Heros ret = new M2C_Heros();
            ret.Parse(p);
            return ret;
        }


#region 私有方法
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The 32-bit ID precedes the array only when packID is true, so both sides must
                // agree on the flag.
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);
            
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// heros
        /// </summary>
        public DB_HERO_DATA[] heros = new DB_HERO_DATA[0];
        
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The whole list is packed in one call after the base members. Its element type must
            // match the type argument in UnpackMembers.
            packer.PackArray(heros);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // After the array is read, the unpacker's Index is kept in UnpackedIndex.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
        }
        
        public override string DefaultToString()
        {
            StringBuilder result = new StringBuilder(base.DefaultToString());
            if (result.Length > 0)
            {
                result.Insert(0, "{").Append("},");
            }

            // With base text "A", the output is "{A}," followed by the array text and a comma.
            result.Append(TELRELIN.Common.ProtocolBase.ArrayToString(heros)).Append(",");
            return result.ToString();
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                // Empty input succeeds and leaves heros unchanged, including the empty array it
                // starts with.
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
            
            // The array is written through out, so heros always receives whatever ParseArray
            // produced, even when it reports failure.
            if (!ParseArray<DB_HERO_DATA>(ref p, out heros))
            {
                return false;
            }
            return true;
        }
#endregion 私有方法
	}
}
