/*
 * Holds one town record: town and account IDs, five monster-creation times and the state of a
 * timed event. It converts that record between a binary buffer and a comma-separated debug text in
 * one fixed field order. IsEventEffective, CheckEventType and UseEventEffect share unEventXID,
 * nEventEffectUsedCount and eventEffectEndTime. IsEventEffective decides whether the event still
 * applies and clears all three once the end time has passed. UseEventEffect counts one use and
 * clears them when the count reaches the event's nMaxCount.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class DB_TOWN_DATA : ProtocolBase
{		
	public DB_TOWN_DATA()
	{
		ID=ProtocolID.DB_TOWN_DATA;
	}	
	
	public static DB_TOWN_DATA Load(byte[] UnpackData)
	{
		DB_TOWN_DATA protocol = new DB_TOWN_DATA();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static DB_TOWN_DATA Load(string p)
	{
		DB_TOWN_DATA protocol = new DB_TOWN_DATA();
		protocol.Parse(p);
		return protocol;
	}
	
	//包数据
	public long lTownUID;	
	public long lAccountID;	
	/// <summary>
	/// Five slots is only the starting size; unpacking and parsing replace the array with whatever
	/// length arrives.
	/// </summary>
	public DateTime[] lCreateMonsterDateTimes = new DateTime[5];
    public enum PatrolHeroType : byte
    {
        None = 0,
        Hero,
        Monster,
        Treasure,
        Briefcase,
        Replay,
        // Names that TownPatrol uses: a patrolling hero is a Hero; the others are kinds of their own.
        Non = None, Simple = Hero, HeroFighting = 6, FightMonster = 7, Benefits = 8,
    }
	public int nEventTriggerProbability;
	public uint unEventXID;
	public int nEventEffectUsedCount;
	/// <summary>
	/// new DateTime() is DateTime.MinValue, so the first IsEventEffective call on a fresh instance
	/// takes the expired branch and resets the event fields.
	/// </summary>
	public DateTime eventEffectEndTime = new DateTime();

	//外传函数
	public bool IsEventEffective() //活动是否有效
	{
		// The end time is compared with local DateTime.Now. An end time exactly equal to now still
		// counts as running.
		if (eventEffectEndTime >= DateTime.Now)
		{
			if (unEventXID != 0)
			{
				TELRELIN.GameData._TOWN_EVENT_DATA_ eventData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._TOWN_EVENT_DATA_>.GetData(unEventXID);
				if (eventData != null)
				{
					// An nMaxCount of 0 means no use limit. Otherwise the event holds while used <
					// max; with max 3, a count of 2 passes and a count of 3 fails.
					if (eventData.nMaxCount == 0 || nEventEffectUsedCount < eventData.nMaxCount)
					{
						return true;
					}
				}
			}
		}
		else
		{
			// Once expired, the event fields are cleared. The end time is set one second in the
			// past so later calls keep taking this branch. A query call can therefore change this
			// record's state.
			eventEffectEndTime = DateTime.Now.AddSeconds(-1);
			unEventXID = 0;
			nEventEffectUsedCount = 0;
		}

		return false;
	}

	public bool CheckEventType(TELRELIN.GameData._TOWN_EVENT_DATA_.Type type) //活动是否属于这种类型
	{
		if (IsEventEffective())
		{
			// IsEventEffective returning true means the lookup above found this event, so it is
			// looked up again here and its bType is compared with the requested type as a byte.
			TELRELIN.GameData._TOWN_EVENT_DATA_ eventData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._TOWN_EVENT_DATA_>.GetData(unEventXID);
			if ((byte)type == eventData.bType)
			{
				return true;
			}
		}

		return false;
	}

	public void UseEventEffect() //活动生效　使用一次
	{
		// The event is assumed to exist; callers are expected to have seen IsEventEffective or
		// CheckEventType return true first.
		TELRELIN.GameData._TOWN_EVENT_DATA_ eventData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._TOWN_EVENT_DATA_>.GetData(unEventXID);
		// For an event with no limit, uses are not counted.
		if (eventData.nMaxCount == 0) 
		{
			return;
		}

		++nEventEffectUsedCount;
		// On the use that reaches the limit, the event is cleared at once. With nMaxCount 3, a
		// count going from 2 to 3 clears it.
		if (nEventEffectUsedCount == eventData.nMaxCount)
		{
			eventEffectEndTime = DateTime.Now.AddSeconds(-1);
			unEventXID = 0;
			nEventEffectUsedCount = 0;
		}
	}
	
	//打包
	public override void DefaultPack(bool packID)
	{

		BinaryPacker packer = new BinaryPacker();

		if (packID)
		{
			// The ID is written only when packID is true; DefaultUnpack must get the matching
			// flag.
			packer.PackU32((uint)ID);				
		}

		PackMembers(ref packer);

		Data=packer.GetBuffer();
	}
	
	public override void PackMembers(ref BinaryPacker packer)
	{
		base.PackMembers(ref packer);

		packer.Pack_int64(lTownUID);		
	
		
		packer.Pack_int64(lAccountID);		
	
		// The event fields follow the monster times in this order; UnpackMembers, DefaultToString
		// and DefaultParse all use the same sequence.
		packer.PackArray(lCreateMonsterDateTimes);
	
		packer.Pack_int32(nEventTriggerProbability);
	
		packer.Pack_uint32(unEventXID);
	
		packer.Pack_int32(nEventEffectUsedCount);

		packer.Pack_datetime(eventEffectEndTime);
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

		lTownUID=Unpacker.Get_int64();
	
		
		lAccountID=Unpacker.Get_int64();
	
		
		lCreateMonsterDateTimes=Unpacker.GetArray_datetime();
	
		
		nEventTriggerProbability=Unpacker.Get_int32();
	
		
		unEventXID=Unpacker.Get_uint32();
	
		
		nEventEffectUsedCount=Unpacker.Get_int32();
	
		eventEffectEndTime = Unpacker.Get_datetime();
	}
	
	
	//转化为可打印调试字符串
	public override string DefaultToString()
	{
		string text = base.DefaultToString();
		// A non-empty base string is wrapped as "{...}," so that DefaultParse can skip past it.
		if(text != string.Empty) text = "{"+text+"},";

		text+=lTownUID.ToString("x")+",";
		
		text+=lAccountID.ToString("x")+",";
		
		text+=ArrayToString(lCreateMonsterDateTimes)+",";
		
		text+=nEventTriggerProbability.ToString("x")+",";
		
		text+=unEventXID.ToString("x")+",";
		
		text+=nEventEffectUsedCount.ToString("x")+",";
		
		text+=eventEffectEndTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
		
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
				// Moves p past the base part; if the base parse fails, p keeps its leading '{'.
				if(EndIndex >=0) p = sub.Substring(EndIndex+2);
			}
		}

		// The parsers consume p in wire order and stop at the first failure, and earlier fields
		// keep their parsed values.
		if(!ParseLong(ref p,ref lTownUID))
		{
			return false;
		}		

		if(!ParseLong(ref p,ref lAccountID))
		{
			return false;
		}		

		if(!ParseArray(ref p,out lCreateMonsterDateTimes))
		{
			return false;
		}		

		if(!ParseInt(ref p,ref nEventTriggerProbability))
		{
			return false;
		}		

		if(!ParseUInt(ref p,ref unEventXID))
		{
			return false;
		}		

		if(!ParseInt(ref p,ref nEventEffectUsedCount))
		{
			return false;
		}		if(!ParseTime(ref p, ref eventEffectEndTime)) return false;

		return true;
	}

}

}
