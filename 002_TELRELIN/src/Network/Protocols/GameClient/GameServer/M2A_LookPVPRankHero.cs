/*
 * A message pairing a 64-bit LoginID with a 64-bit PVPPlayerlAID. Both travel in that order in
 * every form: after the optional protocol ID and base members in binary, and after any braced base
 * text in the comma-separated text. Because both fields are the same type, swapping the two lines
 * in only one method would silently exchange the values.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_LookPVPRankHero : ProtocolBase
	{
		public M2A_LookPVPRankHero()
		{
			ID = ProtocolID.M2A_LookPVPRankHero;
		}
		
		public static M2A_LookPVPRankHero Load(byte[] UnpackData)
		{
			M2A_LookPVPRankHero protocol = new M2A_LookPVPRankHero();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static M2A_LookPVPRankHero Load(string p)
		{
			M2A_LookPVPRankHero protocol = new M2A_LookPVPRankHero();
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
			// Written second, and UnpackMembers and DefaultParse read it second as well.
			packer.Pack_int64(PVPPlayerlAID);
		}

		public long LoginID;
		public long PVPPlayerlAID;
		

		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			
			if(unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			
			// Kept so a caller can see where reading stopped after both IDs.
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			LoginID = Unpacker.Get_int64();
			PVPPlayerlAID = Unpacker.Get_int64();
		}

	
		public override string DefaultToString()
		{
			string output = base.DefaultToString();
			if(output != string.Empty)
			{
				output = "{" + output + "},";
			}
			output += LoginID.ToString("x")+",";
			// With LoginID 16 and PVPPlayerlAID 255, the member part is "10,ff,".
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
					if(index >= 0)
					{
						p = work_p.Substring(index + 2);
					}
				}
			}
			if(!ParseLong(ref p, ref LoginID))
				return false;
			// Reached only after LoginID parsed successfully.
			if(!ParseLong(ref p, ref PVPPlayerlAID))
				return false;
			return true;
		}
	}
}
