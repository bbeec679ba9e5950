/*
 * A message wrapping one nested DB_PVP_DATA record. The record is packed and unpacked inline
 * through PackProtocolBase and GetProtocolBase, with the same false flag on both sides. In text it
 * appears wrapped in its own braces, after any braced base text.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_ClosePVPRoom : ProtocolBase
	{
		public M2C_ClosePVPRoom()
		{
			ID = ProtocolID.M2C_ClosePVPRoom;
		}
		
		public static M2C_ClosePVPRoom Load(byte[] UnpackData)
		{
			M2C_ClosePVPRoom protocol = new M2C_ClosePVPRoom();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static M2C_ClosePVPRoom Load(string p)
		{
			M2C_ClosePVPRoom protocol = new M2C_ClosePVPRoom();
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
			packer.PackProtocolBase(PlayerPVP, false);
		}

		/// <summary>
		/// Created up front, so DefaultToString can call PlayerPVP.ToString() on a fresh instance.
		/// UnpackMembers and DefaultParse replace this object rather than filling it in.
		/// </summary>
		public DB_PVP_DATA PlayerPVP = new DB_PVP_DATA();

		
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
			// Uses the same false flag as PackMembers, so both sides agree on the nested record's
			// layout.
			PlayerPVP = Unpacker.GetProtocolBase<DB_PVP_DATA>(false);
		}

	
		public override string DefaultToString()
		{
			string output = base.DefaultToString();
			if(output != string.Empty)
			{
				output = "{" + output + "},";
			}
			// For example, a record whose text is "a,b," gives "{a,b,},".
			output += "{"+PlayerPVP.ToString()+"},";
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
			if(!ParseProtocol<DB_PVP_DATA>(ref p, out PlayerPVP))
				return false;
			return true;
		}
	}
}
