/*
 * Loads tutorial steps keyed by id, then builds two static indexes: steps grouped by group id, and
 * group ids grouped by the start type of each group's first step. Load must finish before the
 * static getters are used, since they read only these indexes, and each Load clears and rebuilds
 * both. Within a group, steps keep the order GetDataList yields. That order decides which step is
 * the start and what GetNextTutorial returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArrayData = System.Collections.Hashtable;

namespace TELRELIN.GameData
{
	public class _TUTORIAL_ : _GAMEDATA_<_TUTORIAL_>
	{
		public uint uGroupID = GetUInt( "group_id" );
		public string pSendMessage = GetString( "send_message" );
		public StartType startType = (StartType)GetByte( "start_type" );
		public ActType actType = (ActType)GetByte( "act_type" );
		public string pAtlas = GetString( "atlas" );
		public string pPic = GetString( "pic" );
		public float fPicPosX = GetFloat( "pic_posx" );
		public float fPicPosY = GetFloat( "pic_posy" );
		public string pText = GetString( "text" );
		public float fTextPosX = GetFloat( "text_posx" );
		public float fTextPosY = GetFloat( "text_posy" );
		public SDState sdState = (SDState)GetByte( "sd_state" );
		public ArrowType arrowType = (ArrowType)GetByte( "arrow_type" );
		/// <summary>
		/// True only for a value of exactly 1, while slt_click and black below accept any value
		/// above 0.
		/// </summary>
		public bool bAutoArrow = ( GetByte( "auto_arrow" ) == 1 );
		public float fArrowPosX = GetFloat( "arrow_posx" );
		public float fArrowPosY = GetFloat( "arrow_posy" );
		public float fSltPosX = GetFloat( "slt_posx" );
		public float fSltPosY = GetFloat( "slt_posy" );
		public int nSltW = GetInt( "slt_w" );
		public int nSltH = GetInt( "slt_h" );
		public bool bSltClick = ( GetByte( "slt_click" ) > 0 );
		public bool bBlack = ( GetByte( "black" ) > 0 );
		public string pVPack = GetString( "vpack" );
		public string pVoice = GetString( "voice" );
		public uint[] uDialogID = GetUIntArray( "dialog_id" );
		
		/// <summary>
		/// Maps a group id to its steps in load order; index 0 is the group's start step.
		/// </summary>
		private static readonly Dictionary<uint, List<_TUTORIAL_>> m_GroupList = new Dictionary<uint, List<_TUTORIAL_>>();
		
		/// <summary>
		/// Maps a start type to the ids of the groups whose first step has that type. It is filled
		/// only from m_GroupList, so it must be rebuilt after that list.
		/// </summary>
		private static readonly Dictionary<StartType, List<uint>> m_StartList = new Dictionary<StartType, List<uint>>();
		
		public static void Load(List<ArrayData> Data_list)
		{
			// 讀檔但有忽略的
			Load( Data_list, GetID );
			
			#region Group
			m_GroupList.Clear();
			// Null entries are skipped, and a group id seen for the first time gets a fresh list.
			foreach( _TUTORIAL_ data in GetDataList() )
			{
				if( data == null )
				{
					continue;
				}
				
				if( m_GroupList.ContainsKey( data.uGroupID ) == true )
				{
					if( m_GroupList[ data.uGroupID ] == null )
					{
						m_GroupList[ data.uGroupID ] = new List<_TUTORIAL_>();
					}
				}
				else
				{
					m_GroupList.Add( data.uGroupID , new List<_TUTORIAL_>() );
				}
				
				m_GroupList[ data.uGroupID ].Add( data );
			}
			#endregion

			#region Start
			m_StartList.Clear();
			foreach( var tutorial in m_GroupList )
			{
				if( tutorial.Value.Count == 0 )
				{
					continue;
				}
				
				// Only the first step's startType counts, so the start type of a later step never
				// places its group in m_StartList.
				_TUTORIAL_ start = tutorial.Value[ 0 ];
				if( m_StartList.ContainsKey( start.startType ) == true )
				{
					if( m_StartList[ start.startType ] == null )
					{
						m_StartList[ start.startType ] = new List<uint>();
					}
				}
				else
				{
					m_StartList.Add( start.startType , new List<uint>() );
				}
				
				m_StartList[ start.startType ].Add( tutorial.Key );
			}
			#endregion
		}
		
		#region GET_KEY
		/// <summary>
		/// Key callback that Load uses; an id of 0, which is also the fallback passed to GetUInt,
		/// reports false.
		/// </summary>
		private static bool GetID( out uint key )
		{
			key = GetUInt( "id" , 0 );
			return key != 0;
		}
		#endregion
		
		#region Get/Set
		/// <summary>
		/// Returns a new array copied from the list, so callers cannot reorder the stored group. An
		/// unknown id gives an empty array.
		/// </summary>
		public static _TUTORIAL_[] GetGroupList( uint uGroupID )
		{
			if( m_GroupList.ContainsKey( uGroupID ) == true )
			{
				return m_GroupList[ uGroupID ].ToArray();
			}
			
			return new _TUTORIAL_[ 0 ];
		}
		
		/// <summary>
		/// Returns null when the group id is unknown or its list is empty.
		/// </summary>
		public static _TUTORIAL_ GetGroupStart( uint uGroupID )
		{
			if( m_GroupList.ContainsKey( uGroupID ) == true 
			 && m_GroupList[ uGroupID ].Count > 0 )
			{
				return m_GroupList[ uGroupID ][ 0 ];
			}
			
			return null;
		}
		
		/// <summary>
		/// Looks for uID only inside the given group. It returns the step after it, or null when
		/// the group is unknown, uID is not in it, or uID is the last step. For steps 101, 102 and
		/// 103, asking for 102 gives 103 and asking for 103 gives null.
		/// </summary>
		public static _TUTORIAL_ GetNextTutorial ( uint uGroupID , uint uID )
		{
			if( m_GroupList.ContainsKey( uGroupID ) == true )
			{
				List<_TUTORIAL_> m_TutorialList = m_GroupList[ uGroupID ];
				int index = m_TutorialList.FindIndex( delegate( _TUTORIAL_ r ) { return r.id == uID; } );
				if( index >= 0 ) //有找到
				{
					if( index + 1 < m_TutorialList.Count ) //可以增加到下一個
					{
						return m_TutorialList[ index + 1 ];
					}
					
					//這一個已經是最後一個
					return null;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Returns the largest group id among the groups that start with tarType, or 0 when there
		/// are none. If groups 1 and 2 both start with CREATE_ROLE, the result is 2.
		/// </summary>
		public static uint GetStartMaxGroupID( StartType tarType )
		{
			if( m_StartList.ContainsKey( tarType ) == true
			 && m_StartList[ tarType ].Count > 0 )
			{
				return m_StartList[ tarType ].Max();
			}
			return 0;
		}
		#endregion
		
		/// <summary>
		/// NONE is 0, then CREATE_ROLE is 1, UI_WND 2 and GROUP 3. Values are cast straight from
		/// the start_type byte.
		/// </summary>
		public enum StartType : byte
		{
			NONE = 0, //手動啟動
			
			CREATE_ROLE , //新角色建立
			UI_WND , //特定UI
			GROUP , // a step sequence that ends by saving its step (TutorialWnd)
		}
		
		public enum ActType : byte
		{
			NONE = 0, //沒啥用
			
			NORMAL , //正常
			DIALOG , //對話
			/// <summary>
			/// An alias with the same value as NORMAL, 1, so the two compare equal.
			/// </summary>
			TEACH = NORMAL, // the name TutorialWnd uses
		}
		
		public enum ArrowType : byte
		{
			None , //無
			
			Up , //上
			
			Down , //下
			
			Left , //左
			
			Right , //右
			/// <summary>
			/// The upper-case names are aliases of the same values, 0 to 4.
			/// </summary>
			NONE = None, UP = Up, DOWN = Down, LEFT = Left, RIGHT = Right, // names TutorialWnd uses
		}
		
		public enum SDState : byte
		{
			None ,
			Stay , //待機
			Move , //移動
			Atk , //攻擊
			Hurt , //受傷
			Cast , //攻魔
			// Names that TutorialWnd uses; TEXT is a still picture with no animation.
			TEXT = None, STAY = Stay, MOVE = Move, ATTACK = Atk, HURT = Hurt, SKILL = Cast,
		}
		
		#region Other
		//群組的相關列舉
		public enum TGroup : uint
		{
			/// <summary>
			/// Members are uint group ids equal to the number in each name. Values 1 to 9 are
			/// game-flow steps and 10001 and up belong to windows.
			/// </summary>
			None ,
			
			#region Common
			/// [遊戲流程_第一次登錄]
			_1_FirstLogin = 1 ,
			/// [遊戲流程_第一次戰鬥]
			_2_FirstBattle = 2 ,
			#region FreshPlayerStep
			/// [第一次_抽裝備]
			_3_TeachDrawEquip = 3 ,
			/// [第一次_更換裝備]
			_4_TeachChangeEquip = 4 ,
			/// [第一次_第二次戰鬥]
			_5_SecondBattle = 5 ,
			/// [第一次_抽武將]
			_6_TeachDrawHero = 6 ,
			/// [第一次_新手村升級]
			_7_TeachTownLVUp = 7 ,
			/// [第一次_武將升級]
			_8_TeachHeroLVUp = 8 ,
			/// [第一次_設定陣形]
			_9_TeachSetParty = 9 ,
			#endregion
			#endregion

			#region UI
			#region FightTogetherMapWnd
			/// [FWND_合戰]
			_10001_FightTogetherMapWnd = 10001 ,
			#endregion

			#region FightFriendMapWnd
			/// [FWND_支援]
			_10002_SupportMapWnd = 10002 ,
			#endregion

			#region CharacterDialogWnd
			/// [WND_武將]
			_10003_HeroWnd = 10003 ,
			/// [WND_武將強化]
			_10004_HeroRankUpWnd = 10004 ,
			/// [WND_武將突破]
			_10005_HeroExceedWnd = 10005 ,
			#endregion

			#region EquipWnd
			/// [WND_裝備]
			_10006_EquipWnd = 10006 ,
			/// [WND_裝備強化]
			_10007_EquipMergeWnd = 10007 ,
			///[WND_裝備附魔]
			_10008_EquipUpdateElementWnd = 10008 ,
			///[WND_裝備突破]
			_10009_EquipRankUpWnd = 10009 ,
			/// [WND_裝備出售]
			_10010_EquipSellWnd = 10010 ,
			#endregion

			#region FriendWnd
			/// [WND_好友列表]
			_10011_FriendWndList = 10011 ,
			/// [WND_追蹤列表]
			_10012_FriendWndApply = 10012 ,
			/// [WND_邀請列表]
			_10013_FriendWndInvite = 10013 ,
			#endregion

			#region ShopWnd
			///[WND_商店]
			_10014_ShopWnd = 10014 ,
			#endregion

			#region QuestWnd
			///[WND_任務]
			_10015_QuestWnd = 10015 ,
			#endregion

			#region MailWnd
			///[WND_郵件]
			_10016_MailWnd = 10016 ,
			#endregion

			#region TownWnd
			/// [PWND_新手村]
			_10017_TownWnd = 10017 ,
			/// [PWND_道場]
			_10018_LibraryWnd = 10018 ,
			/// [PWND_旅舍]
			_10019_Hostel = 10019 ,
			/// [PWND_黃金之鎖]
			_10020_GoldChainWnd = 10020 ,
			
			#endregion
			#region QuestBaseWnd
			
			///[WND_任務交辦]
			_10021_WorkBaseWnd = 10021 ,
			#endregion
			#region ExploreWnd
			///[WND_探索選單]
			_10022_ExploreWnd = 10022 ,
			#endregion
			#endregion
		}
		#endregion
	}
}
