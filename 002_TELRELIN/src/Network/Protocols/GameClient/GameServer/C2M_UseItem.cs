/*
 * Carries a single 64-bit item id to and from a binary buffer and a comma-terminated hex string.
 * The id is placed after whatever the base class packs or prints.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_UseItem: ProtocolBase
	{		
		public long item;

		public C2M_UseItem()
		{
			ID = ProtocolID.C2M_UseItem;
		}
		
		public static C2M_UseItem Load(byte[] UnpackData)
		{
			C2M_UseItem protocol = new C2M_UseItem();
			protocol.Unpack(UnpackData);	
			return protocol;
		}
		
		public static C2M_UseItem Load(string p)
		{
			C2M_UseItem protocol = new C2M_UseItem();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// The opcode is written as an unsigned 32-bit value only when packID is set. Without
			// it, the buffer holds just the base fields and the item.
			if(packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(item);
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
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			// Non-empty base text is bracketed so DefaultParse can spot it by the leading '{' and
			// skip past the closing "},".
			if(p != string.Empty)
				p = "{" + p + "},";
			p = p + item.ToString("x") + ",";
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
			
			if(!ParseLong(ref p, ref item))
				return false;
			return true;
		}
	}
}
