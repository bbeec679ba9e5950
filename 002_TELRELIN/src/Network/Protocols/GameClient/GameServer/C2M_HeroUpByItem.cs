/*
 * Holds two 64-bit ids, HeroUid then ItemUid, and moves them between a binary buffer and a text
 * line. The binary layout is an optional 32-bit ID, then whatever the base class packs, then both
 * ids as int64 in declared order. UnpackMembers must read them in that same order or the two
 * values swap. The text form writes each id in hex followed by a comma, and wraps any non-empty
 * base text as "{...},".
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_HeroUpByItem: ProtocolBase
	{		
		public long HeroUid;
		public long ItemUid;

		public C2M_HeroUpByItem()
		{
			ID = ProtocolID.C2M_HeroUpByItem;
		}
		
		public static C2M_HeroUpByItem Load(byte[] UnpackData)
		{
			C2M_HeroUpByItem protocol = new C2M_HeroUpByItem();
			protocol.Unpack(UnpackData);	
			return protocol;
		}
		
		public static C2M_HeroUpByItem Load(string p)
		{
			C2M_HeroUpByItem protocol = new C2M_HeroUpByItem();
			protocol.Parse(p);
			return protocol;
		}
		
		/// <summary>
		/// The opcode leads the buffer as an unsigned 32-bit value only when packID is true, so
		/// DefaultUnpack must get the matching flag to stay aligned.
		/// </summary>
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
			packer.Pack_int64(HeroUid);
			packer.Pack_int64(ItemUid);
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
			HeroUid = Unpacker.Get_int64();
			ItemUid = Unpacker.Get_int64();
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty)
				p = "{" + p + "},";
			p = p + HeroUid.ToString("x") + ",";
			p = p + ItemUid.ToString("x") + ",";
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
			
			if(!ParseLong(ref p, ref HeroUid))
				return false;
			if(!ParseLong(ref p, ref ItemUid))
				return false;
			return true;
		}
	}
}
