/*
 * A record of a 64-bit ID, a product string and a creation time, packed and parsed like the
 * messages around it and used as the element type of M2C_IabDatas. The binary and text forms both
 * follow the order lAid, pProduct, lCreateTime after the base members. A change to one of the four
 * conversion methods must be mirrored in the other three.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_IAB_DATA : ProtocolBase
	{
		public DB_IAB_DATA()
		{
			ID = ProtocolID.DB_IAB_DATA;
		}
		
		public static DB_IAB_DATA Load(byte[] UnpackData)
		{
			DB_IAB_DATA protocol = new DB_IAB_DATA();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static DB_IAB_DATA Load(string p)
		{
			DB_IAB_DATA protocol = new DB_IAB_DATA();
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
			packer.Pack_int64(lAid);
			packer.Pack_string(pProduct);
			packer.Pack_datetime(lCreateTime);
		}

		public long lAid;
		public string pProduct = string.Empty;
		/// <summary>
		/// Defaults to DateTime.MinValue, so an instance that was never unpacked or parsed carries
		/// the earliest possible date.
		/// </summary>
		public System.DateTime lCreateTime = System.DateTime.MinValue;
		

		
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
			lAid = Unpacker.Get_int64();
			pProduct = Unpacker.Get_string();
			lCreateTime = Unpacker.Get_datetime();
		}

	
		public override string DefaultToString()
		{
			string output = base.DefaultToString();
			if(output != string.Empty)
			{
				output = "{" + output + "},";
			}
			output += lAid.ToString("x")+",";
			output += pProduct+",";
			// Seconds are the finest unit written, so any fraction of a second is dropped from the
			// text form.
			output += lCreateTime.ToString("yyyy/MM/dd HH:mm:ss")+",";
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
			if(!ParseLong(ref p, ref lAid))
				return false;
			if(!ParseString(ref p, ref pProduct))
				return false;
			// Runs last, so a failure in lAid or pProduct returns before the time is touched.
			if(!ParseTime(ref p, ref lCreateTime))
				return false;
			return true;
		}
	}
}
