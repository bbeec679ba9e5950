/*
 * Runs the exploration window, where the player picks one of five map regions, watches a flying
 * object travel there and an NPC hop aboard, reviews the stage's possible rewards and starts,
 * speeds up or finishes an exploration on the server. CreateExploreWnd builds the single instance,
 * Start wires the clicks and SetData rebuilds the display from the building and explore records in
 * GData.PlayerParams. The region type in m_Type and the level in m_FlyLevel combine into a map
 * data id as type * 100 + level, and SetIfExploreAlready splits a running exploration's id back
 * the same way. Animations run as coroutines tracked in m_CorList so they can be stopped before
 * new ones start. Only the first record in m_ExploreDataS is ever consulted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine;

using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network;
using TELRELIN.GameData;

public class ExploreWnd : BaseWnd
{
    /// <summary>
    /// Region picked by the last FlyToLocal call; read by GoExploreStart and ShowStageDetail. With
    /// a type value of 3 and m_FlyLevel 2 the map data id is 3 * 100 + 2 = 302.
    /// </summary>
    private _EXPLOREMAPDATA_.MapType m_Type;

    /// <summary>
    /// Set by CreateExploreWnd; while it is non-null, further CreateExploreWnd calls return at
    /// once.
    /// </summary>
    public static ExploreWnd g_Instance;
    /// <summary>
    /// Called by OnBackBtn; when it is null the back button neither calls anything nor destroys the
    /// window.
    /// </summary>
    private Action m_BackAction;

    public UILabel m_WndTitle;

    public GameObject m_BackBtn;
    public GameObject m_BackMainWndBtn;

    /// <summary>
    /// Moved in a small loop by ThounderCloudTweenPosition.
    /// </summary>
    public GameObject m_ThounderCloud;

    /// <summary>
    /// Shown and hidden together with m_CountTimeBG and m_SpeedUp through ShowCountTime.
    /// </summary>
    public UILabel m_CountTime;
    public UISprite m_CountTimeBG;
    public GameObject m_SpeedUp;
    public UISprite m_ThounderCloud1;
    public UISprite m_ThounderCloud2;
    public UISprite m_ThounderCloud3;
    public TweenPosition m_Thounder1;
    public TweenPosition m_Thounder2;
    public TweenPosition m_Thounder3;

    /// <summary>
    /// Travels to the chosen region in FlyToPos; clicking it calls GoExploreFinish.
    /// </summary>
    public GameObject m_Fly;
    public GameObject m_FlyIcon;

    /// <summary>
    /// Parent of the first NPC model; NPC_Jump moves it and ShowStageDetail and SetData put it back
    /// at (-35, -27, -30).
    /// </summary>
    public GameObject m_NPC1;
    public GameObject m_NPC2;

    /// <summary>
    /// Region buttons; their colliders are turned off during NPC_Jump and while an exploration
    /// runs, so no new flight can start then.
    /// </summary>
    public GameObject m_LocalFire;
    public GameObject m_LocalHell;
    public GameObject m_LocalLight;
    public GameObject m_LocalThounder;
    public GameObject m_LocalIce;

    /// <summary>
    /// Effective level of building 5, set by SetFlyIcon; one less than the stored level while that
    /// level's time is still ahead of server time.
    /// </summary>
    private byte m_FlyLevel;

    /// <summary>
    /// Choice panel opened by ShowStageDetail with one region cloud object active; ReturnChoice
    /// hides them all again.
    /// </summary>
    public GameObject m_Choice;
    public GameObject m_CloudFireObj;
    public GameObject m_CloudIceObj;
    public GameObject m_CloudLightObj;
    public GameObject m_CloudThounderObj;
    public GameObject m_CloudHellObj;

    public UILabel m_StageName;
    public UILabel m_CostTime;
    public GameObject m_ReturnChoice;
    public GameObject m_Explore;

    /// <summary>
    /// Holds the reward previews built by ShowStageDetail.
    /// </summary>
    public UIGrid m_Grid;

    /// <summary>
    /// Result panel shown by Result and hidden by ReturnChoice.
    /// </summary>
    public GameObject m_Result;
    public GameObject m_OKBtn;
    public UIGrid m_ResultGrid;
    public UIScrollView m_Scroll;

    /// <summary>
    /// Map clouds hidden while the choice panel is open and shown again by ReturnChoice.
    /// </summary>
    public List<GameObject> m_AllClouds = new List<GameObject>();

    /// <summary>
    /// Created in SetData; any earlier model is destroyed first, so each call leaves exactly one
    /// model per NPC.
    /// </summary>
    [HideInInspector]
    public HeroEquipAttach m_NpcAni1;
    [HideInInspector]
    public HeroEquipAttach m_NpcAni2;

    /// <summary>
    /// A second call while the window exists does nothing, so its backAction is ignored. The window
    /// is parented under the main panel and OnBackBtn is pushed onto the main screen's back event
    /// stack.
    /// </summary>
    public static void CreateExploreWnd(Action backAction)
    {
        if (g_Instance != null) return;
        TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG._ENTER_TO_EXPLORE));
        g_Instance = GData.dataLoadManager.LoadUI<ExploreWnd>("THSGUIEx/ExploreWnd/ExploreWnd");
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.m_BackAction = backAction;

        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        if (MainScreenControll.g_Instance != null)
        {
            MainScreenControll.g_Instance.m_DisAbleObj[4].SetActive(true);
            MainScreenControll.g_Instance.m_DisAbleObj[1].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[2].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[8].SetActive(true);
        }
    }

    // Use this for initialization
    protected override void Start()
    {
        // Both back buttons start hidden; OnBackBtn stays reachable through the back event
        // registered in CreateExploreWnd.
        m_BackBtn.SetActive(false);
        m_BackMainWndBtn.SetActive(false);

        // Each region passes a fixed map position and map type; SetIfExploreAlready uses the same
        // five positions, so a running exploration parks the flying object where a click would
        // have sent it.
        UIEventListener.Get(m_LocalFire).onClick = (delegate(GameObject go)
        {
            FlyToLocal(new Vector2(462F, -158F), _EXPLOREMAPDATA_.MapType._TYPE_FRAME);
        });

        UIEventListener.Get(m_LocalHell).onClick = (delegate(GameObject go)
        {
            FlyToLocal(new Vector2(-326F, -107F), _EXPLOREMAPDATA_.MapType._TYPE_HELL_FLOOR);
        });

        UIEventListener.Get(m_LocalLight).onClick = (delegate(GameObject go)
        {
            FlyToLocal(new Vector2(511F, 214F), _EXPLOREMAPDATA_.MapType._TYPE_COCO_ISLAND);
        });

        UIEventListener.Get(m_LocalThounder).onClick = (delegate(GameObject go)
        {
            FlyToLocal(new Vector2(100F, 64F), _EXPLOREMAPDATA_.MapType._TYPE_DIANHUA_PLATFORM);
        });

        UIEventListener.Get(m_LocalIce).onClick = (delegate(GameObject go)
        {
            FlyToLocal(new Vector2(-146F, 158F), _EXPLOREMAPDATA_.MapType._TYPE_ICE);
        });

        // Closing the choice panel and pressing OK on the result panel both go through
        // ReturnChoice.
        UIEventListener.Get(m_ReturnChoice).onClick = ReturnChoice;
        UIEventListener.Get(m_Explore).onClick = GoExploreStart;
        UIEventListener.Get(m_SpeedUp).onClick = AskExploreSpeedUp;

        UIEventListener.Get(m_Fly).onClick = GoExploreFinish;
        UIEventListener.Get(m_OKBtn).onClick = ReturnChoice;

        // Stored in m_CorList so FlyToLocal and SetIfExploreAlready can stop it and restart it
        // from its first position.
        m_CorList["ThounderCloudTweenPosition"] = StartCoroutine(ThounderCloudTweenPosition());

        StartCoroutine(GData.SetBackgroundMusic("04"));

        // Runs after all listeners are set, and SetData may itself restart the cloud coroutine and
        // start the countdown.
        SetData();
    }

    void Update()
    {

    }

    /// <summary>
    /// Tracks coroutines by name: ThounderCloudTweenPosition, CountTime, FlyToPos and NPC_Jump.
    /// Assigning a key only replaces the stored reference; the old coroutine keeps running unless
    /// it was stopped first, which is why callers stop every entry before restarting.
    /// </summary>
    Dictionary<string, Coroutine> m_CorList = new Dictionary<string, Coroutine>();

    public void SetData()
    {
        // Building 5 supplies the level in the title. While lGetTime, read as DateTime ticks, is
        // later than server time, the level shown is cLevel - 1; for example cLevel 3 with a
        // future lGetTime gives "Lv.2". With no record or a level of 0 the title text is left
        // alone.
        DB_BUILD_DATA db = GData.PlayerParams.m_BuildDataS.Values.ToList<DB_BUILD_DATA>().Find(r => r.uBuildID == 5);
        uint dwLevel = 0;
        if (db != null)
        {
            DateTime dt = new DateTime(db.lGetTime);
            if (dt > GData.ServerTime)
            {
                dwLevel = Convert.ToUInt32(db.cLevel - 1);
            }
            else
            {
                dwLevel = Convert.ToUInt32(db.cLevel);
            }
        }

        if (dwLevel != 0)
        {
            m_WndTitle.text = _STRINGDATA_.GetString(4203) + " Lv." + dwLevel;
        }


        // Puts the map into its idle state: every region clickable and the flying object and NPC
        // at their home positions. SetIfExploreAlready, called last, overrides this when an
        // exploration is running.
        m_LocalFire.GetComponent<BoxCollider>().enabled = true;
        m_LocalHell.GetComponent<BoxCollider>().enabled = true;
        m_LocalLight.GetComponent<BoxCollider>().enabled = true;
        m_LocalThounder.GetComponent<BoxCollider>().enabled = true;
        m_LocalIce.GetComponent<BoxCollider>().enabled = true;
        m_Fly.transform.localPosition = new Vector3(541.7F, 174.88F);
        m_NPC1.transform.localPosition = new Vector3(-35F, -27F, -30F);

        // DestroyImmediate removes the old model in this frame, before the new one is attached
        // under the same parent.
        if (m_NpcAni1 != null) DestroyImmediate(m_NpcAni1.gameObject);
        _HERODATA_ sd = _GAMEDATA_<uint, _HERODATA_>.GetData(102);
        m_NpcAni1 = HeroEquipAttach.CreateSD();
        m_NpcAni1.AddHeroSDObj(sd.id, 0);
        m_NpcAni1.SetStay();

        GameMainObject.InitTransform(m_NPC1.transform, m_NpcAni1.transform, Vector3.zero);

        if (m_NpcAni2 != null) DestroyImmediate(m_NpcAni2.gameObject);
        sd = _GAMEDATA_<uint, _HERODATA_>.GetData(101);
        m_NpcAni2 = HeroEquipAttach.CreateSD();
        m_NpcAni2.AddHeroSDObj(sd.id, 0);
        m_NpcAni2.SetStay();

        GameMainObject.InitTransform(m_NPC2.transform, m_NpcAni2.transform, Vector3.zero);

        // SetFlyIcon must run first because it sets m_FlyLevel, and SetIfExploreAlready last so
        // its positions and collider states win.
        SetFlyIcon();
        SetIfExploreAlready();
    }

    public void ShowCountTime(bool bShow)
    {
        m_CountTime.gameObject.SetActive(bShow);
        m_CountTimeBG.gameObject.SetActive(bShow);
        m_SpeedUp.SetActive(bShow);
    }

    /// <summary>
    /// The window is destroyed only after the back action has run; without a back action the call
    /// does nothing.
    /// </summary>
    public void OnBackBtn(GameObject obj)
    {
        if (m_BackAction != null)
        {
            m_BackAction();
            Destroy(this.gameObject);
        }
    }

    public void OnBackMainWnd(GameObject obj)
    {
        // Destroys this window through OnBackBtn first, then closes the town window if it is open.
        OnBackBtn(null);

        if (TownWnd.g_Instance != null)
        {
            TownWnd.g_Instance.Close(null);
        }
    }

    /// <summary>
    /// Returns from the choice or result panel to the plain map by hiding all five region clouds
    /// and both panels and showing the map clouds again.
    /// </summary>
    public void ReturnChoice(GameObject go)
    {
        m_CloudFireObj.SetActive(false);
        m_CloudIceObj.SetActive(false);
        m_CloudLightObj.SetActive(false);
        m_CloudThounderObj.SetActive(false);
        m_CloudHellObj.SetActive(false);
        m_Choice.SetActive(false);
        m_Result.SetActive(false);
        m_AllClouds.ForEach(r => r.SetActive(true));
    }

    public void GoExploreStart(GameObject go)
    {
        // Builds the map data id from the selected region and effective level, e.g. type value 1
        // at level 4 gives 104.
        uint ID = Convert.ToUInt32((int)m_Type * 100 + m_FlyLevel);

        // Only the first explore record is checked. A nonzero EndTime means an exploration is
        // already running or waiting to be finished, and the start is dropped without a message; a
        // record with EndTime ticks of 0 counts as idle.
        if (GData.PlayerParams.m_ExploreDataS.Count > 0)
        {
            DB_EXPLORE_DATA db = GData.PlayerParams.m_ExploreDataS.Values.ToArray<DB_EXPLORE_DATA>()[0];
            if (db == null) return;

            if (db.EndTime.Ticks != 0)
                return;
        }

        // No map data for this id (for example while m_FlyLevel is 0) means nothing is sent.
        _EXPLOREMAPDATA_ cData = _GAMEDATA_<uint, _EXPLOREMAPDATA_>.GetData(ID);
        if (cData == null)
            return;

        C2M_ExploreCmd data = new C2M_ExploreCmd();
        ExploreCmd stru = new ExploreCmd();
        stru.cType = (byte)C2M_ExploreCmd.emType.SendToExplore;
        stru.ExploreID = cData.id;
        data.aExploreCmdS = new ExploreCmd[]
        {
            stru
        };

        // Sends a single SendToExplore command. No local explore state changes here; only the
        // choice panel is closed.
        MainScreenControll.g_Instance.PostPacket(data);

        ReturnChoice(null);
    }

    /// <summary>
    /// Checks in order: no record, null record, not exploring, already due (hands over to
    /// GoExploreFinish), missing map data or no positive cost. It then compares the cost with paid
    /// plus free points; for example a cost of 50 against 30 + 10 = 40 opens the charge prompt,
    /// while 50 against 40 + 20 asks for confirmation and calls GoExploreSpeedUp on yes.
    /// </summary>
    public void AskExploreSpeedUp(GameObject go)
    {
        if (GData.PlayerParams.m_ExploreDataS.Count <= 0)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4209));
            return;
        }

        DB_EXPLORE_DATA db = GData.PlayerParams.m_ExploreDataS.Values.ToArray<DB_EXPLORE_DATA>()[0];
        if (db == null)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4211));
            return;
        }

        if (db.EndTime.Ticks == 0)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4210));
            return;
        }

        if (db.EndTime.Ticks <= GData.ServerTime.Ticks)
        {
            GoExploreFinish(null);
            return;
        }

        _EXPLOREMAPDATA_ data = _GAMEDATA_<uint, _EXPLOREMAPDATA_>.GetData(db.ExploreID);
        if (data == null)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4212));
            return;
        }

        if (data.nSpeedUpNeedCost <= 0)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4212));
            return;
        }

        if (data.nSpeedUpNeedCost > (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()))
        {
            CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4213), ShowChargeWnd);
        }
        else
        {
            CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(1018), string.Format(_STRINGDATA_.GetString(4202), data.nSpeedUpNeedCost.ToString()), GoExploreSpeedUp);
        }


    }

    /// <summary>
    /// Opens the charge window and returns true to the yes/no window that called it.
    /// </summary>
    private bool ShowChargeWnd()
    {
        ChargeWnd.CreateChargeWnd();
        return true;
    }

    /// <summary>
    /// Repeats every check from AskExploreSpeedUp when the player confirms, since the timer can run
    /// out or points change while the dialog is open. Here a finished exploration only shows a
    /// message instead of finishing. Returns false on any failed check and true after the Speeding
    /// command is posted.
    /// </summary>
    public bool GoExploreSpeedUp()
    {
        if (GData.PlayerParams.m_ExploreDataS.Count <= 0)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4209));
            return false;
        }

        DB_EXPLORE_DATA db = GData.PlayerParams.m_ExploreDataS.Values.ToArray<DB_EXPLORE_DATA>()[0];
        if (db == null)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4211));
            return false;
        }

        if (db.EndTime.Ticks == 0)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4214));
            return false;
        }

        if (db.EndTime.Ticks <= GData.ServerTime.Ticks)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4215));
            return false;
        }

        _EXPLOREMAPDATA_ data = _GAMEDATA_<uint, _EXPLOREMAPDATA_>.GetData(db.ExploreID);
        if (data == null)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4212));
            return false;
        }

        if (data.nSpeedUpNeedCost <= 0)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4212));
            return false;
        }

        if (data.nSpeedUpNeedCost > (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()))
        {
            CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4213), ShowChargeWnd);
            return false;
        }

        C2M_ExploreCmd cmd = new C2M_ExploreCmd();
        ExploreCmd stru = new ExploreCmd();
        stru.cType = (byte)C2M_ExploreCmd.emType.Speeding;
        stru.ExploreID = data.id;
        cmd.aExploreCmdS = new ExploreCmd[]
        {
            stru
        };

        MainScreenControll.g_Instance.PostPacket(cmd);

        return true;
    }

    /// <summary>
    /// Mirror of AskExploreSpeedUp: if EndTime is still ahead of server time it hands over to the
    /// speed-up prompt, and AskExploreSpeedUp hands a due exploration back here. The two time tests
    /// are opposite, so each hand-off goes one way only.
    /// </summary>
    public void GoExploreFinish(GameObject go)
    {
        if (GData.PlayerParams.m_ExploreDataS.Count <= 0)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4209));
            return;
        }

        DB_EXPLORE_DATA db = GData.PlayerParams.m_ExploreDataS.Values.ToArray<DB_EXPLORE_DATA>()[0];
        if (db == null)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4211));
            return;
        }

        if (db.EndTime.Ticks == 0)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4214));
            return;
        }

        if (db.EndTime.Ticks > GData.ServerTime.Ticks)
        {
            AskExploreSpeedUp(null);
            return;
        }

        _EXPLOREMAPDATA_ data = _GAMEDATA_<uint, _EXPLOREMAPDATA_>.GetData(db.ExploreID);
        if (data == null)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), _STRINGDATA_.GetString(4212));
            return;
        }

        C2M_ExploreCmd cmd = new C2M_ExploreCmd();
        ExploreCmd stru = new ExploreCmd();
        stru.cType = (byte)C2M_ExploreCmd.emType.EndExplore;
        stru.ExploreID = data.id;
        cmd.aExploreCmdS = new ExploreCmd[]
        {
            stru
        };

        // Sends a single EndExplore command; the reward display is built later by Result.
        MainScreenControll.g_Instance.PostPacket(cmd);
    }

    /// <summary>
    /// Looks only at building 5 and only when its _BUILD_ data exists. With the level complete,
    /// levels 1–2 give icon 1, 3–4 icon 2 and 5 icon 3; while the level's time is ahead, the
    /// previous level counts, so 1 gives 0, 2–3 give 1 and 4–5 give 2.
    /// </summary>
    public void SetFlyIcon()
    {
        foreach (DB_BUILD_DATA db in GData.PlayerParams.m_BuildDataS.Values)
        {
            if (db.uBuildID == 5)
            {
                _BUILD_ data = _GAMEDATA_<uint, _BUILD_>.GetData(5);
                int icon = 0;
                if (data != null)
                {
                    if (db.lGetTime <= GData.ServerTime.Ticks)
                    {
                        m_FlyLevel = db.cLevel;
                        if (db.cLevel == 1 || db.cLevel == 2)
                        {
                            icon = 1;
                        }
                        else if (db.cLevel == 3 || db.cLevel == 4)
                        {
                            icon = 2;
                        }
                        else if (db.cLevel == 5)
                        {
                            icon = 3;
                        }
                    }
                    else
                    {
                        m_FlyLevel = Convert.ToByte(db.cLevel - 1);
                        if (db.cLevel == 1)
                        {
                            icon = 0;
                        }
                        else if (db.cLevel == 2 || db.cLevel == 3)
                        {
                            icon = 1;
                        }
                        else if (db.cLevel == 4 || db.cLevel == 5)
                        {
                            icon = 2;
                        }
                    }

                    // Icon 0, or a level outside these ranges, leaves the sprite unchanged. Icon 2
                    // gives the sprite "fly2_1" and the animation prefix "fly2_".
                    if (icon > 0)
                    {
                        m_FlyIcon.GetComponent<UISprite>().spriteName = "fly" + icon + "_1";
                        m_FlyIcon.GetComponent<UISprite>().MakePixelPerfect();
                        m_FlyIcon.GetComponent<UISpriteAnimation>().namePrefix = "fly" + icon + "_";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restores a running exploration from the first explore record. A nonzero EndTime shows the
    /// countdown, parks the flying object at the region and locks the region buttons; otherwise the
    /// countdown UI is hidden.
    /// </summary>
    public void SetIfExploreAlready()
    {
        if (GData.PlayerParams.m_ExploreDataS.Count >= 1)
        {
            DB_EXPLORE_DATA db = GData.PlayerParams.m_ExploreDataS.Values.ToArray<DB_EXPLORE_DATA>()[0];
            if (db != null)
            {
                if (db.EndTime.Ticks != 0)
                {
                    ShowCountTime(true);

                    Vector3 pos = Vector3.zero;
                    // The explore id is type * 100 + level, so integer division by 100 yields the
                    // region; id 302 gives type value 3. An unknown type leaves the flying object
                    // at the local origin.
                    byte type = Convert.ToByte(db.ExploreID / 100);
                    if (type == (byte)_EXPLOREMAPDATA_.MapType._TYPE_FRAME)
                    {
                        pos = new Vector3(462F, -158F);
                    }
                    else if (type == (byte)_EXPLOREMAPDATA_.MapType._TYPE_HELL_FLOOR)
                    {
                        pos = new Vector3(-326F, -107F);
                    }
                    else if (type == (byte)_EXPLOREMAPDATA_.MapType._TYPE_ICE)
                    {
                        pos = new Vector3(-146F, 158F);
                    }
                    else if (type == (byte)_EXPLOREMAPDATA_.MapType._TYPE_COCO_ISLAND)
                    {
                        pos = new Vector3(511F, 214F);
                    }
                    else if (type == (byte)_EXPLOREMAPDATA_.MapType._TYPE_DIANHUA_PLATFORM)
                    {
                        pos = new Vector3(100F, 64F);
                    }

                    m_Fly.transform.localPosition = pos;
                    // The same end point that NPC_Jump moves the NPC to, so the NPC appears
                    // already aboard.
                    m_NPC1.transform.localPosition = new Vector3(-124F, -100F, -6F);

                    m_LocalFire.GetComponent<BoxCollider>().enabled = false;
                    m_LocalHell.GetComponent<BoxCollider>().enabled = false;
                    m_LocalLight.GetComponent<BoxCollider>().enabled = false;
                    m_LocalThounder.GetComponent<BoxCollider>().enabled = false;
                    m_LocalIce.GetComponent<BoxCollider>().enabled = false;

                    // Stops every tracked coroutine, including a running flight or older
                    // countdown, before restarting the cloud loop and a fresh countdown.
                    foreach (KeyValuePair<string, Coroutine> kvp in m_CorList)
                    {
                        StopCoroutine(kvp.Value);
                    }
                    m_CorList["ThounderCloudTweenPosition"] = StartCoroutine(ThounderCloudTweenPosition());
                    m_CorList["CountTime"] = StartCoroutine(CountTime(db.EndTime.Ticks));
                }
                else
                {
                    ShowCountTime(false);
                }
            }
            else
            {
                ShowCountTime(false);
            }
        }
        else
        {
            ShowCountTime(false);
        }
    }

    /// <summary>
    /// Counts down in DateTime ticks, where 10,000,000 ticks are one second. Each pass recomputes
    /// the remainder from server time, so the display does not drift when waits run long.
    /// </summary>
    IEnumerator CountTime(long lFinishTime)
    {
        long lDT = lFinishTime - GData.ServerTime.Ticks;
        while (lDT > 0)
        {
            // With more than one second left it shows hours, minutes and seconds separated by
            // spaces, plays a tick sound and turns white; 3,725 seconds shows "01 02 05". In the
            // final second it shows "00 00 00" in yellow.
            if (lDT > 10000000L)
            {
                m_CountTime.text = new TimeSpan(lDT).Hours.ToString("00") + " "
                    + new TimeSpan(lDT).Minutes.ToString("00") + " "
                    + new TimeSpan(lDT).Seconds.ToString("00");
                GData.PlayAudioClip("004b");
                m_CountTime.color = Color.white;
            }
            else
            {
                m_CountTime.text = "00 00 00";
                m_CountTime.color = Color.yellow;
            }

            yield return new WaitForSeconds(1F);
            lDT = lFinishTime - GData.ServerTime.Ticks;
        }

        // Once the loop ends the label is yellow if the end time has passed and always reads "00
        // 00 00", since lDT is then zero or less.
        if (new DateTime(lFinishTime) <= GData.ServerTime)
        {
            m_CountTime.color = Color.yellow;
        }
        else
        {
            m_CountTime.color = Color.white;
        }
        if (lDT < 10000000L)
        {
            m_CountTime.text = "00 00 00";
        }

        yield break;
    }

    /// <summary>
    /// Loops forever in 0.4-second steps around a triangle starting at (0, 0). It moves down 2 per
    /// step to y = -10 (5 steps), then by (-1, +1) until y reaches -5, leaving x at -5 (5 steps),
    /// then by (+1, +1) back to (0, 0) (5 steps). One cycle takes 6 seconds. z stays at -15 because
    /// the step vectors have z 0.
    /// </summary>
    IEnumerator ThounderCloudTweenPosition()
    {
        Vector3 step1Position = new Vector3(0F, 0F, -15F);
        Vector3 step2Position = new Vector3(0F, -10F, -15F);
        Vector3 step3Position = new Vector3(-5F, -5F, -15F);
        m_ThounderCloud.transform.localPosition = step1Position;
        while (true)
        {
            while (m_ThounderCloud.transform.localPosition.y > step2Position.y)
            {
                m_ThounderCloud.transform.localPosition -= new Vector3(0F, 2F);
                yield return new WaitForSeconds(0.4F);
            }
            while (m_ThounderCloud.transform.localPosition.y < step3Position.y)
            {
                m_ThounderCloud.transform.localPosition -= new Vector3(1F, -1F);
                yield return new WaitForSeconds(0.4F);
            }
            while (m_ThounderCloud.transform.localPosition.x < step1Position.x)
            {
                m_ThounderCloud.transform.localPosition += new Vector3(1F, 1F);
                yield return new WaitForSeconds(0.4F);
            }
        }

    }

    /// <summary>
    /// Stops every tracked coroutine that is not null, including a countdown, restarts the cloud
    /// loop and records the region before the flight, so ShowStageDetail later reads the right
    /// m_Type.
    /// </summary>
    public void FlyToLocal(Vector2 vPos, _EXPLOREMAPDATA_.MapType type)
    {
        foreach (KeyValuePair<string, Coroutine> kvp in m_CorList)
        {
            if (kvp.Value != null)
                StopCoroutine(kvp.Value);
        }
        m_CorList["ThounderCloudTweenPosition"] = StartCoroutine(ThounderCloudTweenPosition());

        m_Type = type;
        m_CorList["FlyToPos"] = StartCoroutine(FlyToPos(vPos));
    }

    IEnumerator FlyToPos(Vector2 vPos)
    {
        GData.PlayAudioClip("06a2");

        // Each step moves one hundredth of the starting offset, every 0.02 seconds, so a full
        // flight takes about 2 seconds.
        float posX = (m_Fly.transform.localPosition.x - vPos.x) / 100F;
        float posY = (m_Fly.transform.localPosition.y - vPos.y) / 100F;
        // The loop continues only while both axes are more than 1 unit from the target, so it ends
        // once the axis with the smaller offset gets close. From the home position (541.7, 174.88)
        // to (462, -158) the x offset of 79.7 runs out after 99 steps, with y still about 3.3
        // short.
        while ((m_Fly.transform.localPosition.x - vPos.x) * (m_Fly.transform.localPosition.x - vPos.x) > 1F
            && (m_Fly.transform.localPosition.y - vPos.y) * (m_Fly.transform.localPosition.y - vPos.y) > 1F)
        {
            m_Fly.transform.localPosition -= new Vector3(posX, posY);
            yield return new WaitForSeconds(0.02F);
        }

        // The NPC hop starts only after the flight ends.
        m_CorList["NPC_Jump"] = StartCoroutine(NPC_Jump());

        yield break;
    }

    IEnumerator NPC_Jump()
    {
        // Region clicks are locked for the whole hop so no second flight can start mid-animation.
        m_LocalFire.GetComponent<BoxCollider>().enabled = false;
        m_LocalHell.GetComponent<BoxCollider>().enabled = false;
        m_LocalLight.GetComponent<BoxCollider>().enabled = false;
        m_LocalThounder.GetComponent<BoxCollider>().enabled = false;
        m_LocalIce.GetComponent<BoxCollider>().enabled = false;

        // First leg heads for (-84, 0, -41) in tenths of the starting offset every 0.01 seconds.
        // From home (-35, -27, -30) the step is (4.9, -2.7, 1.1), and both x and y arrive after 10
        // steps.
        float posX = (m_NPC1.transform.localPosition.x + 84F) / 10F;
        float posY = m_NPC1.transform.localPosition.y / 10F;
        float posZ = (m_NPC1.transform.localPosition.z + 41F) / 10F;
        while ((m_NPC1.transform.localPosition.x + 84F) * (m_NPC1.transform.localPosition.x + 84F) > 1F
            && m_NPC1.transform.localPosition.y * m_NPC1.transform.localPosition.y > 1F)
        {
            m_NPC1.transform.localPosition -= new Vector3(posX, posY, posZ);
            yield return new WaitForSeconds(.01F);
        }

        // Second leg heads for (-124, -100, -6), the resting point aboard; both legs end once
        // either x or y is within 1 unit.
        posX = (m_NPC1.transform.localPosition.x + 124F) / 10F;
        posY = (m_NPC1.transform.localPosition.y + 100F) / 10F;
        posZ = (m_NPC1.transform.localPosition.z + 6F) / 10F;
        while ((m_NPC1.transform.localPosition.x + 124F) * (m_NPC1.transform.localPosition.x + 124F) > 1F
            && (m_NPC1.transform.localPosition.y + 100F) * (m_NPC1.transform.localPosition.y + 100F) > 1F)
        {
            m_NPC1.transform.localPosition -= new Vector3(posX, posY, posZ);
            yield return new WaitForSeconds(.01F);
        }

        yield return new WaitForSeconds(.3F);
        m_LocalFire.GetComponent<BoxCollider>().enabled = true;
        m_LocalHell.GetComponent<BoxCollider>().enabled = true;
        m_LocalLight.GetComponent<BoxCollider>().enabled = true;
        m_LocalThounder.GetComponent<BoxCollider>().enabled = true;
        m_LocalIce.GetComponent<BoxCollider>().enabled = true;


        // Regions are clickable again before the stage details open.
        ShowStageDetail();

        yield break;
    }

    void ShowStageDetail()
    {
        // Puts the NPC back at its home position, so the next flight's hop starts from the same
        // place.
        m_NPC1.transform.localPosition = new Vector3(-35F, -27F, -30F);

        m_Choice.SetActive(true);
        m_AllClouds.ForEach(r => r.SetActive(false));
        if ((byte)m_Type == (byte)_EXPLOREMAPDATA_.MapType._TYPE_FRAME)
        {
            m_CloudFireObj.SetActive(true);
        }
        else if ((byte)m_Type == (byte)_EXPLOREMAPDATA_.MapType._TYPE_ICE)
        {
            m_CloudIceObj.SetActive(true);
        }
        else if ((byte)m_Type == (byte)_EXPLOREMAPDATA_.MapType._TYPE_COCO_ISLAND)
        {
            m_CloudLightObj.SetActive(true);
        }
        else if ((byte)m_Type == (byte)_EXPLOREMAPDATA_.MapType._TYPE_DIANHUA_PLATFORM)
        {
            m_CloudThounderObj.SetActive(true);
        }
        else if ((byte)m_Type == (byte)_EXPLOREMAPDATA_.MapType._TYPE_HELL_FLOOR)
        {
            m_CloudHellObj.SetActive(true);
        }

        // Uses the same type * 100 + level id as GoExploreStart; with no data both labels are
        // cleared and the old reward grid is left in place.
        _EXPLOREMAPDATA_ data = _GAMEDATA_<uint, _EXPLOREMAPDATA_>.GetData(Convert.ToUInt32((int)m_Type * 100 + m_FlyLevel));
        if (data == null)
        {
            m_CostTime.text = string.Empty;
            m_StageName.text = string.Empty;
        }
        else
        {
            m_CostTime.text = data.ExploreTime + " Mins";
            m_StageName.text = data.Name;

            // Destroy takes effect at the end of the frame, so childCount stays fixed during the
            // loop, and DetachChildren is needed so Reposition does not lay out the old entries.
            for (int i = 0; i < m_Grid.transform.childCount; i++)
            {
                Destroy(m_Grid.transform.GetChild(i).gameObject);
            }
            m_Grid.transform.DetachChildren();

            // For each reward entry the first positive field picks the display: reputation, then
            // money, then an item, then a hero. An entry with none of these keeps the prefab's
            // default look.
            foreach (uint id in data.ExploreID)
            {
                _EXPLOREDATA_ Sdata = _GAMEDATA_<uint, _EXPLOREDATA_>.GetData(id);
                if (Sdata == null)
                    continue;

                MapShowObj obj = GData.dataLoadManager.LoadUI<MapShowObj>("THSGUIEx/MapWnd/MapShowObj");
                obj.transform.parent = m_Grid.transform;
                obj.transform.localPosition = m_Grid.transform.localPosition;
                // 声望
                if (Sdata.FriendPoint > 0)
                {
                    obj.m_ItemObj.SetActive(true);
                    obj.m_HeroObj.SetActive(false);
                    obj.m_Frame.atlas = GData.dataLoadManager.LoadAtlas("Atlas/MapWndUI02/MapWndUI02");
                    obj.m_Frame.spriteName = "038";
                    obj.m_ItemPic.atlas = GData.dataLoadManager.LoadAtlas("Data/icon3/icon3");
                    obj.m_ItemPic.spriteName = "reputation";
                }
                else if (Sdata.Money > 0)
                {
                    obj.m_ItemObj.SetActive(true);
                    obj.m_HeroObj.SetActive(false);
                    obj.m_Frame.atlas = GData.dataLoadManager.LoadAtlas("Atlas/MapWndUI02/MapWndUI02");
                    obj.m_Frame.spriteName = "038";
                    obj.m_ItemPic.atlas = GData.dataLoadManager.LoadAtlas("Data/icon3/icon3");
                    obj.m_ItemPic.spriteName = "money";
                }
                else if (Sdata.GetItemID > 0)
                {
                    obj.m_ItemObj.SetActive(true);
                    obj.m_HeroObj.SetActive(false);
                    _ITEMDATA_ data1 = _GAMEDATA_<uint, _ITEMDATA_>.GetData(Sdata.GetItemID);
                    obj.SetMapShowObj(null, null, data1);
                }
                else if (Sdata.GetHeroID > 0)
                {
                    obj.m_ItemObj.SetActive(false);
                    obj.m_HeroObj.SetActive(true);
                    _HERODATA_ data1 = _GAMEDATA_<uint, _HERODATA_>.GetData(Sdata.GetHeroID);
                    obj.m_HeroPic.atlas = GData.dataLoadManager.LoadAtlas(data1.pAtlas);
                    obj.m_HeroPic.spriteName = data1.pSprite;
                }

                // Lets drags on an entry scroll the view it sits in.
                obj.gameObject.AddComponent<UIDragScrollView>();
            }

            m_Grid.Reposition();
            // Notifies an open tutorial window once the stage details are built.
            if (TutorialWnd.g_Instance != null)
                TutorialWnd.g_Instance.ServerResponse();
        }
    }

    /// <summary>
    /// Fills the result panel from the server's finish message, with one entry per item id that has
    /// item data; unknown ids are skipped. The grid is cleared the same way as in ShowStageDetail.
    /// </summary>
    public void Result(M2C_ExploreFinish protocol)
    {
        GData.PlayAudioClip("06b2");
        m_Result.SetActive(true);

        for (int i = 0; i < m_ResultGrid.transform.childCount; i++)
        {
            Destroy(m_ResultGrid.transform.GetChild(i).gameObject);
        }
        m_ResultGrid.transform.DetachChildren();

        foreach (uint itemid in protocol.GetItemID)
        {
            _ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(itemid);
            if (data == null)
                continue;

            MapShowObj obj = GData.dataLoadManager.LoadUI<MapShowObj>("THSGUIEx/MapWnd/MapShowObj");
            obj.transform.parent = m_ResultGrid.transform;
            obj.transform.localPosition = m_ResultGrid.transform.localPosition;

            obj.SetMapShowObj(null, null, data);

            obj.gameObject.AddComponent<UIDragScrollView>();
        }

        // Reposition lays out the new entries first so that ResetPosition resets the scroll view
        // against the new content.
        m_ResultGrid.Reposition();
        m_Scroll.ResetPosition();
    }
}
