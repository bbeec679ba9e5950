/*
 * Carries a client-to-server team request: a team index, a team-type byte, an ordering type, a
 * descending flag and an array of hero records, all following the base class's own members. The
 * fields travel two ways: as binary through PackMembers and UnpackMembers, and as comma-separated
 * text through DefaultToString and DefaultParse. Neither format names its fields, so each pair
 * must keep exactly the same order. Reordering or adding a field on one side only misaligns every
 * field after it.
 */
using System.Text;
using TELRELIN.Common;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 一键编队
    /// </summary>
	public class C2M_AtouTeamHero : ProtocolBase
	{
        public C2M_AtouTeamHero()
        {
            // Because the ID is fixed here, both Load overloads start from an instance already
            // tagged as this protocol.
            ID = ProtocolID.C2M_AtouTeamHero;
        }
        
        public static C2M_AtouTeamHero Load(byte[] UnpackData)
        {
            C2M_AtouTeamHero p = new C2M_AtouTeamHero();
            p.Unpack(UnpackData);
            return p;
        }

        public static C2M_AtouTeamHero Load(string p)
        {
            C2M_AtouTeamHero ret = new C2M_AtouTeamHero();
            ret.Parse(p);
            return ret;
        }

        //编队方式，0表示自动，1表示手动
        public enum type :  byte
        {
        Automatic = 0,
        Manually = 1,
        }


#region 私有方法
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID goes first as an unsigned 32-bit value, and only when packID is true.
                // DefaultUnpack must be given the matching unpackID flag, or it reads the first
                // member as an ID.
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);
            
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// 队伍种类
        /// </summary>
        public int TeamIndex;
        /// <summary>
        /// 编队方式，0表示自动，1表示手动
        /// </summary>
        public byte Teamtype;
        public int m_OrderType;
        public bool isDescending;
        /// <summary>
        /// Starts as a zero-length array rather than null, so a freshly built request carries no
        /// heroes.
        /// </summary>
        public DB_HERO_DATA[] TeamHeros = new DB_HERO_DATA[0];
        
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int32(TeamIndex);
            packer.Pack_byte(Teamtype);
            packer.Pack_int32(m_OrderType);
            packer.Pack_boolean(isDescending);
            packer.PackArray(TeamHeros);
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
            TeamIndex = Unpacker.Get_int32();
            Teamtype = Unpacker.Get_byte();
            m_OrderType = Unpacker.Get_int32();
            isDescending = Unpacker.Get_boolean();
            // The array returned by the unpacker replaces TeamHeros outright, so any array
            // assigned before unpacking is dropped.
            TeamHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
        }
        
        public override string DefaultToString()
        {
            StringBuilder result = new StringBuilder(base.DefaultToString());
            if (result.Length > 0)
            {
                result.Insert(0, "{").Append("},");
            }

            // Numbers are written in lowercase hex without a prefix, each followed by a comma.
            // TeamIndex 26 gives "1a,", and -1 gives "ffffffff," because hex formatting of a
            // negative int shows its two's-complement bits.
            result.Append(TeamIndex.ToString("x")).Append(",");
            result.Append(Teamtype.ToString("x")).Append(",");
            result.Append(m_OrderType.ToString("x")).Append(",");
            // The flag is written as 1 or 0 rather than True or False.
            result.Append((isDescending ? "1" : "0")).Append(",");
            result.Append(TELRELIN.Common.ProtocolBase.ArrayToString(TeamHeros)).Append(",");
            return result.ToString();
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
           
            // A leading '{' marks text in which DefaultToString wrapped the base class's part. The
            // base parses the text after the brace, and parsing resumes after the first "}," left
            // in that text.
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
            
            // Fields are read in the order DefaultToString wrote them. The first failure returns
            // false, and fields read before it keep their new values.
            if (!ParseInt(ref p, ref TeamIndex))
            {
                return false;
            }
            if (!ParseByte(ref p, ref Teamtype))
            {
                return false;
            }
            if (!ParseInt(ref p, ref m_OrderType))
            {
                return false;
            }
            if (!ParseBool(ref p, ref isDescending))
            {
                return false;
            }
            if (!ParseArray<DB_HERO_DATA>(ref p, out TeamHeros))
            {
                return false;
            }
            return true;
        }
#endregion 私有方法
	}
}
