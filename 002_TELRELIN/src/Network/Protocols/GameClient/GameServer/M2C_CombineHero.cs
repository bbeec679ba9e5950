/*
 * Carries a server-to-client combine result: a full hero record in Eater, an array of 64-bit ids
 * in Foods, and a 64-bit Money value, after the base class's members. In binary, Eater is written
 * as a nested protocol object, followed by the array and then Money. In text, DefaultToString
 * wraps Eater's own ToString output in "{...},". DefaultParse reads the three fields back in that
 * same order with ParseProtocol, ParseArray and ParseLong.
 */
using System.Text;
using TELRELIN.Common;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 英雄合成
    /// </summary>
	public class M2C_CombineHero : ProtocolBase
	{
        public M2C_CombineHero()
        {
            ID = ProtocolID.M2C_CombineHero;
        }
        
        public static M2C_CombineHero Load(byte[] UnpackData)
        {
            M2C_CombineHero p = new M2C_CombineHero();
            p.Unpack(UnpackData);
            return p;
        }

        public static M2C_CombineHero Load(string p)
        {
            M2C_CombineHero ret = new M2C_CombineHero();
            ret.Parse(p);
            return ret;
        }


#region 私有方法
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID prefix is optional. Without it the buffer begins directly with the base
                // members, so both sides must agree on the flag.
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);
            
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Initialised to a new record so that DefaultToString can call Eater.ToString() on a
        /// freshly built message without a null reference.
        /// </summary>
        public DB_HERO_DATA Eater = new DB_HERO_DATA();
        /// <summary>
        /// Starts as an empty array rather than null.
        /// </summary>
        public long[] Foods = new long[0];
        public long Money;
        
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Eater is packed as a nested protocol object, so its own members are written here
            // before Foods and Money.
            packer.PackProtocolBase(Eater);
            packer.PackArray(Foods);
            packer.Pack_int64(Money);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // UnpackedIndex takes the unpacker's Index after Money, the last field read.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            Eater = Unpacker.GetProtocolBase<DB_HERO_DATA>();
            Foods = Unpacker.GetArray_int64();
            Money = Unpacker.Get_int64();
        }
        
        public override string DefaultToString()
        {
            StringBuilder result = new StringBuilder(base.DefaultToString());
            if (result.Length > 0)
            {
                result.Insert(0, "{").Append("},");
            }

            // Braces around the nested record keep its own commas from being read as fields of
            // this message. A record printing as "X" appears as "{X},".
            result.Append("{").Append(Eater.ToString()).Append("},");
            result.Append(TELRELIN.Common.ProtocolBase.ArrayToString(Foods)).Append(",");
            // Money is written in lowercase hex: 1500 becomes "5dc,".
            result.Append(Money.ToString("x")).Append(",");
            return result.ToString();
        }

        public override bool DefaultParse(ref string p)
        {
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
            
            // Fields are parsed in written order. Any failure returns false at once, and fields
            // parsed earlier keep their new values.
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out Eater))
            {
                return false;
            }
            if (!ParseArray(ref p, out Foods))
            {
                return false;
            }
            if (!ParseLong(ref p, ref Money))
            {
                return false;
            }
            return true;
        }
#endregion 私有方法
	}
}
