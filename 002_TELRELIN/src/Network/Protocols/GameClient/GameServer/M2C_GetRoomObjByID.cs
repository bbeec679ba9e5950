/*
 * Carries a result byte and one nested RoomObj between a binary buffer and a text form. Packing
 * writes the optional 32-bit ID, the base fields, cResult, then the room object via
 * PackProtocolBase. UnpackMembers reads cResult and then the object with GetProtocolBase<RoomObj>,
 * using the same false flag.
 */
using System;
using System.Runtime;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetRoomObjByID : ProtocolBase
	{
		public byte cResult;
		/// <summary>
		/// Holds a single RoomObj, created up front so that a fresh message has an object to pack
		/// and print.
		/// </summary>
		public RoomObj cRoomObjs = new RoomObj();

		public M2C_GetRoomObjByID()
		{
			ID = ProtocolID.M2C_GetRoomObjByID;
		}

		public static M2C_GetRoomObjByID Load(byte[] UnpackData)
		{
			M2C_GetRoomObjByID p = new M2C_GetRoomObjByID();
			p.Unpack(UnpackData);
			return p;
		}
		public static M2C_GetRoomObjByID Load(string p)
		{
			M2C_GetRoomObjByID protocol = new M2C_GetRoomObjByID();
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
			packer.Pack_byte(cResult);
			packer.PackProtocolBase(cRoomObjs, false);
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
			cResult = Unpacker.Get_byte();
			cRoomObjs = Unpacker.GetProtocolBase<RoomObj>(false);
		}

		#region override
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
				p = "{"+p+"},";
			
			// cResult prints in hex, so a result of 10 shows as a, followed by the braced room
			// text.
			p += cResult.ToString("x")+",";
			p += "{"+cRoomObjs.ToString()+"},";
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
			
			if (!ParseByte(ref p, ref cResult))
				return false;
			// As an out argument, cRoomObjs is reassigned by ParseProtocol whenever it returns,
			// replacing the default object whether the result is true or false.
			if (!ParseProtocol<RoomObj>(ref p, out cRoomObjs))
				return false;

			return true;
		}
		#endregion
	}
}
