/*
 * A message carrying one unsigned 32-bit exchange ID, with binary pack and unpack and a text form.
 * The binary layout is the optional 32-bit protocol ID, then the base members, then unExchangeXID.
 * The text form puts any base text in braces, followed by the ID in hex.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_ExchangeCommodity : ProtocolBase
	{
		public C2M_ExchangeCommodity()
		{
			ID = ProtocolID.C2M_ExchangeCommodity;
		}
		
		public static C2M_ExchangeCommodity Load(byte[] UnpackData)
		{
			C2M_ExchangeCommodity protocol = new C2M_ExchangeCommodity();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static C2M_ExchangeCommodity Load(string p)
		{
			C2M_ExchangeCommodity protocol = new C2M_ExchangeCommodity();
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
			packer.Pack_uint32(unExchangeXID);
		}

		/// <summary>
		/// A plain uint, so it is 0 on a fresh instance and can hold values up to 4294967295.
		/// </summary>
		public uint unExchangeXID;
		

		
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
			unExchangeXID = Unpacker.Get_uint32();
		}

	
		public override string DefaultToString()
		{
			string output = base.DefaultToString();
			if(output != string.Empty)
			{
				output = "{" + output + "},";
			}
			// Hex output, so 4096 gives "1000,".
			output += unExchangeXID.ToString("x")+",";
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
			// The result of ParseUInt decides the result of the whole parse. An empty p never
			// reaches this line, because it returned true above and left the field at its prior
			// value.
			if(!ParseUInt(ref p, ref unExchangeXID))
				return false;
			return true;
		}
	}
}
