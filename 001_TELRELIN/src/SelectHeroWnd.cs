/*
 * Acts as the single hub for hero management. It opens the hero list, equipment, rank-up, exceed
 * and team windows. On creation it attaches itself to the main screen controller and hides that
 * controller's seventh disabled object. Each time it is opened or resumed it scans all heroes to
 * decide which exclamation marks to show. Each button queues its target window on the controller
 * as the next window, kept inactive. It then starts the switch, either by asking the current
 * window to leave or by stepping the controller directly, and finally hides itself. While it
 * appears, a coroutine grows the inner panel and fades it in.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using FY.Asset;
using FY.Common;
using FY.Common.Hook;
using FY.Common.Manager;
using FY.Event;
using TELRELIN.GameData;
using TELRELIN.Network.Logic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Data;
using FY.Resource;
using FY.Table;

public class SelectHeroWnd : BaseWnd
{
	
	/// <summary>
	/// Shared instance; CreateSelectHeroWnd returns it when it is set, so only one hub is built at
	/// a time.
	/// </summary>
	public static SelectHeroWnd g_Instance;

	//HeroWnd按钮
	[HideInInspector]
	public GameObject m_HeroWndBtn;
	//HeroEquipWnd按钮
	public GameObject m_HeroEquipBtn;
	//HeroRankUpWnd按钮
	public GameObject m_HeroRankUpBtn;
	//HeroExceedWnd按钮
	public GameObject m_HeroExceedBtn;
	//HeroPartyWnd按钮
	public GameObject m_HeroPrtyBtn;
	//关闭按钮
	public GameObject m_Mark;
	public GameObject m_OtherObjs;
	
	/// <summary>
	/// Marks in index order: new hero, equippable item, upgrade, exceed, plus a fifth that is
	/// always hidden.
	/// </summary>
	public UISprite[] m_ExclamationMarkSprites;
	
	//创建SelectHeroWnd
	public static SelectHeroWnd CreateSelectHeroWnd()
	{
	    if (g_Instance != null)
	    {
	        return g_Instance;
	    }
		g_Instance = GData.dataLoadManager.LoadUI<SelectHeroWnd>("THSGUIEx/HeroWnd/SelectHeroWnd", true);
		g_Instance.transform.parent= MainScreenControll.g_Instance.transform;
		// Keeps the loaded x and y but moves the window to z -500 under the main screen
		// controller.
		g_Instance.transform.localPosition=new Vector3(g_Instance.transform.localPosition.x,g_Instance.transform.localPosition.y,-500f);
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
		MainScreenControll.g_Instance.OpenMainScreen();
		MainScreenControll.g_Instance.m_DisAbleObj[6].SetActive(false);
		return g_Instance;
	}
	
    protected override void Start()
    {
		
        base.Start();
		UIEventListener.Get(m_HeroWndBtn).onClick=onClickHeroWndBtn;
		UIEventListener.Get(m_HeroEquipBtn).onClick=OnClickHeroEquipButton;
		UIEventListener.Get(m_HeroRankUpBtn).onClick=onClickHeroRankUpBtn;
		UIEventListener.Get(m_HeroExceedBtn).onClick=onClickHeroExceedBtn;
		UIEventListener.Get(m_HeroPrtyBtn).onClick=onClickHeroPrtyBtn;
        // m_Mark is the close control; onClose reopens the main screen and destroys this window.
        // After that, g_Instance compares equal to null through Unity's destroyed-object check, so
        // the next Open builds a fresh one.
        UIEventListener.Get(m_Mark).onClick = onClose;
		StartCoroutine (ShowDialogEffect());
    }

    public void onClose(GameObject obj)
    {
		MainScreenControll.g_Instance.OpenMainScreen();
        Destroy(this.gameObject);
    }

    //继承自BaseWnd
    //打开
    public override void Open()
    {
        // Works through g_Instance rather than this. It either builds the window or reactivates a
        // hidden one, repeating the main-screen setup CreateSelectHeroWnd does, then refreshes the
        // marks.
        if (g_Instance == null)
        {
           //新建并且打开
            CreateSelectHeroWnd();
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
           //打开
			MainScreenControll.g_Instance.OpenMainScreen();
			MainScreenControll.g_Instance.m_DisAbleObj[6].SetActive(false);
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
        CheckNewHeroData();

    }
    //继续
    public override void Resume()
    {
        if (g_Instance == null)
        {
            //新建并且打开
            CreateSelectHeroWnd();
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
            //打开
            MainScreenControll.g_Instance.OpenMainScreen();
            MainScreenControll.g_Instance.m_DisAbleObj[6].SetActive(false);
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
        CheckNewHeroData();
    }

    private void CheckNewHeroData()
    {
        bool isNewHero = false;
        bool isCanEquip = false;
        bool isUpgrade = false;
        bool isExceed = false;
        // Fetched once before the loop; only these not-yet-equipped items are tested against each
        // hero.
        List<DB_EQUIP_DATA> noSetEquipList = PlayerParams.Instance.GetNoSetEquipS();
        foreach(DB_HERO_DATA dbHero in PlayerParams.Instance.m_Heros.Values)
        {
            // Each flag latches: once true it is not checked again for later heroes, so the
            // costlier PlayerParams queries are skipped.
            if (!isNewHero && PlayerParams.Instance.IsNewHero(dbHero))
            {
                isNewHero = true;
            }

            if (!isExceed && PlayerParams.Instance.IsHeroCanExceed(dbHero))
            {
                isExceed = true;
            }

            if (!isUpgrade && PlayerParams.Instance.IsHeroCanUpgrade(dbHero))
            {
                isUpgrade = true;
            }

            if (!isCanEquip)
            {
                foreach (DB_EQUIP_DATA dbEquip in noSetEquipList)
                {
                    if (PlayerParams.Instance.IsCanEquip(dbHero, dbEquip) &&
                        PlayerParams.Instance.IsNewHeroEquip(dbHero, dbEquip))
                    {
                        isCanEquip = true;
                        break;
                    }
                }
            }

            // Stops early once all four flags are found; with no heroes every flag stays false and
            // all marks are hidden.
            if (isNewHero && isExceed && isUpgrade && isCanEquip)
            {
                break;
            }
        }
        m_ExclamationMarkSprites[0].SetActive(isNewHero);
        m_ExclamationMarkSprites[1].SetActive(isCanEquip);
        m_ExclamationMarkSprites[2].SetActive(isUpgrade);
        m_ExclamationMarkSprites[3].SetActive(isExceed);
        m_ExclamationMarkSprites[4].SetActive(false);
    }
	
	
	//为HeroWndBtn添加进入点击事件,HeroWnd
	public void onClickHeroWndBtn(GameObject obj)
	{
		// The new window is parented to the controller and left inactive, and the controller is
		// set to load it as its next step. With a current window, Leave is called on it; otherwise
		// NextStep is called directly. The other four buttons follow the same steps.
		m_MainScreenControll.m_NextWnd = HeroWnd.CreateHeroWnd();
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
		if (m_MainScreenControll.m_NowWnd != null)
		{
			m_MainScreenControll.m_NowWnd.Leave();
		}
		else
		{
			m_MainScreenControll.NextStep();
		}
		
		this.gameObject.SetActive(false);
	}
	
	//为HeroEquipBtn添加进入点击事件,HeroEquipWnd
	public void OnClickHeroEquipButton(GameObject obj)
	{
		m_MainScreenControll.m_NextWnd = HeroEquipWnd.CreateHeroEquipWnd();
		m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
		if (m_MainScreenControll.m_NowWnd != null)
		{
			m_MainScreenControll.m_NowWnd.Leave();
		}
		else
		{
			m_MainScreenControll.NextStep();
		}
		if (HeroEquipWnd.g_Instance != null)
		{
			// Applies the saved hero sort order; PlayerPrefs.GetInt returns 0 when "HeroOrder" was
			// never saved.
			HeroEquipWnd.g_Instance.SelectMainHero((OrderObject.HeroOrderType)PlayerPrefs.GetInt("HeroOrder"));
		}
		this.gameObject.SetActive(false);
	}
	
	//为HeroRankUpBtn添加进入点击事件,HeroRankUpWnd
	public void onClickHeroRankUpBtn(GameObject obj)
	{
		m_MainScreenControll.m_NextWnd = HeroRankUpWnd.CreateHeroRankUpWnd();
		m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
		if (m_MainScreenControll.m_NowWnd != null)
		{
			m_MainScreenControll.m_NowWnd.Leave();
		}
		else
		{
			m_MainScreenControll.NextStep();
		}
		
		if (HeroRankUpWnd.g_Instance != null)
		{
			HeroRankUpWnd.g_Instance.SelectMainHero(null);
		}

		this.gameObject.SetActive(false);
	}
	
	//为HeroExceedBtn添加进入点击事件,HeroExceedWnd
	public void onClickHeroExceedBtn(GameObject obj)
	{
		m_MainScreenControll.m_NextWnd = HeroExceedWnd.CreateHeroExceedWnd();
		m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
		if (m_MainScreenControll.m_NowWnd != null)
		{
			m_MainScreenControll.m_NowWnd.Leave();
		}
		else
		{
			m_MainScreenControll.NextStep();
		}
		
		if (HeroExceedWnd.g_Instance != null)
		{
			HeroExceedWnd.g_Instance.SelectMainHero(null);
		}
		
		this.gameObject.SetActive(false);
	}

	//为HeroPrtyBtn添加进入点击事件,TeamWnd
	public void onClickHeroPrtyBtn(GameObject obj)
	{
        m_MainScreenControll.m_NextWnd = TeamWnd.Create(TeamWnd.OpenType.Normal);
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
        if (m_MainScreenControll.m_NowWnd != null)
        {
            m_MainScreenControll.m_NowWnd.Leave();
        }
        else
        {
            m_MainScreenControll.NextStep();
        }
        this.gameObject.SetActive(false);
	}
	
	/*  
		介绍面板缩放淡入
	 */
	private IEnumerator ShowDialogEffect()
	{
		// Starts at one-tenth scale and fully transparent, then adds 0.1 to scale and alpha each
		// frame until alpha reaches 1. That takes at least ten frames and leaves scale at 1.1 or
		// more, which is why the last line snaps it back to exactly 1.
		m_OtherObjs.transform.localScale = new Vector3 (0.1f, 0.1f, 1f);
		UIPanel txMain = m_OtherObjs.GetComponent<UIPanel> ();
		txMain.alpha = 0f;
		while (txMain.alpha < 1f) 
		{
			m_OtherObjs.transform.localScale += new Vector3 (0.1f, 0.1f, 0f);
			txMain.alpha += 0.1f;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();
		m_OtherObjs.transform.localScale = new Vector3 (1f, 1f, 1f);
	}
}
