/*
 * Defines a message with no fields of its own, so its binary form is just the optional 32-bit ID
 * plus whatever the base class packs. The text form likewise holds only the base part, wrapped in
 * braces when the base prints anything.
 */
using System;
using System.Runtime;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_GetRoomObj : ProtocolBase
	{
		public C2M_GetRoomObj()
		{
			ID = ProtocolID.C2M_GetRoomObj;
		}

		public static C2M_GetRoomObj Load(byte[] UnpackData)
		{
			C2M_GetRoomObj p = new C2M_GetRoomObj();
			p.Unpack(UnpackData);
			return p;
		}
		public static C2M_GetRoomObj Load(string p)
		{
			C2M_GetRoomObj protocol = new C2M_GetRoomObj();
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
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();

			}

			UnpackMembers(ref unpacker);
			// UnpackedIndex records where the reader stopped, which for this message is right
			// after the base fields.
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		#region override
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
				p = "{"+p+"},";
			
			// With an empty base part, the whole result is the empty string.
			return p;
		}
		
		public override bool DefaultParse(ref string p)
		{
			// Empty text counts as success and leaves the message as constructed.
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
			
			return true;
		}
		#endregion
	}
}
