/*
 * A message carrying one unsigned 32-bit exchange ID. The binary data is the optional 32-bit
 * protocol ID, then the base members, then unExchangeXID. The text is any braced base text
 * followed by the ID in hex, which DefaultParse reads back in the same order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_ExchangeCommodity : ProtocolBase
	{
		public M2C_ExchangeCommodity()
		{
			ID = ProtocolID.M2C_ExchangeCommodity;
		}
		
		public static M2C_ExchangeCommodity Load(byte[] UnpackData)
		{
			M2C_ExchangeCommodity protocol = new M2C_ExchangeCommodity();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static M2C_ExchangeCommodity Load(string p)
		{
			M2C_ExchangeCommodity protocol = new M2C_ExchangeCommodity();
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
			
			// Each call uses a new packer and replaces Data with its buffer, so nothing is
			// appended to earlier output.
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(unExchangeXID);
		}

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
			// Read as exactly one uint after the base members, matching Pack_uint32 above.
			unExchangeXID = Unpacker.Get_uint32();
		}

	
		public override string DefaultToString()
		{
			string output = base.DefaultToString();
			if(output != string.Empty)
			{
				output = "{" + output + "},";
			}
			// 255 gives "ff,".
			output += unExchangeXID.ToString("x")+",";
			return output;
		}
		
		
		public override bool DefaultParse(ref string p)
		{
			// An empty string is accepted as-is and leaves unExchangeXID at its previous value.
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
			if(!ParseUInt(ref p, ref unExchangeXID))
				return false;
			return true;
		}
	}
}
