/*
 * Shows the battle-defeat window and routes the player to another screen from it. A static factory
 * loads one window under the main panel, then SetReport fills up to five hero slots from the
 * battle's hero UIDs and wires six link buttons. Each link handler destroys the shared instance if
 * it is set, then opens a screen chosen by the map type the battle was fought on, and plays the
 * same click sound. The sixth link, shown only on tutorial maps, posts a PVP fight request instead
 * of opening a screen.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.GameData;
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class BattleReportLose : MonoBehaviour
{
	/// <summary>
	/// Set by CreateBatteReportLose, which refuses to build a second window while this is non-null.
	/// </summary>
	public static BattleReportLose g_Instance;
	public UISprite m_LosePic;
	public UISprite m_BG;
	public GameObject m_Obj1;
	public GameObject m_Link1;
	public GameObject m_Link2;
	public GameObject m_Link3;
	public GameObject m_Link4;
	public GameObject m_Link5;
	public GameObject m_Link6;
	public GameObject m_DownPart;
	/// <summary>
	/// Slots are filled in order, and any slot beyond the number of known heroes is hidden.
	/// </summary>
	public HeroInfoExp[] m_HeroS = new HeroInfoExp[5];
	
	/// <summary>
	/// Stored by SetReport and read by the link handlers to pick a destination.
	/// </summary>
	[HideInInspector]
	_MAPAREADATA_.Type m_MapType;

	public void SetReport(M2C_BattleEnd protocol, _MAPAREADATA_.Type bMapType)
	{
		List<DB_HERO_DATA> dbhero = new List<DB_HERO_DATA> ();
		// UIDs missing from m_Heros are skipped, so later heroes shift down. For example, three
		// UIDs with an unknown second one fill slots 0 and 1 and hide slots 2 to 4.
		foreach(long heroUID in protocol.BattleHeroUIDS)
		{
			DB_HERO_DATA dbdata = null;
			if(GData.PlayerParams.m_Heros.TryGetValue(heroUID, out dbdata))
			{
				dbhero.Add(dbdata);
			}
		}
		for(int i = 0; i < m_HeroS.Length; i++)
		{
			if(dbhero.Count > i)
			{
				m_HeroS[i].gameObject.SetActive(true);
				m_HeroS[i].SetData(dbhero[i]);
			}
			else
			{
				m_HeroS[i].gameObject.SetActive(false);
			}
		}

		m_MapType = bMapType;
		// Tutorial maps show the sixth link, move the lower part and relabel the first link.
		if(m_MapType == _MAPAREADATA_.Type.tutorial)
		{
			m_Link6.SetActive(true);
			m_DownPart.transform.localPosition = new Vector3(-450f, -176f, -10f);
			m_Link1.GetComponentInChildren<UILabel>().uStringID = 3004;
		}

		GData.CreateEffectObject("Data/par/Sys_effect/sys_lose2", transform, 30, new Vector3(0,0,-5));

		// Assigning rather than adding replaces any handler left from an earlier call.
		UIEventListener.Get(m_Link1).onClick = (GameObject go)=>{LinkOne();};
		UIEventListener.Get(m_Link2).onClick = (GameObject go)=>{LinkTwo();};
		UIEventListener.Get(m_Link3).onClick = (GameObject go)=>{LinkThree();};
		UIEventListener.Get(m_Link4).onClick = (GameObject go)=>{LinkFour();};
		UIEventListener.Get(m_Link5).onClick = (GameObject go)=>{LinkFive();};
		UIEventListener.Get (m_Link6).onClick = (GameObject go) => {LinkSix();};
	}


	public void ClickLosePic()
	{
		m_LosePic.gameObject.SetActive(false);
		m_BG.gameObject.SetActive(true);
		m_Obj1.SetActive(true);

		GData.CreateEffectObject("Data/par/Sys_effect/sys_lose2", transform, 30, new Vector3(0,0,-5));
	}
	
	void LinkOne()
	{
		if( g_Instance != null )
		{
			// The window is removed at once, before the next screen is opened below.
			DestroyImmediate( g_Instance.gameObject );
		}
		if(m_MapType == _MAPAREADATA_.Type.normal)
		{
			MainScreenControll.g_Instance.OpenMainStageWindow(null);
		}
		else if(m_MapType == _MAPAREADATA_.Type.Daily)
		{
			MainScreenControll.g_Instance.ActivityOnClick(null);
		}
		else if(m_MapType == _MAPAREADATA_.Type.Hotel)
		{
			// A hostel window is created only if none is open.
			if(Hostel.g_Instance == null)
			{
				// The hero comes from a saved PlayerPrefs value, which reads as 0 if the key is
				// missing. If no hero matches, null is passed on.
				int heroID = PlayerPrefs.GetInt("HostelHeroXID");
				DB_HERO_DATA dbdata = GData.PlayerParams.m_Heros.Values.FirstOrDefault (r => (long)r.heroID == heroID);

				Hostel window = Hostel.Create(BackAction, dbdata);
			}
		}
		else if(m_MapType == _MAPAREADATA_.Type.COOP)
		{
			MainScreenControll.g_Instance.CO_opOnClick(null);
		}
		else if(m_MapType == _MAPAREADATA_.Type.MULTI)
		{
			MainScreenControll.g_Instance.MultiOnClick(null);
		}
		else if(m_MapType == _MAPAREADATA_.Type.tutorial)
		{
			// On tutorial maps this opens the PVP window on its team view, and its back action
			// returns to town.
			if(PVPWnd.g_Instance == null)
			{
				System.Action action = ()=> { MainScreenControll.g_Instance.TownOnClick(null); };
				PVPWnd window = PVPWnd.Create(GData.PlayerParams.m_GetPVPRank);
                window.m_BackAction = action;
				window.OnClickTeam(null);		
			}
		}

		GData.PlayAudioClip ("012b", null);
	}

	/// <summary>
	/// Used as the hostel's back callback. It restores main-screen objects and creates the town
	/// window if none exists.
	/// </summary>
	void BackAction()
	{
        if (MainScreenControll.g_Instance != null)
        {
            MainScreenControll.g_Instance.m_DisAbleObj[4].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[1].SetActive(true);
            MainScreenControll.g_Instance.m_DisAbleObj[2].SetActive(true);
            MainScreenControll.g_Instance.m_DisAbleObj[7].SetActive(true);
            MainScreenControll.g_Instance.m_DisAbleObj[8].SetActive(false);	
        }
        if (TownWnd.g_Instance == null)
        {
            // The coroutine runs on the game main object because this window has already been
            // destroyed by LinkOne.
            GData.gameMainObject.StartCoroutine(TownWnd.CreateTownWnd(delegate(TownWnd wnd)
            {
                TownWnd.g_Instance = wnd;
            }));
        }
	}
	
	void LinkTwo()
	{
		if( g_Instance != null )
		{
			DestroyImmediate( g_Instance.gameObject );
		}

		MainScreenControll.g_Instance.ShopOnClick (null);

		GData.PlayAudioClip ("012b", null);
	}
	
	void LinkThree()
	{
		if( g_Instance != null )
		{
			DestroyImmediate( g_Instance.gameObject );
		}

		if(m_MapType == _MAPAREADATA_.Type.tutorial)
		{
			// This expects the town window to exist on tutorial maps.
			TownWnd.g_Instance.TutorialOpenGYM();
		}

		MainScreenControll.g_Instance.OpenHeroRankUpWnd ();


		GData.PlayAudioClip ("012b", null);
	}
	
	void LinkFour()
	{
		if( g_Instance != null )
		{
			DestroyImmediate( g_Instance.gameObject );
		}

		MainScreenControll.g_Instance.OpenEquipRankUpWnd ();

		GData.PlayAudioClip ("012b", null);
	}
	
	void LinkFive()
	{
		if( g_Instance != null )
		{
			DestroyImmediate( g_Instance.gameObject );
		}

		MainScreenControll.g_Instance.OpenMainScreen ();
		
		GData.PlayAudioClip ("012b", null);
	}

	void LinkSix()
	{
		if( g_Instance != null )
		{
			DestroyImmediate( g_Instance.gameObject );
		}

		C2M_StartPVPFight protocol = new C2M_StartPVPFight();
		// The fight uses the hero UIDs saved in the player's PVP rank data.
		protocol.lHeroUIDs = GData.PlayerParams.m_GetPVPRank.PlayerPVP.lHeroUIDs;
		MainScreenControll.g_Instance.PostPacket( protocol );

		GData.PlayAudioClip ("012b", null);
	}
	
	public static void CreateBatteReportLose(M2C_BattleEnd protocol, _MAPAREADATA_.Type bMapType)
	{
		// A second call while the window is open is ignored, and its battle result is dropped.
		if( g_Instance != null )
		{
			return;
		}
		
		g_Instance = GData.dataLoadManager.LoadUI<BattleReportLose>("THSGUIEx/BattleWnd/BattleReportLose" , true);
		g_Instance.transform.parent = GData.m_MainPanel.transform;
		
		g_Instance.SetReport(protocol,bMapType);
	}
}
