/*
 * Carries one DB_EQUIP_DATA record and a result message between binary and text form. DefaultPack
 * writes an optional 32-bit protocol id, the base members, the nested record and the string into
 * Data. DefaultUnpack reads them back in that order and records the end in UnpackedIndex. In the
 * text form, the nested record's own ToString output is wrapped in braces, and the message follows
 * it.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_EquipExceed : ProtocolBase
	{
		/// <summary>
		/// Starts as a new record, so DefaultToString has an object to call ToString on before any
		/// unpack.
		/// </summary>
		public DB_EQUIP_DATA equipData = new DB_EQUIP_DATA();
		public string pResultMessage;

		public M2C_EquipExceed()
		{
			ID = ProtocolID.M2C_EquipExceed;
		}

		public static M2C_EquipExceed Load( byte[] UnpackData)
		{
			M2C_EquipExceed t = new M2C_EquipExceed();
			t.Unpack( UnpackData);
			return t;
		}
		/// <summary>
		/// 解析字符串
		/// </summary>
		public static M2C_EquipExceed Load( string p)
		{
			M2C_EquipExceed t = new M2C_EquipExceed();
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
			// The false passed here must agree with the false passed to GetProtocolBase in
			// UnpackMembers.
			packer.PackProtocolBase(equipData, false);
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
			// Read with the same false flag used when packing, and before the string, as in
			// PackMembers.
			equipData = Unpacker.GetProtocolBase<DB_EQUIP_DATA>(false);
			pResultMessage = Unpacker.Get_string();
		}
        public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// The nested record's text is braced as "{...},", which keeps its inner commas grouped
			// for ParseProtocol.
			p += "{" + equipData.ToString() + "},";
			// The message text is appended unchanged, then a comma.
			p += pResultMessage + ",";

			return p;
		}
        public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty)
			{
				return true;
			}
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
			// equipData is an out argument, so it is reassigned even when parsing fails.
			if( !ProtocolBase.ParseProtocol<DB_EQUIP_DATA>( ref p, out equipData))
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
