/*
 * A message with no fields of its own. Its binary form is just the optional 32-bit ID plus
 * whatever the base class packs, and its text form is only the base text in braces.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_ClosePVPRoom : ProtocolBase
	{
		public C2M_ClosePVPRoom()
		{
			ID = ProtocolID.C2M_ClosePVPRoom;
		}
		
		public static C2M_ClosePVPRoom Load(byte[] UnpackData)
		{
			C2M_ClosePVPRoom protocol = new C2M_ClosePVPRoom();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static C2M_ClosePVPRoom Load(string p)
		{
			C2M_ClosePVPRoom protocol = new C2M_ClosePVPRoom();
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
			// Nothing beyond the base members is written, so unpacking below must also read
			// nothing more.
			base.PackMembers(ref packer);
		}

		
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
		}
	
		public override string DefaultToString()
		{
			string output = base.DefaultToString();
			if(output != string.Empty)
			{
				output = "{" + output + "},";
			}
			// Returns an empty string when the base text is empty; otherwise base text "x" gives
			// "{x},".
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
			// Always succeeds. With no members to read, the only work is letting the base consume
			// its braced part.
			return true;
		}
	}
}
