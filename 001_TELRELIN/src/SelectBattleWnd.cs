/*
 * A singleton window whose three buttons each open another window under the main panel and then
 * close this one. It also holds senders that post join-battle or create-battle packets through
 * MainScreenControll.g_Instance.
 */
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using UnityEngine;

public class SelectBattleWnd : MonoBehaviour
{
	/// <summary>
	/// CreateSelectBattleWnd sets this, and the button handlers destroy it through this reference.
	/// </summary>
	public static SelectBattleWnd g_Instance;

	public UILabel m_MyRoomNameLabel;

	public UILabel m_nameLabel;

	public GameObject m_TestHeroBtn;

	public GameObject m_TestEquipBtn;

	public GameObject m_TestTownBtn;

	/// <summary>
	/// Holds the window opened by a button. While it exists, another click opens nothing new but
	/// still closes this window.
	/// </summary>
	private GameObject m_TestWnd;

	private UISprite m_TestSprite;

	private void Start()
	{
		// Handlers are bound in Start, so the buttons respond only after the first frame of this
		// window.
		UIEventListener.Get(m_TestHeroBtn).onClick = ClickTestHeroBtn;
		UIEventListener.Get(m_TestEquipBtn).onClick = ClickTestEquipBtn;
		UIEventListener.Get(m_TestTownBtn).onClick = ClickTestTownBtn;
	}

	public void ClickTestHeroBtn(GameObject obj)
	{
		if (m_TestWnd == null)
		{
			m_TestWnd = UnityEngine.Object.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/HeroWnd/SelectHeroWnd")) as GameObject;
			m_TestWnd.transform.parent = GData.m_MainPanel.transform;
			// Keeps the prefab's x and y and sets z to -1000. The equip window uses -500 instead.
			m_TestWnd.transform.localPosition = new Vector3(m_TestWnd.transform.localPosition.x, m_TestWnd.transform.localPosition.y, -1000f);
		}
		// Closes this window right after the open step, whether or not a new window was made.
		UnityEngine.Object.Destroy(g_Instance.gameObject);
	}

	public void ClickTestEquipBtn(GameObject obj)
	{
		if (m_TestWnd == null)
		{
			m_TestWnd = UnityEngine.Object.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/EquipWnd/SelectEquipWnd")) as GameObject;
			m_TestWnd.transform.parent = GData.m_MainPanel.transform;
			m_TestWnd.transform.localPosition = new Vector3(m_TestWnd.transform.localPosition.x, m_TestWnd.transform.localPosition.y, -500f);
		}
		UnityEngine.Object.Destroy(g_Instance.gameObject);
	}

	public void ClickTestTownBtn(GameObject obj)
	{
		if (m_TestWnd == null)
		{
			m_TestWnd = UnityEngine.Object.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/TownWnd/TownWnd")) as GameObject;
			m_TestWnd.transform.parent = GData.m_MainPanel.transform;
			m_TestWnd.transform.localPosition = new Vector3(m_TestWnd.transform.localPosition.x, m_TestWnd.transform.localPosition.y, -1000f);
		}
		UnityEngine.Object.Destroy(g_Instance.gameObject);
	}

	public static void CreateSelectBattleWnd()
	{
		// Unity's overloaded == treats a destroyed window as null, so a later call after a button
		// closed the window builds a new one.
		if (g_Instance != null)
		{
			return;
		}
		g_Instance = GData.dataLoadManager.LoadUI<SelectBattleWnd>("THSGUIEx/BattleWnd/SelectBattleWnd", true);
		g_Instance.transform.parent = GData.m_MainPanel.transform;
		// The room label is a fixed prefix followed by the player's invite id.
		g_Instance.m_MyRoomNameLabel.text = "房號: " + GData.PlayerParams.m_pInviteId;
	}

	private void StartRoomBattle()
	{
		// An empty name label sends no packet. Otherwise the label text becomes the room name to
		// join.
		if (m_nameLabel.text != string.Empty)
		{
			C2M_JoinBattle c2M_JoinBattle = new C2M_JoinBattle();
			c2M_JoinBattle.sRoomName = m_nameLabel.text;
			// lHeroID is filled from Utility.BigTime() and not from a chosen hero.
			c2M_JoinBattle.lHeroID = Utility.BigTime();
			MainScreenControll.g_Instance.PostPacket(c2M_JoinBattle);
		}
	}

	private void StartSingelBattle()
	{
		C2M_CreateBattle c2M_CreateBattle = new C2M_CreateBattle();
		// The single and Sop senders differ only in cBattleType, 2 versus 3. Both use map 101 and
		// party 0.
		c2M_CreateBattle.cBattleType = 2;
		c2M_CreateBattle.uMapID = 101u;
		c2M_CreateBattle.cParty = 0;
		MainScreenControll.g_Instance.PostPacket(c2M_CreateBattle);
	}

	private void StartSopBattle()
	{
		C2M_CreateBattle c2M_CreateBattle = new C2M_CreateBattle();
		c2M_CreateBattle.cBattleType = 3;
		c2M_CreateBattle.uMapID = 101u;
		c2M_CreateBattle.cParty = 0;
		MainScreenControll.g_Instance.PostPacket(c2M_CreateBattle);
	}
}
