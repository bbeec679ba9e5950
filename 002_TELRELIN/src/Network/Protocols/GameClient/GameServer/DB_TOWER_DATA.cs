/*
 * Converts one record of an account ID, a breakthrough floor, a diary entry count and a last-write
 * time between a binary buffer and a comma-separated debug text. PackMembers and UnpackMembers
 * handle the base class's fields first and then these four in one fixed order. DefaultToString and
 * DefaultParse follow the same order, and the static Load methods build a new instance from either
 * form.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class DB_TOWER_DATA : ProtocolBase
{		
	public DB_TOWER_DATA()
	{
		ID=ProtocolID.DB_TOWER_DATA;
	}	
	
	public static DB_TOWER_DATA Load(byte[] UnpackData)
	{
		DB_TOWER_DATA protocol = new DB_TOWER_DATA();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static DB_TOWER_DATA Load(string p)
	{
		DB_TOWER_DATA protocol = new DB_TOWER_DATA();
		protocol.Parse(p);
		return protocol;
	}
	
	//包数据
	public long lAccountID;	
	public int nBreakthroughFloor;	
	public int nDiaryEnterCount;	
	public DateTime LastWriteDateTime;	
	
	//打包
	public override void DefaultPack(bool packID)
	{

		BinaryPacker packer = new BinaryPacker();

		if (packID)
		{
			// The ID is written only when packID is true, and DefaultUnpack must get the same
			// choice or the four fields are read four bytes off.
			packer.PackU32((uint)ID);				
		}

		PackMembers(ref packer);

		Data=packer.GetBuffer();
	}
	
	public override void PackMembers(ref BinaryPacker packer)
	{
		base.PackMembers(ref packer);

		// The order of these writes must match UnpackMembers exactly, since the buffer has no
		// field markers.
		packer.Pack_int64(lAccountID);		
	
		
		packer.Pack_int32(nBreakthroughFloor);		
	
		
		packer.Pack_int32(nDiaryEnterCount);		
	
		
		packer.Pack_datetime(LastWriteDateTime);		
	
		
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

		lAccountID=Unpacker.Get_int64();
	
		
		nBreakthroughFloor=Unpacker.Get_int32();
	
		
		nDiaryEnterCount=Unpacker.Get_int32();
	
		
		LastWriteDateTime=Unpacker.Get_datetime();
	
		
		
	}
	
	
	//转化为可打印调试字符串
	public override string DefaultToString()
	{
		string text = base.DefaultToString();
		// A non-empty base string is wrapped as "{...}," so that DefaultParse can skip it.
		if(text != string.Empty) text = "{"+text+"},";

		text+=lAccountID.ToString("x")+",";
		
		text+=nBreakthroughFloor.ToString("x")+",";
		
		text+=nDiaryEnterCount.ToString("x")+",";
		
		// The time is printed only to the second, so a round trip through this text drops
		// fractions of a second.
		text+=LastWriteDateTime.ToString("yyyy/MM/dd HH:mm:ss")+",";
		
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

		// Each parser takes its field off the front of p. The method returns false at the first
		// failure, and fields parsed before that keep their new values.
		if(!ParseLong(ref p,ref lAccountID))
		{
			return false;
		}		

		if(!ParseInt(ref p,ref nBreakthroughFloor))
		{
			return false;
		}		

		if(!ParseInt(ref p,ref nDiaryEnterCount))
		{
			// LastWriteDateTime is parsed last, matching its place on the wire.
			return false;
		}		if(!ParseTime(ref p, ref LastWriteDateTime)) return false;

		return true;
	}

}

}
