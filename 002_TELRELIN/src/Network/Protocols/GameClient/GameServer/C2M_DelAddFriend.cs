/*
 * Pairs a user ID with a friend ID in a message that can be packed to bytes, unpacked from bytes,
 * printed as text or parsed from text. The binary layout is an optional 32-bit ID, the base
 * members, then the two strings, and DefaultUnpack reads exactly that sequence.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class C2M_DelAddFriend : ProtocolBase
{
	public string pUserID = string.Empty;
	public string pFriendID = string.Empty;
	
	public C2M_DelAddFriend()
	{
		ID = ProtocolID.C2M_DelAddFriend;
	}

	public static C2M_DelAddFriend Load(byte[] UnpackData)
	{
		C2M_DelAddFriend protocol = new C2M_DelAddFriend();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static C2M_DelAddFriend Load(string p)
	{
		C2M_DelAddFriend protocol = new C2M_DelAddFriend();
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
		// Stores the reader's position after the last member, which marks where this message's
		// bytes end.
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
		p += pUserID + ",";
	p += pFriendID + ",";
        return p;
    }
	
	public override bool DefaultParse(ref string p)
	{
		// Empty text succeeds without changing either ID.
		if (p == string.Empty)
		{
			return true;
		}
		if(p[0] == '{')
		{
			string substr = p.Substring(1);
			if (base.DefaultParse(ref substr))
			{
				// The search runs on substr after base.DefaultParse has had the chance to advance
				// it through its ref parameter.
				int sp_pos = substr.IndexOf("},");
				if(sp_pos >= 0)
				{
					p = substr.Substring(sp_pos + 2);
				}
			}
		}
		if (!ParseString(ref p, ref pUserID)) return false;
		if (!ParseString(ref p, ref pFriendID)) return false;
		return true;
	}
}

}
