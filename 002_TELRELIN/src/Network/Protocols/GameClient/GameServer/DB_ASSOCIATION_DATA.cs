/*
 * Converts one record of an account ID, two six-slot arrays (commodity IDs and purchase bytes) and
 * a refresh time to and from two forms: a binary buffer and a comma-separated debug text.
 * DefaultPack and DefaultUnpack wrap PackMembers and UnpackMembers, which handle the base class's
 * fields first and then these four in one fixed order. DefaultToString and DefaultParse walk the
 * same order in text. The two static Load methods build a fresh instance from either form.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

public class DB_ASSOCIATION_DATA : ProtocolBase
{		
	public DB_ASSOCIATION_DATA()
	{
		ID=ProtocolID.DB_ASSOCIATION_DATA;
	}	
	
	public static DB_ASSOCIATION_DATA Load(byte[] UnpackData)
	{
		DB_ASSOCIATION_DATA protocol = new DB_ASSOCIATION_DATA();
		protocol.Unpack(UnpackData);
		return protocol;
	}
	
	public static DB_ASSOCIATION_DATA Load(string p)
	{
		DB_ASSOCIATION_DATA protocol = new DB_ASSOCIATION_DATA();
		protocol.Parse(p);
		return protocol;
	}
	
	//包数据
	public long lAccountID;	
	public DateTime RefreshDateTime;
	/// <summary>
	/// Six slots is only the starting size: UnpackMembers and DefaultParse replace both arrays with
	/// whatever length the input carries, so code that indexes them should not assume six.
	/// </summary>
	public uint[] unCommodityIDs = new uint[6];
	public byte[] bCommodityPurchaseds = new byte[6];
	
	//打包
	public override void DefaultPack(bool packID)
	{

		BinaryPacker packer = new BinaryPacker();

		if (packID)
		{
			// The ID is written only when packID is true, so DefaultUnpack must get the matching
			// unpackID flag or every later member is read four bytes off.
			packer.PackU32((uint)ID);				
		}

		PackMembers(ref packer);

		Data=packer.GetBuffer();
	}
	
	public override void PackMembers(ref BinaryPacker packer)
	{
		base.PackMembers(ref packer);

		packer.Pack_int64(lAccountID);
		
		packer.PackArray(unCommodityIDs);
		
		packer.PackArray(bCommodityPurchaseds);
		
		// RefreshDateTime is declared first but packed last; the wire order is set here, not by
		// the order of the field declarations.
		packer.Pack_datetime(RefreshDateTime);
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

		UnpackedIndex=unpacker.Index;
		
	}
	
	public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	{
		base.UnpackMembers(ref Unpacker);

		lAccountID=Unpacker.Get_int64();
		
		unCommodityIDs=Unpacker.GetArray_uint32();
	
		bCommodityPurchaseds = Unpacker.GetArray_byte();
		
		RefreshDateTime = Unpacker.Get_datetime();
	}
	
	
	//转化为可打印调试字符串
	public override string DefaultToString()
	{
		string text = base.DefaultToString();
		// A non-empty base string is wrapped as "{...}," so DefaultParse can find where it ends;
		// an empty one adds nothing.
		if(text != string.Empty) text = "{"+text+"},";

		text+=lAccountID.ToString("x")+",";
		
		text+=ArrayToString(unCommodityIDs)+",";

		text += ArrayToString(bCommodityPurchaseds) + ",";
		
		text+=RefreshDateTime.ToString("yyyy/MM/dd HH:mm:ss")+",";
		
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
				// Cuts p just past the first "}," after the base part; if the base parse fails, p
				// keeps its leading '{' and goes on to the field parsers unchanged.
				int EndIndex = sub.IndexOf("},");
				if(EndIndex >=0) p = sub.Substring(EndIndex+2);
			}
		}

		if(!ParseLong(ref p,ref lAccountID))
		{
			return false;
		}		

		if(!ParseArray(ref p,out unCommodityIDs))
		{
			return false;
		}		

		if(!ParseArray(ref p, out bCommodityPurchaseds))
		{
			return false;
		}		
		
		if(!ParseTime(ref p, ref RefreshDateTime)) return false;

		return true;
	}

}

}
