/*
 * Runs the mineral war panel's button flow and turns each choice into a packet sent through
 * MainScreenControll.g_Instance.PostPacket. Start wires the main mineral button, which requests
 * war data, and the three close buttons that hide the pickers. OnCmc sends the player's own city
 * (1 to 3) and remembers it in m_c. OnCC then offers only the other cities as opponents and passes
 * the chosen one to OnCA, which shows the area picker and sends the start packet with area 1 to 4.
 * OnCmc and OnCC only wire handlers, so each must run before its buttons are clicked.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
public class MineralWindow : MonoBehaviour {
    //礦戰按鈕
    public GameObject m_MineralButton;
    public GameObject m_MineralWarWnd;
    //公會頁按鈕
    public GameObject Pbutton;
    //工會成員資料按鈕
    public GameObject Rbutton;
    //探聽隔壁公會戰混
    public GameObject Ebutton;
    //開始掠奪按鈕
    public GameObject m_MiningButton;
    //掠奪按鈕
    public  GameObject m_PlunderButton;


    //exchange actve 
    ////挑選礦區的城鎮
    public byte m_c;
    public GameObject m_CMC;
    public GameObject m_MC1;
    public GameObject m_MC2;
    public GameObject m_MC3;
    public GameObject m_CMCB;


    //choose opponet city
    public GameObject m_CC;
    public GameObject m_C1;
    public GameObject m_C2;
    public GameObject m_C3;
    public GameObject m_CCB;


    //choose Area 
    public GameObject m_CA;
    public GameObject m_A1;
    public GameObject m_A2;
    public GameObject m_A3;
    public GameObject m_A4;
    public GameObject m_CAB;


    
	// Use this for initialization
	void Start () {
        // These handlers are wired once. The city and area choice buttons are rewired on every
        // OnCmc, OnCC and OnCA call instead, and each assignment replaces that button's previous
        // handler.
        UIEventListener.Get(m_MineralButton).onClick = (GameObject button) =>
            {
                OnMineralButtonClick();
            };
        UIEventListener.Get(m_CMCB).onClick = (GameObject button) =>
            {
                m_CMC.SetActive(false);
            };
        UIEventListener.Get(m_CCB).onClick = (GameObject button) =>
        {
            m_CC.SetActive(false);
        };
        UIEventListener.Get(m_CAB).onClick = (GameObject button) =>
        {
            m_CA.SetActive(false);
        };
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnMineralButtonClick()
    {
        // The request is posted with no fields set.
        C2M_GetMineralWarData a = new C2M_GetMineralWarData();
        MainScreenControll.g_Instance.PostPacket(a);
    }
    public void OnCmc()
    {
        // Each handler stores its city number in m_c before sending, so a later OnCC knows which
        // city to leave out. For example, clicking m_MC2 sets m_c to 2, hides the picker and posts
        // bChooseCityType 2.
        UIEventListener.Get(m_MC1).onClick = (x) =>
        {
            m_c = 1;
            m_CMC.SetActive(false);
            C2M_AddNewMineralWarData s = new C2M_AddNewMineralWarData();
            s.bChooseCityType = m_c;
            MainScreenControll.g_Instance.PostPacket(s);
        };
        UIEventListener.Get(m_MC2).onClick = (x) =>
        {
            m_c = 2;
            m_CMC.SetActive(false);
            C2M_AddNewMineralWarData s = new C2M_AddNewMineralWarData();
            s.bChooseCityType = m_c;
            MainScreenControll.g_Instance.PostPacket(s);
        };
        UIEventListener.Get(m_MC3).onClick = (x) =>
        {
            m_c = 3;
            m_CMC.SetActive(false);
            C2M_AddNewMineralWarData s = new C2M_AddNewMineralWarData();
            s.bChooseCityType = m_c;
            MainScreenControll.g_Instance.PostPacket(s);
        };
    }
    public void OnCC()
    {
        // All three lambdas capture c1, and each sets it just before calling OnCA. The value
        // passed on therefore always matches the clicked button.
        byte c1 = 0;
        // The own city is left out by not wiring its button. With m_c = 1, only m_C2 and m_C3 get
        // new handlers. A skipped button keeps any handler from an earlier call, and while m_c is
        // still 0 all three are wired.
        if(m_c != 1)
        UIEventListener.Get(m_C1).onClick = (x) =>
        {
            c1 = 1;
            OnCA(c1);
        };
        if(m_c != 2)
        UIEventListener.Get(m_C2).onClick = (x) =>
        {
            c1 = 2;
            OnCA(c1);
        };
        if(m_c != 3)
        UIEventListener.Get(m_C3).onClick = (x) =>
        {
            c1 = 3;
            OnCA(c1);
        };
    }

    /// <summary>
    /// This swaps the city picker for the area picker. c is the chosen opponent city. Each area
    /// button sends it with that button's area number, then hides the picker; for example, c = 3
    /// and m_A2 send bOpponentCityType 3 and bMiningAreaType 2.
    /// </summary>
    public void OnCA(byte c)
    {
        m_CC.SetActive(false);
        m_CA.SetActive(true);
        UIEventListener.Get(m_A1).onClick = (x) =>
        {
            C2M_StartMineralWar a = new C2M_StartMineralWar();
            a.bMiningAreaType = 1;
            a.bOpponentCityType = c;
            MainScreenControll.g_Instance.PostPacket(a);
            m_CA.SetActive(false);
        };
        UIEventListener.Get(m_A2).onClick = (x) =>
        {
            C2M_StartMineralWar a = new C2M_StartMineralWar();
            a.bMiningAreaType = 2;
            a.bOpponentCityType = c;
            MainScreenControll.g_Instance.PostPacket(a);
            m_CA.SetActive(false);
        };
        UIEventListener.Get(m_A3).onClick = (x) =>
        {
            C2M_StartMineralWar a = new C2M_StartMineralWar();
            a.bMiningAreaType = 3;
            a.bOpponentCityType = c;
            MainScreenControll.g_Instance.PostPacket(a);
            m_CA.SetActive(false);
        };
        UIEventListener.Get(m_A4).onClick = (x) =>
        {
            C2M_StartMineralWar a = new C2M_StartMineralWar();
            a.bMiningAreaType = 4;
            a.bOpponentCityType = c;
            MainScreenControll.g_Instance.PostPacket(a);
            m_CA.SetActive(false);
        };
    }
}
