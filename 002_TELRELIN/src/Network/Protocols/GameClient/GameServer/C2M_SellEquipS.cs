/*
 * Holds a list of 64-bit equipment ids and converts it to and from binary and text. DefaultPack
 * writes an optional 32-bit protocol id, the base members and the array into Data. DefaultUnpack
 * reads the same sequence and stores the final read position in UnpackedIndex. The text form is an
 * optional braced base section, then the array text and a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_SellEquipS : ProtocolBase
	{
		/// <summary>
		/// Empty, not null, until it is set or unpacked.
		/// </summary>
		public long[] equips = new long[0];

		public C2M_SellEquipS()
		{
			ID = ProtocolID.C2M_SellEquipS;
		}

		public static C2M_SellEquipS Load( byte[] UnpackData)
		{
			C2M_SellEquipS t = new C2M_SellEquipS();
			t.Unpack( UnpackData);
			return t;
		}
		/// <summary>
		/// 解析字符串
		/// </summary>
		public static C2M_SellEquipS Load( string p)
		{
			C2M_SellEquipS t = new C2M_SellEquipS();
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
			// The array is read straight after the base members, matching PackMembers.
			equips = Unpacker.GetArray_int64();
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
			// When the base section parses and its "}," is found, p is trimmed to the text after
			// it; otherwise parsing goes on with p as given.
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
			// As an out argument, equips is reassigned by this call even when it returns false.
			if( !ProtocolBase.ParseArray( ref p, out equips))
			{
				return false;
			}

			return true;
		}
	}
}
