/*
 * Pairs a login_id and a one-byte cResult with a single nested RoomObj, converting them to and
 * from a binary buffer and a text form. The write order is base fields, login_id, cResult, then
 * the room object, and UnpackMembers reads exactly that sequence. DefaultParse walks the text in
 * the same order and stops at the first field that fails, leaving later fields with their old
 * values.
 */
using System;
using System.Runtime;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_GetRoomObjByID : ProtocolBase
	{
		public long login_id;
		public byte cResult;
		/// <summary>
		/// Created up front so that packing or printing a fresh message has an object to write.
		/// </summary>
		public RoomObj cRoomObj = new RoomObj();

		public A2M_GetRoomObjByID()
		{
			ID = ProtocolID.A2M_GetRoomObjByID;
		}

		public static A2M_GetRoomObjByID Load(byte[] UnpackData)
		{
			A2M_GetRoomObjByID p = new A2M_GetRoomObjByID();
			p.Unpack(UnpackData);
			return p;
		}
		public static A2M_GetRoomObjByID Load(string p)
		{
			A2M_GetRoomObjByID protocol = new A2M_GetRoomObjByID();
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
			packer.Pack_byte(cResult);
			// The false flag here matches the one UnpackMembers passes to GetProtocolBase, and the
			// two must stay equal.
			packer.PackProtocolBase(cRoomObj, false);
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
			cResult = Unpacker.Get_byte();
			cRoomObj = Unpacker.GetProtocolBase<RoomObj>(false);
		}

		#region override
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
				p = "{"+p+"},";
			
			p += login_id.ToString("x")+",";
			p += cResult.ToString("x")+",";
			// The nested object's own text is wrapped in braces and followed by a comma, so a
			// RoomObj printing a,b, becomes {a,b,},.
			p += "{"+cRoomObj.ToString()+"},";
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
			if (!ParseByte(ref p, ref cResult))
				return false;
			if (!ParseProtocol<RoomObj>(ref p, out cRoomObj))
				return false;

			return true;
		}
		#endregion
	}
}
