/*
 * Sends a single draw-type byte as a message that converts between binary and comma-separated
 * text. The binary form is an optional 32-bit ID, the base members and one byte. The text form is
 * optional braced base text followed by the byte in hex.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class C2M_GetDrawEquipInfo : ProtocolBase
{
	/// <summary>
	/// The enum lists named values 0 to 3, but DrawType is a raw byte, so any value from 0 to 255
	/// packs and unpacks unchanged.
	/// </summary>
	public enum Type : byte
	{
		None = 0,
		Point = 1,
		Reputation = 2,
		Special = 3,
	}
	public System.Byte DrawType = 0;
	
	public C2M_GetDrawEquipInfo()
	{
		ID = ProtocolID.C2M_GetDrawEquipInfo;
	}

	public static C2M_GetDrawEquipInfo Load(byte[] UnpackData)
	{
		C2M_GetDrawEquipInfo protocol = new C2M_GetDrawEquipInfo();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static C2M_GetDrawEquipInfo Load(string p)
	{
		C2M_GetDrawEquipInfo protocol = new C2M_GetDrawEquipInfo();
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
		// Printed in hex: DrawType 10 prints as "a," and 3 as "3,".
		p += DrawType.ToString("x") + ",";
        return p;
    }
	
	public override bool DefaultParse(ref string p)
	{
		if (p == string.Empty)
		{
			return true;
		}
		// A leading brace marks nested base text; after base parsing, everything up to and
		// including the first "}," is dropped.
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
