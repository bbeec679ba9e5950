/*
 * Carries one 64-bit Eater value and an array of 64-bit Foods values between a binary buffer and
 * text. The binary order is an optional 32-bit protocol id, the base members, Eater, then the
 * Foods array. UnpackMembers reads them back in that order, and DefaultUnpack saves the end
 * position in UnpackedIndex. The text order matches: braced base text, Eater in hex, then the
 * output of ArrayToString.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_EquipMerge : ProtocolBase
	{
		public long Eater;
		/// <summary>
		/// Starts as an empty array rather than null, so a newly built message holds zero foods.
		/// </summary>
		public long[] Foods = new long[0];

		public C2M_EquipMerge()
		{
			ID = ProtocolID.C2M_EquipMerge;
		}

		public static C2M_EquipMerge Load( byte[] UnpackData)
		{
			C2M_EquipMerge t = new C2M_EquipMerge();
			t.Unpack( UnpackData);
			return t;
		}
		/// <summary>
		/// 解析字符串
		/// </summary>
		public static C2M_EquipMerge Load( string p)
		{
			C2M_EquipMerge t = new C2M_EquipMerge();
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
			packer.Pack_int64(Eater);
			// The array goes after Eater; swapping these two writes would mean swapping the two
			// reads in UnpackMembers as well.
			packer.PackArray(Foods);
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
			Eater = Unpacker.Get_int64();
			// Foods is replaced by the array the unpacker returns.
			Foods = Unpacker.GetArray_int64();
		}
        public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += Eater.ToString("x") + ",";
			p += ProtocolBase.ArrayToString( Foods) + ",";

			return p;
		}
        public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty)
			{
				return true;
			}
			// Base text, when present, is wrapped as "{...}," and is stripped before Eater is
			// read.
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
			if( !ProtocolBase.ParseLong( ref p, ref Eater))
			{
				return false;
			}
			// Because Foods is an out argument, this call reassigns it even when it returns false.
			if( !ProtocolBase.ParseArray( ref p, out Foods))
			{
				return false;
			}

			return true;
		}
	}
}
