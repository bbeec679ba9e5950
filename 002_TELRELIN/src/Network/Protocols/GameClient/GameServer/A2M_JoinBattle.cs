/*
 * Holds a battle-join record: login_id, a room name, a map id and difficulty, a hero id, an IP
 * string, a port and a result byte. Fields are written and read in that sequence, which differs
 * from the order they are declared in. For that reason the pack, unpack, print and parse methods
 * must be edited together when a field is added or moved. Numbers are printed in lowercase hex and
 * strings as they stand, each followed by a comma.
 */
using System;
using System.Runtime;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_JoinBattle : ProtocolBase
	{
		public long login_id;
		public uint uMapXID;
		public byte cMapDifficulty;
		public long lHeroID;
		public ushort wPort;
		public byte cResult;
		/// <summary>
		/// Both string fields start empty rather than null, so a fresh message can pack and print
		/// without a null string.
		/// </summary>
		public string sRoomName = string.Empty;
		public string pIP = string.Empty;

		public A2M_JoinBattle()
		{
			ID = ProtocolID.A2M_JoinBattle;
		}

		public static A2M_JoinBattle Load(byte[] UnpackData)
		{
			A2M_JoinBattle p = new A2M_JoinBattle();
			p.Unpack(UnpackData);
			return p;
		}
		public static A2M_JoinBattle Load(string p)
		{
			A2M_JoinBattle protocol = new A2M_JoinBattle();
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
			// sRoomName goes second on the wire even though it is declared last, and
			// UnpackMembers, DefaultToString and DefaultParse all follow this order.
			packer.Pack_string(sRoomName);
			packer.Pack_uint32(uMapXID);
			packer.Pack_byte(cMapDifficulty);
			packer.Pack_int64(lHeroID);
			packer.Pack_string(pIP);
			packer.Pack_uint16(wPort);
			packer.Pack_byte(cResult);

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
			uMapXID = Unpacker.Get_uint32();
			cMapDifficulty = Unpacker.Get_byte();
			lHeroID = Unpacker.Get_int64();
			pIP = Unpacker.Get_string();
			wPort = Unpacker.Get_uint16();
			cResult = Unpacker.Get_byte();
		}

		#region override
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
				p = "{"+p+"},";
			
			p += login_id.ToString("x")+",";
			p += sRoomName+",";
			p += uMapXID.ToString("x")+",";
			p += cMapDifficulty.ToString("x")+",";
			p += lHeroID.ToString("x")+",";
			p += pIP+",";
			// Hex keeps the text short: port 8080 prints as 1f90. A login_id of -1 prints as
			// ffffffffffffffff because a negative long is shown in two's complement.
			p += wPort.ToString("x")+",";
			p += cResult.ToString("x")+",";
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
			if (!ParseString(ref p, ref sRoomName))
				return false;
			if (!ParseUInt(ref p, ref uMapXID))
				return false;
			if (!ParseByte(ref p, ref cMapDifficulty))
				return false;
			if (!ParseLong(ref p, ref lHeroID))
				return false;
			if (!ParseString(ref p, ref pIP))
				return false;
			if (!ParseUShort(ref p, ref wPort))
				return false;
			if (!ParseByte(ref p, ref cResult))
				return false;

			return true;
		}
		#endregion
	}
}
