/*
 * Drives a multi-step window for choosing and starting activity battles: a support panel, then an
 * area list, then a stage or room detail, then a team step. m_Page counts how far the player has
 * gone, and OnBackBtn uses it to undo one step. m_ActionType records whether the player is
 * creating a room or helping in one. m_ActionMode (single, support or fight-together) picks which
 * areas or rooms are listed and which battle type is sent. Area lists come from local game data
 * filtered by open activities. Room lists come from the server through SetRoomObjs. Both are paged
 * six per page by PageObjDelegate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.UI;

public class ActivityMapWnd : BaseWnd
{
    /// <summary>
    /// Single shared instance; CreateActivityMapWnd returns it instead of loading a second copy
    /// while it is set.
    /// </summary>
    public static ActivityMapWnd g_Instance;

    public UISprite m_MapBG;
    public UISprite m_TitleBG;
	public GameObject m_BackBtn;
    public GameObject m_LeftArrowBtn;
	public GameObject m_RightArrowBtn;

	public StageDetail m_StageDetail;
	public SupportWnd m_SupportWnd;
	
	public GameObject[] m_SwitchActionModeBtns;
	public UISprite[] m_SwitchActionModeSprites;
	public UILabel[] m_SwitchActionModeLabels;
    public GameObject m_StageArea;
    public UIGrid m_StageObjGrid;
	public UIGrid m_PageObjGrid;
	public UILabel m_NoHelpLabel;
	
    public GameObject m_HardArea;
    public UIGrid m_HardStageObjGrid;
    public GameObject m_SelectCreateRoomType;
    public GameObject m_PublicBtn;
    public GameObject m_PrivateBtn;
	
	public HeroActivity m_HeroActivity;
	
    /// <summary>
    /// Activity areas shown in create-room mode, sorted by id; PageObjDelegate slices this six at a
    /// time.
    /// </summary>
    private List<_MAPAREADATA_> m_ShowMapArea = new List<_MAPAREADATA_>();
    /// <summary>
    /// Zero-based index of the page shown in the stage grid; the arrow buttons and page objects
    /// change it.
    /// </summary>
    private int m_NowStagePage = 0;
    /// <summary>
    /// Map record picked in the hard-stage list; OnPublicBtn and OnPrivateBtn pass it on to the
    /// stage detail.
    /// </summary>
    private DB_MAP_DATA m_NowDBMapData;
    private bool m_IsPrivate;
    /// <summary>
    /// Server rooms grouped by mode number: key 2 holds FRIEND-area rooms and key 3 holds
    /// TOGETHER-area rooms, matching (int)ActionMode.Support and (int)ActionMode.FightTogether so
    /// lookups can use the cast mode directly.
    /// </summary>
    private Dictionary<int, List<RoomObj>> m_RoomObjs = new Dictionary<int, List<RoomObj>>();

    private List<StageObj> m_StageObjs = new List<StageObj>();
    private List<PageObj> m_PageObjs = new List<PageObj>();
    private List<StageObj> m_HardStageObjs = new List<StageObj>();

	/// <summary>
	/// String IDs for the three mode button labels, in the same order as m_SwitchActionModeBtns.
	/// </summary>
	private uint[] m_ModeStringID = new uint[]{2116, 2101, 2114};
	/// <summary>
	/// Sprite name prefixes for the mode buttons; "_L" or "_B" is appended to mark the selected or
	/// unselected look.
	/// </summary>
	private string[] m_BtnName = new string[]{"M_Btn", "S_Btn", "T_Btn"};

	// 页0：全国地图 -> 页1：支援 or 创建房间 -> 页2：关卡详细 -> 页3：队伍设置
	private int m_Page;
	/// <summary>
	/// Null until the support panel hands control over, and reset to Null when backing out to page
	/// 0.
	/// </summary>
	private ActionType m_ActionType;
	/// <summary>
	/// Numeric values matter: button index i selects mode i + 1, and Support and FightTogether
	/// double as m_RoomObjs keys.
	/// </summary>
	private ActionMode m_ActionMode;

    private enum ActionType
    {
        Null,
        CreateRoom,
        Help
    }

    private enum ActionMode
    {
        Null,
        Singel,
        Support,
		FightTogether
    }

    /// <summary>
    /// Loads the prefab under the main panel and registers OnBackBtn on the main screen's
    /// back-event stack, so back presses reach this window from the start.
    /// </summary>
    public static ActivityMapWnd CreateActivityMapWnd()
    {
        if (g_Instance != null)
            return g_Instance;
		g_Instance = GData.dataLoadManager.LoadUI<ActivityMapWnd>("THSGUIEx/MapWnd/ActivityMapWnd");
	    g_Instance.transform.parent = GData.m_MainPanel.transform;
	    g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
	    g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		return g_Instance;
    }
    /// <summary>
    /// Wires the arrow, mode and room-type buttons. It then gives the support panel the three
    /// callbacks that start the create, help and find-room flows.
    /// </summary>
    protected override void Start()
    {
        m_BackBtn.SetActive(false);
	    UIEventListener.Get(m_LeftArrowBtn).onClick = OnLeftArrowBtn;
	    UIEventListener.Get(m_RightArrowBtn).onClick = OnRightArrowBtn;
		foreach(GameObject obj in m_SwitchActionModeBtns)
		{
			UIEventListener.Get(obj).onClick += OnSwitchActionModeBtn;
		}
        UIEventListener.Get(m_PublicBtn).onClick = OnPublicBtn;
        UIEventListener.Get(m_PrivateBtn).onClick = OnPrivateBtn;
		m_SupportWnd.SetStageDetail(3, SetCreateRoomData, SetHelpData, FindRoom);
		StartCoroutine(GData.SetBackgroundMusic("05"));
    }
    /// <summary>
    /// Shows the window, creating it if no instance exists, and clears the main screen lock. Resume
    /// does the same.
    /// </summary>
    public override void Open()
    {
        if (g_Instance == null)
        {
			CreateActivityMapWnd();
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
			CreateActivityMapWnd();
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
	        g_Instance.gameObject.SetActive(true);
        }
		MainScreenControll.g_Lock = false;
    }
    /// <summary>
    /// 支援部分 -> 创建房间
    /// </summary>
    public void SetCreateRoomData()
    {
		m_Page++;
		
		m_ActionType = ActionType.CreateRoom;
		m_ActionMode = ActionMode.Singel;
		
		// 关卡详细部分关掉
		m_SupportWnd.gameObject.SetActive(false);
		
		// 开启地图上选关卡部分
		m_StageArea.SetActive(true);
		m_MapBG.gameObject.SetActive(false);
		
        SetStageAreaByCreate();
    }

    /// <summary>
    /// Rebuilds the area list and page buttons for create-room mode, then shows page 0. The areas
    /// depend on m_ActionMode: BATTLE areas passing the player's hero limit check for single,
    /// FRIEND for support, TOGETHER for fight-together.
    /// </summary>
    public void SetStageAreaByCreate()
    {
        foreach(PageObj obj in m_PageObjs)
            DestroyImmediate(obj.gameObject);
        m_PageObjs.Clear();

	    m_ShowMapArea.Clear();
	    var maps = _GAMEDATA_<uint, _MAPAREADATA_>.GetDataList()
		    .Where(data => data.type == _MAPAREADATA_.Type.ACTIVITY);
	    IEnumerable<_MAPAREADATA_> result = null;
	    if (m_ActionMode == ActionMode.Singel)
	    {
		    result = maps.Where(data => data.number == _MAPAREADATA_.Number.BATTLE && GData.PlayerParams.IsActivityHeroLimitedPoint(data));
			m_TitleBG.spriteName = "M_TitleBG";
	    }
	    else if (m_ActionMode == ActionMode.Support)
	    {
		    result = maps.Where(data => data.number == _MAPAREADATA_.Number.FRIEND);
			m_TitleBG.spriteName = "S_TitleBG";
	    }
		else if(m_ActionMode == ActionMode.FightTogether)
		{
			result = maps.Where(data => data.number == _MAPAREADATA_.Number.TOGETHER);
			m_TitleBG.spriteName = "T_TitleBG";
		}
        // An area is kept only if the player has an active OPEN_MAPAREA activity targeting its id
        // at server time, and its map data has no prerequisite or the prerequisite map is among
        // the player's maps.
        foreach (var aMapAreaData in result.OrderBy(data => data.id))
        {
            if (GData.PlayerParams.m_Activities.Find(data => 
				data.type == (int)_ACTIVITYDATA_.Type.OPEN_MAPAREA && 
				data.IsActive(GData.ServerTime) && 
				data.target == aMapAreaData.id) == null)
            {
                continue;
            }
            var aMapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(aMapAreaData.id);
            if (aMapData.uPreOpen == 0)
                m_ShowMapArea.Add(aMapAreaData);
            else if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == aMapData.uPreOpen) != null)
                m_ShowMapArea.Add(aMapAreaData);
        }
		
		// All three mode buttons are shown and placed 132 units apart; the button whose index + 1
		// equals the current mode gets the "_L" sprite and the darker label colour.
		m_SwitchActionModeBtns[0].SetActive(true);
		for(int i = 0; i < m_SwitchActionModeBtns.Length; ++i)
		{
			m_SwitchActionModeBtns[i].transform.localPosition = new Vector3(0 + i * (132), 0, 0);
			if(i+1 == (int)m_ActionMode)
			{
				m_SwitchActionModeSprites[i].spriteName = m_BtnName[i] + "_L";
				m_SwitchActionModeLabels[i].text = "[33241F]" + _STRINGDATA_.GetString(m_ModeStringID[i]);
			}
			else
			{
				m_SwitchActionModeSprites[i].spriteName = m_BtnName[i] + "_B";
				m_SwitchActionModeLabels[i].text = "[432C24]" + _STRINGDATA_.GetString(m_ModeStringID[i]);
			}
		}
		
        // Six areas per page, rounded up; for example 14 areas give 3 pages, and the page grid is
        // shifted left by 14 per extra page (x = -28) to keep it centred.
        int pageNum = System.Convert.ToInt32(System.Math.Ceiling(m_ShowMapArea.Count / 6.0));
		m_PageObjGrid.transform.localPosition = new Vector3(0 - 14 * (pageNum - 1), -338, 0);
        for (int i = 0; i < pageNum; i++)
        {
            var obj = GData.dataLoadManager.LoadUI<PageObj>("THSGUIEx/MapWnd/PageObj");
			obj.transform.parent = m_PageObjGrid.transform;
			obj.transform.localPosition = m_PageObjGrid.transform.localPosition;
            obj.SetPageObj(i, PageObjDelegate);
            m_PageObjs.Add(obj);
        }
        m_PageObjGrid.repositionNow = true;

        PageObjDelegate(0);
    }
	
    /// <summary>
    /// 支援部分 -> 支援
    /// </summary>
    public void SetHelpData()
    {
		m_Page++;
		
		m_ActionType = ActionType.Help;
		m_ActionMode = ActionMode.Support;
		
		// 关卡详细部分关掉
		m_SupportWnd.gameObject.SetActive(false);
		
		// 开启地图上选关卡部分
		m_StageArea.SetActive(true);
		m_MapBG.gameObject.SetActive(false);
		
		// 向服务器请求数据
		var aRoomObj = new C2M_GetRoomObj();
		MainScreenControll.g_Instance.PostPacket(aRoomObj);
    }
	
	/// <summary>
	/// Asks the server for one room by name and type; the reply is expected to come back through
	/// SetRoomObj.
	/// </summary>
	public void FindRoom(string roomName, byte cType)
	{
		var aRoomObj = new C2M_GetRoomObjByID();
		aRoomObj.sRoomName = roomName;
		aRoomObj.cRoomType = cType;
		MainScreenControll.g_Instance.PostPacket(aRoomObj);
	}

	// 根据房间查询设置支援详细
    public void SetRoomObj(RoomObj aRoomObj)
    {
		m_Page++;
		
		m_SupportWnd.gameObject.SetActive(false);
		m_StageDetail.SetStageDetailByRoomObj(
			aRoomObj, 
			aRoomObj.bIsPrivate,
			StageDetail.ActionMode.Support, 
			StageDetailApBtnByRoomObjDelegate);
    }
	
	// 根据设定设置支援lsit
    public void SetRoomObjs(RoomObj[] aRoomObjs)
    {
        m_RoomObjs.Clear();
		foreach (var aRoomObj in aRoomObjs)
        {
            if (aRoomObj.bIsPrivate)
                continue;
            _MAPDATA_ aMapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(aRoomObj.uMapXID);
            if (aMapData == null)
                continue;
            _MAPAREADATA_ aMapAreaData = _GAMEDATA_<uint, _MAPAREADATA_>.GetData(aMapData.uAreaXID);
            if (aMapAreaData == null)
                continue;
            if (aMapAreaData.type != _MAPAREADATA_.Type.ACTIVITY)
                continue;
			
			if(aMapAreaData.number == _MAPAREADATA_.Number.FRIEND)
			{
				if (m_RoomObjs.ContainsKey(2))
					m_RoomObjs[2].Add(aRoomObj);
				else
				{
					m_RoomObjs.Add(2, new List<RoomObj>());
					m_RoomObjs[2].Add(aRoomObj);
				}
			}
			
			if(aMapAreaData.number == _MAPAREADATA_.Number.TOGETHER)
			{
				if (m_RoomObjs.ContainsKey(3))
					m_RoomObjs[3].Add(aRoomObj);
				else
				{
					m_RoomObjs.Add(3, new List<RoomObj>());
					m_RoomObjs[3].Add(aRoomObj);
				}
			}
        }
		
        SetStageAreaByHelp();
    }

    /// <summary>
    /// Help-mode counterpart of SetStageAreaByCreate. The area list is cleared because help pages
    /// page through rooms instead.
    /// </summary>
    public void SetStageAreaByHelp()
    {
        foreach (PageObj obj in m_PageObjs)
            DestroyImmediate(obj.gameObject);
        m_PageObjs.Clear();

		if(m_ActionMode == ActionMode.Support)
			m_TitleBG.spriteName = "S_TitleBG";
		else if(m_ActionMode == ActionMode.FightTogether)
			m_TitleBG.spriteName = "T_TitleBG";
		
		m_ShowMapArea.Clear();
		
		// The single-mode button is hidden here, and the other two shift left one slot (x = 0 and
		// 132) so no gap is left.
		m_SwitchActionModeBtns[0].SetActive(false);
		for(int i = 1; i < m_SwitchActionModeBtns.Length; ++i)
		{
			m_SwitchActionModeBtns[i].transform.localPosition = new Vector3(0 + (i-1) * (132), 0, 0);
			if(i+1 == (int)m_ActionMode)
			{
				m_SwitchActionModeSprites[i].spriteName = m_BtnName[i] + "_L";
				m_SwitchActionModeLabels[i].text = "[33241F]" + _STRINGDATA_.GetString(m_ModeStringID[i]);
			}
			else
			{
				m_SwitchActionModeSprites[i].spriteName = m_BtnName[i] + "_B";
				m_SwitchActionModeLabels[i].text = "[432C24]" + _STRINGDATA_.GetString(m_ModeStringID[i]);
			}
		}
		
        // Page count is zero when no rooms exist for the mode. PageObjDelegate(0) then takes an
        // empty range and shows the no-help label.
        int pageNum = m_RoomObjs.ContainsKey((int)m_ActionMode) ? System.Convert.ToInt32(System.Math.Ceiling(m_RoomObjs[(int)m_ActionMode].Count / 6.0)) : 0;
		m_PageObjGrid.transform.localPosition = new Vector3(0 - 14 * (pageNum - 1), -338, 0);
        for (int i = 0; i < pageNum; i++)
        {
            var obj = GData.dataLoadManager.LoadUI<PageObj>("THSGUIEx/MapWnd/PageObj");
			obj.transform.parent = m_PageObjGrid.transform;
			obj.transform.localPosition = m_PageObjGrid.transform.localPosition;
            obj.SetPageObj(i, PageObjDelegate);
            m_PageObjs.Add(obj);
        }
        m_PageObjGrid.repositionNow = true;

        PageObjDelegate(0);
    }

    /// <summary>
    /// Shows one page of the stage grid: destroys the previous stage objects, marks the selected
    /// page button, and fills up to six entries. The entries are area cards in create mode or room
    /// cards in help mode.
    /// </summary>
    public void PageObjDelegate(int page)
    {
        m_NowStagePage = page;
        m_RightArrowBtn.SetActive(false);
        m_LeftArrowBtn.SetActive(false);
        foreach (StageObj obj in m_StageObjs)
            DestroyImmediate(obj.gameObject);
        m_StageObjs.Clear();
        foreach (PageObj obj in m_PageObjs)
            obj.SetType(m_NowStagePage);
        switch (m_ActionType)
        {
            case ActionType.CreateRoom:
                // Entries left from this page's start, capped at 6; for example 14 areas on page 2
                // give 14 - 12 = 2.
                var num = m_ShowMapArea.Count - m_NowStagePage * 6 > 6 ? 6 : m_ShowMapArea.Count - m_NowStagePage * 6;
                var tempList = m_ShowMapArea.GetRange(m_NowStagePage * 6, num);
                foreach (var aShowMapData in tempList)
                {
                    var obj = GData.dataLoadManager.LoadUI<StageObj>("THSGUIEx/MapWnd/StageObj");
					obj.transform.parent = m_StageObjGrid.transform;
					// New cards start far off-screen; the grid reposition below sets their real
					// places.
					obj.transform.localPosition = new Vector3(-2000, -2000, m_StageObjGrid.transform.localPosition.z); 
                    obj.SetFightTogetherTypeStageObj(aShowMapData, FightTogetherTypeDelegate);
						
					if(m_ActionMode == ActionMode.Support)
					{
						obj.m_StageBG.spriteName = "S_StageBG";
					}
					else if(m_ActionMode == ActionMode.FightTogether)
					{
						obj.m_StageBG.spriteName = "T_StageBG";
					}
                    m_StageObjs.Add(obj);
                }

                m_StageObjGrid.repositionNow = true;

                // Arrows appear only with more than one page and only away from the matching edge,
                // so the arrow handlers keep the page index inside the range.
                if (m_PageObjs.Count > 1)
                {
                    if (m_NowStagePage != 0)
                        m_LeftArrowBtn.SetActive(true);
                    if (m_NowStagePage != m_PageObjs.Count - 1)
                        m_RightArrowBtn.SetActive(true);
                }
                break;
            case ActionType.Help:
                // A missing bucket is treated as an empty list so paging still works.
                var tempRoomObjs = m_RoomObjs.ContainsKey((int)m_ActionMode) ? m_RoomObjs[(int)m_ActionMode] : new List<RoomObj>();
				m_NoHelpLabel.SetActive(tempRoomObjs.Count <= 0);

                num = tempRoomObjs.Count - m_NowStagePage * 6 > 6 ? 6 : tempRoomObjs.Count - m_NowStagePage * 6;
                var tempList2 = tempRoomObjs.GetRange(m_NowStagePage * 6, num);
			
                foreach (RoomObj objs in tempList2)
                {
                    var obj = GData.dataLoadManager.LoadUI<StageObj>("THSGUIEx/MapWnd/StageObj");
					obj.transform.parent = m_StageObjGrid.transform;
					obj.transform.localPosition = new Vector3(-2000, -2000, m_StageObjGrid.transform.localPosition.z);
                    obj.SetSupportTypeStageObj(objs, SupportTypeDelegate);
						
					if(m_ActionMode == ActionMode.Support)
						obj.m_StageBG.spriteName = "S_StageBG";
					else if(m_ActionMode == ActionMode.FightTogether)
						obj.m_StageBG.spriteName = "T_StageBG";
						
                    m_StageObjs.Add(obj);
                }

                m_StageObjGrid.repositionNow = true;

                if (m_PageObjs.Count > 1)
                {
                    if (m_NowStagePage != 0)
                        m_LeftArrowBtn.SetActive(true);
                    if (m_NowStagePage != m_PageObjs.Count - 1)
                        m_RightArrowBtn.SetActive(true);
                }
                break;
        }
    }
	
	//从支援set到详细
    public void SupportTypeDelegate(RoomObj aRoomObj)
    {
        m_Page++;
        m_StageArea.SetActive(false);
		
		if(m_ActionMode == ActionMode.Support)
		{
			m_StageDetail.SetStageDetailByRoomObj(
				aRoomObj, 
				m_IsPrivate,
				StageDetail.ActionMode.Support, 
				StageDetailApBtnByRoomObjDelegate);
		}
		else if(m_ActionMode == ActionMode.FightTogether)
		{
			m_StageDetail.SetStageDetailByRoomObj(
				aRoomObj, 
				m_IsPrivate, 
				StageDetail.ActionMode.FightTogether, 
				StageDetailApBtnByRoomObjDelegate);
		}
    }
	
	//从支援详细进入战斗
    public void StageDetailApBtnByRoomObjDelegate(RoomObj aRoomObj, long heroUID)
    {
		if(heroUID == 0)
		{
			return;
		}
		
        var aJoinBattle = new C2M_JoinBattle();
		aJoinBattle.sRoomName = aRoomObj.sRoomName;
		aJoinBattle.cRoomType = 3;		
		aJoinBattle.lHeroID = heroUID;
        MainScreenControll.g_Instance.PostPacket(aJoinBattle);
    }
	
    /// <summary>
    /// Handles a click on an activity area in create mode. An area whose first required hero has
    /// hero data shows the hero activity panel and stops there. Otherwise the hard-stage grid is
    /// filled with that area's maps in id order.
    /// </summary>
    public void FightTogetherTypeDelegate(_MAPAREADATA_ aMapAreaData)
    {
        m_Page++;
        m_HardArea.SetActive(true);
		
        m_StageArea.SetActive(false);
        m_RightArrowBtn.SetActive(false);
        m_LeftArrowBtn.SetActive(false);
		
		m_HeroActivity.gameObject.SetActive(false);

        foreach (StageObj obj in m_HardStageObjs)
            DestroyImmediate(obj.gameObject);
        m_HardStageObjs.Clear();
		
		if(aMapAreaData.aNeedHero.ElementAtOrDefault(0) > 0)
		{
			var aHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(aMapAreaData.aNeedHero[0]);
			if (aHeroData != null)
			{
				m_HardArea.SetActive(false);
				m_HeroActivity.gameObject.SetActive(true);
				m_HeroActivity.SetData(aHeroData, aMapAreaData, StageDetailReadyBtnDelegate);
				return;
			}
		}

        var maps = _GAMEDATA_<uint, _MAPDATA_>.GetDataList()
            .Where(m => m.uAreaXID == aMapAreaData.id)
            .OrderBy(m => m.id);
        foreach (var mapData in maps)
        {
            // Maps that CheckOpen returns null for are not yet unlocked and get no card.
            var newMapData = CheckOpen(mapData);
            if (newMapData == null)
            {
                continue;
            }

            var obj = GData.dataLoadManager.LoadUI<StageObj>("THSGUIEx/MapWnd/StageObj");
			obj.transform.parent = m_HardStageObjGrid.transform;
			obj.transform.localPosition = m_HardStageObjGrid.transform.localPosition;
            obj.SetFightTogetherCreateTypeStageObj(mapData, newMapData, FightTogetherCreateTypeDelegate);
            // Added so dragging on a card also drives the scroll view.
            obj.gameObject.AddComponent<UIDragScrollView>();
            m_HardStageObjs.Add(obj);
        }

        m_HardStageObjGrid.repositionNow = true;
    }

    /// <summary>
    /// 判断当前任务是否开启
    /// </summary>
    /// <param name="mapData"></param>
    /// <returns>需要开启地图信息</returns>
    private DB_MAP_DATA CheckOpen(_MAPDATA_ mapData)
    {
        var newMapData = GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == mapData.id);
        if (newMapData == null)
        {
            if (mapData.uPreOpen == 0)
            {
                newMapData = new DB_MAP_DATA
                {
                    uMapXID = mapData.id,
                    cMapDifficulty = 0,
                    bFakeData = true
                };
                return newMapData;
            }
            else if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == mapData.uPreOpen) != null)
            {
                newMapData = new DB_MAP_DATA
                {
                    uMapXID = mapData.id,
                    cMapDifficulty = 0,
                    bFakeData = true
                };
                return newMapData;
            }
        }
        return newMapData;
    }
	
	// 从创建房间 -> 详细 or 队伍
    public void FightTogetherCreateTypeDelegate(DB_MAP_DATA aDBMapData)
    {
		m_Page++;
		
        m_NowDBMapData = aDBMapData;
		
        if (m_ActionMode == ActionMode.Singel)
        {
			m_HardArea.SetActive(false);
            m_StageDetail.SetStageDetailByDBMapData(
				m_NowDBMapData, 
				m_IsPrivate, 
				StageDetail.ActionMode.ActivitySingel,
				StageDetailReadyBtnDelegate, 
				StageDetailApBtnDelegate);
        }
        else
        {
            m_SelectCreateRoomType.SetActive(true);
			m_HardArea.SetActive(false);
        }
    }

    /// <summary>
    /// Left arrow is shown only when not on page 0, so the index stays at or above zero.
    /// </summary>
    public void OnLeftArrowBtn(GameObject obj)
    {
        m_NowStagePage -= 1;
        PageObjDelegate(m_NowStagePage);
    }

    public void OnRightArrowBtn(GameObject obj)
    {
        m_NowStagePage += 1;
        PageObjDelegate(m_NowStagePage);
    }
	
	/// <summary>
	/// Maps the clicked button's array index to a mode (index 0 → Singel, 1 → Support, 2 →
	/// FightTogether). It rebuilds the list for the current action type, which also resets to page
	/// 0. Clicking the already selected mode does nothing.
	/// </summary>
	public void OnSwitchActionModeBtn(GameObject obj)
	{
		var nowActionMode = (ActionMode)(System.Array.IndexOf(m_SwitchActionModeBtns, obj) + 1);
        if (m_ActionMode == nowActionMode)
        {
            return;
        }
        m_ActionMode = nowActionMode;
        switch (m_ActionType)
        {
            case ActionType.CreateRoom:
                SetStageAreaByCreate();
                break;
            case ActionType.Help:
                SetStageAreaByHelp();
                break;
        }
	}
	
    // 从创建to详细
    public void OnPublicBtn(GameObject obj)
    {
		m_Page++;
		
        m_IsPrivate = false;
        m_SelectCreateRoomType.SetActive(false);
		
		if(m_ActionMode == ActionMode.Support)
		{
			m_StageDetail.SetStageDetailByDBMapData(
				m_NowDBMapData, 
				m_IsPrivate, 
				StageDetail.ActionMode.ActivitySupport,
				StageDetailReadyBtnDelegate, 
				StageDetailApBtnDelegate);
		}
		else if(m_ActionMode == ActionMode.FightTogether)
		{
			m_StageDetail.SetStageDetailByDBMapData(
				m_NowDBMapData, 
				m_IsPrivate, 
				StageDetail.ActionMode.ActivityFightTogether,
				StageDetailReadyBtnDelegate, 
				StageDetailApBtnDelegate);
		}
    }

    // 从创建to详细
    public void OnPrivateBtn(GameObject obj)
    {
		m_Page++;
		
        m_IsPrivate = true;
        m_SelectCreateRoomType.SetActive(false);
		
		if(m_ActionMode == ActionMode.Support)
		{
			m_StageDetail.SetStageDetailByDBMapData(
				m_NowDBMapData, 
				m_IsPrivate, 
				StageDetail.ActionMode.ActivitySupport,
				StageDetailReadyBtnDelegate, 
				StageDetailApBtnDelegate);
		}
		else if(m_ActionMode == ActionMode.FightTogether)
		{
			m_StageDetail.SetStageDetailByDBMapData(
				m_NowDBMapData, 
				m_IsPrivate, 
				StageDetail.ActionMode.ActivityFightTogether,
				StageDetailReadyBtnDelegate, 
				StageDetailApBtnDelegate);
		}
    }
	
	// 从详细 or 队伍 -> 战斗
    public void StageDetailReadyBtnDelegate()
    {
		m_Page++;
    }

    /// <summary>
    /// Sends a create-battle request after the map's pre-battle dialogue finishes. The battle type
    /// follows m_ActionMode, and m_IsPrivate is read when the dialogue closes, not when this is
    /// called. Nothing is sent if the map data is missing.
    /// </summary>
    public void StageDetailApBtnDelegate(DB_MAP_DATA dbMapData, List<long> heroUIDs, int iParty)
    {
        var aMapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(dbMapData.uMapXID);
        if(aMapData == null)
            return;
		
		DialogWnd.Create(aMapData.uPreBattleTalk, () => 
		{
			var aCreateBattle = new C2M_CreateBattle();
			if (m_ActionMode == ActionMode.Singel)
			{
				aCreateBattle.cBattleType = (byte)BATTLE_TYPE.ACTIVITY;
			}
			else if (m_ActionMode == ActionMode.Support)
			{
				aCreateBattle.cBattleType = (byte)BATTLE_TYPE.ACTIVITY_FRIEND;
			}
			else if(m_ActionMode == ActionMode.FightTogether)
			{
				aCreateBattle.cBattleType = (byte)BATTLE_TYPE.ACTIVITY_TOGETHER;
			}
			aCreateBattle.lMapUID = dbMapData.lUID;
			aCreateBattle.uMapID = dbMapData.uMapXID;
			aCreateBattle.cMapDifficulty = dbMapData.cMapDifficulty;
			aCreateBattle.cParty = iParty;
			aCreateBattle.aHeroUIDs = heroUIDs.ToArray();
			aCreateBattle.bIsPrivate = m_IsPrivate;
			MainScreenControll.g_Instance.PostPacket(aCreateBattle);
		});
    }

    /// <summary>
    /// Undoes one step based on m_Page. Page 0 leaves and destroys the window. Page 1 returns to
    /// the support panel. Page 2 reshows the stage grid. Page 3 reshows the hero panel or the
    /// hard-stage list. Page 4 and above close the team view and jump the count down to 2 or 3.
    /// Every branch that keeps the window pushes OnBackBtn onto m_BackEvent again.
    /// </summary>
    public void OnBackBtn(GameObject obj)
    {
        if (m_Page == 0)
        {
			Back ();
            Destroy(gameObject);
        }
		else if(m_Page == 1)
		{
            m_Page -= 1;
			m_ActionType = ActionType.Null;
            
			m_SupportWnd.gameObject.SetActive(true);
			m_SupportWnd.ReSet();
			
			m_StageArea.SetActive(false);
			m_RightArrowBtn.SetActive(false);
			m_LeftArrowBtn.SetActive(false);
			
			m_StageDetail.gameObject.SetActive(false);
            m_MapBG.gameObject.SetActive(true);

            // Restores the title sprite too, since the mode switches change it.
            g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
			m_TitleBG.spriteName = "M_TitleBG";
		}
		else if(m_Page == 2)
		{
			m_Page -= 1;
			if(m_ActionType == ActionType.CreateRoom)
			{
				m_StageArea.SetActive(true);
				m_HardArea.SetActive(false);
				m_HeroActivity.gameObject.SetActive(false);
				// Redraws the page the player left, using the saved m_NowStagePage.
				PageObjDelegate(m_NowStagePage);
			}
			else if(m_ActionType == ActionType.Help)
			{
				m_StageArea.SetActive(true);
				m_StageDetail.gameObject.SetActive(false);
			}

            g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		}
		else if(m_Page == 3)
		{
			m_Page -= 1;
			if(m_ActionType == ActionType.CreateRoom)
			{
				if (m_ActionMode == ActionMode.Singel)
				{
					m_HeroActivity.gameObject.SetActive(true);
					m_StageDetail.gameObject.SetActive(false);
				}
				else
				{
					m_HardArea.SetActive(true);
					m_SelectCreateRoomType.SetActive(false);
				}
			}

            g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		}
        else if (m_Page >= 4)
        {
            if(m_ActionType == ActionType.CreateRoom)
            {
                if (m_ActionMode == ActionMode.Singel)
                {
                    m_StageDetail.CloseTeamList();
                    m_StageDetail.gameObject.SetActive(false);
                    m_HardArea.SetActive(true);

                    // Single mode skips the room chooser, so it returns straight to the hard-stage
                    // step.
                    m_Page = 2;
                }
                else
                {
                    m_StageDetail.CloseTeamByMore();
                    m_SelectCreateRoomType.SetActive(true);
                    m_StageDetail.gameObject.SetActive(false);

                    // Other modes return to the public/private chooser, which sits one step
                    // deeper.
                    m_Page = 3;
                }
            }
			
            g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        }
    }
}
