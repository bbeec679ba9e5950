/*
 * Carries a room name and a room type byte, and declares the byte-backed Result codes for this
 * request. Packing writes an optional 32-bit ID, the base fields, sRoomName, then cRoomType.
 * Unpacking, printing and parsing keep that same order, even though cRoomType is declared first.
 */
using System;
using System.Runtime;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_GetRoomObjByID : ProtocolBase
	{
		public byte cRoomType;
		public string sRoomName = string.Empty;

		public C2M_GetRoomObjByID()
		{
			ID = ProtocolID.C2M_GetRoomObjByID;
		}

		public static C2M_GetRoomObjByID Load(byte[] UnpackData)
		{
			C2M_GetRoomObjByID p = new C2M_GetRoomObjByID();
			p.Unpack(UnpackData);
			return p;
		}
		public static C2M_GetRoomObjByID Load(string p)
		{
			C2M_GetRoomObjByID protocol = new C2M_GetRoomObjByID();
			protocol.Parse(p);
			return protocol;
		}

        /// <summary>
        /// Backed by byte, so a code fits a one-byte field with a cast; for example,
        /// (byte)Result.RoomFull is 2.
        /// </summary>
        public enum Result : byte
        {
            None = 0, NoRoom = 1, RoomFull = 2, Success = 3,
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
			packer.Pack_string(sRoomName);
			packer.Pack_byte(cRoomType);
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
			sRoomName = Unpacker.Get_string();
			cRoomType = Unpacker.Get_byte();
		}

		#region override
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
				p = "{"+p+"},";
			
			p += sRoomName+",";
			// The type byte prints in lowercase hex, so a value of 11 appears as b.
			p += cRoomType.ToString("x")+",";
			return p;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;

			// A leading brace marks a printed base part. After the base parses, the text is cut to
			// just past the first }, so field parsing starts at sRoomName.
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
			
			if (!ParseString(ref p, ref sRoomName))
				return false;
			if (!ParseByte(ref p, ref cRoomType))
				return false;

			return true;
		}
		#endregion
	}
}
