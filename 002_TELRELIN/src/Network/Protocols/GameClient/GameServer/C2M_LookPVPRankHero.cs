/*
 * A message carrying a single 64-bit player ID, PVPPlayerlAID, in binary and text form. Packing
 * writes the optional protocol ID, the base members and then the ID, and unpacking reads them back
 * in the same sequence. DefaultParse expects the text layout that DefaultToString produces.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_LookPVPRankHero : ProtocolBase
	{
		public C2M_LookPVPRankHero()
		{
			ID = ProtocolID.C2M_LookPVPRankHero;
		}
		
		public static C2M_LookPVPRankHero Load(byte[] UnpackData)
		{
			C2M_LookPVPRankHero protocol = new C2M_LookPVPRankHero();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static C2M_LookPVPRankHero Load(string p)
		{
			C2M_LookPVPRankHero protocol = new C2M_LookPVPRankHero();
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
			packer.Pack_int64(PVPPlayerlAID);
		}

		/// <summary>
		/// Signed 64-bit, and 0 until it is set or unpacked.
		/// </summary>
		public long PVPPlayerlAID;
		

		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			
			if(unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			
			// Stores the reader position after the last field read from UnpackData.
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			PVPPlayerlAID = Unpacker.Get_int64();
		}

	
		public override string DefaultToString()
		{
			string output = base.DefaultToString();
			if(output != string.Empty)
			{
				output = "{" + output + "},";
			}
			// Formatted in hex. A negative ID prints in two's-complement form, so -1 gives
			// "ffffffffffffffff,".
			output += PVPPlayerlAID.ToString("x")+",";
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
					// The search runs in the copy without the opening brace, and the text after
					// "}," becomes the new p.
					if(index >= 0)
					{
						p = work_p.Substring(index + 2);
					}
				}
			}
			if(!ParseLong(ref p, ref PVPPlayerlAID))
				return false;
			return true;
		}
	}
}
