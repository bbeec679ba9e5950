/*
 * Shows a player profile popup with three views: the local player's own profile, another player's
 * profile, and an intro editor, plus a battle-team view. Create keeps one instance in g_Instance
 * and returns it while that reference is non-null. SetData picks the view by cType, fills it, and
 * binds that view's buttons. The edit view and team slots are filled on every call. Button
 * handlers then switch panels, send friend-search or intro packets to the server, or hand a name
 * to the chat window. Close destroys the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using static TELRELIN.Utility;
using TELRELIN.GameData;
using TELRELIN.SoundUtility;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class MyDataDetail : BaseWnd
{
    public UILabel m_Title;

    public UILabel m_PlayerName;
    public UILabel m_PlayerLevel;
    public UILabel m_GuildName;
    public UILabel m_Intro;

    public UISprite m_LeaderHero;
    public UISprite m_LeaderFrame;

    public GameObject m_Detail;
    public GameObject m_Edit;
    public GameObject m_Close;
    public GameObject m_BlackMark;

    //---------------------其他基本信息---------------------
    public UILabel m_OtherName;
    public UILabel m_OtherLevel;
    public UILabel m_OtherGuildName;
    public UILabel m_OtherIntro;

    public UISprite m_OtherLeaderHero;
    public UISprite m_OtherLeaderFrame;

    public GameObject m_AddBtn;
    public GameObject m_OtherDetail;
    public GameObject m_TalkBtn;

    //---------------------编辑信息---------------------
    public UILabel m_EditPlayerName;
    public UILabel m_EditPlayerLevel;
    public UILabel m_EditGuildName;
    public UIInput m_EditIntro;

    public UISprite m_EditLeaderHero;
    public UISprite m_EditLeaderFrame;

    public GameObject m_EditOK;
    public GameObject m_EditCancel;

    //---------------------战斗信息---------------------
    public UILabel m_BattleNum;
    /// <summary>
    /// Team display slots; SetData fills them from index 0 upward.
    /// </summary>
    public TeamHero[] m_TeamHeros = new TeamHero[5];

    public GameObject m_MyDataObj;
    public GameObject m_OtherDataObj;
    public GameObject m_EditIntroObj;
    public GameObject m_BattleTeamObj;

    //---------------------全员详细用---------------------
    public GameObject m_OtherObjs;

    /// <summary>
    /// Filled only when SetData shows another player; ClickAdd does nothing while it is empty.
    /// </summary>
    private string m_InviteID = string.Empty;

    public MyDataDetail()
    {
    }

    public static MyDataDetail g_Instance = null;

    public static MyDataDetail Create()
    {
        // Reuses the existing popup instead of loading a second copy.
        if (g_Instance != null)
        {
            return g_Instance;
        }

        g_Instance = GData.dataLoadManager.LoadUI<MyDataDetail>(
           "THSGUIEx/ChatWnd/MyDataDetail", true);

        g_Instance.transform.parent = GData.m_MainPanel.transform;

        return g_Instance;
    }
    protected override void Start()
    {
        //用于提示的特效处理
        UIEventListener.Get(m_BlackMark).onClick = Close;
        // Both the backdrop and the close button destroy the whole popup.
        UIEventListener.Get(m_Close).onClick = Close;

        StartCoroutine(ShowDialogEffect());
    }

    void Update()
    {
    }

    /// <summary>
    /// Data for the views: cType 0 is the local player, 1 is another player, and any other value
    /// leaves the panels' active states as they were. dbHeroDatas needs no more entries than
    /// m_TeamHeros has slots.
    /// </summary>
    public void SetData(byte cType, string name, int level, string guildname, string intro,
        uint leaderhero, DB_HERO_DATA[] dbHeroDatas, DB_EQUIP_DATA[] dbEquipDatas, string pInviteID = "")
    {
        //自己的信息
        if (cType == 0)
        {
            m_MyDataObj.SetActive(true);
            m_OtherDataObj.SetActive(false);
            m_EditIntroObj.SetActive(false);
            m_BattleTeamObj.SetActive(false);

            m_PlayerName.text = name;
            m_PlayerLevel.text = level.ToString();
            m_GuildName.text = guildname;
            m_Intro.text = intro;

            if (leaderhero != 0)//领队
            {
                var heropic = _GAMEDATA_<uint, _HERODATA_>.GetData(leaderhero);
                // A leader id missing from the hero table makes SetData return here, so the edit
                // fields and team slots stay unfilled.
                if (heropic == null)
                    return;

                m_LeaderHero.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
                m_LeaderHero.spriteName = heropic.pSprite.ToString();

                // The frame rank is looked up in the local player's own hero list by hero id. If
                // no match is found, the frame sprite keeps its previous value.
                var dbh = GData.PlayerParams.m_Heros.Values.ToList().Find(
                    r => r.heroID == heropic.id);
                if (dbh != null)
                {
                    m_LeaderFrame.spriteName = GData.PlayerParams.GetHeroRankSprite(dbh.rank);
                }
            }

            UIEventListener.Get(m_Detail).onClick = ClickDetail;
            UIEventListener.Get(m_Edit).onClick = ClickEdit;
        }
        else if (cType == 1)//其他玩家信息
        {
            m_MyDataObj.SetActive(false);
            m_OtherDataObj.SetActive(true);
            m_EditIntroObj.SetActive(false);
            m_BattleTeamObj.SetActive(false);


            m_OtherName.text = name;
            m_OtherLevel.text = level.ToString();
            m_OtherGuildName.text = guildname;
            m_OtherIntro.text = intro;

            // Kept for ClickAdd, which sends it in the friend search.
            m_InviteID = pInviteID;

            if (leaderhero != 0)//领队
            {
                var heropic = _GAMEDATA_<uint, _HERODATA_>.GetData(leaderhero);
                if (heropic == null)
                    return;

                m_OtherLeaderHero.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
                m_OtherLeaderHero.spriteName = heropic.pSprite.ToString();

                // This also searches the local player's heroes, not the other player's, to pick
                // the frame.
                DB_HERO_DATA dbh = GData.PlayerParams.m_Heros.Values.ToList().Find(
                    r => r.heroID == heropic.id);
                if (dbh != null)
                {
                    m_OtherLeaderFrame.spriteName = GData.PlayerParams.GetHeroRankSprite(dbh.rank);
                }
            }

            UIEventListener.Get(m_AddBtn).onClick = ClickAdd;
            UIEventListener.Get(m_OtherDetail).onClick = ClickOtherDetail;
            UIEventListener.Get(m_TalkBtn).onClick = ClickTalk;
        }

        //编辑信息
        m_EditPlayerName.text = name;
        m_EditPlayerLevel.text = level.ToString();
        m_EditGuildName.text = guildname;
        m_EditIntro.text = intro;
        if (leaderhero != 0)//领队
        {
            var heropic = _GAMEDATA_<uint, _HERODATA_>.GetData(leaderhero);
            if (heropic == null)
                return;

            m_EditLeaderHero.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
            m_EditLeaderHero.spriteName = heropic.pSprite.ToString();

            DB_HERO_DATA dbh = GData.PlayerParams.m_Heros.Values.ToList().Find(
                r => r.heroID == heropic.id);
            if (dbh != null)
            {
                m_EditLeaderFrame.spriteName = GData.PlayerParams.GetHeroRankSprite(dbh.rank);
            }
        }

        for (int i = 0; i < dbHeroDatas.Length; i++)
        {
            m_TeamHeros[i].SetData(dbHeroDatas[i], dbEquipDatas);
            // Clears the slot's exit button and tap/press handlers so the slots here only display
            // heroes.
            UIEventListener.Get(m_TeamHeros[i].m_ExitBtn).onClick = null;
            UIEventDispatcher.Get(m_TeamHeros[i].gameObject).onTap = null;
            UIEventDispatcher.Get(m_TeamHeros[i].gameObject).onPressed = null;
            m_TeamHeros[i].m_HeroName.gameObject.SetActive(true);
        }
    }

    private void ClickAdd(GameObject go)
    {
        if (m_InviteID == string.Empty)
            return;

        C2M_FriendIDSearch msg = new C2M_FriendIDSearch()
        {
            pInviteId = m_InviteID
        };
        MainScreenControll.g_Instance.PostPacket(msg);
        // The popup closes right after the request is sent, without waiting for a reply.
        Close(null);
    }

    /// <summary>
    /// Swaps the other player's profile for the team view and clears the slot handlers again for
    /// all slots, not just the filled ones.
    /// </summary>
    private void ClickOtherDetail(GameObject go)
    {
        m_OtherDataObj.SetActive(false);
        m_BattleTeamObj.SetActive(true);

        for (int i = 0; i < m_TeamHeros.Length; i++)
        {
            UIEventListener.Get(m_TeamHeros[i].m_ExitBtn).onClick = null;
            UIEventDispatcher.Get(m_TeamHeros[i].gameObject).onTap = null;
            UIEventDispatcher.Get(m_TeamHeros[i].gameObject).onPressed = null;
        }
    }

    private void ClickTalk(GameObject go)
    {
        if (ChatWnd.g_Instance != null)
        {
            // Puts this player's name into the chat window's recipient field when that window
            // exists; either way the popup closes.
            ChatWnd.g_Instance.m_TalkTo.value = m_OtherName.text;
        }
        Close(null);
    }

    private void ClickEdit(GameObject go)
    {
        m_MyDataObj.SetActive(false);
        m_EditIntroObj.SetActive(true);

        UIEventListener.Get(m_EditCancel).onClick = ClickEditCancel;
        UIEventListener.Get(m_EditOK).onClick = ClickEditOK;
    }

    private void ClickEditOK(GameObject go)
    {
        // Newlines become spaces, so "a\nb" is sent as "a b".
        string name = m_EditIntro.value.Replace("\n", " ");
        //先检测内容符合不符合要求
        if (
            (name != string.Empty) &&
            (name != GData.PlayerParams.m_pIntro)
           )
        {
            // When the content check returns true, an alert is shown and the editor stays open
            // with nothing sent.
            if (_INDECENT_DATA_.CheckContent(name))
            {
                CommonAskWnd.CreateCommonAskWnd(
                    _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
                    _STRINGDATA_.GetString(1099),
                    null,
                    null);
                return;
            }

            C2M_SetIntroMessage msg = new C2M_SetIntroMessage()
            {
                pIntroMessage = name
            };
            MainScreenControll.g_Instance.PostPacket(msg);
            // The profile label is updated as soon as the packet is posted, without waiting for
            // the server. GData.PlayerParams.m_pIntro is not changed here.
            m_Intro.text = name;
            // Reuses the cancel handler to go back to the profile view.
            ClickEditCancel(null);
        }
    }

    private void ClickEditCancel(GameObject go)
    {
        m_MyDataObj.SetActive(true);
        m_EditIntroObj.SetActive(false);
    }

    /// <summary>
    /// Swaps the own-profile view for the team view and clears slot handlers the same way as
    /// ClickOtherDetail.
    /// </summary>
    private void ClickDetail(GameObject go)
    {
        m_MyDataObj.SetActive(false);
        m_BattleTeamObj.SetActive(true);

        for (int i = 0; i < m_TeamHeros.Length; i++)
        {
            UIEventListener.Get(m_TeamHeros[i].m_ExitBtn).onClick = null;
            UIEventDispatcher.Get(m_TeamHeros[i].gameObject).onTap = null;
            UIEventDispatcher.Get(m_TeamHeros[i].gameObject).onPressed = null;
        }
    }

    void Close(GameObject go)
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// The same pop-in as the alert dialog: about ten frames growing from 0.1 scale, then snapped
    /// to scale 1.
    /// </summary>
    IEnumerator ShowDialogEffect()
    {
        m_OtherObjs.transform.localScale = new Vector3(.1f, .1f, 1f);
        var p = m_OtherObjs.GetComponent<UIPanel>();
        p.alpha = 0;
        while (p.alpha < 1)
        {
            m_OtherObjs.transform.localScale += new Vector3(0.1f, 0.1f, 0);
            p.alpha += .1f;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();

        m_OtherObjs.transform.localScale = new Vector3(1, 1, 1);
    }
}
