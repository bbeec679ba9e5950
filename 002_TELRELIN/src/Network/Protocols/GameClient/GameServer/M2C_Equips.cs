/*
 * Carries an array of DB_EQUIP_DATA records in binary and text form. DefaultPack writes an
 * optional 32-bit protocol id, the base members and the array into Data. DefaultUnpack reads the
 * same sequence and records the end position in UnpackedIndex. The text form is an optional braced
 * base section followed by the array's text and a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_Equips : ProtocolBase
	{
		/// <summary>
		/// Empty, not null, so packing or printing a new message handles zero records.
		/// </summary>
		public DB_EQUIP_DATA[] equips = new DB_EQUIP_DATA[0];

		public M2C_Equips()
		{
			ID = ProtocolID.M2C_Equips;
		}

		public static M2C_Equips Load( byte[] UnpackData)
		{
			M2C_Equips t = new M2C_Equips();
			t.Unpack( UnpackData);
			return t;
		}
		/// <summary>
		/// 解析字符串
		/// </summary>
		public static M2C_Equips Load( string p)
		{
			M2C_Equips t = new M2C_Equips();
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
			// The only field after the base members, and UnpackMembers reads it at the same place.
			packer.PackArray(equips);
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
			// The generic reader builds each element as a DB_EQUIP_DATA.
			equips = Unpacker.GetArray_ProtocolBase<DB_EQUIP_DATA>();
		}
        public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += ProtocolBase.ArrayToString( equips) + ",";

			return p;
		}
        public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty)
			{
				return true;
			}
			// A leading brace means base text; p is trimmed past "}," only if the base parse
			// succeeds.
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
			// equips is an out argument, so a failed parse still replaces it.
			if( !ProtocolBase.ParseArray<DB_EQUIP_DATA>( ref p, out equips))
			{
				return false;
			}

			return true;
		}
	}
}
