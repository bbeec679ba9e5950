/*
 * Drives the town screen: each building's sprite, name card, construction timer and speed-up
 * button are built from the player's building records (GData.PlayerParams.m_BuildDataS) and the
 * building templates looked up by building id. A tap on a building goes through SendBuildData. In
 * normal mode it opens that building's own window and destroys the town, which BackAction
 * recreates later. In building mode it shows a cost and time prompt whose confirmation posts a
 * build or upgrade packet. UpdateBuildUI writes m_DBBuildDatas and m_WorkBaseType, which the
 * CountDownTime and ShowSmoke coroutines read. The one live instance is reached through the static
 * g_Instance.
 */
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using System.Linq;
using TELRELIN.GameData;
using UnityEngine;

/// <summary>
/// Most per-building arrays below are indexed directly by building id, so every uBuildID in the
/// player's records must fall inside their bounds.
/// </summary>
public class TownWnd : BaseWnd {
    /// <summary>The heroes that patrol the town (TownPatrol): the player's heroes by unique id.</summary>
    public Dictionary<long, DB_HERO_DATA> m_dictHeroIndex { get { return GData.PlayerParams.m_Heros; } }
    /// <summary>
    /// Text output used by List, which writes the end time of an explore entry here.
    /// </summary>
    public UILabel m_Result;
    public UILabel m_Money;
    /// <summary>
    /// Clickable building objects indexed by building id; Start wires ids 1 to 8 (7 and 8 only when
    /// their feature flag is on), and ShowSmoke parents its smoke effects under index 4.
    /// </summary>
    public GameObject[] m_BuildButtonObjects;
	public UISprite[] m_BuildSprites;
	public UILabel[] m_BuildNameLabels;
    public UILabel[] m_BuildTimeCountLabels;
	public GameObject[] m_BuildWorkingObjects;
	public GameObject[] m_BuildNameCardObjects;
	public GameObject[] m_BuildSpeedUpObjects;
	/// <summary>
	/// "New" markers per building id, turned on by CheckNewBuilding. Index 2 also serves the hostel
	/// notice from CheckHostelMessage.
	/// </summary>
	public GameObject[] m_NewObjects;
    public Transform m_PoolTransform;
    public UILabel m_ItemCount;
	public UILabel m_HeroCount;
    public UILabel m_ItemTotalCount;
    /// <summary>
    /// Smoke anchor points for ShowSmoke: index 0 for level band 1, indices 1 and 2 for band 2, and
    /// indices 3 to 5 for band 3.
    /// </summary>
    public Transform[] m_SmokestackTransforms;
    /// <summary>
    /// Level band (0 to 3) of building 4, set by UpdateBuildUI and polled each frame by ShowSmoke;
    /// 0 means no smoke yet.
    /// </summary>
    private int m_WorkBaseType = 0;
    public GameObject m_Fly;
    public GameObject m_FlyObj;
    public UISprite m_PoolSprite;
    public GameObject m_Close;
    public UISprite m_BG;
    /// <summary>
    /// True while building mode is on. It chooses between opening and building in SendBuildData,
    /// gates AskBuildSpeedUp, and keeps CountDownTime idle while false.
    /// </summary>
    public bool m_BuildSwitch = false;
    /// <summary>
    /// Latest record per building id, filled by UpdateBuildUI. CountDownTime reads each remaining
    /// time from here, so a slot stays null until UpdateBuildUI has seen that building. Nine slots
    /// mean ids 0 to 8.
    /// </summary>
    private DB_BUILD_DATA[] m_DBBuildDatas = new DB_BUILD_DATA[9];
    /// <summary>
    /// Record chosen by AskBuildSpeedUp and kept until the user confirms. The confirm callback has
    /// no parameters, so this field is how it learns which building to speed up.
    /// </summary>
    private DB_BUILD_DATA m_SendBuildData = null;
    public GameObject m_Tower;
    public GameObject m_Association;
    public GameObject m_AssociationButton;
	public GameObject m_PVPWndButton;
    [HideInInspector]
    public TownPatrol m_TownPatrol;
    [HideInInspector]
    public bool m_IsLoadedComplete = false;
    /// <summary>
    /// Cost prompt opened by TutorialOpenFakeBuildingGYM, kept so the tutorial can reach its
    /// buttons.
    /// </summary>
    public AlertForBuild m_TutorialAlertForBuild = null;
    public CommonAskWnd m_TutorialCommonAskWnd = null;

    /// <summary>
    /// The single town window. It is set when CreateTownWnd finishes loading, and after Destroy it
    /// compares equal to null under Unity's equality for destroyed objects.
    /// </summary>
    public static TownWnd g_Instance;

    /// <summary>
    /// Unity runs this coroutine once after the window is instantiated. It wires the clicks, starts
    /// the timers and effects, and finally closes the loading board opened by CreateTownWnd.
    /// </summary>
    IEnumerator Start()
    {
        m_IsLoadedComplete = false;

        // Each lambda passes a fixed building id, so button index and building id must stay in
        // step.
        UIEventListener.Get(m_BuildButtonObjects[1]).onClick = delegate(GameObject button)
        {
	        SendBuildData(1);
        };
        UIEventListener.Get(m_BuildButtonObjects[2]).onClick = delegate(GameObject button)
        {
        	SendBuildData(2);
        };
        UIEventListener.Get(m_BuildButtonObjects[3]).onClick = delegate(GameObject button)
        {
            SendBuildData(3);
        };
        UIEventListener.Get(m_BuildButtonObjects[4]).onClick = delegate(GameObject button)
        {
            SendBuildData(4);
        };
        UIEventListener.Get(m_BuildButtonObjects[5]).onClick = delegate(GameObject button)
        {
            SendBuildData(5);
        };
        UIEventListener.Get(m_BuildButtonObjects[6]).onClick = delegate(GameObject button)
        {
            SendBuildData(6);
        };

        // Buildings 7 and 8 only receive a click handler when their feature is enabled. Otherwise
        // their buttons stay inert.
        if (GData.IsTower)
        {
            m_Tower.SetActive(true);
            UIEventListener.Get(m_BuildButtonObjects[7]).onClick = delegate(GameObject button)
            {
                SendBuildData(7);
            };
        }

        if (GData.IsAssciation)
        {
            m_Association.SetActive(true);
            UIEventListener.Get(m_BuildButtonObjects[8]).onClick = delegate(GameObject button)
            {
                SendBuildData(8);
            };
        }

		if (GData.g_bPVP)
		{
			m_PVPWndButton.SetActive (true);
			UIEventListener.Get (m_PVPWndButton).onClick = delegate(GameObject button) {
				OpenPVPWnd (null);
			};
		}

		// Speed-up buttons 1 to 8 are wired unconditionally. AskBuildSpeedUp itself rejects ids
		// that have no template or record.
		UIEventListener.Get(m_BuildSpeedUpObjects[1]).onClick = delegate(GameObject go)
		{
			AskBuildSpeedUp(1);
		};

		UIEventListener.Get(m_BuildSpeedUpObjects[2]).onClick = delegate(GameObject go)
		{
			AskBuildSpeedUp(2);
		};

		UIEventListener.Get(m_BuildSpeedUpObjects[3]).onClick = delegate(GameObject go)
		{
			AskBuildSpeedUp(3);
		};

		UIEventListener.Get(m_BuildSpeedUpObjects[4]).onClick = delegate(GameObject go)
		{
			AskBuildSpeedUp(4);
		};

		UIEventListener.Get(m_BuildSpeedUpObjects[5]).onClick = delegate(GameObject go)
		{
			AskBuildSpeedUp(5);
		};

		UIEventListener.Get(m_BuildSpeedUpObjects[6]).onClick = delegate(GameObject go)
		{
			AskBuildSpeedUp(6);
		};

		UIEventListener.Get(m_BuildSpeedUpObjects[7]).onClick = delegate(GameObject go)
		{
			AskBuildSpeedUp(7);
		};

		UIEventListener.Get(m_BuildSpeedUpObjects[8]).onClick = delegate(GameObject go)
		{
			AskBuildSpeedUp(8);
		};


        m_Close.SetActive(false);

        // Must run before anything else writes LastEnterTownTime, because it compares finish times
        // against the previous visit and then overwrites that stamp.
        CheckNewBuilding();

        ShowTownEffects();

		//启动倒计时
		StartCoroutine(CountDownTime());

        m_TownPatrol = gameObject.GetComponent<TownPatrol>();

        // Picks track "02" or "03" from Utility.GetRandomInt(0, 1), and waits for it before
        // polling the load flag.
        if (Utility.GetRandomInt(0, 1) == 0)
        {
            yield return GData.SetBackgroundMusic("02", false);
        }
        else
        {
            yield return GData.SetBackgroundMusic("03", false);
        }

        // The loading board stays up until the patrol has placed its heroes (TownPatrol.SetHeros sets m_IsLoadedComplete). Music loading is
        // awaited first, so the board never closes before it.
        while (m_IsLoadedComplete == false)
        {
            yield return new WaitForEndOfFrame();
        }

        LoadingBoard.m_Instance.Close();
	}

    /// <summary>
    /// Returns the existing window through OnCreated if there is one. Otherwise it shows the
    /// loading board, loads the window prefab asynchronously, parents it under the main panel,
    /// registers its back handler, and fills the money and building displays before handing it
    /// over.
    /// </summary>
    public static IEnumerator CreateTownWnd(Action<TownWnd> OnCreated)
    {
        if (g_Instance != null)
        {
            if (OnCreated != null) OnCreated(g_Instance);
            yield break;
        }
        // Tutorial setup runs before the loading board is created, and only on the path that
        // builds a new window.
        TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TUTOR_FLAG_START_GAME));
        yield return LoadingBoard.CreateLoadingBoard();
        // The load callback is the only place that sets g_Instance, so every later statement
        // depends on the load having succeeded.
        yield return GData.dataLoadManager.LoadUIAsync<TownWnd>("THSGUIEx/TownWnd/TownWnd", delegate(TownWnd wnd) { g_Instance = wnd; });
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        // The back handler goes on the main screen's back-event stack, so the main screen's back
        // action reaches this window.
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.Back);

        // These updates run after the load completes, in the same coroutine as the parenting. The
        // Start coroutine on the new object then continues on its own.
        g_Instance.UpdateResourceUI();
        g_Instance.UpdateBuildUI();

        if (OnCreated != null) OnCreated(g_Instance);
    }

    /// <summary>
    /// If no instance exists, creation starts as a coroutine on this component. If one exists but
    /// is inactive, it is reactivated. Either way the main screen lock is released straight away,
    /// without waiting for loading.
    /// </summary>
    public override void Open()
    {
        if (g_Instance == null)
        {
            StartCoroutine(CreateTownWnd(delegate(TownWnd wnd) { g_Instance = wnd; }));
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
            g_Instance.gameObject.SetActive(true);
        }
		
		MainScreenControll.g_Lock = false;
    }
	
	
	/// <summary>
	/// Same steps as Open, used when the window is resumed instead of opened.
	/// </summary>
	public override void Resume ()
	{
		if (g_Instance == null)
		{
			StartCoroutine(CreateTownWnd(delegate(TownWnd wnd) { g_Instance = wnd; }));
		}
		else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
		{
			g_Instance.gameObject.SetActive(true);
		}
		MainScreenControll.g_Lock = false;
	}

    public void ClickTestBtn(GameObject obj)
   { }
    /// <summary>
    /// Rebuilds each building's visuals from the player's records. The art band comes from cLevel
    /// and whether construction has finished. Finished: levels 1-2 give band 1, 3-4 give 2, and 5
    /// gives 3. Still building: level 1 gives 0, 2-3 give 1, and 4-5 give 2. So a level 3 record
    /// shows band 1 while its timer runs and band 2 once done. Band 0 leaves the sprite untouched.
    /// </summary>
    public void UpdateBuildUI()
    {
        foreach (DB_BUILD_DATA db_build_data in GData.PlayerParams.m_BuildDataS.Values)
        {
            // Records with no template are skipped entirely and keep their previous visuals.
            _BUILD_ build = _GAMEDATA_<uint, _BUILD_>.GetData(db_build_data.uBuildID);
            int nLevel = 0;

            if (build != null)
            {
                m_DBBuildDatas[db_build_data.uBuildID] = db_build_data;

				m_BuildNameLabels[db_build_data.uBuildID].text = build.pName;
                m_BuildNameCardObjects[db_build_data.uBuildID].SetActive(true);
                // lGetTime is a tick count. A value at or before the current server ticks means
                // construction is done.
                if (db_build_data.lGetTime <= GData.ServerTime.Ticks)
                {
                    m_BuildWorkingObjects[db_build_data.uBuildID].SetActive(false);
                    m_BuildSpeedUpObjects[db_build_data.uBuildID].SetActive(false);
					m_BuildTimeCountLabels[db_build_data.uBuildID].gameObject.SetActive(false);

					// Levels outside 1 to 5 leave nLevel at 0, so no sprite change follows.
					if (db_build_data.cLevel == 1 || db_build_data.cLevel == 2)
					{
						nLevel = 1;
					}
					else if (db_build_data.cLevel == 3 || db_build_data.cLevel == 4)
					{
						nLevel = 2;
					}
					else if (db_build_data.cLevel == 5)
					{
						nLevel = 3;
					}
                }
                else
                {
                    // The working marker and speed-up button only show in building mode. In normal
                    // mode the countdown label is hidden too, so running construction is invisible
                    // there.
                    if (m_BuildSwitch)
                    {
                        m_BuildWorkingObjects[db_build_data.uBuildID].SetActive(true);
                        m_BuildSpeedUpObjects[db_build_data.uBuildID].SetActive(true);
                    }
                    else
                    {
                        m_BuildWorkingObjects[db_build_data.uBuildID].SetActive(false);
                        m_BuildSpeedUpObjects[db_build_data.uBuildID].SetActive(false);
                        m_BuildTimeCountLabels[db_build_data.uBuildID].gameObject.SetActive(false);
                    }
                    
                    if (db_build_data.cLevel == 1)
                    {
                        nLevel = 0;
                    }
                    else if (db_build_data.cLevel == 2 || db_build_data.cLevel == 3)
                    {
                        nLevel = 1;
                    }
                    else if (db_build_data.cLevel == 4 || db_build_data.cLevel == 5)
                    {
                        nLevel = 2;
                    }
                }

                // The sprite name is the template's pSprite plus "_" plus the band. For example,
                // band 2 of a building whose pSprite is "Gym" becomes "Gym_2".
                if (nLevel > 0)
                {
                    switch (db_build_data.uBuildID)
                    {
                        case 1:
                        case 3:
                            m_BuildSprites[db_build_data.uBuildID].spriteName = build.pSprite + "_" + nLevel;
                            break;
                        // Building 4 also moves its sprite per band and records the band in
                        // m_WorkBaseType, which ShowSmoke picks up on its next frame.
                        case 4:
                            m_BuildSprites[db_build_data.uBuildID].spriteName = build.pSprite + "_" + nLevel;
                            switch (nLevel)
                            {
                                case 1:
                                    m_BuildSprites[db_build_data.uBuildID].transform.localPosition = new Vector3(-38, -60, 124);
                                    break;
                                case 2:
                                    m_BuildSprites[db_build_data.uBuildID].transform.localPosition = new Vector3(-32, -67, 117);
                                    break;
                                case 3:
                                    m_BuildSprites[db_build_data.uBuildID].transform.localPosition = new Vector3(0, -91, 93);
                                    break;
                            }
                            m_WorkBaseType = nLevel;
                            break;
                        // Building 2 also reveals the pool sprite once it has any art band.
                        case 2:
                            m_BuildSprites[db_build_data.uBuildID].spriteName = build.pSprite + "_" + nLevel;
                            m_PoolSprite.gameObject.SetActive(true);
                            break;
                        // Building 5 uses a separate "_Switch_" sprite in building mode. It also
                        // sets up the flying object: frames named "fly<band>_", a box collider
                        // sized to the sprite so it can be tapped, and a tap route to
                        // SendBuildData(5).
                        case 5:
                            if (m_BuildSwitch)
                            {
                                m_BuildSprites[db_build_data.uBuildID].spriteName = build.pSprite + "_Switch_" + nLevel;
                            }
                            else
                            {
                                m_BuildSprites[db_build_data.uBuildID].spriteName = build.pSprite + "_" + nLevel;
                            }

                            m_Fly.GetComponent<UISprite>().spriteName = "fly" + nLevel + "_1";
                            m_Fly.GetComponent<UISprite>().MakePixelPerfect();
                            m_Fly.GetComponent<UISpriteAnimation>().namePrefix = "fly" + nLevel + "_";
                            m_Fly.AddComponent<BoxCollider>().size = new Vector3(m_Fly.GetComponent<UISprite>().width, m_Fly.GetComponent<UISprite>().height, 0);
                            m_Fly.transform.localPosition = new Vector3(15, 16, -5);
                            m_BuildSprites[db_build_data.uBuildID].SetActive(true);
                            m_Fly.SetActive(true);
                            UIEventListener.Get(m_Fly).onClick = delegate(GameObject button)
                            {
                                SendBuildData(5);
                            };
                            break;
                        case 6:
                            // Building 6 uses the template sprite name with no band suffix, so its
                            // look does not change with level.
                            m_BuildSprites[db_build_data.uBuildID].spriteName = build.pSprite;
                            break;
						case 7:
							break;
                    }

                    m_BuildSprites[db_build_data.uBuildID].MakePixelPerfect();
                }
            }
        }

        // The hostel marker (index 2) is recomputed on every call, separately from the
        // new-building markers.
        if(CheckHostelMessage())
        {
            m_NewObjects[2].SetActive(true);
        }
        else
        {
            m_NewObjects[2].SetActive(false);
        }
    }

    public void UpdateHeroUI()
    {
        m_HeroCount.text = GData.PlayerParams.m_Heros.Count.ToString();
    }

    /// <summary>
    /// m_ItemCount shows the number of item records and m_ItemTotalCount the sum of their Num
    /// values. Two records holding 3 and 5 show "2" and "8".
    /// </summary>
    public void UpdateItemUI()
    {
        m_ItemCount.text = GData.PlayerParams.m_Items.Count.ToString();

        int nItemTotalCount = 0;
        foreach (DB_ITEM_DATA dbItem in GData.PlayerParams.m_Items.Values)
        {
            nItemTotalCount += dbItem.Num;
        }
        m_ItemTotalCount.text = nItemTotalCount.ToString();
    }

    public void UpdateResourceUI()
    {
        m_Money.text = GData.PlayerParams.m_lMoney.ToString();
    }

    /// <summary>
    /// Toggles building mode. Entering it swaps the background, stops the hero patrol and hides the
    /// main screen's build button; leaving it reverses all three. UpdateBuildUI runs last so
    /// sprites and timers match the new mode, and CountDownTime wakes on its next frame.
    /// </summary>
    public void GoBuildingMode()
    {
        m_BuildSwitch = !m_BuildSwitch;

        if (m_BuildSwitch)
        {
            m_BG.spriteName = "TownWndBG_2";
            m_TownPatrol.StopPatrol();
            m_MainScreenControll.m_DisAbleObj[(int)MainScreenControll.DISABLEOBJ.DISABLEOBJ_BTN_BUILD].SetActive(false);
        }
        else
        {
            m_BG.spriteName = "TownWndBG_1";
            m_TownPatrol.StartPatrol();
            m_MainScreenControll.m_DisAbleObj[(int)MainScreenControll.DISABLEOBJ.DISABLEOBJ_BTN_BUILD].SetActive(true);
        }
        GData.PlayAudioClip("004a", null);

        UpdateBuildUI();
    }

	/// <summary>
	/// Each explore entry overwrites the label, so only the last one in dictionary order stays. It
	/// then posts a fixed chat packet.
	/// </summary>
	void List()
	{
		foreach (KeyValuePair<uint, DB_EXPLORE_DATA> dbExplore in GData.PlayerParams.m_ExploreDataS)
		{
			g_Instance.m_Result.text = dbExplore.Key + "-" + dbExplore.Value.EndTime;
		}

		C2M_SendChat client = new C2M_SendChat();
		client.cType = 0;
		client.pRCName = "go";
		client.pMessage = "sendchat test";
		MainScreenControll.g_Instance.PostPacket(client);
	}
	
    /// <summary>
    /// Takes a building id and forwards it; distinct from the parameterless overload below, which
    /// posts the packet.
    /// </summary>
    void SendBuildSpeedUp(uint unBuildType)
    {
        AskBuildSpeedUp(unBuildType);
    }

    /// <summary>
    /// Sets speed-up buttons 1 to 6 to match the mode. Ids 7 and 8 are left untouched.
    /// </summary>
    protected void SwitchSpeedUp()
    {
        for (int i = 1; i <= 6; i++ )
        {
            m_BuildSpeedUpObjects[i].SetActive(m_BuildSwitch);
        }
    }

    /// <summary>
    /// Handles a tap on a building. The loop does not break, so if several records share the id,
    /// the last one found is used. Template checks (missing, not open, record level above the
    /// template maximum) run first, and each failure shows a message box and stops. After that the
    /// building mode decides between entering the building and raising the build or upgrade cost
    /// prompt.
    /// </summary>
    public void SendBuildData(uint BuildID)
    {
        DB_BUILD_DATA aBuildData = null;
        foreach (DB_BUILD_DATA db_build_data in GData.PlayerParams.m_BuildDataS.Values)
        {
            if (db_build_data.uBuildID == BuildID)
            {
                aBuildData = db_build_data;
            }
        }

        _BUILD_ build;

        if (aBuildData != null)
        {
            build = _GAMEDATA_<uint, _BUILD_>.GetData(aBuildData.uBuildID);
        }
        else
        {
            build = _GAMEDATA_<uint, _BUILD_>.GetData(BuildID);
        }

        if (build == null)
        {
			CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(4216), null, null);
            return;
        }
        if (build.cOpen == 0)
        {
			CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(4218), null, null);
            return;
        }

        if (aBuildData!=null && aBuildData.cLevel > build.uBuildLevel)
        {
			CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(4219), null, null);
            return;
        }

        if (!m_BuildSwitch)//进入
        {
            if (aBuildData == null)
            {
				CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(4011), null, null);
                return;
            }

            // A level 1 building still under its first construction cannot be entered yet, and the
            // tap is dropped without a message. Higher levels can be entered while upgrading.
            if (aBuildData.cLevel == 1)
            {
                if (aBuildData.lGetTime > GData.ServerTime.Ticks)
                {
                    return;
                }
            }
            OpenBuildWnd(BuildID);
        }
        else//建造
        {
            if (aBuildData == null)
            {
                // A new building is priced at level 0, so both extra terms vanish and cost and
                // time equal the template's base values.
                int nLevel = 0;

                // Cost grows with n*(n+1). With nCostMoney 100, nCostMoneyAdd 10 and level 2 this
                // gives 100 + 10*2*3 = 160.
                int nMoneyCount = build.nCostMoney + build.nCostMoneyAdd * nLevel * (nLevel + 1);
                long nTime = build.uBuildTime + build.uBuldTimeAdd * nLevel * (nLevel + 1);
                // Template times are in minutes and one minute is 60 * 10,000,000 ticks of 100 ns.
                // A 90-minute build becomes 54,000,000,000 ticks, shown below as "01 30 00".
                nTime = nTime * 10000000L * 60;

                // This record only carries the id into the prompt. SendBuildSaveData reads nothing
                // else from it.
                DB_BUILD_DATA dbBuild = new DB_BUILD_DATA();
                dbBuild.uBuildID = BuildID;

                _BUILD_ checkBuild = _GAMEDATA_<uint, _BUILD_>.GetData(dbBuild.uBuildID);
                if (checkBuild == null)
                {
					CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(4216), null, null);
                    return;
                }
                if (checkBuild.cBuildOpen == 0)
                {
                    CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(4220), null, null);
                    return;
                }
                if (checkBuild.cOpen == 0)
                {
					CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(4218), null, null);
                    return;
                }

                AlertForBuild.CreateCommonAskWnd(build.pName, nMoneyCount.ToString(), new TimeSpan(nTime).Hours.ToString("00") + " " + new TimeSpan(nTime).Minutes.ToString("00") + " " + new TimeSpan(nTime).Seconds.ToString("00"), build.pName, dbBuild, SendBuildSaveData, null);

            }
            else
            {
                // Upgrades are priced from the current level, so upgrading from level 2 uses the n
                // = 2 figures in the formulas below.
                int nLevel = Convert.ToInt32(aBuildData.cLevel);

                int nMoneyCount = build.nCostMoney + build.nCostMoneyAdd * nLevel * (nLevel + 1);
                long nTime = build.uBuildTime + build.uBuldTimeAdd * nLevel * (nLevel + 1);
                nTime = nTime * 10000000L * 60;

                _BUILD_ checkBuild = _GAMEDATA_<uint, _BUILD_>.GetData(aBuildData.uBuildID);
                if (checkBuild == null)
                {
					CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(4216), null, null);
                    return;
                }
                if (checkBuild.cBuildOpen == 0)
                {
                    CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(4220), null, null);
                    return;
                }
                // A building still under construction cannot be upgraded until its timer has
                // passed.
                if (aBuildData.lGetTime > GData.ServerTime.Ticks)
                {
					CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(4221), null, null);
                    return;
                }

                // Reaching the template's uBuildLevel blocks further upgrades.
                if (nLevel >= checkBuild.uBuildLevel)
                {
					CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(4222), null, null);
                    return;
                }
                AlertForBuild.CreateCommonAskWnd(build.pName, nMoneyCount.ToString(), new TimeSpan(nTime).Hours.ToString("00") + " " + new TimeSpan(nTime).Minutes.ToString("00") + " " + new TimeSpan(nTime).Seconds.ToString("00"), build.pName, aBuildData, SendBuildUpgradeData, null);

            }
        }
    }

    /// <summary>
    /// Confirm callback for a new building. Id 0 is refused and nothing is sent. The slot sent as
    /// cPos is always the building id itself.
    /// </summary>
    public bool SendBuildSaveData(DB_BUILD_DATA dbBuild)
    {
        if (dbBuild.uBuildID == 0)
        {
            return false;
        }

        C2M_SaveBuildData client = new C2M_SaveBuildData();
        client.uBuildID = dbBuild.uBuildID;
        client.cPos = (byte)dbBuild.uBuildID;

        MainScreenControll.g_Instance.PostPacket(client);

        return true;
    }

    /// <summary>
    /// Confirm callback for an upgrade. A record whose lBID is 0 is refused, since the upgrade
    /// packet names the building only by that id.
    /// </summary>
    public bool SendBuildUpgradeData(DB_BUILD_DATA dbBuild)
    {
        if (dbBuild.lBID == 0)
        {
            return false;
        }

        C2M_UpgradeBuildData client = new C2M_UpgradeBuildData();
        client.lBID = dbBuild.lBID;

        MainScreenControll.g_Instance.PostPacket(client);
		
		return true;
    }

	//发送建筑物加速
	protected void AskBuildSpeedUp(uint BuildID)
	{
		DB_BUILD_DATA aBuildData = null;
		foreach (DB_BUILD_DATA db_build_data in GData.PlayerParams.m_BuildDataS.Values)
		{
			if (db_build_data.uBuildID == BuildID)
			{
				aBuildData = db_build_data;
			}
		}

		_BUILD_ build;

		if (aBuildData != null)
		{
			build = _GAMEDATA_<uint, _BUILD_>.GetData(aBuildData.uBuildID);
		}
		else
		{
			build = _GAMEDATA_<uint, _BUILD_>.GetData(BuildID);
		}

		if (build == null)
		{
			return;
		}

		if (aBuildData!=null)
		{
			if (aBuildData.lGetTime < GData.ServerTime.Ticks)
			{
				return;
			}
		}

        if (m_BuildSwitch)
        {
            if (aBuildData != null)
            {
                if (build.nCostSpeedPoint[aBuildData.cLevel - 1] <= 0)
                {
                    return;
                }

                if (build.nCostSpeedPoint[aBuildData.cLevel - 1] > GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint())
                {
                    return;
                }
                // Stored before the dialog opens, because the confirm callback reads it instead of
                // taking an argument.
                m_SendBuildData = aBuildData;

                // The confirm callback resolves to the parameterless overload of SendBuildSpeedUp,
                // the one that returns bool.
                CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(1018), string.Format(_STRINGDATA_.GetString(4202), build.nCostSpeedPoint[aBuildData.cLevel - 1].ToString()), SendBuildSpeedUp, null, true);
            }
        }
    }

	//发送建筑物加速信息
	private bool SendBuildSpeedUp()
	{
		if (m_SendBuildData == null)
		{
			return false;
		}
		C2M_BuildSpeedUp client = new C2M_BuildSpeedUp();
		client.lBID = m_SendBuildData.lBID;
		
		MainScreenControll.g_Instance.PostPacket(client);
		
		return true;
	}

    //进入建筑物界面
    private void OpenBuildWnd(uint uBuildID)
    {
        // Each building window is only created when it is not already open. All of them get
        // BackAction so the town is rebuilt when they close.
        switch (uBuildID)
        {
            case 1://GYMWnd
                if (GYMWnd.g_Instance == null)
				{
					GYMWnd.Create(BackAction);
                }
                break;
            case 2://Hostel
				if (Hostel.g_Instance == null)
				{
					Hostel.Create(BackAction,null);
                }
                break;
            case 3://幸运树
                if (GoldChainWnd.g_Instance == null)
				{
					GoldChainWnd.Create(BackAction);
                }
                break;
            case 4://WorkBaseWnd
                if (WorkBaseWnd.g_Instance == null)
				{
					WorkBaseWnd.Create(BackAction);
                }
                break;
            case 5://园任所
                if (ExploreWnd.g_Instance == null)
				{
					ExploreWnd.CreateExploreWnd(BackAction);
                }
                break;
            case 6://藏书阁
                if (LibraryWnd.g_Instance == null)
				{
					LibraryWnd.Create(BackAction);
                }
                break;
            case 7://天降宝箱
                if (TowerWnd.g_Instance == null)
				{
					TowerWnd.Create(BackAction);
                }
                break;
            case 8://江湖商会
                if (AssociationWnd.m_Instance == null)
				{
					AssociationWnd.Create(BackAction);
                }
                break;
        }

        // The town window is destroyed even when the building id matches no case or the target
        // window already existed.
        Destroy(g_Instance.gameObject);
    }

    /// <summary>
    /// Called by the child windows when they close. It sets the main screen buttons for the town
    /// view and then recreates the town. The coroutine runs on the main screen controller because
    /// this window's own game object has already been destroyed, and Unity stops coroutines on
    /// destroyed objects.
    /// </summary>
    protected void BackAction()
    {
        if (MainScreenControll.g_Instance != null)
        {
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.DISABLEOBJ.DISABLEOBJ_BTN_EXIT].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.DISABLEOBJ.DISABLEOBJ_BTN_SUMMON].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.DISABLEOBJ.DISABLEOBJ_BTN_EXIT_TWO].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.DISABLEOBJ.DISABLEOBJ_BTN_HERO].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.DISABLEOBJ.DISABLEOBJ_BTN_BUILD].SetActive(true);
        }
        if (g_Instance == null)
        {
            m_MainScreenControll.StartCoroutine(CreateTownWnd(delegate(TownWnd wnd) { g_Instance = wnd; }));
        }
    }

	/// <summary>
	/// A null argument falls back to the cached rank data in PlayerParams. The town is destroyed
	/// once the PVP window exists, and PVPWnd's back action rebuilds it through BackAction.
	/// </summary>
	public void OpenPVPWnd(M2C_GetPVPRank data)
	{
		if (data == null) {
			data = GData.PlayerParams.m_GetPVPRank;
		}

		PVPWnd aPVPWnd = PVPWnd.Create(data);
		aPVPWnd.m_BackAction = BackAction;

		Destroy(g_Instance.gameObject);
	}

    /// <summary>
    /// Sends an explore command of type 1 with an explore id drawn by Utility.GetRandomInt between
    /// 1 and the explore map table's GetMaxCount().
    /// </summary>
    private void StartReady()
    {
        uint ExploreID = (uint)Utility.GetRandomInt(1, _GAMEDATA_<uint, _EXPLOREMAPDATA_>.GetMaxCount());

        C2M_ExploreCmd client = new C2M_ExploreCmd();
        ExploreCmd aCmd = new ExploreCmd();
        aCmd.cType = 1;
        aCmd.ExploreID = ExploreID; 
        client.aExploreCmdS = new ExploreCmd[] { aCmd };

        MainScreenControll.g_Instance.PostPacket(client);
    }
    /// <summary>
    /// Sends an explore command of type 2 for the first explore record found, and does nothing when
    /// there are none.
    /// </summary>
    private void SpeedUp()
    {
        DB_EXPLORE_DATA dbExplore = null;
        foreach (DB_EXPLORE_DATA db_explore_data in GData.PlayerParams.m_ExploreDataS.Values)
        {
            dbExplore = db_explore_data;
            if (dbExplore != null)
                break;
        }

        if (dbExplore != null)
        {
            C2M_ExploreCmd client = new C2M_ExploreCmd();
            ExploreCmd aCmd = new ExploreCmd();
            aCmd.cType = 2;
            aCmd.ExploreID = dbExplore.ExploreID;
            client.aExploreCmdS = new ExploreCmd[] { aCmd };

            MainScreenControll.g_Instance.PostPacket(client);
        }
    }
    /// <summary>
    /// Same lookup as SpeedUp, but sends command type 3.
    /// </summary>
    private void Cancel()
    {
        DB_EXPLORE_DATA dbExplore = null;
        foreach (DB_EXPLORE_DATA db_explore_data in GData.PlayerParams.m_ExploreDataS.Values)
        {
            dbExplore = db_explore_data;
            if (dbExplore != null)
                break;
        }

        if (dbExplore != null)
        {
            C2M_ExploreCmd client = new C2M_ExploreCmd();
            ExploreCmd aCmd = new ExploreCmd();
            aCmd.cType = 3;
            aCmd.ExploreID = dbExplore.ExploreID;
            client.aExploreCmdS = new ExploreCmd[] { aCmd };

            MainScreenControll.g_Instance.PostPacket(client);
        }
    }
    /// <summary>
    /// Same lookup as SpeedUp, but sends command type 4.
    /// </summary>
    private void Finish()
    {

        DB_EXPLORE_DATA dbExplore = null;
        foreach (DB_EXPLORE_DATA db_explore_data in GData.PlayerParams.m_ExploreDataS.Values)
        {
            dbExplore = db_explore_data;
            if (dbExplore != null)
                break;
        }

        if (dbExplore != null)
        {
            C2M_ExploreCmd client = new C2M_ExploreCmd();
            ExploreCmd aCmd = new ExploreCmd();
            aCmd.cType = 4;
            aCmd.ExploreID = dbExplore.ExploreID;
            client.aExploreCmdS = new ExploreCmd[] { aCmd };

            MainScreenControll.g_Instance.PostPacket(client);
        }
    }

	/// <summary>
	/// True as soon as any hero has a feel-map entry whose MapAreaCheckCan passes for the full hero
	/// list and player level, while the PlayerPrefs key "FeelMap" plus that map's id is still 0. A
	/// key that was never written reads as 0 through PlayerPrefs.GetInt.
	/// </summary>
	bool CheckHostelMessage()
	{
		foreach (DB_HERO_DATA dbhero in GData.PlayerParams.m_Heros.Values)
		{
			List<_MAPAREADATA_> mapData;
            if (_MAPAREADATA_.FeelMap.TryGetValue(dbhero.heroID, out mapData))
			{
				foreach (var map in mapData)
				{
					if (map.MapAreaCheckCan(GData.PlayerParams.m_Heros.Values.ToList(), GData.PlayerParams.m_iLevel) && 
						PlayerPrefs.GetInt("FeelMap"+map.id) == 0)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Once a second while building mode is on, this refreshes the countdown of every unfinished
	/// building. isNotCompleted remembers which ids were seen running, so the finish effects fire
	/// exactly once per construction. A building that finishes while building mode is off is caught
	/// the next time the mode is entered.
	/// </summary>
	IEnumerator CountDownTime()
	{
		bool[] isNotCompleted = new bool[9];
		while (true)
		{
			// Checked every frame, so the countdown stays idle outside building mode and resumes
			// on the first frame after the switch.
			while (!m_BuildSwitch)
			{
				yield return null;
			}

			bool haveNotYetCompletedBuilding = false;

			foreach (DB_BUILD_DATA dbBuildData in GData.PlayerParams.m_BuildDataS.Values)
			{
				_BUILD_ build = _GAMEDATA_<uint, _BUILD_>.GetData(dbBuildData.uBuildID);
				if (build!=null)
				{
					UInt32 unBuildID = dbBuildData.uBuildID;
					if (dbBuildData.lGetTime > GData.ServerTime.Ticks)
					{
						// The remaining time is read from m_DBBuildDatas, so a building
						// UpdateBuildUI has not yet stored gets no label.
						if (m_DBBuildDatas[unBuildID] != null)
						{
                            isNotCompleted[unBuildID] = true;
							m_BuildTimeCountLabels[unBuildID].gameObject.SetActive(true);
							TimeSpan ts = new TimeSpan(m_DBBuildDatas[unBuildID].lGetTime - GData.ServerTime.Ticks);
							// The "00 " format puts a space after each field. 3725 seconds
							// remaining shows as "01 02 05".
							m_BuildTimeCountLabels[unBuildID].text = ts.Hours.ToString("00 ") + ts.Minutes.ToString("00 ") + ts.Seconds.ToString("00");

                            if (!haveNotYetCompletedBuilding)
                            {
                                haveNotYetCompletedBuilding = true;
                            }
						}
					}
					else
					{
						// Runs only on the pass where a building seen running is now finished. It
						// plays a sound, redraws all buildings, and shows a light effect at the
						// building's working marker.
						if (isNotCompleted[unBuildID])
						{
							isNotCompleted[unBuildID] = false;

                            GData.PlayAudioClip("018b", null);

							UpdateBuildUI();
							m_BuildWorkingObjects[unBuildID].SetActive(false);
							GData.CreateEffectObject("Data/par/Sys_effect/sys_build_light1", m_BuildWorkingObjects[unBuildID].transform.parent , 1.5f, new Vector3(0, -10, -10), null, null);
							m_BuildSpeedUpObjects[unBuildID].SetActive(false);
							m_BuildTimeCountLabels[unBuildID].gameObject.SetActive(false);
						}
					}
				}
			}

            // The working sound plays on every one-second pass while any construction is still
            // running.
            if (haveNotYetCompletedBuilding)
            {
                GData.PlayAudioClip("004b", null);
            }

			yield return new WaitForSeconds(1);
		}
	}

    /// <summary>
    /// Runs the base Back handling, then destroys this window's object.
    /// </summary>
    public void Close(GameObject go)
    {
        Back();
        Destroy(gameObject);            
    }

    /// <summary>
    /// Tutorial step that shows the build prompt for building 1 at level 0 cost. The colliders of
    /// the dimmed backdrop and both buttons are switched off so taps on them are blocked.
    /// </summary>
    public void TutorialOpenFakeBuildingGYM()
    {
        _BUILD_ build = _GAMEDATA_<uint, _BUILD_>.GetData(1);
        if (build == null)
        {
            return;
        }
        if (build.cOpen == 0)
        {
            return;
        }

        int nLevel = 0;

        int nMoneyCount = build.nCostMoney + build.nCostMoneyAdd * nLevel * (nLevel + 1);
        long nTime = build.uBuildTime + build.uBuldTimeAdd * nLevel * (nLevel + 1);
        nTime = nTime * 10000000L * 60;

        DB_BUILD_DATA dbBuild = new DB_BUILD_DATA();
        dbBuild.uBuildID = 1;

        if (build == null)
        {
            return;
        }
        if (build.cBuildOpen == 0)
        {
            return;
        }
        if (build.cOpen == 0)
        {
            return;
        }

        m_TutorialAlertForBuild = AlertForBuild.CreateCommonAskWnd(build.pName, nMoneyCount.ToString(), new TimeSpan(nTime).Hours.ToString("00") + " " + new TimeSpan(nTime).Minutes.ToString("00") + " " + new TimeSpan(nTime).Seconds.ToString("00"), build.pName, dbBuild, TutorialSendFakeBuildSaveData, null);
        m_TutorialAlertForBuild.m_BlackMark.gameObject.GetComponent<BoxCollider>().enabled = false;
        m_TutorialAlertForBuild.m_Buttons[0].GetComponent<BoxCollider>().enabled = false;
        m_TutorialAlertForBuild.m_Buttons[1].GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Tutorial confirm callback. Instead of posting a save packet, it adds a level 1 record for
    /// building 1 locally, ready uBuildTime minutes from now. The current server ticks serve as its
    /// lBID and dictionary key, so Dictionary.Add throws if that key is already present.
    /// </summary>
    public bool TutorialSendFakeBuildSaveData(DB_BUILD_DATA dbBuild)
    {
        //fake

        _BUILD_ build = _GAMEDATA_<uint, _BUILD_>.GetData(1);

        int nLevel = 0;
        long nTime = build.uBuildTime + build.uBuldTimeAdd * nLevel * (nLevel + 1);
        nTime = nTime * 10000000L * 60;

        DB_BUILD_DATA fakedbBuild = new DB_BUILD_DATA();
        fakedbBuild.lBID = GData.ServerTime.Ticks;
        fakedbBuild.lAID = GData.PlayerParams.m_lLoginID;
        fakedbBuild.uBuildID = 1;
        fakedbBuild.cLevel = 1;
        fakedbBuild.cPos = 1;
        fakedbBuild.lGetTime = GData.ServerTime.AddMinutes(build.uBuildTime).Ticks;

        GData.PlayerParams.m_BuildDataS.Add(fakedbBuild.lBID, fakedbBuild);

        UpdateBuildUI();

        return true;
    }

    /// <summary>
    /// Tutorial speed-up prompt priced at nCostSpeedPoint[0], the level 1 price, with all its tap
    /// targets disabled like the fake build prompt.
    /// </summary>
    public void TutorialFakeSpeedUpCommonAskWnd()
    {
        _BUILD_ build = _GAMEDATA_<uint, _BUILD_>.GetData(1);
        m_TutorialCommonAskWnd = CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(1018), string.Format(_STRINGDATA_.GetString(4202), build.nCostSpeedPoint[0].ToString()), TutorialSendTutorialSaveBuildData, null, true);
        m_TutorialCommonAskWnd.m_BlackMark.gameObject.GetComponent<BoxCollider>().enabled = false;
        m_TutorialCommonAskWnd.m_Buttons[0].GetComponent<BoxCollider>().enabled = false;
        m_TutorialCommonAskWnd.m_Buttons[1].GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// The tutorial confirm posts an empty tutorial save packet rather than C2M_BuildSpeedUp.
    /// </summary>
    private bool TutorialSendTutorialSaveBuildData()
    {
        C2M_TutorialSaveBuildData client = new C2M_TutorialSaveBuildData();
        MainScreenControll.g_Instance.PostPacket(client);
        return true;
    }


    public void TutorialOpenGYM()
    {
        SendBuildData(1);
    }

    /// <summary>
    /// Replaces only the world-space z, keeping x and y.
    /// </summary>
    public void AdjustPositionZ(Transform adjustedTransform, float fNewPositionZ)
    {
        adjustedTransform.position = new Vector3(adjustedTransform.position.x, adjustedTransform.position.y, fNewPositionZ);
    }

    /// <summary>
    /// Marks open buildings (cBuildOpen 1) whose construction finished after the last town visit
    /// and before now. It then saves the current server time under "LastEnterTownTime" so the next
    /// visit compares against this one.
    /// </summary>
    void CheckNewBuilding()
    {
        DateTime dt = GData.PlayerParams.GetLastEnterTownTime();
        foreach (DB_BUILD_DATA dbBuildData in GData.PlayerParams.m_BuildDataS.Values)
        {
            _BUILD_ build = _GAMEDATA_<uint, _BUILD_>.GetData(dbBuildData.uBuildID);
            if (build != null && build.cBuildOpen == 1)
            {
                if (dbBuildData.lGetTime < GData.ServerTime.Ticks && dbBuildData.lGetTime > dt.Ticks)
                {
                    m_NewObjects[dbBuildData.uBuildID].SetActive(true);
                }
            }
        }

        PlayerPrefs.SetString("LastEnterTownTime", GData.ServerTime.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    /// <summary>
    /// The four effects start staggered at 1, 2, 3 and 4 seconds.
    /// </summary>
    void ShowTownEffects()
    {
        StartCoroutine(ShowFountain());
        StartCoroutine(ShowSmoke());
        StartCoroutine(ShowAirPollution());
        StartCoroutine(ShowDarkClouds());
    }

    /// <summary>
    /// Three fountain effects share one position under the pool and take turns, each active for 4
    /// seconds, so the cycle repeats every 12 seconds.
    /// </summary>
    IEnumerator ShowFountain()
    {
        yield return new WaitForSeconds(1);
        GameObject fountainEffectObject01 = GData.CreateEffectObject("Data/par/Sys_effect/sys0001a", m_PoolTransform, 0, new Vector3(0, 28, -360), null, null);
        GameObject fountainEffectObject02 = GData.CreateEffectObject("Data/par/Sys_effect/sys0001b", m_PoolTransform, 0, new Vector3(0, 28, -360), null, null);
        GameObject fountainEffectObject03 = GData.CreateEffectObject("Data/par/Sys_effect/sys0001c", m_PoolTransform, 0, new Vector3(0, 28, -360), null, null);
        while (true)
        {
            fountainEffectObject01.SetActive(true);
            fountainEffectObject02.SetActive(false);
            fountainEffectObject03.SetActive(false);
            yield return new WaitForSeconds(4);
            fountainEffectObject01.SetActive(false);
            fountainEffectObject02.SetActive(true);
            fountainEffectObject03.SetActive(false);
            yield return new WaitForSeconds(4);
            fountainEffectObject01.SetActive(false);
            fountainEffectObject02.SetActive(false);
            fountainEffectObject03.SetActive(true);
            yield return new WaitForSeconds(4);
        }
    }

    /// <summary>
    /// Polls m_WorkBaseType every frame and changes the smoke only when the band changes. A higher
    /// band moves the existing smoke objects to the new anchors instead of creating them again, and
    /// adds one more. Band 3 adds the second effect type.
    /// </summary>
    IEnumerator ShowSmoke()
    {
        yield return new WaitForSeconds(2);
        GameObject smokeEffect1Object = null;
        GameObject smokeEffect2Object = null;
        GameObject smokeEffect3Object = null;
        int nCurrentWorkBaseType = 0;
        while (true)
        {
            if ((m_WorkBaseType != 0) && (nCurrentWorkBaseType != m_WorkBaseType))
            {
                switch (m_WorkBaseType)
                {
                    case 1:
                        smokeEffect1Object = GData.CreateEffectObject("Data/par/Sys_effect/sys0002a", m_BuildButtonObjects[4].transform, 0, m_SmokestackTransforms[0].localPosition, null, null);
                        break;
                    case 2:
                        if (smokeEffect1Object == null)
                        {
                            smokeEffect1Object = GData.CreateEffectObject("Data/par/Sys_effect/sys0002a", m_BuildButtonObjects[4].transform, 0, m_SmokestackTransforms[1].localPosition, null, null);
                        }
                        else
                        {
                            smokeEffect1Object.transform.localPosition = m_SmokestackTransforms[1].localPosition;
                        }
                        smokeEffect2Object = GData.CreateEffectObject("Data/par/Sys_effect/sys0002a", m_BuildButtonObjects[4].transform, 0, m_SmokestackTransforms[2].localPosition, null, null);
                        break;
                    case 3:
                        if (smokeEffect1Object == null)
                        {
                            smokeEffect1Object = GData.CreateEffectObject("Data/par/Sys_effect/sys0002a", m_BuildButtonObjects[4].transform, 0, m_SmokestackTransforms[3].localPosition, null, null);
                        }
                        else
                        {
                            smokeEffect1Object.transform.localPosition = m_SmokestackTransforms[3].localPosition;
                        }
                        if (smokeEffect2Object == null)
                        {
                            smokeEffect2Object = GData.CreateEffectObject("Data/par/Sys_effect/sys0002a", m_BuildButtonObjects[4].transform, 0, m_SmokestackTransforms[4].localPosition, null, null);
                        }
                        else
                        {
                            smokeEffect2Object.transform.localPosition = m_SmokestackTransforms[4].localPosition;
                        }
                        smokeEffect3Object = GData.CreateEffectObject("Data/par/Sys_effect/sys0002b", m_BuildButtonObjects[4].transform, 0, m_SmokestackTransforms[5].localPosition, null, null);
                        break;
                }
                nCurrentWorkBaseType = m_WorkBaseType;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator ShowAirPollution()
    {
        yield return new WaitForSeconds(3);
        GData.CreateEffectObject("Data/par/Sys_effect/sys0003", transform, 0, new Vector3(0, 0, -5), null, null);
    }

    IEnumerator ShowDarkClouds()
    {
        yield return new WaitForSeconds(4);
        GData.CreateEffectObject("Data/par/Sys_effect/sys0004", transform, 0, null, null, null);
    }

    /// <summary>
    /// Every 0 to 4 seconds, spawns one of three effects at a random x between -600 and 600, at a
    /// height of 280.
    /// </summary>
    IEnumerator ShowFulmination()
    {
        yield return new WaitForSeconds(5);
            while (true)
            {
                float fNextTime = Utility.GetRandomFloat(0f, 4f);
                float fRandomPositionX = Utility.GetRandomFloat(-600f, 600f);
                int nRandomNumber = Utility.GetRandomInt(0, 2);
                switch (nRandomNumber)
                {
                    case 0:
                        GData.CreateEffectObject("Data/par/Sys_effect/sys0004a", transform, 1, new Vector3(fRandomPositionX, 280, -10), null, null);
                        break;
                    case 1:
                        GData.CreateEffectObject("Data/par/Sys_effect/sys0004b", transform, 1, new Vector3(fRandomPositionX, 280, -10), null, null);
                        break;
                    case 2:
                        GData.CreateEffectObject("Data/par/Sys_effect/sys0004c", transform, 1, new Vector3(fRandomPositionX, 280, -10), null, null);
                        break;
                }
                yield return new WaitForSeconds(fNextTime);
            }
    }

	/// <summary>
	/// Sends the tapped button to the main screen's BackToMainScreen when a main screen controller
	/// is set.
	/// </summary>
	void Back(GameObject button)
	{
		if (m_MainScreenControll != null)
		{
			m_MainScreenControll.BackToMainScreen(button);
		}
	}
}
