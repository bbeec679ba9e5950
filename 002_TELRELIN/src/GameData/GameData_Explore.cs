using ArrayData = System.Collections.Hashtable;

namespace TELRELIN.GameData
{
	public class _EXPLOREDATA_ : _GAMEDATA_<_EXPLOREDATA_>
	{
		public string pName = GetString( "name" );
		public int Money = GetInt( "money" );
		public uint FriendPoint = GetUInt( "feelingpoint" );
		public uint GetItemID = GetUInt( "getitemid" );
		public uint GetHeroID = GetUInt( "getheroid" );
	}
	
	public class _EXPLOREMAPDATA_ : _GAMEDATA_<_EXPLOREMAPDATA_>
	{
		/// <summary>
		/// Numbering starts at 1, so a stored 0 matches no member.
		/// </summary>
		public enum MapType : byte
		{
			Ice = 1 , //冰雪
			Fire , //烈火
			Thounder , //雷電
			Light , //光明
			Hell , //地獄
			// Names that ExploreWnd uses, after the buttons that pick them; NORMAL_MAP is no map.
			_TYPE_ICE = Ice, _TYPE_FRAME = Fire, _TYPE_DIANHUA_PLATFORM = Thounder, _TYPE_COCO_ISLAND = Light,
			_TYPE_HELL_FLOOR = Hell, NORMAL_MAP = 0,
		}

		public const int MAX_HERO_NUMBER = 5;  //Max hero number we can use.
		public string Name = GetString( "name" );
		public string pAtlas = GetString( "atlas" );
		public string pSprite = GetString( "sprite" );
		public uint ExploreTime = GetUInt( "time" );
		public uint unGetTreasureCount = GetUInt( "get_treasure_count" );
		public int nSpeedUpNeedCost = GetInt( "speedup_needcost" );
		/// <summary>
		/// exploreid and prob come from separate columns and are read independently of each other.
		/// </summary>
		public uint[] ExploreID = GetUIntArray( "exploreid" );
		public int[] nprobs = GetIntArray( "prob" );
	}
}
