/*
 * Carries a login ID together with arrays of hero and equipment records as one message, and
 * converts it between a binary buffer and a comma-separated text form. Pack and unpack both handle
 * base members first, then LoginID, aDBHeros and aDBEquips in that order. Text output and parsing
 * follow the same order. Any new field must be added at the same position in all four methods.
 */
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_LookPVPRankHero : ProtocolBase
	{
		public A2M_LookPVPRankHero()
		{
			ID = ProtocolID.A2M_LookPVPRankHero;
		}
		
		public static A2M_LookPVPRankHero Load(byte[] UnpackData)
		{
			A2M_LookPVPRankHero protocol = new A2M_LookPVPRankHero();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static A2M_LookPVPRankHero Load(string p)
		{
			A2M_LookPVPRankHero protocol = new A2M_LookPVPRankHero();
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
			
			// The finished buffer is stored in Data. When packID is true, it starts with the
			// 32-bit protocol ID ahead of the members.
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(LoginID);
			packer.PackArray(aDBHeros);
			packer.PackArray(aDBEquips);
		}

		public long LoginID;
		public DB_HERO_DATA[] aDBHeros = new DB_HERO_DATA[0];
		public DB_EQUIP_DATA[] aDBEquips = new DB_EQUIP_DATA[0];
		

		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			
			if(unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			
			// UnpackedIndex keeps the reader position after the last field, so a caller can see
			// where reading stopped.
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			LoginID = Unpacker.Get_int64();
			aDBHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			aDBEquips = Unpacker.GetArray_ProtocolBase<DB_EQUIP_DATA>();
		}

	
		public override string DefaultToString()
		{
			string output = base.DefaultToString();
			if(output != string.Empty)
			{
				output = "{" + output + "},";
			}
			// The ID is written in hex, so 255 becomes "ff,".
			output += LoginID.ToString("x")+",";
			output += ArrayToString(aDBHeros)+",";
			output += ArrayToString(aDBEquips)+",";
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
					// If base parsing fails or no "}," follows, p keeps its leading brace and the
					// member parsing below starts from it.
					int index = work_p.IndexOf("},");
					if(index >= 0)
					{
						p = work_p.Substring(index + 2);
					}
				}
			}
			if(!ParseLong(ref p, ref LoginID))
				return false;
			if(!ParseArray<DB_HERO_DATA>(ref p, out aDBHeros))
				return false;
			if(!ParseArray<DB_EQUIP_DATA>(ref p, out aDBEquips))
				return false;
			return true;
		}
	}
}
