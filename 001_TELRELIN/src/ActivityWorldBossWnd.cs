/*
 * Shows the world boss activity window. Create loads the prefab, stores it in g_Instance, posts a
 * C2M_UpdateActivityWorldBoss request and pushes OnBackButtonClick onto the main screen's
 * back-event stack. SetData takes an M2C_UpdateActivityWorldBoss reply, finds the type-26 activity
 * with its map and boss monster, then fills the name, HP bar, best damage and SD model and binds
 * the start and leaderboard buttons. The start button opens StageDetail, whose confirm delegate
 * plays the pre-battle dialog and then posts C2M_CreateBattle. The leaderboard button posts a rank
 * request, and M2C_GetActivityWorldBossRank rebuilds the rank rows from its reply.
 */
using Module.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols.GameClient;
using UnityEngine;
using Vec3 = UnityEngine.Vector3;

//ClassName : ActivityWorldBossWnd
//Description : 世界BOSS資訊窗
public class ActivityWorldBossWnd : BaseWnd
{
    /// <summary>
    /// Set by Create; Open and Resume check it to decide whether to rebuild the window or only
    /// reactivate it.
    /// </summary>
    public static ActivityWorldBossWnd g_Instance;
    //地點名稱
    public UILabel m_StageNameLabel;
    //靜態Boss秀
    public MapShowObj m_BossObj;
    public GameObject m_BossSD;
    //規則說明
    public GameObject m_RuleBtn;
    //排行榜
    public GameObject m_LeaderBoardBtn;
    //開始戰鬥
    public GameObject m_StartBtn;
    //boss HP條
    public UISprite m_BossHPSprite;
    //boss HP數值
    public UILabel m_BossHPNum;
    //最高傷害
    public UILabel m_MaxHurtNum;

    public UIGrid m_AbilityGrid;

    public GameObject m_BossInfo;

    //申請參加戰鬥畫面
    public StageDetail m_StageDetail;

    public GameObject m_Rank;
    public UIScrollBar m_ScrollBar;
    public UIGrid m_RankGrid;

    HeroEquipAttach m_SD;

    //離開畫面的呼叫
    System.Action m_BackAction;

    _MAPDATA_ m_MapData;

    _MONSTERDATA_ m_BossData;
    long m_HerolUID = 0;

    /// <summary>
    /// The request is posted before the back action is stored. Pushing OnBackButtonClick onto
    /// m_BackEvent lets the main screen's back handling close this window.
    /// </summary>
    public static ActivityWorldBossWnd Create(System.Action backAction = null)
    {
        g_Instance = GData.dataLoadManager.LoadUI<ActivityWorldBossWnd>("THSGUIEx/MapWnd/ActivityWorldBossWnd", true);
        g_Instance.UpWorldBossData();
        g_Instance.m_BackAction = backAction;

        g_Instance.transform.parent = GData.m_MainPanel.transform;

        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackButtonClick);

        return g_Instance;
    }

    /// <summary>
    /// 再打開視窗視窗
    /// </summary>
    public override void Open()
    {
        // With no instance, Create(null) builds a new window with no back action; otherwise the
        // existing one is only reactivated. Either way the global lock is cleared.
        if (g_Instance == null)
        {
            Create(null);
        }
        else if (g_Instance != null)
        {
            if (!g_Instance.gameObject.activeInHierarchy)
                g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// 再打開視窗視窗
    /// </summary>
    public override void Resume()
    {
        // Same flow as Open.
        if (g_Instance == null)
        {
            Create(null);
        }
        else if (g_Instance != null)
        {
            if (!g_Instance.gameObject.activeInHierarchy)
                g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// Any failed lookup shows an alert whose callback closes the window, and it returns before any
    /// widget is touched. When the activity exists but is inactive, the alert is shown and the
    /// filling still continues.
    /// </summary>
    public void SetData(M2C_UpdateActivityWorldBoss recv)
    {
        DB_ACTIVITY_DATA db = GData.PlayerParams.m_Activities.Find(r => r.type == 26);
        if (db == null)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2010).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(2034).pString, UseForAlertWnd);
            return;
        }
        if (!db.IsActive(GData.ServerTime))
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2010).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(2034).pString, UseForAlertWnd);
        m_MapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(db.target);
        if (m_MapData == null)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2010).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(2034).pString, UseForAlertWnd);
            return;
        }
        m_BossData = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(m_MapData.uBoss);
        if (m_BossData == null)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2010).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(2034).pString, UseForAlertWnd);
            return;
        }
        m_StageNameLabel.text = m_MapData.pName;
        m_BossObj.SetMapShowObj(null, m_BossData, null, null);
        SetBossSD();
        m_MaxHurtNum.text = recv.WorldBoss.Score.ToString();
        // m_ServerVariableHP is subtracted from the boss's max HP, so the bar shows what remains.
        // With iHP[0]=1000 and m_ServerVariableHP=250, fillAmount is 0.75 and the label reads "750
        // / 1000".
        var hpPct = (m_BossData.iHP[0] - (float)recv.m_ServerVariableHP) / m_BossData.iHP[0];
        m_BossHPSprite.fillAmount = hpPct;
        m_BossHPNum.text = ((float)m_BossData.iHP[0] - (float)recv.m_ServerVariableHP).ToString()
                                + " / "
                                + m_BossData.iHP[0].ToString();
        // Buttons are bound only here, so they stay inert until SetData gets past all lookups.
        UIEventListener.Get(m_StartBtn).onClick = ClickStartBtn;
        UIEventListener.Get(m_LeaderBoardBtn).onClick = GetWorldBossRank;
    }

    /// <summary>
    /// 用SD做替身
    /// </summary>
    void SetBossSD()
    {
        if (m_SD != null)
        {
            GameObject.Destroy(m_SD.gameObject);
        }

        // The SD is built from the boss's pSprite, converted to a uint, and kept in its idle pose.
        m_SD = HeroEquipAttach.CreateSD();

        m_SD.AddOnlySDObj(Convert.ToUInt32(m_BossData.pSprite));
        m_SD.SetStay();

        NGUITools.SetLayer(m_SD.gameObject, LayerMask.NameToLayer("Main"));

        // Attaches the SD under m_BossSD at zero offset, then doubles the anchor's x and y scale.
        GameMainObject.InitTransform(m_BossSD.transform, m_SD.gameObject.transform, Vec3.zero);

        m_SD.gameObject.SetActive(true);

        m_BossSD.transform.localScale = new Vec3(2, 2, 1);
    }

    /// <summary>
    /// Swaps the boss info panel for StageDetail. Hero selection comes back through
    /// StageDetailApBtnDelegate.
    /// </summary>
    void ClickStartBtn(GameObject obj)
    {
        m_BossInfo.SetActive(false);
        m_StageDetail.gameObject.SetActive(true);
        m_StageDetail.SetStageDetailByDBMapData(GetDBMap(), false, StageDetail.ActionMode.Main, null, new StageDetail.StageDetailAPBtnByDBMapDataDelegate(StageDetailApBtnDelegate));
    }

    /// <summary>
    /// Unlike SetData, the lookup also requires IsActive. With no active activity a default
    /// DB_MAP_DATA is returned. Otherwise the record carries the activity's target map at
    /// difficulty 0 and is marked bFakeData.
    /// </summary>
    DB_MAP_DATA GetDBMap()
    {
        //找出Boss關卡
        DB_ACTIVITY_DATA data = GData.PlayerParams.m_Activities.Find(r => r.IsActive(GData.ServerTime) && r.type == 26);
        if (data == null)
        {
            return new DB_MAP_DATA();
        }
        else
        {
            DB_MAP_DATA bossStageMapDate = new DB_MAP_DATA();
            bossStageMapDate.uMapXID = data.target;
            bossStageMapDate.cMapDifficulty = 0;
            bossStageMapDate.bFakeData = true;
            return bossStageMapDate;
        }
    }

    /// <summary>
    /// 開啟世界Boss 傷害排行榜畫面
    /// </summary>
    void GetWorldBossRank(GameObject obj)
    {
        // The reply is handled by M2C_GetActivityWorldBossRank.
        C2M_GetActivityWorldBossRank data = new C2M_GetActivityWorldBossRank();
        MainScreenControll.g_Instance.PostPacket(data);
    }

    public void M2C_GetActivityWorldBossRank(M2C_GetActivityWorldBossRank data)
    {
        // An empty reply returns before the panel opens, and the rows already in the grid stay.
        if (data.WorldBosses.Length == 0)
        {
            //真的沒排行
            return;
        }
        m_Rank.SetActive(true);
        // Old rows are destroyed before the rebuild so entries never duplicate.
        foreach (WorldBossRank rank in m_dbWorldBossList)
        {
            Destroy(rank.gameObject);
        }
        m_dbWorldBossList.Clear();
        int index = 1;
        var rankRes = Resources.Load("THSGUIEx/MapWnd/WorldBossRank");
        // Rows are sorted by Score, highest first, and numbered from 1. Names are zero-padded, as
        // in "001Name", so their alphabetical order matches rank order.
        foreach (DB_WORLDBOSS_DATA dbWB in data.WorldBosses.OrderByDescending(r => r.Score))
        {

            WorldBossRank wbRank;

            wbRank = (Instantiate(rankRes) as GameObject).GetComponent<WorldBossRank>();

            wbRank.name = index.ToString("000") + dbWB.Name;
            wbRank.transform.parent = m_RankGrid.transform;

            Vec3 pos = wbRank.transform.localPosition;

            // Keeps the prefab's x and y but sets z to -10.
            wbRank.transform.localPosition = new Vec3(pos.x, pos.y, -10);

            wbRank.SetData(dbWB, index);

            m_dbWorldBossList.Add(wbRank);

            index += 1;
        }

        // Resets the scroll bar to 0 and asks the grid to lay out the new rows.
        m_ScrollBar.value = 0;
        m_RankGrid.repositionNow = true;
    }
    List<WorldBossRank> m_dbWorldBossList = new List<WorldBossRank>();
    /// <summary>
    /// 打開時更新世界Boss信息
    /// </summary>
    public void UpWorldBossData()
    {
        C2M_UpdateActivityWorldBoss reqData = new C2M_UpdateActivityWorldBoss();
        MainScreenControll.g_Instance.PostPacket(reqData);
    }

    #region 出戰 stageApBtn 的委派
    /// <summary>
    /// apBtn
    /// </summary>
    public void StageDetailApBtnDelegate(DB_MAP_DATA dbMapData, List<long> heroUIDs, int iParty)
    {
        // An unknown map id returns silently. The battle packet is posted only when the pre-battle
        // dialog completes, with battle type 7 and the party and heroes chosen in StageDetail.
        _MAPDATA_ mapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(dbMapData.uMapXID);
        if (mapData == null)
            return;
        DialogWnd.Create(mapData.uPreBattleTalk, () =>
        {
            C2M_CreateBattle cb = new C2M_CreateBattle();
            cb.cBattleType = 7;
            cb.lMapUID = dbMapData.lUID;
            cb.uMapID = dbMapData.uMapXID;
            cb.cMapDifficulty = dbMapData.cMapDifficulty;
            cb.cParty = iParty;
            cb.aHeroUIDs = heroUIDs.ToArray();
            cb.bIsPrivate = false;
            MainScreenControll.g_Instance.PostPacket(cb);
        });

    }
    #endregion

    /// <summary>
    /// Only hides the panel; rows persist until the next rank reply replaces them.
    /// </summary>
    public void CloseRankGameObj(GameObject obj)
    {
        m_Rank.SetActive(false);
    }

    /// <summary>
    /// Alert callback: closes the whole window, then returns true.
    /// </summary>
    bool UseForAlertWnd()
    {
        OnBackButtonClick(null);
        return true;
    }

    //離開畫面的呼叫
    public void OnBackButtonClick(GameObject button)
    {
        // Runs the caller's back action first, then Back(), then destroys this window.
        if (m_BackAction != null)
        {
            m_BackAction();
        }
        Back();
        Destroy(gameObject);
    }
}
