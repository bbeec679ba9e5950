/*
 * Moves a user ID and a friend ID through the same binary and text round trips as the other friend
 * messages in this namespace. The bytes run: optional 32-bit ID, base members, pUserID, pFriendID.
 * The text runs: optional "{base}," then each ID followed by a comma.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class M2A_DelAddFriend : ProtocolBase
{
	public string pUserID = string.Empty;
	public string pFriendID = string.Empty;
	
	public M2A_DelAddFriend()
	{
		ID = ProtocolID.M2A_DelAddFriend;
	}

	public static M2A_DelAddFriend Load(byte[] UnpackData)
	{
		M2A_DelAddFriend protocol = new M2A_DelAddFriend();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static M2A_DelAddFriend Load(string p)
	{
		M2A_DelAddFriend protocol = new M2A_DelAddFriend();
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
		// Base members are written before this class's fields, matching the order UnpackMembers
		// reads them.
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
		p += pUserID + ",";
	// Example: pUserID "10" and pFriendID "20" with no base text give "10,20,".
	p += pFriendID + ",";
        return p;
    }
	
	public override bool DefaultParse(ref string p)
	{
		// An empty string returns true, and both IDs keep their current values.
		if (p == string.Empty)
		{
			return true;
		}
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
		// pFriendID is parsed only if pUserID succeeded.
		if (!ParseString(ref p, ref pUserID)) return false;
		if (!ParseString(ref p, ref pFriendID)) return false;
		return true;
	}
}

}
