/*
 * Carries an array of 64-bit hero ids between binary and text forms. PackMembers appends the array
 * after the base fields, and UnpackMembers reads it back from the same position. The text side
 * writes it with ArrayToString and reads it with ParseArray, with a comma after it.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_SellHeros: ProtocolBase
	{		
		/// <summary>
		/// Starts as an empty array, so a fresh instance holds an empty list rather than null.
		/// </summary>
		public long[] heros = new long[0];

		public C2M_SellHeros()
		{
			ID = ProtocolID.C2M_SellHeros;
		}
		
		public static C2M_SellHeros Load(byte[] UnpackData)
		{
			C2M_SellHeros protocol = new C2M_SellHeros();
			protocol.Unpack(UnpackData);	
			return protocol;
		}
		
		public static C2M_SellHeros Load(string p)
		{
			C2M_SellHeros protocol = new C2M_SellHeros();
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
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty)
				p = "{" + p + "},";
			p = p + ArrayToString(heros) + ",";
			return p;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
				return true;
			
			// A leading '{' marks base-class text. base.DefaultParse works on the copy v, and p
			// resumes after the first "}," left in v. If the base parse fails, p keeps its '{' and
			// ParseArray starts there.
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
			
			if(!ParseArray(ref p, out heros))
				return false;
			return true;
		}
	}
}
