/*
 * Wraps a single DB_EQUIP_DATA record for binary and text transport. The binary form is an
 * optional 32-bit protocol id, the base members, then the record, packed with a false flag that
 * the unpacking side repeats. DefaultUnpack keeps the unpacker's end position in UnpackedIndex.
 * The text form is an optional braced base section, then the record's own text in braces.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_EquipLock : ProtocolBase
	{
		/// <summary>
		/// Begins as a new record, so DefaultToString works on a message that has not been
		/// unpacked.
		/// </summary>
		public DB_EQUIP_DATA dbEquip = new DB_EQUIP_DATA();

		public M2C_EquipLock()
		{
			ID = ProtocolID.M2C_EquipLock;
		}

		public static M2C_EquipLock Load( byte[] UnpackData)
		{
			M2C_EquipLock t = new M2C_EquipLock();
			t.Unpack( UnpackData);
			return t;
		}
		/// <summary>
		/// 解析字符串
		/// </summary>
		public static M2C_EquipLock Load( string p)
		{
			M2C_EquipLock t = new M2C_EquipLock();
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
			// The false flag must match the GetProtocolBase(false) read in UnpackMembers.
			packer.PackProtocolBase(dbEquip, false);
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
			// The unpacked record is assigned to dbEquip.
			dbEquip = Unpacker.GetProtocolBase<DB_EQUIP_DATA>(false);
		}
        public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// The record's text sits inside braces followed by a comma, the shape ParseProtocol is
			// given back.
			p += "{" + dbEquip.ToString() + "},";

			return p;
		}
        public override bool DefaultParse(ref string p)
		{
			// Empty input returns true and keeps the current dbEquip.
			if( p == string.Empty)
			{
				return true;
			}
			// Base text is skipped only when the base parse succeeds and "}," is present.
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
			// dbEquip is an out argument and is reassigned whatever the result.
			if( !ProtocolBase.ParseProtocol<DB_EQUIP_DATA>( ref p, out dbEquip))
			{
				return false;
			}

			return true;
		}
	}
}
