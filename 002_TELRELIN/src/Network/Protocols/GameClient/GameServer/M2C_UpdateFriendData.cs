/*
 * Bundles three arrays of nested protocol records into one message: FriendDataS of
 * M2C_DB_FRIEND_DATA, and CheckDataS and CheckAddDataS of M2C_DB_CHECKFRIEND_DATA. Packing writes
 * an optional 32-bit ID, the base members and the three arrays. Unpacking rebuilds each element
 * through GetArray_ProtocolBase with the element type named, and parsing does the same through
 * ParseArray<T>. Text output places each array's string after optional braced base text.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class M2C_UpdateFriendData : ProtocolBase
{
	public M2C_DB_FRIEND_DATA[] FriendDataS = new M2C_DB_FRIEND_DATA[0];
	/// <summary>
	/// CheckDataS and CheckAddDataS share an element type, so only their position in the byte and
	/// text streams tells them apart.
	/// </summary>
	public M2C_DB_CHECKFRIEND_DATA[] CheckDataS = new M2C_DB_CHECKFRIEND_DATA[0];
	public M2C_DB_CHECKFRIEND_DATA[] CheckAddDataS = new M2C_DB_CHECKFRIEND_DATA[0];
	
	public M2C_UpdateFriendData()
	{
		ID = ProtocolID.M2C_UpdateFriendData;
	}

	public static M2C_UpdateFriendData Load(byte[] UnpackData)
	{
		M2C_UpdateFriendData protocol = new M2C_UpdateFriendData();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static M2C_UpdateFriendData Load(string p)
	{
		M2C_UpdateFriendData protocol = new M2C_UpdateFriendData();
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
		packer.PackArray(FriendDataS);
		packer.PackArray(CheckDataS);
		packer.PackArray(CheckAddDataS);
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
		FriendDataS = Unpacker.GetArray_ProtocolBase<M2C_DB_FRIEND_DATA>();
		// The order must mirror PackMembers; swapping these two lines would exchange CheckDataS
		// and CheckAddDataS without any error.
		CheckDataS = Unpacker.GetArray_ProtocolBase<M2C_DB_CHECKFRIEND_DATA>();
		CheckAddDataS = Unpacker.GetArray_ProtocolBase<M2C_DB_CHECKFRIEND_DATA>();
	}
	
	public override string DefaultToString()
    {
		string p = base.DefaultToString();
		if (p != string.Empty)
		{
			p = "{" + p + "},";
		}
		p += ArrayToString(FriendDataS) + ",";
	p += ArrayToString(CheckDataS) + ",";
	p += ArrayToString(CheckAddDataS) + ",";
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
				int sp_pos = substr.IndexOf("},");
				if(sp_pos >= 0)
				{
					p = substr.Substring(sp_pos + 2);
				}
			}
		}
		// Each out field is assigned even on failure; arrays after a failing one keep their old
		// values.
		if (!ParseArray<M2C_DB_FRIEND_DATA>(ref p, out FriendDataS)) return false;
		if (!ParseArray<M2C_DB_CHECKFRIEND_DATA>(ref p, out CheckDataS)) return false;
		if (!ParseArray<M2C_DB_CHECKFRIEND_DATA>(ref p, out CheckAddDataS)) return false;
		return true;
	}
}

}
