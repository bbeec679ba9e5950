/*
 * Holds an award ID and a finish time, and converts them between bytes and comma-separated text.
 * The bytes are an optional 32-bit ID, the base members, the unsigned ID, then the time. The text
 * is the ID in hex, then the time as a date-time string. The unpack and parse methods read fields
 * in the same order they are written.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class M2C_DB_AWARD_DATA : ProtocolBase
{
	public System.UInt32 uAwardID = 0;
	/// <summary>
	/// Starts at DateTime.MinValue until a value is assigned or read.
	/// </summary>
	public System.DateTime lFinishTime = System.DateTime.MinValue;
	
	public M2C_DB_AWARD_DATA()
	{
		ID = ProtocolID.M2C_DB_AWARD_DATA;
	}

	public static M2C_DB_AWARD_DATA Load(byte[] UnpackData)
	{
		M2C_DB_AWARD_DATA protocol = new M2C_DB_AWARD_DATA();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static M2C_DB_AWARD_DATA Load(string p)
	{
		M2C_DB_AWARD_DATA protocol = new M2C_DB_AWARD_DATA();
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
		packer.Pack_uint32(uAwardID);
	packer.Pack_datetime(lFinishTime);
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
		uAwardID = Unpacker.Get_uint32();
	lFinishTime = Unpacker.Get_datetime();
	}
	
	public override string DefaultToString()
    {
		string p = base.DefaultToString();
		if (p != string.Empty)
		{
			p = "{" + p + "},";
		}
		// Example: uAwardID 4096 prints as "1000,".
		p += uAwardID.ToString("x") + ",";
	// The text form has one-second resolution. The "/" and ":" in this format are replaced by the
	// current culture's date and time separators, so output can differ between machines.
	p += lFinishTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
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
		// Stops at the ID if it fails, leaving lFinishTime unparsed.
		if (!ParseUInt(ref p, ref uAwardID)) return false;
		if (!ParseTime(ref p, ref lFinishTime)) return false;
		return true;
	}
}

}
