/*
 * Holds one explore record and converts it to bytes and to text and back. The record has a delete
 * flag, a 64-bit login_id, an explore id and an end time, and both forms use that field order.
 * IsExploreEnd compares a time the caller supplies against EndTime, so the caller decides which
 * clock counts as now.
 */
using System;
using TELRELIN.Cryptology;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// DB_EXPLORE_DATA
	/// </summary>
	public class DB_EXPLORE_DATA : ProtocolBase
	{
		/// <summary>
		/// 是否删除
		/// </summary>
		public bool bDelete;
		public long login_id;
		/// <summary>
		/// Written in hex in the text form, as login_id is.
		/// </summary>
		public uint ExploreID;
		/// <summary>
		/// 结束时间
		/// </summary>
		public System.DateTime EndTime = System.DateTime.MinValue;
			
		public DB_EXPLORE_DATA()
		{
			ID = ProtocolID.DB_EXPLORE_DATA;
		}
		
		public static DB_EXPLORE_DATA Load(byte[] UnpackData)
		{
			DB_EXPLORE_DATA Object = new DB_EXPLORE_DATA();
			
			Object.Unpack(UnpackData);
			
			return Object;
		}
		
		public static DB_EXPLORE_DATA Load(string p)
		{
			DB_EXPLORE_DATA Object = new DB_EXPLORE_DATA();
			
			Object.Parse(p);
			
			return Object;
		}

		#region packing and unpacking

		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();
			if(packID)
			{
				Packer.PackU32((uint)(ID));
			}
			
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
			
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			packer.Pack_boolean(bDelete);
			packer.Pack_int64(login_id);
			packer.Pack_uint32(ExploreID);
			// EndTime comes last in bytes as in text; UnpackMembers and DefaultParse read the four
			// fields in this same order.
			packer.Pack_datetime(EndTime);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
			UnpackMembers(ref Unpacker);
			
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			bDelete = Unpacker.Get_boolean();
			login_id = Unpacker.Get_int64();
			ExploreID = Unpacker.Get_uint32();
			EndTime = Unpacker.Get_datetime();
		}

		#endregion

		#region ToString and Parse
		
		public override string DefaultToString ()
		{
			string Result = base.DefaultToString ();
			
			if(Result != string.Empty)
			{
				Result = "{" + Result + "}," ;
			}

			// The flag is written as 1 or 0 rather than True or False.
			Result += bDelete ? "1," : "0," ;
			Result = Result + login_id.ToString("x") + "," ;
			Result = Result + ExploreID.ToString("x") + "," ;
			// Seconds are the finest unit kept, so a text round trip drops milliseconds; the '/'
			// in the format becomes the current culture's date separator.
			Result = Result + EndTime.ToString("yyyy/MM/dd HH:mm:ss") + "," ;

			return Result;
		}
		
		public override bool DefaultParse (ref string p)
		{
			// An empty string succeeds and leaves every field unchanged, including EndTime at
			// MinValue.
			if(p == string.Empty)
				return true;			
			
			if(p[0] == '{')
			{
				string str = p.Substring(1);
				if(base.DefaultParse(ref str))
				{
					int Index = str.IndexOf("},");
					if(Index >= 0)
					{
						p = str.Substring(Index + 2);
					}
				}
			}

			if(false == ParseBool(ref p, ref bDelete))
				return false;
			if(false == ParseLong(ref p, ref login_id))
				return false;
			if(false == ParseUInt(ref p, ref ExploreID))
				return false;
			// Reads the time in the form that DefaultToString wrote it.
			if(false == ParseTime(ref p, ref EndTime))
				return false;
			
			return true;
		}

		#endregion

		#region 自定义

		/// <summary>
		/// Returns true once SystemTime reaches EndTime: with EndTime 12:00:00, passing 12:00:00
		/// gives true and 11:59:59 gives false. A record whose EndTime was never set stays at
		/// MinValue, so it reports as ended for any time. DateTime comparison looks only at ticks,
		/// so both values should come from the same kind of clock.
		/// </summary>
		public bool IsExploreEnd(DateTime SystemTime)
		{
			return SystemTime >= EndTime;
		}

		#endregion
	}

}
