/*
 * Carries a login_id together with a room name and a room type byte. The binary form is the
 * optional 32-bit ID, the base fields, login_id, sRoomName and cRoomType, and UnpackMembers reads
 * that same sequence. The text form lists the three fields in that order too, each followed by a
 * comma.
 */
using System;
using System.Runtime;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_GetRoomObjByID : ProtocolBase
	{
		public long login_id;
		public byte cRoomType;
		public string sRoomName = string.Empty;

		public M2A_GetRoomObjByID()
		{
			ID = ProtocolID.M2A_GetRoomObjByID;
		}

		public static M2A_GetRoomObjByID Load(byte[] UnpackData)
		{
			M2A_GetRoomObjByID p = new M2A_GetRoomObjByID();
			p.Unpack(UnpackData);
			return p;
		}
		public static M2A_GetRoomObjByID Load(string p)
		{
			M2A_GetRoomObjByID protocol = new M2A_GetRoomObjByID();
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
			packer.Pack_string(sRoomName);
			packer.Pack_byte(cRoomType);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				// When unpackID is true, the ID read from the buffer replaces the one the
				// constructor set; when it is false, the constructor's value stays.
				ID = (ProtocolID)unpacker.GetU32();

			}

			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			sRoomName = Unpacker.Get_string();
			cRoomType = Unpacker.Get_byte();
		}

		#region override
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
				p = "{"+p+"},";
			
			p += login_id.ToString("x")+",";
			p += sRoomName+",";
			// With login_id 255, name R, type 1 and an empty base part, the text is ff,R,1,.
			p += cRoomType.ToString("x")+",";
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
			
			// Each Parse call consumes its field from the front of p, so this order must match
			// DefaultToString.
			if (!ParseLong(ref p, ref login_id))
				return false;
			if (!ParseString(ref p, ref sRoomName))
				return false;
			if (!ParseByte(ref p, ref cRoomType))
				return false;

			return true;
		}
		#endregion
	}
}
