/*
 * Converts one equipment record between a binary buffer and a comma-separated debug text. The
 * record holds IDs, rank, level, experience, a flag and element values. Packing and unpacking go
 * through PackMembers and UnpackMembers, which handle the base class's fields first and then the
 * eleven fields here in the same fixed order. DefaultToString prints them in that order as hex,
 * and DefaultParse reads them back in that order. EquipData looks up and caches game data for
 * uEquipID. GetLevelLimit derives a level cap from cRank.
 */
using System;

using TELRELIN.GameData;

using TELRELIN.Network.Protocols;

using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
public class DB_EQUIP_DATA : ProtocolBase
{		
	/// <summary>
	/// NONE to DARK take the values 0 to 5. Every name after DARK is an alias that shares one of
	/// those values, so a switch over this enum cannot list two names for the same element.
	/// </summary>
	public enum ELEMENT_TYPE : byte
    {
        NONE,
		FIRE,				//火
        ELECTRICAL,			//电
        WATER,				//水
        LIGHT,				//光
        DARK,				//暗
		// The same elements under the names that the windows use.
		NORMAL = NONE, THUNDER = ELECTRICAL,
		E_ELEMENT_FIRE = FIRE, E_ELEMENT_THUNDER = ELECTRICAL, E_ELEMENT_WATER = WATER, E_ELEMENT_LIGHT = LIGHT, E_ELEMENT_DARK = DARK,
		EQUIP_ELEMENT_TYPE_FIRE = FIRE, EQUIP_ELEMENT_TYPE_FULMEN = ELECTRICAL, EQUIP_ELEMENT_TYPE_AQUA = WATER,
		EQUIP_ELEMENT_TYPE_LIGHT = LIGHT, EQUIP_ELEMENT_TYPE_DARK = DARK,
    }

	public DB_EQUIP_DATA()
	{
		ID=ProtocolID.DB_EQUIP_DATA;
	}	
	
	public static DB_EQUIP_DATA Load(byte[] UnpackData)
	{
		DB_EQUIP_DATA protocol = new DB_EQUIP_DATA();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static DB_EQUIP_DATA Load(string p)
	{
		DB_EQUIP_DATA protocol = new DB_EQUIP_DATA();
		protocol.Parse(p);
		return protocol;
	}
	
	//包数据
	public long lUniqueID;	
	public long lPlayerID;	
	public uint uEquipID;	
	public byte cRank;	
	public byte cLevel;	
	public long lExp;	
	public uint flag;	
	public byte cElement;	
	public int nElementAtk;	
	public byte cElementRank;	
	public int nExceed;	
	/// <summary>
	/// Filled on first read of EquipData; starts null, so nothing is looked up until it is needed.
	/// </summary>
	private _EQUIPDATA_ equipdata = null;
	public _EQUIPDATA_ EquipData 
    {
        get
        {
		    // The data is looked up by uEquipID again when nothing is cached yet or the cached
		    // entry reports Valid as false. If the lookup gives null, the next read tries again.
		    if( equipdata == null || equipdata.Valid == false )
		    {
		        equipdata = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(uEquipID);
		    }
		    return equipdata;
		}
	}

	//外传函数
	public int GetLevelLimit()
	{
		byte add_level = 0;
		// A rank from 1 to 6 gives ten levels per rank, so cRank 4 gives 40; any other rank,
		// including 0, leaves the limit at 0. Only cRank counts here, so nExceed does not raise
		// this limit.
		switch(cRank)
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

		return add_level;
	}
	
	//打包
	public override void DefaultPack(bool packID)
	{

		BinaryPacker packer = new BinaryPacker();

		if (packID)
		{
			// The ID goes first only when packID is true; DefaultUnpack needs the same choice in
			// unpackID or all members are read four bytes off.
			packer.PackU32((uint)ID);				
		}

		PackMembers(ref packer);

		Data=packer.GetBuffer();
	}
	
	public override void PackMembers(ref BinaryPacker packer)
	{
		base.PackMembers(ref packer);

		// These writes must stay in the same order and width as the reads in UnpackMembers, since
		// nothing on the wire marks where a field starts.
		packer.Pack_int64(lUniqueID);		
	
		
		packer.Pack_int64(lPlayerID);		
	
		
		packer.Pack_uint32(uEquipID);		
	
		
		packer.Pack_byte(cRank);		
	
		
		packer.Pack_byte(cLevel);		
	
		
		packer.Pack_int64(lExp);		
	
		
		packer.Pack_uint32(flag);		
	
		
		packer.Pack_byte(cElement);		
	
		
		packer.Pack_int32(nElementAtk);		
	
		
		packer.Pack_byte(cElementRank);		
	
		
		packer.Pack_int32(nExceed);		
	
		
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

		// Records how far the unpacker got, which shows where this record's bytes end in the
		// buffer.
		UnpackedIndex=unpacker.Index;
		
	}
	
	public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	{
		base.UnpackMembers(ref Unpacker);

		lUniqueID=Unpacker.Get_int64();
	
		
		lPlayerID=Unpacker.Get_int64();
	
		
		uEquipID=Unpacker.Get_uint32();
	
		
		cRank=Unpacker.Get_byte();
	
		
		cLevel=Unpacker.Get_byte();
	
		
		lExp=Unpacker.Get_int64();
	
		
		flag=Unpacker.Get_uint32();
	
		
		cElement=Unpacker.Get_byte();
	
		
		nElementAtk=Unpacker.Get_int32();
	
		
		cElementRank=Unpacker.Get_byte();
	
		
		nExceed=Unpacker.Get_int32();
	
		
	}
	
	
	//转化为可打印调试字符串
	public override string DefaultToString()
	{
		string text = base.DefaultToString();
		// A non-empty base string is wrapped as "{...}," so DefaultParse can skip it by finding
		// the first "},".
		if(text != string.Empty) text = "{"+text+"},";

		// Numbers are printed in hex, so lUniqueID 255 appears as "ff,".
		text+=lUniqueID.ToString("x")+",";
		
		text+=lPlayerID.ToString("x")+",";
		
		text+=uEquipID.ToString("x")+",";
		
		text+=cRank.ToString("x")+",";
		
		text+=cLevel.ToString("x")+",";
		
		text+=lExp.ToString("x")+",";
		
		text+=flag.ToString("x")+",";
		
		text+=cElement.ToString("x")+",";
		
		text+=nElementAtk.ToString("x")+",";
		
		text+=cElementRank.ToString("x")+",";
		
		text+=nExceed.ToString("x")+",";
		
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
				// Moves p just past the base part; if the base parse fails, p keeps its leading
				// '{'.
				if(EndIndex >=0) p = sub.Substring(EndIndex+2);
			}
		}

		// Each parser takes its value off the front of p by reference. The method stops at the
		// first failure, and any fields parsed before that keep their new values.
		if(!ParseLong(ref p,ref lUniqueID))
		{
			return false;
		}		

		if(!ParseLong(ref p,ref lPlayerID))
		{
			return false;
		}		

		if(!ParseUInt(ref p,ref uEquipID))
		{
			return false;
		}		

		if(!ParseByte(ref p,ref cRank))
		{
			return false;
		}		

		if(!ParseByte(ref p,ref cLevel))
		{
			return false;
		}		

		if(!ParseLong(ref p,ref lExp))
		{
			return false;
		}		

		if(!ParseUInt(ref p,ref flag))
		{
			return false;
		}		

		if(!ParseByte(ref p,ref cElement))
		{
			return false;
		}		

		if(!ParseInt(ref p,ref nElementAtk))
		{
			return false;
		}		

		if(!ParseByte(ref p,ref cElementRank))
		{
			return false;
		}		

		if(!ParseInt(ref p,ref nExceed))
		{
			return false;
		}		

		return true;
	}

}

}
