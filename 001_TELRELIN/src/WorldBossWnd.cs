/*
 * World boss lobby, kept as one instance in g_Instance. Create loads it and sends
 * C2M_UpdateWorldBoss. The reply arrives in SetData, which looks up the stage and the boss, draws
 * the boss model and HP bar, and only then attaches the start and leaderboard buttons. Start opens
 * StageDetail with a placeholder map whose confirm calls StageDetailApBtnDelegate, which remembers
 * the first hero and sends C2M_CreateBattle after the pre-battle dialog. The leaderboard request
 * is answered in M2C_GetWorldBossRank, which rebuilds the rank rows.
 */
using UnityEngine;
using TELRELIN.GameData;
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;

public class WorldBossWnd : BaseWnd
{
    public static WorldBossWnd g_Instance = null;

    public UILabel m_StageNameLabel;
    public MapShowObj m_BossObj;
    public GameObject m_BossSD;
    public GameObject m_RuleBtn;
    public GameObject m_LeaderBoardBtn;
    public GameObject m_StartBtn;
    public UISprite m_BossHPSprite;
    public UILabel m_BossHPNum;
    public UILabel m_MaxHurtNum;
    public UIGrid m_AbilityGrid;
    public GameObject m_BossInfo;
    public StageDetail m_StageDetail;
    public GameObject m_Rank;
    public UIScrollBar m_ScrollBar;
    public UIGrid m_RankGrid;

    /// <summary>
    /// The current boss model; SetBossSD destroys it before making a new one.
    /// </summary>
    private HeroEquipAttach m_SD;
    private System.Action m_BackAction;
    public bool m_IsLast = false;
    private _MAPDATA_ m_MapData = null;
    private _MONSTERDATA_ m_BossData = null;
    /// <summary>
    /// First hero of the last party sent into battle. It is 0 until StageDetailApBtnDelegate runs
    /// and is sent with each boss update.
    /// </summary>
    private long m_HerolUID = 0;
    private List<WorldBossRank> m_dbWorldBossList = new List<WorldBossRank>();

    public static WorldBossWnd Create(System.Action backAction = null)
    {
        g_Instance = GData.dataLoadManager.LoadUI<WorldBossWnd>("THSGUIEx/MapWnd/WorldBossWnd");
        // Runs before m_BackAction and the parent are set. It only posts a request with hurt 0,
        // the current m_IsLast and hero 0.
        g_Instance.UpWorldBossData(0);
        g_Instance.m_BackAction = backAction;
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        // Pushing the handler lets the main screen's back event reach this window, and
        // OnBackButtonClick then destroys it.
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackButtonClick);

        return g_Instance;
    }
    /// <summary>
    /// Reuses the live instance, reactivating it if hidden, and creates one only when none exists.
    /// Either way, the main screen lock is released.
    /// </summary>
    public override void Open()
    {
        if (g_Instance == null)
        {
            Create(null);
        }
        else if (g_Instance != null && g_Instance.gameObject.activeInHierarchy == false)
        {
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// Behaves the same as Open.
    /// </summary>
    public override void Resume()
    {
        if (g_Instance == null)
        {
            Create(null);
        }
        else if (g_Instance != null && g_Instance.gameObject.activeInHierarchy == false)
        {
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
    }
    public void SetData(M2C_UpdateWorldBoss recv)
    {
        // Returns without changes if the player's boss record, its stage map or the map's boss
        // monster is missing.
        DB_WORLDBOSS_DATA worldBossData = GData.PlayerParams.m_WorldBoss;
        if (worldBossData == null)
            return;

        m_MapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(worldBossData.LastStage);
        if (m_MapData == null)
            return;
        m_BossData = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(m_MapData.uBoss);
        if (m_BossData == null)
            return;
        m_IsLast = false;
        m_StageNameLabel.text = m_MapData.pName;
        m_BossObj.SetMapShowObj(null, m_BossData, null);
        SetBossSD();
        m_MaxHurtNum.text = recv.MaxAtkNum.ToString();
        // The last entry of iHP is treated as full HP. With iBossHP 2500 and a last iHP of 10000,
        // the fill is 0.25 and the label reads "2500 / 10000".
        float height = (float)recv.MonsterBoss.iBossHP / (float)m_BossData.iHP.ElementAtOrDefault(m_BossData.iHP.Length - 1);
        m_BossHPSprite.fillAmount = height;
        m_BossHPNum.text = recv.MonsterBoss.iBossHP.ToString() + " / " + m_BossData.iHP.ElementAtOrDefault(m_BossData.iHP.Length - 1).ToString();

        UIEventListener.Get(m_StartBtn).onClick = ClickStartBtn;
        UIEventListener.Get(m_LeaderBoardBtn).onClick = GetWorldBossRank;
    }

    private void SetBossSD()
    {
        if (m_SD != null)
        {
            Destroy(m_SD.gameObject);
        }
        m_SD = HeroEquipAttach.CreateSD();
        // pSprite must hold a numeric id, because Convert.ToUInt32 throws if it is not a number.
        m_SD.AddOnlySDObj(System.Convert.ToUInt32(m_BossData.pSprite));
        m_SD.SetStay();
        NGUITools.SetLayer(m_SD.gameObject, LayerMask.NameToLayer("Main"));
        GameMainObject.InitTransform(m_BossSD.transform, m_SD.gameObject.transform, Vector3.zero);
        m_SD.gameObject.SetActive(true);

        // The holder is scaled by 2, so the model shows at double size.
        m_BossSD.transform.localScale = new Vector3(2, 2, 1);
    }

    private void ClickStartBtn(GameObject obj)
    {
        m_BossInfo.SetActive(false);
        m_StageDetail.gameObject.SetActive(true);
        // The stage details use the placeholder map from GetDBMap and report the confirmed party
        // to StageDetailApBtnDelegate.
        m_StageDetail.SetStageDetailByDBMapData(GetDBMap(), false, StageDetail.ActionMode.WorldBoss, null, StageDetailApBtnDelegate);
    }

    private DB_MAP_DATA GetDBMap()
    {
        // Builds a placeholder map for the current boss stage at difficulty 0, flagged with
        // bFakeData.
        DB_MAP_DATA map = new DB_MAP_DATA();
        map.uMapXID = GData.PlayerParams.m_WorldBoss.LastStage;
        map.cMapDifficulty = 0;
        map.bFakeData = true;

        return map;
    }

    private void GetWorldBossRank(GameObject obj)
    {
        C2M_GetWorldBossRank getRank = new C2M_GetWorldBossRank();
        MainScreenControll.g_Instance.PostPacket(getRank);
    }

    public void M2C_GetWorldBossRank(M2C_GetWorldBossRank data)
    {
        // An empty list leaves the panel closed and keeps any old rows.
        if (data.WorldBosses.Length == 0)
            return;
        m_Rank.SetActive(true);
        foreach (WorldBossRank rank in m_dbWorldBossList)
        {
            Destroy(rank.gameObject);
        }
        m_dbWorldBossList.Clear();
        int count = 1;
        Object dbMall = Resources.Load("THSGUIEx/MapWnd/WorldBossRank");
        foreach (DB_WORLDBOSS_DATA worldBossData in data.WorldBosses)
        {
            WorldBossRank rank = (Instantiate(dbMall) as GameObject).GetComponent<WorldBossRank>();
            // Row names start with the zero-padded rank (rank 7 becomes "007"), so name order
            // matches rank order.
            rank.name = count.ToString("000") + worldBossData.Name;
            rank.transform.parent = m_RankGrid.transform;
            Vector3 v = rank.transform.localPosition;
            rank.transform.localPosition = new Vector3(v.x, v.y, -10);
            rank.SetData(worldBossData, count);
            m_dbWorldBossList.Add(rank);
            count++;
        }
        // Scrolls the list back to its start and asks the grid to lay out the new rows.
        m_ScrollBar.value = 0;
        m_RankGrid.repositionNow = true;
    }

    /// <summary>
    /// Reports damage to the server along with the remembered hero and m_IsLast.
    /// </summary>
    public void UpWorldBossData(int hurt)
    {
        C2M_UpdateWorldBoss update = new C2M_UpdateWorldBoss();
        update.HerolUID = m_HerolUID;
        update.m_IsLast = m_IsLast;
        update.m_Hurt = hurt;
        MainScreenControll.g_Instance.PostPacket(update);
    }

    public void StageDetailApBtnDelegate(DB_MAP_DATA dbMapData, List<long> heroUIDs, int iParty)
    {
        _MAPDATA_ Map = _GAMEDATA_<uint, _MAPDATA_>.GetData(dbMapData.uMapXID);
        if (Map == null)
        {
            return;
        }
        // ElementAtOrDefault gives 0 when the hero list is empty.
        m_HerolUID = heroUIDs.ElementAtOrDefault(0);
        DialogWnd.Create(Map.uPreBattleTalk,
            () =>
            {
                // Posted from the dialog's callback, so the battle request follows the pre-battle
                // talk.
                C2M_CreateBattle send = new C2M_CreateBattle();
                send.cBattleType = 5;
                send.lMapUID = dbMapData.lUID;
                send.uMapID = dbMapData.uMapXID;
                send.cMapDifficulty = dbMapData.cMapDifficulty;
                send.cParty = iParty;
                send.aHeroUIDs = heroUIDs.ToArray();
                send.bIsPrivate = false;
                MainScreenControll.g_Instance.PostPacket(send);
            });
    }

    public void CloseRankGameObj(GameObject obj)
    {
        m_Rank.SetActive(false);
    }

    /// <summary>
    /// Runs the caller's back action, then the base Back, then destroys the window.
    /// </summary>
    public void OnBackButtonClick(GameObject button)
    {
        if (m_BackAction != null)
        {
            m_BackAction();
        }
        this.Back();
        Destroy(this.gameObject);
    }
}
