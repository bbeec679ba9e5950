/*
 * Carries a room name, a room type byte and a hero id, and declares the byte-backed Result and
 * Type codes used with it. The binary form is the optional 32-bit ID, the base fields, then
 * sRoomName, cRoomType and lHeroID. Unpack, print and parse follow that same order, which is not
 * the declaration order.
 */
using System;
using System.Runtime;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_JoinBattle : ProtocolBase
	{
		public byte cRoomType;
		public long lHeroID;
		public string sRoomName = string.Empty;

		public C2M_JoinBattle()
		{
			ID = ProtocolID.C2M_JoinBattle;
		}

		public static C2M_JoinBattle Load(byte[] UnpackData)
		{
			C2M_JoinBattle p = new C2M_JoinBattle();
			p.Unpack(UnpackData);
			return p;
		}
		public static C2M_JoinBattle Load(string p)
		{
			C2M_JoinBattle protocol = new C2M_JoinBattle();
			protocol.Parse(p);
			return protocol;
		}

        /// <summary>
        /// Nine codes, 0 through 8; as a byte, each can be cast into a one-byte result field, so
        /// (byte)Result.Success is 8.
        /// </summary>
        public enum Result : byte
        {
            None = 0, NoBattle = 1, RoomFull = 2, NoAP = 3, NoHero = 4, HeroInGYM = 5, MapNoOpen = 6, SuccessChangeMap = 7, Success = 8,
        }
        /// <summary>
        /// Also byte-backed, the same width as cRoomType; for example, (byte)Type.Activity is 3.
        /// </summary>
        public enum Type : byte
        {
            None = 0, Support = 1, FightTogether = 2, Activity = 3,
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
			
			p += sRoomName+",";
			p += cRoomType.ToString("x")+",";
			// A hero id of 4096 prints as 1000.
			p += lHeroID.ToString("x")+",";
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
			
			if (!ParseString(ref p, ref sRoomName))
				return false;
			if (!ParseByte(ref p, ref cRoomType))
				return false;
			// A false from any step stops parsing at once, so lHeroID keeps its earlier value when
			// the type byte fails.
			if (!ParseLong(ref p, ref lHeroID))
				return false;

			return true;
		}
		#endregion
	}
}
