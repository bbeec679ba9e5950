/*
 * Shows a window for choosing the mineral war party and sends the chosen heroes, each with its
 * equipment, to the server. Create loads the prefab, registers the back handler with the main
 * screen controller, sets which shared main screen objects are visible, and then calls Init. Init
 * puts a team list under this window and wires the two buttons. EditTeam opens a team editor
 * through the main screen controller, and OnClickTeamBack moves the team list back here when that
 * editor returns. OnOK posts the party and closes; Close resets the shared objects before it
 * destroys the window.
 */
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class EditMineralWarPartyWnd : BaseWnd
{
	/// <summary>
	/// Set by Create to the newest window; OnClickTeamBack reparents the team list under this
	/// instance.
	/// </summary>
	public static EditMineralWarPartyWnd m_Instance;
    public GameObject m_EditTeamButton;
    public GameObject m_OKButton;
	// Use this for initialization
	void Start () 
	{
       
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    public static void Create()
    {
        m_Instance = GData.dataLoadManager.LoadUI<EditMineralWarPartyWnd>("THSGUIEx/MineralWarWnd/EditMineralWarPartyWnd");
        m_Instance.transform.SetParent(GData.m_MainPanel.transform);
        m_Instance.transform.localPosition = new Vector3(0, 0, -150);

        m_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        // OnOK pops this handler again before it closes the window.
        m_Instance.m_MainScreenControll.m_BackEvent.Push(m_Instance.OnBackButtonClick);
        if (MainScreenControll.g_Instance != null)
        { 
           MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.EObj.CARD_BUTTON].SetActive(true);
           MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.EObj.BOTTOM_BUTTON].SetActive(false);
           MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.EObj.BACK_BUTTON].SetActive(false);
           MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.EObj.MAIN_ICON].SetActive(true);
           MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.EObj.SYSTEM_STATE_BOARD].SetActive(true);
        }

        m_Instance.Init();
    }

    public void Init()
    {
        TeamList.Create(transform);
        UIEventListener.Get(m_EditTeamButton).onClick = (GameObject button) => { EditTeam(); };
        UIEventListener.Get(m_OKButton).onClick = (GameObject button) => { OnOK(); }; ;
    }

    public void EditTeam()
    {
        // The editor is first handed to the main screen controller as the next window and parented
        // under it for NextStep. Only then does it get the back callback and move under this
        // window, at the same z offset this window uses.
        TeamWnd editTeamWnd = TeamWnd.Create(TeamWnd.OpenType.Normal);
        m_MainScreenControll.m_NextWnd = editTeamWnd;
        m_MainScreenControll.m_NextWnd.transform.parent = MainScreenControll.g_Instance.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
        editTeamWnd.m_BackAction = this.OnClickTeamBack;
        editTeamWnd.transform.SetParent(transform);
        editTeamWnd.transform.localPosition = new Vector3(0, 0, -150);
    }

    public void OnOK()
    {
        C2M_UpdateMineralWarParty pPacket = new C2M_UpdateMineralWarParty();
        List<DB_EQUIP_DATA> pListEquip = new List<DB_EQUIP_DATA>();
        // Equipment is gathered in hero order, so index i of the equip array belongs to hero i of
        // the hero array.
        pPacket.mineralWarPartyHeros = TeamList.g_Instance.m_TeamHeroData.ToArray();

        foreach (DB_HERO_DATA pHero in pPacket.mineralWarPartyHeros)
        {
            pListEquip.Add(GData.PlayerParams.GetHeroSetEquip(pHero));
        }

        pPacket.mineralWarPartyEquips = pListEquip.ToArray();
        m_MainScreenControll.PostPacket(pPacket);
        m_MainScreenControll.m_BackEvent.Pop();
        this.Close();
    }
    

    public void OnBackButtonClick(GameObject button)
    {
        Close();
    }

    private void Close()
    {
        // Unlike Create, Close hides the card button again, while the main icon and state board
        // stay shown.
        if (m_MainScreenControll != null)
        {
            m_MainScreenControll.m_DisAbleObj[(int)MainScreenControll.EObj.CARD_BUTTON].SetActive(false);
            m_MainScreenControll.m_DisAbleObj[(int)MainScreenControll.EObj.BOTTOM_BUTTON].SetActive(false);
            m_MainScreenControll.m_DisAbleObj[(int)MainScreenControll.EObj.BACK_BUTTON].SetActive(false);
            m_MainScreenControll.m_DisAbleObj[(int)MainScreenControll.EObj.MAIN_ICON].SetActive(true);
            m_MainScreenControll.m_DisAbleObj[(int)MainScreenControll.EObj.SYSTEM_STATE_BOARD].SetActive(true);
        }

        Destroy(gameObject);
    }

    void OnClickTeamBack()
    {
        TeamList.g_Instance.transform.SetParent(m_Instance.transform);
        TeamList.g_Instance.transform.localPosition = new UnityEngine.Vector3(0, 0, -5);
    }
}
