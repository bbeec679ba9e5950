/*
 * Runs the client side of a battle screen built on Unity and NGUI. It builds heroes, backgrounds
 * and tips from the server's create-battle data, then a per-frame coroutine (UpdateBattle) plays
 * queued server actions from m_BActionQueue. Between actions it advances projectiles, buffs and
 * cooldowns locally and draws attacks, hits, deaths and wave changes. Player input (ground taps,
 * skill tips, expressions, exit, revive) becomes C2M_PlayerAct packets, while the tutorial battle
 * builds fake heroes and plays scripted actions locally. Hero state lives in two places keyed by
 * the same hero ID, BattleHero records in m_BattleCalc and HeroObj views in m_HeroObjs, and most
 * handlers update both. Init or InitTutorialBattle sets m_BattleCalc before the loop uses it, and
 * the battle ends through BattleEnd, a result animation and a report window that destroys this
 * one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN;
using TELRELIN.Battle;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Spine;
using SkillType = TELRELIN.GameData._SKILLDATA_.SkillType;
using EffectType = TELRELIN.GameData._SKILLDATA_.EffectRange;
using SkillWho = TELRELIN.GameData._SKILLDATA_.Who;
using SkillEffect = TELRELIN.GameData._SKILLDATA_.Effect;
using EffectMsgType = TELRELIN.GameData._EFFECTDATA_.Type;
using ProType = TELRELIN.GameData._HERODATA_.ProfessionType;
using BuffClearType = TELRELIN.Battle.BattleBuff.ClearBuffType;
using CreateBattleStartType = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CreateBattle.BattleType;
using BattleType = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_PlayerAct.BattleType;
using ExpressionType = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_PlayerAct.ExpressionType;
using AutoUseType = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_PlayerAct.AutoUseType;
using BActionType = TELRELIN.Network.Protocols.GameClient.GameServer.BAction.BActionType;
using CalcState = TELRELIN.Battle.BattleCalcBase.BattleState;
using HeroState = HeroObj.HeroState;
using HeroSkillType = TELRELIN.Battle.BattleHero.SkillType;
using HeroActType = TELRELIN.Battle.BattleHero.ActType;
using TELRELIN.CommonFunction;
using Battle = TELRELIN.Battle;
using Data = TELRELIN.Data;

public class BattleWnd : MonoBehaviour
{
    // The start type sent in C2M_BattleStart.cStartType for each C2M_CreateBattle result:
    // Success creates (0), JoinBattle joins (1), Reload reloads (2).
    public enum BType : byte { BT_ATODUNGEON = 0, BT_TUTORIAL = 1, BT_PVP = 2 }

    /// <summary>
    /// Battle lengths in seconds. CountDown uses all three for its last-ten-seconds label, with
    /// Battle_Arena taking BATTLE_PVP_TIME_S; UpDataEncounterSec uses the encounter value for the
    /// always-running seconds label.
    /// </summary>
    private const float BATTLE_ENCOUNTER_TIME_S = 180f;
    private const float BATTLE_WORLDBOSS_TIME_S = 90f;
    private const float BATTLE_PVP_TIME_S = 90f;

    /// <summary>
    /// Particle prefab paths for buff visuals. SetBuffEffect picks one path per SkillEffect, and
    /// tBuffEffectDic gives each path a slot number.
    /// </summary>
    private const string BUFF_EFFECT_POI = "Data/par/Skill/00/01";
    private const string BUFF_EFFECT_FRE = "Data/par/Skill/00/02";
    private const string BUFF_EFFECT_PET = "Data/par/Skill/00/03";
    private const string BUFF_EFFECT_DEA = "Data/par/Skill/00/04";
    private const string BUFF_EFFECT_DIZ = "Data/par/Skill/00/05";
    private const string BUFF_EFFECT_PAR = "Data/par/Skill/00/06";
    private const string BUFF_EFFECT_DEF = "Data/par/Skill/00/07";
    private const string BUFF_EFFECT_ATK = "Data/par/Skill/00/08";
    private const string BUFF_EFFECT_SIL = "Data/par/Skill/00/09";
    private const string BUFF_EFFECT_LES = "Data/par/Skill/00/10";
    private const string BUFF_EFFECT_CRI = "Data/par/Skill/00/11";
    private const string BUFF_EFFECT_ADD = "Data/par/Skill/00/12";
    private const string BUFF_EFFECT_ADDC = "Data/par/Skill/00/13";
    private const string BUFF_EFFECT_VAM = "Data/par/Skill/00/14";
    private const string BUFF_EFFECT_CLE = "Data/par/Skill/00/15";
    private const string BUFF_EFFECT_FEA = "Data/par/Skill/00/16";
    private const string BUFF_EFFECT_REP = "Data/par/Skill/00/17";
    private const string BUFF_EFFECT_INV = "Data/par/Skill/00/sp02";
    private const string BUFF_EFFECT_PHY = "Data/par/Skill/00/sp03";
    private const string BUFF_EFFECT_MAG = "Data/par/Skill/00/sp04";
    private const string BUFF_EFFECT_CHG = "Data/par/Skill/00/sp01";

    /// <summary>
    /// Maps each buff particle path to a one-byte slot, used as the key of HeroObj.m_BuffEffectIDs
    /// so a hero tracks at most one timed particle per slot. A path that is not in this table gets
    /// 0 from TryGetValue, the same slot as BUFF_EFFECT_POI.
    /// </summary>
    private static readonly Dictionary<string, byte> tBuffEffectDic = new Dictionary<string, byte>
    {
        {BUFF_EFFECT_POI, 0},
        {BUFF_EFFECT_FRE, 1},
        {BUFF_EFFECT_PET, 2},
        {BUFF_EFFECT_DEA, 3},
        {BUFF_EFFECT_DIZ, 4},
        {BUFF_EFFECT_PAR, 5},
        {BUFF_EFFECT_DEF, 6},
        {BUFF_EFFECT_ATK, 7},
        {BUFF_EFFECT_SIL, 8},
        {BUFF_EFFECT_LES, 9},
        {BUFF_EFFECT_CRI, 10},
        {BUFF_EFFECT_ADD, 11},
        {BUFF_EFFECT_ADDC, 12},
        {BUFF_EFFECT_VAM, 13},
        {BUFF_EFFECT_CLE, 14},
        {BUFF_EFFECT_FEA, 15},
        {BUFF_EFFECT_REP, 16},
        {BUFF_EFFECT_INV, 17},
        {BUFF_EFFECT_PHY, 18},
        {BUFF_EFFECT_MAG, 19},
        {BUFF_EFFECT_CHG, 20}
    };

    /// <summary>
    /// Spawns a particle prefab under parentTransform after startDelay seconds and destroys it once
    /// its deadline passes. With keepKey the deadline is kept in m_EffectDestoryTime under a fresh
    /// key, so other code can shorten it (ClearBuff writes Time.time) or extend it
    /// (SetBuffEffectSubFunc, wave changes). When aHeroObj is also given, that key is filed in the
    /// hero's m_BuffEffectIDs under the path's slot, which lets a repeated buff refresh the
    /// particle instead of adding another. Without keepKey the deadline is a local value that no
    /// other method can reach.
    /// </summary>
    private IEnumerator SetShowEffect(string dataPathName, Transform parentTransform,
        Vector3 objectVec, float destoryTime, HeroObj aHeroObj = null, float startDelay = 0f, bool keepKey = true)
    {
        // A delayed start lets one effect follow another, as CalcBattleExplode does with its
        // second particle.
        if (startDelay > 0f)
            yield return new WaitForSeconds(startDelay);

        // A failed load ends the coroutine and nothing is shown.
        GameObject effectObj = GData.dataLoadManager.LoadObject(dataPathName);
        if (effectObj == null)
        {
            Destroy(effectObj);
            yield break;
        }
        // The loaded asset serves as a template; the clone is what is placed, tracked and later
        // destroyed.
        effectObj = Instantiate(effectObj) as GameObject;
        NGUITools.SetLayer(effectObj, LayerMask.NameToLayer("Main"));
        effectObj.SetActive(true);
        effectObj.transform.parent = parentTransform;
        effectObj.transform.localPosition = objectVec;
        RenderQueueController.AddRenderQueueController(effectObj);
        if (keepKey)
        {
            // The key comes from a counter that only grows, and this method never removes entries,
            // so a key stays valid for later writes by other methods.
            m_EffectDestoryTime.Add(m_DestoryTimeKey, Time.time + destoryTime);
            int tKey = m_DestoryTimeKey;
            m_DestoryTimeKey++;
            if (aHeroObj != null)
            {
                byte type = 0;
                tBuffEffectDic.TryGetValue(dataPathName, out type);
                // Dictionary.Add throws if this slot is already taken on the hero;
                // SetBuffEffectSubFunc checks the slot first and extends the existing deadline
                // instead of calling here.
                aHeroObj.m_BuffEffectIDs.Add(type, tKey);
            }
            // The condition re-reads the dictionary every frame, so a deadline changed after
            // spawning still counts. Setting it to Time.time, for example, ends the wait on the
            // next frame.
            yield return new WaitUntil(() => Time.time > m_EffectDestoryTime[tKey]);
            if (aHeroObj != null)
            {
                byte type = 0;
                tBuffEffectDic.TryGetValue(dataPathName, out type);
                // Frees the slot so the next buff of this kind starts a new particle.
                aHeroObj.m_BuffEffectIDs.Remove(type);
            }
        }
        else
        {
            // A fixed local deadline: this effect cannot be cut short or extended from outside.
            float t = Time.time + destoryTime;
            yield return new WaitUntil(() => Time.time > t);
        }
        // Unity's overloaded null check also catches an object already destroyed along with its
        // parent.
        if (effectObj != null)
            Destroy(effectObj);
    }

    /// <summary>
    /// The one live battle window. CreateBattleWnd and CreateTutorialBattleWnd set it and return
    /// early while it is non-null.
    /// </summary>
    public static BattleWnd g_Instance;
    public UISprite m_BattleBG_1;
    public TweenPosition m_TPBattleBG_1;
    public UISprite m_BattleBG_2;
    public TweenPosition m_TPBattleBG_2;

    public TweenPosition m_ChangeWave;
    public TweenPosition m_ChangeWave_2;
    public TweenPosition m_ChangeWave_3;

    public GameObject m_BtnArea;
    public GameObject m_SetBtn;
    public GameObject m_ExpressionBtn;
    public UISprite m_ExpressionPic;
    public GameObject[] m_Expressions;
    public UISprite[] m_ExpressionsPic;
    public TweenPosition[] m_ExpressionTweens;

    public GameObject m_StartBattleBtn;
    public UISprite m_StartMask;
    public UISprite m_StartFontPic;
    public UILabel m_JoinLabel;
    public GameObject m_SkillDetailObj;
    public UILabel m_SkillNameLabel;
    public UILabel m_SkillDetailLabel;

    public GameObject m_ExitWnd;
    public UILabel m_BoxNumLabel;
    public GameObject m_YesExitBtn;
    public GameObject m_NoExitBtn;

    public UILabel m_TreasureLabel;
    public UILabel m_WaveLabel;

    public GameObject m_EffectArea;
    public GameObject m_HeroObjArea;
    public UIGrid m_BattleHeroTipGrid;
    public UIGrid m_OtherPlayerTipGrid;

    public UISprite m_WinReport;
    public UISprite m_LoseReport;
    public GameObject m_MonsterSupportHint;

    public GameObject m_WorldBoss;
    public MapShowObj m_BossObj;
    public UISprite m_BossHPSprite;
    public UILabel m_BossHPNum;
    public UILabel m_TeamAccouNum;
    /// <summary>
    /// Boss maximum HP, taken from the last entry of the monster's HP table; it is the denominator
    /// of the boss HP bar.
    /// </summary>
    float m_WorldBossMaxHP;

    public GameObject m_Encounter;
    public UILabel m_EncounterSec;
    public UILabel m_CountDown;

    TELRELIN.GameData._MAPAREADATA_ m_MapAreaData;
    TELRELIN.GameData._MAPDATA_ m_MapData;

    Battle.BattleCalcClient m_BattleCalc;
    /// <summary>
    /// Zero-based index of the current wave. CalcBattleShowHeroData increments it at a wave change,
    /// and the wave label shows it plus one.
    /// </summary>
    int m_NowWave;
    /// <summary>
    /// Background sprite data, one entry per wave; its length is the wave count for this map and
    /// difficulty.
    /// </summary>
    WaveBGData[] m_WaveBGDatas;

    /// <summary>
    /// Chest pickups in this battle, shown in the treasure label and in the exit dialog.
    /// </summary>
    int m_TreasureNum;
    /// <summary>
    /// Remaining join wait in DateTime ticks (10,000,000 per second). JoinTimeLabel counts it down,
    /// and StartReady checks whether it is still positive.
    /// </summary>
    long m_lWaitPlayerJoinTime;

    /// <summary>
    /// Next key for m_MagicObjs. It only increases, so keys are never reused within one window.
    /// </summary>
    long m_MagicKeyCount;

    /// <summary>
    /// Server battle actions waiting to be played. They are filled from outside and drained in
    /// order by UpdateBattle.
    /// </summary>
    public Queue<BAction> m_BActionQueue = new Queue<BAction>();

    /// <summary>
    /// Cut-ins created so far. Each new one is moved 5 units of z per earlier entry in its list, so
    /// overlapping cut-ins never share a depth.
    /// </summary>
    List<BattleHeroCutIn> m_BHeroCutInS = new List<BattleHeroCutIn>();
    List<BattleOtherPlayerSkillCutIn> m_BHeroOtherCutInS = new List<BattleOtherPlayerSkillCutIn>();
    List<BattleOtherPlayerAddCutIn> m_BHeroOtherAddCutInS = new List<BattleOtherPlayerAddCutIn>();

    /// <summary>
    /// View objects for every hero and monster, keyed by the same hero ID as
    /// m_BattleCalc.m_LeftHeros and m_RightHeros. Dead heroes stay here; only dead monsters are
    /// removed, during a wave change.
    /// </summary>
    public Dictionary<long, HeroObj> m_HeroObjs = new Dictionary<long, HeroObj>();
    /// <summary>
    /// Projectiles keyed by the lTarHeroID of the SHOT_ARROW action that created them; the destroy
    /// form of that action finds them by the same key.
    /// </summary>
    Dictionary<long, FlyObj> m_FlyObjs = new Dictionary<long, FlyObj>();
    /// <summary>
    /// Tips exist only for heroes owned by the logged-in player; heroes of other players get
    /// entries in m_OtherPlayerTips instead.
    /// </summary>
    List<BattleHeroTip> m_BattleHeroTips = new List<BattleHeroTip>();
    Dictionary<long, OtherPlayerTip> m_OtherPlayerTips = new Dictionary<long, OtherPlayerTip>();
    /// <summary>
    /// Skill area markers keyed by m_MagicKeyCount. Each HeroObj lists the keys it owns in
    /// m_MagicobjKeys so they can be removed with the hero's action.
    /// </summary>
    public Dictionary<long, MagicObj> m_MagicObjs = new Dictionary<long, MagicObj>();


    /// <summary>
    /// Kept from BattleEnd so the report windows can be opened when the result animation is
    /// clicked.
    /// </summary>
    M2C_BattleEnd m_BattleEndProtocol;

    /// <summary>
    /// isExpressionOpen means the panel is closed and the next press opens it; isExpressionShow
    /// blocks input while an open or close animation runs.
    /// </summary>
    bool isExpressionOpen = true;
    bool isExpressionShow;

    /// <summary>
    /// Ticks of the last processed action or battle start. UpdateBattle treats 30 s (300,000,000
    /// ticks) without a new value as idle.
    /// </summary>
    long m_ActionTime;
    /// <summary>
    /// Whole seconds elapsed in the battle loop. UpdateBattle adds to it and the countdown labels
    /// read it.
    /// </summary>
    double fPassSec = 0;

    /// <summary>
    /// Counter that gives each keyed effect in SetShowEffect its own entry; the dictionary below
    /// holds a Time.time deadline for each key.
    /// </summary>
    int m_DestoryTimeKey;
    Dictionary<int, float> m_EffectDestoryTime = new Dictionary<int, float>();

    /// <summary>
    /// Passed to the win report window. SetPlayerPrefs sets it from whether the cleared map was
    /// new, and opening a win report clears it.
    /// </summary>
    bool m_IsLastMapNew = true;
    int nowExpressionPage = 1;
    /// <summary>
    /// Sprite names for each page of expression buttons, one per button. The fifth entry is empty,
    /// and OnExpressions ignores index 4.
    /// </summary>
    readonly Dictionary<int, string[]> m_ExpressionPics = new Dictionary<int, string[]>()
    {
        {1, new string[]{"Happy", "Angry", "Sad", "NoWord", string.Empty}}
    };

    public GameObject m_OnTouchGround;

    /// <summary>
    /// Hero ID that ground taps move; 0 means none. SetHeroDeath resets it when that hero dies.
    /// </summary>
    long m_MainCtrlHero;
    /// <summary>
    /// Running total of hit effects from attackers not on the right side. Damage is negative, and
    /// it is shown negated as team damage on the world-boss panel.
    /// </summary>
    int m_HeroHurt;
    public SceneEffect m_SceneEffect;

    /// <summary>
    /// Scale from screen pixels to the 1280×720 UI space. It is computed once when the component is
    /// constructed, so a later resolution change is not reflected.
    /// </summary>
    float m_Xrate = 1280f / Screen.width;
    float m_Yrate = 720f / Screen.height;

    /// <summary>
    /// Opens a battle from the server's create-battle reply. It shows the loading board, loads the
    /// window prefab asynchronously, prepares the level-up effect, then runs Init; it does nothing
    /// if a window already exists.
    /// </summary>
    public static IEnumerator CreateBattleWnd(M2C_CreateBattle protocol, byte startType)
    {
        if (g_Instance != null)
            yield break;
        yield return LoadingBoard.CreateLoadingBoard();
        yield return GData.dataLoadManager.LoadUIAsync<BattleWnd>("THSGUIEx/BattleWnd/BattleWnd",
            (BattleWnd wnd) =>
            {
                g_Instance = wnd;
            }
        );
        AlertWndForLVUP.InitLvUpEffectObj();
        yield return g_Instance.Init(protocol, startType);
    }

    /// <summary>
    /// Builds the battle from the create-battle protocol: the calculation object, per-wave
    /// backgrounds, hero objects and tips, and the world-boss or encounter panel. It then tells the
    /// server the client is ready with C2M_BattleStart, unless a tutorial step takes that reply
    /// locally. A null protocol or missing map data ends it early, with the window only partly set
    /// up.
    /// </summary>
    public IEnumerator Init(M2C_CreateBattle protocol, byte startType)
    {
        transform.SetParent(GData.m_MainPanel.transform);
        MainScreenControll.g_Instance.OpenBattleWnd();
        if (protocol == null)
            yield break;

        m_TPBattleBG_1.duration = 1f;
        m_TPBattleBG_2.duration = 1f;
        // Every later check of battle type, state and difficulty reads this object.
        m_BattleCalc = new Battle.BattleCalcClient(protocol.sBattleUID, protocol.cMapDifficulty,
            protocol.cBattleType);
        // Awaken battles have no expression button.
        m_ExpressionBtn.SetActive(m_BattleCalc.m_BattleType != CreateBattleStartType.Battle_Awaken);
        m_NowWave = protocol.iNowWave;
        m_MapData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAPDATA_>.GetData(protocol.uMapID);
        if (m_MapData == null)
            yield break;
        m_MapAreaData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAPAREADATA_>.GetData(m_MapData.uAreaXID);
        if (m_MapAreaData == null)
            yield break;
        m_SkillDetailObj.SetActive(false);
        m_StartBattleBtn.SetActive(false);
        m_StartMask.SetActive(false);

        // One entry per wave of the chosen difficulty; the wave count comes from that difficulty's
        // monster-creation list.
        m_WaveBGDatas = new WaveBGData[m_MapData.aMapWaveData[m_BattleCalc.m_MapDifficulty].m_MonsterCreate.Count];
        TELRELIN.GameData._MAPBGDATA_ mapBGData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAPBGDATA_>.GetData(m_MapData.uMapBGXID);
        for (int i = 0; i < m_WaveBGDatas.Count(); i++)
        {
            WaveBGData waveBGData = new WaveBGData();
            waveBGData.wave = i;
            // Picks a background for each wave. With four waves and a second middle set, wave 0
            // gets the start sprite, wave 1 (odd) middle 2, wave 2 (even) middle 1 and wave 3 the
            // end sprite. With a single wave the start sprite wins, because this branch is tested
            // first.
            if (i == 0)
            {
                waveBGData.pAtlas = mapBGData.pStartAtlas;
                waveBGData.pSprite = mapBGData.pStartSprite;
            }
            else if (i + 1 == m_WaveBGDatas.Count())
            {
                waveBGData.pAtlas = mapBGData.pEndAtlas;
                waveBGData.pSprite = mapBGData.pEndSprite;
            }
            else if (mapBGData.pMidAtlas2 == string.Empty)
            {
                waveBGData.pAtlas = mapBGData.pMidAtlas1;
                waveBGData.pSprite = mapBGData.pMidSprite1;
            }
            else if (i % 2 == 0)
            {
                waveBGData.pAtlas = mapBGData.pMidAtlas1;
                waveBGData.pSprite = mapBGData.pMidSprite1;
            }
            else
            {
                waveBGData.pAtlas = mapBGData.pMidAtlas2;
                waveBGData.pSprite = mapBGData.pMidSprite2;
            }
            m_WaveBGDatas[i] = waveBGData;
        }
        // Loads the current wave into BG_1 and the next into BG_2 before any transition runs.
        SetBattleBG(true);

        // Heroes must be registered in m_BattleCalc before SetHeroObjs runs, because it skips any
        // sent hero it cannot find there.
        m_BattleCalc.SetBattleHero(protocol.aBSHero);
        yield return SetHeroObjs(protocol.aBSHero, false);

        // The exit button is hidden for PVP and friend battles, which OnYesExitBtn also refuses.
        m_SetBtn.SetActive(m_BattleCalc.m_BattleType != CreateBattleStartType.Battle_PVP &&
            m_BattleCalc.m_BattleType != CreateBattleStartType.Battle_Friend);
        if (m_BattleCalc.m_BattleType == CreateBattleStartType.Battle_WorldBoss)
        {
            m_WorldBoss.SetActive(true);
            TELRELIN.GameData._MONSTERDATA_ monster = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MONSTERDATA_>.GetData(m_MapData.uBoss);
            if (monster != null)
            {
                m_BossObj.SetMapShowObj(null, monster, null, null);
                // ElementAtOrDefault returns 0 for an empty HP table instead of throwing on index
                // −1.
                m_WorldBossMaxHP = monster.iHP.ElementAtOrDefault(monster.iHP.Length - 1);
                SetWorldBossHPInfo(GData.PlayerParams.m_MonsterBoss.iBossHP, 0);
            }
        }
        else if (m_BattleCalc.m_BattleType == CreateBattleStartType.Battle_Encounter)
        {
            m_Encounter.SetActive(true);
            m_EncounterSec.text = BATTLE_ENCOUNTER_TIME_S.ToString();
        }
        // Shown one-based: wave index 0 of 3 reads 1/3.
        m_WaveLabel.text = (m_NowWave + 1) + "/" + m_WaveBGDatas.Count();

        // Outside the tutorial the start request always goes out. A tutorial step waiting for
        // Send_FirstBattleStart is answered locally and the loading board hidden; any other
        // tutorial step hides the tutorial window and sends as usual.
        if (TutorialWnd.g_Instance == null)
        {
            C2M_BattleStart tSend = new C2M_BattleStart();
            tSend.cStartType = startType;
            MainScreenControll.g_Instance.PostPacket(tSend);
        }
        else if (TutorialWnd.g_Instance.TutorialXML.pSendMessage == "Send_FirstBattleStart")
        {
            TutorialWnd.g_Instance.ServerResponse();
            LoadingBoard.m_Instance.SetActive(false);
        }
        else
        {
            TutorialWnd.g_Instance.gameObject.SetActive(false);
            C2M_BattleStart tSend = new C2M_BattleStart();
            tSend.cStartType = startType;
            MainScreenControll.g_Instance.PostPacket(tSend);
        }
        // Background music is a random track number from GetRandomInt(7, 15), formatted with two
        // digits.
        yield return GData.SetBackgroundMusic(Utility.GetRandomInt(7, 15).ToString("00"), false);
        m_SceneEffect = GetComponent<SceneEffect>();
        m_SceneEffect.SetData(m_MapData.stSceneEffect, transform);
    }

    /// <summary>
    /// Confirms leaving the battle. PVP and friend battles cannot be left here, and the request is
    /// only handled when CanClickBtn(3) allows it. The exit packet goes out only during the battle
    /// loop, but the dialog closes either way.
    /// </summary>
    void OnYesExitBtn(GameObject obj)
    {
        if (m_BattleCalc.m_BattleType == CreateBattleStartType.Battle_PVP ||
            m_BattleCalc.m_BattleType == CreateBattleStartType.Battle_Friend)
            return;
        if (GData.PlayerParams.CanClickBtn(3))
        {
            C2M_PlayerAct tBattleExit = new C2M_PlayerAct();
            tBattleExit.cType = (byte)BattleType.BattleExit;
            if (m_BattleCalc.m_BattleState == CalcState.State_Loop)
                MainScreenControll.g_Instance.PostPacket(tBattleExit);
            m_ExitWnd.SetActive(false);
        }
    }

    void OnNoExitBtn(GameObject obj)
    {
        m_ExitWnd.SetActive(false);
    }

    /// <summary>
    /// Turns a tap on the battlefield into a move order for the controlled hero. Screen pixels
    /// become 1280×720 UI coordinates centred on the origin: on a 1920-wide screen, x = 960 gives
    /// 960 × 1280 / 1920 − 640 = 0. Nothing happens without a controlled hero that is still alive.
    /// </summary>
    void OnTouchGround(GameObject obj)
    {
        HeroObj heroObj = null;
        if (m_MainCtrlHero == 0 || !m_HeroObjs.TryGetValue(m_MainCtrlHero, out heroObj))
            return;
        if (heroObj == null || heroObj.m_iHP <= 0)
            return;
        Vector3 thitPos = Input.mousePosition;
        float tx = thitPos.x * m_Xrate - 640f;
        float ty = thitPos.y * m_Yrate - 360f;
        GetHeroMove(m_MainCtrlHero, new Vector3(tx, ty, 0));
    }

    /// <summary>
    /// Toggles the expression panel. Presses are ignored while an animation runs, and opening first
    /// fills the buttons from the current page's sprite names.
    /// </summary>
    void OnExpressionBtn(GameObject obj)
    {
        if (isExpressionShow)
        {
            return;
        }
        if (isExpressionOpen)
        {
            string[] tPic;
            if (m_ExpressionPics.TryGetValue(nowExpressionPage, out tPic))
            {
                for (int i = 0; i < m_ExpressionsPic.Count(); i++)
                {
                    m_ExpressionsPic[i].spriteName = tPic[i];
                }
                StartCoroutine(ShowExpression());
                isExpressionOpen = false;
            }
        }
        else
        {
            StartCoroutine(CloseExpression());
            isExpressionOpen = true;
        }
    }

    /// <summary>
    /// Opens the buttons one after another, starting each tween when the previous one is half done,
    /// then switches the toggle icon.
    /// </summary>
    IEnumerator ShowExpression()
    {
        isExpressionShow = true;
        for (int i = 0; i < 5; i++)
        {
            m_Expressions[i].SetActive(true);
            m_ExpressionTweens[i].ResetToPlay(true);
            yield return new WaitForSeconds(m_ExpressionTweens[i].duration / 2f);
        }
        m_ExpressionPic.spriteName = "ExpressionOff";
        isExpressionShow = false;
    }

    /// <summary>
    /// Reverse of ShowExpression: it closes from the last button to the first and hides each one
    /// after half its tween.
    /// </summary>
    IEnumerator CloseExpression()
    {
        isExpressionShow = true;
        for (int i = 4; i >= 0; i--)
        {
            m_ExpressionTweens[i].ResetToPlay(false);
            yield return new WaitForSeconds(m_ExpressionTweens[i].duration / 2f);
            m_Expressions[i].SetActive(false);
        }
        m_ExpressionPic.spriteName = "ExpressionOn";
        isExpressionShow = false;
    }

    /// <summary>
    /// Sends the chosen expression to the server. It works only with the panel open and idle,
    /// outside an active tutorial window, and during the battle loop. The sprite name on the button
    /// decides the ExpressionType, so an empty or unknown name sends nothing.
    /// </summary>
    void OnExpressions(GameObject obj)
    {
        if (isExpressionOpen || isExpressionShow)
        {
            return;
        }
        // Index of the pressed button among the expression buttons; the fifth one carries no
        // expression.
        int Index = Array.IndexOf(m_Expressions, obj);
        if (Index == 4)
            return;
        string[] tPic;
        if (m_ExpressionPics.TryGetValue(nowExpressionPage, out tPic) &&
            tPic[Index] != string.Empty)
        {
            ExpressionType expressionType = ExpressionType.None;
            switch (tPic[Index])
            {
                case "Happy":
                    expressionType = ExpressionType.Happy;
                    break;
                case "Angry":
                    expressionType = ExpressionType.Angry;
                    break;
                case "Sad":
                    expressionType = ExpressionType.Sad;
                    break;
                case "NoWord":
                    expressionType = ExpressionType.Noword;
                    break;
                default:
                    return;
            }
            if (expressionType == ExpressionType.None)
                return;
            if (TutorialWnd.g_Instance != null && TutorialWnd.g_Instance.gameObject.activeSelf)
                return;
            if (m_BattleCalc.m_BattleState != CalcState.State_Loop)
                return;
            C2M_PlayerAct tPlayerExpression = new C2M_PlayerAct();
            tPlayerExpression.cType = (byte)BattleType.BattleExpression;
            tPlayerExpression.cExpressionType = (byte)expressionType;
            if (m_BattleCalc.m_BattleState == CalcState.State_Loop)
                MainScreenControll.g_Instance.PostPacket(tPlayerExpression);
        }
    }

    /// <summary>
    /// Prepares the two background sprites. On the first call BG_1 shows the current wave and BG_2
    /// the next. Later calls come after a slide and check which sprite now sits at x = 0. The other
    /// sprite gets the following wave and is parked 1279 units to the right, and both tweens are
    /// set so the next ResetToPlay slides the visible one to −1279 and the new one to 0. Nothing
    /// changes when no following wave exists.
    /// </summary>
    void SetBattleBG(bool bFirst)
    {
        if (bFirst)
        {
            m_BattleBG_1.atlas = GData.dataLoadManager.LoadAtlas(
                m_WaveBGDatas[m_NowWave].pAtlas, false);
            m_BattleBG_1.spriteName = m_WaveBGDatas[m_NowWave].pSprite;
            if (m_NowWave + 1 < m_WaveBGDatas.Count())
            {
                m_BattleBG_2.atlas = GData.dataLoadManager.LoadAtlas(
                    m_WaveBGDatas[m_NowWave + 1].pAtlas, false);
                m_BattleBG_2.spriteName = m_WaveBGDatas[m_NowWave + 1].pSprite;
            }
        }
        else
        {
            if (m_BattleBG_1.transform.localPosition == Vector3.zero)
            {
                if (m_NowWave + 1 < m_WaveBGDatas.Count())
                {
                    m_BattleBG_2.atlas = GData.dataLoadManager.LoadAtlas(
                        m_WaveBGDatas[m_NowWave + 1].pAtlas, false);
                    m_BattleBG_2.spriteName = m_WaveBGDatas[m_NowWave + 1].pSprite;
                    m_BattleBG_2.transform.localPosition = new Vector3(1279, 0f, 0f);

                    m_TPBattleBG_1.from = new Vector3(0f, 0f, 0f);
                    m_TPBattleBG_1.to = new Vector3(-1279f, 0f, 0f);

                    // BG_2 keeps z = −1 in every position, so its depth stays fixed while the two
                    // sprites swap places.
                    m_TPBattleBG_2.from = new Vector3(1279f, 0f, -1f);
                    m_TPBattleBG_2.to = new Vector3(0f, 0f, -1f);
                }
            }
            else
            {
                if (m_NowWave + 1 < m_WaveBGDatas.Count())
                {
                    m_BattleBG_1.atlas = GData.dataLoadManager.LoadAtlas(
                        m_WaveBGDatas[m_NowWave + 1].pAtlas, false);
                    m_BattleBG_1.spriteName = m_WaveBGDatas[m_NowWave + 1].pSprite;
                    m_BattleBG_1.transform.localPosition = new Vector3(1279, 0f, 0f);

                    m_TPBattleBG_1.from = new Vector3(1279f, 0f, 0f);
                    m_TPBattleBG_1.to = new Vector3(0f, 0f, 0f);

                    m_TPBattleBG_2.from = new Vector3(0f, 0f, -1f);
                    m_TPBattleBG_2.to = new Vector3(-1279f, 0f, -1f);
                }
            }
        }
    }

    #region Battle Judgment
    /// <summary>
    /// Applies the server's battle state. In State_Start with a join wait, it shows the waiting
    /// screen with spinning gears and a countdown. Only the player whose invite ID equals the
    /// battle UID gets a clickable start button. In State_Loop it resets the calc's wait time,
    /// plays the ready effect when the server wait is at least 2.8 s (28,000,000 ticks), and starts
    /// a 3 s cooldown on each own hero's hero and equip skills. In every case the update loop
    /// starts and the loading board closes.
    /// </summary>
    public void BattleStart(M2C_BattleStart battleData)
    {
        m_BattleCalc.m_BattleState = (CalcState)battleData.cBattleStatus;
        switch (m_BattleCalc.m_BattleState)
        {
            case CalcState.State_Start:
                if (battleData.lJoinWaitTime != 0)
                {
                    m_lWaitPlayerJoinTime = battleData.lJoinWaitTime;
                    RotationPicObj.CreateRotationPicObj(m_StartBattleBtn.transform, new Vector3(-158, 27, 0),
                        "Atlas/BattleUI/BattleUI", "gear_1", 2f, false);
                    RotationPicObj.CreateRotationPicObj(m_StartBattleBtn.transform, new Vector3(-116, 96, -2),
                        "Atlas/BattleUI/BattleUI", "gear_2", 3f);
                    RotationPicObj.CreateRotationPicObj(m_StartBattleBtn.transform, new Vector3(-129, -83, -4),
                        "Atlas/BattleUI/BattleUI", "gear_3", 4.8f);
                    RotationPicObj.CreateRotationPicObj(m_StartBattleBtn.transform, new Vector3(102, 83, -6),
                        "Atlas/BattleUI/BattleUI", "gear_4", 4.2f);
                    RotationPicObj.CreateRotationPicObj(m_StartBattleBtn.transform, new Vector3(121, -72, -8),
                        "Atlas/BattleUI/BattleUI", "gear_5", 6f, false);

                    StartCoroutine(JoinTimeLabel());
                    // Only the inviting player can start; everyone else sees the wait sprite and a
                    // disabled collider.
                    if (m_BattleCalc.m_sUID == GData.PlayerParams.m_pInviteId)
                    {
                        m_StartFontPic.spriteName = "start_font";
                        m_StartBattleBtn.GetComponent<BoxCollider>().enabled = true;
                    }
                    else
                    {
                        m_StartFontPic.spriteName = "wait_font";
                        m_StartBattleBtn.GetComponent<BoxCollider>().enabled = false;
                    }
                    m_StartBattleBtn.SetActive(true);
                    m_StartMask.SetActive(true);
                }
                break;
            case CalcState.State_Loop:
                if (battleData.lWaitTime != 0)
                {
                    m_BattleCalc.SetWaitTime(DateTime.Now.Ticks, 0);
                    if (battleData.lWaitTime >= 28000000F)
                        StartCoroutine(SetShowEffect("Data/par/Sys_effect/sys_ReadyGO", transform,
                            new Vector3(0f, 0f, -700f), 4f, null, 0f, true));
                }
                else
                {
                    m_BattleCalc.SetWaitTime(DateTime.Now.Ticks, 0);
                }
                foreach(BattleHeroTip tTip in m_BattleHeroTips)
                {
                    StartCoroutine(tTip.SetSkillCD((byte)AutoUseType.Hero, 3));
                    StartCoroutine(tTip.SetSkillCD((byte)AutoUseType.Equip, 3));
                }
                break;
        }
        StartBattleUpdate();
        LoadingBoard.m_Instance.Close();
    }

    /// <summary>
    /// Begins a waiting battle for a player who joined. It hides the waiting screen, enters
    /// State_Loop with the given wait, and otherwise repeats the State_Loop branch of BattleStart.
    /// </summary>
    public void BattleStartForJoin(long lWaitTime)
    {
        m_StartBattleBtn.SetActive(false);
        m_StartMask.SetActive(false);
        m_BattleCalc.m_BattleState = CalcState.State_Loop;
        m_BattleCalc.SetWaitTime(DateTime.Now.Ticks, lWaitTime);
        if (lWaitTime >= 28000000F)
            StartCoroutine(SetShowEffect("Data/par/Sys_effect/sys_ReadyGO", transform,
            new Vector3(0f, 0f, -700f), 4f, null, 0f, true));
        foreach (BattleHeroTip tTip in m_BattleHeroTips)
        {
            StartCoroutine(tTip.SetSkillCD((byte)AutoUseType.Hero, 3));
            StartCoroutine(tTip.SetSkillCD((byte)AutoUseType.Equip, 3));
        }
        StartBattleUpdate();
    }

    bool bBattleUpdateRunning;
    /// <summary>
    /// Resets the idle timer on every call but starts UpdateBattle only once. bBattleUpdateRunning
    /// also tells SetHeroObjs that the battle is already under way.
    /// </summary>
    void StartBattleUpdate()
    {
        m_ActionTime = DateTime.Now.Ticks;
        if (bBattleUpdateRunning)
            return;
        bBattleUpdateRunning = true;
        StartCoroutine(UpdateBattle());
    }

    /// <summary>
    /// Updates the join countdown about once a second by subtracting the real elapsed ticks, and
    /// shows whole seconds: 155,000,000 ticks left shows 15. The loop ends once the wait reaches
    /// zero or below.
    /// </summary>
    IEnumerator JoinTimeLabel()
    {
        long tTime = DateTime.Now.Ticks;
        while (m_lWaitPlayerJoinTime > 0)
        {
            m_lWaitPlayerJoinTime -= DateTime.Now.Ticks - tTime;
            long t_Time = m_lWaitPlayerJoinTime / 10000000;
            m_JoinLabel.text = t_Time.ToString();
            tTime = DateTime.Now.Ticks;
            yield return new WaitForSeconds(1f);
        }
    }
    #endregion

    /// <summary>
    /// Handles the start button. In an arena battle still waiting for players, it asks whether to
    /// leave; confirming closes the PVP room, opens the PVP window with a back action to town, and
    /// destroys this window. An arena battle with no wait left does nothing, and other battle types
    /// ask the server to start the joined battle.
    /// </summary>
    void StartReady()
    {
        if (m_BattleCalc.m_BattleType == CreateBattleStartType.Battle_Arena)
        {
            if (m_lWaitPlayerJoinTime > 0)
            {
                CommonAskWnd.Func ExitBattle = delegate()
                {
                    MainScreenControll.g_Instance.PostPacket(new C2M_ClosePVPRoom());
                    Action BackAction = delegate()
                    {
                        MainScreenControll.g_Instance.TownOnClick(null);
                    };
                    PVPWnd.Create(GData.PlayerParams.m_GetPVPRank).m_BackAction = BackAction;
                    Destroy(gameObject);
                    return true;
                };
                CommonAskWnd.CreateCommonYesNoWnd(
                    TELRELIN.GameData._STRINGDATA_.GetString(3006u),
                    TELRELIN.GameData._STRINGDATA_.GetString(1745u),
                    ExitBattle, null, true);
            }
        }
        else
        {
            MainScreenControll.g_Instance.PostPacket(new C2M_JoinBattleStart());
            m_StartMask.SetActive(false);
        }
    }

    /// <summary>
    /// Binds NGUI click handlers and keeps the screen awake for the battle; OnDestroy restores the
    /// system sleep setting.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_StartBattleBtn).onClick = x => StartReady();
        UIEventListener.Get(m_YesExitBtn).onClick = OnYesExitBtn;
        UIEventListener.Get(m_NoExitBtn).onClick = OnNoExitBtn;
        UIEventListener.Get(m_OnTouchGround).onClick = OnTouchGround;
        UIEventListener.Get(m_SetBtn).onClick =
            delegate(GameObject func)
            {
                m_ExitWnd.SetActive(true);
                m_BoxNumLabel.text = "x" + m_TreasureNum;
            };
        UIEventListener.Get(m_ExpressionBtn).onClick = OnExpressionBtn;
        foreach (GameObject obj in m_Expressions)
        {
            // += keeps any handler already attached to the expression buttons.
            UIEventListener.Get(obj).onClick += OnExpressions;
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Resources.UnloadUnusedAssets();
    }

    void OnDestroy()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Resources.UnloadUnusedAssets();
    }

    #region UpdateBattle
    /// <summary>
    /// Main battle loop, one pass per frame. It first plays every queued server action in order and
    /// waits for each one, so an action that loads assets holds back the ones behind it. During
    /// State_Loop it checks for 30 s of inactivity. Once the calc's wait time has passed, it
    /// advances projectiles, buffs and cooldowns by the real time since the last simulated pass.
    /// Dead-hero cleanup and the timer labels run on every pass.
    /// </summary>
    IEnumerator UpdateBattle()
    {
        while (true)
        {
            if (m_BattleCalc != null)
            {
                while (m_BActionQueue.Count > 0)
                {
                    BAction action = m_BActionQueue.Dequeue();

                    yield return CalcBAction(action);
                }

                if (m_BattleCalc.m_BattleState == CalcState.State_Loop)
                {
                    if (m_ActionTime != 0)
                    {
                        if (TutorialWnd.g_Instance == null)
                        {
                            // 300,000,000 ticks is 30 s without any action. The battle moves to
                            // State_Wait and a dialog appears whose confirm returns to the title
                            // through ShowTitle. During a tutorial this check only runs while the
                            // tutorial window is hidden.
                            if (m_ActionTime + 300000000 < DateTime.Now.Ticks)
                            {
                                m_BattleCalc.m_BattleState = CalcState.State_Wait;
                                CommonAskWnd.CreateCommonAskWnd(
                                    TELRELIN.GameData._STRINGDATA_.GetData(1011u).pString,
                                    TELRELIN.GameData._STRINGDATA_.GetData(201u).pString, ShowTitle, null);
                            }
                        }
                        else
                        {
                            if (!TutorialWnd.g_Instance.gameObject.activeSelf)
                            {
                                if (m_ActionTime + 300000000 < DateTime.Now.Ticks)
                                {
                                    m_BattleCalc.m_BattleState = CalcState.State_Wait;
                                    CommonAskWnd.CreateCommonAskWnd(
                                        TELRELIN.GameData._STRINGDATA_.GetData(1011u).pString,
                                        TELRELIN.GameData._STRINGDATA_.GetData(201u).pString, ShowTitle, null);
                                }
                            }
                        }
                    }

                    // Stops the loading overlay from appearing during the battle; BattleEnd allows
                    // it again.
                    if (!NowLoading.g_DontShow)
                    {
                        NowLoading.g_DontShow = true;
                    }

                    long lNowTicks = DateTime.Now.Ticks;
                    if (m_BattleCalc.m_lWaitTime <= lNowTicks)
                    {
                        // Seconds since the previous simulated pass, e.g. 166,667 ticks is about
                        // 0.0167 s at 60 frames per second.
                        float difTime = (lNowTicks - m_BattleCalc.m_lLastTime) / 10000000F;
                        // Elapsed time for the countdowns comes from the change in the clock's
                        // seconds field, counted only when it is between 1 and 10. For example, a
                        // last pass at :12 and this pass at :13 add 1.
                        int ts = new DateTime(lNowTicks).Second - new DateTime(m_BattleCalc.m_lLastTime).Second;
                        if (ts > 0 && ts <= 10)
                        {
                            fPassSec += ts;
                        }

                        CalculateArrow(difTime);
                        CalculateBuff(difTime, ref m_BattleCalc.m_LeftHeros);
                        CalculateBuff(difTime, ref m_BattleCalc.m_RightHeros);

                        List<BattleHero> lActBattleHeros = GetActHeroAndReduceCD();

                        // Set only when a pass is simulated, so the next difTime measures from
                        // here.
                        m_BattleCalc.m_lLastTime = lNowTicks;
                    }
                }
                CheckDeleteHero();
                UpDataEncounterSec();
                if (TutorialWnd.g_Instance == null)
                    CountDown();
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Finds heroes at or below 0 HP whose last attack or hit effects have ended (m_lEndEffectTime,
    /// extended by CreateEffect), marks them dead and ends their skill markers. Such heroes stay in
    /// m_HeroObjs, so SetDead runs again on each frame while they remain there dead.
    /// </summary>
    void CheckDeleteHero()
    {
        List<long> tHeroObjRemoveKeys = new List<long>();
        long lNowTime = DateTime.Now.Ticks;
        foreach (KeyValuePair<long, HeroObj> tHeroObj in m_HeroObjs)
        {
            if (tHeroObj.Value.m_iHP <= 0 && lNowTime > tHeroObj.Value.m_lEndEffectTime)
            {
                tHeroObjRemoveKeys.Add(tHeroObj.Key);
            }
        }
        foreach (long lId in tHeroObjRemoveKeys)
        {
            HeroObj tHeroObj;
            if (m_HeroObjs.TryGetValue(lId, out tHeroObj))
            {
                tHeroObj.SetDead();
                foreach (long tMagicKey in tHeroObj.m_MagicobjKeys)
                {
                    MagicObj tMagic;
                    if (m_MagicObjs.TryGetValue(tMagicKey, out tMagic))
                        tMagic.SetDestory(0f);
                }
                tHeroObj.m_MagicobjKeys.Clear();
            }
        }
    }

    /// <summary>
    /// Moves each projectile by the elapsed seconds. When FlyObjMove returns true, the projectile's
    /// own OnDestroy method is called; DestroyFlyObjs is the method here that removes entries from
    /// m_FlyObjs.
    /// </summary>
    void CalculateArrow(float difTime)
    {
        foreach (FlyObj obj in m_FlyObjs.Values)
        {
            if (obj.FlyObjMove(difTime))
            {
                obj.OnDestroy();
            }
        }
    }

    /// <summary>
    /// Destroys the projectile immediately and drops its key; for a missing key, Remove simply does
    /// nothing.
    /// </summary>
    public void DestroyFlyObjs(long lRemoveIDs)
    {
        if (m_FlyObjs.ContainsKey(lRemoveIDs))
        {
            DestroyImmediate(m_FlyObjs[lRemoveIDs].gameObject);
        }
        m_FlyObjs.Remove(lRemoveIDs);
    }

    /// <summary>
    /// Advances one side's heroes by difTime seconds: skill cooldowns, buff timers, periodic buff
    /// effects and push movement, updating HP bars and deaths as it goes. Dead heroes, and heroes
    /// without a view object, are skipped after their cooldowns.
    /// </summary>
    void CalculateBuff(float difTime, ref Dictionary<long, BattleHero> tarHeros)
    {
        foreach (BattleHero tarHero in tarHeros.Values)
        {
            if (tarHero.m_iHP <= 0)
                continue;
            if (tarHero.m_EquipSkill.fCDTimeLeft > 0)
                tarHero.m_EquipSkill.fCDTimeLeft -= difTime;
            if (tarHero.m_HeroSkill.fCDTimeLeft > 0)
                tarHero.m_HeroSkill.fCDTimeLeft -= difTime;
            HeroObj tHeroObj = null;
            if (!m_HeroObjs.TryGetValue(tarHero.m_lHeroID, out tHeroObj))
                continue;
            OtherPlayerTip tOtherPlayerTip = null;
            m_OtherPlayerTips.TryGetValue(tarHero.m_lHeroID, out tOtherPlayerTip);
            foreach (BattleSkill battleSkill in tarHero.m_MonsterSkills.Values)
            {
                if (tarHero.m_HeroSkill.fCDTimeLeft > 0)
                    battleSkill.fCDTimeLeft -= difTime;
            }
            List<byte> tDeleteBuffs = new List<byte>();
            foreach (KeyValuePair<byte, BattleBuff> tBuff in tarHero.m_BattleBuffs)
            {
                // Buffs with Buff_Not_Clear are not counted down here.
                if (tBuff.Value.eBuffType != BuffClearType.Buff_Not_Clear)
                {
                    tBuff.Value.fTimeLeft -= difTime;
                    if (tBuff.Value.fTimeLeft <= 0f)
                    {
                        // An expiring Death buff kills the hero outright.
                        if (tBuff.Value.eEffect == SkillEffect.Death)
                        {
                            tarHero.m_iHP = 0;
                        }
                        tHeroObj.SetHeroHP(tarHero.m_iHP);
                        if (tHeroObj.m_iHP <= 0)
                        {
                            SetHeroDeath(tHeroObj);
                        }
                        if (tOtherPlayerTip != null)
                            tOtherPlayerTip.SetHp((float)tarHero.m_iHP / (float)tarHero.m_iMaxHP);
                        // Expired buffs are removed after the loop, because the dictionary cannot
                        // change while it is being enumerated.
                        tDeleteBuffs.Add(tBuff.Key);
                    }
                }
                // Periodic effects fire once per second of buff time, as each firing lowers
                // fTriggerTime by 1. With fTriggerTime 4, the first tick fires when fTimeLeft
                // drops below 4, the next below 3, and so on. Poison subtracts iEffectTotal and
                // HPConversion adds it, with no cap at max HP in this method.
                if (tBuff.Value.fTimeLeft < tBuff.Value.fTriggerTime)
                {
                    if (tBuff.Value.eEffect == SkillEffect.Poison)
                    {
                        tarHero.m_iHP -= tBuff.Value.iEffectTotal;
                    }
                    if (tBuff.Value.eEffect == SkillEffect.HPConversion)
                    {
                        tarHero.m_iHP += tBuff.Value.iEffectTotal;
                    }
                    tBuff.Value.fTriggerTime -= 1f;
                    tHeroObj.SetHeroHP(tarHero.m_iHP);
                    if (tHeroObj.m_iHP <= 0)
                    {
                        SetHeroDeath(tHeroObj);
                    }
                    if (tOtherPlayerTip != null)
                        tOtherPlayerTip.SetHp((float)tarHero.m_iHP / (float)tarHero.m_iMaxHP);
                }
                // A push moves the hero every frame while the buff lasts; ActRepelMove receives
                // iEffectAdd and the direction stored on the buff by AddBuff.
                if (tBuff.Value.eEffect == SkillEffect.MoveChange)
                {
                    tarHero.m_vPos = Battle.BattleCalcBase.ActRepelMove(tarHero.m_vPos.Clone(),
                        tBuff.Value.iEffectAdd, tBuff.Value.moveX, tBuff.Value.moveY, difTime);
                    tHeroObj.transform.localPosition = ChangeToVector3(tarHero.m_vPos);
                }
            }
            foreach (byte aDeleteBuff in tDeleteBuffs)
            {
                tarHero.m_BattleBuffs.Remove(aDeleteBuff);
            }
        }
    }

    /// <summary>
    /// Returns the living, non-null heroes of both sides, left side first.
    /// </summary>
    List<BattleHero> GetActHeroAndReduceCD()
    {
        List<BattleHero> tBattleHeros = new List<BattleHero>();
        foreach (BattleHero battleHero in m_BattleCalc.m_LeftHeros.Values)
        {
            if (battleHero == null)
                continue;
            if (battleHero.m_iHP <= 0)
                continue;
            tBattleHeros.Add(battleHero);
        }
        foreach (BattleHero battleHero in m_BattleCalc.m_RightHeros.Values)
        {
            if (battleHero == null)
                continue;
            if (battleHero.m_iHP <= 0)
                continue;
            tBattleHeros.Add(battleHero);
        }
        return tBattleHeros;
    }

    /// <summary>
    /// Dispatches one server action by type; unknown types are ignored. Only hero loading yields,
    /// because it loads prefabs. Every action also resets the idle timer.
    /// </summary>
    IEnumerator CalcBAction(BAction aBAction)
    {
        if (aBAction == null)
        {
            yield break;
        }

        m_ActionTime = DateTime.Now.Ticks;

        switch (aBAction.cType)
        {
            case (byte)BActionType.BATTLE_LOAD_HERODATA:
                yield return CalcBattleLoadHeroData(aBAction);
                break;
            case (byte)BActionType.MOVE_HERO_POS:
                CalcBattleHeroMove(aBAction);
                break;
            case (byte)BActionType.HERO_ATTACK:
                CalcBattleHeroAttack(aBAction);
                break;
            case (byte)BActionType.SHOT_ARROW:
                CalcBattleShotArrow(aBAction);
                break;
            case (byte)BActionType.HERO_HIT:
                CalcBattleHeroTriggerHit(aBAction);
                break;
            case (byte)BActionType.HERO_SHOW_EXPRESSION:
                CalcBattleShowExpression(aBAction);
                break;
            case (byte)BActionType.PLAYER_GET_CHEST:
                CalcBattleGetGift(aBAction);
                break;
            case (byte)BActionType.SHOW_HERO_DATA:
                CalcBattleShowHeroData(aBAction);
                break;
            case (byte)BActionType.CLEAR_BUFF:
                CalcBattleClearBuff(aBAction);
                break;
            case (byte)BActionType.REVIVE_HERO:
                CalcBattleReviveHero(aBAction);
                break;
            case (byte)BActionType.BOOM:
                CalcBattleExplode(aBAction);
                break;
        }
    }

    /// <summary>
    /// Registers heroes who arrive mid-battle, applies their passive data, then creates their
    /// objects and tips. HP from a passive entry is applied only when both HP and max HP are
    /// non-zero, so a zero in either field keeps the current values.
    /// </summary>
    IEnumerator CalcBattleLoadHeroData(BAction aBAction)
    {
        m_BattleCalc.SetBattleHero(aBAction.aBSHero);
        if (aBAction.aBattleSendPassives.Count() > 0)
        {
            foreach (BattleSendPassive tar in aBAction.aBattleSendPassives)
            {
                if (m_BattleCalc.m_LeftHeros.ContainsKey(tar.lHeroID))
                {
                    if (tar.iMaxHp != 0 && tar.iHp != 0)
                    {
                        m_BattleCalc.m_LeftHeros[tar.lHeroID].m_iMaxHP = tar.iMaxHp;
                        m_BattleCalc.m_LeftHeros[tar.lHeroID].m_iHP = tar.iHp;
                    }
                    m_BattleCalc.m_LeftHeros[tar.lHeroID].m_PassiveEffect.SetPassiveEffect(tar);
                }
                else if (m_BattleCalc.m_RightHeros.ContainsKey(tar.lHeroID))
                {
                    if (tar.iMaxHp != 0 && tar.iHp != 0)
                    {
                        m_BattleCalc.m_RightHeros[tar.lHeroID].m_iMaxHP = tar.iMaxHp;
                        m_BattleCalc.m_RightHeros[tar.lHeroID].m_iHP = tar.iHp;
                    }
                    m_BattleCalc.m_RightHeros[tar.lHeroID].m_PassiveEffect.SetPassiveEffect(tar);
                }
                if (m_HeroObjs.ContainsKey(tar.lHeroID) && tar.iMaxHp != 0 && tar.iHp != 0)
                {
                    m_HeroObjs[tar.lHeroID].m_iMaxHP = tar.iMaxHp;
                    m_HeroObjs[tar.lHeroID].SetHeroHP(tar.iHp);
                }
                if (m_OtherPlayerTips.ContainsKey(tar.lHeroID) && tar.iMaxHp != 0 && tar.iHp != 0)
                {
                    m_OtherPlayerTips[tar.lHeroID].SetHp((float)tar.iHp / (float)tar.iMaxHp);
                }
            }
        }
        yield return SetHeroObjs(aBAction.aBSHero);
    }

    /// <summary>
    /// Applies a server move. It updates the BattleHero's path, cancels running attack effects,
    /// walks the HeroObj to the target over fMoveTime seconds and shows or hides the route line.
    /// The view follows a target hero only when that hero is the one the local player picked
    /// (m_TarMoveHero).
    /// </summary>
    void CalcBattleHeroMove(BAction aBAction)
    {
        BattleHero battleHero = null;
        if (!m_BattleCalc.m_LeftHeros.TryGetValue(aBAction.lHeroID, out battleHero))
            m_BattleCalc.m_RightHeros.TryGetValue(aBAction.lHeroID, out battleHero);
        if (battleHero == null)
            return;
        battleHero.eHeroActType = HeroActType.ActionMove;
        battleHero.m_vPos = aBAction.vPos.Clone();
        battleHero.m_TargetHeroID = aBAction.lTarHeroID;
        battleHero.m_TargetPos = aBAction.vTarPos.Clone();
        battleHero.m_bDirectLeft = aBAction.bDirectLeft;

        battleHero.m_StartPos = aBAction.vPos.Clone();
        battleHero.m_ShouldMoveTime = aBAction.fMoveTime;
        battleHero.m_TotalMoveTime = 0;

        //提早中斷攻擊動作(只判斷角色)
        InterruptAction(aBAction.lHeroID);
        HeroObj tHeroObj;
        if (m_HeroObjs.TryGetValue(aBAction.lHeroID, out tHeroObj))
        {
            SetHeroObjTransform(tHeroObj, battleHero.m_vPos.Clone(), battleHero.m_bDirectLeft);
            tHeroObj.SetMoving(ChangeToVector3(battleHero.m_TargetPos), battleHero.m_ShouldMoveTime);
            if (aBAction.isShowMove)
            {
                tHeroObj.SetHeroRoute(ChangeToVector3(battleHero.m_TargetPos));
            }
            else
            {
                tHeroObj.DestoryHeroRoute();
            }
            HeroObj tTarHero = null;
            if (aBAction.lTarHeroID != 0 &&
                aBAction.lTarHeroID == tHeroObj.m_TarMoveHero)
            {
                if (m_HeroObjs.TryGetValue(aBAction.lTarHeroID, out tTarHero))
                    tHeroObj.SetTargetMoveHero(true, tTarHero);
            }
            else
            {
                tHeroObj.SetTargetMoveHero(false, null);
            }

            BattleHero tBTarHero = null;
            if (!m_BattleCalc.m_LeftHeros.TryGetValue(aBAction.lHeroID, out tBTarHero))
                m_BattleCalc.m_RightHeros.TryGetValue(aBAction.lHeroID, out tBTarHero);
            BattleSkill tBattleSkill = null;
            // cAttackType names the skill the move is heading to cast: 2 hero skill, 3 equip
            // skill, 4 monster skill by iSkillIndex. Any other value is a plain move, which ends
            // this hero's skill area markers and returns.
            switch (aBAction.cAttackType)
            {
                case 2:
                    tBattleSkill = tBTarHero.m_HeroSkill;
                    break;
                case 3:
                    tBattleSkill = tBTarHero.m_EquipSkill;
                    break;
                case 4:
                    tBTarHero.m_uMonsterSkillType = (uint)aBAction.iSkillIndex;
                    BattleSkill tBattleMonsterSkill;
                    if (tBTarHero.m_MonsterSkills.TryGetValue(tBTarHero.m_uMonsterSkillType, out tBattleMonsterSkill))
                    {
                        tBattleSkill = tBattleMonsterSkill;
                    }
                    break;
                default:
                    foreach (long lKey in tHeroObj.m_MagicobjKeys)
                    {
                        MagicObj tMagicObj;
                        if(m_MagicObjs.TryGetValue(lKey, out tMagicObj))
                            tMagicObj.SetDestory(0f);
                    }
                    tHeroObj.m_MagicobjKeys.Clear();
                    return;
            }
            // Area markers preview where the pending skill lands: one per living, visible hero on
            // the affected side for All, otherwise one at the target position.
            if (tBattleSkill != null && tBattleSkill.eTarget != EffectType.Not_Effection)
            {
                if (tBattleSkill.eTarget == EffectType.All)
                {
                    foreach (HeroObj hero in m_HeroObjs.Values)
                    {
                        if (!hero.gameObject.activeSelf || hero.m_iHP <= 0)
                            continue;
                        if (tBattleSkill.eWho == SkillWho.Enemies)
                        {
                            if (hero.m_bLeft != tHeroObj.m_bLeft)
                            {
                                MagicObj tMagic = MagicObj.CreateMagicObj(m_MagicKeyCount, tHeroObj, hero,
                                    ChangeToVector3(battleHero.m_TargetPos), tBattleSkill);
                                m_MagicObjs[m_MagicKeyCount] = tMagic;
                                tHeroObj.m_MagicobjKeys.Add(m_MagicKeyCount);
                                m_MagicKeyCount++;
                            }
                        }
                        else if (tBattleSkill.eWho == SkillWho.Ally)
                        {
                            if (hero.m_bLeft == tHeroObj.m_bLeft)
                            {
                                MagicObj tMagic = MagicObj.CreateMagicObj(m_MagicKeyCount, tHeroObj, hero,
                                    ChangeToVector3(battleHero.m_TargetPos), tBattleSkill);
                                m_MagicObjs[m_MagicKeyCount] = tMagic;
                                tHeroObj.m_MagicobjKeys.Add(m_MagicKeyCount);
                                m_MagicKeyCount++;
                            }
                        }
                        else
                        {
                            // For All skills aimed at neither side, no markers are made.
                            break;
                        }
                    }
                }
                else
                {
                    MagicObj tMagic;
                    // A range skill that already has a marker only moves it: the red marker for a
                    // left hero, the purple one for a right hero.
                    if (tBattleSkill.eTarget == EffectType.Monster_Range && m_MagicObjs.TryGetValue(tHeroObj.m_SkillPosMagicObjID, out tMagic))
                    {
                        Transform tMagicObj = tHeroObj.m_bLeft ? tMagic.m_RedMagic.transform : tMagic.m_PurpleMagic.transform;
                        tMagicObj.localPosition = ChangeToVector3(battleHero.m_TargetPos);
                        return;
                    }
                    tMagic = MagicObj.CreateMagicObj(m_MagicKeyCount, tHeroObj, tTarHero,
                                    ChangeToVector3(battleHero.m_TargetPos), tBattleSkill);
                    m_MagicObjs[m_MagicKeyCount] = tMagic;
                    tHeroObj.m_MagicobjKeys.Add(m_MagicKeyCount);
                    // Remembered so the next move for the same range skill repositions this marker
                    // instead of creating another.
                    tHeroObj.m_SkillPosMagicObjID = m_MagicKeyCount;
                    m_MagicKeyCount++;
                }
            }
        }
    }

    /// <summary>
    /// Starts an attack from the server. The attack type picks the skill and restarts its cooldown.
    /// A hero skill may show a cut-in, a different one for own and other players' heroes, and an
    /// equip skill plays the hero's voice. The method then works out target IDs, cancels earlier
    /// effects, builds attacker effects, stops and turns the view, and schedules skill markers to
    /// vanish when the display time ends.
    /// </summary>
    void CalcBattleHeroAttack(BAction aBAction)
    {
        BattleHero atkHero = null;
        if (!m_BattleCalc.m_LeftHeros.TryGetValue(aBAction.lHeroID, out atkHero))
            m_BattleCalc.m_RightHeros.TryGetValue(aBAction.lHeroID, out atkHero);
        if (atkHero == null)
            return;

        BattleSkill tSkill = null;
        BattleHeroTip tHeroTip = m_BattleHeroTips.FirstOrDefault(r => (r.m_lHeroID == atkHero.m_lHeroID));
        List<long> tTarHeroIDs = new List<long>();

        uint tSkillID = 0;
        switch ((AutoUseType)aBAction.cAttackType)
        {
            case AutoUseType.Attack:
                atkHero.m_eSkillType = HeroSkillType.Normal;
                tSkillID = atkHero.m_NormalAttack.uSkillXID;
                tSkill = atkHero.m_NormalAttack;
                break;
            case AutoUseType.Hero:
                atkHero.m_eSkillType = HeroSkillType.Hero;
                atkHero.m_HeroSkill.fCDTimeLeft = atkHero.m_HeroSkill.fAttackCD;
                tSkillID = atkHero.m_HeroSkill.uSkillXID;
                tSkill = atkHero.m_HeroSkill;
                HeroObj tHeroObj1;
                if (tSkill.fAttackDisplayTime > 0f && m_HeroObjs.TryGetValue(atkHero.m_lHeroID, out tHeroObj1))
                    tHeroObj1.SkillDisplay(tSkill.fAttackDisplayTime);
                if (tHeroTip != null)
                    tHeroTip.SetSkillDone(true);
                //建立主角技能特寫
                long tTutorLevel = 3;
                // Cut-ins require the cut-in setting and a tutorial flag of at least 3.
                if(GData.IsCutIn && GData.PlayerParams.m_lTutorFlag >= tTutorLevel)
                {
                    // The hero counts as the player's own when its unique ID is among the player's
                    // heroes.
                    if (GData.PlayerParams.m_Heros.Values.ToList().Exists(
                        r => (r.lUniqueID == atkHero.m_DBHeroData.lUniqueID)))
                    {
                        BattleHeroCutIn tCutIn = BattleHeroCutIn.Create(gameObject.transform);
                        tCutIn.transform.localPosition -= new Vector3(0, 0, m_BHeroCutInS.Count * 5f);
                        tCutIn.SetCutIn(atkHero);
                        m_BHeroCutInS.Add(tCutIn);
                    }
                    else
                    {
                        BattleOtherPlayerSkillCutIn tCutIn = BattleOtherPlayerSkillCutIn.Create(gameObject.transform);
                        tCutIn.transform.localPosition -= new Vector3(0, 0, m_BHeroOtherCutInS.Count * 5f);
                        tCutIn.SetCutIn(atkHero);
                        m_BHeroOtherCutInS.Add(tCutIn);
                    }
                }
                break;
            case AutoUseType.Equip:
                atkHero.m_eSkillType = HeroSkillType.Equip;
                atkHero.m_EquipSkill.fCDTimeLeft = atkHero.m_EquipSkill.fAttackCD;
                tSkillID = atkHero.m_EquipSkill.uSkillXID;
                tSkill = atkHero.m_EquipSkill;
                HeroObj tHeroObj2;
                if (tSkill.fAttackDisplayTime > 0f && m_HeroObjs.TryGetValue(atkHero.m_lHeroID, out tHeroObj2))
                    tHeroObj2.SkillDisplay(tSkill.fAttackDisplayTime);
                if (tHeroTip != null)
                    tHeroTip.SetSkillDone(false);
                AudioClip effSkillSE = GData.dataLoadManager.LoadAudioClip(
                    string.Format("Data/Voice/{0}/EquipSkill", atkHero.m_XmlHeroData.id));
                if (effSkillSE != null)
                    NGUITools.PlaySound(effSkillSE);
                break;
            case AutoUseType.Monster_Skill:
                atkHero.m_eSkillType = HeroSkillType.Monster;
                atkHero.m_uMonsterSkillType = (uint)aBAction.iSkillIndex;
                BattleSkill tBattleMonsterSkill;
                if (atkHero.m_MonsterSkills.TryGetValue(atkHero.m_uMonsterSkillType, out tBattleMonsterSkill))
                {
                    tSkillID = tBattleMonsterSkill.uSkillXID;
                    tSkill = tBattleMonsterSkill;
                }
                break;
            default:
                return;
        }

        atkHero.eHeroActType = HeroActType.ActionAttack;
        atkHero.m_vPos = aBAction.vPos.Clone();
        atkHero.m_bDirectLeft = aBAction.bDirectLeft;
        // Targets for the effects: the attacker itself, the single target from the action when
        // non-zero, or every hero on the chosen side for All. Any other eWho leaves the list
        // empty.
        if (tSkill != null)
        {
            if (tSkill.eWho == SkillWho.The_Holder_Self)
            {
                tTarHeroIDs.Add(aBAction.lHeroID);
            }
            else if (tSkill.eWho == SkillWho.Ally)
            {
                if (tSkill.eTarget == EffectType.Single)
                {
                    if (aBAction.lTarHeroID != 0)
                        tTarHeroIDs.Add(aBAction.lTarHeroID);
                }
                else if (tSkill.eTarget == EffectType.All)
                {
                    foreach (KeyValuePair<long, HeroObj> tObj in m_HeroObjs)
                    {
                        if (tObj.Value.m_bLeft == atkHero.m_bLeft)
                        {
                            tTarHeroIDs.Add(tObj.Key);
                        }
                    }
                }
            }
            else if (tSkill.eWho == SkillWho.Enemies)
            {
                if (tSkill.eTarget == EffectType.Single)
                {
                    if (aBAction.lTarHeroID != 0)
                        tTarHeroIDs.Add(aBAction.lTarHeroID);
                }
                else if (tSkill.eTarget == EffectType.All)
                {
                    foreach (KeyValuePair<long, HeroObj> tObj in m_HeroObjs)
                    {
                        if (tObj.Value.m_bLeft != atkHero.m_bLeft)
                        {
                            tTarHeroIDs.Add(tObj.Key);
                        }
                    }
                }
            }
            else
            {
                tTarHeroIDs = new List<long>();
            }
        }
        // Ends effects still running from this hero's previous action before new ones attach.
        InterruptAction(aBAction.lHeroID);
        HeroObj tAtkHeroObj;

        if (m_HeroObjs.TryGetValue(atkHero.m_lHeroID, out tAtkHeroObj))
        {
            tAtkHeroObj.m_TarHeroID = aBAction.lTarHeroID;
            tAtkHeroObj.m_TarHeroIDs = tTarHeroIDs;
            tAtkHeroObj.m_vTarPos = ChangeToVector3(aBAction.vTarPos);
            // Type 0 builds the attacker's effects from the skill's effect rows before the first
            // RETURN.
            tAtkHeroObj.m_AttEffects = CreateEffect(0, tAtkHeroObj, null, tSkillID);

            tAtkHeroObj.StopMoving();
            SetHeroObjTransform(tAtkHeroObj, atkHero.m_vPos, atkHero.m_bDirectLeft);
            tAtkHeroObj.DestoryHeroRoute();
            tAtkHeroObj.SetTargetMoveHero(false, null);

            // Markers are made here only when the move phase made none, the attack is not a normal
            // attack (type 1), and the skill has an area. Monster skills (type 4) also call
            // SkillDisplay.
            if (tAtkHeroObj.m_MagicobjKeys.Count <= 0 &&
                aBAction.cAttackType != 1 &&
                tSkill.eTarget != EffectType.Not_Effection)
            {
                if (aBAction.cAttackType == 4)
                {
                    tAtkHeroObj.SkillDisplay(tSkill.fAttackDisplayTime);
                }
                if (tSkill.eTarget == EffectType.All)
                {
                    foreach (HeroObj hero in m_HeroObjs.Values)
                    {
                        if (!hero.gameObject.activeSelf || hero.m_iHP <= 0)
                            continue;
                        if (tSkill.eWho == SkillWho.Enemies)
                        {
                            if (hero.m_bLeft != tAtkHeroObj.m_bLeft)
                            {
                                MagicObj tMagic = MagicObj.CreateMagicObj(m_MagicKeyCount, tAtkHeroObj, hero,
                                    tAtkHeroObj.m_vTarPos, tSkill);
                                m_MagicObjs[m_MagicKeyCount] = tMagic;
                                tAtkHeroObj.m_MagicobjKeys.Add(m_MagicKeyCount);
                                m_MagicKeyCount++;
                            }
                        }
                        else if (tSkill.eWho == SkillWho.Ally)
                        {
                            if (hero.m_bLeft == tAtkHeroObj.m_bLeft)
                            {
                                MagicObj tMagic = MagicObj.CreateMagicObj(m_MagicKeyCount, tAtkHeroObj, hero,
                                    tAtkHeroObj.m_vTarPos, tSkill);
                                m_MagicObjs[m_MagicKeyCount] = tMagic;
                                tAtkHeroObj.m_MagicobjKeys.Add(m_MagicKeyCount);
                                m_MagicKeyCount++;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                else
                {
                    HeroObj tTarHero;
                    m_HeroObjs.TryGetValue(aBAction.lTarHeroID, out tTarHero);
                    MagicObj tMagic = MagicObj.CreateMagicObj(m_MagicKeyCount, tAtkHeroObj, tTarHero,
                            tAtkHeroObj.m_vTarPos, tSkill);
                    m_MagicObjs[m_MagicKeyCount] = tMagic;
                    tAtkHeroObj.m_MagicobjKeys.Add(m_MagicKeyCount);
                    m_MagicKeyCount++;
                }
            }
            // Every marker, whether new or left from the move, disappears after the skill's
            // display time, and the hero stops tracking them.
            foreach (long lKey in tAtkHeroObj.m_MagicobjKeys)
            {
                MagicObj tMagicObj;
                if (m_MagicObjs.TryGetValue(lKey, out tMagicObj))
                    tMagicObj.SetDestory(tSkill.fAttackDisplayTime);
            }
            tAtkHeroObj.m_MagicobjKeys.Clear();
        }
        if (tHeroTip != null)
            StartCoroutine(tHeroTip.SetSkillCD(aBAction.cAttackType, 0));
    }

    /// <summary>
    /// Handles projectiles. The destroy form ends the projectile stored under lTarHeroID. Otherwise
    /// it spawns one at vPos with the given speed and direction and stores it under lTarHeroID,
    /// where Dictionary.Add throws if the key is in use. Its particle comes from the skill chosen
    /// by iSkillIndex: −1 normal, −2 hero, −3 equip, otherwise a monster skill key.
    /// </summary>
    void CalcBattleShotArrow(BAction aBAction)
    {
        if (aBAction.isDistory)
        {
            FlyObj flyObj;
            if (m_FlyObjs.TryGetValue(aBAction.lTarHeroID, out flyObj))
            {
                flyObj.OnDestroy();
            }
        }
        else
        {
            BattleHero atkHero = null;
            if (!m_BattleCalc.m_LeftHeros.TryGetValue(aBAction.lHeroID, out atkHero))
                m_BattleCalc.m_RightHeros.TryGetValue(aBAction.lHeroID, out atkHero);
            if (atkHero == null)
                return;

            FlyObj flyObj = GData.dataLoadManager.LoadUI<FlyObj>("THSGUIEx/BattleWnd/FlyObj", true);
            flyObj.transform.parent = m_HeroObjArea.transform;
            flyObj.SetFlyObj(aBAction.lHeroID, 
                aBAction.vPos.Clone(), 
                aBAction.iFlySpeed, aBAction.fMoveX, aBAction.fMoveY, aBAction.lTarHeroID);

            uint tSkillID = 0;
            if (aBAction.iSkillIndex == -1)
                tSkillID = atkHero.m_NormalAttack.uSkillXID;
            else if (aBAction.iSkillIndex == -2)
                tSkillID = atkHero.m_HeroSkill.uSkillXID;
            else if (aBAction.iSkillIndex == -3)
                tSkillID = atkHero.m_EquipSkill.uSkillXID;
            else
            {
                BattleSkill tBattleMonsterSkill;
                if (atkHero.m_MonsterSkills.TryGetValue((uint)aBAction.iSkillIndex, out tBattleMonsterSkill))
                {
                    tSkillID = tBattleMonsterSkill.uSkillXID;
                }
            }
            // Type 2 uses only FLYOBJECT_EFFECT rows, attached to the projectile.
            flyObj.m_Effects = CreateEffect(2, null, flyObj, tSkillID);

            m_FlyObjs.Add(aBAction.lTarHeroID, flyObj);
        }
    }

    /// <summary>
    /// Applies one hit from the server. The attacker's iEffect counts toward m_HeroHurt only when
    /// the attacker is not on the right side, and the target's HP before the hit is kept when the
    /// target is not on the left side; both feed the world-boss panel. A positive cExpressionType
    /// only plays a particle on the target and leaves HP alone. Otherwise the method rebuilds the
    /// skill hit locally for its buffs, sets HP, applies buffs, heals the attacker and updates
    /// views, tips and deaths.
    /// </summary>
    void CalcBattleHeroTriggerHit(BAction aBAction)
    {
        int tAtkHeroHP = 0;
        int tTarHeroTotalHp = 0;
        BattleHero atkHero = null;
        BattleHero tarHero = null;
        if (!m_BattleCalc.m_RightHeros.TryGetValue(aBAction.lHeroID, out atkHero))
        {
            m_BattleCalc.m_LeftHeros.TryGetValue(aBAction.lHeroID, out atkHero);
            tAtkHeroHP = aBAction.iEffect;
        }
        if (!m_BattleCalc.m_LeftHeros.TryGetValue(aBAction.lTarHeroID, out tarHero))
        {
            m_BattleCalc.m_RightHeros.TryGetValue(aBAction.lTarHeroID, out tarHero);
            tTarHeroTotalHp = tarHero.m_iHP;
        }
        if (atkHero == null || tarHero == null)
            return;
        if (aBAction.cExpressionType > 0)
        {
            HeroObj tExpTarHeroObj;
            if (m_HeroObjs.TryGetValue(tarHero.m_lHeroID, out tExpTarHeroObj))
            {
                // Attack types 1 and 2 play different particles; other types show nothing.
                if (aBAction.cAttackType == 1)
                    StartCoroutine(SetShowEffect(
                        "Data/par/Skill/00/sp02r", tExpTarHeroObj.transform, new Vector3(0, 0, -10), 0.6f,tExpTarHeroObj, 0, false));
                else if(aBAction.cAttackType == 2)
                    StartCoroutine(SetShowEffect(
                        "Data/par/Skill/00/sp02b", tExpTarHeroObj.transform, new Vector3(0, 0, -10), 0.6f, tExpTarHeroObj, 0, false));
            }
            return;
        }

        m_HeroHurt += tAtkHeroHP;
        BattleSkill tSkill = null;
        uint tSkillID = 0;
        ProType tAtkerHeroProType = atkHero.m_bIsMonster ? ProType.PT_NONE : atkHero.m_XmlHeroData.eProfessionType;
        int tAtkHeroElement = atkHero.m_bIsMonster ? 0 : atkHero.m_DBEquipData.nElementAtk;

        BattleSkillHit tBattleSkillHit = null;
        // −9 marks an explosion hit, which the attacker builds itself; if none is built, the hit
        // is dropped.
        if (aBAction.iSkillIndex == -9)
        {
            if (!atkHero.CreateExplodeHit(ref tBattleSkillHit))
                return;
        }
        else
        {
            if (aBAction.iSkillIndex == -1)
            {
                tSkill = atkHero.m_NormalAttack;
                tSkillID = atkHero.m_NormalAttack.uSkillXID;
            }
            else if (aBAction.iSkillIndex == -2)
            {
                tSkill = atkHero.m_HeroSkill;
                tSkillID = atkHero.m_HeroSkill.uSkillXID;
            }
            else if (aBAction.iSkillIndex == -3)
            {
                tSkill = atkHero.m_EquipSkill;
                tSkillID = atkHero.m_EquipSkill.uSkillXID;
            }
            else if (atkHero.m_MonsterSkills.TryGetValue((uint)aBAction.iSkillIndex, out tSkill))
            {
                tSkillID = tSkill.uSkillXID;
            }
            // The rebuilt hit depends on attacker–target distance, element and profession;
            // monsters use no profession and element 0.
            tBattleSkillHit = tSkill.CreateBattleHit(
                fVector2.Distance(atkHero.m_vPos, tarHero.m_vPos), atkHero.m_ElementType, tAtkHeroElement, tAtkerHeroProType);
        }

        // A non-positive server HP is taken as is. Otherwise iEffect is added and capped at max
        // HP: 80/100 with −30 gives 50, and with +40 gives 100.
        if (aBAction.iTarHeroHP <= 0)
        {
            tarHero.m_iHP = aBAction.iTarHeroHP;
        }
        else
        {
            tarHero.m_iHP += aBAction.iEffect;
            if (tarHero.m_iHP > tarHero.m_iMaxHP)
                tarHero.m_iHP = tarHero.m_iMaxHP;
        }

        bool isInvalid = false;
        if (tBattleSkillHit != null)
        {
            // AddBuff returns true when the hero's own AddBuff result is 2; that case cancels the
            // target's action below.
            if (AddBuff(tBattleSkillHit.cBuff_1, tarHero, aBAction.vPos.Clone(),
                aBAction.fMoveX, aBAction.fMoveY))
                isInvalid = true;
            if (AddBuff(tBattleSkillHit.cBuff_2, tarHero, aBAction.vPos.Clone(),
                aBAction.fMoveX, aBAction.fMoveY))
                isInvalid = true;
        }
        if (aBAction.iHolderHpAdd > 0)
        {
            // Attacker heal from the hit, capped at max HP.
            atkHero.m_iHP = atkHero.m_iHP + aBAction.iHolderHpAdd > atkHero.m_iMaxHP ?
                atkHero.m_iMaxHP : atkHero.m_iHP + aBAction.iHolderHpAdd;
        }

        HeroObj tTarHeroObj;
        if (m_HeroObjs.TryGetValue(tarHero.m_lHeroID, out tTarHeroObj))
        {
            tTarHeroObj.SetHeroHP(tarHero.m_iHP);
            tTarHeroObj.CreateHitObj(aBAction.bIsCrit, aBAction.iEffect);

            //特效在此觸發
            CreateEffect(1, tTarHeroObj, null, tSkillID, aBAction.bIsCrit);
            // Only attackers not on the right side update the boss panel, with the target's HP
            // before this hit and the running damage total.
            if (tAtkHeroHP != 0)
                SetWorldBossHPInfo(tTarHeroTotalHp, m_HeroHurt);
            if (tTarHeroObj.m_iHP <= 0)
            {
                SetHeroDeath(tTarHeroObj);
            }
            // Cancels the target's effects, movement and skill markers.
            if (isInvalid)
            {
                InterruptAction(tTarHeroObj.m_lHeroID);
                tTarHeroObj.StopMoving();
                foreach (long mlKeys in tTarHeroObj.m_MagicobjKeys)
                {
                    MagicObj tMagicObj;
                    if (m_MagicObjs.TryGetValue(mlKeys, out tMagicObj))
                        tMagicObj.SetDestory(0f);
                }
                tTarHeroObj.m_MagicobjKeys.Clear();
            }
        }

        OtherPlayerTip tOtherPlayerTip;
        if (m_OtherPlayerTips.TryGetValue(tarHero.m_lHeroID, out tOtherPlayerTip))
        {
            tOtherPlayerTip.SetHp((float)tarHero.m_iHP / (float)tarHero.m_iMaxHP);
            if (tarHero.m_iHP <= 0)
                tOtherPlayerTip.m_Mask.SetActive(true);
        }
    }

    /// <summary>
    /// Handles a hero's death on screen. On the final wave, once every right-side hero is at 0 HP
    /// or below, time slows to a quarter while the camera moves to the fallen hero, and
    /// BattleEndShow then plays the win; in the tutorial this happens only in group 5. It also
    /// greys the hero's tip, drops control if this was the controlled hero, clears its route and
    /// follow target, and plays its death voice.
    /// </summary>
    void SetHeroDeath(HeroObj aHeroObj)
    {
        if (TutorialWnd.g_Instance == null)
        {
            if (m_NowWave + 1 == m_WaveBGDatas.Length)
            {
                bool bLastHero = true;
                foreach (var hero in m_BattleCalc.m_RightHeros.Values)
                {
                    if (hero.m_iHP > 0)
                    {
                        bLastHero = false;
                        break;
                    }
                }
                if (bLastHero)
                {
                    // Restored to 1 by BattleEndShow when the camera move finishes.
                    Time.timeScale = 0.25f;
                    GData.m_CameraMain.gameObject.AddComponent<CameraTransmission>().SetData(
                        aHeroObj.transform.position, 0.75f, 0.8f, BattleEndShow);
                }
            }
        }
        else
        {
            if (TutorialWnd.g_Instance.TutorialXML.uGroupID == 5 &&
                m_NowWave + 1 == m_WaveBGDatas.Length)
            {
                bool bLastHero = true;
                foreach (var hero in m_BattleCalc.m_RightHeros.Values)
                {
                    if (hero.m_iHP > 0)
                    {
                        bLastHero = false;
                        break;
                    }
                }
                if (bLastHero)
                {
                    Time.timeScale = 0.25f;
                    GData.m_CameraMain.gameObject.AddComponent<CameraTransmission>().SetData(
                        aHeroObj.transform.position, 0.75f, 0.8f, BattleEndShow);
                }
            }
        }
        BattleHeroTip tTip = m_BattleHeroTips.FirstOrDefault(r =>
            r.m_lHeroID == aHeroObj.m_lHeroID);
        if (tTip != null)
        {
            tTip.SetDeath();
            if (m_MainCtrlHero == aHeroObj.m_lHeroID)
            {
                m_MainCtrlHero = 0;
            }
        }
        aHeroObj.DestoryHeroRoute();
        aHeroObj.SetTargetMoveHero(false, null);
        AudioClip effSkillSE = GData.dataLoadManager.LoadAudioClip(string.Format("Data/Voice/{0}/Death",
            aHeroObj.m_SoundID));
        if (effSkillSE != null)
            NGUITools.PlaySound(effSkillSE);
    }

    /// <summary>
    /// Called when the camera move finishes: restores normal speed, starts the win animation and
    /// empties the boss HP bar.
    /// </summary>
    void BattleEndShow()
    {
        Time.timeScale = 1f;
        StartCoroutine(ShowWinReport());
        SetWorldBossHPInfo(0, m_HeroHurt);
    }

    /// <summary>
    /// Applies one buff from a hit and returns true only when the hero's AddBuff gives result 2.
    /// Timed buffs go to the hero; a push first records its direction and start point. Instant
    /// buffs (fContinueTime 0) either heal, capped at max HP, or clear buffs by type and redraw the
    /// remaining buff visuals. A null buff or a dead hero changes nothing.
    /// </summary>
    bool AddBuff(BattleBuff buff, BattleHero tarHero, fVector2 buffPos, float moveX, float moveY)
    {
        bool isInValid = false;
        if (buff != null && tarHero.m_iHP > 0)
        {
            if (buff.fContinueTime != 0)
            {
                if (buff.eEffect == SkillEffect.MoveChange)
                {
                    buff.moveX = moveX;
                    buff.moveY = moveY;
                    tarHero.m_vPos = buffPos.Clone();
                }
                byte tResult = tarHero.AddBuff(buff.Clone());
                isInValid = tResult == 2 ? true : false;

                HeroObj tTarHeroObj;
                if (m_HeroObjs.TryGetValue(tarHero.m_lHeroID, out tTarHeroObj))
                {
                    SetBuffEffect(tTarHeroObj, buff);
                }
            }
            else //即時效果
            {
                switch (buff.eEffect)
                {
                    case SkillEffect.HPAdd:
                        tarHero.m_iHP = tarHero.m_iHP + buff.iEffectTotal > tarHero.m_iMaxHP ?
                            tarHero.m_iMaxHP : tarHero.m_iHP + buff.iEffectTotal;
                        HeroObj tTarHeroObj;
                        if (m_HeroObjs.TryGetValue(tarHero.m_lHeroID, out tTarHeroObj))
                        {
                            tTarHeroObj.SetHeroHP(tarHero.m_iHP);
                            tTarHeroObj.CreateHitObj(false, buff.iEffectTotal);
                            SetBuffEffect(tTarHeroObj, buff);
                        }
                        OtherPlayerTip tOtherPlayerTip;
                        if (m_OtherPlayerTips.TryGetValue(tarHero.m_lHeroID, out tOtherPlayerTip))
                            tOtherPlayerTip.SetHp((float)tarHero.m_iHP / (float)tarHero.m_iMaxHP);
                        break;
                    case SkillEffect.Clear:
                        tarHero.ClearBuff(buff.eClearBuffType);
                        HeroObj tHeroObj;
                        if (m_HeroObjs.TryGetValue(tarHero.m_lHeroID, out tHeroObj))
                        {
                            tHeroObj.ReSetBuff();
                            foreach(int aKey in tHeroObj.m_BuffEffectIDs.Values)
                            {
                                // Writing Time.time as the deadline ends every keyed buff particle
                                // on this hero on the next frame.
                                if (m_EffectDestoryTime.ContainsKey(aKey))
                                    m_EffectDestoryTime[aKey] = Time.time;
                            }
                            tHeroObj.m_BuffEffectIDs.Clear();

                            // Remaining buffs are shown again, then the clear effect itself.
                            foreach (BattleBuff battleBuff in tarHero.m_BattleBuffs.Values)
                            {
                                SetBuffEffect(tHeroObj, battleBuff);
                            }
                            SetBuffEffect(tHeroObj, buff);
                        }
                        break;
                }
            }
        }
        return isInValid;
    }

    /// <summary>
    /// Clears buffs of the buff's clear type, ends all buff particles, then shows again those still
    /// on the hero plus the clear effect itself. The clear and revive actions use it.
    /// </summary>
    void ClearBuff(BattleHero tarHero, BattleBuff buff)
    {
        tarHero.ClearBuff(buff.eClearBuffType);
        HeroObj tHeroObj;
        if (m_HeroObjs.TryGetValue(tarHero.m_lHeroID, out tHeroObj))
        {
            tHeroObj.ReSetBuff();
            foreach (int aKey in tHeroObj.m_BuffEffectIDs.Values)
            {
                if (m_EffectDestoryTime.ContainsKey(aKey))
                    m_EffectDestoryTime[aKey] = Time.time;
            }
            tHeroObj.m_BuffEffectIDs.Clear();

            foreach (BattleBuff battleBuff in tarHero.m_BattleBuffs.Values)
            {
                SetBuffEffect(tHeroObj, battleBuff);
            }
            SetBuffEffect(tHeroObj, buff);
        }
    }

    /// <summary>
    /// Shows a buff on the hero: the icon through SetBuff, which gets 1 s for heal and clear, and a
    /// particle chosen by effect. The last argument places it: 0 at +height, 1 at the centre, other
    /// values at −height. Heal particles always last 3 s, the others last the buff's duration, and
    /// effects not listed get no particle.
    /// </summary>
    void SetBuffEffect(HeroObj aHeroObj, BattleBuff buff)
    {
        float tContinueTime = buff.fContinueTime;
        if (buff.eEffect == SkillEffect.HPAdd || buff.eEffect == SkillEffect.Clear)
        {
            tContinueTime = 1f;
        }
        aHeroObj.SetBuff(buff.eEffect, tContinueTime);
        switch (buff.eEffect)
        {
            case SkillEffect.MoveChange:
                SetBuffEffectSubFunc(BUFF_EFFECT_REP, aHeroObj, buff, buff.fContinueTime, 0);
                break;
            case SkillEffect.Poison:
                SetBuffEffectSubFunc(BUFF_EFFECT_POI, aHeroObj, buff, buff.fContinueTime, 1);
                break;
            case SkillEffect.Freeze:
                SetBuffEffectSubFunc(BUFF_EFFECT_FRE, aHeroObj, buff, buff.fContinueTime, 0);
                break;
            case SkillEffect.Petrified:
                SetBuffEffectSubFunc(BUFF_EFFECT_PET, aHeroObj, buff, buff.fContinueTime, 0);
                break;
            case SkillEffect.Death:
                SetBuffEffectSubFunc(BUFF_EFFECT_DEA, aHeroObj, buff, buff.fContinueTime, 1);
                break;
            case SkillEffect.Faint:
                SetBuffEffectSubFunc(BUFF_EFFECT_DIZ, aHeroObj, buff, buff.fContinueTime, 2);
                break;
            case SkillEffect.Paralysis:
                SetBuffEffectSubFunc(BUFF_EFFECT_PAR, aHeroObj, buff, buff.fContinueTime, 1);
                break;
            case SkillEffect.DefenseChange:
                SetBuffEffectSubFunc(BUFF_EFFECT_DEF, aHeroObj, buff, buff.fContinueTime, 1);
                break;
            case SkillEffect.AttackChange:
                SetBuffEffectSubFunc(BUFF_EFFECT_ATK, aHeroObj, buff, buff.fContinueTime, 0);
                break;
            case SkillEffect.AmberChange:
                SetBuffEffectSubFunc(BUFF_EFFECT_SIL, aHeroObj, buff, buff.fContinueTime, 2);
                break;
            case SkillEffect.LeakChange:
                SetBuffEffectSubFunc(BUFF_EFFECT_LES, aHeroObj, buff, buff.fContinueTime, 1);
                break;
            case SkillEffect.CritUpChange:
                SetBuffEffectSubFunc(BUFF_EFFECT_CRI, aHeroObj, buff, buff.fContinueTime, 0);
                break;
            case SkillEffect.HPAdd:
                SetBuffEffectSubFunc(BUFF_EFFECT_ADD, aHeroObj, buff, 3f, 1);
                break;
            case SkillEffect.HPConversion:
                SetBuffEffectSubFunc(BUFF_EFFECT_ADDC, aHeroObj, buff, buff.fContinueTime, 1);
                break;
            case SkillEffect.Vampire:
                SetBuffEffectSubFunc(BUFF_EFFECT_VAM, aHeroObj, buff, buff.fContinueTime, 1);
                break;
            case SkillEffect.Clear:
                SetBuffEffectSubFunc(BUFF_EFFECT_CLE, aHeroObj, buff, buff.fContinueTime, 0);
                break;
            case SkillEffect.Fear:
                SetBuffEffectSubFunc(BUFF_EFFECT_FEA, aHeroObj, buff, buff.fContinueTime, 1);
                break;
            case SkillEffect.RevivalMagic:
                SetBuffEffectSubFunc(BUFF_EFFECT_INV, aHeroObj, buff, buff.fContinueTime, 1);
                break;
            case SkillEffect.RevivalPhysics:
                SetBuffEffectSubFunc(BUFF_EFFECT_PHY, aHeroObj, buff, buff.fContinueTime, 1);
                break;
            case SkillEffect.RevivalRecover:
                SetBuffEffectSubFunc(BUFF_EFFECT_MAG, aHeroObj, buff, buff.fContinueTime, 1);
                break;
            case SkillEffect.MoveChangeToCurrentPos:
                SetBuffEffectSubFunc(BUFF_EFFECT_CHG, aHeroObj, buff, buff.fContinueTime, 1);
                break;
        }
    }

    /// <summary>
    /// Starts the particle or, if this hero already shows one in the same slot with a deadline
    /// entry, moves that deadline to now plus fContinueTime. A reapplied buff therefore refreshes
    /// one particle instead of stacking a second.
    /// </summary>
    void SetBuffEffectSubFunc(string effectPath, HeroObj aHeroObj,
        BattleBuff buff, float fContinueTime,byte effectPos)
    {
        Vector3 vPos = Vector3.zero;
        byte type = 0;
        switch(effectPos)
        {
            case 0:
                vPos = new Vector3(0, aHeroObj.m_HeroObjPos.y, -10);
                break;
            case 1:
                vPos = new Vector3(0, 0, -10);
                break;
            default:
                vPos = new Vector3(0, -aHeroObj.m_HeroObjPos.y, -10);
                break;
        }
        tBuffEffectDic.TryGetValue(effectPath, out type);
        if (aHeroObj.m_BuffEffectIDs.ContainsKey(type) && m_EffectDestoryTime.ContainsKey(aHeroObj.m_BuffEffectIDs[type]))
        {
            m_EffectDestoryTime[aHeroObj.m_BuffEffectIDs[type]] = Time.time + fContinueTime;
        }
        else
        {
            StartCoroutine(SetShowEffect(effectPath, aHeroObj.transform, vPos, fContinueTime, aHeroObj, 0, true));
        }
    }

    void CalcBattleShowExpression(BAction aBAction)
    {
        HeroObj tHeroObj;
        if (m_HeroObjs.TryGetValue(aBAction.lHeroID, out tHeroObj))
        {
            tHeroObj.ShowExpression(aBAction.cExpressionType);
        }
    }

    /// <summary>
    /// Each chest action adds exactly one, whatever the action holds.
    /// </summary>
    void CalcBattleGetGift(BAction aBAction)
    {
        m_TreasureNum += 1;
        m_TreasureLabel.text = m_TreasureNum.ToString();
    }

    /// <summary>
    /// Cleanse from the server. It clears recoverable buffs, sets position and HP from the action,
    /// adds iHolderHpAdd capped at max HP, then updates the view, tips and death state.
    /// </summary>
    void CalcBattleClearBuff(BAction aBAction)
    {
        BattleHero tBattleHero = null;
        if (!m_BattleCalc.m_LeftHeros.TryGetValue(aBAction.lHeroID, out tBattleHero))
            m_BattleCalc.m_RightHeros.TryGetValue(aBAction.lHeroID, out tBattleHero);
        if (tBattleHero == null)
            return;
        BattleBuff tBattleBuff = new BattleBuff();
        tBattleBuff.eEffect = SkillEffect.Clear;
        tBattleBuff.eClearBuffType = BuffClearType.Buff_Recover;
        ClearBuff(tBattleHero, tBattleBuff);
        tBattleHero.m_vPos = aBAction.vPos.Clone();
        tBattleHero.m_iHP = aBAction.iTarHeroHP;
        if (aBAction.iHolderHpAdd > 0)
        {
            tBattleHero.m_iHP = tBattleHero.m_iHP + aBAction.iHolderHpAdd > tBattleHero.m_iMaxHP ?
                tBattleHero.m_iMaxHP : tBattleHero.m_iHP + aBAction.iHolderHpAdd;
        }
        HeroObj tHeroObj;
        if (m_HeroObjs.TryGetValue(tBattleHero.m_lHeroID, out tHeroObj))
        {
            tHeroObj.SetHeroHP(tBattleHero.m_iHP);
            if (tHeroObj.m_iHP <= 0)
            {
                SetHeroDeath(tHeroObj);
            }
        }
        OtherPlayerTip tOtherPlayerTip;
        if (m_OtherPlayerTips.TryGetValue(tBattleHero.m_lHeroID, out tOtherPlayerTip))
        {
            tOtherPlayerTip.SetHp((float)tBattleHero.m_iHP / (float)tBattleHero.m_iMaxHP);
            if (tBattleHero.m_iHP <= 0)
                tOtherPlayerTip.m_Mask.SetActive(true);
        }
    }

    /// <summary>
    /// Revives a hero. It clears recoverable buffs, sets position and HP from the action, adds a
    /// RevivalMagic buff and a 3 s BUFF_EFFECT_CHG particle, and brings back the view, own tip and
    /// other-player tip. It needs both the BattleHero and its view.
    /// </summary>
    void CalcBattleReviveHero(BAction aBAction)
    {
        BattleHero tBattleHero = null;
        if (!m_BattleCalc.m_LeftHeros.TryGetValue(aBAction.lHeroID, out tBattleHero))
            m_BattleCalc.m_RightHeros.TryGetValue(aBAction.lHeroID, out tBattleHero);
        HeroObj tHeroObj = null;
        m_HeroObjs.TryGetValue(aBAction.lHeroID, out tHeroObj);
        if (tBattleHero == null || tHeroObj == null)
            return;
        BattleBuff tPreBattleBuff = new BattleBuff();
        tPreBattleBuff.eEffect = SkillEffect.Clear;
        tPreBattleBuff.eClearBuffType = BuffClearType.Buff_Recover;
        ClearBuff(tBattleHero, tPreBattleBuff);
        tBattleHero.m_vPos = aBAction.vPos.Clone();
        tBattleHero.m_iHP = aBAction.iTarHeroHP;
        BattleBuff tBattleBuff = new BattleBuff(SkillEffect.RevivalMagic, //這段暫時被當作復活效果
            5, 0, 0, 0, 0, new fVector2(0, 0));
        // Goes through AddBuff so the buff's particle is drawn the same way as buffs from a hit.
        AddBuff(tBattleBuff, tBattleHero, new fVector2(0, 0), 0, 0);
        StartCoroutine(SetShowEffect(BUFF_EFFECT_CHG, tHeroObj.transform, new Vector3(0f, 0f, -10f), 3f, tHeroObj, 0, true));
        tHeroObj.Revive(tBattleHero.m_iHP, ChangeToVector3(tBattleHero.m_vPos));
        BattleHeroTip tTip = m_BattleHeroTips.FirstOrDefault(r =>
            r.m_lHeroID == aBAction.lHeroID);
        if (tTip != null)
        {
            tTip.SetRevive();
        }
        OtherPlayerTip tOtherPlayerTip;
        if (m_OtherPlayerTips.TryGetValue(aBAction.lHeroID, out tOtherPlayerTip))
        {
            tOtherPlayerTip.SetHp((float)aBAction.iTarHeroHP / (float)aBAction.iTarHeroHP);
            tOtherPlayerTip.m_Mask.SetActive(false);
        }
    }

    /// <summary>
    /// Updates passive data and HP as CalcBattleLoadHeroData does. With bShouldChangeMap it starts
    /// a wave change: projectiles are destroyed, heroes stop, and buff icons and every keyed effect
    /// get 2.5 s more, matching the 1.5 s and 1 s waits in ChangeWaveShow. Otherwise the listed
    /// heroes are enemy reinforcements, shown with a hint and an entry effect.
    /// </summary>
    void CalcBattleShowHeroData(BAction aBAction)
    {
        if (aBAction.aBattleSendPassives.Count() > 0)
        {
            foreach (BattleSendPassive tar in aBAction.aBattleSendPassives)
            {
                if (m_BattleCalc.m_LeftHeros.ContainsKey(tar.lHeroID))
                {
                    if (tar.iMaxHp != 0 && tar.iHp != 0)
                    {
                        m_BattleCalc.m_LeftHeros[tar.lHeroID].m_iMaxHP = tar.iMaxHp;
                        m_BattleCalc.m_LeftHeros[tar.lHeroID].m_iHP = tar.iHp;
                    }
                    m_BattleCalc.m_LeftHeros[tar.lHeroID].m_PassiveEffect.SetPassiveEffect(tar);
                }
                else if (m_BattleCalc.m_RightHeros.ContainsKey(tar.lHeroID))
                {
                    if (tar.iMaxHp != 0 && tar.iHp != 0)
                    {
                        m_BattleCalc.m_RightHeros[tar.lHeroID].m_iMaxHP = tar.iMaxHp;
                        m_BattleCalc.m_RightHeros[tar.lHeroID].m_iHP = tar.iHp;
                    }
                    m_BattleCalc.m_RightHeros[tar.lHeroID].m_PassiveEffect.SetPassiveEffect(tar);
                }
                if (m_HeroObjs.ContainsKey(tar.lHeroID) && tar.iMaxHp != 0 && tar.iHp != 0)
                {
                    m_HeroObjs[tar.lHeroID].m_iMaxHP = tar.iMaxHp;
                    m_HeroObjs[tar.lHeroID].SetHeroHP(tar.iHp);
                }
                if (m_OtherPlayerTips.ContainsKey(tar.lHeroID) && tar.iMaxHp != 0 && tar.iHp != 0)
                {
                    m_OtherPlayerTips[tar.lHeroID].SetHp((float)tar.iHp / (float)tar.iMaxHp);
                }
            }
        }
        if (aBAction.bShouldChangeMap)
        {
            foreach (FlyObj flyObj in m_FlyObjs.Values)
            {
                if (flyObj.gameObject != null)
                    DestroyImmediate(flyObj.gameObject);
            }
            m_FlyObjs.Clear();

            m_BattleCalc.SetWaitTime(DateTime.Now.Ticks, 0);

            foreach (var hero in m_HeroObjs.Values)
            {
                if (hero.m_NowState == HeroState.Move)
                {
                    hero.SetStay();
                }
                hero.StopMoving();
                if (hero.gameObject.activeSelf && hero.m_iHP > 0)
                {
                    foreach (BuffObj buff in hero.m_BuffObjs)
                        buff.m_DeleteTime += 2.5f;
                }
            }
            foreach (var item in m_EffectDestoryTime.ToArray())
            {
                float tResetTime = item.Value + 1.5f + 1f;
                m_EffectDestoryTime[item.Key] = tResetTime;
            }

            // StartCoroutine runs ChangeWaveShow up to its first wait before m_NowWave++, so all
            // of its code after that wait sees the new wave index.
            StartCoroutine(ChangeWaveShow(aBAction.aHeroIDs));
            m_NowWave++;
        }
        else
        {
            #region Monster Support Hint
            StartCoroutine(ShowMonsterSupportHint());
            #endregion

            #region Display New Monster Ani
            ShowHero(aBAction.aHeroIDs, "Data/par/Skill/10005/10005atk2");
            #endregion
        }
    }

    /// <summary>
    /// Explosion: hides the hero, plays one particle at its position for fExplodeTime seconds, then
    /// a second one for 2 s that starts when the first ends. Unity's bool conversion also skips a
    /// destroyed object.
    /// </summary>
    void CalcBattleExplode(BAction aBAction)
    {
        HeroObj tHeroObj = null;
        m_HeroObjs.TryGetValue(aBAction.lHeroID, out tHeroObj);
        if(tHeroObj)
        {
            tHeroObj.gameObject.SetActive(false);
            StartCoroutine(SetShowEffect("Data/par/Skill/225/225obj", m_HeroObjArea.transform,
            tHeroObj.transform.localPosition, aBAction.fExplodeTime, null, 0f, false));
            StartCoroutine(SetShowEffect("Data/par/Skill/226/226obj", m_HeroObjArea.transform,
            tHeroObj.transform.localPosition, 2, null, aBAction.fExplodeTime, false));
        }
    }

    /// <summary>
    /// Blinks the reinforcement hint three times: alpha drops by 0.1 over 10 fixed updates and
    /// rises back over 10, 60 steps in all, and the hint is then hidden.
    /// </summary>
    IEnumerator ShowMonsterSupportHint()
    {
        GData.PlayAudioClip("07a2");//友軍出撃
        m_MonsterSupportHint.gameObject.SetActive(true);
        UIPanel up = m_MonsterSupportHint.GetComponent<UIPanel>();
        int Index = 0;
        int innerIndex;
        while (Index < 3)
        {
            innerIndex = 0;
            while (innerIndex < 10)
            {
                up.alpha -= 0.1f;
                innerIndex++;
                yield return new WaitForFixedUpdate();
            }
            innerIndex = 0;
            while (innerIndex < 10)
            {
                up.alpha += 0.1f;
                innerIndex++;
                yield return new WaitForFixedUpdate();
            }
            Index++;
        }
        m_MonsterSupportHint.gameObject.SetActive(false);
        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// Plays the wave change. After 1.5 s it updates the wave label, ends all skill markers, snaps
    /// living heroes to where they stand with left heroes facing right, slides the backgrounds,
    /// shows the wave or boss effect, and walks left heroes to x = 0 over 1 s. After that second it
    /// resets left heroes' actions, applies wave-start passive heals, shows new heroes, deletes
    /// dead monsters and loads the next background.
    /// </summary>
    IEnumerator ChangeWaveShow(long[] aHeroIDs)
    {
        foreach (HeroObj hero in m_HeroObjs.Values)
        {
            if (hero)
            {
                hero.DestoryHeroRoute();
            }
        }
        yield return new WaitForSeconds(1.5f);

        m_WaveLabel.text = (m_NowWave + 1) + "/" + m_WaveBGDatas.Count();
        foreach (HeroObj aHero in m_HeroObjs.Values)
        {
            foreach (long lKey in aHero.m_MagicobjKeys)
            {
                MagicObj tMagicObj;
                if (m_MagicObjs.TryGetValue(lKey, out tMagicObj))
                    tMagicObj.SetDestory(0f);
            }
            aHero.m_MagicobjKeys.Clear();

            if (aHero.m_iHP <= 0)
                continue;
            // Logical position is taken from where the view actually stands, so the two agree
            // before the walk.
            fVector2 nowPos = ChangeTofVector2(aHero.transform.localPosition);
            BattleHero aBattleHero = null;
            if (m_BattleCalc.m_LeftHeros.TryGetValue(aHero.m_lHeroID, out aBattleHero))
            {
                aBattleHero.m_bDirectLeft = false;
                aBattleHero.m_vPos = nowPos.Clone();
                SetHeroObjTransform(aHero, aBattleHero.m_vPos, aBattleHero.m_bDirectLeft);
            }
            aHero.m_fStateTime = Time.time + 1f;
            aHero.SetMove();
        }
        m_TPBattleBG_1.ResetToPlay(true);
        m_TPBattleBG_2.ResetToPlay(true);

        m_ChangeWave.ResetToPlay(true);
        m_ChangeWave_2.ResetToPlay(true);
        m_ChangeWave_3.ResetToPlay(true);

        // On the last wave, e.g. index 2 of 3, the boss effect plays; otherwise the effect name
        // carries the one-based wave number.
        if (m_NowWave + 1 >= m_WaveBGDatas.Count())
        {
            StartCoroutine(SetShowEffect("Data/par/Sys_effect/sys_BOSS-", transform,
                new Vector3(0f, 0f, -700f), 1.5f));
        }
        else
        {
            StartCoroutine(SetShowEffect("Data/par/Sys_effect/sys_wave" + (m_NowWave + 1), transform,
                new Vector3(0f, 0f, -700f), 1.5f));
        }

        // fVector2 x = 0 maps to local x −590 through ChangeToVector3; y is kept.
        foreach (var tar in m_BattleCalc.m_LeftHeros)
        {
            float tValue = tar.Value.m_vPos.fY;
            tar.Value.m_vPos = new fVector2(0, tValue);
            HeroObj aHeroObj;
            if (m_HeroObjs.TryGetValue(tar.Key, out aHeroObj))
            {
                StartCoroutine(aHeroObj.ChangeWaveMove(ChangeToVector3(tar.Value.m_vPos.Clone()), 1.0f));
            }
        }

        yield return new WaitForSeconds(1f);

        // Floating heal numbers per hero ID, summed over every heal source.
        Dictionary<long, int> tHint = new Dictionary<long, int>();
        float fWaveAddLowHpScale = 0f;
        int iWaveAddLowHpValue = 0;
        foreach (BattleHero aHero in m_BattleCalc.m_LeftHeros.Values)
        {
            if (aHero.m_iHP <= 0)
                continue;
            aHero.eHeroActType = HeroActType.ActionNone;
            aHero.m_TargetPos = null;
            aHero.m_lPreHitKey = 0;
            aHero.m_PreDoThing = new PreDoThing();
            aHero.m_bDirectLeft = false;
            if (aHero.m_PassiveEffect.m_WaveAddSelfHpScale != 0 || aHero.m_PassiveEffect.m_WaveAddSelfHpValue != 0)
            {
                int addHP = 0;
                // Self heal is round(maxHP × scale) + value, capped at max HP: max 1,000, scale
                // 0.05 and value 20 give 70.
                addHP = (int)Math.Round(aHero.m_iMaxHP * aHero.m_PassiveEffect.m_WaveAddSelfHpScale) + aHero.m_PassiveEffect.m_WaveAddSelfHpValue;
                aHero.m_iHP = aHero.m_iHP + addHP > aHero.m_iMaxHP ? aHero.m_iMaxHP : aHero.m_iHP + addHP;
                if (tHint.ContainsKey(aHero.m_lHeroID))
                {
                    tHint[aHero.m_lHeroID] += addHP;
                }
                else
                {
                    tHint[aHero.m_lHeroID] = addHP;
                }
            }
            // Low-HP heals from every hero are summed and given once, after this loop, to a single
            // hero.
            if (aHero.m_PassiveEffect.m_WaveAddLowHpScale != 0 || aHero.m_PassiveEffect.m_WaveAddLowHpValue != 0)
            {
                fWaveAddLowHpScale += aHero.m_PassiveEffect.m_WaveAddLowHpScale;
                iWaveAddLowHpValue += aHero.m_PassiveEffect.m_WaveAddLowHpValue;
            }
            // The team heal applies to every left hero, and its number is credited to the hero
            // that owns the passive.
            if (aHero.m_PassiveEffect.m_WaveAddAllHpScale != 0 || aHero.m_PassiveEffect.m_WaveAddAllHpValue != 0)
            {
                foreach (BattleHero tHero in m_BattleCalc.m_LeftHeros.Values)
                {
                    int addHP = 0;
                    addHP = (int)Math.Round(tHero.m_iMaxHP * aHero.m_PassiveEffect.m_WaveAddAllHpScale) + aHero.m_PassiveEffect.m_WaveAddAllHpValue;
                    tHero.m_iHP = tHero.m_iHP + addHP > tHero.m_iMaxHP ? tHero.m_iMaxHP : tHero.m_iHP + addHP;
                    if (tHint.ContainsKey(aHero.m_lHeroID))
                    {
                        tHint[aHero.m_lHeroID] += addHP;
                    }
                    else
                    {
                        tHint[aHero.m_lHeroID] = addHP;
                    }
                }
            }
            HeroObj aHeroObj;
            if (m_HeroObjs.TryGetValue(aHero.m_lHeroID, out aHeroObj))
            {
                aHeroObj.DestoryHeroRoute();
                aHeroObj.SetTargetMoveHero(false, null);
            }
        }
        // The target is the left hero with the lowest HP ratio, with ties keeping the earlier one.
        // 30/100 (0.3) and 100/400 (0.25) pick the second; with scale 0.1 and value 20 it gains
        // round(40) + 20 = 60.
        if (fWaveAddLowHpScale != 0 || iWaveAddLowHpValue != 0)
        {
            BattleHero tLowHpHero = null;
            BattleHero tHero = null;
            foreach (BattleHero tempHero in m_BattleCalc.m_LeftHeros.Values)
            {
                tHero = tempHero;
                if (tLowHpHero == null)
                {
                    tLowHpHero = tHero;
                }
                else
                {
                    if (((float)tHero.m_iHP / (float)tHero.m_iMaxHP) < ((float)tLowHpHero.m_iHP / (float)tLowHpHero.m_iMaxHP))
                    {
                        tLowHpHero = tHero;
                    }
                }
            }
            int addLowHP = 0;
            addLowHP = (int)Math.Round(tLowHpHero.m_iMaxHP * fWaveAddLowHpScale) + iWaveAddLowHpValue;
            tLowHpHero.m_iHP = tLowHpHero.m_iHP + addLowHP > tLowHpHero.m_iMaxHP ? tLowHpHero.m_iMaxHP : tLowHpHero.m_iHP + addLowHP;
            if (tHint.ContainsKey(tLowHpHero.m_lHeroID))
            {
                tHint[tLowHpHero.m_lHeroID] += addLowHP;
            }
            else
            {
                tHint[tLowHpHero.m_lHeroID] = addLowHP;
            }
        }
        // Copies every left hero's HP to its view in one pass after all heals.
        foreach (BattleHero tHero in m_BattleCalc.m_LeftHeros.Values)
        {
            HeroObj aHeroObj;
            if (m_HeroObjs.TryGetValue(tHero.m_lHeroID, out aHeroObj))
            {
                aHeroObj.m_iHP = tHero.m_iHP;
                aHeroObj.SetHeroHP(tHero.m_iHP);
            }
        }
        foreach (var tar in tHint)
        {
            HeroObj aHeroObj;
            if (m_HeroObjs.TryGetValue(tar.Key, out aHeroObj))
            {
                aHeroObj.CreateHitObj(false, tar.Value);
            }
        }
        ShowHero(aHeroIDs);

        #region Destory Die Monster
        // Dead monsters are destroyed now; dead player heroes keep their views, which
        // CalcBattleReviveHero needs.
        List<long> destoryList = new List<long>();
        foreach (var tHeroObj in m_HeroObjs)
        {
            if (tHeroObj.Value.m_iHP <= 0)
            {
                BattleHero tBattleHero = null;
                if (!m_BattleCalc.m_LeftHeros.TryGetValue(tHeroObj.Key, out tBattleHero))
                    m_BattleCalc.m_RightHeros.TryGetValue(tHeroObj.Key, out tBattleHero);
                if (tBattleHero == null)
                    continue;
                if (!tBattleHero.m_bIsMonster)
                    continue;
                destoryList.Add(tHeroObj.Key);
            }
        }
        foreach (long tID in destoryList)
        {
            HeroObj tHeroObj;
            if (m_HeroObjs.TryGetValue(tID, out tHeroObj))
            {
                DestroyImmediate(tHeroObj.gameObject);
                m_HeroObjs.Remove(tID);
            }
        }
        #endregion

        // m_NowWave already holds the new wave, so the hidden background is loaded with the one
        // after it.
        SetBattleBG(false);
    }

    /// <summary>
    /// Makes the given heroes visible, optionally with an entry particle filed under the hero's
    /// effect slots.
    /// </summary>
    void ShowHero(long[] aHeroIDs, string effectPath = null)
    {
        foreach (long tar in aHeroIDs)
        {
            HeroObj aHero = null;
            if (m_HeroObjs.TryGetValue(tar, out aHero))
            {
                if (effectPath != null)
                {
                    StartCoroutine(SetShowEffect(effectPath,
                        aHero.transform, new Vector3(0f, 0f, -10f), 2f, aHero));
                }
                aHero.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Creates view objects and tips for sent heroes, loading each prefab asynchronously and
    /// waiting for it, so they are added in order. Heroes missing from m_BattleCalc are skipped and
    /// dead ones get no view. Own heroes get a BattleHeroTip wired to BattleHeroTipCallBack and
    /// ReviveAction. Other players' heroes get an OtherPlayerTip, plus an entrance cut-in when they
    /// join after the loop has started.
    /// </summary>
    IEnumerator SetHeroObjs(BattleSendHero[] aBSHero, bool isTutorial = false)
    {
        foreach (BattleSendHero aSendHere in aBSHero)
        {
            BattleHero aBattleHero = null;
            if (aSendHere.bLeft)
            {
                if (!m_BattleCalc.m_LeftHeros.TryGetValue(aSendHere.lHeroID, out aBattleHero))
                    continue;
            }
            else
            {
                if (!m_BattleCalc.m_RightHeros.TryGetValue(aSendHere.lHeroID, out aBattleHero))
                    continue;
            }
            // Encounter battles show no player names.
            if (m_BattleCalc.m_BattleType == CreateBattleStartType.Battle_Encounter)
                aBattleHero.m_PlayerName = string.Empty;
            if (aSendHere.iHP > 0)
            {
                yield return GData.dataLoadManager.LoadUIAsync<HeroObj>("THSGUIEx/BattleWnd/HeroObj",
                (HeroObj heroObj) =>
                {
                    heroObj.transform.parent = m_HeroObjArea.transform;
                    heroObj.SetHeroObj(aBattleHero.m_bIsMonster, aBattleHero.m_PlayerName,
                        aBattleHero.m_bIsMonster ? aBattleHero.m_XmlMonsterData.id : aBattleHero.m_XmlHeroData.id,
                        aBattleHero.m_lHeroID, aBattleHero.m_iMaxHP, aBattleHero.m_NormalAttack.fAttackDisplayTime,
                        aBattleHero.m_iHP, aBattleHero.m_DBHeroData.playerID == GData.PlayerParams.m_lLoginID, aBattleHero.m_iSize,
                        aBattleHero.m_bLeft, aBattleHero.m_ElementType, GetHeroMove);
                    heroObj.m_BattleHero = aBattleHero;
                    if (!aBattleHero.m_bIsMonster)
                        heroObj.SetHeroEquip(aBattleHero.m_DBEquipData);
                    SetHeroObjTransform(heroObj, aBattleHero.m_vPos.Clone(), aBattleHero.m_bDirectLeft);
                    // Heroes flagged bHide stay inactive until ShowHero activates them.
                    heroObj.gameObject.SetActive(!aSendHere.bHide);
                    // Add throws for a hero ID that already has a view.
                    m_HeroObjs.Add(aSendHere.lHeroID, heroObj);
                    // Buffs a hero already carries on arrival get their visuals at once.
                    foreach (BattleBuff buff in aBattleHero.m_BattleBuffs.Values)
                    {
                        if (buff != null)
                        {
                            SetBuffEffect(heroObj, buff);
                        }
                    }
                });
            }
            if (!aBattleHero.m_bIsMonster)
            {
                if (aBattleHero.m_DBHeroData.playerID == GData.PlayerParams.m_lLoginID)
                {
                    yield return GData.dataLoadManager.LoadUIAsync<BattleHeroTip>("THSGUIEx/BattleWnd/BattleHeroTip",
                    (BattleHeroTip battleHeroTip) =>
                    {
                        battleHeroTip.transform.parent = m_BattleHeroTipGrid.transform;
                        battleHeroTip.transform.localPosition = m_BattleHeroTipGrid.transform.localPosition;
                        battleHeroTip.SetBattleHeroTip(aBattleHero.m_lHeroID, aBattleHero.m_DBHeroData.heroID,
                            aBattleHero.m_HeroSkill.iAttackRange, aBattleHero.m_HeroSkill.fAttackCD, aBattleHero.m_HeroSkill.eTarget,
                            aBattleHero.m_DBEquipData.uEquipID, aBattleHero.m_EquipSkill.iAttackRange,
                            aBattleHero.m_EquipSkill.fAttackCD, aBattleHero.m_EquipSkill.eTarget, aBattleHero.m_ElementType,
                            BattleHeroTipCallBack, ReviveAction, isTutorial);
                        m_BattleHeroTips.Add(battleHeroTip);
                    });
                }
                else
                {
                    yield return GData.dataLoadManager.LoadUIAsync<OtherPlayerTip>("THSGUIEx/BattleWnd/OtherPlayerTip",
                    (OtherPlayerTip otherPlayerTip) =>
                    {
                        otherPlayerTip.transform.parent = m_OtherPlayerTipGrid.transform;
                        otherPlayerTip.transform.localPosition = m_OtherPlayerTipGrid.transform.localPosition;
                        otherPlayerTip.SetOtherPlayerTip((uint)aBattleHero.m_DBHeroData.heroID,
                            (int)(aBattleHero.m_iHP / aBattleHero.m_iMaxHP));
                        m_OtherPlayerTips.Add(aSendHere.lHeroID, otherPlayerTip);
                    });
                    if (bBattleUpdateRunning)
                    {
                        BattleOtherPlayerAddCutIn tCutIn = BattleOtherPlayerAddCutIn.Create(gameObject.transform);
                        tCutIn.transform.localPosition -= new Vector3(0, 0, m_BHeroOtherAddCutInS.Count * 5f);
                        tCutIn.SetCutIn(aBattleHero);
                        m_BHeroOtherAddCutInS.Add(tCutIn);
                    }
                }
            }
        }
        // Moves the own-tip grid left by 127 per tip beyond the first: three tips give x = −254.
        m_BattleHeroTipGrid.transform.localPosition = new Vector3(-127f * (m_BattleHeroTips.Count - 1), -282f, -100f);
        m_BattleHeroTipGrid.repositionNow = true;
        m_OtherPlayerTipGrid.repositionNow = true;
    }
    #endregion
    /// <summary>
    /// Asks to revive a fallen own hero for 5 points, showing the player's current total and the
    /// total after, e.g. 12 and 7. It is unavailable in the tutorial and outside the battle loop;
    /// confirming sends BattleRevive.
    /// </summary>
    public void ReviveAction(long lHeroID, string sName)
    {
        if (TutorialWnd.g_Instance != null)
            return;
        if (m_BattleCalc.m_BattleState != CalcState.State_Loop)
            return;
        CommonAskWnd.Func ReviveConfirm = delegate()
        {
            C2M_PlayerAct aPlayerReviveAct = new C2M_PlayerAct();
            aPlayerReviveAct.cType = (byte)BattleType.BattleRevive;
            aPlayerReviveAct.lHeroID = lHeroID;
            if (m_BattleCalc.m_BattleState == CalcState.State_Loop)
                MainScreenControll.g_Instance.PostPacket(aPlayerReviveAct);
            return true;
        };
        long loginPoint = GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint();
        CommonAskWnd.CreateCommonYesNoWnd(
            TELRELIN.GameData._STRINGDATA_.GetString(2010u),
            string.Format(TELRELIN.GameData._STRINGDATA_.GetString(2035u), 5, sName, loginPoint, loginPoint - 5),
            ReviveConfirm, null, false);
    }

    /// <summary>
    /// Handles a move request for a hero, from its own drag callback or from OnTouchGround. It
    /// looks for a hero at movePos to follow, taking the first match. When the normal attack is
    /// Skill_Directly or Hit_Distance it looks among same-side heroes, otherwise among the other
    /// side. During the tutorial only the taught move onto hero 6 is played, locally. Otherwise,
    /// during the battle loop, it takes control of the hero, records the follow target and sends
    /// BattleMove.
    /// </summary>
    public void GetHeroMove(long lHeroID, Vector3 movePos)
    {
        HeroObj tHero;
        if (m_HeroObjs.TryGetValue(lHeroID, out tHero))
        {
            BattleHero battleHero = null;
            if (!m_BattleCalc.m_LeftHeros.TryGetValue(lHeroID, out battleHero))
                m_BattleCalc.m_RightHeros.TryGetValue(lHeroID, out battleHero);
            if (battleHero == null)
                return;
            long targetID = 0;
            foreach (var target in m_HeroObjs)
            {
                if (battleHero.m_NormalAttack.eSkillType == SkillType.Skill_Directly ||
                    battleHero.m_NormalAttack.eSkillType == SkillType.Hit_Distance)
                {
                    if (m_HeroObjs[lHeroID].m_bLeft != target.Value.m_bLeft)
                        continue;
                }
                else if (m_HeroObjs[lHeroID].m_bLeft == target.Value.m_bLeft)
                    continue;
                if (target.Value.IsBePoint(movePos))
                {
                    targetID = target.Key;
                    break;
                }
            }
            //Tutorial
            if (TutorialWnd.g_Instance != null &&
                TutorialWnd.g_Instance.gameObject.activeSelf)
            {
                //強制指定
                if ((TutorialWnd.g_Instance.TutorialXML.pSendMessage == "Send_SetFingerForTeachMove") &&
                    targetID == 6)
                {
                    // Moves the hero to 120 units left of the target in 0.8 s without the server.
                    BAction aBAction = new BAction();
                    aBAction.lHeroID = lHeroID;
                    aBAction.lTarHeroID = targetID;
                    aBAction.vPos = m_BattleCalc.m_LeftHeros[lHeroID].m_vPos.Clone();
                    aBAction.vTarPos = new fVector2(
                        m_BattleCalc.m_RightHeros[targetID].m_vPos.fX - 120f,
                        m_BattleCalc.m_RightHeros[targetID].m_vPos.fY);
                    aBAction.fMoveTime = 0.8f;
                    CalcBattleHeroMove(aBAction);
                    return;
                }
                return;
            }
            //Tutorial End
            if (m_BattleCalc.m_BattleState != CalcState.State_Loop)
                return;
            // Moving a hero also makes it the controlled one, when it has a view and an own tip.
            SetMainCtrlHero(lHeroID);
            if (targetID != 0)
            {
                tHero.m_TarMoveHero = targetID;
            }
            C2M_PlayerAct aPlayerMoveAct = new C2M_PlayerAct();
            aPlayerMoveAct.cType = (byte)BattleType.BattleMove;
            aPlayerMoveAct.lHeroID = lHeroID;
            aPlayerMoveAct.vPos = ChangeTofVector2(movePos);
            aPlayerMoveAct.lTarHeroID = targetID;
            MainScreenControll.g_Instance.PostPacket(aPlayerMoveAct);
        }
    }

    /// <summary>
    /// Handles input from an own hero's skill tip; the type values are ExpressionType members.
    /// Every type except Battle_Skill_Change also makes this hero the controlled one. Info shows
    /// the skill text, Abort and Skill_Change clear highlights, and Range_Onset previews targets.
    /// Both release types cast through SendSkill, if the hero can act and has no AmberChange buff.
    /// </summary>
    public void BattleHeroTipCallBack(byte type, long lHeroID, bool isHeroSkill, Vector3 vPos)
    {
        if (type != (byte)ExpressionType.Battle_Skill_Change)
            SetMainCtrlHero(lHeroID);
        BattleHero tBattleHero;
        HeroObj tHeroObj;
        if (!m_HeroObjs.TryGetValue(lHeroID, out tHeroObj))
            return;
        switch (type)
        {
            case (byte)ExpressionType.Battle_Info:
                if (m_SkillDetailObj.activeSelf)
                    return;
                if (!m_BattleCalc.m_LeftHeros.TryGetValue(lHeroID, out tBattleHero))
                    m_BattleCalc.m_RightHeros.TryGetValue(lHeroID, out tBattleHero);
                m_SkillDetailObj.SetActive(true);
                if (isHeroSkill)
                {
                    m_SkillNameLabel.text = tBattleHero.m_HeroSkill.sSkillName;
                    m_SkillDetailLabel.text = tBattleHero.m_HeroSkill.sSkillDetail;
                }
                else
                {
                    m_SkillNameLabel.text = tBattleHero.m_EquipSkill.sSkillName;
                    m_SkillDetailLabel.text = tBattleHero.m_EquipSkill.sSkillDetail;
                }
                foreach (HeroObj aHero in m_HeroObjs.Values)
                {
                    aHero.SetBeUseSkill(false);
                    aHero.SetColor(Color.white);
                }
                tHeroObj.SetSkillRangeObj(false, 0);
                break;
            case (byte)ExpressionType.Battle_Abort:
            case (byte)ExpressionType.Battle_Skill_Change:
                m_SkillDetailObj.SetActive(false);
                foreach (HeroObj aHero in m_HeroObjs.Values)
                {
                    aHero.SetBeUseSkill(false);
                    aHero.SetColor(Color.white);
                }
                tHeroObj.SetSkillRangeObj(false, 0);
                break;
            case (byte)ExpressionType.Battle_Range_Onset:
                m_SkillDetailObj.SetActive(false);
                if (!m_BattleCalc.m_LeftHeros.TryGetValue(lHeroID, out tBattleHero))
                    m_BattleCalc.m_RightHeros.TryGetValue(lHeroID, out tBattleHero);
                SetSkillHitArea(tBattleHero.m_bLeft,
                    isHeroSkill ? tBattleHero.m_HeroSkill : tBattleHero.m_EquipSkill, tHeroObj, vPos);
                break;
            case (byte)ExpressionType.Battle_Release:
                if (!m_BattleCalc.m_LeftHeros.TryGetValue(lHeroID, out tBattleHero))
                    m_BattleCalc.m_RightHeros.TryGetValue(lHeroID, out tBattleHero);
                if (!tBattleHero.CanAction() || tBattleHero.m_BattleBuffs.ContainsKey((byte)SkillEffect.AmberChange))
                    return;
                SendSkill(tBattleHero, isHeroSkill, tHeroObj, vPos);
                break;
            case (byte)ExpressionType.Battle_Range_Release:
                if (!m_BattleCalc.m_LeftHeros.TryGetValue(lHeroID, out tBattleHero))
                    m_BattleCalc.m_RightHeros.TryGetValue(lHeroID, out tBattleHero);
                if (!tBattleHero.CanAction() || tBattleHero.m_BattleBuffs.ContainsKey((byte)SkillEffect.AmberChange))
                    return;
                SendSkill(tBattleHero, isHeroSkill, tHeroObj, vPos);
                break;
            case (byte)ExpressionType.Battle_Range_Abort:
                break;
        }
    }

    /// <summary>
    /// Previews a skill: it shows the reach ring and marks heroes that would be hit. Allies are
    /// tinted green and enemies red when within iAttackDistance of the caster, where 0 means no
    /// limit. Single and support skills mark the first hero under vPos, range skills mark living
    /// heroes within iAttackRange of vPos (hero size included), and Monster_Sell marks those on a
    /// line from the caster toward vPos's side.
    /// </summary>
    public void SetSkillHitArea(bool bLeft, BattleSkill aSkill, HeroObj aHolderHeroObj, Vector3 vPos)
    {
        aHolderHeroObj.SetSkillRangeObj(true, aSkill.iAttackDistance);
        if (aSkill.eWho == SkillWho.The_Holder_Self)
        {
            aHolderHeroObj.SetBeUseSkill(true);
        }
        else if (aSkill.eWho == SkillWho.Ally)
        {
            if (aSkill.eTarget == EffectType.Single)
            {
                bool isSelect = false;
                foreach (var hero in m_HeroObjs.Values)
                {
                    bool isUsed = false;
                    if (!isSelect && hero.IsBePoint(vPos) && hero.m_bLeft == bLeft)
                    {
                        isUsed = true;
                        isSelect = true;
                    }
                    hero.SetBeUseSkill(isUsed);
                    hero.SetColor(hero.m_bLeft == bLeft &&
                        (aSkill.iAttackDistance == 0 ||  Battle.BattleCalcBase.CheckOvalRange(hero.transform.position.x, hero.transform.position.y,
                        0, aHolderHeroObj.transform.position.x, aHolderHeroObj.transform.position.y, aSkill.iAttackDistance)) ?
                        Color.green : Color.white);
                }
            }
            else if (aSkill.eTarget == EffectType.All)
            {
                foreach (var hero in m_HeroObjs)
                {
                    if (hero.Value.m_bLeft == bLeft)
                        hero.Value.SetBeUseSkill(true);
                    else
                        hero.Value.SetBeUseSkill(false);
                }
            }
            else if (aSkill.eTarget == EffectType.Monster_Support)
            {
                bool isSelect = false;
                foreach (var hero in m_HeroObjs.Values)
                {
                    bool isUsed = false;
                    if (!isSelect && hero.IsBePoint(vPos) && hero.m_bLeft == bLeft)
                    {
                        isUsed = true;
                        isSelect = true;
                    }
                    hero.SetBeUseSkill(isUsed);
                    hero.SetColor(hero.m_bLeft == bLeft &&
                        (aSkill.iAttackDistance == 0 || Battle.BattleCalcBase.CheckOvalRange(hero.transform.position.x, hero.transform.position.y,
                        0, aHolderHeroObj.transform.position.x, aHolderHeroObj.transform.position.y, aSkill.iAttackDistance)) ?
                        Color.green : Color.white);
                }
            }
            else if (aSkill.eTarget == EffectType.Monster_Range)
            {
                foreach (var hero in m_HeroObjs.Values)
                {
                    bool isUsed = false;
                    if (hero.m_iHP <= 0 || hero.m_bLeft != bLeft)
                    {
                        isUsed = false;
                    }
                    else
                    {
                        isUsed = Battle.BattleCalcBase.CheckOvalRange(hero.transform.position.x, hero.transform.position.y, 
                            hero.m_iSize, vPos.x, vPos.y, aSkill.iAttackRange);
                    }
                    hero.SetBeUseSkill(isUsed);
                    hero.SetColor(hero.m_bLeft == bLeft &&
                        (aSkill.iAttackDistance == 0 || Battle.BattleCalcBase.CheckOvalRange(hero.transform.position.x, hero.transform.position.y,
                        0, aHolderHeroObj.transform.position.x, aHolderHeroObj.transform.position.y, aSkill.iAttackDistance)) ?
                        Color.green : Color.white);
                }
            }
            else if (aSkill.eTarget == EffectType.Monster_Sell)
            {
                // The line points left when vPos is left of or level with the caster.
                bool tLeft = vPos.x > aHolderHeroObj.transform.position.x ? false : true;
                foreach (var hero in m_HeroObjs.Values)
                {
                    bool isUsed = false;
                    if (hero.m_iHP <= 0 || hero.m_bLeft != bLeft)
                    {
                        isUsed = false;
                    }
                    else
                    {
                        isUsed = Battle.BattleCalcBase.CheckLineRange(tLeft, hero.transform.position.x, hero.transform.position.y,
                            aHolderHeroObj.transform.position.x, aHolderHeroObj.transform.position.y,
                            hero.m_iSize, aSkill.iAttackRange);
                    }
                    hero.SetBeUseSkill(isUsed);
                    hero.SetColor(hero.m_bLeft == bLeft &&
                        (aSkill.iAttackDistance == 0 || Battle.BattleCalcBase.CheckOvalRange(hero.transform.position.x, hero.transform.position.y,
                        0, aHolderHeroObj.transform.position.x, aHolderHeroObj.transform.position.y, aSkill.iAttackDistance)) ?
                        Color.green : Color.white);
                }
            }
        }
        else if (aSkill.eWho == SkillWho.Enemies)
        {
            if (aSkill.eTarget == EffectType.Single)
            {
                bool isSelect = false;
                foreach (var hero in m_HeroObjs.Values)
                {
                    bool isUsed = false;
                    if (!isSelect && hero.IsBePoint(vPos) && hero.m_bLeft != bLeft)
                    {
                        isUsed = true;
                        isSelect = true;
                    }
                    hero.SetBeUseSkill(isUsed);
                }
            }
            else if (aSkill.eTarget == EffectType.All)
            {
                foreach (var hero in m_HeroObjs)
                {
                    if (hero.Value.m_bLeft != bLeft)
                        hero.Value.SetBeUseSkill(true);
                    else
                        hero.Value.SetBeUseSkill(false);
                }
            }
            else if (aSkill.eTarget == EffectType.Monster_Support)
            {
                bool isSelect = false;
                foreach (var hero in m_HeroObjs.Values)
                {
                    bool isUsed = false;
                    if (!isSelect && hero.IsBePoint(vPos) && hero.m_bLeft != bLeft)
                    {
                        isUsed = true;
                        isSelect = true;
                    }
                    hero.SetBeUseSkill(isUsed);
                    hero.SetColor(hero.m_bLeft != bLeft &&
                        (aSkill.iAttackDistance == 0 || Battle.BattleCalcBase.CheckOvalRange(hero.transform.position.x, hero.transform.position.y,
                        0, aHolderHeroObj.transform.position.x, aHolderHeroObj.transform.position.y, aSkill.iAttackDistance)) ?
                        Color.red : Color.white);
                }
            }
            else if (aSkill.eTarget == EffectType.Monster_Range)
            {
                foreach (var hero in m_HeroObjs.Values)
                {
                    bool isUsed = false;
                    if (hero.m_iHP <= 0 || hero.m_bLeft == bLeft)
                    {
                        isUsed = false;
                    }
                    else
                    {
                        isUsed = Battle.BattleCalcBase.CheckOvalRange(hero.transform.position.x, hero.transform.position.y,
                            hero.m_iSize, vPos.x, vPos.y, aSkill.iAttackRange);
                    }
                    hero.SetBeUseSkill(isUsed);
                    hero.SetColor(hero.m_bLeft != bLeft &&
                        (aSkill.iAttackDistance == 0 || Battle.BattleCalcBase.CheckOvalRange(hero.transform.position.x, hero.transform.position.y,
                        0, aHolderHeroObj.transform.position.x, aHolderHeroObj.transform.position.y, aSkill.iAttackDistance)) ?
                        Color.red : Color.white);
                }
            }
            else if (aSkill.eTarget == EffectType.Monster_Sell)
            {
                bool tLeft = vPos.x > aHolderHeroObj.transform.position.x ? false : true;
                foreach (var hero in m_HeroObjs.Values)
                {
                    bool isUsed = false;
                    if (hero.m_iHP <= 0 || hero.m_bLeft == bLeft)
                    {
                        isUsed = false;
                    }
                    else
                    {
                        isUsed = Battle.BattleCalcBase.CheckLineRange(tLeft, hero.transform.position.x, hero.transform.position.y,
                            aHolderHeroObj.transform.position.x, aHolderHeroObj.transform.position.y,
                            hero.m_iSize, aSkill.iAttackRange);
                    }
                    hero.SetBeUseSkill(isUsed);
                    hero.SetColor(hero.m_bLeft != bLeft &&
                        (aSkill.iAttackDistance == 0 || Battle.BattleCalcBase.CheckOvalRange(hero.transform.position.x, hero.transform.position.y,
                        0, aHolderHeroObj.transform.position.x, aHolderHeroObj.transform.position.y, aSkill.iAttackDistance)) ?
                        Color.red : Color.white);
                }
            }
        }
    }

    /// <summary>
    /// Builds a skill packet without a tap point. The target is the caster, or the nearest living,
    /// visible hero on the matching side: for support skills on allies, and for single, range or
    /// support skills on enemies. It does nothing during an active tutorial or outside the battle
    /// loop.
    /// </summary>
    void SendAutoSkill(BattleHero tarHero, bool isHeroSkill, HeroObj aHolderHeroObj)
    {
        if (TutorialWnd.g_Instance != null &&
            TutorialWnd.g_Instance.gameObject.activeSelf)
            return;
        double targetMin = double.MaxValue;
        BattleSkill aSkill = isHeroSkill ? tarHero.m_HeroSkill : tarHero.m_EquipSkill;
        if (m_BattleCalc.m_BattleState != CalcState.State_Loop)
            return;
        C2M_PlayerAct aPlayerSkill = new C2M_PlayerAct();
        aPlayerSkill.cType = (byte)BattleType.SkillUse;
        aPlayerSkill.lHeroID = tarHero.m_lHeroID;
        aPlayerSkill.cSkillType = isHeroSkill ? (byte)1 : (byte)2;
        if (aSkill.eWho == SkillWho.The_Holder_Self)
        {
            aPlayerSkill.lTarHeroID = tarHero.m_lHeroID;
        }
        else if (aSkill.eWho == SkillWho.Ally)
        {
            switch (aSkill.eTarget)
            {
                case EffectType.Monster_Range:
                case EffectType.Monster_Sell:
                case EffectType.All:
                case EffectType.Single:
                    aPlayerSkill.lTarHeroID = tarHero.m_lHeroID;
                    break;
                case EffectType.Monster_Support:
                    targetMin = double.MaxValue;
                    aPlayerSkill.lTarHeroID = tarHero.m_lHeroID;
                    foreach (var hero in m_HeroObjs)
                    {
                        if (hero.Value.m_lHeroID == tarHero.m_lHeroID)
                            continue;
                        if (hero.Value.m_bLeft != tarHero.m_bLeft)
                            continue;
                        if (hero.Value.m_iHP <= 0)
                            continue;
                        if (!hero.Value.gameObject.activeSelf)
                            continue;
                        double tTmp = CalcDistance(aHolderHeroObj.transform.localPosition, hero.Value.transform.localPosition);
                        if (tTmp < targetMin)
                        {
                            aPlayerSkill.lTarHeroID = hero.Value.m_lHeroID;
                            targetMin = tTmp;
                        }
                    }
                    break;
            }
        }
        else if (aSkill.eWho == SkillWho.Enemies)
        {
            switch (aSkill.eTarget)
            {
                case EffectType.Monster_Range:
                case EffectType.Monster_Support:
                case EffectType.Single:
                    aPlayerSkill.lTarHeroID = tarHero.m_lHeroID;
                    targetMin = double.MaxValue;
                    foreach (var hero in m_HeroObjs)
                    {
                        if (hero.Value.m_lHeroID == tarHero.m_lHeroID)
                            continue;
                        if (hero.Value.m_bLeft == tarHero.m_bLeft)
                            continue;
                        if (hero.Value.m_iHP <= 0)
                            continue;
                        if (!hero.Value.gameObject.activeSelf)
                            continue;
                        double tTmp = CalcDistance(aHolderHeroObj.transform.localPosition, hero.Value.transform.localPosition);
                        if (tTmp < targetMin)
                        {
                            aPlayerSkill.lTarHeroID = hero.Value.m_lHeroID;
                            targetMin = tTmp;
                        }
                    }
                    break;
                case EffectType.All:
                case EffectType.Monster_Sell:
                    aPlayerSkill.lTarHeroID = tarHero.m_lHeroID;
                    break;
            }
        }
        if (m_BattleCalc.m_BattleState == CalcState.State_Loop)
            MainScreenControll.g_Instance.PostPacket(aPlayerSkill);
    }

    /// <summary>
    /// Sends a skill released by a tap. Ally single skills target the last ally under vPos, or the
    /// caster; area skills send vPos; enemy single skills target a hero under vPos or else the
    /// nearest one. During the active tutorial nothing is sent: the taught hero skill plays, or the
    /// equip skill when vPos is within its range plus the monster's size of the monster's slot.
    /// </summary>
    void SendSkill(BattleHero tarHero, bool isHeroSkill, HeroObj aHolderHeroObj, Vector3 vPos)
    {
        double targetMin = double.MaxValue;
        long tarID = 0;
        BattleSkill aSkill = isHeroSkill ? tarHero.m_HeroSkill : tarHero.m_EquipSkill;
        if (m_BattleCalc.m_BattleState != CalcState.State_Loop)
            return;
        C2M_PlayerAct aPlayerSkill = new C2M_PlayerAct();
        aPlayerSkill.cType = (byte)BattleType.SkillUse;
        aPlayerSkill.lHeroID = tarHero.m_lHeroID;
        aPlayerSkill.cSkillType = isHeroSkill ? (byte)1 : (byte)2;
        if (aSkill.eWho == SkillWho.The_Holder_Self)
        {
            aPlayerSkill.lTarHeroID = tarHero.m_lHeroID;
        }
        else if (aSkill.eWho == SkillWho.Ally)
        {
            switch (aSkill.eTarget)
            {
                case EffectType.Single:
                    foreach (var hero in m_HeroObjs)
                    {
                        if (!hero.Value.gameObject.activeSelf)
                            continue;
                        if (hero.Value.m_bLeft != tarHero.m_bLeft)
                            continue;
                        if (hero.Value.IsBePoint(vPos))
                        {
                            aPlayerSkill.lTarHeroID = hero.Value.m_lHeroID;
                        }
                    }
                    if (aPlayerSkill.lTarHeroID == 0)
                        aPlayerSkill.lTarHeroID = tarHero.m_lHeroID;
                    break;
                case EffectType.All:
                    break;

                case EffectType.Monster_Range:
                case EffectType.Monster_Sell:
                case EffectType.Monster_Support:
                    aPlayerSkill.vPos = ChangeTofVector2(vPos);
                    break;
            }
        }
        else if (aSkill.eWho == SkillWho.Enemies)
        {
            switch (aSkill.eTarget)
            {
                case EffectType.Single:
                    targetMin = double.MaxValue;
                    foreach (var hero in m_HeroObjs)
                    {
                        if (!hero.Value.gameObject.activeSelf)
                            continue;
                        if (aPlayerSkill.lTarHeroID == 0 && hero.Value.m_bLeft == tarHero.m_bLeft)
                            continue;
                        if (hero.Value.IsBePoint(vPos))
                        {
                            aPlayerSkill.lTarHeroID = hero.Value.m_lHeroID;
                        }
                        // The nearest checked hero is kept as the fallback when nothing is under
                        // vPos.
                        double tTmp = CalcDistance(aHolderHeroObj.transform.localPosition, hero.Value.transform.localPosition);
                        if (tTmp < targetMin)
                        {
                            tarID = hero.Value.m_lHeroID;
                            targetMin = tTmp;
                        }
                    }
                    if (aPlayerSkill.lTarHeroID == 0)
                        aPlayerSkill.lTarHeroID = tarID;
                    break;
                case EffectType.All:
                    break;

                case EffectType.Monster_Support:
                case EffectType.Monster_Range:
                case EffectType.Monster_Sell:
                    aPlayerSkill.vPos = ChangeTofVector2(vPos);
                    break;
            }
        }
        if (TutorialWnd.g_Instance != null &&
            TutorialWnd.g_Instance.gameObject.activeSelf)
        {
            if ((TutorialWnd.g_Instance.TutorialXML.pSendMessage == "Send_SetFingerForTeachUseHeroSkill") &&
                aPlayerSkill.cSkillType == 1)
            {
                StartCoroutine(MakeTeachHeroSkill(aHolderHeroObj.m_lHeroID));
            }
            if((TutorialWnd.g_Instance.TutorialXML.pSendMessage == "Send_SetFingerForTeachUseEquipSkill") &&
                aPlayerSkill.cSkillType == 2)
            {
                // Same slot as the first right-side position from GetFirstvPos, where the tutorial
                // monster stands.
                fVector2 tMagicForSetHero = new fVector2(
                    MapWaveData.m_AreaX[5],
                    MapWaveData.m_AreaY[2]);
                if ((int)fVector2.Distance(tMagicForSetHero, ChangeTofVector2(vPos)) <=
                    aSkill.iAttackRange + m_BattleCalc.m_RightHeros.First().Value.m_iSize)
                {
                    StartCoroutine(MakeTeachEquipSkill(aHolderHeroObj.m_lHeroID, tMagicForSetHero));
                }
            }
            return;
        }
        // The caster will then follow its chosen target.
        if (aPlayerSkill.lTarHeroID != 0)
        {
            aHolderHeroObj.m_TarMoveHero = aPlayerSkill.lTarHeroID;
        }
        if (m_BattleCalc.m_BattleState == CalcState.State_Loop)
            MainScreenControll.g_Instance.PostPacket(aPlayerSkill);
    }

    /// <summary>
    /// Converts battle coordinates to local UI coordinates: x − 590, y − 220, and z = −100 − (500 −
    /// y) / 10, so depth follows height. For example, (590, 250) gives (0, 30, −125).
    /// </summary>
    public Vector3 ChangeToVector3(fVector2 vPos)
    {
        float tx = vPos.fX - 590f;
        float ty = vPos.fY - 250f + 30f;
        float tz = -100f - (500 - vPos.fY) / 10f;
        return new Vector3(tx, ty, tz);
    }

    /// <summary>
    /// Inverse of ChangeToVector3 for x and y; z is dropped.
    /// </summary>
    public fVector2 ChangeTofVector2(Vector3 vPos)
    {
        return new fVector2(vPos.x + 590f, vPos.y + 250f - 30f);
    }

    /// <summary>
    /// Position is written only while the view sits at local (0, 0); otherwise only its facing
    /// changes. The sprite faces by the sign of its x scale, positive for left and negative for
    /// right, with the size taken from the y scale.
    /// </summary>
    void SetHeroObjTransform(HeroObj aHeroObj, fVector2 vPos, bool bDirectLeft)
    {
        if (aHeroObj.transform.localPosition.x == 0 &&
            aHeroObj.transform.localPosition.y == 0)
        {
            aHeroObj.transform.localPosition = ChangeToVector3(vPos);
        }
        float tScaleY = aHeroObj.m_HeroObj.transform.localScale.y;
        aHeroObj.m_HeroObj.transform.localScale = new Vector3(
            bDirectLeft ? tScaleY : -tScaleY,
            tScaleY, 1f);
        aHeroObj.ChangeDirection(bDirectLeft);
        aHeroObj.ScaleBase = bDirectLeft ? Vector3.one : new Vector3(-1f, 1f, 1f);

    }

    public bool CheckBattleID(string sBattleID)
    {
        return m_BattleCalc.m_sUID == sBattleID;
    }

    /// <summary>
    /// Straight-line distance in x and y; z is ignored.
    /// </summary>
    double CalcDistance(Vector3 v1, Vector3 v2)
    {
        return Math.Sqrt(Math.Pow(v1.x - v2.x, 2) + Math.Pow(v1.y - v2.y, 2));
    }

    #region Battle End
    /// <summary>
    /// Takes the final result. A no-rival PVP end goes to its own dialog. A loss shows the lose
    /// animation now, while a win is shown by SetHeroDeath once the last enemy falls; the stored
    /// protocol lets either report open afterwards. An encounter battle may then be triggered.
    /// </summary>
    public void BattleEnd(M2C_BattleEnd protocol)
    {
        m_ExitWnd.SetActive(false);
        NowLoading.g_DontShow = false;
        if (protocol.isNoRival)
        {
            NoRivalPVPBattleEnd();
            return;
        }
        if (protocol.isLeftWin)
        {
            m_BattleCalc.m_BattleState = CalcState.State_Win;
        }
        else
        {
            m_BattleCalc.m_BattleState = CalcState.State_Lose;
        }

        m_BattleEndProtocol = protocol;
        if (m_BattleCalc.m_BattleState == CalcState.State_Lose)
        {
            StartCoroutine(ShowLoseReport());
        }

        TriggerEncounterBattle();
    }

    Sprite2DShow m_Sprite2DShow;
    /// <summary>
    /// Plays win music, waits 1 s, then plays the win animation once; WinShowLoop switches it to
    /// the loop.
    /// </summary>
    IEnumerator ShowWinReport()
    {
        StartCoroutine(GData.SetBackgroundMusic("109", true));
        yield return new WaitForSeconds(1f);
        m_Sprite2DShow = Sprite2DShow.CreateSprite2DShow(transform,
            new Vector3(-1f, 0f, -1000f), "Data/MERC/win/TBS_win");
        m_Sprite2DShow.m_Sprite2DAni.state.Complete += WinShowLoop;
        m_Sprite2DShow.m_Sprite2DAni.state.SetAnimation(0, "win", false);
    }

    /// <summary>
    /// Runs on the first completion only, since it unsubscribes itself. It adds a full-screen
    /// 1280×720 collider so any click opens the report.
    /// </summary>
    void WinShowLoop(Spine.AnimationState aAni, int aTrack, int aLoopCount)
    {
        m_Sprite2DShow.m_Sprite2DAni.state.Complete -= WinShowLoop;
        m_Sprite2DShow.m_Sprite2DAni.state.SetAnimation(0, "win_R", true);
        BoxCollider tBC = m_Sprite2DShow.gameObject.AddComponent<BoxCollider>();
        tBC.size = new Vector3(1280f, 720f, 0f);
        UIEventListener.Get(m_Sprite2DShow.gameObject).onClick =
            delegate (GameObject go)
            {
                ClickOpenReportWin();
            };
    }

    /// <summary>
    /// Ignored until BattleEnd has stored the result. World-boss wins open the damage summary and
    /// encounter wins open nothing here. Other wins open the report window, pass it the new-map
    /// flag and destroy this window.
    /// </summary>
    public void ClickOpenReportWin()
    {
        if (m_BattleEndProtocol == null)
        {
            return;
        }
        if (m_BattleCalc.m_BattleType == CreateBattleStartType.Battle_WorldBoss)
        {
            m_WinReport.gameObject.SetActive(false);
            WorldBossAccou.Create(m_HeroHurt, m_HeroHurt, m_BattleEndProtocol.isLastKiller);
        }
        else if (m_BattleCalc.m_BattleType != CreateBattleStartType.Battle_Encounter)
        {
            BattleReportWin.CreateBatteReportWin(m_BattleEndProtocol, m_MapData,
                m_BattleCalc.m_BattleType, m_MapAreaData.type);
            BattleReportWin.g_Instance.IsLastMapNew = m_IsLastMapNew;
            BattleReportWin.g_Instance.gameObject.SetActive(true);
            m_IsLastMapNew = false;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Plays lose music, waits 1 s, then plays the lose animation once; LoseShowLoop switches it to
    /// the loop.
    /// </summary>
    IEnumerator ShowLoseReport()
    {
        StartCoroutine(GData.SetBackgroundMusic("110", true));
        yield return new WaitForSeconds(1f);
        m_Sprite2DShow = Sprite2DShow.CreateSprite2DShow(transform,
            new Vector3(-1f, 0f, -1000f), "Data/MERC/lose/TBS_lose");
        m_Sprite2DShow.m_Sprite2DAni.state.Complete += LoseShowLoop;
        m_Sprite2DShow.m_Sprite2DAni.state.SetAnimation(0, "lose", false);
    }

    /// <summary>
    /// Works as WinShowLoop does, and also reports back to a running tutorial.
    /// </summary>
    void LoseShowLoop(Spine.AnimationState aAni, int aTrack, int aLoopCount)
    {
        m_Sprite2DShow.m_Sprite2DAni.state.Complete -= LoseShowLoop;
        m_Sprite2DShow.m_Sprite2DAni.state.SetAnimation(0, "lose_R", true);
        BoxCollider tBC = m_Sprite2DShow.gameObject.AddComponent<BoxCollider>();
        tBC.size = new Vector3(1280f, 720f, 0f);
        UIEventListener.Get(m_Sprite2DShow.gameObject).onClick =
            delegate (GameObject go)
            {
                ClickOpenReportLose();
            };
        if (TutorialWnd.g_Instance != null)
            TutorialWnd.g_Instance.ServerResponse();
    }

    /// <summary>
    /// This window is destroyed only when the lose report was created.
    /// </summary>
    public void ClickOpenReportLose()
    {
        if (m_BattleEndProtocol == null)
        {
            return;
        }
        BattleReportLose.CreateBatteReportLose(m_BattleEndProtocol, m_MapAreaData.type);
        if (BattleReportLose.g_Instance != null)
            Destroy(gameObject);
    }

    /// <summary>
    /// Tells the hero's running attack effects to end and stops tracking them.
    /// </summary>
    void InterruptAction(long heroID)
    {
        HeroObj aHero = null;
        if (m_HeroObjs.TryGetValue(heroID, out aHero))
        {
            if (aHero.m_AttEffects.Count != 0)
            {
                foreach (var item in aHero.m_AttEffects)
                {
                    if (item != null)
                        item.m_bEndShow = true;
                }
                aHero.m_AttEffects.Clear();
            }
        }
    }

    /// <summary>
    /// Builds effect components from EffectID's effect rows, in row order. Type 0 uses rows before
    /// the first RETURN on the attacker, type 1 uses rows after it on the defender (passed as
    /// attacker), and type 2 uses FLYOBJECT_EFFECT rows on the projectile. Each particle gets the
    /// next ID counting up from Utility.BigTime(), and a following control row attaches to every
    /// effect holding the latest ID. A throw particle made for three targets therefore gets three
    /// trace controllers.
    /// </summary>
    List<EffectBase> CreateEffect(byte type, HeroObj attacker, FlyObj flyObj, uint EffectID, bool isCrit = false)
    {
        EffectBase tEffect = null;
        long tEffectID = Utility.BigTime();
        List<EffectBase> results = new List<EffectBase>();
        int queue = 0;
        int nBeginTime = 0;
        int nTempBeginTime = 0;

        if (type == 0)// Attacker
        {
            bool isFinish = false;
            foreach (TELRELIN.GameData._EFFECTDATA_ data in TELRELIN.GameData._EFFECTDATA_.Range(EffectID))
            {
                if (isFinish)
                    break;
                switch (data.cType)
                {
                    case EffectMsgType.ANIMATION_JUMP_ATTACK:
                        results.Add(attacker.gameObject.AddComponent<EffectJumpAttack>());
                        break;
                    case EffectMsgType.ANIMATION_ATTACK:
                        results.Add(attacker.gameObject.AddComponent<EffectAttack>());
                        break;
                    case EffectMsgType.ANIMATION_CAST:
                        results.Add(attacker.gameObject.AddComponent<EffectCast>());
                        break;
                    case EffectMsgType.PARTICLE_EFFECT_ATTACK:
                        tEffect = attacker.gameObject.AddComponent<EffectAttackerParticle>();
                        tEffect.m_EffectID = tEffectID;
                        results.Add(tEffect);
                        nTempBeginTime = data.nStartTime + data.nParam[4];
                        if (nTempBeginTime > nBeginTime)
                            nBeginTime = nTempBeginTime;
                        tEffectID++;
                        break;
                    case EffectMsgType.WORLD_POINT_EFFECT:
                        tEffect = attacker.gameObject.AddComponent<EffectWorldParticle>();
                        tEffect.m_EffectID = tEffectID;
                        results.Add(tEffect);
                        nTempBeginTime = data.nStartTime + data.nParam[4];
                        if (nTempBeginTime > nBeginTime)
                            nBeginTime = nTempBeginTime;
                        tEffectID++;
                        break;
                    case EffectMsgType.POINT_EFFECT:
                        tEffect = attacker.gameObject.AddComponent<EffectPointParticle>();
                        tEffect.m_EffectID = tEffectID;
                        results.Add(tEffect);
                        nTempBeginTime = data.nStartTime + data.nParam[4];
                        if (nTempBeginTime > nBeginTime)
                            nBeginTime = nTempBeginTime;
                        tEffectID++;
                        break;
                    case EffectMsgType.THROW_EFFECT_HERO:
                        if (attacker.m_TarHeroIDs.Count > 0)
                        {
                            for (int i = 0; i < attacker.m_TarHeroIDs.Count; i++)
                            {
                                tEffect = attacker.gameObject.AddComponent<EffectThrowParticle>();
                                tEffect.m_EffectID = tEffectID;
                                tEffect.m_TarHeroID = attacker.m_TarHeroIDs[i];
                                results.Add(tEffect);
                            }
                        }
                        else
                        {
                            tEffect = attacker.gameObject.AddComponent<EffectThrowParticle>();
                            tEffect.m_EffectID = tEffectID;
                            tEffect.m_TarPos = attacker.m_vTarPos;
                            results.Add(tEffect);
                        }
                        nTempBeginTime = data.nStartTime + data.nParam[4];
                        if (nTempBeginTime > nBeginTime)
                            nBeginTime = nTempBeginTime;
                        tEffectID++;
                        break;
                    case EffectMsgType.PARTICLE_CONTROL_SPRITE_MOVE:
                        foreach (EffectBase tar in results.FindAll(r => r.m_EffectID == tEffectID - 1))
                        {
                            EffectParticleMoveDir effectParticleMoveDir = tar.gameObject.AddComponent<EffectParticleMoveDir>();
                            effectParticleMoveDir.m_CreateParticle = tar;
                            results.Add(effectParticleMoveDir);
                        }
                        break;
                    case EffectMsgType.PARTICLE_CONTROL_TRACE_LINEAR:
                        foreach (EffectBase tar in results.FindAll(r => r.m_EffectID == tEffectID - 1))
                        {
                            EffectParticleTraceLinear effectParticleTraceLinear 
                                = tar.gameObject.AddComponent<EffectParticleTraceLinear>();
                            effectParticleTraceLinear.m_CreateParticle = tar;
                            if (tar.m_TarHeroID != 0)
                            {
                                effectParticleTraceLinear.m_TarHeroID = tar.m_TarHeroID;
                            }
                            else
                            {
                                effectParticleTraceLinear.m_TarPos = tar.m_TarPos;
                                effectParticleTraceLinear.m_isSet = true;
                            }
                            results.Add(effectParticleTraceLinear);
                        }
                        break;
                    case EffectMsgType.PARTICLE_CONTROL_TRACE_PARABOLA:
                        foreach (EffectBase tar in results.FindAll(r => r.m_EffectID == tEffectID - 1))
                        {
                            EffectParticleParabola effectParticleParabola 
                                = tar.gameObject.AddComponent<EffectParticleParabola>();
                            effectParticleParabola.m_CreateParticle = tar;
                            results.Add(effectParticleParabola);
                        }
                        break;
                    case EffectMsgType.PARTICLE_CONTROL_ROTATE:
                        foreach (EffectBase tar in results.FindAll(r => r.m_EffectID == tEffectID - 1))
                        {
                            EffectParticleRotate effectParticleRotate
                                = tar.gameObject.AddComponent<EffectParticleRotate>();
                            effectParticleRotate.m_CreateParticle = tar;
                            results.Add(effectParticleRotate);
                        }
                        break;
                    case EffectMsgType.PARTICLE_CONTROL_PAUSE:
                        foreach (EffectBase tar in results.FindAll(r => r.m_EffectID == tEffectID - 1))
                        {
                            EffectParticlePause effectParticlePause
                                = tar.gameObject.AddComponent<EffectParticlePause>();
                            effectParticlePause.m_CreateParticle = tar;
                            results.Add(effectParticlePause);
                        }
                        break;
                    case EffectMsgType.SOUND:
                        EffectSound tSound = attacker.gameObject.AddComponent<EffectSound>();
                        tSound.bIsCrit = isCrit;
                        results.Add(tSound);
                        break;
                    case EffectMsgType.SHOCK:
                        results.Add(attacker.gameObject.AddComponent<EffectEarthQuake>());
                        break;
                    case EffectMsgType.RETURN:
                        isFinish = true;
                        break;
                    default:
                        continue;
                }
                // Gives every effect added for this row that row's data; skipped rows add nothing.
                for (; queue < results.Count; queue++)
                {
                    results[queue].m_EffectData = data;
                }
            }

            // The latest particle start plus nParam[4] is taken as milliseconds (10,000 ticks
            // each): 700 ms adds 7,000,000 ticks. CheckDeleteHero waits for this time before
            // marking a dead hero.
            long tTime = DateTime.Now.Ticks + (nBeginTime * 10000);
            if (tTime > attacker.m_lEndEffectTime)
                attacker.m_lEndEffectTime = tTime;
        }
        else if (type == 1)// Defender
        {
            bool canShow = false;
            foreach (TELRELIN.GameData._EFFECTDATA_ data in TELRELIN.GameData._EFFECTDATA_.Range(EffectID))
            {
                if (!canShow)
                {
                    if (data.cType == EffectMsgType.RETURN)
                        canShow = true;
                }
                else
                {
                    switch (data.cType)
                    {
                        case EffectMsgType.ANIMATION_HIT:
                            results.Add(attacker.gameObject.AddComponent<EffectDefenderScale>());
                            break;
                        case EffectMsgType.PARTICLE_EFFECT_HIT:
                            tEffect = attacker.gameObject.AddComponent<EffectDefenderParticle>();
                            tEffect.m_EffectID = tEffectID;
                            results.Add(tEffect);
                            nTempBeginTime = data.nStartTime + data.nParam[4];
                            if (nTempBeginTime > nBeginTime)
                                nBeginTime = nTempBeginTime;
                            tEffectID++;
                            break;
                        case EffectMsgType.WORLD_POINT_EFFECT:
                            tEffect = attacker.gameObject.AddComponent<EffectWorldParticle>();
                            tEffect.m_EffectID = tEffectID;
                            results.Add(tEffect);
                            nTempBeginTime = data.nStartTime + data.nParam[4];
                            if (nTempBeginTime > nBeginTime)
                                nBeginTime = nTempBeginTime;
                            tEffectID++;
                            break;
                        case EffectMsgType.PARTICLE_CONTROL_SPRITE_MOVE:
                            foreach (EffectBase tar in results.FindAll(r => r.m_EffectID == tEffectID - 1))
                            {
                                EffectParticleMoveDir effectParticleMoveDir = tar.gameObject.AddComponent<EffectParticleMoveDir>();
                                effectParticleMoveDir.m_CreateParticle = tar;
                                results.Add(effectParticleMoveDir);
                            }
                            break;
                        case EffectMsgType.PARTICLE_CONTROL_TRACE_LINEAR:
                            foreach (EffectBase tar in results.FindAll(r => r.m_EffectID == tEffectID - 1))
                            {
                                EffectParticleTraceLinear effectParticleTraceLinear 
                                    = tar.gameObject.AddComponent<EffectParticleTraceLinear>();
                                effectParticleTraceLinear.m_CreateParticle = tar;
                                if (tar.m_TarHeroID != 0)
                                {
                                    effectParticleTraceLinear.m_TarHeroID = tar.m_TarHeroID;
                                }
                                else
                                {
                                    effectParticleTraceLinear.m_TarPos = tar.m_TarPos;
                                    effectParticleTraceLinear.m_isSet = true;
                                }
                                results.Add(effectParticleTraceLinear);
                            }
                            break;
                        case EffectMsgType.PARTICLE_CONTROL_TRACE_PARABOLA:
                            foreach (EffectBase tar in results.FindAll(r => r.m_EffectID == tEffectID - 1))
                            {
                                EffectParticleParabola effectParticleParabola 
                                    = tar.gameObject.AddComponent<EffectParticleParabola>();
                                effectParticleParabola.m_CreateParticle = tar;
                                results.Add(effectParticleParabola);
                            }
                            break;
                        case EffectMsgType.PARTICLE_CONTROL_ROTATE:
                            foreach (EffectBase tar in results.FindAll(r => r.m_EffectID == tEffectID - 1))
                            {
                                EffectParticleRotate effectParticleRotate = tar.gameObject.AddComponent<EffectParticleRotate>();
                                effectParticleRotate.m_CreateParticle = tar;
                                results.Add(effectParticleRotate);
                            }
                            break;
                        case EffectMsgType.PARTICLE_CONTROL_PAUSE:
                            foreach (EffectBase tar in results.FindAll(r => r.m_EffectID == tEffectID - 1))
                            {
                                EffectParticlePause effectParticlePause = tar.gameObject.AddComponent<EffectParticlePause>();
                                effectParticlePause.m_CreateParticle = tar;
                                results.Add(effectParticlePause);
                            }
                            break;
                        case EffectMsgType.SOUND:
                            EffectSound tSound = attacker.gameObject.AddComponent<EffectSound>();
                            tSound.bIsCrit = isCrit;
                            results.Add(tSound);
                            break;
                        case EffectMsgType.SHOCK:
                            results.Add(attacker.gameObject.AddComponent<EffectEarthQuake>());
                            break;
                        default:
                            continue;
                    }
                    for (; queue < results.Count; queue++)
                    {
                        results[queue].m_EffectData = data;
                    }
                }
            }

            long tTime = DateTime.Now.Ticks + (nBeginTime * 10000);
            if (tTime > attacker.m_lEndEffectTime)
                attacker.m_lEndEffectTime = tTime;
        }
        else if (type == 2)// FlyObject
        {
            foreach (TELRELIN.GameData._EFFECTDATA_ data in TELRELIN.GameData._EFFECTDATA_.Range(EffectID))
            {
                switch (data.cType)
                {
                    case EffectMsgType.FLYOBJECT_EFFECT:
                        tEffect = flyObj.gameObject.AddComponent<EffectFlyObjectParticle>();
                        tEffect.m_EffectID = tEffectID;
                        results.Add(tEffect);
                        tEffectID++;
                        break;
                    default:
                        continue;
                }
                for (; queue < results.Count; queue++)
                {
                    results[queue].m_EffectData = data;
                }
            }
        }
        return results;
    }
    #endregion

    /// <summary>
    /// Confirm handler of the idle dialog: it replaces the player data, starts the login flow and
    /// destroys the battle window.
    /// </summary>
    bool ShowTitle()
    {
        GData.PlayerParams = null;
        GData.PlayerParams = new Data.PlayerParams();
        GameObject tLoginflowController = new GameObject("LoginflowContObject");
        tLoginflowController.AddComponent<LoginflowController>();
        Destroy(gameObject);
        return true;
    }

    /// <summary>
    /// Opens the tutorial battle in the same way as CreateBattleWnd, then offers to skip the
    /// tutorial.
    /// </summary>
    public static IEnumerator CreateTutorialBattleWnd()
    {
        if (g_Instance != null)
            yield break;
        yield return LoadingBoard.CreateLoadingBoard();
        yield return GData.dataLoadManager.LoadUIAsync<BattleWnd>("THSGUIEx/BattleWnd/BattleWnd",
            (BattleWnd wnd) =>
            {
                g_Instance = wnd;
            }
        );

        yield return g_Instance.InitTutorialBattle();

        TutorialWnd.g_Instance.AskSkipTutorial();
    }

    /// <summary>
    /// Sets up the scripted tutorial battle without the server: a fixed map, five left heroes with
    /// ID 1 owned by the player, and one monster as hero ID 6. The state is set straight to
    /// State_Loop and UpdateBattle is started directly, leaving bBattleUpdateRunning false.
    /// </summary>
    public IEnumerator InitTutorialBattle()
    {
        transform.parent = GData.m_MainPanel.transform;
        MainScreenControll.g_Instance.OpenBattleWnd();

        m_BattleBG_1.atlas = GData.dataLoadManager.LoadAtlas(
            "Data/map001/map001", false);
        m_BattleBG_1.spriteName = "map001";
        // Battle type 2 and difficulty 0.
        m_BattleCalc = new Battle.BattleCalcClient("TutorialBattle", 0, 2);
        m_SetBtn.SetActive(false);
        m_SkillDetailObj.SetActive(false);
        m_StartBattleBtn.SetActive(false);
        m_StartMask.SetActive(false);
        m_ExpressionBtn.SetActive(false);
        List<BattleSendHero> aTutorialHeros = new List<BattleSendHero>();
        aTutorialHeros.Add(FakeHero(1, GData.PlayerParams.m_lLoginID, 101, 0, true));
        aTutorialHeros.Add(FakeHero(2, 0, 102, 0, true));
        aTutorialHeros.Add(FakeHero(3, 0, 103, 0, true));
        aTutorialHeros.Add(FakeHero(4, 0, 104, 0, true));
        aTutorialHeros.Add(FakeHero(5, 0, 105, 0, true));
        aTutorialHeros.Add(FakeHero(6, 0, 0, 1, false));

        m_BattleCalc.SetBattleHero(aTutorialHeros.ToArray());
        yield return SetHeroObjs(aTutorialHeros.ToArray(), true);

        TutorialWnd.g_Instance.ServerResponse();
        m_BattleCalc.m_BattleState = CalcState.State_Loop;
        yield return GData.SetBackgroundMusic(Utility.GetRandomInt(7, 15).ToString("00"), false);

        LoadingBoard.m_Instance.Close();
        StartCoroutine(UpdateBattle());
    }

    /// <summary>
    /// Builds a sent-hero record for the tutorial. A hero XID gives a level-1 hero, with equip 101
    /// for hero 101 and its initial equip otherwise; hero XID 0 gives the monster uMonsterXID
    /// facing left. Every fake hero starts at 100/100 HP in the next free formation slot.
    /// </summary>
    BattleSendHero FakeHero(long lHeroID, long lLoginID, uint uHeroXID, uint uMonsterXID, bool bLeft)
    {
        TELRELIN.GameData._HERODATA_ heroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(uHeroXID);
        TELRELIN.GameData._MONSTERDATA_ monsterData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MONSTERDATA_>.GetData(uMonsterXID);
        BattleHero battleHero = null;
        if (uHeroXID != 0)
        {
            DB_HERO_DATA db_HeroData = WholeHero.CreateHero(uHeroXID, 1, lLoginID);
            DB_EQUIP_DATA db_EquipData = uHeroXID == 101u ? WholeHero.CreateEquip(101u, 1, lLoginID) :
                WholeHero.CreateEquip(heroData.uInitEquip, 1, lLoginID);
            db_HeroData.lEquipUID = db_EquipData.lUniqueID;
            battleHero = new BattleHero(db_HeroData, db_EquipData, string.Empty, bLeft);
            battleHero.SetBattleHero();
        }
        else
        {
            battleHero = new BattleHero(monsterData, 0, false, false);
            battleHero.SetBattleMonster();
            battleHero.m_bDirectLeft = true;
        }

        return new BattleSendHero
        {
            lHeroID = lHeroID,
            uMonsterXID = uMonsterXID,
            vPos = GetFirstvPos(bLeft),
            bLeft = bLeft,
            iMaxHP = 100,
            iHP = 100,
            bDirectLeft = battleHero.m_bDirectLeft,
            aDBHero = battleHero.m_DBHeroData,
            aDBEquip = battleHero.m_DBEquipData
        };
    }

    /// <summary>
    /// Formation slots used so far on each side. They are never reset, so each window fills at most
    /// eight slots per side, and later calls get (0, 0).
    /// </summary>
    int m_LeftCount;
    int m_RightCount;
    /// <summary>
    /// Next formation slot. Left slots fill columns 3, 2, 1 and 0 from the front, and right slots
    /// mirror them on columns 5 to 8.
    /// </summary>
    fVector2 GetFirstvPos(bool bLeft)
    {
        fVector2 vPos = new fVector2(0, 0);
        if (bLeft)
        {
            switch (m_LeftCount)
            {
                case 0:
                    vPos = new fVector2(
                        MapWaveData.m_AreaX[3],
                        MapWaveData.m_AreaY[2]);
                    break;
                case 1:
                    vPos = new fVector2(
                        MapWaveData.m_AreaX[2],
                        MapWaveData.m_AreaY[3]);
                    break;
                case 2:
                    vPos = new fVector2(
                        MapWaveData.m_AreaX[2],
                        MapWaveData.m_AreaY[1]);
                    break;
                case 3:
                    vPos = new fVector2(
                        MapWaveData.m_AreaX[1],
                        MapWaveData.m_AreaY[4]);
                    break;
                case 4:
                    vPos = new fVector2(
                        MapWaveData.m_AreaX[1],
                        MapWaveData.m_AreaY[0]);
                    break;
                case 5:
                    vPos = new fVector2(
                        MapWaveData.m_AreaX[1],
                        MapWaveData.m_AreaY[2]);
                    break;
                case 6:
                    vPos = new fVector2(
                        MapWaveData.m_AreaX[0],
                        MapWaveData.m_AreaY[3]);
                    break;
                case 7:
                    vPos = new fVector2(
                        MapWaveData.m_AreaX[0],
                        MapWaveData.m_AreaY[1]);
                    break;
                default:
                    break;
            }
            m_LeftCount++;
            return vPos.Clone();
        }
        switch (m_RightCount)
        {
            case 0:
                vPos = new fVector2(
                    MapWaveData.m_AreaX[5],
                    MapWaveData.m_AreaY[2]);
                break;
            case 1:
                vPos = new fVector2(
                    MapWaveData.m_AreaX[6],
                    MapWaveData.m_AreaY[3]);
                break;
            case 2:
                vPos = new fVector2(
                    MapWaveData.m_AreaX[6],
                    MapWaveData.m_AreaY[1]);
                break;
            case 3:
                vPos = new fVector2(
                    MapWaveData.m_AreaX[7],
                    MapWaveData.m_AreaY[4]);
                break;
            case 4:
                vPos = new fVector2(
                    MapWaveData.m_AreaX[7],
                    MapWaveData.m_AreaY[0]);
                break;
            case 5:
                vPos = new fVector2(
                    MapWaveData.m_AreaX[7],
                    MapWaveData.m_AreaY[2]);
                break;
            case 6:
                vPos = new fVector2(
                    MapWaveData.m_AreaX[8],
                    MapWaveData.m_AreaY[3]);
                break;
            case 7:
                vPos = new fVector2(
                    MapWaveData.m_AreaX[8],
                    MapWaveData.m_AreaY[1]);
                break;
            default:
                break;
        }
        m_RightCount++;
        return vPos.Clone();
    }

    /// <summary>
    /// Scripted hero skill. It plays the attack, waits the hit time, hits every left hero with
    /// index −2 and no HP change, waits out the rest of the display and advances the tutorial.
    /// </summary>
    IEnumerator MakeTeachHeroSkill(long lHeroID)
    {
        BAction aBActionHeroAttack = new BAction();
        aBActionHeroAttack.lHeroID = lHeroID;
        aBActionHeroAttack.cAttackType = (byte)AutoUseType.Hero;
        aBActionHeroAttack.vPos = m_BattleCalc.m_LeftHeros[lHeroID].m_vPos.Clone();
        aBActionHeroAttack.bDirectLeft = m_BattleCalc.m_LeftHeros[lHeroID].m_bDirectLeft;
        CalcBattleHeroAttack(aBActionHeroAttack);

        yield return new WaitForSeconds(m_BattleCalc.m_LeftHeros[lHeroID].m_HeroSkill.fAttackHitTime);

        foreach (var tar in m_BattleCalc.m_LeftHeros)
        {
            BAction aBActionHeroTriggerHit = new BAction();
            aBActionHeroTriggerHit.lHeroID = lHeroID;
            aBActionHeroTriggerHit.lTarHeroID = tar.Key;
            aBActionHeroTriggerHit.iSkillIndex = -2;
            // HP 1 is positive, so the hit adds iEffect (0) instead of setting HP.
            aBActionHeroTriggerHit.iTarHeroHP = 1;
            aBActionHeroTriggerHit.iEffect = 0;
            aBActionHeroTriggerHit.bIsCrit = false;
            CalcBattleHeroTriggerHit(aBActionHeroTriggerHit);
        }
        yield return new WaitForSeconds(m_BattleCalc.m_LeftHeros[lHeroID].m_HeroSkill.fAttackDisplayTime -
            m_BattleCalc.m_LeftHeros[lHeroID].m_HeroSkill.fAttackHitTime);
        TutorialWnd.g_Instance.ServerResponse();
    }

    /// <summary>
    /// Scripted equip skill aimed at vPos. It hits every right hero with target HP 0, which kills
    /// it, shows −100, then advances the tutorial after the display time.
    /// </summary>
    IEnumerator MakeTeachEquipSkill(long lHeroID, fVector2 vPos)
    {
        BAction aBActionHeroAttack = new BAction();
        aBActionHeroAttack.lHeroID = lHeroID;
        aBActionHeroAttack.cAttackType = (byte)AutoUseType.Equip;
        aBActionHeroAttack.vPos = m_BattleCalc.m_LeftHeros[lHeroID].m_vPos.Clone();
        aBActionHeroAttack.vTarPos = vPos.Clone();
        aBActionHeroAttack.bDirectLeft = m_BattleCalc.m_LeftHeros[lHeroID].m_bDirectLeft;
        CalcBattleHeroAttack(aBActionHeroAttack);

        yield return new WaitForSeconds(m_BattleCalc.m_LeftHeros[lHeroID].m_EquipSkill.fAttackHitTime);

        foreach (var tar in m_BattleCalc.m_RightHeros)
        {
            BAction aBActionHeroTriggerHit = new BAction();
            aBActionHeroTriggerHit.lHeroID = lHeroID;
            aBActionHeroTriggerHit.lTarHeroID = tar.Key;
            aBActionHeroTriggerHit.iSkillIndex = -3;
            aBActionHeroTriggerHit.iTarHeroHP = 0;
            aBActionHeroTriggerHit.iEffect = -100;
            aBActionHeroTriggerHit.bIsCrit = false;
            CalcBattleHeroTriggerHit(aBActionHeroTriggerHit);
        }
        yield return new WaitForSeconds(m_BattleCalc.m_LeftHeros[lHeroID].m_EquipSkill.fAttackDisplayTime -
            m_BattleCalc.m_LeftHeros[lHeroID].m_EquipSkill.fAttackHitTime);
        TutorialWnd.g_Instance.ServerResponse();
    }

    /// <summary>
    /// After a cleared main or work map, records progress in PlayerPrefs when the map is new and is
    /// the last of its area. Main maps store the next area if there is one, otherwise the next
    /// difficulty; work maps store the next support difficulty. Difficulty 0 with three nCostAP
    /// entries stores 1, while difficulty 2 stores nothing.
    /// </summary>
    public void SetPlayerPrefs(DB_MAP_DATA mapData)
    {
        if (m_MapAreaData.type == MapArea.Type_Main ||
            m_MapAreaData.type == MapArea.Type_Work)
        {
            m_IsLastMapNew = !GData.PlayerParams.m_Maps.ContainsKey(mapData.lUID);
            if (m_IsLastMapNew && m_MapAreaData.uLastMap == m_MapData.id)
            {
                if (m_MapAreaData.type == MapArea.Type_Main && m_MapAreaData.uNextArea != 0)
                {
                    PlayerPrefs.SetInt("MainArea", (int)m_MapAreaData.uNextArea);
                }
                else if (m_MapAreaData.type == MapArea.Type_Main)
                {
                    int tNowMainDefficult = m_BattleCalc.m_MapDifficulty + 1;
                    if (m_MapData.nCostAP.Count() > tNowMainDefficult)
                        PlayerPrefs.SetInt("MainDefficult", tNowMainDefficult);
                }
                else
                {
                    int tNowWorkDefficult = m_BattleCalc.m_MapDifficulty + 1;
                    if (m_MapData.nCostAP.Count() > tNowWorkDefficult)
                        PlayerPrefs.SetInt("SupportDefficult", tNowWorkDefficult);
                }
            }
        }
    }

    /// <summary>
    /// Moves the controlled-hero highlight. Only heroes with both a view and an own tip can be
    /// controlled, and a failed lookup keeps the previous choice.
    /// </summary>
    public void SetMainCtrlHero(long heroID)
    {
        if (m_MainCtrlHero == 0)
        {
            HeroObj tHero = null;
            m_HeroObjs.TryGetValue(heroID, out tHero);
            BattleHeroTip tHeroTip = m_BattleHeroTips.FirstOrDefault(r => r.m_lHeroID == heroID);
            if (tHero == null || tHeroTip == null)
                return;
            tHero.SetMainCtrlHero(true);
            tHeroTip.SetMainCtrlHero(true);
            m_MainCtrlHero = heroID;
        }
        else if (m_MainCtrlHero != heroID)
        {
            HeroObj tHero1 = null;
            m_HeroObjs.TryGetValue(m_MainCtrlHero, out tHero1);
            BattleHeroTip tHeroTip1 = m_BattleHeroTips.FirstOrDefault(r => r.m_lHeroID == m_MainCtrlHero);

            HeroObj tHero2 = null;
            m_HeroObjs.TryGetValue(heroID, out tHero2);
            BattleHeroTip tHeroTip2 = m_BattleHeroTips.FirstOrDefault(r => r.m_lHeroID == heroID);

            if (tHero1 == null || tHeroTip1 == null || tHero2 == null || tHeroTip2 == null)
                return;
            tHero1.SetMainCtrlHero(false);
            tHeroTip1.SetMainCtrlHero(false);

            tHero2.SetMainCtrlHero(true);
            tHeroTip2.SetMainCtrlHero(true);
            m_MainCtrlHero = heroID;
        }
    }

    /// <summary>
    /// 45,000 of 90,000 fills half the bar. Team damage is shown negated, so −800 reads 800.
    /// </summary>
    void SetWorldBossHPInfo(int iHP, int ihurt)
    {
        float tHPRatio = (float)iHP / (float)m_WorldBossMaxHP;
        m_BossHPSprite.fillAmount = tHPRatio;
        m_BossHPNum.text = iHP.ToString() + " / " + m_WorldBossMaxHP.ToString();
        m_TeamAccouNum.text = (-ihurt).ToString();
    }

    /// <summary>
    /// Shows the encounter time left with three digits: 42 s passed shows 138.
    /// </summary>
    void UpDataEncounterSec()
    {
        double fBattleTime = BATTLE_ENCOUNTER_TIME_S;
        m_EncounterSec.text = (fBattleTime - fPassSec).ToString("000");
    }

    /// <summary>
    /// Shows the last ten seconds of a timed battle: 180 s for an encounter, 90 s for a world boss
    /// or arena. For example, 90 − 83 shows 7, and above 10 or below 0 the label is blank.
    /// </summary>
    void CountDown()
    {
        float tBattle = 0f;
        if(m_BattleCalc.m_BattleType == CreateBattleStartType.Battle_Encounter)
        {
            tBattle = BATTLE_ENCOUNTER_TIME_S;
        }
        else if(m_BattleCalc.m_BattleType == CreateBattleStartType.Battle_WorldBoss)
        {
            tBattle = BATTLE_WORLDBOSS_TIME_S;
        }
        else if(m_BattleCalc.m_BattleType == CreateBattleStartType.Battle_Arena)
        {
            tBattle = BATTLE_PVP_TIME_S;
        }
        if (tBattle > 0 && m_BattleCalc.m_BattleState == CalcState.State_Loop)
        {
            m_CountDown.gameObject.SetActive(true);
            if ((tBattle - fPassSec) <= 10 && (tBattle - fPassSec) >= 0)
                m_CountDown.text = ((int)(tBattle - fPassSec)).ToString();
            else
                m_CountDown.text = string.Empty;
        }
        else
        {
            m_CountDown.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hands the screen to the encounter result window through MainScreenControll and destroys this
    /// window.
    /// </summary>
    public void OpenEncounterBattleWnd()
    {
        EncounterBattleWnd tEBW = EncounterBattleWnd.Create(null);
        tEBW.OpenWinWnd();
        MainScreenControll.g_Instance.m_NextWnd = tEBW;
        MainScreenControll.g_Instance.m_NextWnd.transform.parent = MainScreenControll.g_Instance.gameObject.transform;
        MainScreenControll.g_Instance.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        gameObject.SetActive(false);
        MainScreenControll.g_Instance.NextStep();
        Destroy(gameObject);
    }

    /// <summary>
    /// After a normal battle, asks the server for an encounter battle if the feature is enabled and
    /// no earlier encounter is still active (its end time is not later than server time).
    /// </summary>
    void TriggerEncounterBattle()
    {
        if (m_BattleCalc.m_BattleType == CreateBattleStartType.Battle_Encounter ||
            m_BattleCalc.m_BattleType == CreateBattleStartType.Battle_WorldBoss)
            return;
        if(GData.IsEncounterBattle)
        {
            if(GData.PlayerParams.m_DBEncounterBattleData != null)
            {
                if (GData.PlayerParams.m_DBEncounterBattleData.lEndTime > GData.ServerTime.Ticks)
                {
                    return;
                }
            }
            C2M_TriggerEncounterBattle aCto = new C2M_TriggerEncounterBattle();
            MainScreenControll.g_Instance.PostPacket(aCto);
        }
    }

    /// <summary>
    /// Offers a new PVP search or a return to the PVP window when there was no rival. ExitFun is
    /// also set as the dialog's exit handler.
    /// </summary>
    void NoRivalPVPBattleEnd()
    {
        CommonAskWnd.Func YesFun = delegate()
        {
            C2M_StartPVPFight ask = new C2M_StartPVPFight();
            // An empty hero UID list is sent with the new fight request.
            ask.lHeroUIDs = new long[0];
            MainScreenControll.g_Instance.PostPacket(ask);
            Destroy(gameObject);
            return true;
        };
        CommonAskWnd.Func ExitFun = delegate()
        {
            Action BackAction = delegate()
            {
                MainScreenControll.g_Instance.TownOnClick(null);
            };
            PVPWnd tWnd = PVPWnd.Create(GData.PlayerParams.m_GetPVPRank);
            tWnd.m_BackAction = BackAction;
            Destroy(gameObject);
            return true;
        };
        CommonAskWnd wnd = CommonAskWnd.CreateCommonYesNoWnd(
           TELRELIN.GameData._STRINGDATA_.GetString(3006u),
           TELRELIN.GameData._STRINGDATA_.GetString(1746u),
           YesFun, ExitFun, true);
        wnd.m_ExitFunc = ExitFun;
    }
}
