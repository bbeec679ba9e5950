#region Header
/*
 *	File Name:              DB_LIMITPOINT_DATA.cs
 *	Description:            限时积分活动数据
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
	//限时积分活动数据类
	public class DB_LIMITPOINT_DATA : ProtocolBase
	{
		/// <summary>
		/// The wire and text order differs from the declaration order: LimitPointRecords is
		/// serialized right after Vestiges_id and before Boss_Blood. All four serialization methods
		/// must keep that same sequence.
		/// </summary>
		public long UniqueID;        //玩家与限时积分活动关联的动态键
        public long	Player_id;       //玩家ID
        public uint	Vestiges_id;     //寻访ID
        public long	Boss_Blood;      //BOSS剩余总血量
        public long	Score;           //当前分值 
		public int Count;            //已挑战次数
        public long	UpdataTime;      //上次挑战时间
        /// <summary>
        /// Starts as an empty array, not null, and is replaced wholesale by both UnpackMembers and
        /// DefaultParse.
        /// </summary>
        public DB_POINT_RECORD[] LimitPointRecords = new DB_POINT_RECORD[0];

		// 构造函数
		public DB_LIMITPOINT_DATA()
		{
			ID = ProtocolID.DB_LIMITPOINT_DATA;
		}

		// 重写的Load和Parse方法
		public static DB_LIMITPOINT_DATA Load(byte[] UnpackData)
		{
            DB_LIMITPOINT_DATA pks = new DB_LIMITPOINT_DATA();
			pks.Unpack(UnpackData);
			return pks;
		}
		
		public static DB_LIMITPOINT_DATA Load(string p)
		{
            DB_LIMITPOINT_DATA pks = new DB_LIMITPOINT_DATA();
			pks.Parse(p);
			return pks;
		}
		
		// ProtocolBase类虚成员重载入口
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			
			// A buffer packed without the ID must also be unpacked with unpackID false, so that
			// the member fields line up.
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

			packer.Pack_int64(UniqueID);	
			packer.Pack_int64(Player_id);	
			packer.Pack_uint32(Vestiges_id);
            // The records are written as a nested array of DB_POINT_RECORD, and UnpackMembers
            // reads them back with the same element type at the same position.
            packer.PackArray(LimitPointRecords);
			packer.Pack_int64(Boss_Blood);	
			packer.Pack_int64(Score);	
			packer.Pack_int32(Count);	   
			packer.Pack_int64(UpdataTime);	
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

			UniqueID = Unpacker.Get_int64();
			Player_id = Unpacker.Get_int64();
			Vestiges_id	= Unpacker.Get_uint32();
			// Replaces the field with the array the unpacker returns, so no entries from earlier
			// contents survive.
			LimitPointRecords	= Unpacker.GetArray_ProtocolBase<DB_POINT_RECORD>();
			Boss_Blood = Unpacker.Get_int64();
			Score	= Unpacker.Get_int64 ();
			Count	= Unpacker.Get_int32();
			UpdataTime = Unpacker.Get_int64();
		}

		// ProtocolBase类虚成员重载入口
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			
			if ( str != string.Empty )
				str = "{" + str + "}" + ",";				

			str += UniqueID.ToString("x") + ",";
			str += Player_id.ToString("x") + ",";
			str += Vestiges_id.ToString("x") + ",";
            // The nested records are printed by ArrayToString in the same position they hold on
            // the wire, between Vestiges_id and Boss_Blood, which is where DefaultParse expects
            // them.
            str += ArrayToString(LimitPointRecords) + ",";
			str += Boss_Blood.ToString("x") + ",";
			str += Score.ToString("x") + ",";
			str += Count.ToString("x") + ",";
			str += UpdataTime.ToString("x") + ",";
			return str;
		}

		// ProtocolBase类虚成员重载入口
		public override bool DefaultParse(ref string p)
		{
			// Empty text counts as success and changes nothing.
			if ( p == string.Empty )
				return true;
			
			//分离出基类的解析部分
			if ( p[0] == '{' )
			{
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
	
			if (!ParseLong(ref p, ref UniqueID))			     return false;
			if (!ParseLong(ref p, ref Player_id))		     return false;
			if (!ParseUInt(ref p, ref Vestiges_id))			 return false;
			// Because ParseArray takes an out parameter, this call always assigns
			// LimitPointRecords, discarding the previous array.
			if (!ParseArray(ref p, out LimitPointRecords))			        return false;
			if (!ParseLong(ref p, ref Boss_Blood))			 return false;
			if (!ParseLong(ref p, ref Score))			     return false;
			if (!ParseInt(ref p, ref Count))	             return false;	            
            if (!ParseLong(ref p, ref UpdataTime))			 return false;
			return true;
		}
	}
}
