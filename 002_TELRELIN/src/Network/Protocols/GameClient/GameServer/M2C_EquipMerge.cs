/*
 * Carries a DB_EQUIP_DATA record plus four more fields between binary and text: the old experience
 * value, an array of 64-bit Foods values, a 64-bit Money amount and a result message. Every path
 * uses one order: an optional 32-bit protocol id, the base members, Eater, lEaterOldExp, Foods,
 * Money, then pResultMessage. DefaultUnpack stores the final read position in UnpackedIndex. In
 * the text form, numbers are hex and the nested record is braced.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_EquipMerge : ProtocolBase
	{
		/// <summary>
		/// A new record by default, so ToString can run before any unpack.
		/// </summary>
		public DB_EQUIP_DATA Eater = new DB_EQUIP_DATA();
		public long lEaterOldExp;
		/// <summary>
		/// Empty rather than null until it is unpacked or parsed.
		/// </summary>
		public long[] Foods = new long[0];
		public long Money;
		public string pResultMessage;

		public M2C_EquipMerge()
		{
			ID = ProtocolID.M2C_EquipMerge;
		}

		public static M2C_EquipMerge Load( byte[] UnpackData)
		{
			M2C_EquipMerge t = new M2C_EquipMerge();
			t.Unpack( UnpackData);
			return t;
		}
		/// <summary>
		/// 解析字符串
		/// </summary>
		public static M2C_EquipMerge Load( string p)
		{
			M2C_EquipMerge t = new M2C_EquipMerge();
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
			// The false flag here must match GetProtocolBase(false) in UnpackMembers.
			packer.PackProtocolBase(Eater, false);
			// The five fields are written in a fixed order that UnpackMembers and DefaultParse
			// repeat; inserting a field means changing all three.
			packer.Pack_int64(lEaterOldExp);
			packer.PackArray(Foods);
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
			Eater = Unpacker.GetProtocolBase<DB_EQUIP_DATA>(false);
			lEaterOldExp = Unpacker.Get_int64();
			// Foods is replaced by the array the unpacker returns.
			Foods = Unpacker.GetArray_int64();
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
			p += "{" + Eater.ToString() + "},";
			// Hex with a trailing comma, so an old experience of 1000 prints as "3e8,".
			p += lEaterOldExp.ToString("x") + ",";
			p += ProtocolBase.ArrayToString( Foods) + ",";
			p += Money.ToString("x") + ",";
			// The message goes last, appended unchanged and followed by a comma.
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
			// The first failing step ends the parse with false; fields parsed before it keep their
			// new values.
			if( !ProtocolBase.ParseProtocol<DB_EQUIP_DATA>( ref p, out Eater))
			{
				return false;
			}
			if( !ProtocolBase.ParseLong( ref p, ref lEaterOldExp))
			{
				return false;
			}
			// Eater and Foods are out arguments, reassigned even when their parse fails.
			if( !ProtocolBase.ParseArray( ref p, out Foods))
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
