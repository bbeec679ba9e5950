/*
 * Carries a client-to-server combine request: one 64-bit id in Eater and an array of 64-bit ids in
 * Foods, after whatever members the base class contributes. PackMembers and UnpackMembers move
 * them as a single value followed by an array. DefaultToString and DefaultParse move the same two
 * fields as comma-separated text, in the same order. Each Load overload builds a new instance and
 * fills it from one of these forms.
 */
using System.Text;
using TELRELIN.Common;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 英雄合成
    /// </summary>
	public class C2M_CombineHero : ProtocolBase
	{
        public C2M_CombineHero()
        {
            ID = ProtocolID.C2M_CombineHero;
        }
        
        public static C2M_CombineHero Load(byte[] UnpackData)
        {
            C2M_CombineHero p = new C2M_CombineHero();
            p.Unpack(UnpackData);
            return p;
        }

        public static C2M_CombineHero Load(string p)
        {
            C2M_CombineHero ret = new C2M_CombineHero();
            ret.Parse(p);
            return ret;
        }


#region 私有方法
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID is written ahead of the members only when packID is true. The reader must
                // make the same choice through unpackID, or every field after it is read from the
                // wrong place.
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);
            
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Eater
        /// </summary>
        public long Eater;
        /// <summary>
        /// Starts as an empty array rather than null, so a new request lists no foods until one is
        /// assigned.
        /// </summary>
        public long[] Foods = new long[0];
        
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(Eater);
            packer.PackArray(Foods);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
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
            Eater = Unpacker.Get_int64();
            // The unpacker's array replaces Foods rather than being copied into the existing one.
            Foods = Unpacker.GetArray_int64();
        }
        
        public override string DefaultToString()
        {
            StringBuilder result = new StringBuilder(base.DefaultToString());
            if (result.Length > 0)
            {
                result.Insert(0, "{").Append("},");
            }

            // Eater is written in lowercase hex, so 4096 becomes "1000,".
            result.Append(Eater.ToString("x")).Append(",");
            result.Append(TELRELIN.Common.ProtocolBase.ArrayToString(Foods)).Append(",");
            return result.ToString();
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
           
            // With the base part wrapped as "{...},", parsing hands the text after the brace to
            // the base and then continues after the first "}," remaining.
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
            
            // Eater is parsed before Foods is attempted. If it fails, the method returns false and
            // Foods is left as it was.
            if (!ParseLong(ref p, ref Eater))
            {
                return false;
            }
            if (!ParseArray(ref p, out Foods))
            {
                return false;
            }
            return true;
        }
#endregion 私有方法
	}
}
