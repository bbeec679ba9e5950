/*
 * Carries a list of hero ids and a money amount, and serializes them to binary and to text. Both
 * forms put heros first and Money second, the reverse of the field declarations. PackMembers,
 * UnpackMembers, DefaultToString and DefaultParse all follow that order, so any change must be
 * made in all four.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_SellHeros: ProtocolBase
	{		
		public long Money;
		/// <summary>
		/// Starts empty rather than null, and unpacking or parsing replaces the whole array.
		/// </summary>
		public long[] heros = new long[0];

		public M2C_SellHeros()
		{
			ID = ProtocolID.M2C_SellHeros;
		}
		
		public static M2C_SellHeros Load(byte[] UnpackData)
		{
			M2C_SellHeros protocol = new M2C_SellHeros();
			protocol.Unpack(UnpackData);	
			return protocol;
		}
		
		public static M2C_SellHeros Load(string p)
		{
			M2C_SellHeros protocol = new M2C_SellHeros();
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
			packer.PackArray(heros);
			packer.Pack_int64(Money);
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
			heros = Unpacker.GetArray_int64();
			Money = Unpacker.Get_int64();
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty)
				p = "{" + p + "},";
			p = p + ArrayToString(heros) + ",";
			// Money 1000 is appended as "3e8,".
			p = p + Money.ToString("x") + ",";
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
			
			// The array must be parsed before Money because the text puts it first.
			if(!ParseArray(ref p, out heros))
				return false;
			if(!ParseLong(ref p, ref Money))
				return false;
			return true;
		}
	}
}
