/*
 * A message carrying arrays of hero and equipment records. Pack, unpack, text output and parse all
 * handle aDBHeros before aDBEquips, after the base members, so the two arrays must keep that order
 * in every method. No identifier comes before the arrays.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_LookPVPRankHero : ProtocolBase
	{
		public M2C_LookPVPRankHero()
		{
			ID = ProtocolID.M2C_LookPVPRankHero;
		}
		
		public static M2C_LookPVPRankHero Load(byte[] UnpackData)
		{
			M2C_LookPVPRankHero protocol = new M2C_LookPVPRankHero();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static M2C_LookPVPRankHero Load(string p)
		{
			M2C_LookPVPRankHero protocol = new M2C_LookPVPRankHero();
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
			packer.PackArray(aDBHeros);
			packer.PackArray(aDBEquips);
		}

		public DB_HERO_DATA[] aDBHeros = new DB_HERO_DATA[0];
		/// <summary>
		/// Both arrays start empty rather than null, so an unfilled message holds zero heroes and
		/// zero equipment.
		/// </summary>
		public DB_EQUIP_DATA[] aDBEquips = new DB_EQUIP_DATA[0];
		

		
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
			aDBHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			// Must follow the hero array, because the equipment records come after it in the
			// buffer.
			aDBEquips = Unpacker.GetArray_ProtocolBase<DB_EQUIP_DATA>();
		}

	
		public override string DefaultToString()
		{
			string output = base.DefaultToString();
			if(output != string.Empty)
			{
				output = "{" + output + "},";
			}
			output += ArrayToString(aDBHeros)+",";
			// Each array's text is followed by a comma, the same separator used between scalar
			// fields in the other messages.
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
					int index = work_p.IndexOf("},");
					if(index >= 0)
					{
						p = work_p.Substring(index + 2);
					}
				}
			}
			if(!ParseArray<DB_HERO_DATA>(ref p, out aDBHeros))
				return false;
			// Runs only if the hero array parsed, and aDBHeros is assigned through out either way.
			if(!ParseArray<DB_EQUIP_DATA>(ref p, out aDBEquips))
				return false;
			return true;
		}
	}
}
