/*
 * Carries login_id, a room name, a room type byte and a hero id between a binary buffer and a text
 * form. PackMembers and UnpackMembers handle the base fields first, then these four in the order
 * login_id, sRoomName, cRoomType, lHeroID. That is not the declaration order, and DefaultToString
 * and DefaultParse use the same sequence.
 */
using System;
using System.Runtime;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_JoinBattle : ProtocolBase
	{
		public long login_id;
		public byte cRoomType;
		public long lHeroID;
		public string sRoomName = string.Empty;

		public M2A_JoinBattle()
		{
			ID = ProtocolID.M2A_JoinBattle;
		}

		public static M2A_JoinBattle Load(byte[] UnpackData)
		{
			M2A_JoinBattle p = new M2A_JoinBattle();
			p.Unpack(UnpackData);
			return p;
		}
		public static M2A_JoinBattle Load(string p)
		{
			M2A_JoinBattle protocol = new M2A_JoinBattle();
			protocol.Parse(p);
			return protocol;
		}

		public override void DefaultPack(bool packID)
		{
			// A new packer on each call means Data is replaced, not appended to, every time the
			// message is packed.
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
			packer.Pack_int64(lHeroID);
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
			sRoomName = Unpacker.Get_string();
			cRoomType = Unpacker.Get_byte();
			lHeroID = Unpacker.Get_int64();
		}

		#region override
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
				p = "{"+p+"},";
			
			p += login_id.ToString("x")+",";
			p += sRoomName+",";
			p += cRoomType.ToString("x")+",";
			// Both 64-bit ids print in lowercase hex; for example, lHeroID 16 prints as 10.
			p += lHeroID.ToString("x")+",";
			return p;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;

			// The base part is handled only when the text opens with a brace; text without one is
			// parsed straight from login_id.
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
			if (!ParseString(ref p, ref sRoomName))
				return false;
			if (!ParseByte(ref p, ref cRoomType))
				return false;
			if (!ParseLong(ref p, ref lHeroID))
				return false;

			return true;
		}
		#endregion
	}
}
