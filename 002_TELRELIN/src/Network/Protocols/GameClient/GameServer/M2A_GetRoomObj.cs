/*
 * Carries a single login_id between a binary buffer and a text form. Packing writes an optional
 * 32-bit ID, the base fields, then the 64-bit login_id, and unpacking reads them back in the same
 * order. The text form prints login_id in lowercase hex after any braced base part.
 */
using System;
using System.Runtime;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_GetRoomObj : ProtocolBase
	{
		public long login_id;

		public M2A_GetRoomObj()
		{
			ID = ProtocolID.M2A_GetRoomObj;
		}

		public static M2A_GetRoomObj Load(byte[] UnpackData)
		{
			M2A_GetRoomObj p = new M2A_GetRoomObj();
			p.Unpack(UnpackData);
			return p;
		}
		public static M2A_GetRoomObj Load(string p)
		{
			M2A_GetRoomObj protocol = new M2A_GetRoomObj();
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
			// login_id is written as a signed 64-bit value and read back with Get_int64, so both
			// sides must keep the same width.
			packer.Pack_int64(login_id);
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
		}

		#region override
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
				p = "{"+p+"},";
			
			// For example, login_id 300 prints as 12c, giving 12c, when the base part is empty.
			p += login_id.ToString("x")+",";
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

			return true;
		}
		#endregion
	}
}
