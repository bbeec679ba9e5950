/*
 * Runs the hero list screen as a single instance stored in g_Instance. CreateHeroWnd loads the UI,
 * registers the back handler and calls Init. Init creates the sort control with Order as its
 * callback, builds the grid and selects the first cell. Order rebuilds every cell from the
 * player's heroes in sorted order; a click highlights a cell through HeroClick, and a press opens
 * its detail window through ClickHeroUnitInfo. The current selection lives in m_NowSelectHero.
 * Opening a detail window hands it to MainScreenControll as the next window and hides this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 武將列表畫面
/// </summary>
public class HeroWnd : BaseWnd
{
    public static HeroWnd g_Instance;
    public const int HERO_OBJ_CNT = 20;
    public UILabel m_HPLabel;
    public UILabel m_ATKLabel;
    public UILabel m_DEFLabel;
    public UILabel m_NumLabel; //武將數量
    public HeroInfo m_HeroInfo;
    public UIScrollView m_ScrollView;
    public UIGrid m_Grid;
    public UISlider m_Slider;
    public GameObject m_BackBtn;
    public GameObject m_InfoBtn;

    [HideInInspector]
    public HeroDetailWnd m_HeroDetail;

    /// <summary>
    /// Set only by SetMainHeroInfo and null until a cell is selected. OnInfoBtn does nothing while
    /// it is null.
    /// </summary>
    protected DB_HERO_DATA m_NowSelectHero;

    /// <summary>
    /// Holds the cells that Order built, in sorted order. The tutorial reaches into this list by
    /// index.
    /// </summary>
    protected List<HeroUnit> m_HeroUnitObjS = new List<HeroUnit>();

    private List<DB_HERO_DATA> m_AllDBHero = new List<DB_HERO_DATA>(); //所有武將列表

    /// <summary>
    /// The sort control. Its m_Index, cast to HeroOrderType, also picks what each cell's order
    /// label shows.
    /// </summary>
    private OrderObject m_OrderObject;

    protected override void Init()
    {
        base.Init();
        UIEventListener.Get(m_InfoBtn).onClick = OnInfoBtn;

        // Must be created before the Order call below, because Order reads it. Passing Order as
        // the callback makes every sort change rebuild the grid.
        m_OrderObject = OrderObject.Create(transform, new Vector3(500, 204, -10), OrderObject.OrderType.Hero, Order);

        Order();
        // With no heroes there is no cell to select, and the stat labels stay as the prefab set
        // them.
        if (m_HeroUnitObjS.Count >= 1)
        {
            SetMainHeroInfo(m_HeroUnitObjS[0]);
        }
    }

    public void OnBackBtn(GameObject obj)
    {
        // After the window is destroyed, Unity's null comparison makes g_Instance read as null, so
        // the next Open builds a fresh window.
        Back();
        GameObject.Destroy(gameObject);
    }

    public override void Open()
    {
        if (g_Instance == null)
        {
            CreateHeroWnd();
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
            g_Instance.gameObject.SetActive(true);
        }
        // Either path ends by clearing the main screen lock, even when the window is already
        // active.
        MainScreenControll.g_Lock = false;
    }

    public override void Resume()
    {
        if (g_Instance == null)
        {
            CreateHeroWnd();
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
    }

    public void OnInfoBtn(GameObject obj)
    {
        if (m_NowSelectHero == null)
        {
            return;
        }
        // Reuses one detail window for the info button, creating it on first use.
        if (m_HeroDetail == null)
        {
            m_HeroDetail = HeroDetailWnd.CreateHeroDetailWnd(false);
        }
        else
        {
            m_HeroDetail.gameObject.SetActive(true);
        }
        // The detail window is set as the next window and placed under the controller before this
        // window hides. NextStep then carries out LOAD_NEXT_WND.
        m_HeroDetail.setHeroData(m_NowSelectHero);
        m_MainScreenControll.m_NextWnd = m_HeroDetail;
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        gameObject.SetActive(false);
        m_MainScreenControll.NextStep();
    }

    void HeroClick(HeroUnit NowHero)
    {
        // Clears every highlight first, so only the newly selected cell stays highlighted.
        foreach (var item in m_HeroUnitObjS)
        {
            item.m_Select.SetActive(false);
        }
        SetMainHeroInfo(NowHero);
    }

    /// <summary>
    /// 顯示武將資訊
    /// </summary>
    /// <param name="NowHero"></param>
    public void SetMainHeroInfo(HeroUnit NowHero)
    {
        DB_HERO_DATA dbHero = NowHero.m_DBHeroData;
        _HERODATA_ HeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(dbHero.heroID);
        if (HeroData == null)
        {
            return;
        }
        NowHero.m_Select.SetActive(true);
        m_NowSelectHero = dbHero;
        m_HeroInfo.SetData(dbHero);

        // The attribute array is read as 0 = HP, 1 = ATK, 2 = DEF.
        int[] heroAttr = GData.PlayerParams.GetHeroBaseAttr(dbHero);
        m_HPLabel.text = heroAttr[0].ToString();
        m_ATKLabel.text = heroAttr[1].ToString();
        m_DEFLabel.text = heroAttr[2].ToString();
    }

    public void ResetData()
    {
        // Rebuilds the grid, then selects again by unique ID. If no cell matches, the stat labels
        // keep showing the previous hero.
        Order();
        
        foreach (var item in m_HeroUnitObjS)
        {
            // Assumes a hero was selected before. m_NowSelectHero is dereferenced without a null
            // check.
            if (item.m_DBHeroData.lUniqueID == m_NowSelectHero.lUniqueID)
            {
                SetMainHeroInfo(item);
                break;
            }
        }
    }

    /// <summary>
    /// 建立武將畫面
    /// </summary>
    /// <returns></returns>
    public static HeroWnd CreateHeroWnd()
    {
        if (g_Instance != null)
        {
            return g_Instance;
        }
        // Starts the hero edit tutorial according to the player's tutorial flag before the UI
        // loads.
        TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.im_tutor_hero_edit));
        g_Instance = GData.dataLoadManager.LoadUI<HeroWnd>("THSGUIEx/HeroWnd/HeroWnd", true);

        // Sets z to -1000 and keeps the loaded x and y.
        g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -1000);
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;

        // The back handler is pushed before Init, so it is in place as soon as the window exists.
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        g_Instance.Init();
        return g_Instance;
    }

    public void Order()
    {
        #region 清空vecancy UI

        foreach (var item in m_Grid.GetComponents<HeroUnit>())
        {
            GameObject.Destroy(item.gameObject);
        }

        #endregion
        foreach (var item in m_HeroUnitObjS)
        {
            // DestroyImmediate removes old cells at once, not at the end of the frame, so they are
            // gone from the grid before new cells are added.
            if(item != null)
                GameObject.DestroyImmediate(item.gameObject);
        }
        m_HeroUnitObjS.Clear();
        m_AllDBHero.Clear();
        m_AllDBHero = m_OrderObject.GetHeroOrderList(GData.PlayerParams.m_Heros.Values.ToList());
        foreach (var item in m_AllDBHero)
        {
            var _dbHeroData = item;
            // Only one cell per heroID. If two records share a heroID, only the first in sorted
            // order gets a cell.
            HeroUnit temp = m_HeroUnitObjS.FirstOrDefault(x => x.m_DBHeroData.heroID == _dbHeroData.heroID);
            if (temp != null)
            {
                continue;
            }

            HeroUnit script = HeroUnit.Create(m_Grid.transform);

            script.SetData(_dbHeroData, true);

            if (GData.PlayerParams.IsNewHero(_dbHeroData))
            {
                script.ShowNew();
                // Records the new hero's unique ID under the "Hero" key of the player's temporary
                // data.
                GData.PlayerParams.SetTempData("Hero", script.m_DBHeroData.lUniqueID.ToString());
            }
            // Adding to a null delegate just stores HeroClick, so each new cell ends up with one
            // click handler.
            script.m_ClickFunc += HeroClick;
            script.m_HeroInfo.SetActive(false);
            script.m_Mark.SetActive(false); //武將icon選擇框不顯示
            script.HeroJobSprite(_dbHeroData);
            script.OrderLabel((OrderObject.HeroOrderType)m_OrderObject.m_Index);

            // Sizes each collider to a whole grid cell, so the full cell area takes clicks and
            // presses.
            script.GetComponent<BoxCollider>().size = new Vector3(m_Grid.cellWidth, m_Grid.cellHeight, 1);
            m_HeroUnitObjS.Add(script);
            // A press opens the detail window, while a click (through HeroClick) only changes the
            // selection.
            UIEventDispatcher.Get(script.gameObject).onPressed = ClickHeroUnitInfo;
        }

        m_Grid.repositionNow = true;
        m_ScrollView.ResetPosition();

        // Counts every hero record, including any skipped as duplicates. 12 heroes with a limit of
        // 50 gives "12/50".
        m_NumLabel.text = GData.PlayerParams.m_Heros.Values.Count + "/" + GData.PlayerParams.GetHeroLimit();
    }

    /// <summary>
    /// 點擊武將小頭貼後，開啟武將詳細資訊畫面
    /// </summary>
    /// <param name="obj"></param>
    public void ClickHeroUnitInfo(GameObject obj)
    {
        HeroUnit NewObj = obj.GetComponent<HeroUnit>();

        DB_HERO_DATA OneHero = NewObj.m_DBHeroData;

        if (OneHero == null)
        {
            return;
        }

        HeroDetailWnd m_wnd;
        // Unlike OnInfoBtn, this creates a new detail window on every press instead of reusing
        // m_HeroDetail.
        m_wnd = HeroDetailWnd.CreateHeroDetailWnd(false);
        m_wnd.setHeroData(OneHero);
        m_MainScreenControll.m_NextWnd = m_wnd;
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        g_Instance.gameObject.SetActive(false);
        m_MainScreenControll.NextStep();
    }

    public void Tutorial_HeroWnd_SecondHeroClick()
    {
        // Needs at least two cells, because index 1 is read without a bounds check.
        HeroClick(m_HeroUnitObjS[1]);
    }
}
