/*
 * Drives a stage-detail panel. One of two setup calls loads a map record by XID, fills the name,
 * reward, star and comment labels, gathers the boss and monster records, shows the boss model with
 * an element icon, and builds a grid of possible drops with no duplicates. Each setup ends in
 * OnReadyBtn, which picks a team panel from the action type and mode: a numbered party for Main
 * and ActivitySingel, and hand-picked heroes in MapTeamHero slots for the others. Hero picks go
 * through MapHeroObjDelegate and MapTeamHeroDelegate, which keep the hero grid's selection frames
 * in step with the slots and save the slot UIDs to PlayerPrefs under a key chosen by mode and
 * action type. OnApBtn checks AP and the team, then hands the team to the caller's start delegate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.CommonFunction;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class StageDetail : MonoBehaviour {

	public UILabel m_StageTypeLabel;
	public UILabel m_StageNameLabel;
	/// <summary>
	/// One sprite per rank star. On the DBMapData path, star i gets sprite "006" when cRank is
	/// greater than i and "007" otherwise, so cRank 2 with three stars gives 006, 006, 007. The
	/// RoomObj path hides every star.
	/// </summary>
	public UISprite[] m_StarSprite;
	public UILabel m_StageBonusExpLabel;
	public UILabel m_StageBonusMoneyLabel;
	public UILabel m_StageCommonLabel;
	public UIGrid m_ShowObjAreaGrid;
	public UIScrollView m_ShowObjSV;

	public GameObject m_RoomNameObj;
	public UILabel m_RoomNameLabel;
	public GameObject m_CopyBtn;

	public GameObject m_BossSD;
	public UISprite m_BossElement;
	public GameObject m_GiftLeftBtn;
	public GameObject m_GiftRightBtn;

	public GameObject m_LeftTeam;
	/// <summary>
	/// Party picker for Main and ActivitySingel; OnApBtn sends its m_NowTeam as the party index.
	/// </summary>
	public MapTeamList m_MapTeamList;
	public GameObject m_ApBtn;
	public UILabel m_ApLabel;

	public GameObject m_LeftTeamByMore;
	public UILabel nameTitle;

	public UIGrid m_MapHeroObjAreaGrid;
	/// <summary>
	/// Team slots filled from the hero grid. Their count sets how many UIDs SetPlayerPrefs writes,
	/// while GetInitHeroUIDs reads back exactly three. The fight-together and help flows use only
	/// index 1.
	/// </summary>
	public List<MapTeamHero> m_MapTeamHeros;
	/// <summary>
	/// Reset to 0 by Order each time the hero grid is rebuilt.
	/// </summary>
	public UISlider m_Slider;

	public delegate void StageDetailReadyBtnDelegate();

	/// <summary>
	/// Start callback for CreateRoom. Main and ActivitySingel pass an empty UID list with the party
	/// index; the other modes pass the slot UIDs with party 0.
	/// </summary>
	public delegate void StageDetailAPBtnByDBMapDataDelegate( DB_MAP_DATA dbMapData, List<long> lHeroUIDs, int iParty );

	/// <summary>
	/// Start callback for Help, given the room and the one hero UID taken from slot 1.
	/// </summary>
	public delegate void StageDetailAPBtnByRoomObjDelegate( RoomObj aRoomObj, long heroUID );
	
	public StageDetailReadyBtnDelegate m_StageDetailReadyBtnDelegate;
	public StageDetailAPBtnByDBMapDataDelegate m_StageDetailAPBtnByDBMapDataDelegate;
	public StageDetailAPBtnByRoomObjDelegate m_StageDetailAPBtnByRoomObjDelegate;

	/// <summary>
	/// Static map record looked up by XID in each setup. Its per-difficulty arrays (nExp, nMoney,
	/// nCostAP) are indexed by the cMapDifficulty of whichever of m_DBMapData or m_RoomObj is set.
	/// </summary>
	private _MAPDATA_ m_MapData;
	/// <summary>
	/// The two setup calls set one of m_DBMapData and m_RoomObj and null the other, before the map
	/// lookup. Code that branches on which one is non-null relies on this.
	/// </summary>
	private DB_MAP_DATA m_DBMapData;
	private RoomObj m_RoomObj;
	/// <summary>
	/// Boss model instance; setBossSD destroys it and creates a new one on each call.
	/// </summary>
	private HeroEquipAttach m_SD;
	private bool m_IsPrivate;
	/// <summary>
	/// Set to CreateRoom by the DB path and to Help by the room path. Together with m_ActionMode it
	/// picks the team panel, the PlayerPrefs key and the branch OnApBtn takes.
	/// </summary>
	private ActionType m_ActionType = ActionType.Null;
	private ActionMode m_ActionMode = ActionMode.Null;
	/// <summary>
	/// Sorting control created in Start; its callback is Order.
	/// </summary>
	private OrderObject m_OrderObject;

	/// <summary>
	/// Boss, second boss, then regular monsters, in the order LoadAllMonsters adds them; ShowGift
	/// reads their drops.
	/// </summary>
	private List<_MONSTERDATA_> m_AllMonsters = new List<_MONSTERDATA_>();
	private List<GiftData> m_AllGiftDatas = new List<GiftData>();
	private List<MapShowObj> m_MapShowObjs = new List<MapShowObj>();
	private List<MapHeroObj> m_MapHeroObjs = new List<MapHeroObj>();

	public enum ActionType
	{
		Null,
		CreateRoom,
		Help,
	}

	public enum ActionMode
	{
		Null,
		Main,
		Support,
		FightTogether,
		ActivitySingel,
		ActivitySupport,
		ActivityFightTogether,
		WorldBoss,
		Encounter,
	}

	/// <summary>
	/// Sets up the panel to create a room from the player's own map entry. A null dbMapData returns
	/// with nothing changed. An unknown map XID returns after the fields and delegates are stored
	/// but before the panel is shown. cMapDifficulty must be a valid index into nExp and nMoney.
	/// </summary>
	public void SetStageDetailByDBMapData( DB_MAP_DATA dbMapData, bool isPrivate, ActionMode actionMode, StageDetailReadyBtnDelegate cFunc1, StageDetailAPBtnByDBMapDataDelegate cFunc2 )
	{
		if( dbMapData == null )
		{
			return;
		}
		m_DBMapData = dbMapData;
		m_RoomObj = null;
		m_IsPrivate = isPrivate;
		m_ActionType = ActionType.CreateRoom;
		m_ActionMode = actionMode;
		m_StageDetailReadyBtnDelegate = cFunc1;
		m_StageDetailAPBtnByDBMapDataDelegate = cFunc2;
		m_MapData = _GAMEDATA_<uint, _MAPDATA_>.GetData( m_DBMapData.uMapXID );
		if( m_MapData == null )
		{
			return;
		}
		gameObject.SetActive( true );
		m_StageNameLabel.text = m_MapData.pName;
		for( int i = 0 ; i < m_StarSprite.Length ; i++ )
		{
			m_StarSprite[i].spriteName = m_DBMapData.cRank > i ? "006" : "007";
		}
		m_StageBonusExpLabel.text = m_MapData.nExp[m_DBMapData.cMapDifficulty].ToString();
		m_StageBonusMoneyLabel.text = m_MapData.nMoney[m_DBMapData.cMapDifficulty].ToString();
		m_StageCommonLabel.text = m_MapData.pComment;

		LoadAllMonsters();
		setBossSD();
		ShowGift();
		// Solo modes hide the room-name row. The other modes show m_pInviteId, which OnCopyBtn
		// copies from the label.
		if( m_ActionMode == ActionMode.Main || m_ActionMode == ActionMode.ActivitySingel )
		{
			m_RoomNameObj.SetActive( false );
		}
		else
		{
			m_RoomNameObj.SetActive( true );
			m_RoomNameLabel.text = GData.PlayerParams.m_pInviteId;
		}
		SetStageTypeLabel();
		// Runs last so the team panel is built with the mode fields already set; it also fires the
		// ready delegate stored just above.
		OnReadyBtn( null );
	}

	/// <summary>
	/// Sets up the panel to help in an existing room. m_StageDetailReadyBtnDelegate is not assigned
	/// here, so OnReadyBtn fires whatever ready delegate is already stored.
	/// </summary>
	public void SetStageDetailByRoomObj( RoomObj aRoomObj, bool isPrivate, ActionMode actionMode, StageDetailAPBtnByRoomObjDelegate cFunc )
	{
		if( aRoomObj == null )
		{
			return;
		}
		m_RoomObj = aRoomObj;
		m_DBMapData = null;
		m_IsPrivate = isPrivate;
		m_ActionType = ActionType.Help;
		m_ActionMode = actionMode;
		m_StageDetailAPBtnByRoomObjDelegate = cFunc;
		m_MapData = _GAMEDATA_<uint, _MAPDATA_>.GetData( m_RoomObj.uMapXID );
		if( m_MapData == null )
		{
			return;
		}

		m_StageNameLabel.text = m_MapData.pName;
		for( int i = 0 ; i < m_StarSprite.Length ; i++ )
		{
			m_StarSprite[i].gameObject.SetActive( false );
		}
		m_StageBonusExpLabel.text = m_MapData.nExp[m_RoomObj.cMapDifficulty].ToString();
		m_StageBonusMoneyLabel.text = m_MapData.nMoney[m_RoomObj.cMapDifficulty].ToString();
		m_StageCommonLabel.text = m_MapData.pComment;

		gameObject.SetActive( true );
		LoadAllMonsters();
		setBossSD();
		ShowGift();
		SetFightTogetherTeamList();
		SetStageTypeLabel();
		OnReadyBtn( null );
	}

	/// <summary>
	/// Picks a string-table entry by mode. The five activity-style modes share one entry, and Null
	/// leaves the label unchanged.
	/// </summary>
	private void SetStageTypeLabel()
	{
		if( m_ActionMode == ActionMode.Main )
		{
			m_StageTypeLabel.text = _STRINGDATA_.GetString( 2001 );
		}
		else if( m_ActionMode == ActionMode.Support )
		{
			m_StageTypeLabel.text = _STRINGDATA_.GetString( 2101 );
		}
		else if( m_ActionMode == ActionMode.FightTogether )
		{
			m_StageTypeLabel.text = _STRINGDATA_.GetString( 2114 );
		}
		else if( m_ActionMode == ActionMode.ActivitySingel || m_ActionMode == ActionMode.ActivitySupport || m_ActionMode == ActionMode.ActivityFightTogether || m_ActionMode == ActionMode.WorldBoss || m_ActionMode == ActionMode.Encounter )
		{
			m_StageTypeLabel.text = _STRINGDATA_.GetString( 2115 );
		}
	}

	/// <summary>
	/// Creates the sort control under the multi-hero panel with Order as its callback, then calls
	/// Order once to build the hero grid. It also wires the start and copy buttons and attaches an
	/// effect to the start button.
	/// </summary>
	void Start()
	{
		m_OrderObject = OrderObject.Create( m_LeftTeamByMore.transform, new Vector3( 185,185,-10 ), OrderObject.OrderType.Hero, Order );
		Order();

		UIEventListener.Get( m_ApBtn ).onClick = OnApBtn;
		UIEventListener.Get( m_CopyBtn ).onClick = OnCopyBtn;

		GData.CreateEffectObject( "Data/par/Sys_effect/sys_ApBtn", m_ApBtn.transform, 0.0f, new Vector3( -4.0f,-12.0f,1.0f ) );
	}

	//读取该副本所有怪物数据
	private void LoadAllMonsters()
	{
		// Needs m_MapData to be set. Zero IDs and IDs with no monster record are skipped. A
		// monster listed twice is added twice; ShowGift removes duplicate drops later.
		m_AllMonsters.Clear();
		if( m_MapData.uBoss != 0 )
		{
			_MONSTERDATA_ aData = _GAMEDATA_<uint, _MONSTERDATA_>.GetData( m_MapData.uBoss );
			if( aData != null )
			{
				m_AllMonsters.Add( aData );
			}
		}
		if( m_MapData.uSecBoss != 0 )
		{
			_MONSTERDATA_ aData = _GAMEDATA_<uint, _MONSTERDATA_>.GetData( m_MapData.uSecBoss );
			if( aData != null )
			{
				m_AllMonsters.Add( aData );
			}
		}
		foreach( var data in m_MapData.uMonsters )
		{
			if( data != 0 )
			{
				_MONSTERDATA_ aData = _GAMEDATA_<uint, _MONSTERDATA_>.GetData( data );
				if( aData != null )
				{
					m_AllMonsters.Add( aData );
				}
			}
		}
	}

	//显示Boss形象
	private void setBossSD()
	{
		// If there is no boss record, this returns early and leaves the previous model and element
		// icon in place.
		_MONSTERDATA_ aData = _GAMEDATA_<uint, _MONSTERDATA_>.GetData( m_MapData.uBoss );
		if( aData == null )
		{
			return;
		}
		if( m_SD != null )
		{
			Destroy( m_SD.gameObject );
		}
		m_SD = HeroEquipAttach.CreateSD();
		// pSprite is parsed with Convert.ToUInt32, which throws if the text is not an unsigned
		// number.
		m_SD.AddOnlySDObj( Convert.ToUInt32( aData.pSprite ) );
		m_SD.SetStay();
		NGUITools.SetLayer( m_SD.gameObject,LayerMask.NameToLayer( "Main" ) );
		GameMainObject.InitTransform( m_BossSD.transform, m_SD.gameObject.transform, Vector3.zero );
		m_SD.gameObject.SetActive( true );

		string element = string.Empty;
		// eAttributesType holds one element code per difficulty. Codes "0" to "5" map to sprite
		// names below; any other code leaves the icon's previous sprite.
		if( m_DBMapData != null )
		{
			element = aData.eAttributesType[m_DBMapData.cMapDifficulty];
		}
		else if( m_RoomObj != null )
		{
			element = aData.eAttributesType[m_RoomObj.cMapDifficulty];
		}
		switch( element )
		{
		case "0":
		{
			m_BossElement.spriteName = "none";
			break;
		}
		case "1":
		{
			m_BossElement.spriteName = "fire";
			break;
		}
		case "2":
		{
			m_BossElement.spriteName = "thounder";
			break;
		}
		case "3":
		{
			m_BossElement.spriteName = "water";
			break;
		}
		case "4":
		{
			m_BossElement.spriteName = "light";
			break;
		}
		case "5":
		{
			m_BossElement.spriteName = "dark";
			break;
		}
		}

		m_BossSD.transform.localScale = new Vector3( 0.8f,0.8f,1 );
	}

	/// <summary>
	/// Rebuilds the drop grid. It destroys the old tiles, then walks every loaded monster's drop
	/// lists at the current difficulty: heroes, then items, then equips. Each (type, XID) pair is
	/// kept once. For example, item 5 dropped by both the boss and a regular monster gives one
	/// tile.
	/// </summary>
	private void ShowGift()
	{
		//清除原来已有的
		foreach( var data in m_MapShowObjs )
		{
			DestroyImmediate( data.gameObject );
		}
		m_MapShowObjs.Clear();
		m_AllGiftDatas.Clear();

		//展示数据
		if( m_AllGiftDatas.Count == 0 )
		{
			foreach( var data in m_AllMonsters )
			{
				if( data == null )
				{
					continue;
				}
				// Difficulty falls back to 0 when neither source is set.
				byte bDifficulty = 0;
				if( m_DBMapData != null )
				{
					bDifficulty = m_DBMapData.cMapDifficulty;
				}
				else if( m_RoomObj != null )
				{
					bDifficulty = m_RoomObj.cMapDifficulty;
				}
				// bDifficulty must be a valid index into aMonsterData.
				var monsterData = data.aMonsterData[bDifficulty];
				GiftData aGiftData;
				foreach( var data2 in monsterData.m_DropHeros )
				{
					aGiftData = new GiftData();
					aGiftData.m_GiftType = GiftData.Type.Hero;
					aGiftData.m_GiftXID = data2;
					// The duplicate check matches both type and XID, so a hero and an item that
					// share an XID stay as two entries.
					if( m_AllGiftDatas.Find( r => r.m_GiftType == aGiftData.m_GiftType && r.m_GiftXID == aGiftData.m_GiftXID ) == null )
					{
						m_AllGiftDatas.Add( aGiftData );
					}
				}
				foreach( var data2 in monsterData.m_DropItems )
				{
					aGiftData = new GiftData();
					aGiftData.m_GiftType = GiftData.Type.Item;
					aGiftData.m_GiftXID = data2;
					if( m_AllGiftDatas.Find( r => r.m_GiftType == aGiftData.m_GiftType && r.m_GiftXID == aGiftData.m_GiftXID ) == null )
					{
						m_AllGiftDatas.Add( aGiftData );
					}
				}
				foreach( var data2 in monsterData.m_DropEquips )
				{
					aGiftData = new GiftData();
					aGiftData.m_GiftType = GiftData.Type.Equip;
					aGiftData.m_GiftXID = data2;
					if( m_AllGiftDatas.Find( r => r.m_GiftType == aGiftData.m_GiftType && r.m_GiftXID == aGiftData.m_GiftXID ) == null )
					{
						m_AllGiftDatas.Add( aGiftData );
					}
				}
			}

			// More than four entries turns on the arrow buttons, which scroll the view by 300 in
			// either direction through ShowDetailArrow. With four or fewer, both arrows are
			// hidden.
			if( m_AllGiftDatas.Count > 4 )
			{
				m_GiftLeftBtn.SetActive( true );
				UIEventListener.Get( m_GiftLeftBtn ).onClick = go => { ShowDetailArrow( -300 ); };
				m_GiftRightBtn.SetActive( true );
				UIEventListener.Get( m_GiftRightBtn ).onClick = go => { ShowDetailArrow( +300 ); };
			}
			else
			{
				m_GiftLeftBtn.SetActive( false );
				m_GiftRightBtn.SetActive( false );
			}
		}
		//-----------------------------------填充物品信息
		foreach( GiftData data in m_AllGiftDatas )
		{
			if( data == null )
			{
				continue;
			}
			MapShowObj aShowObj = GData.dataLoadManager.LoadUI<MapShowObj>( "THSGUIEx/MapWnd/MapShowObj" );
			aShowObj.transform.parent = m_ShowObjAreaGrid.transform;
			aShowObj.transform.localPosition = m_ShowObjAreaGrid.transform.localPosition;
			switch( data.m_GiftType )
			{
			case GiftData.Type.Hero:
			{
				aShowObj.SetMapShowObj( _GAMEDATA_<uint, _HERODATA_>.GetData( data.m_GiftXID ), null, null, null );
				break;
			}
			case GiftData.Type.Item:
			{
				aShowObj.SetMapShowObj( null, null, _GAMEDATA_<uint, _ITEMDATA_>.GetData( data.m_GiftXID ), null );
				break;
			}
			case GiftData.Type.Equip:
			{
				aShowObj.SetMapShowObj( null, null, null, _GAMEDATA_<uint, _EQUIPDATA_>.GetData( data.m_GiftXID ) );
				break;
			}
			}
			// Lets a drag on a tile scroll the parent view rather than stop at the tile.
			aShowObj.gameObject.AddComponent<UIDragScrollView>();
			aShowObj.m_ClickFunc = new MapShowObj.Click( MapShowObjonClick );
			m_MapShowObjs.Add( aShowObj );
		}
		// Asks the grid to lay out its new children on its next update.
		m_ShowObjAreaGrid.repositionNow = true;
	}

	/// <summary>
	/// Scrolls the drop view by f; the left arrow passes a negative amount.
	/// </summary>
	private void ShowDetailArrow( float f )
	{
		m_ShowObjSV.Scroll( f );
	}

	/// <summary>
	/// Opens a detail tip parented to this panel at z -2000. It passes type 2 when the tile's item
	/// object is active and type 1 when its hero object is active. If neither is active, the tip is
	/// created but never filled.
	/// </summary>
	private void MapShowObjonClick( MapShowObj data )
	{
		DataTip aDataTip = GData.dataLoadManager.LoadUI<DataTip>( "THSGUIEx/MapWnd/DataTip" );
		aDataTip.transform.parent = transform;
		aDataTip.transform.localPosition = new Vector3( 0.0f,0.0f,-2000.0f );
		if( data.m_ItemObj.activeSelf == true )
		{
			aDataTip.SetDataTip( 2, data.m_AtlasPath, data.m_ItemPic.spriteName, data.m_PicName, null );
		}
		else if( data.m_HeroObj.activeSelf == true )
		{
			aDataTip.SetDataTip( 1, data.m_AtlasPath, data.m_HeroPic.spriteName, data.m_PicName, null );
		}
	}

	/// <summary>
	/// Party mode. The AP label shows the discounted cost. The party index is the saved "HeroTeam"
	/// value plus one, so a stored 0 selects party 1. Reads m_DBMapData, so it needs the DB setup.
	/// </summary>
	public void SetMainTeamList()
	{
		m_LeftTeam.SetActive( true );
		m_ApBtn.SetActive( true );
		m_ApLabel.text = string.Format( _STRINGDATA_.GetString( 2009 ), GetCostAp( m_MapData.nCostAP[m_DBMapData.cMapDifficulty] ) );
		int iTeamIndex = PlayerPrefs.GetInt( "HeroTeam", 0 ) + 1;
		m_MapTeamList.SetData( iTeamIndex );
	}

	/// <summary>
	/// Multi-slot mode for Support, ActivitySupport and Encounter. It turns on and resets every
	/// slot, clears all selection frames, then refills the slots from the saved UIDs for this mode.
	/// The title uses a different string-table entry when the room is private.
	/// </summary>
	public void SetSupportTeamList()
	{
		m_LeftTeamByMore.SetActive( true );
		m_ApBtn.SetActive( true );
		m_ApLabel.text = string.Format( _STRINGDATA_.GetString( 2009 ), GetCostAp( m_MapData.nCostAP[m_DBMapData.cMapDifficulty] ) );
		//	任务名
		if( m_IsPrivate == true )
		{
			nameTitle.text = string.Format( _STRINGDATA_.GetString( 2118 ), _STRINGDATA_.GetString( 2107 ), m_MapData.pName );
		}
		else
		{
			nameTitle.text = string.Format( _STRINGDATA_.GetString( 2118 ), _STRINGDATA_.GetString( 2106 ), m_MapData.pName );
		}
		//---------------------------填充Map队伍
		foreach( var data in m_MapTeamHeros )
		{
			data.gameObject.SetActive( true );
			data.Init();
		}
		long[] heroUIDs = GetInitHeroUIDs();
		foreach( MapHeroObj data in m_MapHeroObjs )
		{
			data.m_SelectFrom.SetActive( false );
		}
		// Each saved UID goes through MapHeroObjDelegate with index 0, which fills the first
		// active free slot. UIDs of 0, and heroes the player no longer owns, are skipped, so later
		// heroes move up. For example, "0,12,34" fills slots 1 and 2 with 12 and 34.
		for( int i = 0 ; i < heroUIDs.Length ; i++ )
		{
			if( heroUIDs[i] == 0 || GData.PlayerParams.m_Heros.ContainsKey( heroUIDs[i] ) == false )
			{
				continue;
			}
			MapHeroObjDelegate( GData.PlayerParams.m_Heros[heroUIDs[i]] );
		}
	}

	/** 英雄排序 */
	private void Order()
	{
		//-----------------------------------填充hero信息
		//清除原来已有的
		foreach( var data in m_MapHeroObjs )
		{
			DestroyImmediate( data.gameObject );
		}
		m_MapHeroObjs.Clear();
		//	排序
		List<DB_HERO_DATA> heroDBDatas = m_OrderObject.GetHeroOrderList( GData.PlayerParams.m_Heros.Values.ToList() );
		foreach( var data in heroDBDatas )
		{
			MapHeroObj aMapHeroObj = GData.dataLoadManager.LoadUI<MapHeroObj>( "THSGUIEx/MapWnd/MapHeroObj" );
			aMapHeroObj.transform.parent = m_MapHeroObjAreaGrid.transform;
			aMapHeroObj.transform.localPosition = m_MapHeroObjAreaGrid.transform.localPosition;
			// The control's m_Index is cast to HeroOrderType so each tile shows the matching sort
			// stat.
			aMapHeroObj.SetMapHeroObj( data, ( OrderObject.HeroOrderType )m_OrderObject.m_Index, MapHeroObjDelegate );
			aMapHeroObj.gameObject.AddComponent<UIDragScrollView>();
			m_MapHeroObjs.Add( aMapHeroObj );
		}
		m_Slider.value = 0;
		m_MapHeroObjAreaGrid.repositionNow = true;

		foreach( var data in m_MapTeamHeros )
		{
			if( data.m_DBHeroData == null )
			{
				continue;
			}
			// Matches by unique ID, so every grid tile must have m_DBHeroData set.
			MapHeroObj mapHeroObj = m_MapHeroObjs.Find( r => r.m_DBHeroData.lUniqueID == data.m_DBHeroData.lUniqueID );
			if( mapHeroObj == null )
			{
				continue;
			}
			mapHeroObj.m_SelectFrom.SetActive( true );
		}
	}

	/// <summary>
	/// Single-slot mode, used for FightTogether, ActivityFightTogether, WorldBoss and every Help
	/// setup. Only slot index 1 is active. The AP cost comes from whichever of m_DBMapData or
	/// m_RoomObj is set.
	/// </summary>
	public void SetFightTogetherTeamList()
	{
		m_LeftTeamByMore.SetActive( true );
		m_ApBtn.SetActive( true );
		if( m_DBMapData != null )
		{
			m_ApLabel.text = string.Format( _STRINGDATA_.GetString( 2009 ), GetCostAp( m_MapData.nCostAP[m_DBMapData.cMapDifficulty] ) );
		}
		if( m_RoomObj != null )
		{
			m_ApLabel.text = string.Format( _STRINGDATA_.GetString( 2009 ), GetCostAp( m_MapData.nCostAP[m_RoomObj.cMapDifficulty] ) );
		}
		//	任务名
		if( m_IsPrivate == true )
		{
			nameTitle.text = string.Format( _STRINGDATA_.GetString( 2118 ), _STRINGDATA_.GetString( 2107 ), m_MapData.pName );
		}
		else
		{
			nameTitle.text = string.Format( _STRINGDATA_.GetString( 2118 ), _STRINGDATA_.GetString( 2106 ), m_MapData.pName );
		}
		//---------------------------填充Map队伍
		for( int i = 0 ; i < m_MapTeamHeros.Count ; i++ )
		{
			if( i == 1 )
			{
				m_MapTeamHeros[i].gameObject.SetActive( true );
				m_MapTeamHeros[i].Init();
			}
			else
			{
				m_MapTeamHeros[i].gameObject.SetActive( false );
			}
		}


		long[] heroUIDs = GetInitHeroUIDs();
		foreach( MapHeroObj data in m_MapHeroObjs )
		{
			data.m_SelectFrom.SetActive( false );
		}
		// All three saved UIDs are offered, but only the first valid one lands. After slot 1 is
		// filled, MapHeroObjDelegate finds no active free slot, because slots 0 and 2 are
		// inactive.
		for( int i = 0 ; i < heroUIDs.Length ; i++ )
		{
			if( heroUIDs[i] == 0 || GData.PlayerParams.m_Heros.ContainsKey( heroUIDs[i] ) == false )
			{
				continue;
			}
			MapHeroObjDelegate( GData.PlayerParams.m_Heros[heroUIDs[i]] );
		}
	}

	//index为0：  查看我的英雄列表
	//index大于0： 设置我的队伍
	public void MapHeroObjDelegate( DB_HERO_DATA aDBHeroData, int iIndex = 0 )
	{
		if( iIndex == 0 )
		{
			foreach( var data in m_MapTeamHeros )
			{
				if( data.gameObject.activeSelf == false || data.m_IsInit == false )
				{
					continue;
				}
				MapHeroObj mapHeroObj = m_MapHeroObjs.Find( r => r.m_DBHeroData.lUniqueID == aDBHeroData.lUniqueID );
				if( mapHeroObj == null )
				{
					continue;
				}
				if( mapHeroObj.m_State.activeSelf == true )
				{
					continue;
				}
				data.SetMapHeroObj( aDBHeroData, MapTeamHeroDelegate );
				mapHeroObj.m_SelectFrom.SetActive( true );
				break;
			}
		}
		else
		{
			// iIndex - 1 must be a valid slot index.
			MapTeamHero data = m_MapTeamHeros[iIndex - 1];
			if( data.gameObject.activeSelf == false )
			{
				return;
			}
			// A slot with m_IsInit false is treated as holding a hero, whose frame is cleared
			// before replacement.
			if( data.m_IsInit == false )
			{
				MapHeroObj preData = m_MapHeroObjs.Find( r => r.m_DBHeroData.lUniqueID == data.m_DBHeroData.lUniqueID );
				if( preData != null )
				{
					preData.m_SelectFrom.SetActive( false );
				}
			}
			MapHeroObj mapHeroObj = m_MapHeroObjs.Find( r => r.m_DBHeroData.lUniqueID == aDBHeroData.lUniqueID );
			if( mapHeroObj == null )
			{
				return;
			}
			if( mapHeroObj.m_State.activeSelf == true )
			{
				return;
			}
			data.SetMapHeroObj( aDBHeroData, MapTeamHeroDelegate );
			mapHeroObj.m_SelectFrom.SetActive( true );
		}
		// Saves the slots. The index-0 path reaches this even when no slot changed; the index-n
		// path returns early without saving.
		SetPlayerPrefs();
	}

	/// <summary>
	/// Removes a hero from its slot. It resets the filled slot holding that UID, clears the hero's
	/// grid frame and saves the slots.
	/// </summary>
	public void MapTeamHeroDelegate( DB_HERO_DATA aDBHeroData )
	{
		MapTeamHero data = m_MapTeamHeros.Find( r => r.m_IsInit == false && r.m_DBHeroData.lUniqueID == aDBHeroData.lUniqueID );
		if( data != null )
		{
			data.Init();
		}
		MapHeroObj mapHeroObj = m_MapHeroObjs.Find( r => r.m_DBHeroData.lUniqueID == aDBHeroData.lUniqueID );
		if( mapHeroObj != null )
		{
			mapHeroObj.m_SelectFrom.SetActive( false );
		}
		SetPlayerPrefs();
	}

	/// <summary>
	/// Reads the saved comma-separated UIDs for the current mode and action type; the default is
	/// "0,0,0". For example, "12,0,34" gives [12, 0, 34]. Empty entries are dropped, so "12,,34"
	/// yields only two entries. Three entries are required, and Convert.ToInt64 throws on text that
	/// is not a number.
	/// </summary>
	private long[] GetInitHeroUIDs()
	{
		long[] heroUIDs = new long[3];
		string sHeroUIDs = string.Empty;
		if( m_ActionMode == ActionMode.Support )
		{
			if( m_ActionType == ActionType.CreateRoom )
			{
				// These keys must match the ones SetPlayerPrefs writes. Create keys end in "Heros"
				// and Help keys in "Hero".
				sHeroUIDs = PlayerPrefs.GetString( "CreateSupportHeros", "0,0,0" );
			}
			else if( m_ActionType == ActionType.Help )
			{
				sHeroUIDs = PlayerPrefs.GetString( "HelpSupportHero", "0,0,0" );
			}
		}
		else if( m_ActionMode == ActionMode.FightTogether )
		{
			if( m_ActionType == ActionType.CreateRoom )
			{
				sHeroUIDs = PlayerPrefs.GetString( "CreateFightTogetherHeros", "0,0,0" );
			}
			else if( m_ActionType == ActionType.Help )
			{
				sHeroUIDs = PlayerPrefs.GetString( "HelpFightTogetherHero", "0,0,0" );
			}
		}
		else if( m_ActionMode == ActionMode.ActivitySupport )
		{
			if( m_ActionType == ActionType.CreateRoom )
			{
				sHeroUIDs = PlayerPrefs.GetString( "CreateActivitySupportHeros", "0,0,0" );
			}
			else if( m_ActionType == ActionType.Help )
			{
				sHeroUIDs = PlayerPrefs.GetString( "HelpActivitySupportHero", "0,0,0" );
			}
		}
		else if( m_ActionMode == ActionMode.ActivityFightTogether )
		{
			if( m_ActionType == ActionType.CreateRoom )
			{
				sHeroUIDs = PlayerPrefs.GetString( "CreateActivityFightTogetherHeros", "0,0,0" );
			}
			else if( m_ActionType == ActionType.Help )
			{
				sHeroUIDs = PlayerPrefs.GetString( "HelpActivityFightTogetherHero", "0,0,0" );
			}
		}
		else if( m_ActionMode == ActionMode.WorldBoss )
		{
			if( m_ActionType == ActionType.CreateRoom )
			{
				sHeroUIDs = PlayerPrefs.GetString( "CreateActivityWorldBossHeros", "0,0,0" );
			}
			else if( m_ActionType == ActionType.Help )
			{
				sHeroUIDs = PlayerPrefs.GetString( "HelpActivityWorldBossHero", "0,0,0" );
			}
		}
		else if( m_ActionMode == ActionMode.Encounter )
		{
			if( m_ActionType == ActionType.CreateRoom )
			{
				sHeroUIDs = PlayerPrefs.GetString( "CreateActivityEncounterHeros", "0,0,0" );
			}
			else if( m_ActionType == ActionType.Help )
			{
				sHeroUIDs = PlayerPrefs.GetString( "HelpActivityEncounterHero", "0,0,0" );
			}
		}
		string[] sUIDs = sHeroUIDs.Split( new char[]{ ',' }, StringSplitOptions.RemoveEmptyEntries );
		for( int i = 0 ; i < heroUIDs.Length ; i++ )
		{
			heroUIDs[i] = Convert.ToInt64( sUIDs[i] );
		}
		return heroUIDs;
	}

	/// <summary>
	/// Joins slot UIDs with commas, writing 0 for an empty slot. Three slots with hero 12 in the
	/// middle give "0,12,0". Uses the same key table as GetInitHeroUIDs; Main and ActivitySingel
	/// write nothing.
	/// </summary>
	private void SetPlayerPrefs()
	{
		string data = string.Empty;
		for( int i = 0 ; i < m_MapTeamHeros.Count ; i++ )
		{
			if( m_MapTeamHeros[i].m_DBHeroData == null )
			{
				data += "0";
			}
			else
			{
				data += m_MapTeamHeros[i].m_DBHeroData.lUniqueID.ToString();
			}
			if( i < m_MapTeamHeros.Count - 1 )
			{
				data += ",";
			}
		}
		if( m_ActionMode == ActionMode.Support )
		{
			if( m_ActionType == ActionType.CreateRoom )
			{
				PlayerPrefs.SetString( "CreateSupportHeros", data );
			}
			else if( m_ActionType == ActionType.Help )
			{
				PlayerPrefs.SetString( "HelpSupportHero", data );
			}
		}
		else if( m_ActionMode == ActionMode.FightTogether )
		{
			if( m_ActionType == ActionType.CreateRoom )
			{
				PlayerPrefs.SetString( "CreateFightTogetherHeros", data );
			}
			else if( m_ActionType == ActionType.Help )
			{
				PlayerPrefs.SetString( "HelpFightTogetherHero", data );
			}
		}
		else if( m_ActionMode == ActionMode.ActivitySupport )
		{
			if( m_ActionType == ActionType.CreateRoom )
			{
				PlayerPrefs.SetString( "CreateActivitySupportHeros", data );
			}
			else if( m_ActionType == ActionType.Help )
			{
				PlayerPrefs.SetString( "HelpActivitySupportHero", data );
			}
		}
		else if( m_ActionMode == ActionMode.ActivityFightTogether )
		{
			if( m_ActionType == ActionType.CreateRoom )
			{
				PlayerPrefs.SetString( "CreateActivityFightTogetherHeros", data );
			}
			else if( m_ActionType == ActionType.Help )
			{
				PlayerPrefs.SetString( "HelpActivityFightTogetherHero", data );
			}
		}
		else if( m_ActionMode == ActionMode.WorldBoss )
		{
			if( m_ActionType == ActionType.CreateRoom )
			{
				PlayerPrefs.SetString( "CreateActivityWorldBossHeros", data );
			}
			else if( m_ActionType == ActionType.Help )
			{
				PlayerPrefs.SetString( "HelpActivityWorldBossHero", data );
			}
		}
		else if( m_ActionMode == ActionMode.Encounter )
		{
			if( m_ActionType == ActionType.CreateRoom )
			{
				PlayerPrefs.SetString( "CreateActivityEncounterHeros", data );
			}
			else if( m_ActionType == ActionType.Help )
			{
				PlayerPrefs.SetString( "HelpActivityEncounterHero", data );
			}
		}
	}

	/// <summary>
	/// Hides the party panel and the start button.
	/// </summary>
	public void CloseTeamList()
	{
		m_LeftTeam.SetActive( false );
		m_ApBtn.SetActive( false );
	}

	/// <summary>
	/// Hides the slot panel and the start button.
	/// </summary>
	public void CloseTeamByMore()
	{
		m_LeftTeamByMore.SetActive( false );
		m_ApBtn.SetActive( false );
	}

	/// <summary>
	/// Builds the team panel. Help always uses the single-slot panel; CreateRoom picks one by mode.
	/// The ready delegate fires afterwards, so the caller sees the panel already built.
	/// </summary>
	public void OnReadyBtn( GameObject obj )
	{
		if( m_ActionType == ActionType.Help )
		{
			SetFightTogetherTeamList();
		}
		else
		{
			if( m_ActionMode == ActionMode.Main || m_ActionMode == ActionMode.ActivitySingel )
			{
				SetMainTeamList();
			}
			else if( m_ActionMode == ActionMode.Support || m_ActionMode == ActionMode.ActivitySupport || m_ActionMode == ActionMode.Encounter )
			{
				SetSupportTeamList();
			}
			else if( m_ActionMode == ActionMode.FightTogether || m_ActionMode == ActionMode.ActivityFightTogether || m_ActionMode == ActionMode.WorldBoss )
			{
				SetFightTogetherTeamList();
			}
		}
		if( m_StageDetailReadyBtnDelegate != null )
		{
			m_StageDetailReadyBtnDelegate();
		}
	}

	//	出战
	public void OnApBtn( GameObject obj )
	{
		int iTeamIndex = m_MapTeamList.m_NowTeam;
		Debug.LogWarning( "TeamIndex:" + iTeamIndex );
		if( m_DBMapData != null && GData.PlayerParams.GetRealAP() < GetCostAp( m_MapData.nCostAP[m_DBMapData.cMapDifficulty] ) )
		{
			CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData( 2010 ).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData( 2021 ).pString, null, null );
			return;
		}
		if( m_RoomObj != null && GData.PlayerParams.GetRealAP() < GetCostAp( m_MapData.nCostAP[m_RoomObj.cMapDifficulty] ) )
		{
			CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData( 2010 ).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData( 2021 ).pString, null, null );
			return;
		}

		// Nothing is sent unless at least one start delegate is set; the sound at the end still
		// plays.
		if( m_StageDetailAPBtnByDBMapDataDelegate != null || m_StageDetailAPBtnByRoomObjDelegate != null )
		{
			if( m_ActionType == ActionType.CreateRoom )
			{
				switch( m_ActionMode )
				{
				case ActionMode.Main:
				case ActionMode.ActivitySingel:
				{
					Dictionary<int, DB_HERO_DATA> mapHeros = GData.PlayerParams.GetHerosByParty( iTeamIndex );
					if( mapHeros.Count <= 0 )
					{
						CommonAskWnd.CreateCommonAskWnd( _STRINGDATA_.GetString( 3006 ), _GAMEDATA_<uint, _STRINGDATA_>.GetData( 3008 ).pString, null, null );
						return;
					}
					foreach( var data in mapHeros.Values )
					{
						WholeHero wholeHero = new WholeHero( data );
						if( wholeHero.IsGYM() == true )
						{
							CommonAskWnd.CreateCommonAskWnd( _STRINGDATA_.GetString( 3006 ), string.Format( _STRINGDATA_.GetString( 2121 ), data.HeroData.pName ), null, null );
							return;
						}
					}
					if( m_StageDetailAPBtnByDBMapDataDelegate != null )
					{
						m_StageDetailAPBtnByDBMapDataDelegate( m_DBMapData, new List<long>(), iTeamIndex );
					}
					break;
				}
				case ActionMode.Support:
				case ActionMode.ActivitySupport:
				case ActionMode.Encounter:
				{
					List<long> heroUIDs = new List<long>();
					foreach( var data in m_MapTeamHeros )
					{
						if( data.m_DBHeroData == null )
						{
							continue;
						}
						WholeHero wholeHero = new WholeHero( data.m_DBHeroData );
						if( wholeHero.IsGYM() == true )
						{
							CommonAskWnd.CreateCommonAskWnd( _STRINGDATA_.GetString( 3006 ), string.Format( _STRINGDATA_.GetString( 2121 ), data.m_DBHeroData.HeroData.pName ), null, null );
							return;
						}
						heroUIDs.Add( data.m_DBHeroData.lUniqueID );
					}
					if( heroUIDs.Count <= 0 )
					{
						CommonAskWnd.CreateCommonAskWnd( _STRINGDATA_.GetString( 3006 ), _GAMEDATA_<uint, _STRINGDATA_>.GetData( 3008 ).pString, null, null );
						return;
					}
					if( m_StageDetailAPBtnByDBMapDataDelegate != null )
					{
						m_StageDetailAPBtnByDBMapDataDelegate( m_DBMapData, heroUIDs, 0 );
					}
					break;
				}
				case ActionMode.FightTogether:
				case ActionMode.ActivityFightTogether:
				case ActionMode.WorldBoss:
				{
					List<long> heroUIDs = new List<long>();
					// Only slot 1 counts in these modes, matching the single active slot that
					// SetFightTogetherTeamList sets up.
					if( m_MapTeamHeros[1].m_DBHeroData != null )
					{
						WholeHero wholeHero = new WholeHero( m_MapTeamHeros[1].m_DBHeroData );
						if( wholeHero.IsGYM() == true )
						{
							CommonAskWnd.CreateCommonAskWnd( _STRINGDATA_.GetString( 3006 ), string.Format( _STRINGDATA_.GetString( 2121 ), m_MapTeamHeros[1].m_DBHeroData.HeroData.pName ), null, null );
							return;
						}
						heroUIDs.Add( m_MapTeamHeros[1].m_DBHeroData.lUniqueID );
					}
					if( heroUIDs.Count <= 0 )
					{
						CommonAskWnd.CreateCommonAskWnd( _STRINGDATA_.GetString( 3006 ), _GAMEDATA_<uint, _STRINGDATA_>.GetData( 3008 ).pString, null, null );
						return;
					}
					if( m_StageDetailAPBtnByDBMapDataDelegate != null )
					{
						m_StageDetailAPBtnByDBMapDataDelegate( m_DBMapData, heroUIDs, 0 );
					}
					break;
				}
				}
			}
			else if( m_ActionType == ActionType.Help )
			{
				if( m_MapTeamHeros[1].m_DBHeroData == null )
				{
					CommonAskWnd.CreateCommonAskWnd( _STRINGDATA_.GetString( 3006 ), _GAMEDATA_<uint, _STRINGDATA_>.GetData( 3008 ).pString, null, null );
					return;
				}
				if( m_StageDetailAPBtnByRoomObjDelegate != null )
				{
					m_StageDetailAPBtnByRoomObjDelegate( m_RoomObj, m_MapTeamHeros[1].m_DBHeroData.lUniqueID );
				}
			}
		}
		GData.PlayAudioClip( "005b", null );
	}

	/// <summary>
	/// Applies the first type-1 activity that targets this map's area and has started by server
	/// time. It must either end after now or have DateTime.MinValue as its end, meaning it has no
	/// end. The cost is cut by param3 percent using integer division: 15 with param3 30 gives 15 *
	/// 70 / 100 = 10.
	/// </summary>
	private int GetCostAp( int nCostAp )
	{
		DB_ACTIVITY_DATA activityData = GData.PlayerParams.m_Activities.Find( data => data.type == 1
					&& data.date_start <= GData.ServerTime
					&& ( data.date_end > GData.ServerTime || data.date_end == DateTime.MinValue )
					&& data.target == m_MapData.uAreaXID );
		if( activityData != null )
		{
			nCostAp = nCostAp * ( 100 - (int)activityData.param3 ) / 100;
		}
		return nCostAp;
	}

	/** 复制房间号 */
	public void OnCopyBtn( GameObject obj )
	{
		TELRELIN.Native.OnCopyString( m_RoomNameLabel.text );
		CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData( 3006 ).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData( 2122 ).pString, null, null );
	}

	/// <summary>
	/// Places the first hero of the sorted grid into the first free slot; the grid must not be
	/// empty.
	/// </summary>
	public void Tutorial_SelectHero()
	{
		MapHeroObjDelegate( m_MapHeroObjs[0].m_DBHeroData );
	}
}
