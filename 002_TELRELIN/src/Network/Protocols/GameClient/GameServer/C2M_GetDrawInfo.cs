/*
 * Wraps one draw-type byte in a protocol message with two forms. The binary form is an optional
 * 32-bit ID, the base members, then the byte. The text form is optional braced base text, then the
 * byte in hex and a comma.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class C2M_GetDrawInfo : ProtocolBase
{
	public enum Type : byte
	{
		None = 0,
		Point = 1,
		Reputation = 2,
		Special = 3,
	}
	/// <summary>
	/// Stored as a byte rather than the Type enum; cast a Type value to byte to set it.
	/// </summary>
	public System.Byte DrawType = 0;
	
	public C2M_GetDrawInfo()
	{
		ID = ProtocolID.C2M_GetDrawInfo;
	}

	public static C2M_GetDrawInfo Load(byte[] UnpackData)
	{
		C2M_GetDrawInfo protocol = new C2M_GetDrawInfo();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static C2M_GetDrawInfo Load(string p)
	{
		C2M_GetDrawInfo protocol = new C2M_GetDrawInfo();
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
		packer.Pack_byte(DrawType);
	}
	
	public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
	{
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
		{
			ID = (ProtocolID)Unpacker.GetU32();
		}
		UnpackMembers(ref Unpacker);
		// Keeps the offset just past the byte, where any following data in the buffer starts.
		UnpackedIndex = Unpacker.Index;
	}
	
	public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	{
		base.UnpackMembers(ref Unpacker);
		DrawType = Unpacker.Get_byte();
	}
	
	public override string DefaultToString()
    {
		string p = base.DefaultToString();
		if (p != string.Empty)
		{
			p = "{" + p + "},";
		}
		// Example: DrawType 2 with empty base text yields "2,".
		p += DrawType.ToString("x") + ",";
        return p;
    }
	
	public override bool DefaultParse(ref string p)
	{
		// Empty text parses as success and leaves DrawType as it was.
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
		if (!ParseByte(ref p, ref DrawType)) return false;
		return true;
	}
}

}
