/*
 * Converts one exploration record between a binary buffer and a comma-separated debug text. The
 * record holds an explore ID, an award count, nested treasure records, hero IDs, an end time in
 * ticks, a notify ID and treasure notify IDs. PackMembers and UnpackMembers handle the base
 * class's fields and then these seven in one fixed order, and DefaultToString and DefaultParse
 * follow that order in text. IsExploreEnd compares EndTime with a given time's ticks.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class DB_EXPLOREMAP_DATA : ProtocolBase
{		
	public DB_EXPLOREMAP_DATA()
	{
		ID=ProtocolID.DB_EXPLOREMAP_DATA;
	}	
	
	public static DB_EXPLOREMAP_DATA Load(byte[] UnpackData)
	{
		DB_EXPLOREMAP_DATA protocol = new DB_EXPLOREMAP_DATA();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static DB_EXPLOREMAP_DATA Load(string p)
	{
		DB_EXPLOREMAP_DATA protocol = new DB_EXPLOREMAP_DATA();
		protocol.Parse(p);
		return protocol;
	}
	
	//包数据
	public uint ExploreID;	
	public int AwardCount;	
	/// <summary>
	/// The arrays start empty rather than null, so a new instance can be packed or printed before
	/// they are filled.
	/// </summary>
	public DB_TREASURE_DATA[] Treasures = new DB_TREASURE_DATA[0];	
	public long[] ExploreHeros = new long[0];	
	public long EndTime;	
	public long NotifyID;	
	public long[] TreasureNotifys = new long[0];	
	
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

		packer.Pack_uint32(ExploreID);		
	
		
		packer.Pack_int32(AwardCount);		
	
		
		// Each treasure is packed as a full DB_TREASURE_DATA record, and UnpackMembers reads it
		// back with GetArray_ProtocolBase.
		packer.PackArray(Treasures);		
	
		
		packer.PackArray(ExploreHeros);		
	
		
		packer.Pack_int64(EndTime);		
	
		
		packer.Pack_int64(NotifyID);		
	
		
		packer.PackArray(TreasureNotifys);		
	
		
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

		// Records how far the unpacker got in the buffer.
		UnpackedIndex=unpacker.Index;
		
	}
	
	public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	{
		base.UnpackMembers(ref Unpacker);

		ExploreID=Unpacker.Get_uint32();
	
		
		AwardCount=Unpacker.Get_int32();
	
		
		Treasures=Unpacker.GetArray_ProtocolBase<DB_TREASURE_DATA>();
	
		
		ExploreHeros=Unpacker.GetArray_int64();
	
		
		EndTime=Unpacker.Get_int64();
	
		
		NotifyID=Unpacker.Get_int64();
	
		
		TreasureNotifys=Unpacker.GetArray_int64();
	
		
	}
	
	
	//转化为可打印调试字符串
	public override string DefaultToString()
	{
		string text = base.DefaultToString();
		// A non-empty base string is wrapped as "{...}," so that DefaultParse can skip past it.
		if(text != string.Empty) text = "{"+text+"},";

		text+=ExploreID.ToString("x")+",";
		
		text+=AwardCount.ToString("x")+",";
		
		text+=ArrayToString(Treasures)+",";
		
		text+=ArrayToString(ExploreHeros)+",";
		
		text+=EndTime.ToString("x")+",";
		
		text+=NotifyID.ToString("x")+",";
		
		text+=ArrayToString(TreasureNotifys)+",";
		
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
				if(EndIndex >=0) p = sub.Substring(EndIndex+2);
			}
		}

		if(!ParseUInt(ref p,ref ExploreID))
		{
			return false;
		}		

		if(!ParseInt(ref p,ref AwardCount))
		{
			return false;
		}		

		// Each parser takes its part off the front of p. The method stops at the first failure,
		// and fields parsed before that keep their new values.
		if(!ParseArray<DB_TREASURE_DATA>(ref p,out Treasures))
		{
			return false;
		}		

		if(!ParseArray(ref p,out ExploreHeros))
		{
			return false;
		}		

		if(!ParseLong(ref p,ref EndTime))
		{
			return false;
		}		

		if(!ParseLong(ref p,ref NotifyID))
		{
			return false;
		}		

		if(!ParseArray(ref p,out TreasureNotifys))
		{
			return false;
		}		

		return true;
	}

    public bool IsExploreEnd(System.DateTime SystemTime)
    {
        // EndTime is compared directly with DateTime ticks, so it has to hold ticks too. An
        // EndTime of 0 counts as ended for any time of year one or later.
        return SystemTime.Ticks >= EndTime;
    }

}

}
