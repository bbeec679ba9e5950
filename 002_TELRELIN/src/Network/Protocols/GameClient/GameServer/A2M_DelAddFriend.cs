/*
 * Holds a user ID and a friend ID, and converts them to and from a binary buffer and a
 * comma-separated text line. Packing writes an optional 32-bit message ID, then the base members,
 * then pUserID and pFriendID. Unpacking reads them back in that order, so both member lists must
 * keep the same sequence.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class A2M_DelAddFriend : ProtocolBase
{
	public string pUserID = string.Empty;
	public string pFriendID = string.Empty;
	
	public A2M_DelAddFriend()
	{
		ID = ProtocolID.A2M_DelAddFriend;
	}

	public static A2M_DelAddFriend Load(byte[] UnpackData)
	{
		A2M_DelAddFriend protocol = new A2M_DelAddFriend();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static A2M_DelAddFriend Load(string p)
	{
		A2M_DelAddFriend protocol = new A2M_DelAddFriend();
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
		packer.Pack_string(pUserID);
		packer.Pack_string(pFriendID);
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
		pUserID = Unpacker.Get_string();
		pFriendID = Unpacker.Get_string();
	}
	
	public override string DefaultToString()
    {
		string p = base.DefaultToString();
		if (p != string.Empty)
		{
			p = "{" + p + "},";
		}
		// Example: with empty base text, pUserID "u1" and pFriendID "f9" give "u1,f9,".
		p += pUserID + ",";
	p += pFriendID + ",";
        return p;
    }
	
	public override bool DefaultParse(ref string p)
	{
		if (p == string.Empty)
		{
			return true;
		}
		if(p[0] == '{')
		{
			string substr = p.Substring(1);
			if (base.DefaultParse(ref substr))
			{
				// p skips past the first "}," only if base parsing succeeded and the marker
				// exists; otherwise the IDs are read from p unchanged.
				int sp_pos = substr.IndexOf("},");
				if(sp_pos >= 0)
				{
					p = substr.Substring(sp_pos + 2);
				}
			}
		}
		// Returns false at the first field that fails, leaving later fields untouched.
		if (!ParseString(ref p, ref pUserID)) return false;
		if (!ParseString(ref p, ref pFriendID)) return false;
		return true;
	}
}

}
