/*
 * Carries one signed 64-bit friend number in a message that packs to bytes as an optional 32-bit
 * ID, the base members, then the value. It formats to text as hex followed by a comma, and has
 * matching unpack and parse paths.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class C2M_UpdateFriendNumber : ProtocolBase
{
	public System.Int64 lFriendNumber = 0;
	
	public C2M_UpdateFriendNumber()
	{
		ID = ProtocolID.C2M_UpdateFriendNumber;
	}

	public static C2M_UpdateFriendNumber Load(byte[] UnpackData)
	{
		C2M_UpdateFriendNumber protocol = new C2M_UpdateFriendNumber();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static C2M_UpdateFriendNumber Load(string p)
	{
		C2M_UpdateFriendNumber protocol = new C2M_UpdateFriendNumber();
		protocol.Parse(p);
		return protocol;
	}
	
	public override void DefaultPack(bool packID)
	{
		BinaryPacker packer = new BinaryPacker();
		if (packID)
		{
			packer.PackU32((uint)ID);
		}
		PackMembers(ref packer);
		Data = packer.GetBuffer();
	}

	public override void PackMembers(ref BinaryPacker packer)
	{
		base.PackMembers(ref packer);
		packer.Pack_int64(lFriendNumber);
	}
	
	public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
	{
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
		{
			ID = (ProtocolID)Unpacker.GetU32();
		}
		UnpackMembers(ref Unpacker);
		UnpackedIndex = Unpacker.Index;
	}
	
	public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	{
		base.UnpackMembers(ref Unpacker);
		lFriendNumber = Unpacker.Get_int64();
	}
	
	public override string DefaultToString()
    {
		string p = base.DefaultToString();
		if (p != string.Empty)
		{
			p = "{" + p + "},";
		}
		// Hex formatting of a signed value: 255 gives "ff", while -1 gives "ffffffffffffffff"
		// because negatives print in two's complement.
		p += lFriendNumber.ToString("x") + ",";
        return p;
    }
	
	public override bool DefaultParse(ref string p)
	{
		if (p == string.Empty)
		{
			return true;
		}
		// When base text is present, p only moves past it if base parsing succeeds and a "},"
		// follows; otherwise ParseLong sees the original text.
		if(p[0] == '{')
		{
			string substr = p.Substring(1);
			if (base.DefaultParse(ref substr))
			{
				int sp_pos = substr.IndexOf("},");
				if(sp_pos >= 0)
				{
					p = substr.Substring(sp_pos + 2);
				}
			}
		}
		// Any failure from ParseLong is passed back as false.
		if (!ParseLong(ref p, ref lFriendNumber)) return false;
		return true;
	}
}

}
