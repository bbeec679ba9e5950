/*
 * Sends an item id together with a count. Both are serialized after the base fields, item first
 * and ChangeCount second, to binary and to hex text, and parsing reads them back in the same
 * order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_UseFragmentItem: ProtocolBase
	{		
		public long item;
		/// <summary>
		/// Defaults to 1, so a new instance starts with a count of one. UnpackMembers and a
		/// successful parse overwrite it, while an empty parse string leaves the 1 in place.
		/// </summary>
		public int ChangeCount = 1;

		public C2M_UseFragmentItem()
		{
			ID = ProtocolID.C2M_UseFragmentItem;
		}
		
		public static C2M_UseFragmentItem Load(byte[] UnpackData)
		{
			C2M_UseFragmentItem protocol = new C2M_UseFragmentItem();
			protocol.Unpack(UnpackData);	
			return protocol;
		}
		
		public static C2M_UseFragmentItem Load(string p)
		{
			C2M_UseFragmentItem protocol = new C2M_UseFragmentItem();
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
			packer.Pack_int32(ChangeCount);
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
			ChangeCount = Unpacker.Get_int32();
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty)
				p = "{" + p + "},";
			p = p + item.ToString("x") + ",";
			// A ChangeCount of 10 appears as "a,", so the text shows counts in hex, not decimal.
			p = p + ChangeCount.ToString("x") + ",";
			return p;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
				return true;
			
			if(p[0] == '{')
			{
				string v = p.Substring(1);
				if(base.DefaultParse(ref v))
				{
					int index = v.IndexOf("},");
					if(index >= 0)
						p = v.Substring(index + 2);
				}
			}
			
			// ChangeCount is tried only after item parses, so a failure here leaves ChangeCount at
			// its earlier value.
			if(!ParseLong(ref p, ref item))
				return false;
			if(!ParseInt(ref p, ref ChangeCount))
				return false;
			return true;
		}
	}
}
