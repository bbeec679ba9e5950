/*
 * Opens the tower screen. Create loads the window, asks the server for tower data, pushes its back
 * handler onto the main screen's back stack and switches which main-screen button groups are
 * visible. Init then builds the team list, fills the floor and entry-count labels from the
 * player's stored tower data, and wires the enter and edit-team buttons. Entering posts the
 * selected party to the server. Editing opens a team window nested inside this one. Going back
 * runs the caller's action and then destroys the window.
 */
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class TowerWnd : BaseWnd
{
    public static TowerWnd g_Instance;

    public DB_TOWER_DATA m_DBTowerData;
    public UILabel m_BreakthroughFloorLabel;
    public UILabel m_UpstairsFloorLabel;
    public UILabel m_CurrentStairsFloorLabel;
    public UILabel m_DiaryEnterCountLabel;
    public GameObject m_EnterButton;
    public GameObject m_EditTeamButton;

    private Action m_BackAction;

    private void Awake()
    {
    }

    protected override void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void Create(Action backAction)
    {
        g_Instance = GData.dataLoadManager.LoadUI<TowerWnd>("THSGUIEx/TowerWnd/TowerWnd");
        g_Instance.GetTowerData();
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.m_BackAction = backAction;

        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        // Registers the back handler so the main screen's back event reaches this window.
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackButtonClick);

        if (MainScreenControll.g_Instance != null)
        {
            // The top, team and PRICKET groups are shown, and the bottom and shrink groups are
            // hidden.
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.BTN_OBJECT.TOP].SetActive(true);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.BTN_OBJECT.BOT].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.BTN_OBJECT.SHRINK].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.BTN_OBJECT.TEAM].SetActive(true);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.BTN_OBJECT.PRICKET].SetActive(true);
        }
    }

    public void Init()
    {
        TeamList.Create(transform);
        // Reads whatever tower data player params hold at call time, so the labels are only
        // current if Init runs after the server's tower data has arrived.
        m_DBTowerData = GData.PlayerParams.m_DBTowerData;

        m_BreakthroughFloorLabel.text = "目前進度：" + m_DBTowerData.nBreakthroughFloor;
        // The current floor is one above the breakthrough floor and the next is two above. A
        // breakthrough of 5 shows 6 as current and 7 as next.
        m_UpstairsFloorLabel.text = (m_DBTowerData.nBreakthroughFloor + 2).ToString();
        m_CurrentStairsFloorLabel.text = (m_DBTowerData.nBreakthroughFloor + 1).ToString();
        m_DiaryEnterCountLabel.text = "剩餘次數：" + m_DBTowerData.nDiaryEnterCount;

        UIEventListener.Get(m_EnterButton).onClick = (button) =>
        {
            OnEnterButtonClick();
        };
        UIEventListener.Get(m_EditTeamButton).onClick = (button) =>
        {
            EditTeam();
        };
    }

    public void SetData()
    {

        
    }

    private void GetTowerData()
    {
        C2M_GetTowerData packet = new C2M_GetTowerData();
        MainScreenControll.g_Instance.PostPacket(packet);
    }

    public void EditTeam()
    {
        var cTeamWnd = TeamWnd.Create(TeamWnd.OpenType.Normal);

        // The team window goes through the main screen's next-window step. It is then re-parented
        // under this window at z -150 so it stacks in front.
        m_MainScreenControll.m_NextWnd = cTeamWnd;
        m_MainScreenControll.m_NextWnd.transform.parent = MainScreenControll.g_Instance.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();

        cTeamWnd.m_BackAction = OnClickTeamBack;

        cTeamWnd.transform.SetParent(transform);
        cTeamWnd.transform.localPosition = new Vector3(0, 0, -150);
    }

    private void OnEnterButtonClick()
    {
        EnterStage();
    }

    private void EnterStage()
    {
        C2M_EnterTowerSatge packet = new C2M_EnterTowerSatge();

        // TeamList.g_Instance, created in Init, must exist. Its zero-based team index is sent
        // one-based, so index 0 posts party 1.
        packet.nParty = TeamList.g_Instance.m_TeamIndex + 1;
        MainScreenControll.g_Instance.PostPacket(packet);
    }

    public void OnBackButtonClick(GameObject button)
    {
        // Without a back action, the window stays open and the click does nothing.
        if (m_BackAction != null)
        {
            m_BackAction();
            Destroy(this.gameObject);
        }
    }

    private void OnClickTeamBack()
    {
        // Moves the team list back under the tower window at z -5 once the team window returns.
        TeamList.g_Instance.transform.SetParent(g_Instance.transform);
        TeamList.g_Instance.transform.localPosition = new Vector3(0, 0, -5);
    }

}
