/*
 * Holds an item id (int64) and a count (int32) and serializes them in that order after the base
 * fields, both to binary and to hex text. DefaultParse reads them back with ParseLong and then
 * ParseInt, and returns false at the first value that fails.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_SellItem: ProtocolBase
	{		
		public long item;
		public int sellNum;

		public C2M_SellItem()
		{
			ID = ProtocolID.C2M_SellItem;
		}
		
		public static C2M_SellItem Load(byte[] UnpackData)
		{
			C2M_SellItem protocol = new C2M_SellItem();
			protocol.Unpack(UnpackData);	
			return protocol;
		}
		
		public static C2M_SellItem Load(string p)
		{
			C2M_SellItem protocol = new C2M_SellItem();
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
			packer.Pack_int32(sellNum);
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
			sellNum = Unpacker.Get_int32();
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty)
				p = "{" + p + "},";
			// With empty base text, item 26 and sellNum 3 give "1a,3,". A negative count such as
			// -1 prints as its two's-complement form "ffffffff".
			p = p + item.ToString("x") + ",";
			p = p + sellNum.ToString("x") + ",";
			return p;
		}
		
		public override bool DefaultParse(ref string p)
		{
			// Empty input returns true without touching any field.
			if(p == string.Empty)
				return true;
			
			if(p[0] == '{')
			{
				string v = p.Substring(1);
				if(base.DefaultParse(ref v))
				{
					int index = v.IndexOf("},");
					// The search runs on v after the base parse has advanced it, so it skips
					// whatever the base parse already consumed.
					if(index >= 0)
						p = v.Substring(index + 2);
				}
			}
			
			if(!ParseLong(ref p, ref item))
				return false;
			if(!ParseInt(ref p, ref sellNum))
				return false;
			return true;
		}
	}
}
