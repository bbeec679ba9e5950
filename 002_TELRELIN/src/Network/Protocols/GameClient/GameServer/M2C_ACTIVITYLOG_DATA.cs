#region Header
/*
 *	File Name:              M2C_ACTIVITYLOG_DATA.cs
 *	Description:            活动日志历史数据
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
	//活动日志数据类
	public class M2C_ACTIVITYLOG_DATA : ProtocolBase
	{
		#region FIELDS
		/// <summary>
		/// Only lUpdateTime has an explicit initial value; the other fields start at zero. The
		/// declaration order here is the order that all four serialization methods use.
		/// </summary>
		public long		lPlayerID;	    //玩家ID
		public int      nActivityID;    //活动ID
		public byte     cType;          //活动类型
		public int      nBattleID;      //上次挑战关卡
		public byte		cScore;			//分数等级 
		public DateTime	lUpdateTime 	= DateTime.MinValue;	//上次挑战时间
		#endregion

		#region METHODS
		// 构造函数
		public M2C_ACTIVITYLOG_DATA()
		{
			ID = ProtocolID.M2C_ACTIVITYLOG_DATA;
		}

		// 重写的Load和Parse方法
		public static M2C_ACTIVITYLOG_DATA Load(byte[] UnpackData)
		{
			M2C_ACTIVITYLOG_DATA pks = new M2C_ACTIVITYLOG_DATA();
			pks.Unpack(UnpackData);
			return pks;
		}
		
		public static M2C_ACTIVITYLOG_DATA Load(string p)
		{
			M2C_ACTIVITYLOG_DATA pks = new M2C_ACTIVITYLOG_DATA();
			pks.Parse(p);
			return pks;
		}
		
		// ProtocolBase类虚成员重载入口
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			
			// The ID prefix is written only on request, and the unpacking side must make the same
			// choice.
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			
			//打包成员到packer中
			PackMembers(ref packer);
			
			Data = packer.GetBuffer();
		}

		// ProtocolBase类虚成员重载入口
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

			// The layout is: a 64-bit player id, a 32-bit activity id, the type byte, a 32-bit
			// battle id, the score byte, then the date. UnpackMembers must read the same widths in
			// the same order, or every later field shifts.
			packer.Pack_int64(lPlayerID);	
			packer.Pack_int32(nActivityID);
			packer.Pack_byte(cType);
			packer.Pack_int32(nBattleID);
			packer.Pack_byte(cScore);	
			packer.Pack_datetime(lUpdateTime);	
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
			
			// Records where this record's bytes end in the buffer.
			UnpackedIndex = unpacker.Index;
		}

		// ProtocolBase类虚成员重载入口
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

			lPlayerID	    = Unpacker.Get_int64();
			nActivityID     = Unpacker.Get_int32();
			cType	        = Unpacker.Get_byte();
			nBattleID	    = Unpacker.Get_int32();
			cScore	        = Unpacker.Get_byte();
			lUpdateTime		= Unpacker.Get_datetime();
		}

		// ProtocolBase类虚成员重载入口
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			
			if ( str != string.Empty )
				str = "{" + str + "}" + ",";				

			// The long id prints in lowercase hex, and a negative value appears in two's
			// complement form: -1 becomes ffffffffffffffff.
			str += lPlayerID.ToString("x") + ",";			
			str += nActivityID.ToString("x") + ",";			
			str += cType.ToString("x") + ",";			
			str += nBattleID.ToString("x") + ",";			
			str += cScore.ToString("x") + ",";			
			str += lUpdateTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";			
			return str;
		}

		// ProtocolBase类虚成员重载入口
		public override bool DefaultParse(ref string p)
		{
			// Empty text counts as success and leaves the fields unchanged.
			if ( p == string.Empty )
				return true;
			
			//分离出基类的解析部分
			if ( p[0] == '{' )
			{
				// A leading {base}, part is removed when the base parser accepts it.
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
	
			// Fields are read back in the order DefaultToString wrote them, and parsing stops at
			// the first failure.
			if (!ParseLong(ref p, ref lPlayerID))			    return false;
			if (!ParseInt(ref p, ref nActivityID))				return false;
			if (!ParseByte(ref p, ref cType))					return false;
			if (!ParseInt(ref p, ref nBattleID))				return false;
			if (!ParseByte(ref p, ref cScore))					return false;
			if (!ParseTime(ref p, ref lUpdateTime))				return false;
			return true;
		}
		#endregion
	}
}
