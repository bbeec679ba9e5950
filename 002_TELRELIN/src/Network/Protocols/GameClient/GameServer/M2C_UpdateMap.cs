/*
 * Wraps one DB_MAP_DATA record for binary and text transport. The binary form is an optional
 * 32-bit protocol id, the base members, then the record, packed with a false flag that
 * UnpackMembers repeats. DefaultUnpack saves the unpacker's end position in UnpackedIndex. The
 * text form is an optional braced base section followed by the record's text in braces.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UpdateMap : ProtocolBase
	{
		/// <summary>
		/// Begins as a new record, so DefaultToString can call map.ToString before any unpack.
		/// </summary>
		public DB_MAP_DATA map = new DB_MAP_DATA();

		public M2C_UpdateMap()
		{
			ID = ProtocolID.M2C_UpdateMap;
		}

		public static M2C_UpdateMap Load( byte[] UnpackData)
		{
			M2C_UpdateMap t = new M2C_UpdateMap();
			t.Unpack( UnpackData);
			return t;
		}
		/// <summary>
		/// 解析字符串
		/// </summary>
		public static M2C_UpdateMap Load( string p)
		{
			M2C_UpdateMap t = new M2C_UpdateMap();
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
			// The false flag must match GetProtocolBase(false) in UnpackMembers.
			packer.PackProtocolBase(map, false);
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
			// The unpacked record is assigned to map.
			map = Unpacker.GetProtocolBase<DB_MAP_DATA>(false);
		}
        public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// The record's text is wrapped as "{...},", the shape ParseProtocol is handed back.
			p += "{" + map.ToString() + "},";

			return p;
		}
        public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty)
			{
				return true;
			}
			// Base text is skipped only when the base parse succeeds and "}," is found.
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
			// map is an out argument and is reassigned whatever the result.
			if( !ProtocolBase.ParseProtocol<DB_MAP_DATA>( ref p, out map))
			{
				return false;
			}

			return true;
		}
	}
}
