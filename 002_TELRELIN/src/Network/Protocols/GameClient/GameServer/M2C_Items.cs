/*
 * Carries an array of DB_ITEM_DATA records between a binary buffer and text. The binary form is an
 * optional 32-bit protocol id, the base members, then the array, stored in Data. Unpacking reads
 * the same sequence and records how far it read in UnpackedIndex. The text form is an optional
 * braced base section followed by the array text and a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_Items : ProtocolBase
	{
		/// <summary>
		/// Starts as an empty array rather than null.
		/// </summary>
		public DB_ITEM_DATA[] items = new DB_ITEM_DATA[0];

		public M2C_Items()
		{
			ID = ProtocolID.M2C_Items;
		}

		public static M2C_Items Load( byte[] UnpackData)
		{
			M2C_Items t = new M2C_Items();
			t.Unpack( UnpackData);
			return t;
		}
		/// <summary>
		/// 解析字符串
		/// </summary>
		public static M2C_Items Load( string p)
		{
			M2C_Items t = new M2C_Items();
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
			// Written directly after the base members, matching the read in UnpackMembers.
			packer.PackArray(items);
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
			// Each element is built as a DB_ITEM_DATA by the generic array reader.
			items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
		}
        public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += ProtocolBase.ArrayToString( items) + ",";

			return p;
		}
        public override bool DefaultParse(ref string p)
		{
			// Empty text returns true and leaves items as it is.
			if( p == string.Empty)
			{
				return true;
			}
			// Base text is removed only when the base parse succeeds and "}," is found.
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
			// items is an out argument and is reassigned even on failure.
			if( !ProtocolBase.ParseArray<DB_ITEM_DATA>( ref p, out items))
			{
				return false;
			}

			return true;
		}
	}
}
