/*
 * Runs the team-battle map window, where the player either creates a room on a Team-type map area
 * or browses other players' public rooms to help. Both paths share one stage area that shows six
 * entries per page, with PageObj buttons and arrow buttons that all call PageObjDelegate to
 * rebuild the StageObj widgets for the current mode in m_Type. Each forward step increments
 * m_Page, and OnBackBtn uses that depth to undo one step, pushing itself back onto the main
 * screen's back-event stack at every level except the top. Creating a room ends in a
 * C2M_CreateBattle packet and helping ends in C2M_JoinBattle; the help list stays empty until
 * SetRoomObjs is handed rooms after SetHelpData posts C2M_GetRoomObj.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class FightTogetherMapWnd : BaseWnd
{
	/// <summary>
	/// Selects what the shared stage area lists; Null means the support window is showing, and
	/// PageObjDelegate and OnBackBtn both branch on this value.
	/// </summary>
	private enum Type
	{
		Null,
		CreateRoom,
		Help,
	}
	
	/// <summary>
	/// Single live window; CreateFightTogetherMapWnd returns it instead of loading a second copy.
	/// </summary>
	public static FightTogetherMapWnd g_Instance;
	
	/// <summary>
	/// Team areas visible in create mode, filled by SetStageAreaByCreate and sliced six per page.
	/// </summary>
	List<TELRELIN.GameData._MAPAREADATA_> m_ShowMapArea = new List<TELRELIN.GameData._MAPAREADATA_>();
	/// <summary>
	/// Public Team-area rooms kept by SetRoomObjs for help mode.
	/// </summary>
	List<RoomObj> m_RoomObjs = new List<RoomObj>();


	//控件
	public UISprite m_MapBG;
	public GameObject m_BackBtn;
	public GameObject m_LeftArrowBtn;
	public GameObject m_RightArrowBtn;
	public StageDetail m_StageDetail;
	public SupportWnd m_SupportWnd;
	
	public GameObject m_StageArea;
	public UIGrid	m_StageObjGrid;
	public UIGrid	m_PageObjGrid;
	public UILabel  m_NoHelpLabel;

	public GameObject m_HardArea;
	public UIGrid	m_HardStageObjGrid;
	

	public GameObject m_SelectCreateRoomType;
	public GameObject m_PublicBtn;
	public GameObject m_PrivateBtn;


	//绘制关卡物体
	int m_NowStagePage = 0;
	List<StageObj> m_StageObjs = new List<StageObj>();
	List<PageObj> m_PageObjs = new List<PageObj>();
	List<StageObj> m_HardStageObjs = new List<StageObj>();

	//选择标示
	DB_MAP_DATA m_NowDBMapData;
	/// <summary>
	/// Set by the public/private buttons; the create-battle callback reads it only when the dialog
	/// confirms.
	/// </summary>
	bool m_IsPrivate = false;
	/// <summary>
	/// Navigation depth: 0 is the support window, 1 is the area or room list, 2 is the map list or
	/// room detail, 3 is the public/private choice, and 4 or more is stage detail.
	/// </summary>
	int m_Page = 0;
	Type m_Type = Type.Null;

	#region 建立关卡物体

	/// <summary>
	/// Loads the prefab once, parents it under the main panel and registers OnBackBtn so back
	/// presses reach this window.
	/// </summary>
	public static FightTogetherMapWnd CreateFightTogetherMapWnd()
	{
        if (g_Instance != null)
        {
            return g_Instance;
        }
		//创建
		TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SendTutorFlag.TUTOR_FLAG.PkMode));
		g_Instance = GData.dataLoadManager.LoadUI<FightTogetherMapWnd>("THSGUIEx/MapWnd/FightTogetherMapWnd", true);
		g_Instance.transform.parent = GData.m_MainPanel.transform;
		g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;				
		g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		
		return g_Instance;
	}

	protected override void Start ()
	{
		m_BackBtn.SetActive(false);
		UIEventListener.Get(m_LeftArrowBtn).onClick = OnLeftArrowBtn;
		UIEventListener.Get(m_RightArrowBtn).onClick = OnRightArrowBtn;

		UIEventListener.Get(m_PublicBtn).onClick = OnPublicBtn;
		UIEventListener.Get(m_PrivateBtn).onClick = OnPrivateBtn;

		m_SupportWnd.SetStageDetail(2, SetCreateRoomDatas, SetHelpData, FindRoom);

		StartCoroutine(GData.SetBackgroundMusic("05", true));
	}

	#endregion


	/// <summary>
	/// Open and Resume behave the same: they create the window if it is missing, reactivate it if
	/// hidden, then clear the global lock.
	/// </summary>
	public override void Open()
	{
		if (g_Instance == null)
		{
			CreateFightTogetherMapWnd();
		}
		else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
		{
			g_Instance.gameObject.SetActive(true);
		}

		MainScreenControll.g_Lock = false;
	}

	public override void Resume()
	{
		if (g_Instance == null)
		{
			CreateFightTogetherMapWnd();
		}
		else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
		{
			g_Instance.gameObject.SetActive(true);
		}
		
		MainScreenControll.g_Lock = false;
	}

    /// <summary>
    /// Create-mode entry (m_Page 0 to 1): swaps the support window for the stage area, builds the
    /// area pages and notifies a running tutorial.
    /// </summary>
    public void SetCreateRoomDatas()
    {
		m_Page++;
		m_Type = Type.CreateRoom;
        m_SupportWnd.gameObject.SetActive(false);        
        m_StageArea.SetActive(true);
        m_MapBG.gameObject.SetActive(false);
        SetStageAreaByCreate();

        if (TutorialWnd.g_Instance != null)
        {
            TutorialWnd.g_Instance.ServerResponse();
        }
    }

	/// <summary>
	/// Rebuilds the page buttons from scratch. Team areas are taken in id order, and one is shown
	/// if the map sharing its id has uPreOpen 0 or the player already owns the map named by
	/// uPreOpen.
	/// </summary>
	public void SetStageAreaByCreate()
	{
		foreach(PageObj po in m_PageObjs)
		{
			DestroyImmediate(po.gameObject);
		}
		m_PageObjs.Clear();
		m_ShowMapArea.Clear();
		
		var aMapAreaBoss = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAPAREADATA_>.GetDataList().Where(m => m.type == TELRELIN.GameData._MAPAREADATA_.Type.Team).OrderBy(m => m.id);
		foreach(var d in aMapAreaBoss)
		{
			var mapData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAPDATA_>.GetData(d.id);
			if (mapData.uPreOpen == 0)
			{
				m_ShowMapArea.Add(d);
			}
			else if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == mapData.uPreOpen) != null)
			{
				m_ShowMapArea.Add(d);
			}
		}
		
		// Pages hold six entries, so 13 areas give ceil(13 / 6.0) = 3 pages and zero areas give
		// zero pages.
		int iPageStageCount = Convert.ToInt32(Math.Ceiling(m_ShowMapArea.Count / 6.0d));
		
		// Moves the grid left 14 units per extra page at a fixed y of -338; for example, 3 pages
		// put it at x = -28.
		m_PageObjGrid.transform.localPosition = new Vector3(0 - 14 * (iPageStageCount - 1), -338, 0);
		for(int i = 0; i < iPageStageCount; i++)
		{
			PageObj go = GData.dataLoadManager.LoadUI<PageObj>("THSGUIEx/MapWnd/PageObj", true);
			go.transform.parent = m_PageObjGrid.transform;
			go.transform.localPosition = m_PageObjGrid.transform.localPosition;
			go.SetPageObj(i, PageObjDelegate);
			m_PageObjs.Add(go);
		}
		m_PageObjGrid.repositionNow = true;
		
		// Always opens on page 0; with no entries GetRange(0, 0) yields nothing to draw.
		PageObjDelegate(0);
	}
    
    /// <summary>
    /// Help-mode entry (m_Page 0 to 1): only sends the room request, so the list is drawn later by
    /// SetRoomObjs.
    /// </summary>
    public void SetHelpData()
    {
		m_Page++;
		m_Type = Type.Help;
        m_SupportWnd.gameObject.SetActive(false);
        m_StageArea.SetActive(true);
        m_MapBG.gameObject.SetActive(false);
        MainScreenControll.g_Instance.PostPacket(new C2M_GetRoomObj());
    }

    /// <summary>
    /// Sends a name and type lookup without changing any window state.
    /// </summary>
    public void FindRoom(string roomName, byte cType)
    {
        C2M_GetRoomObjByID pck = new C2M_GetRoomObjByID();
        pck.sRoomName = roomName;
        pck.cRoomType = cType;
        MainScreenControll.g_Instance.PostPacket(pck);
    }

	/// <summary>
	/// Opens one room straight in stage detail, using the room's own private flag rather than
	/// m_IsPrivate.
	/// </summary>
	public void SetRoomObj(RoomObj aRoomObj)
	{
		m_Page++;
		m_SupportWnd.gameObject.SetActive(false);
		
		m_StageDetail.SetStageDetailByRoomObj(aRoomObj, aRoomObj.bIsPrivate, StageDetail.ActionMode.Support, StageDetailApBtnByRoomObjDelegate);
	}

	/// <summary>
	/// Keeps only public rooms whose map and area records exist and whose area is Team type, then
	/// redraws the pages.
	/// </summary>
	public void SetRoomObjs(RoomObj[] aRoomObjs)
	{
		m_RoomObjs.Clear();
		foreach(var m in aRoomObjs)
		{
			//如果是私有的，不拨出去
			if (m.bIsPrivate == true)
			{
				continue;
			}
			
			var mapData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAPDATA_>.GetData(m.uMapXID);
			if (mapData == null)
			{
				continue;
			}
			
			var mapAreaData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAPAREADATA_>.GetData(mapData.uAreaXID);
			if (mapAreaData == null)
			{
				continue;
			}
			
			//不是叫打怪的畫只拨女崽类型
			if (mapAreaData.type != TELRELIN.GameData._MAPAREADATA_.Type.Team)
			{
				continue; 
			}
			
			m_RoomObjs.Add(m);
		}
		
		SetStageAreaByHelp();
	}

	public void SetStageAreaByHelp()
	{
		foreach(PageObj po in m_PageObjs)
		{
			DestroyImmediate(po.gameObject);
		}
		m_PageObjs.Clear();
		
		// Uses the same six-per-page arithmetic and grid offset as create mode.
		int iPageStageCount = Convert.ToInt32(Math.Ceiling(m_RoomObjs.Count / 6.0d));
		
		m_PageObjGrid.transform.localPosition = new Vector3(0 - 14 * (iPageStageCount - 1), -338 , 0);
		for(int i = 0; i < iPageStageCount; i++)
		{
			PageObj go = GData.dataLoadManager.LoadUI<PageObj>("THSGUIEx/MapWnd/PageObj", true);
			go.transform.parent = m_PageObjGrid.transform;
			go.transform.localPosition = m_PageObjGrid.transform.localPosition;
			go.SetPageObj(i, PageObjDelegate);
			m_PageObjs.Add(go);
		}
		m_PageObjGrid.repositionNow = true;
		
		PageObjDelegate(0);
	}

	/// <summary>
	/// Destroys the current stage widgets and draws page `page`. Both arrows are hidden first and
	/// only come back when there is more than one page and a neighbour exists on that side.
	/// </summary>
	public void PageObjDelegate(int page)
	{
		m_NowStagePage = page;

		m_RightArrowBtn.SetActive(false);
		m_LeftArrowBtn.SetActive(false);
		
		foreach(StageObj so in m_StageObjs)
		{
			DestroyImmediate(so.gameObject);
		}
		m_StageObjs.Clear();
		foreach(PageObj po in m_PageObjs)
		{
			po.SetType(m_NowStagePage);
		}

		//設置是建立房間型
		if (m_Type == Type.CreateRoom)
		{
			// Entries on this page are min(6, remaining); for example, 13 areas on page 2 give 13
			// - 12 = 1, so GetRange(12, 1).
			int iPageStageCount = m_ShowMapArea.Count - m_NowStagePage * 6 > 6 ? 6 : m_ShowMapArea.Count - m_NowStagePage * 6;

			var aMapAreaDatas = m_ShowMapArea.GetRange(m_NowStagePage * 6, iPageStageCount);
			foreach(var m in aMapAreaDatas)
			{
				StageObj go = GData.dataLoadManager.LoadUI<StageObj>("THSGUIEx/MapWnd/StageObj", true);
				go.transform.parent = m_StageObjGrid.transform;
				// Places the widget off-screen until the grid repositions it.
				go.transform.localPosition = new Vector3(-2000, -2000, m_StageObjGrid.transform.localPosition.z);
				go.SetFightTogetherTypeStageObj(m, FightTogetherTypeDelegate);
				m_StageObjs.Add(go);
			}
			m_StageObjGrid.repositionNow = true;

			if (m_PageObjs.Count > 1)
			{
				if (m_NowStagePage != 0)
				{
					m_LeftArrowBtn.SetActive(true);
				}
				if (m_NowStagePage != (m_PageObjs.Count - 1))
				{
					m_RightArrowBtn.SetActive(true);
				}
			}
		}
		//設置是幫助別人型
		else if (m_Type == Type.Help)
		{
			// The "no help" label shows only when no room passed the filter.
			m_NoHelpLabel.SetActive(m_RoomObjs.Count <= 0);

			int iPageStageCount = m_RoomObjs.Count - m_NowStagePage * 6 > 6 ? 6 : m_RoomObjs.Count - m_NowStagePage * 6;
			
			var roomObjs = m_RoomObjs.GetRange(m_NowStagePage * 6, iPageStageCount);
			foreach (var m in roomObjs)
			{
				StageObj go = GData.dataLoadManager.LoadUI<StageObj>("THSGUIEx/MapWnd/StageObj", true);
				go.transform.parent = m_StageObjGrid.transform;
				go.transform.localPosition = new Vector3(-2000, -2000, m_StageObjGrid.transform.localPosition.z);
				go.SetSupportTypeStageObj(m, SupportTypeDelegate);
				m_StageObjs.Add(go);
			}
			m_StageObjGrid.repositionNow = true;

			if (m_PageObjs.Count > 1)
			{
				if (m_NowStagePage != 0)
				{
					m_LeftArrowBtn.SetActive(true);
				}
				if (m_NowStagePage != (m_PageObjs.Count - 1))
				{
					m_RightArrowBtn.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Create-mode level 2: hides the area list and lists this area's maps in id order, skipping
	/// any map for which CheckOpen returns null.
	/// </summary>
	public void FightTogetherTypeDelegate(TELRELIN.GameData._MAPAREADATA_ aMapAreaData)
	{
		m_Page++;
		m_HardArea.SetActive(true);
		m_StageArea.SetActive(false);
		m_RightArrowBtn.SetActive(false);
		m_LeftArrowBtn.SetActive(false);
		
		foreach(StageObj so in m_HardStageObjs)
		{
			DestroyImmediate(so.gameObject);
		}
		m_HardStageObjs.Clear();
		
		var aMapDatas = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAPDATA_>.GetDataList().Where(m => m.uAreaXID == aMapAreaData.id).OrderBy(m => m.id);
		foreach (var mapData in aMapDatas)
		{
			var dbMapData = CheckOpen(mapData);		
			if (dbMapData == null)
			{
				continue;
			}

			StageObj go = GData.dataLoadManager.LoadUI<StageObj>("THSGUIEx/MapWnd/StageObj", true);
			go.transform.parent = m_HardStageObjGrid.transform;
			go.transform.localPosition = m_HardStageObjGrid.transform.localPosition;
			go.SetFightTogetherCreateTypeStageObj(mapData, dbMapData, FightTogetherCreateTypeDelegate);
			// Lets drags on each entry scroll the list that holds it.
			go.gameObject.AddComponent<UIDragScrollView>();
			m_HardStageObjs.Add(go);

		}
		m_HardStageObjGrid.repositionNow = true;
	}
	
	/// <summary>
	/// Returns the player's own record for the map if one exists. Otherwise it builds a placeholder
	/// with difficulty 0 and bFakeData set, either when the map has no prerequisite or when the
	/// player owns the prerequisite map. It returns null in all other cases, and the caller skips
	/// those maps.
	/// </summary>
	private DB_MAP_DATA CheckOpen(TELRELIN.GameData._MAPDATA_ mapData)
	{
		var dbMapData = GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == mapData.id);
		if (dbMapData == null)
		{
			if (mapData.uPreOpen == 0)
			{
				dbMapData = new DB_MAP_DATA();
				dbMapData.uMapXID = mapData.id;
				dbMapData.cMapDifficulty = 0;
				dbMapData.bFakeData = true;
			}
			else if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == mapData.uPreOpen) != null)
			{
				dbMapData = new DB_MAP_DATA();
				dbMapData.uMapXID = mapData.id;
				dbMapData.cMapDifficulty = 0;
				dbMapData.bFakeData = true;
			}
		}

		return dbMapData;
	}

	/// <summary>
	/// Create-mode level 3: remembers the chosen map and shows the public/private choice.
	/// </summary>
	public void FightTogetherCreateTypeDelegate(DB_MAP_DATA aDBMapData)
	{
		m_Page++;
		m_SelectCreateRoomType.SetActive(true);
		m_HardArea.SetActive(false);
		m_RightArrowBtn.SetActive(false);
		m_LeftArrowBtn.SetActive(false);

		m_NowDBMapData = aDBMapData;
	}
	
	/// <summary>
	/// Help-mode level 2: passes m_IsPrivate, which holds whatever value the public/private buttons
	/// last set, false by default.
	/// </summary>
	public void SupportTypeDelegate(RoomObj aRoomObj)
	{
		m_Page++;
		m_StageArea.SetActive(false);
		m_StageDetail.SetStageDetailByRoomObj(aRoomObj, m_IsPrivate, StageDetail.ActionMode.Support, StageDetailApBtnByRoomObjDelegate);
	}

		/// <summary>
		/// A hero UID of 0 sends nothing; otherwise it joins the named room with room type 2.
		/// </summary>
		public void StageDetailApBtnByRoomObjDelegate(RoomObj aRoomObj, long heroUID)
	{
		if (heroUID == 0)
		{
			return;
		}

		C2M_JoinBattle Btlpck = new C2M_JoinBattle();
		Btlpck.sRoomName = aRoomObj.sRoomName;
		Btlpck.cRoomType = 2;
		Btlpck.lHeroID = heroUID;                    //送出英雄ID

		MainScreenControll.g_Instance.PostPacket(Btlpck);
	}

	/// <summary>
	/// The left arrow is shown only when a page exists before this one, so the index never drops
	/// below 0.
	/// </summary>
	public void OnLeftArrowBtn(GameObject obj)
	{
		m_NowStagePage--;
		PageObjDelegate(m_NowStagePage);
	}
	
	/// <summary>
	/// The right arrow is shown only when a later page exists.
	/// </summary>
	public void OnRightArrowBtn(GameObject obj)
	{
		m_NowStagePage++;
		PageObjDelegate(m_NowStagePage);
	}

	/// <summary>
	/// Level 4 in both buttons: records the privacy choice and opens stage detail for the stored
	/// map.
	/// </summary>
	public void OnPublicBtn(GameObject obj)
	{
		m_Page++;
		m_IsPrivate = false;
		m_SelectCreateRoomType.SetActive(false);
		
		m_StageDetail.SetStageDetailByDBMapData(m_NowDBMapData, m_IsPrivate, StageDetail.ActionMode.FightTogether, StageDetailReadyBtnDelegate, StageDetailApBtnDelegate);
	}

	public void OnPrivateBtn(GameObject obj)
	{
		m_Page++;
		m_IsPrivate = true;
		m_SelectCreateRoomType.SetActive(false);

		m_StageDetail.SetStageDetailByDBMapData(m_NowDBMapData, m_IsPrivate, StageDetail.ActionMode.FightTogether, StageDetailReadyBtnDelegate, StageDetailApBtnDelegate);
	}


	/// <summary>
	/// Only deepens m_Page, so a later back press falls into the "4 or more" branch and returns to
	/// level 3.
	/// </summary>
	public void StageDetailReadyBtnDelegate()
	{
		m_Page++;
	}
	
	/// <summary>
	/// Does nothing if the map record is missing. Otherwise it shows the map's pre-battle talk and
	/// posts the create packet only when the dialog callback runs, copying the heroes into an array
	/// at that moment.
	/// </summary>
	public void StageDetailApBtnDelegate(DB_MAP_DATA dbMapData, List<long> heroUIDs, int iParty)
	{
		var mapData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAPDATA_>.GetData(dbMapData.uMapXID);
		if (mapData == null)
		{
			return;
		}

		DialogWnd.Create(mapData.uPreBattleTalk,
			() => {

				C2M_CreateBattle Btlpck = new C2M_CreateBattle();
				Btlpck.cBattleType = 4;										//组队战斗
				Btlpck.lMapUID = dbMapData.lUID;							//地图索引
				Btlpck.uMapID = dbMapData.uMapXID;							//地图资料表ID
				Btlpck.cMapDifficulty = dbMapData.cMapDifficulty;				//地图难度(Normal, Hard, Hell...)
				Btlpck.cParty = iParty;								//组队人数

				Btlpck.aHeroUIDs = heroUIDs.ToArray();		//英雄ID列表(指定)


				Btlpck.bIsPrivate = m_IsPrivate;							//是否是私人模式
				MainScreenControll.g_Instance.PostPacket(Btlpck);

				return;
			});

	}
	
	
	/// <summary>
	/// Undoes one navigation level. At depth 0 it leaves the window and does not register itself
	/// again.
	/// </summary>
	public void OnBackBtn(GameObject obj)
	{
		//主页面按下返回按鈕
		if (m_Page == 0)
		{
			Back();
			Destroy(gameObject);
		}
		//第一层页面按下返回按鈕
		else if (m_Page == 1)
		{
			m_Page--;
			m_Type = Type.Null;
			m_SupportWnd.gameObject.SetActive(true);
			m_SupportWnd.ReSet();
			m_StageArea.SetActive(false);
			m_RightArrowBtn.SetActive(false);
			m_LeftArrowBtn.SetActive(false);
			m_StageDetail.gameObject.SetActive(false);
			m_MapBG.gameObject.SetActive(true);
			g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		}
		//第二层页面按下返回按鈕
		else if (m_Page == 2)
		{
			m_Page--;
			//建立房间类型
			if (m_Type == Type.CreateRoom)
			{
				m_StageArea.SetActive(true);
				m_HardArea.SetActive(false);
				// Redraws the current page, because entering the map list hid the arrows.
				PageObjDelegate(m_NowStagePage);
			}
			//帮助别人类型
			else if (m_Type == Type.Help)
			{
				m_StageArea.SetActive(true);
				m_StageDetail.gameObject.SetActive(false);
			}
			g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		}
		//第三层页面按下返回按鈕
		else if (m_Page == 3)
		{
			m_Page--;
			//建立房间类型
			if (m_Type == Type.CreateRoom)
			{
				m_HardArea.SetActive(true);
				m_SelectCreateRoomType.SetActive(false);
			}
			g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		}
		//以上页面按下返回按鈕
		else if (m_Page >= 4)
		{
			// Any depth of 4 or more collapses straight back to the public/private choice.
			m_Page = 3;
			//建立房间类型
			if (m_Type == Type.CreateRoom)
			{
				m_StageDetail.CloseTeamByMore ();
				m_SelectCreateRoomType.SetActive(true);
				m_StageDetail.gameObject.SetActive(false);
			}
			g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		}
	}

	/// <summary>
	/// Tutorial shortcut; it needs at least one visible area.
	/// </summary>
	public void Tutorial_FightTogetherTypeDelegate()
	{
		FightTogetherTypeDelegate(m_ShowMapArea[0]);
	}

	public void Tutorial_FightTogetherCreateTypeDelegate()
	{
		// Simulates a click on the first map entry, so that entry must exist.
		m_HardStageObjs[0].OnClickStageObj(null);
	}


}
