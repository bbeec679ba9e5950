/*
 * Carries arrays of DB_ITEM_DATA, DB_HERO_DATA and DB_EQUIP_DATA records plus a 32-bit money
 * value. The three arrays are packed first in that order, and money comes last. UnpackMembers
 * rebuilds each array through GetArray_ProtocolBase with the matching record type, so the element
 * type at each position must agree on both sides. The text form prints each array with
 * ArrayToString and then money in hex. DefaultParse reads them back with typed ParseArray calls in
 * the same order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_SendOpenBox: ProtocolBase
	{		
		public int money;
		/// <summary>
		/// All three arrays start empty, so an instance built only to be packed sends three empty
		/// lists unless they are filled.
		/// </summary>
		public DB_ITEM_DATA[] items = new DB_ITEM_DATA[0];
		public DB_HERO_DATA[] heros = new DB_HERO_DATA[0];
		public DB_EQUIP_DATA[] equips = new DB_EQUIP_DATA[0];

		public M2C_SendOpenBox()
		{
			ID = ProtocolID.M2C_SendOpenBox;
		}
		
		public static M2C_SendOpenBox Load(byte[] UnpackData)
		{
			M2C_SendOpenBox protocol = new M2C_SendOpenBox();
			protocol.Unpack(UnpackData);	
			return protocol;
		}
		
		public static M2C_SendOpenBox Load(string p)
		{
			M2C_SendOpenBox protocol = new M2C_SendOpenBox();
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
			packer.PackArray(heros);
			packer.PackArray(equips);
			// money is the only scalar and comes after the arrays, so a reader must get past all
			// three arrays before it reaches it.
			packer.Pack_int32(money);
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
			heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			equips = Unpacker.GetArray_ProtocolBase<DB_EQUIP_DATA>();
			money = Unpacker.Get_int32();
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty)
				p = "{" + p + "},";
			p = p + ArrayToString(items) + ",";
			p = p + ArrayToString(heros) + ",";
			p = p + ArrayToString(equips) + ",";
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
				if(base.DefaultParse(ref v))
				{
					int index = v.IndexOf("},");
					if(index >= 0)
						p = v.Substring(index + 2);
				}
			}
			
			if(!ParseArray<DB_ITEM_DATA>(ref p, out items))
				return false;
			if(!ParseArray<DB_HERO_DATA>(ref p, out heros))
				return false;
			if(!ParseArray<DB_EQUIP_DATA>(ref p, out equips))
				return false;
			if(!ParseInt(ref p, ref money))
				return false;
			return true;
		}
	}
}
