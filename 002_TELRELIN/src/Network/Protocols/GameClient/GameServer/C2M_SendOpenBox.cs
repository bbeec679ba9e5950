/*
 * Wraps one 64-bit item uid and converts it between a binary buffer and hex text. DefaultPack can
 * write the 32-bit opcode first, then writes the base fields and the uid, and keeps the result in
 * Data. DefaultUnpack reverses this and stores the unpacker's final Index in UnpackedIndex.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_SendOpenBox: ProtocolBase
	{		
		public long item_uid;

		public C2M_SendOpenBox()
		{
			ID = ProtocolID.C2M_SendOpenBox;
		}
		
		public static C2M_SendOpenBox Load(byte[] UnpackData)
		{
			C2M_SendOpenBox protocol = new C2M_SendOpenBox();
			protocol.Unpack(UnpackData);	
			return protocol;
		}
		
		public static C2M_SendOpenBox Load(string p)
		{
			C2M_SendOpenBox protocol = new C2M_SendOpenBox();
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
			packer.Pack_int64(item_uid);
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
			item_uid = Unpacker.Get_int64();
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty)
				p = "{" + p + "},";
			// An item_uid of 4096 is written as "1000,", with no "0x" prefix.
			p = p + item_uid.ToString("x") + ",";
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
			
			// A false result from ParseLong is passed straight back, and no fallback value is
			// assigned here.
			if(!ParseLong(ref p, ref item_uid))
				return false;
			return true;
		}
	}
}
