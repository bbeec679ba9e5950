/*
 * Holds three int arrays, DrawEquipId, DrawEquipRank and DrawRankProb, and converts them between
 * bytes and text. The bytes are an optional 32-bit ID, the base members, then each array in turn.
 * The text is optional braced base text, then each array's string followed by a comma. The code
 * never compares the arrays' lengths; each is packed, unpacked and parsed on its own.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class M2C_GetDrawEquipInfo : ProtocolBase
{
	/// <summary>
	/// All three start as empty arrays, so a new instance holds no null arrays.
	/// </summary>
	public System.Int32[] DrawEquipId = new System.Int32[0];
	public System.Int32[] DrawEquipRank = new System.Int32[0];
	public System.Int32[] DrawRankProb = new System.Int32[0];
	
	public M2C_GetDrawEquipInfo()
	{
		ID = ProtocolID.M2C_GetDrawEquipInfo;
	}

	public static M2C_GetDrawEquipInfo Load(byte[] UnpackData)
	{
		M2C_GetDrawEquipInfo protocol = new M2C_GetDrawEquipInfo();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static M2C_GetDrawEquipInfo Load(string p)
	{
		M2C_GetDrawEquipInfo protocol = new M2C_GetDrawEquipInfo();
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
		packer.PackArray(DrawEquipId);
	packer.PackArray(DrawEquipRank);
	packer.PackArray(DrawRankProb);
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
		// The arrays are read back in the order PackMembers wrote them; swapping two of these
		// lines would swap their contents.
		DrawEquipId = Unpacker.GetArray_int32();
	DrawEquipRank = Unpacker.GetArray_int32();
	DrawRankProb = Unpacker.GetArray_int32();
	}
	
	public override string DefaultToString()
    {
		string p = base.DefaultToString();
		if (p != string.Empty)
		{
			p = "{" + p + "},";
		}
		p += ArrayToString(DrawEquipId) + ",";
	p += ArrayToString(DrawEquipRank) + ",";
	p += ArrayToString(DrawRankProb) + ",";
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
		// ParseArray uses out, so C# requires it to assign each field, even when it then returns
		// failure.
		if (!ParseArray(ref p, out DrawEquipId)) return false;
		if (!ParseArray(ref p, out DrawEquipRank)) return false;
		if (!ParseArray(ref p, out DrawRankProb)) return false;
		return true;
	}
}

}
