/*
 * A message carrying a list of DB_IAB_DATA records. The array is packed with PackArray and read
 * back with GetArray_ProtocolBase<DB_IAB_DATA>. In text it is rendered by ArrayToString and parsed
 * by ParseArray<DB_IAB_DATA>, each time after the base members.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_IabDatas : ProtocolBase
	{
		public M2C_IabDatas()
		{
			ID = ProtocolID.M2C_IabDatas;
		}
		
		public static M2C_IabDatas Load(byte[] UnpackData)
		{
			M2C_IabDatas protocol = new M2C_IabDatas();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static M2C_IabDatas Load(string p)
		{
			M2C_IabDatas protocol = new M2C_IabDatas();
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
			packer.PackArray(iabDatas);
		}

		/// <summary>
		/// Starts as an empty array, so a fresh message holds zero records rather than null.
		/// </summary>
		public DB_IAB_DATA[] iabDatas = new DB_IAB_DATA[0];
		

		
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
			// Replaces the whole array with what was read, with no merging into the previous
			// array.
			iabDatas = Unpacker.GetArray_ProtocolBase<DB_IAB_DATA>();
		}

	
		public override string DefaultToString()
		{
			string output = base.DefaultToString();
			if(output != string.Empty)
			{
				output = "{" + output + "},";
			}
			output += ArrayToString(iabDatas)+",";
			return output;
		}
		
		
		public override bool DefaultParse(ref string p)
		{
			// Empty text succeeds without touching iabDatas.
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
			// ParseArray writes through out, so iabDatas is assigned even before the return value
			// is checked.
			if(!ParseArray<DB_IAB_DATA>(ref p, out iabDatas))
				return false;
			return true;
		}
	}
}
