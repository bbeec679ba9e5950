/*
 * Carries three record arrays, items, Heros and equips, typed DB_ITEM_DATA, DB_HERO_DATA and
 * DB_EQUIP_DATA. PackMembers writes them after the base fields in that order. UnpackMembers reads
 * them back with GetArray_ProtocolBase, using the same type at each position. The text form prints
 * each array with ArrayToString and a comma, and the typed ParseArray overloads read them back.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UseFragmentItem: ProtocolBase
	{		
		/// <summary>
		/// Initialized to empty arrays, so a new instance holds empty lists, not null, for any
		/// array left unassigned.
		/// </summary>
		public DB_ITEM_DATA[] items = new DB_ITEM_DATA[0];
		public DB_HERO_DATA[] Heros = new DB_HERO_DATA[0];
		public DB_EQUIP_DATA[] equips = new DB_EQUIP_DATA[0];

		public M2C_UseFragmentItem()
		{
			ID = ProtocolID.M2C_UseFragmentItem;
		}
		
		public static M2C_UseFragmentItem Load(byte[] UnpackData)
		{
			M2C_UseFragmentItem protocol = new M2C_UseFragmentItem();
			protocol.Unpack(UnpackData);	
			return protocol;
		}
		
		public static M2C_UseFragmentItem Load(string p)
		{
			M2C_UseFragmentItem protocol = new M2C_UseFragmentItem();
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
			packer.PackArray(items);
			packer.PackArray(Heros);
			packer.PackArray(equips);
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
			items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			Heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			equips = Unpacker.GetArray_ProtocolBase<DB_EQUIP_DATA>();
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty)
				p = "{" + p + "},";
			p = p + ArrayToString(items) + ",";
			p = p + ArrayToString(Heros) + ",";
			p = p + ArrayToString(equips) + ",";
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
					// v has already been advanced by the base parse, so the search for "}," starts
					// past the text the base consumed.
					if(index >= 0)
						p = v.Substring(index + 2);
				}
			}
			
			// The generic argument picks the record type built for each array and must match the
			// type packed at that position.
			if(!ParseArray<DB_ITEM_DATA>(ref p, out items))
				return false;
			if(!ParseArray<DB_HERO_DATA>(ref p, out Heros))
				return false;
			if(!ParseArray<DB_EQUIP_DATA>(ref p, out equips))
				return false;
			return true;
		}
	}
}
