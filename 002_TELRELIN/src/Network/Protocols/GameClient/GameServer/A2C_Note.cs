/*
 * Carries a note number and a list of string parameters, and converts them to and from a binary
 * buffer and a comma-separated text form. Load builds an instance through the inherited Unpack or
 * Parse. Binary and text both put the base class fields first, then uNoteID, then Params. Both
 * readers and both writers keep that order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2C_Note: ProtocolBase
	{		
		public const ProtocolID Opcode = ProtocolID.A2C_Note;
		public uint uNoteID;
		/// <summary>
		/// Has no initializer, unlike the arrays in the other messages, so it holds null until it
		/// is set, unpacked or parsed.
		/// </summary>
		public string[] Params;

		public A2C_Note()
		{
			ID = ProtocolID.A2C_Note;
		}
		
		public static A2C_Note Load(byte[] UnpackData)
		{
			A2C_Note protocol = new A2C_Note();
			protocol.Unpack(UnpackData);	
			return protocol;
		}
		
		public static A2C_Note Load(string p)
		{
			A2C_Note protocol = new A2C_Note();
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
			packer.Pack_uint32(uNoteID);
			packer.PackArray(Params);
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
			uNoteID = Unpacker.Get_uint32();
			Params = Unpacker.GetArray_string();
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty)
				p = "{" + p + "},";
			// The value is printed in hex with no prefix, so a uNoteID of 255 is written as "ff,".
			p = p + uNoteID.ToString("x") + ",";
			p = p + ArrayToString(Params) + ",";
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
			
			if(!ParseUInt(ref p, ref uNoteID))
				return false;
			if(!ParseArray(ref p, out Params))
				return false;
			return true;
		}
	}
}
