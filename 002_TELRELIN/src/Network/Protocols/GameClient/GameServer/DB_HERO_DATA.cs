/*
 * Converts one hero record between a binary buffer and a comma-separated debug text. The record
 * holds IDs, level, experience, flag, rank, feeling, exceed count, an equipment ID, two timestamps
 * and a party array. PackMembers and UnpackMembers handle the base class's fields and then these
 * fields in one fixed wire order, and DefaultToString and DefaultParse use the same order.
 * HeroData looks up and caches game data for heroID. GetLevelLimit derives a level cap from rank
 * and nExceed.
 */
using System;

using TELRELIN.GameData;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class DB_HERO_DATA : ProtocolBase
{		
	public DB_HERO_DATA()
	{
		ID=ProtocolID.DB_HERO_DATA;
	}	
	
	public static DB_HERO_DATA Load(byte[] UnpackData)
	{
		DB_HERO_DATA protocol = new DB_HERO_DATA();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static DB_HERO_DATA Load(string p)
	{
		DB_HERO_DATA protocol = new DB_HERO_DATA();
		protocol.Parse(p);
		return protocol;
	}
	
	//包数据
	public long lUniqueID;	
	public long playerID;	
	public uint heroID;	
	public byte level;	
	public long exp;	
	public uint flag;	
	public byte rank;	
	public int nFeeling;
	/// <summary>
	/// Starts at DateTime.MinValue. It is declared here but packed after lEquipUID, because the
	/// wire order comes from PackMembers and not from the order of the declarations.
	/// </summary>
	public DateTime feeling_time = DateTime.MinValue;	
	public int nExceed;	
	/// <summary>
	/// Filled on first read of HeroData and held until it becomes invalid.
	/// </summary>
	private _HERODATA_ herodata = null;
	public _HERODATA_ HeroData 
    {
        get
        {
		    // heroID is looked up again when nothing is cached or the cached entry reports Valid
		    // as false. A null result is not kept, so the next read tries again.
		    if( herodata == null || herodata.Valid == false )
		    {
		        herodata = _GAMEDATA_<uint, _HERODATA_>.GetData(heroID);
		    }
		    return herodata;
		}
	}

	public long lEquipUID;	
	public enum AddFeelType : byte
	{
		TOWNPATROL = 0,
		HOSTEL = 1,
	}
	public System.DateTime townpatrolFeelUpdateTime = DateTime.MinValue;
	/// <summary>
	/// Starts empty rather than null so a new instance can be packed; unpacking replaces it with
	/// the length that was sent.
	/// </summary>
	public int[] acParty = new int[0];

	//外传函数
	public int GetLevelLimit()
	{
		byte add_level = 0;
		// Ranks 1 to 6 give ten levels per rank, and any other rank gives 0.
		switch(rank)
		{
		case 1:
				add_level = 10;
				break;
		case 2:
				add_level = 20;
				break;
		case 3:
				add_level = 30;
				break;
		case 4:
				add_level = 40;
				break;
		case 5:
				add_level = 50;
				break;
		case 6:
				add_level = 60;
				break;
		}
		// Each nExceed adds five levels; for example, rank 3 with nExceed 2 gives 30 + 10 = 40.
		// The sum is computed as an int, so it can go past the byte range of add_level.
		return add_level + nExceed * 5; //超越提升等级上限
	}
	
	//打包
	public override void DefaultPack(bool packID)
	{

		BinaryPacker packer = new BinaryPacker();

		if (packID)
		{
			// The ID is written only when packID is true; DefaultUnpack must be given the matching
			// flag.
			packer.PackU32((uint)ID);				
		}

		PackMembers(ref packer);

		Data=packer.GetBuffer();
	}
	
	public override void PackMembers(ref BinaryPacker packer)
	{
		base.PackMembers(ref packer);

		packer.Pack_int64(lUniqueID);		
	
		
		packer.Pack_int64(playerID);		
	
		
		packer.Pack_uint32(heroID);		
	
		
		packer.Pack_byte(level);		
	
		
		packer.Pack_int64(exp);		
	
		
		packer.Pack_uint32(flag);		
	
		
		packer.Pack_byte(rank);		
	
		
		packer.Pack_int32(nFeeling);		
	
		
		packer.Pack_int32(nExceed);		
	
		
		packer.Pack_int64(lEquipUID);		
	
		
		// The two timestamps and acParty come last; UnpackMembers, DefaultToString and
		// DefaultParse all expect this exact order.
		packer.Pack_datetime(feeling_time);
	
		packer.Pack_datetime(townpatrolFeelUpdateTime);
	
		packer.PackArray(acParty);		
	
		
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

		// Records how far the unpacker got.
		UnpackedIndex=unpacker.Index;
		
	}
	
	public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	{
		base.UnpackMembers(ref Unpacker);

		lUniqueID=Unpacker.Get_int64();
	
		
		playerID=Unpacker.Get_int64();
	
		
		heroID=Unpacker.Get_uint32();
	
		
		level=Unpacker.Get_byte();
	
		
		exp=Unpacker.Get_int64();
	
		
		flag=Unpacker.Get_uint32();
	
		
		rank=Unpacker.Get_byte();
	
		
		nFeeling=Unpacker.Get_int32();
	
		
		nExceed=Unpacker.Get_int32();
	
		
		lEquipUID=Unpacker.Get_int64();
	
		feeling_time = Unpacker.Get_datetime();
	
		townpatrolFeelUpdateTime = Unpacker.Get_datetime();
	
		acParty=Unpacker.GetArray_int32();
	
		
	}
	
	
	//转化为可打印调试字符串
	public override string DefaultToString()
	{
		string text = base.DefaultToString();
		// A non-empty base string is wrapped as "{...}," so that DefaultParse can find its end.
		if(text != string.Empty) text = "{"+text+"},";

		text+=lUniqueID.ToString("x")+",";
		
		text+=playerID.ToString("x")+",";
		
		text+=heroID.ToString("x")+",";
		
		text+=level.ToString("x")+",";
		
		text+=exp.ToString("x")+",";
		
		text+=flag.ToString("x")+",";
		
		text+=rank.ToString("x")+",";
		
		text+=nFeeling.ToString("x")+",";
		
		text+=nExceed.ToString("x")+",";
		
		text+=lEquipUID.ToString("x")+",";
		
		// Timestamps are printed only to the second, so any fraction of a second is not in the
		// text.
		text+=feeling_time.ToString("yyyy/MM/dd HH:mm:ss")+",";
		
		text+=townpatrolFeelUpdateTime.ToString("yyyy/MM/dd HH:mm:ss")+",";
		
		text+=ArrayToString(acParty)+",";
		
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

		// The parsers consume p in wire order and stop at the first failure, and earlier fields
		// keep their parsed values.
		if(!ParseLong(ref p,ref lUniqueID))
		{
			return false;
		}		

		if(!ParseLong(ref p,ref playerID))
		{
			return false;
		}		

		if(!ParseUInt(ref p,ref heroID))
		{
			return false;
		}		

		if(!ParseByte(ref p,ref level))
		{
			return false;
		}		

		if(!ParseLong(ref p,ref exp))
		{
			return false;
		}		

		if(!ParseUInt(ref p,ref flag))
		{
			return false;
		}		

		if(!ParseByte(ref p,ref rank))
		{
			return false;
		}		

		if(!ParseInt(ref p,ref nFeeling))
		{
			return false;
		}		

		if(!ParseInt(ref p,ref nExceed))
		{
			return false;
		}		

		if(!ParseLong(ref p,ref lEquipUID))
		{
			return false;
		}		if(!ParseTime(ref p, ref feeling_time)) return false;
		if(!ParseTime(ref p, ref townpatrolFeelUpdateTime)) return false;

		if(!ParseArray(ref p,out acParty))
		{
			return false;
		}		

		return true;
	}

}

}
