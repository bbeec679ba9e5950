/*
 * Runs the collection screen, which has three tabs: owned heroes, weapons collected at rank 3 or
 * higher, and story entries. Each tab is paged through a fixed array of slot units. Create builds
 * the single instance and registers its back handler with MainScreenControll. Start fills the hero
 * tab and wires the tab and page buttons. Each tab or page change goes through SetData, which
 * calls the matching Set*Data to fill the slots and set m_MaxPageNum, then calls UpdatePage to
 * draw the page-number strip. Clicking an entry opens a detail window or a tip popup and hides
 * this window while the detail is open.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class LibraryWnd : BaseWnd
{
    public GameObject m_BackBtn;
    public GameObject m_BackMainWnd;
    public GameObject m_HeroBtn;
    public UISprite m_HeroBtnIcon;
    public GameObject m_WeaponBtn;
    public UISprite m_WeaponBtnIcon;
    public GameObject m_StoryBtn;
    public UISprite m_StoryBtnIcon;
    public UILabel m_Num;
    public GameObject m_HeroObj;
    public GameObject m_WeaponObj;
    public GameObject m_StoryObj;
    /// <summary>
    /// Objects shown on the hero and weapon tabs and hidden on the story tab.
    /// </summary>
    public GameObject[] m_HideObj = new GameObject[6];
    /// <summary>
    /// The slot count matches the hero page size of 24 used in SetHeroData, so each page fills
    /// slots 0 to 23 by index.
    /// </summary>
    public HeroUnit[] m_HeroS = new HeroUnit[24];
    /// <summary>
    /// The slot count matches the weapon page size of 6 used in SetWeaponData.
    /// </summary>
    public LibraryWeaponUnit[] m_WeaponS = new LibraryWeaponUnit[6];
    /// <summary>
    /// The slot count matches the story page size of 4 used in SetStoryData.
    /// </summary>
    public LibraryStoryUnit[] m_StoryS = new LibraryStoryUnit[4];
    public GameObject m_PagePreBtn;
    public GameObject m_PageNextBtn;
    public UILabel m_PageNow;
    public UILabel m_PagePrePre;
    public UILabel m_PagePre;
    public UILabel m_PageNextNext;
    public UILabel m_PageNext;

    /// <summary>
    /// This is the 1-based current page of the active tab; each tab switch resets it to 1.
    /// </summary>
    int m_NowPageNum = 1;
    /// <summary>
    /// Set by whichever Set*Data ran last. It is 0 when the tab has no entries, which blocks
    /// OnNextPage and hides both next labels.
    /// </summary>
    int m_MaxPageNum = 1;
    public static LibraryWnd g_Instance = null;

    enum NowType : byte
    {
        Hero,
        Weapon,
        Story
    }
    /// <summary>
    /// Starts as Hero, the enum's first value, so Start shows the hero tab.
    /// </summary>
    NowType m_NowType;

    System.Action m_BackAction;

    public static void Create(System.Action backAction)
    {
        // Only one library window is built at a time; further calls do nothing while g_Instance is
        // set.
        if (g_Instance != null) return;

        TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TUTOR_WEAPON_INTRODUCTION));

        g_Instance = GData.dataLoadManager.LoadUI<LibraryWnd>("THSGUIEx/LibraryWnd/LibraryWnd", true);
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.m_BackAction = backAction;
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        // Pushes OnBackBtn onto the main screen's back-event stack, so the shared back control
        // closes this window.
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        if (MainScreenControll.g_Instance != null)
        {
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.OtherBtnType.BACK_MAIN_BTN].SetActive(true);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.OtherBtnType.QUEST].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.OtherBtnType.RUNE].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.OtherBtnType.OPPONENT_INFO].SetActive(true);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.OtherBtnType.SHOP].SetActive(true);
        }
    }


    /// <summary>
    /// Resets to page 1 and fills the current tab before wiring the click handlers. The back
    /// objects stay hidden here.
    /// </summary>
    protected override void Start()
    {
        m_NowPageNum = 1;
        SetData();
        m_BackMainWnd.SetActive(false);
        m_BackBtn.SetActive(false);

        UIEventListener.Get(m_HeroBtn).onClick = OnHeroBtn;
        UIEventListener.Get(m_WeaponBtn).onClick = OnWeaponBtn;
        UIEventListener.Get(m_StoryBtn).onClick = OnStoryBtn;
        UIEventListener.Get(m_PagePreBtn).onClick = OnPrePage;
        UIEventListener.Get(m_PageNextBtn).onClick = OnNextPage;
    }

    void Update()
    {

    }

    /// <summary>
    /// UpdatePage must run after the tab setter, because it reads the m_MaxPageNum that the setter
    /// has just computed.
    /// </summary>
    public void SetData()
    {
        if (m_NowType == NowType.Hero)
        {
            SetHeroData(m_NowPageNum);
        }
        else if (m_NowType == NowType.Story)
        {
            SetStoryData(m_NowPageNum);
        }
        else if (m_NowType == NowType.Weapon)
        {
            SetWeaponData(m_NowPageNum);
        }

        UpdatePage();
    }

    /// <summary>
    /// nStartCount is the 1-based page number. Slot i shows catalogue entry (nStartCount - 1) * 24
    /// + i.
    /// </summary>
    public void SetHeroData(int nStartCount)
    {
        // Only hero entries with ids from 101 to 1000 inclusive are listed.
        List<_HERODATA_> HeroXmlDataS = _GAMEDATA_<uint, _HERODATA_>.GetDataList().ToList().FindAll(r => { return r.id >= 101 && r.id <= 1000; });

        // This is a ceiling division. For example, 50 heroes gives 50 / 24 = 2 with remainder 2,
        // so there are 3 pages.
        m_MaxPageNum = HeroXmlDataS.Count() / 24;

        if (HeroXmlDataS.Count() % 24 > 0)
        {
            m_MaxPageNum++;
        }

        //영웅도감 개수 표시
        int nCount = HeroXmlDataS.FindAll(r => { return GData.PlayerParams.m_Heros.Values.ToList().Exists(q => q.heroID == r.id); }).Count;


        for (int i = 0; i < 24; i++)
        {
            // On page 3 of 50 heroes, entries 48 and 49 fill slots 0 and 1, and slots 2 to 23 are
            // hidden.
            if ((nStartCount - 1) * 24 + i < HeroXmlDataS.Count())
            {
                // The slot is marked as owned when the player's hero list holds the same heroID.
                bool isHave = GData.PlayerParams.m_Heros.Values.ToList().Exists(r => { return r.heroID == HeroXmlDataS[(nStartCount - 1) * 24 + i].id; });

                m_HeroS[i].SetData(HeroXmlDataS[(nStartCount - 1) * 24 + i], isHave);

                m_HeroS[i].gameObject.SetActive(true);
                m_HeroS[i].m_ClickFunc = HeroUnitClick;
            }
            else
            {
                m_HeroS[i].gameObject.SetActive(false);
            }
        }
        // Shows owned catalogue heroes over the catalogue total, for example 12/50.
        m_Num.text = nCount + "/" + HeroXmlDataS.Count();

    }

    /// <summary>
    /// An owned hero opens the full detail window through MainScreenControll's next-window flow. An
    /// unowned hero opens a preview built from catalogue data.
    /// </summary>
    void HeroUnitClick(HeroUnit data)
    {
        DB_HERO_DATA HeroDBData = GData.PlayerParams.m_Heros.Values.ToList().Find(r => { return r.heroID == data.m_DBHeroData.heroID; });
        // 영웅이 있을 시.
        if (HeroDBData != null)
        {
            HeroDetailWnd HeroWnd = HeroDetailWnd.CreateHeroDetailWnd(false);
            HeroWnd.setHeroData(HeroDBData);
            HeroWnd.m_WndObj = gameObject;
            // Queues the detail window as the next window with LOAD_NEXT_WND. If a window is
            // current, it leaves first; otherwise NextStep advances at once.
            m_MainScreenControll.m_NextWnd = HeroWnd;
            m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
            m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

            m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
            if (m_MainScreenControll.m_NowWnd != null)
                m_MainScreenControll.m_NowWnd.Leave();
            else
                m_MainScreenControll.NextStep();
            gameObject.SetActive(false);
        }
        // 없을시는이미지만보여주기.
        else
        {
            // This preview is parented under the main screen directly instead of being queued. Its
            // action buttons are hidden, its info panel is moved, and the equip unit's collider is
            // turned off so that it ignores clicks.
            HeroDetailWnd HeroWnd = HeroDetailWnd.CreateHeroDetailWnd(false);
            HeroWnd.transform.parent = m_MainScreenControll.transform;
            HeroWnd.setHeroData(data.m_DBHeroData);
            HeroWnd.m_WndObj = gameObject;
            HeroWnd.m_GYMBtn.SetActive(false);
            HeroWnd.m_RankUpBtn.SetActive(false);
            HeroWnd.m_ExceedBtn.SetActive(false);
            HeroWnd.m_InfoBtn.SetActive(false);

            HeroWnd.m_MainHeroInfo.transform.localPosition = new Vector3(-391, -26, -10);
            HeroWnd.m_HeroEquipUnit.GetComponent<BoxCollider>().enabled = false;


            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The hero and item click handlers are passed to each story unit. m_Num is not written here,
    /// so the counter keeps the last tab's text.
    /// </summary>
    public void SetStoryData(int nStartCount)
    {
        List<_EVENTBOOK_> EventbookS = _GAMEDATA_<uint, _EVENTBOOK_>.GetDataList().ToList();
        // This is the same ceiling-division paging as the hero tab, with 4 entries per page.
        m_MaxPageNum = EventbookS.Count() / 4;

        if (EventbookS.Count() % 4 > 0)
        {
            m_MaxPageNum++;
        }

        for (int i = 0; i < 4; i++)
        {
            if ((nStartCount - 1) * 4 + i < EventbookS.Count())
            {
                m_StoryS[i].SetData(EventbookS[(nStartCount - 1) * 4 + i], HeroStoryClick, ItemStoryClick);

                m_StoryS[i].gameObject.SetActive(true);
            }
            else
            {
                m_StoryS[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows a tip for the hero with catalogue id data. If no catalogue entry exists, the tip shows
    /// only the default frame.
    /// </summary>
    void HeroStoryClick(uint data)
    {
        DataTip dataTip = GData.dataLoadManager.LoadUI<DataTip>("THSGUIEx/MapWnd/DataTip", true);
        dataTip.transform.parent = transform;
        // The tip is placed far along z from this window.
        dataTip.transform.localPosition = new Vector3(0, 0, -1000);
        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(data);
        dataTip.m_Frame.atlas = GData.dataLoadManager.LoadAtlas("Atlas/CommonUI/CommonUI");
        // The default frame sprite is kept unless the player owns the hero, in which case the
        // frame uses the sprite for that hero's rank.
        dataTip.m_Frame.spriteName = "rank000";
        if(heroData != null)
        {
            dataTip.SetDataTip((int)DataTip.IconType.Hero, "Data/ICON/merc1/merc1", heroData.pSprite, heroData.pName);
            DB_HERO_DATA dbHeroData = GData.PlayerParams.m_Heros.Values.FirstOrDefault(r => r.heroID == heroData.id);
            if (dbHeroData != null)
            {
                dataTip.m_Frame.spriteName = GData.PlayerParams.GetHeroRankSprite(dbHeroData.rank);
            }
        }
    }

    /// <summary>
    /// This is a tip popup for an item story entry. It is loaded and placed the same way as the
    /// hero tip.
    /// </summary>
    void ItemStoryClick(_ITEMDATA_ itemxml)
    {
        DataTip dataTip = GData.dataLoadManager.LoadUI<DataTip>("THSGUIEx/MapWnd/DataTip", true);
        dataTip.transform.parent = transform;
        dataTip.transform.localPosition = new Vector3(0, 0, -1000);

        dataTip.SetDataTip((int)DataTip.IconType.ITEM, itemxml.pAtlas, itemxml.pSprite, itemxml.pName);
    }

    /// <summary>
    /// Lists equipment whose collected ranks include any value of 3 or more. nCount totals how many
    /// such rank entries exist across all collected equipment.
    /// </summary>
    public void SetWeaponData(int nStartCount)
    {
        int nCount = 0;
        List<_EQUIPDATA_> EquipDBs = new List<_EQUIPDATA_>();
        foreach (var item in GData.PlayerParams.m_CollectEquipDataS)
        {
            // Each collected equipment is listed at most once, whatever the number of qualifying
            // ranks. If catalogue data is missing, the equipment is skipped from the list.
            if (item.Value.cHaveRankS.ToList().Exists(r => { return r >= 3; }))
            {
                 _EQUIPDATA_ equipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(item.Key);
                 if(equipData != null)
                  EquipDBs.Add(equipData);
            }

            // Counting runs even when the catalogue lookup failed. For example, ranks {1, 3, 4}
            // add one list entry and add 2 to nCount.
            nCount += item.Value.cHaveRankS.ToList().FindAll(r => { return r >= 3; }).Count;
        }

        // The page size here is 6, so 13 listed items gives 2 full pages plus 1, for 3 pages.
        m_MaxPageNum = EquipDBs.Count() / 6;

        if (EquipDBs.Count() % 6 > 0)
        {
            m_MaxPageNum++;
        }
      
        for (int i = 0; i < 6; i++)
        {
            if ((nStartCount - 1) * 6 + i < EquipDBs.Count())
            {
                m_WeaponS[i].SetData(EquipDBs[(nStartCount - 1) * 6 + i], EquipClick);
                m_WeaponS[i].gameObject.SetActive(true);
            }
            else
            {
                m_WeaponS[i].gameObject.SetActive(false);
            }
        }
        // The denominator counts catalogue equipment with id above 100, not the number of listed
        // entries.
        m_Num.text = nCount + "/" + _GAMEDATA_<uint, _EQUIPDATA_>.GetDataList().ToList().FindAll(r => { return r.id > 100; }).Count();
    }

    void EquipClick(DB_EQUIP_DATA dbEquip)
    {
        // The detail window is rearranged for viewing only: its buttons are hidden and its panels
        // are moved. It is then queued through the same next-window flow as owned heroes.
        EquipDetailWnd equipWnd = EquipDetailWnd.Create(true);
        equipWnd.transform.parent = m_MainScreenControll.transform;
        equipWnd.m_ButtonObj.SetActive(false);
        equipWnd.m_SelectEquipObj.transform.localPosition = new Vector3(-305, 108, -8);
        equipWnd.m_EquipNameObj.transform.localPosition = new Vector3(-305, 10, -5);
        equipWnd.m_SelectRankObj.transform.localPosition = new Vector3(-375, -40, -10);
        equipWnd.m_SkillCommonObj.transform.localPosition = new Vector3(-305, -162, -10);
        equipWnd.SetData(dbEquip);
        equipWnd.m_WndObj = gameObject;
        m_MainScreenControll.m_NextWnd = equipWnd;
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
        if (m_MainScreenControll.m_NowWnd != null)
            m_MainScreenControll.m_NowWnd.Leave();
        else
            m_MainScreenControll.NextStep();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Clicking the tab that is already active returns early, so the current page is not reset.
    /// </summary>
    public void OnHeroBtn(GameObject go)
    {
        if (m_NowType == NowType.Hero)
        {
            return;
        }
        m_NowType = NowType.Hero;
        m_NowPageNum = 1;

        foreach (GameObject hideObj in m_HideObj)
        {
            hideObj.SetActive(true);
        }

        m_HeroObj.SetActive(true);

        m_WeaponObj.SetActive(false);
        m_StoryObj.SetActive(false);

        // Every tab icon is reset first, and then only the chosen tab is lit.
        m_HeroBtnIcon.spriteName = "btn";
        m_WeaponBtnIcon.spriteName = "btn";
        m_StoryBtnIcon.spriteName = "btn";

        m_HeroBtnIcon.spriteName = "btn_light";

        SetData();
    }
    
    public void OnWeaponBtn(GameObject go)
    {
        if (m_NowType == NowType.Weapon)
        {
            return;
        }
        m_NowType = NowType.Weapon;
        m_NowPageNum = 1;

        foreach (GameObject hideObj in m_HideObj)
        {
            hideObj.SetActive(true);
        }

        m_HeroObj.SetActive(false);

        m_WeaponObj.SetActive(true);
        m_StoryObj.SetActive(false);

        m_HeroBtnIcon.spriteName = "btn";
        m_WeaponBtnIcon.spriteName = "btn";
        m_StoryBtnIcon.spriteName = "btn";

        m_WeaponBtnIcon.spriteName = "btn_light";

        SetData();
    }

    public void OnStoryBtn(GameObject go)
    {
        if (m_NowType == NowType.Story)
        {
            return;
        }
        m_NowType = NowType.Story;
        m_NowPageNum = 1;

        // The story tab is the only tab that hides m_HideObj.
        foreach (GameObject hideObj in m_HideObj)
        {
            hideObj.SetActive(false);
        }

        m_HeroObj.SetActive(false);

        m_WeaponObj.SetActive(false);
        m_StoryObj.SetActive(true);

        m_HeroBtnIcon.spriteName = "btn";
        m_WeaponBtnIcon.spriteName = "btn";
        m_StoryBtnIcon.spriteName = "btn";

        m_StoryBtnIcon.spriteName = "btn_light";

        SetData();
    }

    public void OnNextPage(GameObject go)
    {
        // Stops at the last page. When there are no entries, m_MaxPageNum is 0, so 1 >= 0 also
        // stops here.
        if (m_NowPageNum >= m_MaxPageNum) return;
        m_NowPageNum++;
        SetData();
    }

    public void OnPrePage(GameObject go)
    {
        // Pages do not go below 1.
        if (m_NowPageNum <= 1) return;
        m_NowPageNum--;
        SetData();
    }

    /// <summary>
    /// Fills five labels with the current page and the two pages on each side, then hides those
    /// outside 1 to m_MaxPageNum. For example, on page 1 of 3 the labels read -1, 0, 1, 2, 3, and
    /// the first two are hidden.
    /// </summary>
    void UpdatePage()
    {
        m_PagePrePre.gameObject.SetActive(true);
        m_PagePre.gameObject.SetActive(true);
        m_PageNow.gameObject.SetActive(true);
        m_PageNext.gameObject.SetActive(true);
        m_PageNextNext.gameObject.SetActive(true);

        m_PagePrePre.text = (m_NowPageNum - 2).ToString();
        m_PagePre.text = (m_NowPageNum - 1).ToString();
        m_PageNow.text = m_NowPageNum.ToString();
        m_PageNext.text = (m_NowPageNum + 1).ToString();
        m_PageNextNext.text = (m_NowPageNum + 2).ToString();

        // Each bound check parses the number back from the label text that was just written.
        if (int.Parse(m_PagePrePre.text) < 1)
        {
            m_PagePrePre.gameObject.SetActive(false);
        }

        if (int.Parse(m_PagePre.text) < 1)
        {
            m_PagePre.gameObject.SetActive(false);
        }

        if (int.Parse(m_PageNext.text) > m_MaxPageNum)
        {
            m_PageNext.gameObject.SetActive(false);
        }

        if (int.Parse(m_PageNextNext.text) > m_MaxPageNum)
        {
            m_PageNextNext.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Nothing happens unless a back action was supplied. When it was, the action runs and then
    /// this window is destroyed.
    /// </summary>
    public void OnBackBtn(GameObject obj)
    {
        if (m_BackAction != null)
        {
            m_BackAction();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Closes this window through OnBackBtn, then also closes the town window if one exists.
    /// </summary>
    public void OnBackMainWnd(GameObject obj)
    {
        OnBackBtn(null);
        if (TownWnd.g_Instance != null)
            TownWnd.g_Instance.Close(null);
    }

    /// <summary>
    /// Follows the same two paths as HeroUnitClick, but for whatever hero fills slot 0 on the
    /// current page, and it builds the detail window with the tutorial creator.
    /// </summary>
    public void Tutorial_LibraryHeroDetail_FirstSelect()
    {
        DB_HERO_DATA HeroDBData = GData.PlayerParams.m_Heros.Values.ToList().Find(r => { return r.heroID == m_HeroS[0].m_DBHeroData.heroID; });
        // 영웅이 있을 시.
        if (HeroDBData != null)
        {
            HeroDetailWnd HeroWnd = HeroDetailWnd.CreateHeroDetailWndForTutor();
            HeroWnd.setHeroData(HeroDBData);
            HeroWnd.m_WndObj = gameObject;
            m_MainScreenControll.m_NextWnd = HeroWnd;
            m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
            m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

            m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
            if (m_MainScreenControll.m_NowWnd != null)
                m_MainScreenControll.m_NowWnd.Leave();
            else
                m_MainScreenControll.NextStep();
            gameObject.SetActive(false);
        }
        // 없을시는이미지만보여주기.
        else
        {
            HeroDetailWnd HeroWnd = HeroDetailWnd.CreateHeroDetailWndForTutor();
            HeroWnd.transform.parent = m_MainScreenControll.transform;
            HeroWnd.setHeroData(m_HeroS[0].m_DBHeroData);
            HeroWnd.m_WndObj = gameObject;
            HeroWnd.m_GYMBtn.SetActive(false);
            HeroWnd.m_RankUpBtn.SetActive(false);
            HeroWnd.m_ExceedBtn.SetActive(false);
            HeroWnd.m_InfoBtn.SetActive(false);

            HeroWnd.m_MainHeroInfo.transform.localPosition = new Vector3(-391, -26, -10);
            HeroWnd.m_HeroEquipUnit.GetComponent<BoxCollider>().enabled = false;


            gameObject.SetActive(false);
        }
    }
}
