/*
 * Bundles an item record, three 32-bit limits and two nested messages, M2C_Resources and
 * M2C_UpdatePoint. PackMembers writes them after the base fields in declared order and embeds each
 * nested object with PackProtocolBase. UnpackMembers reads the same order and rebuilds the nested
 * parts with GetProtocolBase. In text, each nested object is printed through its own ToString and
 * wrapped in braces, and the limits appear in hex.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UseItem: ProtocolBase
	{		
		/// <summary>
		/// Has no initializer, unlike resources and Points, so it must be set before
		/// DefaultToString, which calls item.ToString() directly.
		/// </summary>
		public DB_ITEM_DATA item;
		public int nHeroLimit;
		public int nItemLimit;
		public int nFriendLimit;
		public M2C_Resources resources = new M2C_Resources();
		public M2C_UpdatePoint Points = new M2C_UpdatePoint();

		public M2C_UseItem()
		{
			ID = ProtocolID.M2C_UseItem;
		}
		
		public static M2C_UseItem Load(byte[] UnpackData)
		{
			M2C_UseItem protocol = new M2C_UseItem();
			protocol.Unpack(UnpackData);	
			return protocol;
		}
		
		public static M2C_UseItem Load(string p)
		{
			M2C_UseItem protocol = new M2C_UseItem();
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
			// The false flag here matches the false passed to GetProtocolBase in UnpackMembers.
			// Both sides must use the same value for each nested object, or the layouts drift
			// apart.
			packer.PackProtocolBase(item, false);
			packer.Pack_int32(nHeroLimit);
			packer.Pack_int32(nItemLimit);
			packer.Pack_int32(nFriendLimit);
			packer.PackProtocolBase(resources, false);
			packer.PackProtocolBase(Points, false);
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
			item = Unpacker.GetProtocolBase<DB_ITEM_DATA>(false);
			nHeroLimit = Unpacker.Get_int32();
			nItemLimit = Unpacker.Get_int32();
			nFriendLimit = Unpacker.Get_int32();
			resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
			Points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty)
				p = "{" + p + "},";
			p = p + "{" + item.ToString() + "},";
			// An nHeroLimit of 50 prints as "32,", not "50,".
			p = p + nHeroLimit.ToString("x") + ",";
			p = p + nItemLimit.ToString("x") + ",";
			p = p + nFriendLimit.ToString("x") + ",";
			p = p + "{" + resources.ToString() + "},";
			p = p + "{" + Points.ToString() + "},";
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
			
			// ParseProtocol assigns through out, so these calls reassign item, resources and
			// Points and replace the instances set by the initializers.
			if(!ParseProtocol<DB_ITEM_DATA>(ref p, out item))
				return false;
			if(!ParseInt(ref p, ref nHeroLimit))
				return false;
			if(!ParseInt(ref p, ref nItemLimit))
				return false;
			if(!ParseInt(ref p, ref nFriendLimit))
				return false;
			if(!ParseProtocol<M2C_Resources>(ref p, out resources))
				return false;
			if(!ParseProtocol<M2C_UpdatePoint>(ref p, out Points))
				return false;
			return true;
		}
	}
}
