/*
 * Team-building window kept as a single static instance. It lists the player's heroes in a sorted
 * grid next to a TeamList of slots. Create replaces any earlier window, hooks the back handler and
 * builds the sort widget, whose callback is Order. In Normal mode SetData runs straight away; in
 * Feel mode the caller must then call SetFeelMapData, which fixes one required hero. Order
 * rebuilds the grid and fills m_HeroObjList and m_SelHeroObjList, which the auto-team methods then
 * read. AutoTeam sends a request, and AutoInTeamHero applies the returned heroes slot by slot.
 */
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.CommonFunction;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class TeamWnd : BaseWnd
{
    public enum OpenType : byte
    {
        Normal,
        Feel,
    }

    [HideInInspector]
    public OpenType m_OpenType;

    public GameObject m_AutoTeamBtn;
    public GameObject m_FeelAutoTeamBtn;

    public UIPanel m_Panel;
    public UIGrid m_HeroGrid;
    public UIScrollBar m_ScrollBar;

    /// <summary>
    /// Sorting widget made in Init. Its callback is Order, so each change of sort rebuilds the
    /// grid.
    /// </summary>
    private OrderObject m_OrderObject;

    [HideInInspector]
    public GameObject m_LastWnd;

    /// <summary>
    /// Set to 1 by SetData and to 0 by AutoTeam. AutoInTeamHero acts only while it is 0, so it
    /// applies server data only after AutoTeam was pressed.
    /// </summary>
    [HideInInspector]
    public byte m_TeamType;

    /// <summary>
    /// Set by AutoInTeamHero to the grid item for the next hero, just before that slot's
    /// ClickAddTeam call.
    /// </summary>
    [HideInInspector]
    public TeamHeroObj m_SelsctObj;

    //BackAction
    [HideInInspector]
    public System.Action m_BackAction;

    public uint m_NeedHeroId { get; set; }

    [HideInInspector]
    public List<TeamHeroObj> m_HeroObjList = new List<TeamHeroObj>();

    [HideInInspector]
    public List<TeamHeroObj> m_SelHeroObjList = new List<TeamHeroObj>();

    public Transform m_AllHeroTransform;

    public static TeamWnd g_Instance = null;

    public TELRELIN.GameData._MAPDATA_ m_FeelMap { get; set; }

    public static TeamWnd Create(OpenType aOpenType)
    {
        if (g_Instance != null)
        {
            Destroy(g_Instance.gameObject);
        }

        g_Instance = GData.dataLoadManager.LoadUI<TeamWnd>("THSGUIEx/TeamWnd/TeamWnd", true);
        g_Instance.transform.parent = MainScreenControll.g_Instance.transform;

        g_Instance.gameObject.transform.localPosition = Vector3.zero;
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        g_Instance.Init();

        g_Instance.m_OpenType = aOpenType;

        // Feel mode skips SetData, so its buttons and team list come from SetFeelMapData.
        if (g_Instance.m_OpenType != OpenType.Feel)
            g_Instance.SetData();

        return g_Instance;
    }

    private void Init()
    {
        m_OrderObject = OrderObject.Create(m_AllHeroTransform, new Vector3(410, 190, -10),
                                           OrderObject.OrderType.Hero, Order);
    }

    public void SetData()
    {
        m_TeamType = 1;
        m_FeelAutoTeamBtn.SetActive(false);
        UIEventListener.Get(m_AutoTeamBtn).onClick = AutoTeam;

        if (Hostel.g_Instance == null)
        {
            // Registered only when no Hostel instance exists. The handler is removed before it is
            // added, so the button holds at most one copy of it.
            UIEventListener.Get(m_MainScreenControll.m_DisAbleObj[7]).onClick -= OnDisAbleObjClick;
            UIEventListener.Get(m_MainScreenControll.m_DisAbleObj[7]).onClick += OnDisAbleObjClick;
        }

        if (TeamList.g_Instance != null)
            DestroyImmediate(TeamList.g_Instance.gameObject);

        // DestroyImmediate makes Unity's null check report the old instance as null, so a new
        // TeamList is always created here.
        if (TeamList.g_Instance == null)
            TeamList.Create(g_Instance.gameObject.transform);

        Order();
    }

    private static void OnDisAbleObjClick(GameObject go)
    {
        if (TeamList.g_Instance != null)
            TeamList.g_Instance.SendTeamHeroData();
    }

    /// <summary>
    /// Removing a handler that was never added leaves the delegate unchanged, so this runs whether
    /// or not SetData registered it.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_MainScreenControll != null)
            UIEventListener.Get(m_MainScreenControll.m_DisAbleObj[7]).onClick -= OnDisAbleObjClick;
    }

    public void SetFeelMapData(uint NeedHeroId, _MAPDATA_ aMap)
    {
        m_AutoTeamBtn.SetActive(false);
        m_FeelAutoTeamBtn.SetActive(true);
        UIEventListener.Get(m_FeelAutoTeamBtn).onClick = FeelAutoTeam;

        m_NeedHeroId = NeedHeroId;
        m_FeelMap = aMap;

        // Matches on the hero's template id and takes the first owned copy. When the player owns
        // none, the method returns before any team list or grid is built.
        DB_HERO_DATA mHeroData  = GData.PlayerParams.m_Heros.Values.FirstOrDefault(r => r.HeroData.id == m_NeedHeroId);

        if (mHeroData == null) return;

        TeamList.FeelCreate(new List<long>() { mHeroData.lUniqueID });
        Order();
    }

    void FeelAutoTeam(GameObject obj)
    {
        List<long> TeamData = new List<long>();
        DB_HERO_DATA mNeedHero = GData.PlayerParams.m_Heros.Values.FirstOrDefault(r => r.HeroData.id == m_NeedHeroId);

        if (mNeedHero == null) return;

        TeamData.Add(mNeedHero.lUniqueID);

        // i counts heroes added and j walks the grid; a skip lowers i so only added heroes count.
        // Up to four heroes join the required one, five in all. With grid [required, B, empty, C,
        // D, E], the result is required, B, C, D, E.
        for (int i = 0, j = 0; i < 4; i++, j++)
        {
            if (m_HeroObjList.Count < j + 1) break;

            if (m_HeroObjList[j].m_DBHeroData == null || m_HeroObjList[j].m_DBHeroData.lUniqueID == 0 || TeamData.Exists(r => r == m_HeroObjList[j].m_DBHeroData.lUniqueID))
            {
                i--;
            }
            else
                TeamData.Add(m_HeroObjList[j].m_DBHeroData.lUniqueID);
        }

        TeamList.FeelCreate(TeamData);
        TeamList.g_Instance.transform.localPosition = new Vector3(0, 0, -1);

        Order();
    }

    public void AutoTeam(GameObject obj)
    {
        // Sets m_TeamType to 0 so AutoInTeamHero will accept the server's reply.
        m_TeamType = (byte)OpenType.Normal;

        C2M_AtouTeamHero pCmd = new C2M_AtouTeamHero();
        pCmd.Teamtype = 0;
        pCmd.TeamIndex = TeamList.g_Instance.m_TeamIndex;
        pCmd.m_OrderType = PlayerPrefs.GetInt("HeroOrder");
        // A stored value of 1 means descending, and any other value means ascending.
        pCmd.isDescending = PlayerPrefs.GetInt("HeroOrderDescending") == 1 ? true : false;

        MainScreenControll.g_Instance.PostPacket(pCmd);
    }

    public void AutoInTeamHero(DB_HERO_DATA[] data)
    {
        if (m_TeamType != 0) return;

        int coun = 0;
        // Keeps only heroes whose party entry for the current team index is nonzero, in the order
        // the server gave them.
        DB_HERO_DATA[] herosdata = data.Where(x => x.acParty[TeamList.g_Instance.m_TeamIndex] != 0).ToArray();

        foreach (TeamHero teamhero in TeamList.g_Instance.m_TeamObj)
        {
            teamhero.CloseTeamHero();
        }

        // Returns the items marked as in the team to normal colours and restores their sort label
        // before the list is cleared.
        foreach (TeamHeroObj HeroObj in m_SelHeroObjList)
        {
            HeroObj.m_HeroIcon.color = Color.white;
            HeroObj.m_LevelNum.color = Color.white;
            HeroObj.OrderLabel((OrderObject.HeroOrderType)PlayerPrefs.GetInt("HeroOrder"));
        }
        
        m_SelHeroObjList.Clear();

        // Fills slots in order until the server heroes run out. With 3 heroes and 5 slots, the
        // first 3 slots get heroes and the rest stay closed.
        foreach (TeamHero teamhero in TeamList.g_Instance.m_TeamObj)
        {
            if (herosdata.ElementAtOrDefault(coun) == null)
                break;
            m_SelsctObj = m_HeroObjList.FirstOrDefault(x => x.m_DBHeroData.lUniqueID == herosdata[coun].lUniqueID);
            teamhero.ClickAddTeam(false);
            coun++;
        }

        TeamList.g_Instance.CheckComboDesAndTotalForce();
    }

    public override void Open()
    {
        if (g_Instance == null)
        {
            Create(OpenType.Normal);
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
            Create(OpenType.Normal);
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
            g_Instance.gameObject.SetActive(true);
        }

        MainScreenControll.g_Lock = false;
        TeamList.g_Instance.UpdateTeam();
    }

    public void Order()
    {
        // The old items are destroyed at the end of the frame, while both lists are cleared at
        // once.
        foreach (TeamHeroObj HeroObj in m_HeroGrid.GetComponentsInChildren<TeamHeroObj>())
        {
            Destroy(HeroObj.gameObject);
        }

        m_HeroObjList.Clear();
        m_SelHeroObjList.Clear();

        List<DB_HERO_DATA> allHero = m_OrderObject.GetHeroOrderList(GData.PlayerParams.m_Heros.Values.ToList());
        Object m_heroobj = Resources.Load("THSGUIEx/TeamWnd/TeamHeroObj");

        for (int i = 0; i < allHero.Count; i++)
        {
            // The lists were cleared above, so this only skips a hero whose unique id has already
            // appeared in allHero.
            TeamHeroObj m_HeroObj = m_HeroObjList.FirstOrDefault(x => x.m_DBHeroData.lUniqueID == allHero[i].lUniqueID);

            if (m_HeroObj == null)
            {
                _HERODATA_ data = _HERODATA_.GetData(allHero.ElementAtOrDefault<DB_HERO_DATA>(i).heroID);

                TeamHeroObj obj = ((GameObject)Instantiate(m_heroobj)).GetComponent<TeamHeroObj>();
                // A zero-padded index prefix ("007" for i = 7) keeps the sort position visible in
                // each item name.
                obj.name = data != null ? i.ToString("000") + data.pName : i.ToString("000");

                obj.transform.parent = m_HeroGrid.transform;
                Vector3 pos = obj.transform.localPosition;
                obj.transform.localPosition = new Vector3(pos.x, pos.y, -10);
                obj.SetData(allHero.ElementAtOrDefault<DB_HERO_DATA>(i));
                obj.GetComponent<BoxCollider>().size = new Vector3(m_HeroGrid.cellWidth, m_HeroGrid.cellHeight, 1);
                obj.OrderLabel((OrderObject.HeroOrderType)m_OrderObject.m_Index);
                m_HeroObjList.Add(obj);

                foreach (TeamHero tobj in TeamList.g_Instance.m_TeamObj)
                {
                    // Compares heroID, not unique id, so every owned copy of a hero kind already
                    // in a slot is greyed out and added to m_SelHeroObjList.
                    if (tobj.m_DBHero != null && tobj.m_DBHero.heroID == allHero[i].heroID)
                    {
                        obj.m_HeroIcon.color = Color.gray;
                        obj.m_LevelNum.color = Color.red;
                        obj.m_LevelNum.text = _STRINGDATA_.GetString(3004u);
                        m_SelHeroObjList.Add(obj);
                    }
                }
            }
        }

        m_ScrollBar.value = 0;

        m_HeroGrid.repositionNow = true;
        // Runs after the team marking, so a gym hero's label text 3017 replaces text 3004.
        CheckGYMTeamHeroObj();
    }

    void CheckGYMTeamHeroObj()
    {
        //檢查是否在道館內
        foreach (TeamHeroObj HeroObj in m_HeroObjList)
        {
            if (new WholeHero(HeroObj.m_DBHeroData).IsGYM())
            {
                HeroObj.m_LevelNum.text = _STRINGDATA_.GetString(3017u);
                HeroObj.m_LevelNum.transform.localPosition += new Vector3(0, 0, -20);
                HeroObj.m_LevelNum.color = Color.red;
                HeroObj.m_HeroIcon.color = Color.gray;
                // Turning off both the dispatcher and the listener stops the item from taking
                // clicks.
                HeroObj.GetComponent<UIEventDispatcher>().enabled = false;
                HeroObj.GetComponent<UIEventListener>().enabled = false;
            }
        }
    }

    public void OnBackBtn(GameObject obj)
    {
        // A set m_BackAction replaces the default of sending the team data and going back. The
        // window is destroyed either way.
        if (m_BackAction != null)
        {
            m_BackAction();
        }
        else
        {
            TeamList.g_Instance.SendTeamHeroData();
            Back();
        }

        Destroy(gameObject);
    }

    public void TutorialClickTeamHeroObj()
    {
        // Uses the fourth item in the current grid order and needs at least four heroes listed.
        m_HeroObjList[3].TutorialClickAddTeamHero();
    }
}
