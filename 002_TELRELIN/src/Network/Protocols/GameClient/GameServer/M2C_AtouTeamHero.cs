/*
 * Converts a team description to and from binary and text: an int index, a one-byte type and an
 * array of DB_HERO_DATA records. The binary order is an optional 32-bit protocol id, the base
 * members, TeamIndex, Teamtype, then TeamHeros. UnpackMembers reads the same order, and
 * DefaultUnpack saves the end position in UnpackedIndex. DefaultToString and DefaultParse follow
 * that order too, with the numbers in hex.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_AtouTeamHero : ProtocolBase
	{
		public int TeamIndex;
		public byte Teamtype;
		/// <summary>
		/// Starts empty rather than null until it is unpacked or parsed.
		/// </summary>
		public DB_HERO_DATA[] TeamHeros = new DB_HERO_DATA[0];

		public M2C_AtouTeamHero()
		{
			ID = ProtocolID.M2C_AtouTeamHero;
		}

		public static M2C_AtouTeamHero Load( byte[] UnpackData)
		{
			M2C_AtouTeamHero t = new M2C_AtouTeamHero();
			t.Unpack( UnpackData);
			return t;
		}
		/// <summary>
		/// 解析字符串
		/// </summary>
		public static M2C_AtouTeamHero Load( string p)
		{
			M2C_AtouTeamHero t = new M2C_AtouTeamHero();
			t.Parse( p);
			return t;
		}
		/// <summary>
		/// 打包
		/// </summary>
        public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if( packID)
			{
				packer.PackU32( (uint)ID);
			}
			PackMembers( ref packer);

			Data = packer.GetBuffer();
		}

        public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers( ref packer);
			// TeamIndex takes 32 bits and Teamtype one byte; changing either width shifts every
			// later field on the wire.
			packer.Pack_int32(TeamIndex);
			packer.Pack_byte(Teamtype);
			packer.PackArray(TeamHeros);
		}
		/// <summary>
		/// 解包
		/// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker( UnpackData);
			if( unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers( ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers( ref Unpacker);
			TeamIndex = Unpacker.Get_int32();
			Teamtype = Unpacker.Get_byte();
			// Hero records are read with the generic array reader, typed as DB_HERO_DATA.
			TeamHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
		}
        public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// Hex of the int's two's-complement bits, so -1 prints as "ffffffff," and 26 as "1a,".
			p += TeamIndex.ToString("x") + ",";
			// A byte prints as one or two hex digits, so 10 gives "a,".
			p += Teamtype.ToString("x") + ",";
			p += ProtocolBase.ArrayToString( TeamHeros) + ",";

			return p;
		}
        public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty)
			{
				return true;
			}
			// A leading brace means base text comes first; p moves past "}," only if the base
			// parse succeeds.
			if( p[0] == '{')
			{
				string buf = p.Substring( 1);
				if( base.DefaultParse( ref buf))
				{
					int pos = buf.IndexOf( "},");
					if( pos >= 0)
					{
						p = buf.Substring( pos + 2);
					}
				}
			}
			if( !ProtocolBase.ParseInt( ref p, ref TeamIndex))
			{
				return false;
			}
			if( !ProtocolBase.ParseByte( ref p, ref Teamtype))
			{
				return false;
			}
			// Parsed last, with the generic form because the elements are records rather than
			// numbers.
			if( !ProtocolBase.ParseArray<DB_HERO_DATA>( ref p, out TeamHeros))
			{
				return false;
			}

			return true;
		}
	}
}
