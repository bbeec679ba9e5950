using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Carries a list of 64-bit equipment ids, a 64-bit Money amount and a result message between
	/// binary and text. Binary order is an optional 32-bit protocol id, the base members, equips,
	/// Money, then pResultMessage. UnpackMembers and DefaultParse read in the same order, and
	/// DefaultUnpack stores the end position in UnpackedIndex. The text form prints numbers in hex
	/// and appends the message unchanged.
	/// </summary>
	public class M2C_SellEquipS : ProtocolBase
	{
		/// <summary>
		/// Empty, not null, until it is set or unpacked.
		/// </summary>
		public long[] equips = new long[0];
		public long Money;
		public string pResultMessage;

		public M2C_SellEquipS()
		{
			ID = ProtocolID.M2C_SellEquipS;
		}

		public static M2C_SellEquipS Load( byte[] UnpackData)
		{
			M2C_SellEquipS t = new M2C_SellEquipS();
			t.Unpack( UnpackData);
			return t;
		}
		/// <summary>
		/// 解析字符串
		/// </summary>
		public static M2C_SellEquipS Load( string p)
		{
			M2C_SellEquipS t = new M2C_SellEquipS();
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
			// Field order here is the wire layout; UnpackMembers reads equips, Money and the
			// message in exactly this sequence.
			packer.PackArray(equips);
			packer.Pack_int64(Money);
			packer.Pack_string(pResultMessage);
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
			equips = Unpacker.GetArray_int64();
			Money = Unpacker.Get_int64();
			pResultMessage = Unpacker.Get_string();
		}
        public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += ProtocolBase.ArrayToString( equips) + ",";
			// Hex with a trailing comma, so a Money of 1000 prints as "3e8,".
			p += Money.ToString("x") + ",";
			// The message is last, appended unchanged and followed by a comma.
			p += pResultMessage + ",";

			return p;
		}
        public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty)
			{
				return true;
			}
			// Base text is stripped only if the base parse succeeds and "}," is found.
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
			// The first failing step ends the parse with false; equips, as an out argument, is
			// reassigned even then.
			if( !ProtocolBase.ParseArray( ref p, out equips))
			{
				return false;
			}
			if( !ProtocolBase.ParseLong( ref p, ref Money))
			{
				return false;
			}
			if( !ProtocolBase.ParseString( ref p, ref pResultMessage))
			{
				return false;
			}

			return true;
		}
	}
}
