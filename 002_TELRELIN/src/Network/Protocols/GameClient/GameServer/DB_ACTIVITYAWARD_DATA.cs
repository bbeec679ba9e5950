#region Header
/*
 *	File Name:              DB_ACTIVITYAWARD_DATA.cs
 *	Description:            活动奖励设置表
 */
#endregion

#region Using
using System.IO;
using System;
using System.Xml.Serialization;
using TELRELIN.UnityFrame.LocalStore;
#endregion

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	//活动奖励类
	public class DB_ACTIVITYAWARD_DATA : ProtocolBase
	{
		#region FIELDS
		/// <summary>
		/// The fields below are serialized in exactly this order by PackMembers, UnpackMembers,
		/// DefaultToString and DefaultParse; adding, removing or reordering one means changing all
		/// four together, or data written in the old order is read into the wrong fields.
		/// </summary>
		public uint		lUniqueID	    = 0;					//唯一键
		public string	Name			= string.Empty;			//名称
		public string	Condition		= string.Empty;			//达成条件
		public byte		Type			= 0;					//类型
		public DateTime	RegTime 		= DateTime.MinValue;	//注册时间
		public DateTime	StartTime 		= DateTime.MinValue;	//开始时间
		public DateTime	ExpireTime 		= DateTime.MinValue;	//过期时间
		public uint		Reputation		= 0;					//声望
		public uint		Money			= 0;					//金币
		public uint		Point			= 0;					//积分
		public uint		AP				= 0;					//体力
		public uint		Exp				= 0;					//经验
		public uint		Item			= 0;					//道具
		public uint		Hero			= 0;					//武将
		public byte		Rank			= 0;					//武将品级
		public byte		HeroType		= 0;					//武将类型
		public byte		Element			= 0;					//武将属性
		public uint		Peculiarity		= 0;					//武将特性
		public uint		Skill			= 0;					//武将技能
		public int		Level			= 0;					//武将等级
		#endregion

		#region METHODS
		// 构造函数
		public DB_ACTIVITYAWARD_DATA()
		{
			// Sets the protocol ID that DefaultPack writes as the leading 32-bit value when packID
			// is true.
			ID = ProtocolID.DB_ACTIVITYAWARD_DATA;
		}

		// 重写的Load和Parse方法
		public static DB_ACTIVITYAWARD_DATA Load(byte[] UnpackData)
		{
			// Each call builds a fresh instance and hands the bytes to ProtocolBase.Unpack, so one
			// object is never reused across messages.
			DB_ACTIVITYAWARD_DATA pks = new DB_ACTIVITYAWARD_DATA();
			pks.Unpack(UnpackData);
			return pks;
		}
		
		public static DB_ACTIVITYAWARD_DATA Load(string p)
		{
			DB_ACTIVITYAWARD_DATA pks = new DB_ACTIVITYAWARD_DATA();
			pks.Parse(p);
			return pks;
		}
		
		// ProtocolBase类虚成员重载入口
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			
			// The ID prefix is optional. A buffer packed with packID false must be unpacked with
			// unpackID false, or the start of the member data is read as the ID and every later
			// field shifts.
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			
			//打包成员到packer中
			PackMembers(ref packer);
			
			// Each call builds a new packer, so Data is replaced on every call rather than
			// appended to.
			Data = packer.GetBuffer();
		}

		// ProtocolBase类虚成员重载入口
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Base members are written first, then this class's fields; UnpackMembers reads them
			// back in the same sequence.
			base.PackMembers(ref packer);

			packer.Pack_uint32(lUniqueID);			
			packer.Pack_string(Name);
			packer.Pack_string(Condition);

			// The widths vary: Type, Rank, HeroType and Element are single bytes, Level is signed
			// 32-bit and the rest are unsigned 32-bit. Each one matches a Get_ call in
			// UnpackMembers.
			packer.Pack_byte(Type);
			packer.Pack_datetime(RegTime);	
			packer.Pack_datetime(StartTime);		
			packer.Pack_datetime(ExpireTime);		
			packer.Pack_uint32(Reputation);
			packer.Pack_uint32(Money);
			packer.Pack_uint32(Point);
			packer.Pack_uint32(AP);
			packer.Pack_uint32(Exp);
			packer.Pack_uint32(Item);
			packer.Pack_uint32(Hero);
			packer.Pack_byte(Rank);

			packer.Pack_byte(HeroType);
			packer.Pack_byte(Element);
			packer.Pack_uint32(Peculiarity);
			packer.Pack_uint32(Skill);
			packer.Pack_int32(Level);
		}

		// ProtocolBase类虚成员重载入口
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			
			if (unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}

			//从unpacker中解包到成员中
			UnpackMembers(ref unpacker);
			
			// Records how far the unpacker advanced, so a caller can tell where this record's
			// bytes end inside a larger buffer.
			UnpackedIndex = unpacker.Index;
		}

		// ProtocolBase类虚成员重载入口
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

			lUniqueID			=Unpacker.Get_uint32();
			Name				=Unpacker.Get_string();
			Condition			=Unpacker.Get_string();

			Type				=Unpacker.Get_byte();
			RegTime 			=Unpacker.Get_datetime();
			StartTime 			=Unpacker.Get_datetime();
			ExpireTime 			=Unpacker.Get_datetime();
			Reputation			=Unpacker.Get_uint32();
			Money				=Unpacker.Get_uint32();
			Point				=Unpacker.Get_uint32();
			AP					=Unpacker.Get_uint32();
			Exp					=Unpacker.Get_uint32();
			Item				=Unpacker.Get_uint32();
			Hero				=Unpacker.Get_uint32();
			Rank				=Unpacker.Get_byte();

			HeroType			=Unpacker.Get_byte();
			Element				=Unpacker.Get_byte();
			Peculiarity			=Unpacker.Get_uint32();
			Skill				=Unpacker.Get_uint32();
			Level				=Unpacker.Get_int32();

		}

		// ProtocolBase类虚成员重载入口
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			
			// A non-empty base part is wrapped as {base}, so that DefaultParse can split it off at
			// the first "},".
			if ( str != string.Empty )
				str = "{" + str + "}" + ",";				

			// Integers are written in lowercase hex with no prefix, so Money 1000 becomes 3e8.
			// Every field, including the last, is followed by a comma.
			str += lUniqueID.ToString("x") + ",";
			str += Name + ",";
			str += Condition + ",";
			str += Type.ToString("x") + ",";
			// Dates use the fixed yyyy/MM/dd HH:mm:ss form, so fractions of a second are not kept.
			str += RegTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";			
			str += StartTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";			
			str += ExpireTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";			
			str += Reputation.ToString("x") + ",";			
			str += Money.ToString("x") + ",";			
			str += Point.ToString("x") + ",";			
			str += AP.ToString("x") + ",";			
			str += Exp.ToString("x") + ",";			
			str += Item.ToString("x") + ",";			
			str += Hero.ToString("x") + ",";			
			str += Rank.ToString("x") + ",";			
			
			str += HeroType.ToString("x") + ",";			
			str += Element.ToString("x") + ",";			
			str += Peculiarity.ToString("x") + ",";			
			str += Skill.ToString("x") + ",";			
			str += Level.ToString("x") + ",";
			return str;
		}

		// ProtocolBase类虚成员重载入口
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves every field at its current value.
			if ( p == string.Empty )
				return true;
			
			//分离出基类的解析部分
			if ( p[0] == '{' )
			{
				// For example, with "{b},3e8,..." the base parser receives "b},3e8,...". If that
				// parse succeeds, p becomes "3e8,...", the text after the first "},".
				string rp = p.Substring(1);
				if( base.DefaultParse(ref rp) )
				{
					int n = rp.IndexOf("},");
					if ( n >= 0 )
					{
						p = rp.Substring(n+2);
					}
				}
			}


			// Each Parse call takes one field off the front of p, in the order DefaultToString
			// wrote them. The first failure returns false, and the fields after it are not
			// touched.
			if (!ParseUInt(ref p, ref lUniqueID))		return false;
			if (!ParseString(ref p, ref Name))          return false;
			if (!ParseString(ref p, ref Condition))     return false;

			if (!ParseByte(ref p, ref Type))					return false;
			if (!ParseTime(ref p, ref RegTime))					return false;
			if (!ParseTime(ref p, ref StartTime))				return false;
			if (!ParseTime(ref p, ref ExpireTime))				return false;
			if (!ParseUInt(ref p, ref Reputation))				return false;
			if (!ParseUInt(ref p, ref Money))					return false;
			if (!ParseUInt(ref p, ref Point))					return false;
			if (!ParseUInt(ref p, ref AP))						return false;
			if (!ParseUInt(ref p, ref Exp))						return false;
			if (!ParseUInt(ref p, ref Item))					return false;
			if (!ParseUInt(ref p, ref Hero))					return false;
			if (!ParseByte(ref p, ref Rank))					return false;
			
			if (!ParseByte(ref p, ref HeroType))				return false;
			if (!ParseByte(ref p, ref Element))					return false;
			if (!ParseUInt(ref p, ref Peculiarity))				return false;
			if (!ParseUInt(ref p, ref Skill))					return false;
			if (!ParseInt(ref p, ref Level))    			    return false;
			return true;
		}
        #endregion
    }
}
