/*
 * Drives a hostel screen where the player browses owned heroes by country, checks each hero's
 * feeling level, sends gift items to raise it and opens feeling stages tied to that hero. Create
 * loads and parents the window and may preset a hero; Start then wires the buttons and builds
 * tabs, pages, the hero list and the gift grid, in that order, because each step reads state the
 * one before it set. Tab and page clicks rebuild m_ShowHeros and m_NowPage and then reselect a
 * hero. Selecting a hero refreshes the info panel, feeling bar, stage buttons and standing
 * figures. The gift and stage panels exclude each other and fade in and out. Server replies come
 * back through GiftResponse and PrickHeroResponse, which patch the cached hero data.
 */
using System;
using com.ootii.Messages;
using System.Text;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Linq;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameData = TELRELIN.GameData;


public class Hostel : BaseWnd 
{
    /// <summary>
    /// The most recently created window; OnClickTeamBack reaches the menu through it instead of
    /// through this.
    /// </summary>
    public static Hostel g_Instance;

    public GameObject m_Menu;
    public GameObject m_Back;
    public GameObject m_CloseGift;
    public GameObject m_OpenGift;
    public GameObject m_ClearGift;
    public GameObject m_SendGift;

    public HeroInfo m_HeroInfo;

    public UISprite m_Gift;
    public UILabel m_GiftLabel;
    public UISprite m_Stage;
    public UILabel m_StageLabel;

    public GameObject m_DownPageBG;
    public GameObject m_DownPageBG2;
    public GameObject m_DownPageBG3;
    public GameObject m_TabObj;
    public GameObject m_TabLeftBtn;
    public GameObject m_TabRightBtn;
    public GameObject m_PageObj;
    public UILabel m_PageNumCache;
    public GameObject m_PageLeftBtn;
    public GameObject m_PageRightBtn;
    public GameObject m_MapObj;
    public UISprite m_MapBg;
    public UIGrid m_HeroSDGrid;
    public UILabel m_HeroName;
    public UISprite m_HeroPic;
    public GameObject m_FeelBtn;
    public UILabel m_FeelPercentNumLabel;
    public UILabel m_FeelNumLabel;
    public UISprite m_FeelBarL;
    public UISprite m_FeelBarLF;
    public GameObject[] m_StageBtn;
    public UILabel[] m_StageNameLabel;
    public UILabel[] m_StageCostAPLabel;
    public UISprite[] m_StageIconNew;
    public UISprite[] m_StageIconLock;
    public UISprite[] m_StageBg;
    public GameObject m_GiftObj;
    public GameObject m_StageObj;
    public UIScrollView m_GiftScrollView;
    public UIGrid m_GiftGrid;
    public UILabel m_AddfeelLabel;
    public UILabel m_NowItemNum;
    public UILabel m_NowPageLabel;
    public UILabel m_NextPageLabel;
    public UILabel m_NextNextPageLabel;
    public UILabel m_PrePageLabel;
    public UILabel m_PrePrePageLabel;

    /// <summary>
    /// The four tab arrays are sized by m_TabNum; a const may be used in C# before its declaration.
    /// InitTab and UpdateTab index them 0 to 3.
    /// </summary>
    public GameObject[] m_TabBtn = new GameObject[m_TabNum];
    public UILabel[] m_TabLabel = new UILabel[m_TabNum];
    public UISprite[] m_TabIconNew = new UISprite[m_TabNum];
    public UISprite[] m_TabBg = new UISprite[m_TabNum];
    /// <summary>
    /// Which group of four countries the tab strip shows: group n covers enum names n*4 to n*4+3 in
    /// TabTypeStrings.
    /// </summary>
    int m_TabTypeIndex;
    
    /// <summary>
    /// The country whose heroes fill m_ShowHeros; set by UpdateTab (first visible tab) and by
    /// TabBtnClick(int).
    /// </summary>
    GameData._HERODATA_.CountryType m_NowCountryType;
    
    private const int m_TabNum = 4;
    /// <summary>
    /// Local position given to the window in Create; the z of -500 places it in front of the main
    /// panel's content.
    /// </summary>
    private Vector3 m_target = new Vector3(0, 0, -500);

    /// <summary>
    /// Empty until InitTab fills it with the names of every CountryType member; UpdateTab and the
    /// arrow logic use its length as the country count.
    /// </summary>
    private string[] TabTypeStrings = new string[] {
    };

    /// <summary>
    /// Heroes of the current country with one entry per heroID, sorted by heroID; pages cut it into
    /// runs of m_OnePageHeroNum.
    /// </summary>
    private List<DB_HERO_DATA> m_ShowHeros = new List<DB_HERO_DATA>();
    private List<UILabel> m_PageNums = new List<UILabel>();
    
    private const int m_OnePageHeroNum = 6;
    private const int m_PageSelectFontSize = 28;
    private const int m_PageFontSize = 20;
    /// <summary>
    /// Most gift items that may be selected at once; GiftItemClick refuses more and the counter
    /// label shows "n/10".
    /// </summary>
    private const int m_GiftLimit = 10;

    /// <summary>
    /// Page number starting at 1; the first hero on a page is at index (m_NowPage - 1) * 6 in
    /// m_ShowHeros.
    /// </summary>
    private int m_NowPage = 1;

    private List<DB_ITEM_DATA> m_GiftItems = new List<DB_ITEM_DATA>();
    private List<ItemUnit> m_FeelItemUnits = new List<ItemUnit>();
    /// <summary>
    /// Selected gift units in click order; the position in this list is the order number each unit
    /// displays and the order of item ids sent to the server.
    /// </summary>
    private List<ItemUnit> m_SelectFeelItemUnits = new List<ItemUnit>();

    public DB_HERO_DATA m_SelectDBHero;
    private System.Action m_BackAction;

    private List<HostelHeroSD> m_HostelHeroSDs = new List<HostelHeroSD>();

    /// <summary>
    /// The maps behind the stage buttons, rebuilt by SetHeroMap so StageBtnClick and ShowStageLimit
    /// can find a map by button index.
    /// </summary>
    private List<_MAPDATA_> m_HeroFeelMaps = new List<_MAPDATA_>();

    /// <summary>
    /// Runs the tutorial step for this screen, loads the window prefab and parents it to the main
    /// panel. It pushes CloseWnd onto the main screen's back-event stack so the shared back button
    /// closes this window. A hero passed here is stored before Start runs, and Start then opens on
    /// that hero with its stage panel shown. Returns the new instance, which is also kept in
    /// g_Instance.
    /// </summary>
    public static Hostel Create(System.Action aBackAction, DB_HERO_DATA dbHeroData = null)
    {
        TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SendTutorFlag.TUTOR_FLAG.m_Hostel3));
        g_Instance = GData.dataLoadManager.LoadUI<Hostel>("THSGUIEx/TownWnd/Hostel", true);
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.m_BackAction = aBackAction;
        g_Instance.transform.localPosition = g_Instance.m_target;
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.CloseWnd);

        if (dbHeroData != null)
        {
            g_Instance.m_SelectDBHero = dbHeroData;
        }

        if (MainScreenControll.g_Instance != null)
        {
            // Toggles fixed entries of the main screen's m_DisAbleObj array while this window is
            // open; the indexes are used as given.
            MainScreenControll.g_Instance.m_DisAbleObj[4].SetActive(true);

            MainScreenControll.g_Instance.m_DisAbleObj[1].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[2].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[7].SetActive(true);
            MainScreenControll.g_Instance.m_DisAbleObj[8].SetActive(true);
        }

        return g_Instance;
    }

    // Use this for initialization
    protected override void Start()
    {
        // The handlers are wired before the tabs and pages are built because
        // UpdateHero(DB_HERO_DATA) goes on to OpenStage, which needs the panels set up. InitTab
        // must come before InitPage, since InitPage reads the country that UpdateTab picks.
        base.Start();
        m_Back.SetActive(false);
        UIEventListener.Get(m_CloseGift).onClick = (x) => { CloseGift(); };
        UIEventListener.Get(m_OpenGift).onClick = (x) => { OpenGift(); };
        UIEventListener.Get(m_ClearGift).onClick = (x) => { ClearGift(); };
        UIEventListener.Get(m_SendGift).onClick = (x) => { SendGift(); };
        UIEventListener.Get(m_Gift.gameObject).onClick = (x) => { OpenGift(); };
        UIEventListener.Get(m_Stage.gameObject).onClick = (x) => { OpenStage(); };

        InitTab();
        InitPage();

        // With no preset hero, the first hero of page 1 is chosen. Otherwise the saved tab is
        // restored and the given hero takes over the selection.
        if (m_SelectDBHero == null)
        {
            UpdateHero();
        }
        else
        {
            UpdateHero(m_SelectDBHero);
        }
        
        InitFeelItems();
    }

    /// <summary>
    /// Resets the detail area when the current country has no heroes. It clears the selection,
    /// greys out and locks every stage button and removes its click handler, and sets the feeling
    /// display to 0. SetHeroSD then hides every figure slot because m_ShowHeros is empty.
    /// </summary>
    private void SetHeroListEmpty()
    {
        m_SelectDBHero = null;
        for (int i = 0; i < m_StageBtn.Length; i++)
        {
            UIEventListener.Get(m_StageBtn[i]).onClick = null;
            m_StageNameLabel[i].text = string.Empty;
            m_StageCostAPLabel[i].text = string.Empty;
            m_StageIconNew[i].gameObject.SetActive(false);
            m_StageIconLock[i].gameObject.SetActive(true);
            m_StageBg[i].color = Color.gray;
        }

        m_HeroName.text = string.Empty;
        m_HeroPic.spriteName = string.Empty;

        m_FeelPercentNumLabel.text = "0%";
        m_FeelNumLabel.text = "0/0";
        m_FeelBarL.width = 0;
        m_FeelBarLF.width = 0;

        SetHeroSD();
    }

    /// <summary>
    /// Fills TabTypeStrings from the CountryType enum and hooks up the arrows and four tab buttons,
    /// then shows the first group of tabs.
    /// </summary>
    private void InitTab()
    {
        TabTypeStrings = Enum.GetNames(typeof(GameData._HERODATA_.CountryType));

        UIEventListener.Get(m_TabLeftBtn).onClick = (x) => { TabBtnClick(true); };
        UIEventListener.Get(m_TabRightBtn).onClick = (x) => { TabBtnClick(false); };

        UIEventListener.Get(m_TabBtn[0]).onClick = (x) => { TabBtnClick(0); };
        UIEventListener.Get(m_TabBtn[1]).onClick = (x) => { TabBtnClick(1); };
        UIEventListener.Get(m_TabBtn[2]).onClick = (x) => { TabBtnClick(2); };
        UIEventListener.Get(m_TabBtn[3]).onClick = (x) => { TabBtnClick(3); };

        m_TabTypeIndex = 0;
        UpdateTab();
    }

    /// <summary>
    /// Builds the hero list for the country UpdateTab selected and shows page 1; the arrows step
    /// one page at a time through PageBtnClick.
    /// </summary>
    private void InitPage()
    {
        UIEventListener.Get(m_PageLeftBtn).onClick = (x) => { PageBtnClick(true); };
        UIEventListener.Get(m_PageRightBtn).onClick = (x) => { PageBtnClick(false); };

        m_ShowHeros = GetHeroByCountry(m_NowCountryType);
        m_NowPage = 1;
        UpdatePage();
    }

    /// <summary>
    /// Rebuilds the gift grid from scratch: old units are destroyed and both lists are emptied, so
    /// any earlier selection is dropped. A temporary ItemUnit acts as a template that is cloned
    /// once per gift item and then removed. DestroyImmediate is used so that Reposition in the same
    /// frame no longer counts the removed objects; a deferred Destroy would leave them in place
    /// until the end of the frame. Every clone gets a UIDragScrollView so dragging over an item
    /// scrolls the grid.
    /// </summary>
    private void InitFeelItems()
    {
        foreach (ItemUnit o in m_FeelItemUnits)
        {
            DestroyImmediate(o.gameObject);
        }
        m_FeelItemUnits.Clear();
        m_SelectFeelItemUnits.Clear();

        m_GiftItems = GetGiftItems();

        ItemUnit IU = ItemUnit.Create(transform);
        IU.transform.parent = this.transform;

        foreach (DB_ITEM_DATA o in m_GiftItems)
        {
            // Entries without item data are skipped, so the grid can hold fewer units than
            // m_GiftItems.
            if (o == null || o.ItemData == null)
            {
                continue;
            }

            ItemUnit NewIU = Instantiate(IU.gameObject).GetComponent<ItemUnit>();
            NewIU.transform.parent = m_GiftGrid.transform;
            NewIU.transform.localPosition = Vector3.zero;
            
            NewIU.SetData(o, GiftItemClick, false);
            NewIU.gameObject.AddComponent<UIDragScrollView>().scrollView = m_GiftScrollView;
            m_FeelItemUnits.Add(NewIU);
        }

        m_AddfeelLabel.text = "0";
        m_NowItemNum.text = "0/" + m_GiftLimit;

        DestroyImmediate(IU.gameObject);
        m_GiftGrid.Reposition();
        m_GiftScrollView.ResetPosition();
    }

    /// <summary>
    /// Lays out the four visible tabs for the current group. The slot at position i shows enum name
    /// m_TabTypeIndex * 4 + i, and slots past the end of the enum are hidden. Each slot's label
    /// comes from the string table for its country. A slot whose country has no owned heroes is
    /// greyed and its collider is turned off so it can't be clicked. Slot 0's index is cast
    /// directly to CountryType and becomes the current country.
    /// </summary>
    private void UpdateTab()
    {
        for (int i = 0; i < m_TabBtn.Length; i++)
        {
            int index = m_TabTypeIndex * 4 + i;
            if (index < TabTypeStrings.Length)
            {
                List<DB_HERO_DATA> dbHeroData = new List<DB_HERO_DATA>();
                
                if (TabTypeStrings[index] == Enum.GetName(typeof(GameData._HERODATA_.CountryType), GameData._HERODATA_.CountryType.WoCity))
                {
                    m_TabLabel[i].text = _STRINGDATA_.GetString(3841);
                    dbHeroData = GetHeroByCountry(GameData._HERODATA_.CountryType.WoCity);
                }
                else if (TabTypeStrings[index] == Enum.GetName(typeof(GameData._HERODATA_.CountryType), GameData._HERODATA_.CountryType.HengCity))
                {
                    m_TabLabel[i].text = _STRINGDATA_.GetString(3842);
                    dbHeroData = GetHeroByCountry(GameData._HERODATA_.CountryType.HengCity);
                }
                else if (TabTypeStrings[index] == Enum.GetName(typeof(GameData._HERODATA_.CountryType), GameData._HERODATA_.CountryType.FlowerCtty))
                {
                    m_TabLabel[i].text = _STRINGDATA_.GetString(3843);
                    dbHeroData = GetHeroByCountry(GameData._HERODATA_.CountryType.FlowerCtty);
                }
                else if (TabTypeStrings[index] == Enum.GetName(typeof(GameData._HERODATA_.CountryType), GameData._HERODATA_.CountryType.WensnForest))
                {
                    m_TabLabel[i].text = _STRINGDATA_.GetString(3844);
                    dbHeroData = GetHeroByCountry(GameData._HERODATA_.CountryType.WensnForest);
                }

                m_TabBtn[i].SetActive(true);
                // The "new" badge follows CheckTabNew for that country's heroes.
                m_TabIconNew[i].gameObject.SetActive(CheckTabNew(dbHeroData));

                if (dbHeroData.Count <= 0)
                {
                    m_TabBg[i].color = Color.gray;
                    m_TabLabel[i].color = Color.gray;

                    m_TabBtn[i].GetComponent<BoxCollider>().enabled = false;
                }
                else
                {
                    m_TabBg[i].color = Color.white;
                    m_TabLabel[i].color = Color.white;

                    m_TabBtn[i].GetComponent<BoxCollider>().enabled = true;
                }

                if (i == 0)
                {
                    m_NowCountryType = (GameData._HERODATA_.CountryType)(byte)index;
                }
            }
            else
            {
                m_TabBtn[i].SetActive(false);
            }
        }

        // The left arrow shows when a previous group exists. The right arrow shows when more enum
        // names follow this group; for example, with six names, group 0 covers 0 to 3 and 4 + 4 =
        // 8 > 6, but 0 * 4 + 4 = 4 < 6, so the arrow appears.
        m_TabLeftBtn.SetActive(m_TabTypeIndex > 0);
        m_TabRightBtn.SetActive(m_TabTypeIndex * m_TabNum + m_TabNum < TabTypeStrings.Length);
    }

    /// <summary>
    /// Returns true when at least one hero in the list has a feeling_time date other than today's
    /// server date and has nFeeling below Val1 of game value 51. Heroes with today's date are
    /// skipped whatever their feeling, and an empty list gives false.
    /// </summary>
    private bool CheckTabNew(List<DB_HERO_DATA> dbHeroDataList)
    {
        if (dbHeroDataList.Count <= 0)
            return false;

        foreach (DB_HERO_DATA db in dbHeroDataList)
        {
            DateTime LastGiftTime = db.feeling_time.Date;
            DateTime Today = GData.ServerTime.Date;
            if (Today.Equals(LastGiftTime))
                continue;

            if (db.nFeeling < _GAMEDATA_<UInt32, _GAMEVAL_>.GetData(51).Val1)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Switches to tab slot Index in the current group. The slot is saved in PlayerPrefs so that
    /// UpdateHero(DB_HERO_DATA) can restore it later. If the slot has no country, the current
    /// country stays as it is. The hero list is rebuilt, paging restarts at 1 and the first hero is
    /// selected.
    /// </summary>
    private void TabBtnClick(int Index)
    {
        PlayerPrefs.SetInt("HostelWndIndex", Index);
        
        int index = m_TabTypeIndex * 4 + Index;
        if (index < TabTypeStrings.Length)
        {
            m_NowCountryType = (GameData._HERODATA_.CountryType)(byte)index;
        }

        m_ShowHeros = GetHeroByCountry(m_NowCountryType);
        m_NowPage = 1;
        UpdatePage();

        UpdateHero();
    }

    /// <summary>
    /// Moves the tab strip one group left or right. Max is the number of groups, rounded up once
    /// there are more than four names. For example, 9 names give 9 / 4 = 2 plus 1 for the
    /// remainder, so 3. After the move, UpdateTab resets the country to the group's first slot, and
    /// the list and selection follow it.
    /// </summary>
    private void TabBtnClick(bool IsLeft)
    {
        if (IsLeft)
        {
            if (m_TabTypeIndex <= 0)
                return;

            --m_TabTypeIndex;
        }
        else
        {
            int Max = TabTypeStrings.Length / m_TabNum;
            if (TabTypeStrings.Length > m_TabNum)
            {
                Max += TabTypeStrings.Length % m_TabNum == 0 ? 0 : 1;
            }

            if (m_TabTypeIndex >= Max)
                return;

            ++m_TabTypeIndex;
        }

        UpdateTab();

        m_ShowHeros = GetHeroByCountry(m_NowCountryType);
        m_NowPage = 1;
        UpdatePage();

        UpdateHero();
    }

    /// <summary>
    /// Shows five page labels centred on m_NowPage and hides those outside 1 to the page count. The
    /// count is the ceiling of heroes / 6, so 13 heroes give 2 + 1 = 3 pages. For example, on page
    /// 1 of 3 the labels read -1, 0, 1, 2, 3, and -1, 0 and 3 are hidden. With no heroes the count
    /// is 0, so both "next" labels are hidden.
    /// </summary>
    private void UpdatePage()
    {
        foreach (UILabel o in m_PageNums)
        {
            UnityEngine.Object.Destroy(o.gameObject);
        }

        m_PageNums.Clear();

        int Num = m_ShowHeros.Count / m_OnePageHeroNum;
        Num += m_ShowHeros.Count % m_OnePageHeroNum == 0 ? 0 : 1;

        m_PrePrePageLabel.gameObject.SetActive(true);
        m_PrePageLabel.gameObject.SetActive(true);
        m_NowPageLabel.gameObject.SetActive(true);
        m_NextPageLabel.gameObject.SetActive(true);
        m_NextNextPageLabel.gameObject.SetActive(true);

        m_PrePrePageLabel.text = (m_NowPage - 2).ToString();
        m_PrePageLabel.text = (m_NowPage - 1).ToString();
        m_NowPageLabel.text = m_NowPage.ToString();
        m_NextPageLabel.text = (m_NowPage + 1).ToString();
        m_NextNextPageLabel.text = (m_NowPage + 2).ToString();

        if (int.Parse(m_PrePrePageLabel.text) < 1)
        {
            m_PrePrePageLabel.gameObject.SetActive(false);
        }
        if (int.Parse(m_PrePageLabel.text) < 1)
        {
            m_PrePageLabel.gameObject.SetActive(false);
        }
        if (int.Parse(m_NextPageLabel.text) > Num)
        {
            m_NextPageLabel.gameObject.SetActive(false);
        }
        if (int.Parse(m_NextNextPageLabel.text) > Num)
        {
            m_NextNextPageLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Steps one page, stopping at page 1 and at the last page, which uses the same ceiling as
    /// UpdatePage. It then redraws the labels and selects the first hero on the new page.
    /// </summary>
    private void PageBtnClick(bool IsLeft)
    {
        if (IsLeft)
        {
            if (m_NowPage <= 1)
                return;

            m_NowPage--;
        }
        else
        {
            int Num = m_ShowHeros.Count / m_OnePageHeroNum;
            Num += m_ShowHeros.Count % m_OnePageHeroNum == 0 ? 0 : 1;
            if (m_NowPage >= Num)
                return;

            m_NowPage++;
        }

        // Enlarges the font of the entry in m_PageNums that matches the new page and sets the rest
        // back to the normal size.
        for (int i = 1; i <= m_PageNums.Count; i++)
        {
            if (i == m_NowPage)
            {
                m_PageNums[i - 1].fontSize = m_PageSelectFontSize;
            }
            else if (m_PageNums[i - 1].fontSize != m_PageFontSize)
            {
                m_PageNums[i - 1].fontSize = m_PageFontSize;
            }
        }

        UpdatePage();

        UpdateHero();
    }
    
    /// <summary>
    /// Selects the first hero on the current page and refreshes the info, stage and figure areas.
    /// With an empty list it clears everything. If that hero is already the selection, it returns
    /// without redrawing, so SetHeroSD does not run either.
    /// </summary>
    private void UpdateHero()
    {
        if (m_ShowHeros.Count <= 0)
        {
            SetHeroListEmpty();
            return;
        }

        // Page 3 gives index 12, the seventh page's first slot being 36; an index beyond the list
        // leaves the display unchanged.
        int index = (m_NowPage - 1) * m_OnePageHeroNum;

        if (index < 0 || index >= m_ShowHeros.Count)
            return;

        if (m_SelectDBHero != null)
        {
            if (m_SelectDBHero.heroID == m_ShowHeros[index].heroID)
                return;
        }

        m_SelectDBHero = m_ShowHeros[index];
        SetHeroInfo();
        SetHeroMap();
        SetHeroSD();
    }

    /// <summary>
    /// Opens the screen on a given hero. The tab saved by TabBtnClick is restored first, which also
    /// selects the first hero of page 1. The given hero then replaces that selection, and the stage
    /// panel is opened. OpenStage does nothing if the hero's feeling has reached Val1 of game value
    /// 51.
    /// </summary>
    public void UpdateHero(DB_HERO_DATA dbHeroData)
    {
        // GetInt returns 0 when the key has never been saved, so the first tab of the current
        // group is used.
        int index = PlayerPrefs.GetInt("HostelWndIndex");
        TabBtnClick(index);

        m_SelectDBHero = dbHeroData;

        SetHeroInfo();
        SetHeroMap();
        SetHeroSD();

        OpenStage();
    }

    /// <summary>
    /// Keeps six figure slots under m_HeroSDGrid and fills them from the current page. The slots
    /// are created once, at 0.8 scale, and rebuilt only if fewer than six exist. Slots past the end
    /// of the list are hidden. For example, with 8 heroes on page 2 the index is 6, slots 0 and 1
    /// show heroes 6 and 7, and slots 2 to 5 are hidden.
    /// </summary>
    private void SetHeroSD()
    {
        if (m_HostelHeroSDs.Count < m_OnePageHeroNum)
        {
            foreach (HostelHeroSD o in m_HostelHeroSDs)
            {
                Destroy(o.gameObject);
            }
            m_HostelHeroSDs.Clear();

            for (int i = 0; i < m_OnePageHeroNum; i++)
            {
                HostelHeroSD NewHostelHeroSD = HostelHeroSD.Create(m_HeroSDGrid.transform);
                NewHostelHeroSD.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                m_HostelHeroSDs.Add(NewHostelHeroSD);
            }
        }

        m_HeroSDGrid.Reposition();

        int index = (m_NowPage - 1) * m_OnePageHeroNum;
        for (int i = 0; i < m_HostelHeroSDs.Count; i++)
        {
            if (index + i < m_ShowHeros.Count)
            {
                m_HostelHeroSDs[i].SetData(m_ShowHeros[index + i], HostelHeroSDClick);
            }
            else
            {
                m_HostelHeroSDs[i].gameObject.SetActive(false);
            }            
        }
    }

    /// <summary>
    /// Fills the name, face sprite, feeling bar and HeroInfo panel from the static hero table.
    /// Nothing changes when there is no selection or the heroID has no table entry.
    /// </summary>
    private void SetHeroInfo()
    {
        if (m_SelectDBHero == null)
        {
            return;
        }

        _HERODATA_ HD = _HERODATA_.GetData(m_SelectDBHero.heroID);
        if (HD == null)
            return;

        m_HeroName.text = HD.pName;
        // The face atlas path is built from the hero table id, and the sprite inside it is always
        // "small-1".
        m_HeroPic.atlas = GData.dataLoadManager.LoadAtlas("Data/MERC/face/" + HD.id + "/face", false);
        m_HeroPic.spriteName = "small-1";

        SetFeelNum();
        m_HeroInfo.SetData(m_SelectDBHero);
    }

    /// <summary>
    /// Shows nFeeling against Val1 of game value 51, capped at 100%. The filled bar is 285 wide at
    /// 100%, and the second bar follows it with an offset of 14 up to a width of 82. For example,
    /// 20% gives 57 and 43, and 50% gives 142 and 82. Callers must make sure m_SelectDBHero is set.
    /// </summary>
    private void SetFeelNum()
    {
        float FeelPersent = (float)m_SelectDBHero.nFeeling / (float)_GAMEVAL_.GetData(51).Val1;
        if (FeelPersent > 1.0f)
        {
            FeelPersent = 1.0f;
        }

        m_FeelPercentNumLabel.text = (int)(FeelPersent * 100) + "%";
        m_FeelNumLabel.text = m_SelectDBHero.nFeeling + "/" + _GAMEVAL_.GetData(51).Val1;
        
        m_FeelBarLF.width = (int)(FeelPersent * 285.0f);
        m_FeelBarL.width = (m_FeelBarLF.width > 91) ? 82 : m_FeelBarLF.width - 14;
    }

    /// <summary>
    /// Sets up the stage buttons for the selected hero from FeelMap, the list of map areas for that
    /// hero. The list is sorted by id in place, and the first area supplies the background sprite.
    /// Each button with a matching area and map data gets the map's name and first AP cost. If
    /// MapAreaCheckCan passes for the player's heroes and level, the button opens the stage;
    /// otherwise it shows the requirements. Buttons without an area, and all buttons when the hero
    /// has no FeelMap entry, are greyed, locked and have no handler.
    /// </summary>
    private void SetHeroMap()
    {
        if (m_SelectDBHero == null)
        {
            return;
        }

        _HERODATA_ HD = _HERODATA_.GetData(m_SelectDBHero.heroID);
        if (HD == null)
            return;

        m_HeroFeelMaps.Clear();

        List<_MAPAREADATA_> maps;
        if (_MAPAREADATA_.FeelMap.TryGetValue(HD.id, out maps) == true)
        {
            maps.Sort((x, y) => x.id.CompareTo(y.id));

            UIAtlas NewUIAtlas = GData.dataLoadManager.LoadAtlas(maps[0].pAtlas, false);
            if (NewUIAtlas != null)
            {
                m_MapBg.atlas = NewUIAtlas;
                m_MapBg.spriteName = maps[0].pSprite;
            }

            for (int i = 0; i < m_StageBtn.Length; i++)
            {
                if (i < maps.Count && _MAPDATA_.GetData(maps[i].id) != null)
                {
                    // A map counts as new until the first time it is shown as unlocked; setting
                    // its "FeelMap"+id key to 1 hides the badge after that.
                    bool IsNew = PlayerPrefs.GetInt("FeelMap" + maps[i].id, 0) == 0;
                    _MAPDATA_ TempMap = _MAPDATA_.GetData(maps[i].id);
                    m_HeroFeelMaps.Add(TempMap);

                    m_StageNameLabel[i].text = TempMap.pName;
                    m_StageCostAPLabel[i].text = TempMap.nCostAP[0] + "AP";
                    
                    List<DB_HERO_DATA> dbHeroList = GData.PlayerParams.m_Heros.Values.ToList();
                    bool IsCan = maps[i].MapAreaCheckCan(dbHeroList, GData.PlayerParams.m_iLevel);
                    m_StageIconLock[i].gameObject.SetActive(!IsCan);
                    m_StageBg[i].color = IsCan ? Color.white : Color.gray;
                    if (IsCan)
                    {
                        UIEventListener.Get(m_StageBtn[i]).onClick = StageBtnClick;
                        m_StageIconNew[i].gameObject.SetActive(IsNew);

                        if (IsNew)
                        {
                            PlayerPrefs.SetInt("FeelMap" + maps[i].id, 1);
                        }
                    }
                    else
                    {
                        UIEventListener.Get(m_StageBtn[i]).onClick = ShowStageLimit;
                        m_StageIconNew[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    UIEventListener.Get(m_StageBtn[i]).onClick = null;
                    m_StageNameLabel[i].text = string.Empty;
                    m_StageCostAPLabel[i].text = string.Empty;
                    m_StageIconNew[i].gameObject.SetActive(false);
                    m_StageIconLock[i].gameObject.SetActive(true);
                    m_StageBg[i].color = Color.gray;
                }
            }
        }
        else
        {
            for (int i = 0; i < m_StageBtn.Length; i++)
            {
                UIEventListener.Get(m_StageBtn[i]).onClick = null;
                m_StageNameLabel[i].text = string.Empty;
                m_StageCostAPLabel[i].text = string.Empty;
                m_StageIconNew[i].gameObject.SetActive(false);
                m_StageIconLock[i].gameObject.SetActive(true);
                m_StageBg[i].color = Color.gray;
            }
        }
    }

    /// <summary>
    /// Saves the current hero and country to PlayerPrefs, then finds which stage button was
    /// pressed. It opens a TeamWnd in Feel mode through the main screen's next-window step and
    /// passes it the hero and the matching map. The window is placed in front of this one at z
    /// -100. The menu stays hidden until the TeamWnd's back action, OnClickTeamBack, shows it
    /// again.
    /// </summary>
    private void StageBtnClick(GameObject Obj)
    {
        PlayerPrefs.SetInt("HostelHeroXID", (int)m_SelectDBHero.heroID);
        PlayerPrefs.SetInt("HostelHeroNowCountryType", (int)m_NowCountryType);

        for (int i = 0; i < m_StageBtn.Length; i++)
        {
            if (Obj == m_StageBtn[i])
            {
                TeamWnd teamWnd = TeamWnd.Create(TeamWnd.OpenType.Feel);
                this.m_MainScreenControll.m_NextWnd = teamWnd;
                this.m_MainScreenControll.m_NextWnd.transform.parent = MainScreenControll.g_Instance.transform;
                this.m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
                this.m_MainScreenControll.NextStep();

                teamWnd.m_BackAction = this.OnClickTeamBack;
                teamWnd.SetFeelMapData(m_SelectDBHero.heroID, m_HeroFeelMaps[i]);
                teamWnd.transform.parent = this.transform;
                teamWnd.transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
                m_Menu.SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// Builds a requirement message for a locked stage, with one line per required hero from string
    /// 3808 filled with the name, required level and required feeling. Needed heroes missing from
    /// the hero table are skipped. Level or feeling arrays shorter than aNeedHero count as 0. If
    /// the map area is missing, no window is shown.
    /// </summary>
    private void ShowStageLimit(GameObject Obj)
    {
        for (int i = 0; i < m_StageBtn.Length; i++)
        {
            if (Obj == m_StageBtn[i])
            {
                string Text = string.Empty;

                _MAPAREADATA_ MapArea = _MAPAREADATA_.GetData(m_HeroFeelMaps[i].id);
                if (MapArea == null)
                    break;

                for (int j = 0; j < MapArea.aNeedHero.Length; j++)
                {
                    _HERODATA_ HD = _HERODATA_.GetData(MapArea.aNeedHero[j]);
                    if (HD == null)
                        continue;

                    Text += string.Format(_STRINGDATA_.GetString(3808), HD.pName,
                        (int)(j < MapArea.aNeedHeroLV.Length ? MapArea.aNeedHeroLV[j] : 0),
                        (j < MapArea.aNeedHeroFeel.Length ? MapArea.aNeedHeroFeel[j] : 0));
                }

                CommonAskWnd.CreateCommonAskWnd(string.Empty, Text, null, null);
                break;
            }
        }
    }

    /// <summary>
    /// Toggles a gift item's selection, allowing at most ten, and then renumbers all selected items
    /// and adds up the feeling they would give. An item whose uParam2 contains the selected heroID
    /// adds uParam1[0]; any other item adds 1. For example, one matching item with uParam1[0] = 5
    /// plus one other item gives 6. Deselecting is always allowed, even at the limit.
    /// </summary>
    private void GiftItemClick(ItemUnit aItemUnit)
    {
        if (m_SelectDBHero == null)
        {
            return;
        }

        if (!aItemUnit.m_bSelect && m_SelectFeelItemUnits.Count >= m_GiftLimit)
        {
            return;
        }

        if (aItemUnit.m_bSelect)
        {
            aItemUnit.SetMutiCancelSelect();
            m_SelectFeelItemUnits.Remove(aItemUnit);
        }
        else
        {
            m_SelectFeelItemUnits.Add(aItemUnit);
        }

        int AddFeel = 0;
        for (int i = 0; i < m_SelectFeelItemUnits.Count; i++)
        {
            m_SelectFeelItemUnits[i].SetMutiSelect(i);
            if (m_SelectFeelItemUnits[i].m_DBItem.ItemData.uParam1.Length > 0 &&
               Array.Exists(m_SelectFeelItemUnits[i].m_DBItem.ItemData.uParam2, x => x == m_SelectDBHero.heroID))
            {
                AddFeel += (int)m_SelectFeelItemUnits[i].m_DBItem.ItemData.uParam1[0];
            }
            else
            {
                AddFeel += 1;
            }
        }

        m_AddfeelLabel.text = AddFeel.ToString();
        m_NowItemNum.text = m_SelectFeelItemUnits.Count + "/" + m_GiftLimit;
    }

    /// <summary>
    /// Returns the player's heroes whose table Country equals aCountry, one per heroID, sorted by
    /// heroID ascending. When several records share a heroID, the one with the highest nFeeling
    /// wins, and on a tie the first one seen stays. Heroes without table data are left out.
    /// </summary>
    private List<DB_HERO_DATA> GetHeroByCountry(GameData._HERODATA_.CountryType aCountry)
    {
        Dictionary<UInt32, DB_HERO_DATA> dbHeroDatas = new Dictionary<UInt32, DB_HERO_DATA>();

        foreach (DB_HERO_DATA o in GData.PlayerParams.m_Heros.Values)
        {
            _HERODATA_ hd = GameData._HERODATA_.GetData(o.heroID);
            if (hd == null)
            {
                continue;
            }

            if (hd.Country == aCountry)
            {
                if (dbHeroDatas.ContainsKey(o.heroID))
                {
                    if (dbHeroDatas[o.heroID].nFeeling < o.nFeeling)
                    {
                        dbHeroDatas[o.heroID] = o;
                    }
                }
                else
                {
                    dbHeroDatas.Add(o.heroID, o);
                }

            }
        }

        List<DB_HERO_DATA> dbHeroDataList = dbHeroDatas.Values.ToList();

        dbHeroDataList.Sort((x, y) => x.heroID.CompareTo(y.heroID));

        return dbHeroDataList;
    }

    /// <summary>
    /// Gift candidates are owned items with cType 1 and a count above zero, ordered by ItemID so
    /// the grid order is stable.
    /// </summary>
    private List<DB_ITEM_DATA> GetGiftItems()
    {
        List<DB_ITEM_DATA> dbItemsList = new List<DB_ITEM_DATA>();
        
        foreach (DB_ITEM_DATA o in GData.PlayerParams.m_Items.Values)
        {
            if (o.ItemData == null)
            {
                continue;
            }

            if (o.ItemData.cType == 1 && o.Num > 0)
            {
                dbItemsList.Add(o);
            }
        }

        dbItemsList.Sort((x, y) => x.ItemID.CompareTo(y.ItemID));

        return dbItemsList;
    }

    /// <summary>
    /// Changes the selection when a figure is tapped. It refreshes only the info and stage areas,
    /// because the figures themselves stay the same.
    /// </summary>
    private void HostelHeroSDClick(HostelHeroSD aHostelHeroSD)
    {
        if ((m_SelectDBHero != null) && (m_SelectDBHero.heroID == aHostelHeroSD.m_DBhero.heroID))
        {
            return;
        }

        m_SelectDBHero = aHostelHeroSD.m_DBhero;
        SetHeroInfo();
        SetHeroMap();
    }

    /// <summary>
    /// Registered on the main screen's back stack by Create. It runs the caller's back action and
    /// destroys the window; with no back action set, nothing happens.
    /// </summary>
    void CloseWnd(GameObject obj)
    {
        if (m_BackAction != null)
        {
            m_BackAction();
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Shows the tab, page, map and background areas again and fades the gift panel out. It resets
    /// the gift button look and drops every selected item. Each visible figure's move animation is
    /// restarted.
    /// </summary>
    private void CloseGift()
    {
        m_TabObj.SetActive(true);
        m_PageObj.SetActive(true);
        m_MapObj.SetActive(true);
        m_DownPageBG.SetActive(true);
        m_DownPageBG2.SetActive(true);
        m_DownPageBG3.SetActive(true);

        StartCoroutine(ShowOutEffect(m_GiftObj));

        m_Gift.spriteName = "giftbtn_light";
        m_GiftLabel.color = Color.black;
        
        foreach (ItemUnit o in m_SelectFeelItemUnits)
        {
            o.SetMutiCancelSelect();
        }
        m_SelectFeelItemUnits.Clear();
        m_AddfeelLabel.text = "0";
        m_NowItemNum.text = "0/" + m_GiftLimit;

        for (int i = 0; i < m_HostelHeroSDs.Count; i++)
        {
            if (m_HostelHeroSDs[i].gameObject.activeSelf)
            {
                m_HostelHeroSDs[i].m_SDMoveAni.StartAni();
            }
        }
    }

    private void CloseStage()
    {
        m_TabObj.SetActive(true);
        m_PageObj.SetActive(true);
        m_MapObj.SetActive(true);
        m_DownPageBG.SetActive(true);
        m_DownPageBG2.SetActive(true);
        m_DownPageBG3.SetActive(true);

        StartCoroutine(ShowOutEffect(m_StageObj));

        m_Stage.spriteName = "stagebtn_light";
        m_StageLabel.color = Color.black;
    }

    /// <summary>
    /// Toggles the gift panel. Gifting is blocked when no hero is selected or feeling has reached
    /// Val1 of game value 51. An open stage panel is closed first so only one panel shows. The
    /// surrounding areas are hidden while the gift panel is up.
    /// </summary>
    private void OpenGift()
    {
        if (m_SelectDBHero == null || m_SelectDBHero.nFeeling >= _GAMEVAL_.GetData(51).Val1)
        {
            return;
        }

        if (m_StageObj.activeSelf)
        {
            CloseStage();
        }

        if (m_GiftObj.activeSelf)
        {
            CloseGift();
            return;
        }
        
        m_Gift.spriteName = "giftbtn";
        m_GiftLabel.color = Color.white;

        m_TabObj.SetActive(false);
        m_PageObj.SetActive(false);
        m_MapObj.SetActive(false);
        m_DownPageBG.SetActive(false);
        m_DownPageBG2.SetActive(false);
        m_DownPageBG3.SetActive(false);

        StartCoroutine(ShowInEffect(m_GiftObj));
    }

    /// <summary>
    /// Toggles the stage panel, mirroring OpenGift, and is blocked under the same feeling
    /// condition. It is public so UpdateHero(DB_HERO_DATA) can open it on entry.
    /// </summary>
    public void OpenStage()
    {
        if (m_SelectDBHero == null || m_SelectDBHero.nFeeling >= _GAMEVAL_.GetData(51).Val1)
        {
            return;
        }

        if (m_GiftObj.activeSelf)
        {
            CloseGift();
        }

        if (m_StageObj.activeSelf)
        {
            CloseStage();
            return;
        }

        
        m_Stage.spriteName = "stagebtn";
        m_StageLabel.color = Color.white;

        m_TabObj.SetActive(false);
        m_PageObj.SetActive(false);
        m_MapObj.SetActive(false);
        m_DownPageBG.SetActive(false);
        m_DownPageBG2.SetActive(false);
        m_DownPageBG3.SetActive(false);

        StartCoroutine(ShowInEffect(m_StageObj));
    }

    /// <summary>
    /// Deselects all gift items without closing the panel, resetting the feeling total and the
    /// counter to 0.
    /// </summary>
    private void ClearGift()
    {
        foreach (ItemUnit o in m_SelectFeelItemUnits)
        {
            o.SetMutiCancelSelect();
        }
        m_SelectFeelItemUnits.Clear();
        m_AddfeelLabel.text = "0";
        m_NowItemNum.text = "0/" + m_GiftLimit;
    }

    /// <summary>
    /// Sends nothing until the player confirms. The unique ids of the selected items are gathered
    /// in selection order. For the reward preview, each selected unit adds one display item of
    /// count 1. The total feeling gain is worked out by the same rule as GiftItemClick and shown
    /// with the hero's name. The C2M_SendGiftItem packet carrying the item uids and the hero's
    /// unique id is posted only from the confirm callback.
    /// </summary>
    private void SendGift()
    {
        if (m_SelectDBHero == null || m_SelectFeelItemUnits.Count <= 0)
        {
            return;
        }

        List<long> ItemIds = new List<long>();

        List<DB_ITEM_DATA> DisItems = new List<DB_ITEM_DATA>();

        foreach (ItemUnit o in m_SelectFeelItemUnits)
        {
            ItemIds.Add(o.m_DBItem.lUniqueID);

            DB_ITEM_DATA di = new DB_ITEM_DATA();

            di.ItemID = o.m_DBItem.ItemID;
            di.Num = 1;

            DisItems.Add(di);
        }

        int AddFeel = 0;
        for (int i = 0; i < m_SelectFeelItemUnits.Count; i++)
        {
            m_SelectFeelItemUnits[i].SetMutiSelect(i);
            if (m_SelectFeelItemUnits[i].m_DBItem.ItemData.uParam1.Length > 0 &&
               Array.Exists(m_SelectFeelItemUnits[i].m_DBItem.ItemData.uParam2, x => x == m_SelectDBHero.heroID))
            {
                AddFeel += (int)m_SelectFeelItemUnits[i].m_DBItem.ItemData.uParam1[0];
            }
            else
            {
                AddFeel += 1;
            }
        }
        AlertRewardWnd.Create(_STRINGDATA_.GetString(3803),
            string.Format(_STRINGDATA_.GetString(3804), _GAMEDATA_<UInt32, _HERODATA_>.GetData(m_SelectDBHero.heroID).pName, AddFeel),
            AlertRewardWnd.RewardType.Item, delegate()
        {
            C2M_SendGiftItem c2m_SendGiftItem = new C2M_SendGiftItem();
            c2m_SendGiftItem.SendItemUids = ItemIds.ToArray();
            c2m_SendGiftItem.HeroUId = m_SelectDBHero.lUniqueID;
            MainScreenControll.g_Instance.PostPacket<C2M_SendGiftItem>(c2m_SendGiftItem);
        }, false
        ).SetItem(DisItems);
    }

    /// <summary>
    /// Handles the server's reply to a gift. The updated hero replaces matching entries in
    /// m_ShowHeros and the selection. The feeling display is redrawn, the gift grid is rebuilt
    /// because item counts changed, the stage locks are checked again because they may depend on
    /// feeling, and a confirmation message is shown.
    /// </summary>
    public void GiftResponse(DB_HERO_DATA updateHero)
    {
        for (int i = 0; i < m_ShowHeros.Count; i++)
        {
            if (m_ShowHeros[i].lUniqueID == updateHero.lUniqueID)
            {
                m_ShowHeros[i] = updateHero;
            }
        }

        if (m_SelectDBHero.lUniqueID == updateHero.lUniqueID)
        {
            m_SelectDBHero = updateHero;
        }

        SetFeelNum();
        InitFeelItems();
        SetHeroMap();

        CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3803), _STRINGDATA_.GetString(3805), null, null);
    }

    /// <summary>
    /// Applies an updated hero after a figure interaction. It patches the list and the selection,
    /// redraws the feeling numbers, and tells the visible figure slot holding that hero to update
    /// and show a +1 value.
    /// </summary>
    public void PrickHeroResponse(DB_HERO_DATA updateHero)
    {
        for (int i = 0; i < m_ShowHeros.Count; i++)
        {
            if (m_ShowHeros[i].lUniqueID == updateHero.lUniqueID)
            {
                m_ShowHeros[i] = updateHero;
            }
        }

        if (m_SelectDBHero.lUniqueID == updateHero.lUniqueID)
        {
            m_SelectDBHero = updateHero;
        }

        SetFeelNum();
        
        foreach (HostelHeroSD o in m_HostelHeroSDs)
        {
            if (o.gameObject.activeSelf)
            {
                if (o.m_DBhero.lUniqueID == updateHero.lUniqueID)
                {
                    o.PrickHeroUpdate(updateHero);
                    o.ShowAddValue(1);
                }
            }
        }
    }

    /// <summary>
    /// Fades a panel in by making it active and then raising its UIPanel alpha by 0.1 each frame
    /// until it reaches 1, which takes about ten frames.
    /// </summary>
    IEnumerator ShowInEffect(GameObject go)
    {
        go.SetActive(true);

        UIPanel MainPanel = go.GetComponent<UIPanel>();
        MainPanel.alpha = 0.0f;

        while (MainPanel.alpha < 1.0f)
        {
            MainPanel.alpha += 0.1f;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();

        yield break;
    }

    /// <summary>
    /// Fades a panel out by lowering alpha by 0.1 every 0.03 seconds, about 0.3 s in all, and then
    /// making it inactive. Until then activeSelf stays true, which is what OpenGift and OpenStage
    /// check.
    /// </summary>
    IEnumerator ShowOutEffect(GameObject go)
    {
        UIPanel MainPanel = go.GetComponent<UIPanel>();
        MainPanel.alpha = 1.0f;

        while (MainPanel.alpha > 0.0f)
        {
            MainPanel.alpha -= 0.1f;
            yield return new WaitForSeconds(0.03f);
        }

        yield return new WaitForEndOfFrame();

        go.SetActive(false);

        yield break;
    }

    /// <summary>
    /// Back action handed to the TeamWnd in StageBtnClick; it shows the menu that StageBtnClick
    /// hid.
    /// </summary>
    void OnClickTeamBack()
    {
        g_Instance.m_Menu.SetActive(true);
    }
}
