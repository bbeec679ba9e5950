/*
 * Carries an array of DB_MAP_DATA records in binary and text form. Packing writes an optional
 * 32-bit protocol id, the base members and the array into Data. Unpacking reads the same order and
 * keeps the final position in UnpackedIndex. The text form is an optional braced base section,
 * then the array text and a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_Maps : ProtocolBase
	{
		/// <summary>
		/// Empty rather than null until it is unpacked or parsed.
		/// </summary>
		public DB_MAP_DATA[] maps = new DB_MAP_DATA[0];

		public M2C_Maps()
		{
			ID = ProtocolID.M2C_Maps;
		}

		public static M2C_Maps Load( byte[] UnpackData)
		{
			M2C_Maps t = new M2C_Maps();
			t.Unpack( UnpackData);
			return t;
		}
		/// <summary>
		/// 解析字符串
		/// </summary>
		public static M2C_Maps Load( string p)
		{
			M2C_Maps t = new M2C_Maps();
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
			// The array follows the base members; UnpackMembers must read it at the same point.
			packer.PackArray(maps);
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
			// The generic reader creates each element as a DB_MAP_DATA.
			maps = Unpacker.GetArray_ProtocolBase<DB_MAP_DATA>();
		}
        public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += ProtocolBase.ArrayToString( maps) + ",";

			return p;
		}
        public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty)
			{
				return true;
			}
			// When base text parses and "}," is present, p is cut to the remainder; otherwise p is
			// kept as given.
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
			// maps is an out argument, so it is replaced whether or not parsing succeeds.
			if( !ProtocolBase.ParseArray<DB_MAP_DATA>( ref p, out maps))
			{
				return false;
			}

			return true;
		}
	}
}
