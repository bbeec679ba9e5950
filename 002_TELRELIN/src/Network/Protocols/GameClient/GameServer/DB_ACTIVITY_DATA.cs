#region Header
/*
 *	File Name:              DB_ACTIVITY_DATA.cs
 *	Description:            活动数据库表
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
	//活动数据类
	public class DB_ACTIVITY_DATA : ProtocolBase
	{
		#region FIELDS
		/// <summary>
		/// These are values for the type field. The param0 to param5 slots are read under different
		/// names in the property regions further down, with one set of names per kind of activity.
		/// </summary>
		public const int VESTIGES           = 1;    // 寻访
		public const int DRAW               = 2;    // 抽将
		public const int COMBINE            = 3;    // 合成
		public const int WORLD_BOSS         = 4;    // 世界BOSS
		public const int DRAW_ITEM          = 5;    // 抽道具
		public const int VESTIGES_ITEM      = 6;    // 寻访道具
		public const int EXPLORE            = 7;    // 探索
		public const int SELL               = 8;    // 卖装备
        public const int POINT_SELL         = 9;    // 卖装备获得积分加成活动
		public const int POINT_ADD          = 10;   // 副本给积分
		public const int REPUTATION_DRAW    = 11;   // 声望兑换将魂积分加成
		public const int POINT_DRAW         = 12;   // 单个抽将不同积分加成
		public const int SPECIAL_DRAW1      = 13;   // 特殊抽将，概率不同，积分不同，道具不同
		public const int SPECIAL_DRAW2      = 14;
		public const int SPECIAL_DRAW3      = 15;
		public const int SPECIAL_DRAW4      = 16;
        public const int MAIN_STORY_ADD_POINT = 17;     // 主线副本给积分
        public const int ISLAND_ADD_POINT = 18; // 离岛寻访给积分

        public const int GUILD_BOSS         = 19;   //工会Boss活动
        public const int LIMITED_POINT      = 20;   // 限时积分活动
        public const int DRAW_HERO          = 21;   // 抽将翻倍时间（前端界面2用）
        public const int DRAW_EQUIP         = 22;   // 抽装备翻倍时间（前端界面3用）
        public const int FRIEND_DRAW_HERO   = 23;   // 好友寻访翻倍时间（前端界面4用）
        public const int FRIEND_DRAW_EQUIP  = 24;   // 好友抽道具翻倍时间（前端界面5用）
        public const int MINERAL_WAR        = 25;   //矿石战(对战)活动
		public const int ACTIVITY_WORLD_BOSS = 26;
		/// <summary>The activity types above under the names that MainScreenControll uses.</summary>
		public enum ACTIVITY_TYPE : byte { WORLDBOSS = WORLD_BOSS, ACTIVITY_WORLDBOSS = ACTIVITY_WORLD_BOSS }
        public const int SAVE_POINT_ACTIVITY = 27;  //存储的积分换兑积分活动
        public const int SPECIAL_SHOP_ACTIVITY = 28;//特殊商店活动
		public const int DRAW_DISCOUNT_A    = 29;   //优惠卷等级A
		public const int DRAW_DISCOUNT_B    = 30;   //优惠卷等级B
		public const int DRAW_DISCOUNT_C    = 31;   //优惠卷等级C
		public const int HERO_SPECIAL_DRAW  = 32;   //宗谱抽将
		public const int EQUIP_SPECIAL_DRAW = 33;	//宗谱抽装备

		/// <summary>
		/// Field order here is the wire and text order used by all four serialization methods; keep
		/// those methods in step when changing a field.
		/// </summary>
		public uint		id					= 0;	// 编号
		/// <summary>
		/// date_start and date_end bound the whole activity. IsActive treats the range as
		/// half-open: it is active from date_start up to, but not including, date_end.
		/// </summary>
		public DateTime	date_start			= DateTime.MinValue;
		public DateTime	date_end			= DateTime.MinValue;
		/// <summary>
		/// The weekly window is encoded as day*100+hour, with days counted as DayOfWeek counts them
		/// (0 is Sunday), so 310 is day 3 at 10:00. IsActive compares against this code directly,
		/// and the time methods below convert it into hours from the start of the week.
		/// </summary>
		public int		time_start			= 0;	// 每周开始时间
		public int		time_end			= 0;	// 每周结束时间
		public byte		type				= 0;    // 活动类型
		public uint		target				= 0;    // 道具目标,寻访,合成种类,抽类型 双倍掉落
		/// <summary>
		/// The six general slots are packed, printed and parsed as signed 32-bit ints, whatever
		/// type a property later reads them as.
		/// </summary>
		public int		param0				= 0;
		public int		param1				= 0;
		public int		param2				= 0;
		public int		param3				= 0;
		public int		param4				= 0;
		public int		param5				= 0;
		#endregion

		#region METHODS
		// 构造函数
		public DB_ACTIVITY_DATA()
		{
			ID = ProtocolID.DB_ACTIVITY_DATA;
		}

		// 重写的Load和Parse方法
		public static DB_ACTIVITY_DATA Load(byte[] UnpackData)
		{
			DB_ACTIVITY_DATA pks = new DB_ACTIVITY_DATA();
            pks.Unpack(UnpackData);
			return pks;
		}
		
		public static DB_ACTIVITY_DATA Load(string p)
		{
			DB_ACTIVITY_DATA pks = new DB_ACTIVITY_DATA();
			pks.Parse(p);
			return pks;
		}
		
		// ProtocolBase类虚成员重载入口
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			
			// This is an optional ID prefix; the reader must pass the same choice as unpackID in
			// DefaultUnpack.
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

			// After the base members the layout is: id, the two dates, the two window ints, one
			// byte for type, target, then the six params. UnpackMembers reads exactly this
			// sequence.
			packer.Pack_uint32(id);
			packer.Pack_datetime(date_start);
			packer.Pack_datetime(date_end);
			packer.Pack_int32(time_start);
			packer.Pack_int32(time_end);
			packer.Pack_byte(type);
			packer.Pack_uint32(target);
			packer.Pack_int32(param0);
			packer.Pack_int32(param1);
			packer.Pack_int32(param2);
			packer.Pack_int32(param3);
			packer.Pack_int32(param4);
			packer.Pack_int32(param5);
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
			
			// UnpackedIndex marks where this record's bytes end, which matters when it is one
			// element of an array inside another message, as in M2C_GetActivity.
			UnpackedIndex = unpacker.Index;
		}

		// ProtocolBase类虚成员重载入口
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

			id			= Unpacker.Get_uint32();			
			date_start	= Unpacker.Get_datetime();			
			date_end	= Unpacker.Get_datetime();			
			time_start	= Unpacker.Get_int32();	
			time_end	= Unpacker.Get_int32();	
			type		= Unpacker.Get_byte();
			target		= Unpacker.Get_uint32();
			param0		= Unpacker.Get_int32();
			param1		= Unpacker.Get_int32();
			param2		= Unpacker.Get_int32();
			param3		= Unpacker.Get_int32();
			param4		= Unpacker.Get_int32();
			param5		= Unpacker.Get_int32();
		}

		// ProtocolBase类虚成员重载入口
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			
			if ( str != string.Empty )
				str = "{" + str + "}" + ",";				

			str += id.ToString("x") + ",";			
			// Dates use a fixed format and all other values use lowercase hex. A negative value
			// prints in its two's complement form, so a param of -1 becomes ffffffff.
			str += date_start.ToString("yyyy/MM/dd HH:mm:ss") + ",";			
			str += date_end.ToString("yyyy/MM/dd HH:mm:ss") + ",";			
			str += time_start.ToString("x") + ",";			
			str += time_end.ToString("x") + ",";
			str += type.ToString("x") + ",";
			str += target.ToString("x") + ",";
			str += param0.ToString("x") + ",";
			str += param1.ToString("x") + ",";
			str += param2.ToString("x") + ",";
			str += param3.ToString("x") + ",";
			str += param4.ToString("x") + ",";
			str += param5.ToString("x") + ",";
			return str;
		}

		// ProtocolBase类虚成员重载入口
		public override bool DefaultParse(ref string p)
		{
			if ( p == string.Empty )
				return true;
			
			//分离出基类的解析部分
			if ( p[0] == '{' )
			{
				// The {base}, prefix is stripped only when the base part parses. Parsing then
				// continues with the text after the first "},".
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
	
			if (!ParseUInt(ref p, ref id))														return false;
			if (!ParseTime(ref p, ref date_start))												return false;
			if (!ParseTime(ref p, ref date_end))												return false;
			if (!ParseInt(ref p, ref time_start))												return false;
			if (!ParseInt(ref p, ref time_end))													return false;
			if (!ParseByte(ref p, ref type))													return false;
			if (!ParseUInt(ref p, ref target))													return false;
			if (!ParseInt(ref p, ref param0))													return false;
			if (!ParseInt(ref p, ref param1))													return false;
			if (!ParseInt(ref p, ref param2))													return false;
			if (!ParseInt(ref p, ref param3))													return false;
			if (!ParseInt(ref p, ref param4))													return false;
			if (!ParseInt(ref p, ref param5))													return false;
			return true;
		}

		#region VESTIGES 寻访活动参数
		public int VestigesMoney {
			get { return param0; }
		}

		public int VestigesExp {
			get { return param1; }
		}
		public int VestigesDrop {
			get { return param2; }
		}

		public int VestigesDecAP {
			get { return param3; }
		}
		#endregion

		#region DRAW 抽将道具活动参数
		public int DrawOneFree {
			get { return param0; }
		}
		public int DrawTenFree {
			get { return param1; }
		}
		public int DrawOnePoint {
			get { return param2; }
		}
		public int DrawTenPoint {
			get { return param3; }
		}
		public int DrawOneSpecial {
			get { return param4; }
		}
		public int DrawTenSpecial {
			get { return param5; }
		}
		#endregion

		#region COMBINE 合成活动参数
		public int CombineBigSuccess {
			get { return param0; }
		}
		public int CombineSuperSuccess {
			get { return param1; }
		}
		public int CombineSkillUp {
			get { return param2; }
		}
		#endregion

		#region DRAW_ITEM 抽道具
		/// <summary>
		/// The uint casts reinterpret the stored int, so a negative slot comes back as a large
		/// value: -1 gives 4294967295.
		/// </summary>
		public uint DrawItem1 {
			get { return (uint)param0; }
		}
		public uint DrawItem2 {
			get { return (uint)param1; }
		}
		public uint DrawItem3 {
			get { return (uint)param2; }
		}
		public uint DrawItem4 {
			get { return (uint)param3; }
		}
		public uint DrawItem5 {
			get { return (uint)param4; }
		}
		public uint DrawItem6 {
			get { return (uint)param5; }
		}
		#endregion
		#region VESTIGES_ITEM 寻访道具
		public uint VesHero {
			get { return (uint)param0; }
		}
		/// <summary>
		/// The byte cast keeps only the low 8 bits, so a stored 300 comes back as 44.
		/// </summary>
		public byte VesHeroRank {
			get { return (byte)param1; }
		}
		public uint VesItem {
			get { return (uint)param2; }
		}
		public int VesCount {
			get { return param3; }
		}
		#endregion
		#region DROP 探索
		public int DropUpRate {
			get { return param0; }
		}
		#endregion
		#region SELL 出售
		/// <summary>
		/// SellUpRate and Point both return param0, so a single slot serves both names.
		/// </summary>
		public int SellUpRate {
			get { return param0; }
		}

		public int Point {
			get { return param0; }
		}
		#endregion
		#region ADDPOINT 添加积分
		public int MailAwardType {
			get { return param1; }
		}
		public int MailAwardId {
			get { return param2; }
		}
		public int MailAwardNum {
			get { return param3; }
		}
		#endregion
		#region DRAW 抽将
		public bool DrawOpen {
			// Any positive value means open; zero and negative values mean closed.
			get { return param0 > 0 ? true : false; }
		}
		public bool TenDrawOpen {
			get { return param1 > 0 ? true : false; }
		}
		/// <summary>
		/// Banner and Pos return param2 and param4 unchanged, the same slots that the earlier DRAW
		/// region reads as DrawOnePoint and DrawOneSpecial.
		/// </summary>
		public int Banner {
			get { return param2; }
		}
		public bool TenDrawHandselOpen {
			get { return param3 > 0 ? true : false; }
		}
		public int Pos {
			get { return param4; }
		}
		#endregion
		#region SPECIAL_DRAW 特殊抽将
		public int AddPoint {
			get { return param0; }
		}
		public int AddRate {
			get { return param1; }
		}
		#endregion

		#region Remains 活动持续时间
		/// <summary>
		/// Returns the time from t until the current or next weekly window ends, capped at
		/// date_end. The span is measured from t even when t falls before the window opens.
		/// </summary>
		public TimeSpan Remains(DateTime t) 
		{
			// With this pair of window values the weekly window is skipped, and only date_end
			// limits the result.
			if( time_start == 0 && time_end == 24*26 )	// 0:00-24:00 等于无限制
			{
				return date_end - t;
			}
			
			// Steps back DayOfWeek days from t's date to reach midnight of day 0 of t's week.
			DateTime monday = t.Date.AddDays( -(int)t.DayOfWeek );
			// Converts the day*100+hour code into hours: 310 gives 3*24+10 = 82 hours after that
			// midnight, and 322 gives 94.
			DateTime start = monday.AddHours(time_start / 100 * 24 + time_start % 100);
			DateTime end = monday.AddHours(time_end / 100 * 24 + time_end % 100);
			// Moves the window forward a week at a time while t is past both ends. With a window
			// of 310 to 322 and t on day 4, start and end move to day 3 of the next week; if t is
			// inside the window, nothing moves.
			while( t > start && t > end ) 
			{
				start = start.AddDays(7);
				end = end.AddDays(7);
			}

			// The end of the weekly window is capped by the activity's overall end date.
			if( end > date_end )
			{
				return date_end - t;
			}
			return end - t;
		}

		/// <summary>
		/// Returns the start of the first weekly window that has not ended by t and does not begin
		/// before date_start; date_end is not checked here.
		/// </summary>
		public DateTime StartTime(DateTime t) 
		{
			DateTime monday = t.Date.AddDays( -(int)t.DayOfWeek );
			DateTime start = monday.AddHours(time_start / 100 * 24 + time_start % 100);
			DateTime end = monday.AddHours(time_end / 100 * 24 + time_end % 100);
			// Example: with a window of 310 to 322, date_start on day 5 of this week and t on day
			// 1, start is earlier than date_start, so both move forward a week and land on day 3
			// of the next week at 10:00.
			while( t > end || date_start > start ) 
			{
				start = start.AddDays(7);
				end = end.AddDays(7);
			}

			return start;
		}

		/// <summary>
		/// Returns the end of the current or next weekly window after t, capped at date_end. Only
		/// the end is tracked, since the start does not affect the result.
		/// </summary>
		public DateTime EndTime(DateTime t) 
		{
			DateTime monday = t.Date.AddDays( -(int)t.DayOfWeek );
			DateTime end = monday.AddHours(time_end / 100 * 24 + time_end % 100);
			// Steps forward a week at a time until end is not before t. With t on day 6 and
			// time_end 322, the result is day 3 of the next week at 22:00.
			while( t > end ) 
			{
				end = end.AddDays(7);
			}

			if( end > date_end )
			{
				return date_end;
			}

			return end;
		}

		public bool IsActive(DateTime t) 
		{
			// Outside the overall date range the activity is never active, whatever the weekly
			// window says.
			if( t >= date_end ||
			    t < date_start ) 
			{
				return false;
			}

			// Builds the same day*100+hour code as the window fields, ignoring minutes. Day 2 at
			// 14:45 gives 214, which counts as active when time_start <= 214 < time_end.
			int now = (int)t.DayOfWeek * 100 + t.Hour;
			return now >= time_start && now < time_end;
		}

		#endregion
		#endregion
	}
}
