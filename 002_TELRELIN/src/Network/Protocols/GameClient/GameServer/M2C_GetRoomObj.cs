/*
 * Carries only an array of RoomObj entries between a binary buffer and a text form. After the
 * optional 32-bit ID and the base fields, the whole array is written with PackArray and read back
 * with GetArray_ProtocolBase<RoomObj>. The text form holds the array's printed form followed by a
 * comma.
 */
using System;
using System.Runtime;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetRoomObj : ProtocolBase
	{
		/// <summary>
		/// An empty array by default, so a fresh message has zero entries to pack or print.
		/// </summary>
		public RoomObj[] cRoomObjs = new RoomObj[0];

		public M2C_GetRoomObj()
		{
			ID = ProtocolID.M2C_GetRoomObj;
		}

		public static M2C_GetRoomObj Load(byte[] UnpackData)
		{
			M2C_GetRoomObj p = new M2C_GetRoomObj();
			p.Unpack(UnpackData);
			return p;
		}
		public static M2C_GetRoomObj Load(string p)
		{
			M2C_GetRoomObj protocol = new M2C_GetRoomObj();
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
			// The array read from the buffer replaces the default one rather than adding to it.
			cRoomObjs = Unpacker.GetArray_ProtocolBase<RoomObj>();
		}

		#region override
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
				p = "{"+p+"},";
			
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
			
			// Because cRoomObjs is an out argument, ParseArray must assign it, so the default
			// array is replaced even when parsing fails.
			if (!ParseArray<RoomObj>(ref p, out cRoomObjs))
				return false;

			return true;
		}
		#endregion
	}
}
