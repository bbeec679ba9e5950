/*
 * Holds three int arrays, DrawHeroId, DrawHeroRank and DrawRankProb, with binary and text forms
 * that mirror each other. The binary layout is an optional 32-bit ID, the base members, then the
 * arrays in declaration order. The text form is optional "{base}," text followed by one array
 * string and a comma per field. The lengths are never checked against each other.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class M2C_GetDrawInfo : ProtocolBase
{
	/// <summary>
	/// Initialised to empty arrays, so a new instance holds no null arrays.
	/// </summary>
	public System.Int32[] DrawHeroId = new System.Int32[0];
	public System.Int32[] DrawHeroRank = new System.Int32[0];
	public System.Int32[] DrawRankProb = new System.Int32[0];
	
	public M2C_GetDrawInfo()
	{
		ID = ProtocolID.M2C_GetDrawInfo;
	}

	public static M2C_GetDrawInfo Load(byte[] UnpackData)
	{
		M2C_GetDrawInfo protocol = new M2C_GetDrawInfo();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static M2C_GetDrawInfo Load(string p)
	{
		M2C_GetDrawInfo protocol = new M2C_GetDrawInfo();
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
		// The write order here must match the read order in UnpackMembers and the parse order in
		// DefaultParse.
		packer.PackArray(DrawHeroId);
	packer.PackArray(DrawHeroRank);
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
		DrawHeroId = Unpacker.GetArray_int32();
	DrawHeroRank = Unpacker.GetArray_int32();
	DrawRankProb = Unpacker.GetArray_int32();
	}
	
	public override string DefaultToString()
    {
		string p = base.DefaultToString();
		if (p != string.Empty)
		{
			p = "{" + p + "},";
		}
		p += ArrayToString(DrawHeroId) + ",";
	p += ArrayToString(DrawHeroRank) + ",";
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
		// Because ParseArray takes out parameters, C# requires it to assign the field, so a failed
		// parse still replaces DrawHeroId; the later arrays keep their old values.
		if (!ParseArray(ref p, out DrawHeroId)) return false;
		if (!ParseArray(ref p, out DrawHeroRank)) return false;
		if (!ParseArray(ref p, out DrawRankProb)) return false;
		return true;
	}
}

}
