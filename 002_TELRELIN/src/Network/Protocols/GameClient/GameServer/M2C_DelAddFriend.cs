/*
 * Carries one friend ID in a message that converts to and from a binary buffer and a
 * comma-separated text line. The bytes hold an optional 32-bit ID, the base members and the
 * string. The text holds optional braced base text, then the ID and a comma.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class M2C_DelAddFriend : ProtocolBase
{
	public string pFriendID = string.Empty;
	
	public M2C_DelAddFriend()
	{
		ID = ProtocolID.M2C_DelAddFriend;
	}

	public static M2C_DelAddFriend Load(byte[] UnpackData)
	{
		M2C_DelAddFriend protocol = new M2C_DelAddFriend();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static M2C_DelAddFriend Load(string p)
	{
		M2C_DelAddFriend protocol = new M2C_DelAddFriend();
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
		// Saves the reader's offset after pFriendID, where the message's bytes end.
		UnpackedIndex = Unpacker.Index;
	}
	
	public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	{
		base.UnpackMembers(ref Unpacker);
		pFriendID = Unpacker.Get_string();
	}
	
	public override string DefaultToString()
    {
		string p = base.DefaultToString();
		if (p != string.Empty)
		{
			p = "{" + p + "},";
		}
		// Example: pFriendID "abc" with base text "x" yields "{x},abc,".
		p += pFriendID + ",";
        return p;
    }
	
	public override bool DefaultParse(ref string p)
	{
		// Empty input succeeds and keeps pFriendID unchanged.
		if (p == string.Empty)
		{
			return true;
		}
		if(p[0] == '{')
		{
			string substr = p.Substring(1);
			if (base.DefaultParse(ref substr))
			{
				// Looks for the closing "}," in what remains of substr after base parsing, then
				// resumes p just after it.
				int sp_pos = substr.IndexOf("},");
				if(sp_pos >= 0)
				{
					p = substr.Substring(sp_pos + 2);
				}
			}
		}
		if (!ParseString(ref p, ref pFriendID)) return false;
		return true;
	}
}

}
