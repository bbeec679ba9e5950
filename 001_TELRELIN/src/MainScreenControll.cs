/*
 * Runs the game's home screen: it wires the home buttons, swaps full-screen windows in and out,
 * and keeps the status bar, badges, banners and marquee up to date. Every window change uses the
 * same two steps. A handler creates the next window inactive and stores it in m_NextWnd with an
 * Action in m_NextAction. It then calls Leave on the current window or, when there is none, calls
 * NextStep directly, and NextStep decides whether the old window is pushed on m_WndStack,
 * destroyed or restored. The home layers in m_DisAbleObj are switched as a set by OpenMainScreen,
 * CloseMainScreen and OpenBattleWnd. OpenSelf is reached once WaitProtocols sees all ten arrival
 * flags set, and it starts the endless coroutines; all outgoing packets go through PostPacket to
 * OnPostPacketDelegate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Linq;
using System.Text;

/// <summary>
/// Awake stores the active instance in g_Instance, and other code reaches the controller through
/// it, for example from the newcomer claim button and from NextStep's select branch.
/// </summary>
public class MainScreenControll : MonoBehaviour
{
    // Names the windows give to m_DisAbleObj entries: 0 stage ring, 1 bottom buttons, 2 side
    // buttons, 3 chat and marquee, 4 top bar, 5 window board, 6 menu, 7 home, 8 back.
    public enum EObj { CARD_BUTTON = 0, BOTTOM_BUTTON = 1, MAIN_ICON = 6, SYSTEM_STATE_BOARD = 5, BACK_BUTTON = 8 }
    public enum OtherBtnType { RUNE = 1, QUEST = 2, SHOP = 4, OPPONENT_INFO = 5, BACK_MAIN_BTN = 7 }
    public enum BTN_OBJECT { BOT = 1, TOP = 4, TEAM = 5, SHRINK = 6, PRICKET = 8 }
    public enum DISABLEOBJ { DISABLEOBJ_BTN_HERO = 4, DISABLEOBJ_BTN_EXIT_TWO = 5, DISABLEOBJ_BTN_SUMMON = 6, DISABLEOBJ_BTN_EXIT = 7, DISABLEOBJ_BTN_BUILD = 8 }
    public enum DisAbleType { DisAble_leftTop = 4, DisAble_Work = 5, DisAble_Recruit = 6, DisAble_BackHome = 7, DisAble_MainBack = 8 }
    public static class BUTTON_GROUP { public const int OTHER_TOP_BUTTON = 2, TOWN_CHAT = 3, TOP = 4, ROLE_ICON = 6, QUICK_LINK = 7; }

    /// <summary>
    /// LoadSelfData sets m_fUpdateUITime to Time.time plus this value, and Update calls
    /// LoadSelfData only after that moment, so the status labels refresh at most once per second.
    /// </summary>
    private const float UPDATE_UI_SEC = 1f;

    /// <summary>
    /// NextStep consumes these. BACK restores the top of m_WndStack. LOAD_NEXT_WND pushes the
    /// current window and hides the home layers. LOAD_NEXT_MAIN_WND destroys the current window and
    /// the whole stack. LOAD_SELECT_WND pushes the current window but keeps the home layers
    /// visible, apart from the menu button.
    /// </summary>
    public enum Action
    {
        NONE,
        BACK,
        LOAD_NEXT_WND,
        LOAD_NEXT_MAIN_WND,
        LOAD_SELECT_WND,
    }

    /// <summary>
    /// Callbacks of this type are pushed on m_BackEvent. A click on the back button pops and runs
    /// the most recent one, and OpenMainScreen clears the stack.
    /// </summary>
    [HideInInspector]
    public delegate void BackEvent(GameObject obj);

    /// <summary>
    /// Holds windows that were current when a LOAD_NEXT_WND or LOAD_SELECT_WND transition opened
    /// another one. BACK pops the top window and resumes it. LOAD_NEXT_MAIN_WND and
    /// BackToMainScreen pop and destroy every entry.
    /// </summary>
    public Stack<BaseWnd> m_WndStack = new Stack<BaseWnd>();

    /// <summary>
    /// Indices 0 through 8 are all used by this class, so the inspector array needs at least nine
    /// entries.
    /// </summary>
    public GameObject[] m_DisAbleObj;

    public GameObject m_APResumeBtnShort;
    public GameObject m_APResumeBtn;

    /// <summary>
    /// The window currently driven by NextStep. It is null while only the home layers are showing,
    /// and in that case handlers call NextStep themselves instead of Leave.
    /// </summary>
    public BaseWnd m_NowWnd;

    public static MainScreenControll g_Instance;

    public UILabel m_MainName;
    public UILabel m_MainLevel;
    public UILabel m_MainMoney;
    public UILabel m_MainPoint;
    public UILabel m_MainAP;
    public UILabel m_MainAddTime;
    public UILabel m_MainNextExp;
    public UILabel m_Marquee;

    public UILabel m_MainShortMoney;
    public UILabel m_MainShortPoint;
    public UILabel m_MainShortAP;
    public UILabel m_MainShortAddTime;

    public UISprite m_ExpFill;

    public TweenRotation m_MenuPic;

    /// <summary>
    /// Stops AppQuit from stacking a second quit dialog on top of the first. Only IsCancle resets
    /// it.
    /// </summary>
    private bool m_IsShowTip = false;

    public bool m_IsBattle = false;
    public uint m_ActivityBattleID;
    public uint m_uBattlePoint;

    private float m_fRsLastUpdateTime = 0;

    public bool m_IsWin = false;

    /// <summary>
    /// Holds the server time of the last acknowledged daily reset. Its default of zero ticks makes
    /// the first CheckTime after 03:00 server time show the prompt.
    /// </summary>
    private DateTime m_ChangeTime = new DateTime();
    private CommonAskWnd m_ChangeTimeAsk = null;

    public GameObject m_PlayInfoWnd;

    public UISprite m_AllBG;

    public GameObject m_ChatBtn;
    //3.0
    public GameObject m_DrawBtnVer3;
    public GameObject m_ShopBtnVer3;
    public GameObject m_HeroBtnVer3;
    public GameObject m_FriendBtnVer3;
    public GameObject m_MainStageBtnVer3;
    public GameObject m_ActivityBtnVer3;
    public GameObject m_MultiBtnVer3;
    public GameObject m_CO_opBtnVer3;
    public GameObject m_QuestBtnVer3;
    public GameObject m_GiftBtnVer3;
    public GameObject m_ItemButton;
    public GameObject m_EquipBtnVer3;
    public GameObject m_TownBtnVer3;
    public GameObject m_SettingButton;
    //3.0.1
    public GameObject m_WorldBossBtn;
    public GameObject m_EncounterBtn;
    public TweenRotation m_Pointer;
    public GameObject m_Gear2;
    public GameObject m_Gear4;
    public UISprite m_HeroLeader;

    public UILabel m_NowSelectBattle;
    public UILabel m_NowSelectBattleUp;
    public UILabel m_NowSelectBattleNext;
    public UILabel m_NowSelectBattleNextNext;
    public UISprite m_NowSelectBattleIcon;
    public GameObject m_SelfDataBtn;

    /// <summary>
    /// Set once in Awake as 720 divided by the screen height in pixels, for example 0.5 on a
    /// 1440-pixel-tall screen.
    /// </summary>
    private float Yrate;

    //Loading index
    public bool isSelfProtocolHasArrived = false;
    /// <summary>
    /// WaitProtocols waits until all ten of these flags are true before it calls OpenSelf. Of the
    /// ten, only the government flag is set inside this class, in UpdateGovernmentData.
    /// </summary>
    public bool isGovernmentProtocolHasArrived = false;
    public bool isHeroProtocolHasArrived = false;
    public bool isEquipProtocolHasArrived = false;
    public bool isItemProtocolHasArrived = false;
    public bool isFriendProtocolHasArrived = false;
    public bool isTownProtocolHasArrived = false;
    public bool isBuildProtocolHasArrived = false;
    public bool isExploreProtocolHasArrived = false;
    public bool isActivityProtocolHasArrived = false;

    /// <summary>
    /// Together with m_NextWnd this is the pending transition: handlers fill both, and NextStep
    /// resets the action to NONE and clears m_NextWnd.
    /// </summary>
    public Action m_NextAction;
    public BaseWnd m_NextWnd;
    /// <summary>
    /// Starts at zero, so the first Update after the object becomes active refreshes the status bar
    /// at once.
    /// </summary>
    protected float m_fUpdateUITime;

    /// <summary>
    /// The five banner images move together. m_BannerSignS holds the matching page-indicator tabs,
    /// and RunBannerEffect sets one of them to full.
    /// </summary>
    public UISprite[] m_BannerSignS = new UISprite[5];
    public UISprite[] m_BannerPicS = new UISprite[5];

    public GameObject m_DialogTestBtn;

    /// <summary>
    /// The four stage-ring buttons built in SetMapStageDatas. List index i keeps its button, and
    /// the button's m_Pos slot (0 to 3) rotates as the ring turns. Slot 1 is the front slot that
    /// opens its window directly.
    /// </summary>
    public List<MapstageBtn> m_MapStageBtnS = new List<MapstageBtn>();

    [HideInInspector]
    public GameObject m_LHeroSD;
    [HideInInspector]
    public GameObject m_RHeroSD;
    [HideInInspector]
    public GameObject m_FightTogetherBossSD;
    private SkeletonAnimation m_LHeroAni;
    private SkeletonAnimation m_RHeroAni;
    private SkeletonAnimation m_FightTogetherBossAni;

    /// <summary>
    /// PostPacket invokes this without a null check, so it must be assigned before Init or any
    /// handler posts a packet.
    /// </summary>
    public System.Action<ProtocolBase> OnPostPacketDelegate;
    [HideInInspector]
    public Stack<BackEvent> m_BackEvent = new Stack<BackEvent>();

    public UISprite[] m_ExclamationMarkSprites;
    public MineralWindow mw;
    public GuildWindow gw;
    public ExchangeWindow ew;

    //MapStage Control
    int pos;
    long m_timeCnt;
    /// <summary>
    /// True from press to release on any ring button. While it is true, Update samples the pointer
    /// each frame and drags the ring.
    /// </summary>
    bool m_CatchPos = false;
    bool m_DragChange = false;
    public bool m_bNeedUnloadAssets;

    private bool bTurn = true;
    /// <summary>
    /// The latest pointer position while pressing. MoveMapStageButtonToMainPositionAndClick also
    /// nudges its y by 5 per frame to turn the ring without touch input.
    /// </summary>
    private Vector3 v3OnPress = Vector3.zero;
    /// <summary>
    /// The y origin of the drag. MapStageBtnSRelease moves it to the current pointer y after each
    /// slot step, so the drag offset restarts near zero.
    /// </summary>
    private Vector3 v3OnPressStart = Vector3.zero;

    public UILabel m_NewAward;
    public UISprite m_NewAwardIcon;
    public UISprite m_AwardIcon;
    /// <summary>
    /// A hand-off flag: MailAwardJump sets it once per bounce and MailEffectSmoke clears it,
    /// spawning one smoke effect.
    /// </summary>
    private bool m_MailEffectSmokeRun = false;
    /// <summary>
    /// When true, MailAwardJump bounces the gift icon. SetMailAwardIcon and OpenMainScreen turn it
    /// on; CloseMainScreen, OpenBattleWnd and an empty award count turn it off.
    /// </summary>
    private bool m_MailEffectShow = false;
    public UILabel m_FriendRequest;
    public UISprite m_FriendRequestIcon;
    public UILabel m_QuestRequest;
    public UISprite m_QuestRequestIcon;

    public UILabel m_NewComerTitle;
    public UISprite m_NewComerBar;
    public GameObject m_NewComer;
    public UISpriteAnimation m_NewComerSD;
    public UISprite m_NewComerSDStay;
    public GameObject m_NewComerDetail;
    public UILabel m_NewComerNum;
    public UISprite m_NewComerHelp;
    public GameObject m_NewComerGetBtn;
    public GameObject m_NewComerGetAward1;
    public UISprite m_NewComerGetAward1_Icon;
    public UILabel m_NewComerGetAward1_Title;
    public GameObject m_NewComerGetAwardItem;
    public UISprite m_NewComerGetAwardItem_Icon;

    public bool m_NewComerOpen = false;

    public GameObject m_Rankoj;
    public UILabel m_rankLabel;

    /// <summary>
    /// Cleared only when SetLeaderIcon actually starts the scale-in animation, so a call made while
    /// inactive or without an atlas retries the animation next time.
    /// </summary>
    private bool m_FirstShowHeroLeader = true;

    /// <summary>
    /// Wires each button to its handler before Start runs. The lambdas drop the clicked object for
    /// handlers that take no parameter. Menu, home and back are bound through m_DisAbleObj[6], [7]
    /// and [8].
    /// </summary>
    private void Awake()
    {
        g_Instance = this;
        Yrate = 720f / Screen.height;
        UIEventListener.Get(m_ChatBtn).onClick = ChatOnClick;
        //3.0
        UIEventListener.Get(m_DrawBtnVer3).onClick = DrawOnClick;
        UIEventListener.Get(m_ShopBtnVer3).onClick = ShopOnClick;
        UIEventListener.Get(m_HeroBtnVer3).onClick = HeroOnClick;
        UIEventListener.Get(m_FriendBtnVer3).onClick = FriendOnClick;
        UIEventListener.Get(m_MainStageBtnVer3).onClick = OpenMainStageWindow;
        UIEventListener.Get(m_ActivityBtnVer3).onClick = ActivityOnClick;
        UIEventListener.Get(m_MultiBtnVer3).onClick = MultiOnClick;
        UIEventListener.Get(m_CO_opBtnVer3).onClick = CO_opOnClick;
        UIEventListener.Get(m_QuestBtnVer3).onClick = QuestOnClick;
        UIEventListener.Get(m_GiftBtnVer3).onClick = GiftOnClick;
        UIEventListener.Get(m_ItemButton).onClick = (Go) => { OpenItemWnd(); };
        UIEventListener.Get(m_EquipBtnVer3).onClick = EquipOnClick;
        UIEventListener.Get(m_TownBtnVer3).onClick = TownOnClick;
        UIEventListener.Get(m_SettingButton).onClick = (Go) => { OpenSettingWindow(); };
        UIEventListener.Get(m_APResumeBtnShort).onClick = (GameObject go) => { TouchAP(); };
        UIEventListener.Get(m_APResumeBtn).onClick = (GameObject go) => { TouchAP(); };
        UIEventListener.Get(m_DisAbleObj[6]).onClick = (Go) => { OpenMenuWnd(); };
        UIEventListener.Get(m_DisAbleObj[7]).onClick = BackToMainScreen;
        UIEventListener.Get(m_DisAbleObj[8]).onClick = OnBackEvent;

        // These three windows are switched on only when their GData feature flags are set;
        // otherwise their scene state is left as it is.
        if (GData.IsMineralWar) mw.gameObject.SetActive(true);
        if (GData.IsGuild) gw.gameObject.SetActive(true);
        if (GData.IsExchange) ew.gameObject.SetActive(true);

        UIEventListener.Get(m_DialogTestBtn).onClick = ChatOnClick;
        UIEventListener.Get(m_WorldBossBtn).onClick = OnClickWorldBoss;
        UIEventListener.Get(m_EncounterBtn).onClick = OnClickEncounter;
        UIEventListener.Get(m_SelfDataBtn).onClick = OnClickSelfData;
        UIEventListener.Get(m_NewComer).onClick = OnClickOpenNewComerDetail;
    }
    /// <summary>
    /// The order matters. Leftover singleton windows are destroyed first, so tutorials and Init
    /// start from a clean state. CheckTutorial may open the draw or town window before Init runs.
    /// Init may post a battle request and return early. OpenMainScreen then shows the home layers
    /// and snaps the ring.
    /// </summary>
    private void Start()
    {
        CloseAllWnd();

        CheckTutorial();

        Init();

        string dataName = "Atlas/MainScreenUI3/MainScreenUI3";
        // Creates rotating copies of the two gear sprites at their local positions, reusing each
        // sprite's name from the shared main-screen atlas.
        RotationPicObj.CreateRotationPicObj(m_Gear2.transform.parent, m_Gear2.transform.localPosition, dataName, m_Gear2.GetComponent<UISprite>().spriteName, 1.8f);
        RotationPicObj.CreateRotationPicObj(m_Gear4.transform.parent, m_Gear4.transform.localPosition, dataName, m_Gear4.GetComponent<UISprite>().spriteName, 3.6f, false);
        OpenMainScreen();
        GameBossPlugin.g_Instance.GameBossEnterGame();
        
    }

    public void CheckNewData()
    {
        // Each badge index stands for one check on the player data, so m_ExclamationMarkSprites
        // needs at least seven entries.
        m_ExclamationMarkSprites[0].SetActive(GData.PlayerParams.IsHaveNewItemData());
        m_ExclamationMarkSprites[1].SetActive(GData.PlayerParams.IsHaveNewHeroData());
        m_ExclamationMarkSprites[2].SetActive(GData.PlayerParams.IsHaveNewEquipData());
        m_ExclamationMarkSprites[3].SetActive(GData.PlayerParams.IsHaveNewFriendData());
        m_ExclamationMarkSprites[4].SetActive(GData.PlayerParams.IsHaveNewTownData());
        m_ExclamationMarkSprites[5].SetActive(GData.PlayerParams.IsHaveNewShopData());
        m_ExclamationMarkSprites[6].SetActive(GData.PlayerParams.IsCanDraw());
    }
    /// <summary>
    /// While this is true, MainPageOnClick and MainPageBtnOnClick return immediately. Nothing in
    /// this class sets it.
    /// </summary>
    public static bool g_Lock = false;
    /// <summary>
    /// Checks the tutorial flags in a fixed priority and runs only the first one whose value is
    /// non-zero. For the DRAW and COOP flags it first opens the draw or town window, so the
    /// tutorial has its target on screen.
    /// </summary>
    public void CheckTutorial()
    {
        if (GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.MAP) != 0)
        {
            TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.MAP));
        }
        else if (GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.PARTY) != 0)
        {
            TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.PARTY));
        }
        else if (GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.DRAW) != 0)
        {
            g_Instance.DrawOnClick(null);
            TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.DRAW));
        }
        else if (GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.HEROLV) != 0)
        {
            TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.HEROLV));
        }
        else if (GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.EQUIPITEMRANK) != 0)
        {
            TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.EQUIPITEMRANK));
        }
        else if (GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TOWN) != 0)
        {
            TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TOWN));
        }
        else if (GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TOWERLIB) != 0)
        {
            TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TOWERLIB));
        }
        else if (GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.COOP) != 0)
        {
            g_Instance.TownOnClick(null);
            TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.COOP));
        }
        else if (GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TUTOR_3) != 0)
        {
            TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TUTOR_3));
        }
    }
    /// <summary>
    /// When the player still has a battle UID, only a MAPSTAGE create-battle request is sent. The
    /// method then returns before the ring buttons, badges, PvP rank request and background are set
    /// up, which leaves m_MapStageBtnS empty.
    /// </summary>
    private void Init()
    {
        if (GData.PlayerParams.m_sBattleUID != string.Empty)
        {
            C2M_CreateBattle prtcl = new C2M_CreateBattle();
            prtcl.cBattleType = (byte)BattleData.BattleType.MAPSTAGE;
            PostPacket(prtcl);
            return;
        }
        else
        {
            CheckMonthLogin();
            SetFriendRequestIcon();
            SetMapStageDatas();
            OpenWorldBossBtn();
            OpenEncounterBtn();
            OpenEncounterAward();
            PostPacket(new C2M_GetPVPRank());
        }
        // Reached only on the normal path, because the battle path returns before it.
        m_AllBG.atlas = GData.dataLoadManager.LoadAtlas("Data/MAINBG/bg01");
        m_AllBG.spriteName = "bg01";
    }

    private void Update()
    {
        // If the topmost CommonAskWnd is visible, Escape dismisses it through its black-mark
        // click. Otherwise Escape goes back one window or asks to quit.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (CommonAskWnd.g_Asks.Count > 0 && CommonAskWnd.g_Asks[CommonAskWnd.g_Asks.Count - 1].gameObject.activeSelf == true)
            {
                CommonAskWnd.g_Asks[CommonAskWnd.g_Asks.Count - 1].BlackMarkClick();
            }
            else
            {
                TouchBack();
            }
        }

        if (m_fUpdateUITime < Time.time)
        {
            LoadSelfData();
        }
        // Passing 0 makes MapStageBtnsDrag compute the offset itself as the pointer y minus the
        // press-start y.
        if (m_CatchPos)
        {
            v3OnPress = Input.mousePosition;
            MapStageBtnsDrag(0);
        }

    }

    /// <summary>
    /// Shows the yes/no quit dialog at most once at a time. IsQuit quits the application, and
    /// IsCancle re-arms the guard.
    /// </summary>
    public void AppQuit()
    {
        if (m_IsShowTip == false)
        {
            m_IsShowTip = true;
            CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(1023).pString,
                IsQuit, IsCancle, true);
        }
    }

    bool IsQuit()
    {
        Application.Quit();
        return true;
    }

    bool IsCancle()
    {
        m_IsShowTip = false;

        return true;
    }

    /// <summary>
    /// Calls Back on the current window and destroys its object. With no current window, Escape
    /// falls through to the quit prompt.
    /// </summary>
    void TouchBack()
    {
        if (m_NowWnd != null)
        {
            m_NowWnd.Back();
            Destroy(m_NowWnd.gameObject);
        }
        else
        {
            AppQuit();
        }
    }

    /// <summary>
    /// Does nothing under g_Lock or when the main page is already current. Otherwise it opens the
    /// main page as a LOAD_NEXT_MAIN_WND transition and gives it MainPageMailClick as its mail
    /// callback.
    /// </summary>
    public void MainPageOnClick(GameObject obj)
    {
        if (g_Lock == true) return;

        if (m_NowWnd is MainPageWndControl) return;

        GData.PlayAudioClip("002", null);

        m_NextWnd = MainPageWndControl.Create();
        if( m_NextWnd is MainPageWndControl )
            (m_NextWnd as MainPageWndControl).m_MailClick = MainPageMailClick;
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }
    }

    /// <summary>
    /// The same transition as MainPageOnClick, with no click argument, so other code can call it
    /// directly.
    /// </summary>
    public void MainPageBtnOnClick()
    {
        if (g_Lock == true) return;

        if (m_NowWnd is MainPageWndControl) return;

        GData.PlayAudioClip("002", null);

        m_NextWnd = MainPageWndControl.Create();
        m_NextWnd.transform.parent = transform;
        if (m_NextWnd is MainPageWndControl)
            (m_NextWnd as MainPageWndControl).m_MailClick = MainPageMailClick;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }
    }

    /// <summary>
    /// Uses LOAD_SELECT_WND, so the current window stays on m_WndStack and the home layers stay
    /// visible behind the hero selection.
    /// </summary>
    public void HeroOnClick(GameObject obj)
    {
        m_NextWnd = SelectHeroWnd.CreateSelectHeroWnd();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_SELECT_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }
    }

    /// <summary>
    /// 如果成功就會跳轉到右側的WndSelectEquip
    /// 接下來進行裝備類型的選擇
    /// </summary>
    public void EquipOnClick(GameObject obj)
    {
        // Uses the same select-style transition as HeroOnClick, so a later BACK can return to the
        // window that was open before.
        m_NextWnd = SelectEquipWnd.CreateSelectEquipWnd();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_SELECT_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }
    }

    public void ShopOnClick(GameObject obj)
    {
        // Opens ChargeWnd as a main window, which discards the current window and the whole stack.
        m_NextWnd = ChargeWnd.CreateChargeWnd();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }
    }

    /// <summary>
    /// Opens ShopWnd as a main window. CheckTutorial calls it with null because the argument is
    /// never read.
    /// </summary>
    public void DrawOnClick(GameObject obj)
    {
        m_NextWnd = ShopWnd.Create();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }
    }

    /// <summary>
    /// Has the same effect as DrawOnClick, with no click argument.
    /// </summary>
    public void OpenShopWnd()
    {
        m_NextWnd = ShopWnd.Create();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }
    }

    public void FriendOnClick(GameObject obj)
    {
        m_NextWnd = FriendWnd.Create();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }
    }

    public void SetOnClick(GameObject obj)
    {
    }

    public void MainPageMailClick()
    {
    }

    public void SetMapStageDatas()
    {
        // Creates the four ring buttons under m_DisAbleObj[0]. List index, name and starting slot
        // line up: index 0 is coop in slot 0, index 1 is main in slot 1 (the front), and so on.
        MapstageBtn mb = MapstageBtn.Create(m_DisAbleObj[0].transform);
        mb.name = "mapstage_coop";
        mb.SetPos(0);
        m_MapStageBtnS.Add(mb);

        mb = MapstageBtn.Create(m_DisAbleObj[0].transform);
        mb.name = "mapstage_main";
        mb.SetPos(1);
        m_MapStageBtnS.Add(mb);

        mb = MapstageBtn.Create(m_DisAbleObj[0].transform);
        mb.name = "mapstage_fighttogether";
        mb.SetPos(2);
        m_MapStageBtnS.Add(mb);

        mb = MapstageBtn.Create(m_DisAbleObj[0].transform);
        mb.name = "mapstage_activity";
        mb.SetPos(3);
        m_MapStageBtnS.Add(mb);

        // Buttons that are not in front first turn the ring through the coroutine. Index 1 starts
        // in front, so it opens the main stage directly; MapStageBtnSRelease reassigns these
        // handlers after every turn.
        UIEventListener.Get(m_MapStageBtnS[0].m_BG.gameObject).onClick = (x) =>
        {
            StartCoroutine(MoveMapStageButtonToMainPositionAndClick(0));
        };
        UIEventListener.Get(m_MapStageBtnS[1].m_BG.gameObject).onClick = OpenMainStageWindow;
        UIEventListener.Get(m_MapStageBtnS[2].m_BG.gameObject).onClick = (x) =>
        {
            StartCoroutine(MoveMapStageButtonToMainPositionAndClick(2));
        };
        UIEventListener.Get(m_MapStageBtnS[3].m_BG.gameObject).onClick = (x) =>
        {
            StartCoroutine(MoveMapStageButtonToMainPositionAndClick(3));
        };

        // Press comes from UIEventListener and release from UIEventDispatcher. Both are needed:
        // press starts the drag sampling and release snaps the buttons back to their slots.
        UIEventListener.Get(m_MapStageBtnS[0].m_BG.gameObject).onPress = MapStageBtnPress;
        UIEventDispatcher.Get(m_MapStageBtnS[0].m_BG.gameObject).onRelease = MapStageBtnsRelease;
        UIEventListener.Get(m_MapStageBtnS[1].m_BG.gameObject).onPress = MapStageBtnPress;
        UIEventDispatcher.Get(m_MapStageBtnS[1].m_BG.gameObject).onRelease = MapStageBtnsRelease;
        UIEventListener.Get(m_MapStageBtnS[2].m_BG.gameObject).onPress = MapStageBtnPress;
        UIEventDispatcher.Get(m_MapStageBtnS[2].m_BG.gameObject).onRelease = MapStageBtnsRelease;
        UIEventListener.Get(m_MapStageBtnS[3].m_BG.gameObject).onPress = MapStageBtnPress;
        UIEventDispatcher.Get(m_MapStageBtnS[3].m_BG.gameObject).onRelease = MapStageBtnsRelease;

        // Snaps the new buttons to the positions of their starting slots.
        MapStageBtnsRelease(null);
    }
    /// <summary>
    /// Snaps every button to its slot only while this object is active, and always clears
    /// m_DragChange.
    /// </summary>
    public void MapStageBtnsRelease(GameObject go)
    {
        if (gameObject.activeSelf)
            m_MapStageBtnS.ForEach(r => r.SetPos());
        m_DragChange = false;
    }
    /// <summary>
    /// A press records the drag origin. On release, a slot step runs only if the pointer's y
    /// differs from the last sample taken in Update.
    /// </summary>
    public void MapStageBtnPress(GameObject go, bool state)
    {
        if (state)
        {
            m_CatchPos = true;
            v3OnPressStart = Input.mousePosition;
        }
        else
        {
            m_CatchPos = false;
            if (v3OnPress.y != Input.mousePosition.y)
            {
                MapStageBtnSRelease();
            }
        }
    }

    /// <summary>
    /// Any zero argument, including the 0 passed by Update, means the offset is computed as pointer
    /// y minus start y. At 70 or more in either direction the ring steps one slot, and
    /// MapStageBtnSRelease resets the origin. The buttons are then laid out by slot with linear
    /// formulas. With an offset of 20, for example, the slot-1 button moves to (310.55, 81), slot 0
    /// to (376.4, 183.3), slot 2 to (378, -49) and slot 3 to (427, -129).
    /// </summary>
    public void MapStageBtnsDrag(float fNewPosY = -0f)
    {
        if (fNewPosY == -0f)
            fNewPosY = v3OnPress.y - v3OnPressStart.y;
        if (fNewPosY >= 70f || fNewPosY <= -70f)
        {
            m_DragChange = true;
            MapStageBtnSRelease();
            fNewPosY = Mathf.Clamp(fNewPosY, 50f, -50f);
        }
        
        // The local names follow slot, not role: tm_CoopBtn is whichever button now sits in front
        // slot 1.
        MapstageBtn tm_CoopBtn = m_MapStageBtnS.Find(r => r.m_Pos == 1);
        MapstageBtn tm_StageBtn = m_MapStageBtnS.Find(r => r.m_Pos == 0);
        MapstageBtn tm_MultiBtn = m_MapStageBtnS.Find(r => r.m_Pos == 2);
        MapstageBtn tm_ActivityBtn = m_MapStageBtnS.Find(r => r.m_Pos == 3);

        tm_CoopBtn.CloseEffect();
        tm_StageBtn.CloseEffect();
        tm_MultiBtn.CloseEffect();
        tm_ActivityBtn.CloseEffect();

        if (tm_CoopBtn.gameObject != null)
            tm_CoopBtn.gameObject.transform.localPosition = new Vector3(302.55f + Mathf.Abs((fNewPosY / 5) * 2), fNewPosY + 61, -120);
        if (tm_StageBtn.gameObject != null)
            tm_StageBtn.gameObject.transform.localPosition = new Vector3(368.4f + (fNewPosY / 5) * 2, 173.3f + (fNewPosY / 2), -20);
        if (tm_MultiBtn.gameObject != null)
            tm_MultiBtn.gameObject.transform.localPosition = new Vector3(386 - (fNewPosY / 5) * 2, -59 + (fNewPosY / 2), -25);
        if (tm_ActivityBtn.gameObject != null)
            tm_ActivityBtn.gameObject.transform.localPosition = new Vector3(443 - (fNewPosY / 5) * 4, -139 + (fNewPosY / 2), -10);
    }
    /// <summary>
    /// Turns the ring until button nIndex reaches slot 1. It moves the pointer 5 units up per frame
    /// when the slot is above 1 and down when below, so each step takes about 14 frames. Example:
    /// with pos 0, index 3 sits in slot 3; upward steps take pos to 3 and then 2, giving (2 + 3) %
    /// 4 = 1. After snapping it waits 0.6 s and opens that index's window.
    /// </summary>
    IEnumerator MoveMapStageButtonToMainPositionAndClick(int nIndex)
    {
        while (m_MapStageBtnS[nIndex].m_Pos != 1)
        {
            if (m_MapStageBtnS[nIndex].m_Pos > 1)
            {
                v3OnPress.y += 5f;
                MapStageBtnsDrag();
            }
            else if (m_MapStageBtnS[nIndex].m_Pos < 1)
            {
                v3OnPress.y -= 5f;
                MapStageBtnsDrag();
            }
            yield return null;
        }
        MapStageBtnsRelease(null);
        yield return new WaitForSeconds(0.6f);
        switch (nIndex)
        {
            case 0:
                CO_opOnClick(null);
                break;
            case 1:
                OpenMainStageWindow(null);
                break;
            case 2:
                MultiOnClick(null);
                break;
            case 3:
                ActivityOnClick(null);
                break;
        }
        yield break;
    }
    /// <summary>
    /// Decides the step direction from the front button's y against its rest height of 61: above it
    /// decrements pos and below it increments pos, wrapping inside 0..3. It then reassigns slots,
    /// so an upward drag moves every button one slot lower. Finally all clicks are rebuilt to turn
    /// first, except the new front button, which opens directly.
    /// </summary>
    public void MapStageBtnSRelease()
    {
        v3OnPressStart.y = v3OnPress.y;
        m_timeCnt = GData.ServerTime.Ticks;

        MapstageBtn tm_CoopBtn = m_MapStageBtnS.Find(r => r.m_Pos == 1);
        if (tm_CoopBtn.gameObject.transform.localPosition.y > 61f)
        {
            pos--;
        }
        else if (tm_CoopBtn.gameObject.transform.localPosition.y < 61f)
        {
            pos++;
        }

        if (pos > 3)
        {
            pos = 0;
        }

        if (pos < 0)
        {
            pos = 3;
        }

        m_MapStageBtnS[0].ChangePos(pos);
        m_MapStageBtnS[1].ChangePos((pos + 1) % 4);
        m_MapStageBtnS[2].ChangePos((pos + 2) % 4);
        m_MapStageBtnS[3].ChangePos((pos + 3) % 4);

        tm_CoopBtn = m_MapStageBtnS.Find(r => r.m_Pos == 1);
        UIEventListener.Get(m_MapStageBtnS[0].m_BG.gameObject).onClick = (x) =>
        {
            StartCoroutine(MoveMapStageButtonToMainPositionAndClick(0));
        };
        UIEventListener.Get(m_MapStageBtnS[1].m_BG.gameObject).onClick = (x) =>
        {
            StartCoroutine(MoveMapStageButtonToMainPositionAndClick(1));
        };
        UIEventListener.Get(m_MapStageBtnS[2].m_BG.gameObject).onClick = (x) =>
        {
            StartCoroutine(MoveMapStageButtonToMainPositionAndClick(2));
        };
        UIEventListener.Get(m_MapStageBtnS[3].m_BG.gameObject).onClick = (x) =>
        {
            StartCoroutine(MoveMapStageButtonToMainPositionAndClick(3));
        };

        // The front button's role comes from its stage sprite name. The position in this array
        // picks the handler, and if no name matches, index 0 and the co-op handler are used.
        string[] mapStageS = new string[] { "coop", "main_mission", "fighttogether", "activity" };

        int nSelectWndIndex = 0;
        for (int i = 0; i < mapStageS.Length; i++)
        {
            if (tm_CoopBtn.m_StagePic.spriteName == mapStageS[i])
            {
                nSelectWndIndex = i;
            }
        }

        if (nSelectWndIndex == 0)
        {
            UIEventListener.Get(tm_CoopBtn.m_BG.gameObject).onClick = CO_opOnClick;
        }
        else if (nSelectWndIndex == 1)
        {
            UIEventListener.Get(tm_CoopBtn.m_BG.gameObject).onClick = OpenMainStageWindow;
        }
        else if (nSelectWndIndex == 2)
        {
            UIEventListener.Get(tm_CoopBtn.m_BG.gameObject).onClick = MultiOnClick;
        }
        else if (nSelectWndIndex == 3)
        {
            UIEventListener.Get(tm_CoopBtn.m_BG.gameObject).onClick = ActivityOnClick;
        }
    }
    /// <summary>
    /// Opens the main stage map as a main window, then checks whether the daily month-login request
    /// is due.
    /// </summary>
    public void OpenMainStageWindow(GameObject obj)
    {
        GData.PlayAudioClip("002", null);

        m_NextWnd = MainMapWnd.CreateMainMapWnd();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }

        CheckMonthLogin();
    }

    public void ActivityOnClick(GameObject obj)
    {
        GData.PlayAudioClip("002", null);

        m_NextWnd = ActivityMapWnd.CreateActivityMapWnd();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }
    }

    /// <summary>
    /// Opens SupportMapWnd, but only when the player's maps include stage 110; otherwise it shows a
    /// notice and leaves the current window alone.
    /// </summary>
    public void MultiOnClick(GameObject obj)
    {
        GData.PlayAudioClip("002", null);

        //110關通關解鎖
        if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == 110) == null)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2010).pString,
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(2119).pString, null, null);
            return;
        }

        m_NextWnd = SupportMapWnd.CreateSupportMapWnd();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }
    }

    /// <summary>
    /// Uses the same stage-110 gate as MultiOnClick but opens FightTogetherMapWnd.
    /// </summary>
    public void CO_opOnClick(GameObject obj)
    {
        GData.PlayAudioClip("002", null);

        //110關通關解鎖
        if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == 110) == null)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2010).pString,
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(2119).pString, null, null);
            return;
        }

        m_NextWnd = FightTogetherMapWnd.CreateFightTogetherMapWnd();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }
    }

    /// <summary>
    /// Alternates half turns by looking at from.z: a pointer that last ran 0→180 next runs 180→360,
    /// then 0→180 again.
    /// </summary>
    public void PointerTurnPart()
    {
        if (m_Pointer.from.z == 0)
        {
            m_Pointer.from.z = 180f;
            m_Pointer.to.z = 360f;
        }
        else
        {
            m_Pointer.from.z = 0f;
            m_Pointer.to.z = 180f;
        }
        m_Pointer.ResetToPlay(true);
    }
    
    /// <summary>
    /// An overlay outside the NextStep flow. It does not touch m_NowWnd or the stack, and a z of
    /// -1100 draws it in front of the main window.
    /// </summary>
    public void QuestOnClick(GameObject obj)
    {
        GData.PlayAudioClip("002", null);

        QuestWnd wnd = QuestWnd.Create();
        wnd.transform.localPosition = new Vector3(wnd.transform.localPosition.x, wnd.transform.localPosition.y, -1100);
        wnd.m_MainScreenControll = this;
    }

    public void GiftOnClick(GameObject obj)
    {
        GData.PlayAudioClip("002", null);

        MailWnd.Create();
    }

    /// <summary>
    /// Loads the prefab from Resources and parents it to the main panel, outside the window stack,
    /// before Load is called.
    /// </summary>
    public void GovernmentOnClick(GameObject obj)
    {
        GData.PlayAudioClip("002", null);

        GovenmentWnd wnd = ((GameObject)Instantiate(Resources.Load("THSGUIEx/MenuWnd/GovenmentWnd"))).GetComponent<GovenmentWnd>();

        if (wnd != null)
        {
            wnd.transform.parent = GData.m_MainPanel.transform;
            wnd.m_MainScreenControll = this;
            wnd.Load();
        }
    }

    /// <summary>
    /// An overlay like QuestWnd, placed at z -1200 so it draws above the quest window.
    /// </summary>
    public void ChatOnClick(GameObject obj)
    {
        GData.PlayAudioClip("002", null);

        ChatWnd wnd = ChatWnd.Create();
        wnd.transform.localPosition = new Vector3(wnd.transform.localPosition.x, wnd.transform.localPosition.y, -1200);
        wnd.m_MainScreenControll = this;
    }

    /// <summary>
    /// The window is built by a coroutine, so the transition runs only when the callback fires.
    /// Until then m_NowWnd and m_NextWnd keep their earlier values.
    /// </summary>
    public void TownOnClick(GameObject obj)
    {
        StartCoroutine(TownWnd.CreateTownWnd(tw =>
        {
            m_NextWnd = tw;
            m_NextWnd.transform.parent = transform;
            m_NextAction = Action.LOAD_NEXT_MAIN_WND;
            m_NextWnd.gameObject.SetActive(false);

            if (m_NowWnd != null)
            {
                m_NowWnd.Leave();
            }
            else
            {
                NextStep();
            }
        }));
    }

    public void OnClickWorldBoss(GameObject obj)
    {
        m_NextWnd = WorldBossWnd.Create();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }
    }

    /// <summary>
    /// Opens only while an ACTIVITY_WORLDBOSS activity is active at server time; otherwise it shows
    /// a notice.
    /// </summary>
    public void OnClickActivityWorldBoss(GameObject obj)
    {
        var ActivityWorldBoss = GData.PlayerParams.m_Activities.Find(r => r.IsActive(GData.ServerTime) && r.type == (byte)DB_ACTIVITY_DATA.ACTIVITY_TYPE.ACTIVITY_WORLDBOSS);
        if (ActivityWorldBoss == null)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2010).pString,
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(2034).pString, null, null);
            return;
        }
        m_NextWnd = ActivityWorldBossWnd.Create();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }
    }

    public void OnClickEncounter(GameObject obj)
    {
        // SetData is called through the static instance right after Create, before the window is
        // parented or activated.
        m_NextWnd = EncounterBattleWnd.Create();
        EncounterBattleWnd.g_Instance.SetData();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }
    }

    /// <summary>
    /// Returns if a detail window already exists, so only one is shown. Party heroes are those
    /// whose party list contains the last-used party, and all equipment is passed.
    /// </summary>
    public void OnClickSelfData(GameObject go)
    {
        if (MyDataDetail.g_Instance != null)
        {
            return;
        }
        List<DB_HERO_DATA> selHero = new List<DB_HERO_DATA>();
        selHero = GData.PlayerParams.m_Heros.Values.ToList().FindAll(r => r.acParty.Contains(GData.PlayerParams.m_nLastUseParty));
        MyDataDetail data = MyDataDetail.Create();
        data.transform.localPosition = new Vector3(data.transform.localPosition.x, data.transform.localPosition.y, -1200);
        data.SetData(0, GData.PlayerParams.m_pName, GData.PlayerParams.m_iLevel,
            string.Empty, GData.PlayerParams.m_pIntro, GData.PlayerParams.m_ChatPicXid,
            selHero.ToArray(), GData.PlayerParams.m_Equips.Values.ToArray(), string.Empty);
    }

    public void OpenMenuWnd()
    {
        GData.PlayAudioClip("002", null);

        // Passes OpenMainScreen as the callback, so closing the menu can restore the home layers.
        MenuWnd.CreateMenuWnd(transform, OpenMainScreen);
    }

    /// <summary>
    /// Wobbles the menu picture by ±1 degree in eight 0.1 s steps (+1, +1, then four −1, then +1,
    /// +1) for a net rotation of zero. It then resets the rotation, opens the menu and hides the
    /// menu button.
    /// </summary>
    IEnumerator ShakeMenu()
    {
        m_MenuPic.transform.Rotate(0, 0, 1);
        yield return new WaitForSeconds(0.1f);
        m_MenuPic.transform.Rotate(0, 0, 1);
        yield return new WaitForSeconds(0.1f);
        m_MenuPic.transform.Rotate(0, 0, -1);
        yield return new WaitForSeconds(0.1f);
        m_MenuPic.transform.Rotate(0, 0, -1);
        yield return new WaitForSeconds(0.1f);
        m_MenuPic.transform.Rotate(0, 0, -1);
        yield return new WaitForSeconds(0.1f);
        m_MenuPic.transform.Rotate(0, 0, -1);
        yield return new WaitForSeconds(0.1f);
        m_MenuPic.transform.Rotate(0, 0, 1);
        yield return new WaitForSeconds(0.1f);
        m_MenuPic.transform.Rotate(0, 0, 1);
        yield return new WaitForSeconds(0.1f);
        m_MenuPic.transform.localRotation = new Quaternion();

        MenuWnd.CreateMenuWnd(transform, OpenMainScreen);
        m_DisAbleObj[6].SetActive(false);
    }

    public void OpenItemWnd()
    {
        m_NextWnd = ItemWnd.CreateItemWnd();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }
    }

    /// <summary>
    /// An overlay outside the window stack.
    /// </summary>
    public void OpenSettingWindow()
    {
        SettingWnd.Create();
    }

    /// <summary>
    /// After the transition, if the rank-up window has registered its static instance, a main hero
    /// selection with null is started in it. The same pattern repeats for the next three windows.
    /// </summary>
    public void OpenHeroRankUpWnd()
    {
        m_NextWnd = HeroRankUpWnd.CreateHeroRankUpWnd();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }

        if (HeroRankUpWnd.g_Instance != null)
        {
            HeroRankUpWnd.g_Instance.SelectMainHero(null);
        }
    }

    public void OpenHeroExceedWnd()
    {
        m_NextWnd = HeroExceedWnd.CreateHeroExceedWnd();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }

        if (HeroExceedWnd.g_Instance != null)
        {
            HeroExceedWnd.g_Instance.SelectMainHero(null);
        }
    }

    public void OpenEquipUpdateElementWnd()
    {
        m_NextWnd = EquipUpdateElementWnd.CreateEquipUpdateElementWnd();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }

        if (EquipUpdateElementWnd.g_Instance != null)
        {
            EquipUpdateElementWnd.g_Instance.OnClickMainEquip(null);
        }
    }

    public void OpenEquipRankUpWnd()
    {
        m_NextWnd = EquipRankUpWnd.CreateEquipRankUpWnd();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null)
        {
            m_NowWnd.Leave();
        }
        else
        {
            NextStep();
        }

        if (EquipRankUpWnd.g_Instance != null)
        {
            EquipRankUpWnd.g_Instance.OnClickMainEquip(null);
        }
    }

    /// <summary>
    /// Shows one prompt per daily boundary at 03:00 server time: when the last acknowledged time is
    /// before today's 03:00 and now is at or after it. With m_ChangeTime at 02:59 and the server at
    /// 03:05, the prompt opens and the method returns; otherwise it falls through to the
    /// month-login check.
    /// </summary>
    void CheckTime()
    {
        if (m_ChangeTimeAsk == null)
        {
            if (m_ChangeTime.Ticks < GData.ServerTime.Date.AddHours(3).Ticks)
            {
                if (GData.ServerTime.Ticks >= GData.ServerTime.Date.AddHours(3).Ticks)
                {
                    m_ChangeTimeAsk = CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1060).pString, ChangeOK, ChangeOK);
                    return;
                }
            }
        }
        CheckMonthLogin();
    }

    /// <summary>
    /// Both buttons of the prompt land here. Storing the current server time pushes the next prompt
    /// to the following 03:00, and a no-op request is posted before the month-login check.
    /// </summary>
    bool ChangeOK()
    {
        m_ChangeTime = GData.ServerTime;

        C2M_NothingToDo prtcl = new C2M_NothingToDo();
        PostPacket(prtcl);

        CheckMonthLogin();

        return true;
    }

    public void CloseMainScreen()
    {
        // Switches to the windowed layout: ring, bottom and side buttons and chat are hidden, the
        // top bar, board, home and back are shown, and the menu is hidden.
        m_DisAbleObj[0].SetActive(false);
        m_DisAbleObj[1].SetActive(false);
        m_DisAbleObj[2].SetActive(false);
        m_DisAbleObj[3].SetActive(false);
        m_DisAbleObj[4].SetActive(true);
        m_DisAbleObj[5].SetActive(true);
        m_DisAbleObj[6].SetActive(false);
        m_DisAbleObj[7].SetActive(true);
        m_DisAbleObj[8].SetActive(true);
        if (m_MailEffectShow)
            m_MailEffectShow = false;
    }

    public void OpenMainScreen()
    {
        // Restores the home layout that CloseMainScreen hides. It resets the ring buttons' scale
        // and slot positions, re-checks the badges, re-enables the mail bounce and clears
        // m_BackEvent, because the home screen has no back target.
        StartCoroutine(GData.SetBackgroundMusic("06", true));
        m_DisAbleObj[0].SetActive(true);
        m_MapStageBtnS.ForEach(r => r.gameObject.transform.localScale = Vector3.one);
        MapStageBtnsRelease(null);
        m_DisAbleObj[1].SetActive(true);
        m_DisAbleObj[2].SetActive(true);
        m_DisAbleObj[3].SetActive(true);
        m_DisAbleObj[4].SetActive(false);
        m_DisAbleObj[5].SetActive(false);
        m_DisAbleObj[6].SetActive(true);
        m_DisAbleObj[7].SetActive(false);
        m_DisAbleObj[8].SetActive(false);
        CheckNewData();
        m_MailEffectShow = true;
        CheckMapStageButtonsLock();
        m_BackEvent.Clear();
    }
    #region MAP STAGE UNLOCK
    /// <summary>
    /// PlayerPrefs keeps this one-time on the device: once stage 110 is present the notice appears
    /// and the key is set to "done", and later calls skip it.
    /// </summary>
    void CheckMapStageButtonsLock()
    {
        if ((PlayerPrefs.GetString("UnlockMessage").Contains("done") == false))
        {
            if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == 110) != null)
            {
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(564),
                    _STRINGDATA_.GetString(565), null, null);
                PlayerPrefs.SetString("UnlockMessage", "done");
            }
        }
    }
    #endregion
    public void OpenBattleWnd()
    {
        // Hides all nine home layers for battle and stops the mail bounce.
        m_DisAbleObj[0].SetActive(false);
        m_DisAbleObj[1].SetActive(false);
        m_DisAbleObj[2].SetActive(false);
        m_DisAbleObj[3].SetActive(false);
        m_DisAbleObj[4].SetActive(false);
        m_DisAbleObj[5].SetActive(false);
        m_DisAbleObj[6].SetActive(false);
        m_DisAbleObj[7].SetActive(false);
        m_DisAbleObj[8].SetActive(false);

        if (m_MailEffectShow)
            m_MailEffectShow = false;
    }

    /// <summary>
    /// Each branch first resets m_NextAction to NONE, so a nested call made from Open or Resume
    /// sees no pending action. BACK with a non-empty stack destroys the current window and resumes
    /// the popped one. With an empty stack it goes home when the board layer is showing and
    /// otherwise asks to quit.
    /// </summary>
    public void NextStep()
    {
        switch (m_NextAction)
        {
            case Action.BACK:
                {
                    m_NextAction = Action.NONE;
                    if (m_WndStack.Count > 0)
                    {
                        // This runs only when the stack is non-empty, which relies on m_NowWnd
                        // having been set by an earlier push transition.
                        Destroy(m_NowWnd.gameObject);

                        m_NowWnd = m_WndStack.Pop();
                        m_NowWnd.m_MainScreenControll = this;
                        m_NowWnd.Resume();
                    }
                    else
                    {
                        if (m_DisAbleObj[5].activeInHierarchy == true)
                        {
                            OpenMainScreen();
                        }
                        else
                        {
                            AppQuit();
                        }
                        return;
                    }
                }
                break;

            case Action.LOAD_NEXT_WND:
                {
                    m_NextAction = Action.NONE;
                    if (m_NowWnd != null)
                    {
                        m_WndStack.Push(m_NowWnd);
                    }

                    CloseMainScreen();

                    if (m_NextWnd != null)
                    {
                        m_NowWnd = m_NextWnd;
                        m_NowWnd.m_MainScreenControll = this;
                        m_NowWnd.gameObject.SetActive(true);
                        m_NowWnd.Open();
                    }

                    m_NextWnd = null;
                }
                break;

            case MainScreenControll.Action.LOAD_NEXT_MAIN_WND:
                {
                    m_NextAction = Action.NONE;

                    // Nothing changes when no next window was prepared; the current window and the
                    // stack are kept.
                    if (m_NextWnd != null)
                    {
                        if (m_NowWnd != null)
                        {
                            Destroy(m_NowWnd.gameObject);
                        }

                        while (m_WndStack.Count > 0) //這邊在清空裡面是否有資料，
                        {
                            BaseWnd wnd = m_WndStack.Pop();
                            if (wnd != null && wnd.gameObject != null)
                            {
                                Destroy(wnd.gameObject);
                            }
                        }

                        // The town window gets its own layout in which only the back button,
                        // m_DisAbleObj[8], remains visible.
                        if (m_NextWnd is TownWnd)
                        {
                            m_DisAbleObj[0].SetActive(false);
                            m_DisAbleObj[1].SetActive(false);
                            m_DisAbleObj[2].SetActive(false);
                            m_DisAbleObj[3].SetActive(false);
                            m_DisAbleObj[4].SetActive(false);
                            m_DisAbleObj[5].SetActive(false);
                            m_DisAbleObj[6].SetActive(false);
                            m_DisAbleObj[7].SetActive(false);
                            m_DisAbleObj[8].SetActive(true);
                        }
                        else
                        {
                            CloseMainScreen();
                        }


                        m_NowWnd = m_NextWnd;
                        m_NowWnd.m_MainScreenControll = this;
                        m_NowWnd.gameObject.SetActive(true);
                        m_NowWnd.Open();
                    }

                    m_NextWnd = null;
                }
                break;
            case MainScreenControll.Action.LOAD_SELECT_WND:
                {
                    m_NextAction = Action.NONE;
                    if (m_NowWnd != null)
                    {
                        m_WndStack.Push(m_NowWnd);
                    }

                    // Select windows appear over the home layout, which is reopened here (clearing
                    // back events and snapping the ring) before the menu button is hidden.
                    MainScreenControll.g_Instance.OpenMainScreen();
                    MainScreenControll.g_Instance.m_DisAbleObj[6].SetActive(false);

                    if (m_NextWnd != null)
                    {
                        m_NowWnd = m_NextWnd;
                        m_NowWnd.m_MainScreenControll = this;
                        m_NowWnd.gameObject.SetActive(true);
                        m_NowWnd.Open();
                    }

                    m_NextWnd = null;
                }
                break;

            default:
                m_NextAction = Action.NONE;
                break;
        }
    }

    /// <summary>
    /// Loops forever. Each pass collects the government entries whose pUrl is "Marquee". Each text
    /// starts at local x 650 and moves 1 unit left per frame until its world x plus its width is at
    /// most -640, then the next text follows. With no entries it waits one frame and collects
    /// again.
    /// </summary>
    IEnumerator ShowMarquee()
    {
        while (true)
        {
            List<DB_GOVERNMENT_DATA> marqueeDataList =
                GData.PlayerParams.m_GovernmentList.Values.ToList().FindAll(data => data.pUrl == "Marquee");

            foreach (DB_GOVERNMENT_DATA _marqueeData in marqueeDataList)
            {
                m_Marquee.text = _marqueeData.content;
                m_Marquee.transform.localPosition = new Vector3(650, 0, -10);
                yield return new WaitUntil(() =>
                {
                    m_Marquee.transform.Translate(new Vector3(-1, 0, 0));
                    return m_Marquee.transform.position.x + m_Marquee.width <= -640;
                });
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Schedules the next refresh one second ahead, then rebuilds every status label from
    /// GData.PlayerParams. Points are paid plus free points. Below the AP limit, the timer shows
    /// the time left until m_lLastAPTime plus 30 minutes as mm:ss: a last tick 12 min 30 s ago
    /// shows "17:30".
    /// </summary>
    public void LoadSelfData()
    {
        m_fUpdateUITime = Time.time + UPDATE_UI_SEC;
        {
            m_MainName.text = GData.PlayerParams.m_pName;
            m_MainLevel.text = GData.PlayerParams.m_iLevel.ToString();
            m_MainPoint.text = (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()).ToString();
            m_MainShortPoint.text = m_MainPoint.text;
            m_MainAP.text = GData.PlayerParams.GetRealAP() + "/" + GData.PlayerParams.GetEnergyLimit();
            if (GData.PlayerParams.GetRealAP() >= GData.PlayerParams.GetEnergyLimit())
            {
                m_MainAddTime.text = "00 00";
            }
            else
            {
                m_MainAddTime.text = new DateTime((GData.PlayerParams.m_lLastAPTime) + (TimeSpan.FromMinutes(30).Ticks) - GData.ServerTime.Ticks).ToString("mm:ss");
            }
            m_MainShortAP.text = m_MainAP.text;
            m_MainShortAddTime.text = m_MainAddTime.text;
            m_MainMoney.text = GData.PlayerParams.m_lMoney.ToString();
            m_MainShortMoney.text = m_MainMoney.text;
            m_MainNextExp.text = "NEXT " + (GData.PlayerParams.m_lExpHigherBoundary - GData.PlayerParams.m_lExp); ;
            // Example: with a lower bound of 100, an upper bound of 300 and 250 exp, the label
            // reads NEXT 50 and the fill is 150 / 200 = 0.75. A zero-width range fills fully, and
            // the fill is capped at 1.
            float exp = 0;
            //固定量 = 現在的Exp - 固定量的Low Exp
            float fixexp = GData.PlayerParams.m_lExp - GData.PlayerParams.m_lExpLowerBoundary;
            //固定量2 = 要到達下一等的Exp - 固定量的Exp
            float fixHigherexp = GData.PlayerParams.m_lExpHigherBoundary - GData.PlayerParams.m_lExpLowerBoundary;
            if (fixHigherexp > 0)
                exp = fixexp / fixHigherexp;
            else
                exp = 1;
            if (exp > 1)
            {
                exp = 1;
            }

            m_ExpFill.fillAmount = exp;
            // Both badges are recomputed on every one-second refresh.
            SetQuestRequestIcon();
            SetMailAwardIcon();
        }
    }

    /// <summary>
    /// Uses the hero whose heroID equals m_ChatPicXid and returns silently when there is none. To
    /// place the face, half the sprite width is subtracted from the hero's face x and the result
    /// from -300: a face x of 200 with width 300 gives -300 - 50 = -350.
    /// </summary>
    public void SetLeaderIcon()
    {
        DB_HERO_DATA heroData = GData.PlayerParams.m_Heros.Values.ToList().Find(r => r.heroID == GData.PlayerParams.m_ChatPicXid);

        if (heroData == null) return;

        // On the first show the icon is hidden here, so HeroIconScale can reveal it at a small
        // scale.
        if (m_FirstShowHeroLeader)
        {
            m_HeroLeader.gameObject.SetActive(false);
        }
        string heroFacePath = string.Format("Data/MERC/face/{0}/face", heroData.heroID);
        m_HeroLeader.atlas = GData.dataLoadManager.LoadAtlas(heroFacePath);
        m_HeroLeader.spriteName = "large-1";
        m_HeroLeader.MakePixelPerfect();
        float x = heroData.HeroData.nFacePos[0] - m_HeroLeader.width / 2f;
        float finalX = -300 - x;
        m_HeroLeader.gameObject.transform.localPosition = new Vector3(finalX, m_HeroLeader.gameObject.transform.localPosition.y,
            m_HeroLeader.gameObject.transform.localPosition.z);
        if (m_FirstShowHeroLeader && gameObject.activeSelf)
            if (m_HeroLeader.atlas != null)
            {
                m_FirstShowHeroLeader = false;
                StartCoroutine(HeroIconScale());
            }
    }
    /// <summary>
    /// Reveals the icon over several fixed steps, spawns the light effect, then grows the scale
    /// from 0.1 by 0.1 every 0.05 s until x reaches at least 1, which takes about half a second.
    /// </summary>
    IEnumerator HeroIconScale()
    {
        yield return new WaitForFixedUpdate();
        m_HeroLeader.gameObject.SetActive(true);
        yield return new WaitForFixedUpdate();
        m_HeroLeader.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        yield return new WaitForFixedUpdate();
        GData.CreateEffectObject("Data/par/Sys_effect/sys_hero_light", m_HeroLeader.transform.parent, 1f, new Vector3(-280f, -300f, -2f));
        yield return new WaitForFixedUpdate();
        while (m_HeroLeader.transform.localScale.x < 1)
        {
            m_HeroLeader.transform.localScale += new Vector3(0.1f, 0.1f, 0);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// The button shows when the global world-boss flag is set or any WORLDBOSS-type activity is
    /// active at the device's local time.
    /// </summary>
    public void OpenWorldBossBtn()
    {
        bool bActiveWorldBoss = GData.PlayerParams.m_Activities.Any(x => x.type == (byte)DB_ACTIVITY_DATA.ACTIVITY_TYPE.WORLDBOSS && x.IsActive(DateTime.Now));
        m_WorldBossBtn.SetActive(GData.IsWorldBoss || bActiveWorldBoss);
    }

    /// <summary>
    /// The button shows only when encounter data exists, its end tick is after the local current
    /// time, and the encounter feature flag is set.
    /// </summary>
    public void OpenEncounterBtn()
    {
        if (GData.PlayerParams.m_DBEncounterBattleData != null)
        {
            if (GData.PlayerParams.m_DBEncounterBattleData.lEndTime > DateTime.Now.Ticks && GData.IsEncounterBattle)
            {
                m_EncounterBtn.SetActive(true);
            }
            else
            {
                m_EncounterBtn.SetActive(false);
            }
        }
        else
        {
            m_EncounterBtn.SetActive(false);
        }
    }

    /// <summary>
    /// 打開我的遇敵戰Wnd
    /// </summary>
    public void OpenEncounterAward()
    {
        // Returns unless an Encounter award record exists with a non-zero count. Otherwise the
        // encounter window opens its win view as a main window, which replaces whatever window was
        // current.
        DB_AWARD_RECORD awardRecord = new DB_AWARD_RECORD();
        if (!GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DB_AWARD_RECORD.AWARD_TYPE.Encounter, out awardRecord)
            || awardRecord.Count == 0)
            return;
        m_NextWnd = EncounterBattleWnd.Create();
        EncounterBattleWnd.g_Instance.OpenWinWnd();
        m_NextWnd.transform.parent = transform;
        m_NextAction = Action.LOAD_NEXT_MAIN_WND;
        m_NextWnd.gameObject.SetActive(false);
        if (m_NowWnd != null)
            m_NowWnd.Leave();
        else
            NextStep();
    }

    /// <summary>
    /// Repeats LoadSelfData's label and exp-bar math without the name, the refresh timestamp or the
    /// badge updates, so callers can refresh the values at once after the data changes.
    /// </summary>
    public void UpdatePlayer()
    {
        m_MainLevel.text = GData.PlayerParams.m_iLevel.ToString();
        m_MainPoint.text = (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()).ToString();
        m_MainShortPoint.text = m_MainPoint.text;
        m_MainAP.text = GData.PlayerParams.GetRealAP() + "/" + GData.PlayerParams.GetEnergyLimit();
        if (GData.PlayerParams.GetRealAP() >= GData.PlayerParams.GetEnergyLimit())
        {
            m_MainAddTime.text = "00 00";
        }
        else
        {
            m_MainAddTime.text = new DateTime((GData.PlayerParams.m_lLastAPTime) + (TimeSpan.FromMinutes(30).Ticks) - GData.ServerTime.Ticks).ToString("mm:ss");
        }
        m_MainShortAP.text = m_MainAP.text;
        m_MainMoney.text = GData.PlayerParams.m_lMoney.ToString();
        m_MainShortMoney.text = m_MainMoney.text;
        m_MainShortAddTime.text = m_MainAddTime.text;
        m_MainNextExp.text = "NEXT " + (GData.PlayerParams.m_lExpHigherBoundary - GData.PlayerParams.m_lExp);
        float exp = 0;
        float fixHigherexp = GData.PlayerParams.m_lExpHigherBoundary - GData.PlayerParams.m_lExpLowerBoundary;
        float fixexp = GData.PlayerParams.m_lExp - GData.PlayerParams.m_lExpLowerBoundary;
        if (fixHigherexp > 0)
            exp = fixexp / fixHigherexp;
        else
            exp = 1;
        if (exp > 1)
        {
            exp = 1;
        }
        m_ExpFill.fillAmount = exp;
    }

    /// <summary>
    /// Counts award mails whose send time plus 30 days is not yet past the server time, so a mail
    /// is still counted on exactly its 30th day. The count also refreshes the main page's awards,
    /// and the bounce starts only while the home ring is visible.
    /// </summary>
    public void SetMailAwardIcon()
    {
        int n = 0;
        n += GData.PlayerParams.GetMailHaveAward().FindAll(r => r.SendTime.AddDays(30) >= GData.ServerTime).Count;
        m_NewAward.text = n.ToString();
        m_NewAward.gameObject.SetActive(n > 0);
        m_NewAwardIcon.gameObject.SetActive(n > 0);
        if (m_NowWnd is MainPageWndControl)
            (m_NowWnd as MainPageWndControl).UpdateAwards();
        if (n > 0 && !m_MailEffectShow && gameObject.activeSelf && m_DisAbleObj[0].activeSelf)
            m_MailEffectShow = true;
        else if (n <= 0)
            m_MailEffectShow = false;
    }
    /// <summary>
    /// One bounce raises the icon 2 units five times at 0.06 s intervals and squashes it at the top
    /// (width +5, height -5). It then restores the size, requests one smoke puff and drops 2 units
    /// five times at 0.1 s, about 0.8 s in all. While the bounce is off it checks again once a
    /// second.
    /// </summary>
    IEnumerator MailAwardJump()
    {
        while (true)
        {
            if (m_MailEffectShow)
            {
                for (int i = 0; i < 5; i++)
                {
                    m_AwardIcon.transform.localPosition += new Vector3(0, 2, 0);
                    if (i == 4)
                    { m_AwardIcon.width += 5; m_AwardIcon.height -= 5; }
                    yield return new WaitForSeconds(0.06f);
                }
                for (int i = 5; i > 0; i--)
                {
                    if (i == 5)
                    {
                        m_MailEffectSmokeRun = true;
                        m_AwardIcon.width -= 5; m_AwardIcon.height += 5;
                    }
                    m_AwardIcon.transform.localPosition -= new Vector3(0, 2, 0);
                    yield return new WaitForSeconds(0.1f);
                }
            }
            else
                yield return new WaitForSeconds(1f);
        }
    }
    /// <summary>
    /// Checks the flag every 0.3 s and turns each request into one gift-smoke effect under the gift
    /// button.
    /// </summary>
    IEnumerator MailEffectSmoke()
    {
        while (true)
        {
            if (m_MailEffectSmokeRun)
            {
                m_MailEffectSmokeRun = false;
                GData.CreateEffectObject("Data/par/Sys_effect/sys_gift_air", m_GiftBtnVer3.transform, 0.8f, new Vector3(0f, 0f, 1));
            }
            yield return new WaitForSeconds(0.3f);
        }
    }
    /// <summary>
    /// The badge shows the sum of the two pending friend lists and is hidden at zero.
    /// </summary>
    public void SetFriendRequestIcon()
    {
        int n = 0;
        n += GData.PlayerParams.m_CheckAddFriendList.Count;
        n += GData.PlayerParams.m_CheckFriendList.Count;
        m_FriendRequest.text = n.ToString();
        m_FriendRequest.gameObject.SetActive(n > 0);
        m_FriendRequestIcon.gameObject.SetActive(n > 0);
    }

    /// <summary>
    /// Counts the claimable quests, leaving out the newcomer types, which UpdateNewComerQuest shows
    /// instead. A quest counts when IsGetAward says so or when progress over Finval reaches 1; a
    /// Finval of 0 is treated as 1 to avoid division by zero. With 3 of 5 the ratio is 0.6, so that
    /// quest is not counted.
    /// </summary>
    public void SetQuestRequestIcon()
    {
        GData.PlayerParams.CalAward();
        var awardDatas = GData.PlayerParams.m_GetAwards
            .FindAll(r =>
                r.FinType != _AWARDDATA_.AwardFinType.GOVERNMENT_NEWCOMER_START &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_1 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_2 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_3 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_4 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_5 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_6 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_7 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_8 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_9 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_10 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_11 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_12 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_13 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_14 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_15 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_16 &&
                r.FinType != _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_17
            );
        int n = 0;
        int iCount = 0;
        foreach (_AWARDDATA_ data in awardDatas)
        {
            if (GData.PlayerParams.IsGetAward(data.id, false, ref iCount))
            {
                n++;
            }
            else
            {
                float result = ((float)iCount / (float)(data.Finval == 0 ? 1 : data.Finval));
                if (result >= 1)
                {
                    n++;
                }
            }
        }
        m_QuestRequest.text = n.ToString();
        m_QuestRequest.gameObject.SetActive(n > 0);
        m_QuestRequestIcon.gameObject.SetActive(n > 0);
    }

    /// <summary>
    /// Each click flips between the detail panel with the standing sprite and the collapsed view
    /// with the animated sprite.
    /// </summary>
    public void OnClickOpenNewComerDetail(GameObject go)
    {
        if (!m_NewComerOpen)
        {
            m_NewComerDetail.SetActive(true);
            m_NewComerOpen = true;
            m_NewComerSDStay.gameObject.SetActive(true);
            m_NewComerSD.gameObject.SetActive(false);
        }
        else
        {
            m_NewComerDetail.SetActive(false);
            m_NewComerOpen = false;
            m_NewComerSDStay.gameObject.SetActive(false);
            m_NewComerSD.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Takes the first award in m_GetAwards that is of a newcomer type and returns without touching
    /// the UI if there is none. Zero progress hides the bar and removes the claim handler.
    /// Otherwise the count is capped at Finval, and the bar width is 315 times the ratio, never
    /// below 34: 1 of 10 gives 31.5, so 34; 6 of 10 gives 189.
    /// </summary>
    public void UpdateNewComerQuest()
    {
        List<_AWARDDATA_> awardDatas = GData.PlayerParams.m_GetAwards;
        _AWARDDATA_ nowAward = awardDatas.Find(r => r.FinType == _AWARDDATA_.AwardFinType.GOVERNMENT_NEWCOMER_START ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_1 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_2 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_3 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_4 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_5 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_6 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_7 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_8 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_9 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_10 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_11 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_12 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_13 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_14 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_15 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_16 ||
            r.FinType == _AWARDDATA_.AwardFinType.NEWCOMER_QUEST_17);
        if (nowAward == null)
            return;

        m_NewComerTitle.text = nowAward.Name;

        int iCount = 0;
        bool bCanGet = GData.PlayerParams.IsGetAward(nowAward.id, false, ref iCount);
        Debug.Log(bCanGet + "-" + iCount);
        if (iCount == 0)
        {
            m_NewComerBar.gameObject.SetActive(false);
            m_NewComerSD.namePrefix = "newcomer_normal_";
            UISprite newComerSD = m_NewComerSD.GetComponent<UISprite>();
            newComerSD.spriteName = "newcomer_normal_01";
            UIEventListener.Get(m_NewComerGetBtn).onClick = null;
        }
        else
        {
            m_NewComerBar.gameObject.SetActive(true);
            int barSize = 315;
            int minSize = 34;
            // Once the goal is reached, the claim button posts C2M_SaveAward for this award with
            // cType 0 and the animation switches to the finished frames; before that the button
            // does nothing.
            if (iCount >= nowAward.Finval)
            {
                iCount = nowAward.Finval;
                UIEventListener.Get(m_NewComerGetBtn).onClick = (GameObject x) =>
                {
                    C2M_SaveAward prtcl = new C2M_SaveAward();
                    prtcl.uAwardID = nowAward.id;
                    prtcl.cType = 0;
                    g_Instance.PostPacket(prtcl);
                };
                m_NewComerSD.namePrefix = "newcomer_finish_";
                UISprite newComerSD = m_NewComerSD.GetComponent<UISprite>();
                newComerSD.spriteName = "newcomer_finish_01";
            }
            else
            {
                UIEventListener.Get(m_NewComerGetBtn).onClick = null;
                m_NewComerSD.namePrefix = "newcomer_normal_";
                UISprite newComerSD = m_NewComerSD.GetComponent<UISprite>();
                newComerSD.spriteName = "newcomer_normal_01";
            }
            float result = ((float)iCount / (float)nowAward.Finval);
            m_NewComerBar.width = (barSize * result) < minSize ? minSize : (int)(barSize * result);
        }
        UIEventListener.Get(m_NewComerHelp.gameObject).onClick = (GameObject x) =>
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString,
                nowAward.Condition);
        };
        // The label shows the capped count, so progress beyond the goal reads as Finval out of
        // Finval.
        m_NewComerNum.text = _STRINGDATA_.GetString(4804) + " " + iCount + "/" + nowAward.Finval;

        // Shows one reward: the first non-zero of Money, AP and Point, each with its own icon. If
        // none of them is set, the first item id is shown as the sprite name.
        if (nowAward.Money != 0 || nowAward.AP != 0 || nowAward.Point != 0)
        {
            m_NewComerGetAward1.SetActive(true);
            m_NewComerGetAwardItem.SetActive(false);
            if (nowAward.Money != 0)
            {
                m_NewComerGetAward1_Title.text = nowAward.Money.ToString();
                m_NewComerGetAward1_Icon.spriteName = "0066";
            }
            else if (nowAward.AP != 0)
            {
                m_NewComerGetAward1_Title.text = nowAward.AP.ToString();
                m_NewComerGetAward1_Icon.spriteName = "0091";
            }
            else if (nowAward.Point != 0)
            {
                m_NewComerGetAward1_Title.text = nowAward.Point.ToString();
                m_NewComerGetAward1_Icon.spriteName = "0055";
            }
            else if (nowAward.Reputation != 0)
            {
                m_NewComerGetAward1_Title.text = nowAward.Reputation.ToString();
                m_NewComerGetAward1_Icon.spriteName = "0033";
            }
            m_NewComerGetAward1_Icon.MakePixelPerfect();
        }
        else if (nowAward.Item.Length != 0)
        {
            m_NewComerGetAward1.SetActive(false);
            m_NewComerGetAwardItem.SetActive(true);
            m_NewComerGetAwardItem_Icon.spriteName = nowAward.Item[0].ToString();
        }
    }

    #region MONTH LOGIN
    /// <summary>
    /// Runs only when m_lTutorFlag has reached the 0x1FF threshold. The stored key is the invite id
    /// followed by a four-digit year and two-digit month and day. A request is posted when today's
    /// key differs from the stored one and no tutorial window is open, so the request is sent at
    /// most once per day after MonthLogin saves the key.
    /// </summary>
    public void CheckMonthLogin()
    {
        long iCheck = 0x1FF;
        if (GData.PlayerParams.m_lTutorFlag >= iCheck)
        {
            string str = PlayerPrefs.GetString("MonthLogin", "000");
            string str2 = GData.PlayerParams.m_pInviteId + GData.ServerTime.Year.ToString("0000") + GData.ServerTime.Month.ToString("00") + GData.ServerTime.Day.ToString("00");
            if (str != str2 && TutorialWnd.g_Instance == null)
                PostPacket(new C2M_MONTHLOGIN());
        }
    }
    public void MonthLoginDis()
    {
    }
    /// <summary>
    /// Saves the key built from the record's update date, which stops CheckMonthLogin from asking
    /// again that day, then opens the month-login prefab under the main panel.
    /// </summary>
    public void MonthLogin(DB_AWARD_RECORD AwardRecord)
    {
        MonthLoginControl tw = ((GameObject)Instantiate(Resources.Load("THSGUIEx/MainScreen/MonthLogin"))).GetComponent<MonthLoginControl>();

        if (tw != null)
        {
            DateTime dtime = new DateTime(AwardRecord.UpdateTime);
            PlayerPrefs.SetString("MonthLogin", GData.PlayerParams.m_pInviteId +
                dtime.Year.ToString("0000") + dtime.Month.ToString("00") + dtime.Day.ToString("00"));
            tw.transform.parent = GData.m_MainPanel.transform;
            tw.m_MainScreenControl = this;
            tw.Open(AwardRecord);
        }
    }
    #endregion
    #region KEEP LOGIN
    /// <summary>
    /// Opens the continuous-login prefab under the main panel with the server's award data. Unlike
    /// MonthLogin, it stores nothing in PlayerPrefs.
    /// </summary>
    public void KeepLogin(M2C_SaveAward data)
    {
        ContinueLogin tw = ((GameObject)Instantiate(Resources.Load("THSGUIEx/MainScreen/ContinueLogin"))).GetComponent<ContinueLogin>();

        if (tw != null)
        {
            tw.transform.parent = GData.m_MainPanel.transform;
            tw.m_MainScreenControl = this;
            tw.Open(data);
        }
    }
    #endregion

    /// <summary>
    /// Below the energy limit, compares the player's paid plus free points with the refill price.
    /// If there are enough it asks for confirmation, with the price in the text; if not, it shows a
    /// notice. At or above the limit it only shows a notice. This check reads m_AP, while the
    /// labels use GetRealAP.
    /// </summary>
    void TouchAP()
    {
        GData.PlayAudioClip("002", null);

        if (GData.PlayerParams.m_AP < GData.PlayerParams.GetEnergyLimit())
        {
            if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < _PRICEDATA_.GetEnergyResume())
            {
                CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString,
                                      _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString);
            }
            else
            {
                string str = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(509).pString, _PRICEDATA_.GetEnergyResume());
                CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString,
                                       str, EnegyResume);
            }
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(1093));
        }
    }
    /// <summary>
    /// Runs when the refill dialog is confirmed and only posts the request; the new AP arrives from
    /// the server.
    /// </summary>
    bool EnegyResume()
    {
        C2M_EnergyResume prtcl = new C2M_EnergyResume();
        PostPacket(prtcl);

        return true;
    }

    /// <summary>
    /// Destroys the current window, every stacked window and then any BaseWnd, active or inactive,
    /// whose parent is the main panel or this object. This catches overlays as well. OpenMainScreen
    /// then rebuilds the home layout.
    /// </summary>
    public void BackToMainScreen(GameObject obj = null)
    {
        
        if (m_NowWnd != null)
        {
            Destroy(m_NowWnd.gameObject);
        }

        while (m_WndStack.Count > 0) //這邊在清空裡面是否有資料，
        {
            BaseWnd wnd = m_WndStack.Pop();
            if (wnd.gameObject != null)
            {
                Destroy(wnd.gameObject);
            }
        }

        List<BaseWnd> list = GData.m_MainPanel.gameObject.GetComponentsInChildren<BaseWnd>(true).Where(x => x.transform.parent == GData.m_MainPanel.transform || x.transform.parent == g_Instance.gameObject.transform).ToList();
        foreach (var v in list) { Destroy(v.gameObject); }

        OpenMainScreen();
    }

    /// <summary>
    /// Runs only the most recent registered back callback and does nothing when none are left.
    /// </summary>
    public void OnBackEvent(GameObject obj)
    {
        if (m_BackEvent.Count > 0)
        {
            BackEvent e = m_BackEvent.Pop();
            e.Invoke(obj);
        }
    }

    /// <summary>
    /// Destroys any window singletons still alive, so Start begins with no leftover map, town or
    /// battle windows.
    /// </summary>
    public void CloseAllWnd()
    {
        if (CreateCharacterWnd.g_Instance != null) { Destroy(CreateCharacterWnd.g_Instance.gameObject); }

        // mapStage
        if (SelectBattleWnd.g_Instance != null) { Destroy(SelectBattleWnd.g_Instance.gameObject); }
        if (MainMapWnd.g_Instance != null) { Destroy(MainMapWnd.g_Instance.gameObject); }
        if (SupportMapWnd.g_Instance != null) { Destroy(SupportMapWnd.g_Instance.gameObject); }
        if (FightTogetherMapWnd.g_Instance != null) { Destroy(FightTogetherMapWnd.g_Instance.gameObject); }
        if (ActivityMapWnd.g_Instance != null) { Destroy(ActivityMapWnd.g_Instance.gameObject); }
        if (BattleWnd.g_Instance != null) { Destroy(BattleWnd.g_Instance.gameObject); }

        // town
        if (TownWnd.g_Instance != null) { Destroy(TownWnd.g_Instance.gameObject); }
        if (Hostel.g_Instance != null) { Destroy(Hostel.g_Instance.gameObject); }
        if (TowerWnd.g_Instance != null) { Destroy(TowerWnd.g_Instance.gameObject); }
        if (WorldBossWnd.g_Instance != null) { Destroy(WorldBossWnd.g_Instance.gameObject); }
        if (EncounterBattleWnd.g_Instance != null) { Destroy(EncounterBattleWnd.g_Instance.gameObject); }
        if (PVPWnd.g_Instance != null) { Destroy(PVPWnd.g_Instance.gameObject); }
        if (ItemWnd.g_Instance != null) { Destroy(ItemWnd.g_Instance.gameObject); }
        if (FindItemStageWnd.g_Instance != null) { Destroy(FindItemStageWnd.g_Instance.gameObject); }
        if (LibraryWnd.g_Instance != null) { Destroy(LibraryWnd.g_Instance.gameObject); }
        if (ActivityWorldBossWnd.g_Instance != null) { Destroy(ActivityWorldBossWnd.g_Instance.gameObject); }
    }

    public void PostPacket(ProtocolBase prtcl)
    {
        OnPostPacketDelegate(prtcl);
    }

    /// <summary>
    /// Casting to ProtocolBase sends generic calls to the non-generic overload instead of back to
    /// this method.
    /// </summary>
    public void PostPacket<T>(T prtcl) where T : ProtocolBase
    {
        PostPacket((ProtocolBase)prtcl);
    }

    public void closerank()
    {
        m_Rankoj.SetActive(false);
    }

    /// <summary>
    /// Polls once per frame with no timeout until every arrival flag is true, then opens the
    /// screen.
    /// </summary>
    public IEnumerator WaitProtocols()
    {
        while (!isSelfProtocolHasArrived
            || !isHeroProtocolHasArrived
            || !isGovernmentProtocolHasArrived
            || !isEquipProtocolHasArrived
            || !isItemProtocolHasArrived
            || !isFriendProtocolHasArrived
            || !isTownProtocolHasArrived
            || !isBuildProtocolHasArrived
            || !isExploreProtocolHasArrived
            || !isActivityProtocolHasArrived)
        {
            yield return null;
        }
        OpenSelf();
    }

    /// <summary>
    /// Activates the screen, removes the loading UI and fills the mail and leader icons. It also
    /// starts four endless coroutines; each call starts another copy of each.
    /// </summary>
    public void OpenSelf()
    {
        gameObject.SetActive(true);
        GData.CreateEffectObject("Data/par/Sys_effect/sys_btm_messege", m_DialogTestBtn.transform, 0f, new Vector3(0f, 0f, 1));
        GData.CreateEffectObject("Data/par/Sys_effect/sys_lamp_menu", m_HeroLeader.transform.parent, 0f, new Vector3(0f, 0f, -1), null);
        NowLoading.DestroyNowLoading();
        LoadingBoard.m_Instance.Close();
        SetMailAwardIcon();
        SetLeaderIcon();
        StartCoroutine(AutoBannerRun());
        StartCoroutine(MailAwardJump());
        StartCoroutine(MailEffectSmoke());
        StartCoroutine(ShowMarquee());
    }

    /// <summary>
    /// Marks government data as arrived, hooks dragging and release on all five banners, and fills
    /// one banner for each entry whose sort is between 11 and 15 inclusive, in the order of the
    /// dictionary's values. Banners beyond the entry count keep their earlier sprite and click
    /// handler.
    /// </summary>
    public void UpdateGovernmentData()
    {
        isGovernmentProtocolHasArrived = true;

        UIEventDispatcher.Get(m_BannerPicS[0].gameObject).onDragging = BannerDragging;
        UIEventDispatcher.Get(m_BannerPicS[1].gameObject).onDragging = BannerDragging;
        UIEventDispatcher.Get(m_BannerPicS[2].gameObject).onDragging = BannerDragging;
        UIEventDispatcher.Get(m_BannerPicS[3].gameObject).onDragging = BannerDragging;
        UIEventDispatcher.Get(m_BannerPicS[4].gameObject).onDragging = BannerDragging;

        UIEventDispatcher.Get(m_BannerPicS[0].gameObject).onRelease = BannerRelease;
        UIEventDispatcher.Get(m_BannerPicS[1].gameObject).onRelease = BannerRelease;
        UIEventDispatcher.Get(m_BannerPicS[2].gameObject).onRelease = BannerRelease;
        UIEventDispatcher.Get(m_BannerPicS[3].gameObject).onRelease = BannerRelease;
        UIEventDispatcher.Get(m_BannerPicS[4].gameObject).onRelease = BannerRelease;

        List<DB_GOVERNMENT_DATA> bannerReg =
            GData.PlayerParams.m_GovernmentList.Values.ToList().FindAll(r => r.sort >= 11 && r.sort <= 15);

        if (bannerReg.Count >= 1)
        {
            m_BannerPicS[0].atlas = GData.dataLoadManager.LoadAtlas("Data/government/government");
            m_BannerPicS[0].spriteName = bannerReg[0].uPic.ToString();
            SetBannerBtn(bannerReg[0], m_BannerPicS[0].gameObject);
        }
        if (bannerReg.Count >= 2)
        {
            m_BannerPicS[1].atlas = GData.dataLoadManager.LoadAtlas("Data/government/government");
            m_BannerPicS[1].spriteName = bannerReg[1].uPic.ToString();
            SetBannerBtn(bannerReg[1], m_BannerPicS[1].gameObject);
        }
        if (bannerReg.Count >= 3)
        {
            m_BannerPicS[2].atlas = GData.dataLoadManager.LoadAtlas("Data/government/government");
            m_BannerPicS[2].spriteName = bannerReg[2].uPic.ToString();
            SetBannerBtn(bannerReg[2], m_BannerPicS[2].gameObject);
        }
        if (bannerReg.Count >= 4)
        {
            m_BannerPicS[3].atlas = GData.dataLoadManager.LoadAtlas("Data/government/government");
            m_BannerPicS[3].spriteName = bannerReg[3].uPic.ToString();
            SetBannerBtn(bannerReg[3], m_BannerPicS[3].gameObject);
        }
        if (bannerReg.Count >= 5)
        {
            m_BannerPicS[4].atlas = GData.dataLoadManager.LoadAtlas("Data/government/government");
            m_BannerPicS[4].spriteName = bannerReg[4].uPic.ToString();
            SetBannerBtn(bannerReg[4], m_BannerPicS[4].gameObject);
        }

    }

    /// <summary>
    /// Moves the banners 5 units left each fixed step. After 50 steps (250 units) it snaps to the
    /// nearest banner and pauses 3 s.
    /// </summary>
    IEnumerator AutoBannerRun()
    {
        bool bRunRight = true;
        int count = 0;
        while (true)
        {
            BannerDragging(null, new Vector2(-5f, 0));
            count++;
            if (count >= 50)
            {
                BannerRelease(null);
                count = 0;
                yield return new WaitForSeconds(3f);
            }

            yield return new WaitForFixedUpdate();
        }
    }
    /// <summary>
    /// Shifts all five banners by the horizontal drag delta and ignores the vertical part.
    /// </summary>
    void BannerDragging(GameObject go, Vector2 delta)
    {
        m_BannerPicS[0].gameObject.transform.localPosition += new Vector3(delta.x, 0, 0);
        m_BannerPicS[1].gameObject.transform.localPosition += new Vector3(delta.x, 0, 0);
        m_BannerPicS[2].gameObject.transform.localPosition += new Vector3(delta.x, 0, 0);
        m_BannerPicS[3].gameObject.transform.localPosition += new Vector3(delta.x, 0, 0);
        m_BannerPicS[4].gameObject.transform.localPosition += new Vector3(delta.x, 0, 0);
    }

    /// <summary>
    /// Picks the banner whose local x is closest to 71, the resting point, and animates every
    /// banner by the gap. A banner at 60 gives a shift of +11.
    /// </summary>
    void BannerRelease(GameObject go)
    {
        GameObject nearObj = null;
        foreach (UISprite obj in m_BannerPicS)
        {
            if (nearObj == null)
            {
                nearObj = obj.gameObject;
            }
            else
            {
                GameObject objNow = nearObj;
                GameObject objTest = obj.gameObject;
                if (Mathf.Abs(objTest.transform.localPosition.x - 71f) < Mathf.Abs(objNow.transform.localPosition.x - 71f))
                {
                    nearObj = objTest;
                }
            }
        }

        float result = 71f - nearObj.transform.localPosition.x;
        StartCoroutine(RunBannerEffect(result, nearObj));
    }

    /// <summary>
    /// Spreads the shift over ten fixed steps, 1.1 units each for a shift of 11. It then records
    /// the chosen banner's 1-based index and moves any banner left of -500 forward by 1500, so the
    /// strip keeps cycling. Last, it fills the matching indicator tab.
    /// </summary>
    IEnumerator RunBannerEffect(float moveX, GameObject go)
    {
        int i = 0;
        moveX /= 10f;
        while (i < 10)
        {
            m_BannerPicS[0].gameObject.transform.localPosition += new Vector3(moveX, 0, 0);
            m_BannerPicS[1].gameObject.transform.localPosition += new Vector3(moveX, 0, 0);
            m_BannerPicS[2].gameObject.transform.localPosition += new Vector3(moveX, 0, 0);
            m_BannerPicS[3].gameObject.transform.localPosition += new Vector3(moveX, 0, 0);
            m_BannerPicS[4].gameObject.transform.localPosition += new Vector3(moveX, 0, 0);
            i++;

            yield return new WaitForFixedUpdate();
        }
        for (int i2 = 0; i2 < m_BannerPicS.Length; i2++)
        {
            if (m_BannerPicS[i2].gameObject == go)
            {
                m_BannerIdx = i2 + 1;
            }

            if (m_BannerPicS[i2].transform.localPosition.x < -500)
            {
                m_BannerPicS[i2].transform.localPosition += new Vector3(1500, 0, 0);
            }
        }

        for (int i3 = 0; i3 < m_BannerSignS.Length; i3++)
        {
            if (i3 + 1 == m_BannerIdx)
            {
                m_BannerSignS[i3].spriteName = "tab_full";
            }
            else
            {
                m_BannerSignS[i3].spriteName = "tab_empty";
            }
        }
        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// 1-based, so indicator tab i is full when i + 1 equals this value.
    /// </summary>
    private int m_BannerIdx = 1;

    /// <summary>
    /// A pUrl containing "http" opens that address in the browser. Otherwise the keywords "Hero",
    /// "Equip", "Draw" and "Town" bind the matching handler, and "Shop", "Stage" or any other value
    /// leaves the banner's earlier click handler in place.
    /// </summary>
    private void SetBannerBtn(DB_GOVERNMENT_DATA dbGovernmentData, GameObject bannerButton)
    {
        if (dbGovernmentData.pUrl.Contains("http"))
        {
            UIEventListener.Get(bannerButton).onClick = (GameObject click) =>
            {
                Application.OpenURL(dbGovernmentData.pUrl);
            };
        }
        else
        {
            switch (dbGovernmentData.pUrl)
            {
                case "Hero":
                    UIEventListener.Get(bannerButton).onClick = HeroOnClick;
                    break;
                case "Equip":
                    UIEventListener.Get(bannerButton).onClick = EquipOnClick;
                    break;
                case "Shop":
                    break;
                case "Draw":
                    UIEventListener.Get(bannerButton).onClick = DrawOnClick;
                    break;
                case "Town":
                    UIEventListener.Get(bannerButton).onClick = TownOnClick;
                    break;
                case "Stage":
                    break;
            }
        }
    }
}
