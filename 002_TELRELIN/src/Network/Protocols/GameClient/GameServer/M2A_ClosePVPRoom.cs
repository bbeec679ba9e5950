/*
 * A message carrying only a 64-bit LoginID. Its binary form is the optional protocol ID, the base
 * members and LoginID. Its text form is any braced base text followed by LoginID in hex with a
 * trailing comma, and DefaultParse reads that same layout back.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_ClosePVPRoom : ProtocolBase
	{
		public M2A_ClosePVPRoom()
		{
			ID = ProtocolID.M2A_ClosePVPRoom;
		}
		
		public static M2A_ClosePVPRoom Load(byte[] UnpackData)
		{
			M2A_ClosePVPRoom protocol = new M2A_ClosePVPRoom();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static M2A_ClosePVPRoom Load(string p)
		{
			M2A_ClosePVPRoom protocol = new M2A_ClosePVPRoom();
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
			packer.Pack_int64(LoginID);
		}

		/// <summary>
		/// Zero until set by the caller, by UnpackMembers or by DefaultParse.
		/// </summary>
		public long LoginID;
		

		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			
			if(unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			
			// The reader position after LoginID is kept, so the caller can tell where this message
			// ended in the buffer.
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			LoginID = Unpacker.Get_int64();
		}

	
		public override string DefaultToString()
		{
			string output = base.DefaultToString();
			if(output != string.Empty)
			{
				output = "{" + output + "},";
			}
			// In hex, so 4096 prints as "1000,".
			output += LoginID.ToString("x")+",";
			return output;
		}
		
		
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves LoginID unchanged.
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
			if(!ParseLong(ref p, ref LoginID))
				return false;
			return true;
		}
	}
}
