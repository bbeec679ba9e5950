/*
 * Moves one 64-bit equipment id between a binary buffer and a comma-separated text form. Packing
 * writes an optional 32-bit protocol id, then the base members, then lEquipID, and keeps the bytes
 * in Data. Unpacking reads the same fields in the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_EquipExceed : ProtocolBase
	{
		public long lEquipID;

		public C2M_EquipExceed()
		{
			ID = ProtocolID.C2M_EquipExceed;
		}

		public static C2M_EquipExceed Load( byte[] UnpackData)
		{
			C2M_EquipExceed t = new C2M_EquipExceed();
			t.Unpack( UnpackData);
			return t;
		}
		/// <summary>
		/// 解析字符串
		/// </summary>
		public static C2M_EquipExceed Load( string p)
		{
			C2M_EquipExceed t = new C2M_EquipExceed();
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
			packer.Pack_int64(lEquipID);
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
			// Stores the unpacker's position after the last field, which is the number of bytes
			// this message took from UnpackData.
			UnpackedIndex = unpacker.Index;
		}
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers( ref Unpacker);
			lEquipID = Unpacker.Get_int64();
		}
        public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// Written as lowercase hex with no prefix and a trailing comma, so 4660 becomes
			// "1234,".
			p += lEquipID.ToString("x") + ",";

			return p;
		}
        public override bool DefaultParse(ref string p)
		{
			// Empty text counts as success and leaves lEquipID at its current value.
			if( p == string.Empty)
			{
				return true;
			}
			// A leading brace marks base-class text. When the base parse succeeds and "}," is
			// found, p is cut to what follows it; otherwise p is left as it was.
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
			if( !ProtocolBase.ParseLong( ref p, ref lEquipID))
			{
				return false;
			}

			return true;
		}
	}
}
