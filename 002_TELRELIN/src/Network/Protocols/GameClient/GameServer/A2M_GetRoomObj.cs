/*
 * Carries a login_id plus a list of RoomObj entries, converting them between a binary buffer and a
 * comma-separated text form. Packing writes an optional 32-bit ID, then the base fields, then
 * login_id and the array. Unpacking reads that same sequence back, so PackMembers and
 * UnpackMembers must list fields in the same order. The text form keeps that order too and prints
 * numbers in lowercase hex.
 */
using System;
using System.Runtime;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_GetRoomObj : ProtocolBase
	{
		public long login_id;
		/// <summary>
		/// Starts as an empty array rather than null, so a fresh message has a zero-length array to
		/// pack or print.
		/// </summary>
		public RoomObj[] cRoomObjs = new RoomObj[0];

		public A2M_GetRoomObj()
		{
			ID = ProtocolID.A2M_GetRoomObj;
		}

		public static A2M_GetRoomObj Load(byte[] UnpackData)
		{
			A2M_GetRoomObj p = new A2M_GetRoomObj();
			p.Unpack(UnpackData);
			return p;
		}
		public static A2M_GetRoomObj Load(string p)
		{
			A2M_GetRoomObj protocol = new A2M_GetRoomObj();
			protocol.Parse(p);
			return protocol;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);

			}

			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			// The cast is C# array covariance on the same array, not a copy, and it relies on
			// RoomObj deriving from ProtocolBase.
			packer.PackArray((ProtocolBase[])cRoomObjs);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();

			}

			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			cRoomObjs = Unpacker.GetArray_ProtocolBase<RoomObj>();
		}

		#region override
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
				p = "{"+p+"},";
			
			p += login_id.ToString("x")+",";
			p += ArrayToString((ProtocolBase[])cRoomObjs)+",";
			return p;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;

			if (p[0] == '{')
			{
				string pInner = p.Substring(1);
				if (base.DefaultParse(ref pInner))
				{
					int n = pInner.IndexOf("},");
					if (n >= 0)
					{
						p = pInner.Substring(n+2);
					}
				}
			}
			
			if (!ParseLong(ref p, ref login_id))
				return false;
			if (!ParseArray<RoomObj>(ref p, out cRoomObjs))
				return false;

			return true;
		}
		#endregion
	}
}
