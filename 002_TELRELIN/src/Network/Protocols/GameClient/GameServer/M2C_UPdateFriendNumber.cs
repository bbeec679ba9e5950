/*
 * Holds one signed 64-bit friend number and converts it between a binary buffer and a
 * comma-separated text line. The buffer is an optional 32-bit ID, the base members, then the
 * number. The text is optional braced base text, then the number in hex. It has the same fields
 * and methods as C2M_UpdateFriendNumber but is built with its own ProtocolID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class M2C_UPdateFriendNumber : ProtocolBase
{
	public System.Int64 lFriendNumber = 0;
	
	public M2C_UPdateFriendNumber()
	{
		ID = ProtocolID.M2C_UPdateFriendNumber;
	}

	public static M2C_UPdateFriendNumber Load(byte[] UnpackData)
	{
		M2C_UPdateFriendNumber protocol = new M2C_UPdateFriendNumber();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static M2C_UPdateFriendNumber Load(string p)
	{
		M2C_UPdateFriendNumber protocol = new M2C_UPdateFriendNumber();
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
		// Stores the offset just past lFriendNumber.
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
		// Example: 4660 prints as "1234,"; negative numbers print in two's-complement hex.
		p += lFriendNumber.ToString("x") + ",";
        return p;
    }
	
	public override bool DefaultParse(ref string p)
	{
		// Empty text is a success that leaves lFriendNumber unchanged.
		if (p == string.Empty)
		{
			return true;
		}
		if(p[0] == '{')
		{
			string substr = p.Substring(1);
			if (base.DefaultParse(ref substr))
			{
				// The first "}," left after base parsing ends the nested base block.
				int sp_pos = substr.IndexOf("},");
				if(sp_pos >= 0)
				{
					p = substr.Substring(sp_pos + 2);
				}
			}
		}
		if (!ParseLong(ref p, ref lFriendNumber)) return false;
		return true;
	}
}

}
