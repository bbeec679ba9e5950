/*
 * A message holding a list of hero IDs and a room name, converted to and from binary and
 * comma-separated text. Both forms put base members first, then lHeroIDs, then sRoomName. The
 * unpack and parse sides must read in the same order that the pack and string sides write.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_ChangeMapPVPBattle : ProtocolBase
	{
		public C2M_ChangeMapPVPBattle()
		{
			ID = ProtocolID.C2M_ChangeMapPVPBattle;
		}
		
		public static C2M_ChangeMapPVPBattle Load(byte[] UnpackData)
		{
			C2M_ChangeMapPVPBattle protocol = new C2M_ChangeMapPVPBattle();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static C2M_ChangeMapPVPBattle Load(string p)
		{
			C2M_ChangeMapPVPBattle protocol = new C2M_ChangeMapPVPBattle();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			
			if(packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(lHeroIDs);
			packer.Pack_string(sRoomName);
		}

		/// <summary>
		/// Initialised to an empty array and an empty string, so neither field is null on a fresh
		/// instance.
		/// </summary>
		public long[] lHeroIDs = new long[0];
		public string sRoomName = string.Empty;
		

		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			
			if(unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			lHeroIDs = Unpacker.GetArray_int64();
			sRoomName = Unpacker.Get_string();
		}

	
		public override string DefaultToString()
		{
			string output = base.DefaultToString();
			if(output != string.Empty)
			{
				output = "{" + output + "},";
			}
			output += ArrayToString(lHeroIDs)+",";
			// The room name is appended as-is, with no escaping, so a comma inside it lands
			// directly in the text.
			output += sRoomName+",";
			return output;
		}
		
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
				return true;
			if(p[0] == '{')
			{
				string work_p = p.Substring(1);
				if(base.DefaultParse(ref work_p))
				{
					int index = work_p.IndexOf("},");
					if(index >= 0)
					{
						p = work_p.Substring(index + 2);
					}
				}
			}
			// p is passed by ref to each step in turn. The first step that returns false makes the
			// whole parse return false, and sRoomName keeps its previous value if the array step
			// fails.
			if(!ParseArray(ref p, out lHeroIDs))
				return false;
			if(!ParseString(ref p, ref sRoomName))
				return false;
			return true;
		}
	}
}
