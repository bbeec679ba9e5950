/*
 * Converts one treasure record between a binary buffer and a comma-separated debug text. The
 * record holds a get time in ticks, a treasure ID and a notify ID. The three fields are packed,
 * unpacked, printed and parsed in that order after the base class's fields. EndTime is not stored
 * or sent; it is worked out from GetTime each time it is read.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class DB_TREASURE_DATA : ProtocolBase
{		
	public DB_TREASURE_DATA()
	{
		ID=ProtocolID.DB_TREASURE_DATA;
	}	
	
	public static DB_TREASURE_DATA Load(byte[] UnpackData)
	{
		DB_TREASURE_DATA protocol = new DB_TREASURE_DATA();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static DB_TREASURE_DATA Load(string p)
	{
		DB_TREASURE_DATA protocol = new DB_TREASURE_DATA();
		protocol.Parse(p);
		return protocol;
	}
	
	//包数据
	public long GetTime;	
	public uint TreasureID;	
	public long NotifyID;
    public long EndTime
    {
        get
        {
            // A GetTime of 0 means no get time and gives an EndTime of 0. Any other value is read
            // as ticks and moved ten minutes on: 10 × 60 × 10,000,000 = 6,000,000,000 ticks later.
            // Ticks outside DateTime's range make the constructor throw
            // ArgumentOutOfRangeException.
            if (GetTime != 0)
                return new System.DateTime(GetTime).AddMinutes(10).Ticks;
            return 0;
        }
    }
	
	//打包
	public override void DefaultPack(bool packID)
	{

		BinaryPacker packer = new BinaryPacker();

		if (packID)
		{
			// The ID is written only when packID is true; the flag passed to DefaultUnpack must
			// match.
			packer.PackU32((uint)ID);				
		}

		PackMembers(ref packer);

		Data=packer.GetBuffer();
	}
	
	public override void PackMembers(ref BinaryPacker packer)
	{
		base.PackMembers(ref packer);

		packer.Pack_int64(GetTime);		
	
		
		packer.Pack_uint32(TreasureID);		
	
		
		packer.Pack_int64(NotifyID);		
	
		
	}

	//解包功能
	public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
	{
		BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

		if(unpackID)
		{
			ID = (ProtocolID)unpacker.GetU32();
		}
		
		UnpackMembers(ref unpacker);

		// Records how far the unpacker got, which matters when records sit one after another in a
		// buffer.
		UnpackedIndex=unpacker.Index;
		
	}
	
	public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	{
		base.UnpackMembers(ref Unpacker);

		GetTime=Unpacker.Get_int64();
	
		
		TreasureID=Unpacker.Get_uint32();
	
		
		NotifyID=Unpacker.Get_int64();
	
		
	}
	
	
	//转化为可打印调试字符串
	public override string DefaultToString()
	{
		string text = base.DefaultToString();
		// A non-empty base string is wrapped as "{...}," so that DefaultParse can skip it.
		if(text != string.Empty) text = "{"+text+"},";

		text+=GetTime.ToString("x")+",";
		
		text+=TreasureID.ToString("x")+",";
		
		text+=NotifyID.ToString("x")+",";
		
		return text;
	}

	//转化为包数据。
	public override bool DefaultParse(ref string p)
	{
		// 结尾枚举检查

		if(p == string.Empty ) return true;

		// 顶层打包检查
		if(p[0] == '{')
		{
			string sub = p.Substring(1);

			if(base.DefaultParse(ref sub))
			{
				int EndIndex = sub.IndexOf("},");
				// Moves p past the first "}," after the base part; if the base parse fails, p
				// keeps its leading '{'.
				if(EndIndex >=0) p = sub.Substring(EndIndex+2);
			}
		}

		// The fields are parsed in wire order, and the method returns false at the first failure.
		if(!ParseLong(ref p,ref GetTime))
		{
			return false;
		}		

		if(!ParseUInt(ref p,ref TreasureID))
		{
			return false;
		}		

		if(!ParseLong(ref p,ref NotifyID))
		{
			return false;
		}		

		return true;
	}

}

}
