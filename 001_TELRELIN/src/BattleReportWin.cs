/*
 * Shows the victory report after a battle, in several steps. CreateBatteReportWin loads one
 * window, parents it to the main panel and calls SetReport. SetReport builds the reward boxes,
 * fills the exp, money and rank labels, keeps the server result in m_SendData and picks, by battle
 * type, which second step the m_BackToTown button opens. On its first frame Start can play the
 * map's finish dialog, and OnDialogFinish then reveals the result panel and animates the exp bar,
 * stars and boxes with coroutines. The second step lists the battle heroes with their gained exp
 * and, for tower and PVP results, the supporting players who can be invited as friends. The link
 * buttons destroy the window and open another screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class BattleReportWin : MonoBehaviour
{
    public enum StateType : byte
    {
        OneHero = 0,
        ThreeHero = 1,
        FiveHero = 2
    }

    /// <summary>
    /// Full width, in UI units, of the exp bars; SetReport sizes both bars to this same 280.
    /// </summary>
    protected const float m_ExpBeforeXMax = 280f;

    protected const float m_ExpAddXMax = 280f;

    /// <summary>
    /// The single open report window. After DestroyImmediate, Unity's overloaded null check treats
    /// this reference as null again, so CreateBatteReportWin can build a new one.
    /// </summary>
    public static BattleReportWin g_Instance;

    public UISprite m_WinPic;

    public GameObject m_BackToTown;

    public UISprite m_BG;

    public GameObject m_Title;

    public GameObject m_CalcResult;

    public UISprite[] m_RankStars;

    public UILabel m_GetExp;

    public UILabel m_GetMoney;

    public UISprite m_ExpBefore;

    public UISprite m_ExpAdd;

    public UILabel m_GetRank;

    public UIScrollView m_BoxScrollView;

    public UIGrid m_BoxGrid;

    public GameObject m_Link1;

    public GameObject m_Link2;

    public GameObject m_Link3;

    public GameObject m_Link4;

    public GameObject m_DownPart;

    public UIGrid m_PartGrid;

    public GameObject m_State1;

    public GameObject m_State2;

    public GameObject m_State3;

    public UIGrid m_FriendGrid;

    /// <summary>
    /// Hero slots for the five-hero second step; slot i shows the hero at BattleHeroUIDS[i].
    /// </summary>
    public HeroInfoExp[] m_State1HeroS = new HeroInfoExp[5];

    public HeroInfoExp[] m_State2HeroS = new HeroInfoExp[3];

    public FriendNameCard[] m_State2FriendS = new FriendNameCard[2];

    public HeroInfoExp m_State3Hero = new HeroInfoExp();

    public FriendNameCard[] m_State3FriendS = new FriendNameCard[7];

    private _MAPDATA_ m_MapData;

    /// <summary>
    /// Server result that the later steps read. SetReport replaces it for every battle type except
    /// CHECK_POINT and PRACTICE.
    /// </summary>
    private M2C_BattleEnd m_SendData = new M2C_BattleEnd();

    [HideInInspector]
    protected StateType m_NowStateType = StateType.FiveHero;

    /// <summary>
    /// Read once in Start, so it has to be set before the window's first frame. When true, the
    /// map's finish dialog plays before the results.
    /// </summary>
    internal bool IsLastMapNew = true;

    /// <summary>
    /// Reward boxes in creation order (heroes, then items, then equipment), revealed one by one by
    /// ShowBoxCoroutine.
    /// </summary>
    private List<Box> m_Boxes = new List<Box>();

    private _MAPAREADATA_.Type m_MapType;

    /// <summary>
    /// Runs after CreateBatteReportWin has returned, so SetReport has already stored m_MapData and
    /// m_SendData. The four link handlers set here are defaults, and ClickToStepTwoState4 replaces
    /// three of them.
    /// </summary>
    private void Start()
    {
        ClickWinPic();
        UIEventListener.Get(m_Link1).onClick = delegate
        {
            ClickBackToTown();
        };
        UIEventListener.Get(m_Link2).onClick = delegate
        {
            ClickBackToStageWnd();
        };
        UIEventListener.Get(m_Link3).onClick = delegate
        {
            ClickNextStage();
        };
        UIEventListener.Get(m_Link4).onClick = delegate
        {
            ClickBackToMain();
        };
    }

    /// <summary>
    /// Fills the first result step. CHECK_POINT and PRACTICE battles keep only the map data and
    /// return, so no reward boxes are built, the labels stay as in the prefab, m_SendData stays an
    /// empty M2C_BattleEnd and m_BackToTown gets no click handler.
    /// </summary>
    public void SetReport(M2C_BattleEnd protocol, _MAPDATA_ aMapData, C2M_CreateBattle.BattleType bType, _MAPAREADATA_.Type bMapType)
    {
        m_MapData = aMapData;
        if (bType == C2M_CreateBattle.BattleType.CHECK_POINT || bType == C2M_CreateBattle.BattleType.PRACTICE)
        {
            return;
        }
        // Creates one box per rewarded hero, then per item, then per equipment piece, so both the
        // grid order and the reveal order follow that grouping.
        foreach (DB_HERO_DATA heroData in protocol.GetAward.HeroDatas)
        {
            Box box = GData.dataLoadManager.LoadUI<Box>("THSGUIEx/BattleWnd/Box", createInstance: true);
            box.transform.parent = m_BoxGrid.transform;
            box.transform.localPosition = default(Vector3);
            box.SetBoxData(heroData, null, null);
            m_Boxes.Add(box);
        }
        foreach (DB_ITEM_DATA itemData in protocol.GetAward.ItemDatas)
        {
            Box box2 = GData.dataLoadManager.LoadUI<Box>("THSGUIEx/BattleWnd/Box", createInstance: true);
            box2.transform.parent = m_BoxGrid.transform;
            box2.transform.localPosition = default(Vector3);
            box2.SetBoxData(null, itemData, null);
            m_Boxes.Add(box2);
        }
        foreach (DB_EQUIP_DATA equipData in protocol.GetAward.EquipDatas)
        {
            Box box3 = GData.dataLoadManager.LoadUI<Box>("THSGUIEx/BattleWnd/Box", createInstance: true);
            box3.transform.parent = m_BoxGrid.transform;
            box3.transform.localPosition = default(Vector3);
            box3.SetBoxData(null, null, equipData);
            m_Boxes.Add(box3);
        }
        // Reposition lays out the new boxes before the scroll view is reset to its start.
        m_BoxGrid.Reposition();
        m_BoxScrollView.ResetPosition();
        m_GetExp.text = "+" + protocol.iExp;
        m_GetMoney.text = "+" + protocol.iMoney;
        // Stars start blank, and OnDialogFinish and ShowEffect fill in the earned ones later.
        for (int i = 0; i < m_RankStars.Length; i++)
        {
            m_RankStars[i].spriteName = string.Empty;
        }
        m_SendData = protocol;
        // m_ExpAdd shows the bar after the battle and m_ExpBefore the bar before it; RunPlayerExp
        // later animates m_ExpBefore up toward the first.
        m_ExpAdd.width = Convert.ToInt32(280f);
        byte cOldLV = _EXPDATA_.g_PlayerExp.FindLevel(GData.PlayerParams.m_lExp);
        m_ExpAdd.fillAmount = _EXPDATA_.g_PlayerExp.GetExpRate(cOldLV, GData.PlayerParams.m_lExp);
        m_ExpBefore.width = Convert.ToInt32(280f);
        // Subtracting the gained exp gives the total before the battle, whose level can be lower
        // than the current one.
        byte cOldLV2 = _EXPDATA_.g_PlayerExp.FindLevel(GData.PlayerParams.m_lExp - protocol.iExp);
        m_ExpBefore.fillAmount = _EXPDATA_.g_PlayerExp.GetExpRate(cOldLV2, GData.PlayerParams.m_lExp - protocol.iExp);
        m_GetRank.text = "Rank." + GData.PlayerParams.m_iLevel;
        m_MapType = bMapType;
        // The battle type decides which second step the button opens; any other type leaves the
        // button without a handler.
        if (bType == C2M_CreateBattle.BattleType.CITY_PVE || bType == C2M_CreateBattle.BattleType.NONE)
        {
            UIEventListener.Get(m_BackToTown).onClick = delegate
            {
                ClickToStepTwoState1();
            };
        }
        else if (bType == C2M_CreateBattle.BattleType.CITY_TOWER)
        {
            UIEventListener.Get(m_BackToTown).onClick = delegate
            {
                ClickToStepTwoState2();
            };
        }
        else if (bType == C2M_CreateBattle.BattleType.PVP)
        {
            UIEventListener.Get(m_BackToTown).onClick = delegate
            {
                ClickToStepTwoState3();
            };
        }
        else if (bType == C2M_CreateBattle.BattleType.CITY_ADVANCE)
        {
            UIEventListener.Get(m_BackToTown).onClick = delegate
            {
                ClickToStepTwoState4();
            };
        }
    }

    /// <summary>
    /// Steps a counter from the pre-battle exp total up to the current total, one point per frame,
    /// and redraws m_ExpBefore each time. With iExp 120 this takes 120 frames. It stops early if
    /// the result panel is hidden.
    /// </summary>
    private IEnumerator RunPlayerExp(int iExp)
    {
        long iChangeExp = GData.PlayerParams.m_lExp - iExp;
        while (GData.PlayerParams.m_lExp > iChangeExp && m_CalcResult.activeSelf)
        {
            iChangeExp++;
            byte cOldLV = _EXPDATA_.g_PlayerExp.FindLevel(iChangeExp);
            m_ExpBefore.fillAmount = _EXPDATA_.g_PlayerExp.GetExpRate(cOldLV, iChangeExp);
            // A fill of zero means the counter has just crossed into a new level, so the level-up
            // sound plays.
            if (m_ExpBefore.fillAmount == 0f)
            {
                GData.PlayAudioClip("04b");
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// After a one second pause, each box gets an effect and shows its data, 0.4 seconds apart.
    /// With three boxes they open at about 1.0, 1.4 and 1.8 seconds.
    /// </summary>
    private IEnumerator ShowBoxCoroutine()
    {
        yield return new WaitForSeconds(1f);
        foreach (Box aBox in m_Boxes)
        {
            GData.CreateEffectObject("Data/par/Sys_effect/sys_box", aBox.transform, 0.6f, new Vector3(0f, 0f, -5f));
            aBox.ShowData();
            yield return new WaitForSeconds(0.4f);
        }
    }

    private void ClickWinPic()
    {
        // The dialog calls OnDialogFinish when it closes, so both paths end in the same reveal.
        if (IsLastMapNew)
        {
            DialogWnd.Create(m_MapData.uFinishBattleTalk, OnDialogFinish);
        }
        else
        {
            OnDialogFinish();
        }
    }

    /// <summary>
    /// Switches from the win picture to the result panel. m_CalcResult is activated before
    /// RunPlayerExp starts because that coroutine stops as soon as the panel is inactive.
    /// </summary>
    private void OnDialogFinish()
    {
        StartCoroutine(GData.SetBackgroundMusic("109", justPlay: true));
        m_WinPic.gameObject.SetActive(value: false);
        m_BG.gameObject.SetActive(value: true);
        m_Title.SetActive(value: true);
        m_CalcResult.SetActive(value: true);
        StartCoroutine(RunPlayerExp(m_SendData.iExp));
        GData.CreateEffectObject("Data/par/Sys_effect/sys_win2", base.transform, 30f, new Vector3(0f, 0f, -5f));
        // Only the first cRank stars get an effect. For example, cRank 2 with three stars animates
        // stars 0 and 1 and leaves star 2 blank.
        for (int i = 0; i < m_RankStars.Length; i++)
        {
            if (m_SendData.cRank > i)
            {
                GData.PlayAudioClip("04a");
                StartCoroutine(ShowEffect(GData.CreateEffectObject("Data/par/Sys_effect/sys_win1", m_RankStars[i].transform, 0.6f, Vector3.zero), i));
            }
        }
        StartCoroutine(ShowBoxCoroutine());
    }

    /// <summary>
    /// Second step for CITY_PVE and NONE battles: hides the result panel and shows up to five
    /// battle heroes with the gained exp.
    /// </summary>
    private void ClickToStepTwoState1()
    {
        if (TutorialWnd.g_Instance != null)
        {
            TutorialWnd.g_Instance.ServerResponse();
        }
        m_CalcResult.SetActive(value: false);
        m_State1.SetActive(value: true);
        m_DownPart.SetActive(value: true);
        for (int i = 0; i < m_State1HeroS.Length; i++)
        {
            // A slot stays visible only if the protocol has a UID at its index and the player
            // still owns that hero; every other slot is hidden.
            if (m_SendData.BattleHeroUIDS.Length > i)
            {
                DB_HERO_DATA value = null;
                if (GData.PlayerParams.m_Heros.TryGetValue(m_SendData.BattleHeroUIDS[i], out value))
                {
                    m_State1HeroS[i].gameObject.SetActive(value: true);
                    m_State1HeroS[i].SetData(value, m_SendData.iExp);
                }
                else
                {
                    m_State1HeroS[i].gameObject.SetActive(value: false);
                }
            }
            else
            {
                m_State1HeroS[i].gameObject.SetActive(value: false);
            }
        }
        // The level-up alert shows once, because the flag is cleared before the window opens. The
        // alert shows the step from the current level minus one to the current level.
        if (GData.PlayerParams.m_bAddExpForLVUpEffectShow)
        {
            GData.PlayerParams.m_bAddExpForLVUpEffectShow = false;
            AlertWndForLVUP.CreateCommonAskWnd(_STRINGDATA_.GetString(3006u), GData.PlayerParams.m_iLevel - 1, GData.PlayerParams.m_iLevel);
        }
    }

    /// <summary>
    /// Second step for CITY_TOWER battles: up to three heroes plus up to two supporting players.
    /// </summary>
    private void ClickToStepTwoState2()
    {
        if (TutorialWnd.g_Instance != null)
        {
            TutorialWnd.g_Instance.ServerResponse();
        }
        m_CalcResult.SetActive(value: false);
        m_State2.SetActive(value: true);
        m_DownPart.SetActive(value: true);
        for (int i = 0; i < m_State2HeroS.Length; i++)
        {
            if (m_SendData.BattleHeroUIDS.Length > i)
            {
                DB_HERO_DATA value = null;
                if (GData.PlayerParams.m_Heros.TryGetValue(m_SendData.BattleHeroUIDS[i], out value))
                {
                    m_State2HeroS[i].gameObject.SetActive(value: true);
                    m_State2HeroS[i].SetData(value, m_SendData.iExp);
                }
                else
                {
                    m_State2HeroS[i].gameObject.SetActive(value: false);
                }
            }
            else
            {
                m_State2HeroS[i].gameObject.SetActive(value: false);
            }
        }
        List<M2C_DB_FRIEND_DATA> temp = new List<M2C_DB_FRIEND_DATA>();
        // Support entries whose name matches the player's own name are dropped, so the player gets
        // no card for themselves. The remaining entries fill the friend cards in order.
        temp = m_SendData.Support.ToList().FindAll((M2C_DB_FRIEND_DATA r) => r.pFriendName != GData.PlayerParams.m_pName);
        for (int j = 0; j < m_State2FriendS.Length; j++)
        {
            if (temp.Count > j)
            {
                m_State2FriendS[j].m_HeroName.text = temp[j].pFriendName;
                m_State2FriendS[j].m_Level.text = "Lv: " + temp[j].iLevel;
                m_State2FriendS[j].SetData(temp[j].Leader);
                m_State2FriendS[j].m_FriendID = temp[j].pFriendID;
                // Clicking a filled card passes that player's ID to SendInviteData.
                m_State2FriendS[j].m_ClickFunc = SendInviteData;
            }
            else
            {
                // Cards beyond the remaining supporters are hidden.
                m_State2FriendS[j].gameObject.SetActive(value: false);
            }
        }
        m_FriendGrid.Reposition();
        if (!GData.PlayerParams.m_bAddExpForLVUpEffectShow)
        {
            return;
        }
        GData.PlayerParams.m_bAddExpForLVUpEffectShow = false;
        AlertWndForLVUP.CreateCommonAskWnd(_STRINGDATA_.GetString(3006u), GData.PlayerParams.m_iLevel - 1, GData.PlayerParams.m_iLevel);
    }

    /// <summary>
    /// Second step for PVP battles: one hero and up to seven supporters.
    /// </summary>
    private void ClickToStepTwoState3()
    {
        if (TutorialWnd.g_Instance != null)
        {
            TutorialWnd.g_Instance.ServerResponse();
        }
        m_CalcResult.SetActive(value: false);
        m_State3.SetActive(value: true);
        m_DownPart.SetActive(value: true);
        // Indexes element 0 directly, so the protocol must carry at least one hero UID. If the
        // player no longer owns that hero, m_State3Hero keeps its prefab contents.
        Debug.Log(m_SendData.BattleHeroUIDS[0]);
        DB_HERO_DATA value = null;
        if (GData.PlayerParams.m_Heros.TryGetValue(m_SendData.BattleHeroUIDS[0], out value))
        {
            m_State3Hero.SetData(value, m_SendData.iExp);
        }
        List<M2C_DB_FRIEND_DATA> temp = new List<M2C_DB_FRIEND_DATA>();
        temp = m_SendData.Support.ToList().FindAll((M2C_DB_FRIEND_DATA r) => r.pFriendName != GData.PlayerParams.m_pName);
        for (int j = 0; j < m_State3FriendS.Length; j++)
        {
            if (temp.Count > j)
            {
                m_State3FriendS[j].m_HeroName.text = temp[j].pFriendName;
                m_State3FriendS[j].m_Level.text = "Lv: " + temp[j].iLevel;
                // Each filled card gets a UIDragScrollView, so dragging on a card scrolls the
                // friend list.
                m_State3FriendS[j].gameObject.AddComponent<UIDragScrollView>();
                m_State3FriendS[j].SetData(temp[j].Leader);
                m_State3FriendS[j].m_FriendID = temp[j].pFriendID;
                m_State3FriendS[j].m_ClickFunc = SendInviteData;
            }
            else
            {
                m_State3FriendS[j].gameObject.SetActive(value: false);
            }
        }
        m_FriendGrid.Reposition();
        if (!GData.PlayerParams.m_bAddExpForLVUpEffectShow)
        {
            return;
        }
        GData.PlayerParams.m_bAddExpForLVUpEffectShow = false;
        AlertWndForLVUP.CreateCommonAskWnd(_STRINGDATA_.GetString(3006u), GData.PlayerParams.m_iLevel - 1, GData.PlayerParams.m_iLevel);
    }

    /// <summary>
    /// Second step for CITY_ADVANCE battles: fills the five-hero layout as ClickToStepTwoState1
    /// does, then rewires the bottom links.
    /// </summary>
    private void ClickToStepTwoState4()
    {
        if (TutorialWnd.g_Instance != null)
        {
            TutorialWnd.g_Instance.ServerResponse();
        }
        m_CalcResult.SetActive(value: false);
        m_State1.SetActive(value: true);
        m_DownPart.SetActive(value: true);
        for (int i = 0; i < m_State1HeroS.Length; i++)
        {
            if (m_SendData.BattleHeroUIDS.Length > i)
            {
                DB_HERO_DATA value = null;
                if (GData.PlayerParams.m_Heros.TryGetValue(m_SendData.BattleHeroUIDS[i], out value))
                {
                    m_State1HeroS[i].gameObject.SetActive(value: true);
                    m_State1HeroS[i].SetData(value, m_SendData.iExp);
                }
                else
                {
                    m_State1HeroS[i].gameObject.SetActive(value: false);
                }
            }
            else
            {
                m_State1HeroS[i].gameObject.SetActive(value: false);
            }
        }
        if (GData.PlayerParams.m_bAddExpForLVUpEffectShow)
        {
            GData.PlayerParams.m_bAddExpForLVUpEffectShow = false;
            AlertWndForLVUP.CreateCommonAskWnd(_STRINGDATA_.GetString(3006u), GData.PlayerParams.m_iLevel - 1, GData.PlayerParams.m_iLevel);
        }
        // Link1 is hidden. Link2 and Link3 get new label string IDs and handlers for the PVP team
        // screen and a new PVP fight, and Link4 still goes to the main screen.
        m_Link1.SetActive(value: false);
        m_Link2.GetComponentInChildren<UILabel>().uStringID = 3004u;
        m_Link3.GetComponentInChildren<UILabel>().uStringID = 1744u;
        UIEventListener.Get(m_Link2).onClick = delegate
        {
            ClickBackToPVPTeam();
        };
        UIEventListener.Get(m_Link3).onClick = delegate
        {
            ClickBackToPVPAgain();
        };
        UIEventListener.Get(m_Link4).onClick = delegate
        {
            ClickBackToMain();
        };
        // Moves the link grid and asks it to lay out again on its next update, since one link is
        // now hidden.
        m_PartGrid.transform.localPosition = new Vector3(-180f, -176f, -10f);
        m_PartGrid.repositionNow = true;
    }

    /// <summary>
    /// Does nothing if the ID already belongs to a friend or equals the player's own invite ID. A
    /// pending entry in either check list shows a message instead of searching; otherwise a search
    /// packet is posted. SearchResponse turns a search result into an invite prompt.
    /// </summary>
    public void SendInviteData(string pFriendID)
    {
        if (!GData.PlayerParams.m_Friends.ContainsKey(pFriendID) && !(GData.PlayerParams.m_pInviteId == pFriendID))
        {
            if (GData.PlayerParams.m_CheckAddFriendList.ContainsKey(pFriendID))
            {
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006u), _STRINGDATA_.GetString(4420u));
                return;
            }
            if (GData.PlayerParams.m_CheckFriendList.ContainsKey(pFriendID))
            {
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006u), _STRINGDATA_.GetString(4421u));
                return;
            }
            C2M_FriendIDSearch c2M_FriendIDSearch = new C2M_FriendIDSearch();
            c2M_FriendIDSearch.pInviteId = pFriendID;
            MainScreenControll.g_Instance.PostPacket(c2M_FriendIDSearch);
        }
    }

    /// <summary>
    /// An empty pFriendID means no player was found, so a plain message shows. Otherwise a yes/no
    /// window asks whether to add the player, with InviteClickOK passed as its callback.
    /// </summary>
    public void SearchResponse(M2C_DB_FRIEND_DATA Friend)
    {
        if (Friend.pFriendID != string.Empty)
        {
            AlertYesNoAddFriendWnd.CreateYesNoWnd(_STRINGDATA_.GetString(4412u), string.Empty, Friend, InviteClickOK);
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(39u).pString);
        }
    }

    /// <summary>
    /// Builds the friend request from the found player's ID, name, leader unique ID and level,
    /// together with the player's own invite ID, and posts it.
    /// </summary>
    private void InviteClickOK(M2C_DB_FRIEND_DATA Friend)
    {
        C2M_AddFriendApply c2M_AddFriendApply = new C2M_AddFriendApply();
        c2M_AddFriendApply.invitee_id = Friend.pFriendID;
        c2M_AddFriendApply.invite_id = GData.PlayerParams.m_pInviteId;
        c2M_AddFriendApply.invite_name = Friend.pFriendName;
        c2M_AddFriendApply.invite_leader = Friend.Leader.lUniqueID;
        c2M_AddFriendApply.invite_level = Friend.iLevel;
        MainScreenControll.g_Instance.PostPacket(c2M_AddFriendApply);
    }

    /// <summary>
    /// Each navigation handler destroys this window immediately, before opening the next screen, so
    /// g_Instance reads as null afterwards.
    /// </summary>
    private void ClickBackToTown()
    {
        UnityEngine.Object.DestroyImmediate(base.gameObject);
        MainScreenControll.g_Instance.TownOnClick(null);
    }

    /// <summary>
    /// Reopens the screen that matches the map's area type. For any other type the window closes
    /// and nothing new opens.
    /// </summary>
    private void ClickBackToStageWnd()
    {
        UnityEngine.Object.DestroyImmediate(base.gameObject);
        if (m_MapType == _MAPAREADATA_.Type.MAINSTAGE)
        {
            MainScreenControll.g_Instance.OpenMainStageWindow(null);
        }
        else if (m_MapType == _MAPAREADATA_.Type.ACTIVITY)
        {
            MainScreenControll.g_Instance.ActivityOnClick(null);
        }
        else if (m_MapType == _MAPAREADATA_.Type.HOSTEL)
        {
            if (Hostel.g_Instance == null)
            {
                // The hostel hero is looked up by the heroID saved under this PlayerPrefs key.
                // GetInt returns 0 when the key is absent, and FirstOrDefault yields null when no
                // owned hero matches.
                int heroID = PlayerPrefs.GetInt("HostelHeroXID");
                DB_HERO_DATA hero = GData.PlayerParams.m_Heros.Values.FirstOrDefault((DB_HERO_DATA r) => r.heroID == heroID);
                Hostel.Create(BackAction, hero);
            }
        }
        else if (m_MapType == _MAPAREADATA_.Type.CO_OP)
        {
            MainScreenControll.g_Instance.CO_opOnClick(null);
        }
        else if (m_MapType == _MAPAREADATA_.Type.CHECK_POINT)
        {
            MainScreenControll.g_Instance.MultiOnClick(null);
        }
    }

    /// <summary>
    /// Back handler for the Hostel window: toggles fixed entries of the main screen's m_DisAbleObj
    /// array and creates the town window if none exists.
    /// </summary>
    private void BackAction()
    {
        if (MainScreenControll.g_Instance != null)
        {
            MainScreenControll.g_Instance.m_DisAbleObj[4].SetActive(value: false);
            MainScreenControll.g_Instance.m_DisAbleObj[1].SetActive(value: false);
            MainScreenControll.g_Instance.m_DisAbleObj[2].SetActive(value: false);
            MainScreenControll.g_Instance.m_DisAbleObj[7].SetActive(value: true);
            MainScreenControll.g_Instance.m_DisAbleObj[8].SetActive(value: true);
        }
        if (TownWnd.g_Instance == null)
        {
            // The coroutine runs on the game main object because this report window has already
            // been destroyed, and coroutines on a destroyed MonoBehaviour stop.
            GData.gameMainObject.StartCoroutine(TownWnd.CreateTownWnd(delegate (TownWnd wnd)
            {
                TownWnd.g_Instance = wnd;
            }));
        }
    }

    private void ClickNextStage()
    {
        UnityEngine.Object.DestroyImmediate(base.gameObject);
        MainScreenControll.g_Instance.OpenMainStageWindow(null);
    }

    private void ClickBackToMain()
    {
        UnityEngine.Object.DestroyImmediate(base.gameObject);
        MainScreenControll.g_Instance.OpenMainScreen();
    }

    /// <summary>
    /// Opens the PVP window on its team view, with a back action that returns to town, unless a PVP
    /// window is already open. The report closes either way.
    /// </summary>
    private void ClickBackToPVPTeam()
    {
        if (PVPWnd.g_Instance == null)
        {
            Action tempPVPWndBack = delegate
            {
                MainScreenControll.g_Instance.TownOnClick(null);
            };
            PVPWnd pVPWnd = PVPWnd.Create(GData.PlayerParams.m_GetPVPRank);
            pVPWnd.m_BackAction = tempPVPWndBack;
            pVPWnd.OnClickTeam(null);
        }
        UnityEngine.Object.DestroyImmediate(base.gameObject);
    }

    /// <summary>
    /// Starts another PVP fight with the hero UIDs saved in the player's PVP rank data, then closes
    /// the report.
    /// </summary>
    private void ClickBackToPVPAgain()
    {
        C2M_StartPVPFight c2M_StartPVPFight = new C2M_StartPVPFight();
        c2M_StartPVPFight.lHeroUIDs = GData.PlayerParams.m_GetPVPRank.PlayerPVP.lHeroUIDs;
        MainScreenControll.g_Instance.PostPacket(c2M_StartPVPFight);
        UnityEngine.Object.DestroyImmediate(base.gameObject);
    }

    /// <summary>
    /// Polls each frame until the star's effect object is destroyed, which Unity's null check
    /// reports, then sets the star sprite. This keeps the star blank while its effect plays.
    /// </summary>
    private IEnumerator ShowEffect(GameObject effectObject, int nRank)
    {
        while (effectObject != null)
        {
            yield return null;
        }
        if (m_SendData.cRank > nRank)
        {
            m_RankStars[nRank].spriteName = "star";
        }
        else
        {
            m_RankStars[nRank].spriteName = "star_empty";
        }
    }

    /// <summary>
    /// Does nothing while a report window is open. SetReport is called right after loading, before
    /// Start runs.
    /// </summary>
    public static void CreateBatteReportWin(M2C_BattleEnd protocol, _MAPDATA_ aMapData, C2M_CreateBattle.BattleType bType, _MAPAREADATA_.Type bMapType)
    {
        if (!(g_Instance != null))
        {
            g_Instance = GData.dataLoadManager.LoadUI<BattleReportWin>("THSGUIEx/BattleWnd/BattleReportWin", createInstance: true);
            g_Instance.transform.parent = GData.m_MainPanel.transform;
            g_Instance.SetReport(protocol, aMapData, bType, bMapType);
        }
    }
}
