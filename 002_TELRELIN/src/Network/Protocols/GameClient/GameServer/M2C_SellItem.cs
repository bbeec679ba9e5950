/*
 * Carries an item id, a count and a money amount, packed after the base fields as int64, int32 and
 * int64 in that order. UnpackMembers reads the same three widths in the same order, so changing a
 * width or the order on one side shifts every later value. The text form prints all three in hex
 * with trailing commas. DefaultParse reads them back with ParseLong, ParseInt and ParseLong.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_SellItem: ProtocolBase
	{		
		public long item;
		public int num;
		public long money;

		public M2C_SellItem()
		{
			ID = ProtocolID.M2C_SellItem;
		}
		
		public static M2C_SellItem Load(byte[] UnpackData)
		{
			M2C_SellItem protocol = new M2C_SellItem();
			protocol.Unpack(UnpackData);	
			return protocol;
		}
		
		public static M2C_SellItem Load(string p)
		{
			M2C_SellItem protocol = new M2C_SellItem();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if(packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(item);
			packer.Pack_int32(num);
			packer.Pack_int64(money);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			item = Unpacker.Get_int64();
			num = Unpacker.Get_int32();
			money = Unpacker.Get_int64();
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty)
				p = "{" + p + "},";
			p = p + item.ToString("x") + ",";
			p = p + num.ToString("x") + ",";
			// With empty base text, item 5, num 2 and money 300 give "5,2,12c,".
			p = p + money.ToString("x") + ",";
			return p;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
				return true;
			
			if(p[0] == '{')
			{
				string v = p.Substring(1);
				// If the base parse fails, p is left unchanged and the item is read from text that
				// still starts at '{'.
				if(base.DefaultParse(ref v))
				{
					int index = v.IndexOf("},");
					if(index >= 0)
						p = v.Substring(index + 2);
				}
			}
			
			if(!ParseLong(ref p, ref item))
				return false;
			if(!ParseInt(ref p, ref num))
				return false;
			if(!ParseLong(ref p, ref money))
				return false;
			return true;
		}
	}
}
