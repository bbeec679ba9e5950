/*
 * Builds the arena window from one rank reply. Init fills one label per ranked player, up to the
 * number of labels, plus the player's own rank, score, record and team. Tapping a row sends a look
 * request, and its reply arrives through ShowPVPTeamHero into the rival panel. The fight button
 * takes the heroes of the team list, creating that list first if needed, saves the team index
 * under HeroTeam and sends the heroes in a start request.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 競技場: the PVP ranking (M2C_GetPVPRank), the player's own record and team, and the fight
/// button (C2M_StartPVPFight with the heroes of the current team). Tapping a ranked player asks
/// for that player's team (C2M_LookPVPRankHero → ShowPVPTeamHero).
/// </summary>
public class PVPWnd : BaseWnd
{
    public static PVPWnd g_Instance = null;

    public UILabel[] m_RankLabels;      //one row a ranked player; extra rows are hidden
    public UILabel m_MyRankLabel;
    public UILabel m_MyScoreLabel;
    public UILabel m_MyRecordLabel;
    public UILabel m_MyTeamLabel;
    public GameObject m_TeamBtn;
    public GameObject m_FightBtn;
    public GameObject m_TeamPanel;
    public GameObject m_RivalPanel;
    public UILabel m_RivalTeamLabel;
    public GameObject m_RivalCloseBtn;

    [HideInInspector]
    public System.Action m_BackAction;

    private M2C_GetPVPRank m_RankData;

    public static PVPWnd Create(M2C_GetPVPRank data)
    {
        // A new rank reply always rebuilds the window: any open instance is destroyed and
        // g_Instance is overwritten.
        if (g_Instance != null)
        {
            Destroy(g_Instance.gameObject);
        }
        g_Instance = GData.dataLoadManager.LoadUI<PVPWnd>("THSGUIEx/PVPWnd/PVPWnd");
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackButtonClick);
        g_Instance.Init(data);
        return g_Instance;
    }

    private void Init(M2C_GetPVPRank data)
    {
        // A null reply is replaced by an empty one, so the code below always has an object to
        // read.
        m_RankData = data ?? new M2C_GetPVPRank();
        UIEventListener.Get(m_TeamBtn).onClick = OnClickTeam;
        UIEventListener.Get(m_FightBtn).onClick = OnClickFight;
        UIEventListener.Get(m_RivalCloseBtn).onClick = x => m_RivalPanel.SetActive(false);
        m_TeamPanel.SetActive(false);
        m_RivalPanel.SetActive(false);

        for (int i = 0; i < m_RankLabels.Length; i++)
        {
            // ElementAtOrDefault gives null past the end of the list. With 3 ranked players and 10
            // labels, labels 4 to 10 are hidden, and players beyond the label count are not shown.
            DB_PVP_DATA pvp = m_RankData.aDBPVPData.ElementAtOrDefault(i);
            m_RankLabels[i].gameObject.SetActive(pvp != null);
            if (pvp == null)
            {
                continue;
            }
            m_RankLabels[i].gameObject.name = "Rank_" + (i + 1);
            m_RankLabels[i].text = (i + 1) + ". " + pvp.Name + "  " + pvp.nScore;
            // pvp is declared inside the loop body, so each row's lambda keeps its own player.
            UIEventListener.Get(m_RankLabels[i].gameObject).onClick = x => LookRankHero(pvp);
        }
        // PlayerIndex is zero-based, so index 0 is shown as rank 1.
        m_MyRankLabel.text = "排名：" + (m_RankData.PlayerIndex + 1);
        SetPVPTeamHeroData(m_RankData.PlayerPVP);
    }

    /// <summary>
    /// Shows the player's own record and PVP team.
    /// </summary>
    public void SetPVPTeamHeroData(DB_PVP_DATA data)
    {
        if (data == null)
        {
            return;
        }
        // The stored PlayerPVP is replaced too, so the window's copy follows later updates.
        m_RankData.PlayerPVP = data;
        m_MyScoreLabel.text = "積分：" + data.nScore;
        m_MyRecordLabel.text = data.nWin + "勝 " + data.nLose + "敗  連勝：" + data.nContinuousWinNum;
        // Team UIDs not found among the player's heroes are dropped rather than shown blank.
        m_MyTeamLabel.text = HeroNames(data.lHeroUIDs.Select(uid =>
        {
            DB_HERO_DATA hero;
            return GData.PlayerParams.m_Heros.TryGetValue(uid, out hero) ? hero : null;
        }).Where(h => h != null));
    }

    private static string HeroNames(IEnumerable<DB_HERO_DATA> heros)
    {
        // A hero without HeroData shows its heroID instead, so an ID of 12 at level 40 reads "12
        // Lv.40".
        return string.Join(" / ", heros.Select(h => (h.HeroData != null ? h.HeroData.pName : h.heroID.ToString()) + " Lv." + h.level).ToArray());
    }

    private void LookRankHero(DB_PVP_DATA pvp)
    {
        C2M_LookPVPRankHero send = new C2M_LookPVPRankHero();
        send.PVPPlayerlAID = pvp.lAID;
        MainScreenControll.g_Instance.PostPacket(send);
    }

    /// <summary>
    /// Shows the team of the ranked player that was tapped.
    /// </summary>
    public void ShowPVPTeamHero(List<DB_HERO_DATA> heros, List<DB_EQUIP_DATA> equips)
    {
        m_RivalPanel.SetActive(true);
        // Heroes go on the first line and equipment on the second, each joined with slashes.
        // Equipment without EquipData shows its uEquipID.
        m_RivalTeamLabel.text = HeroNames(heros) + "\n" + string.Join(" / ", equips
            .Select(e => e.EquipData != null ? e.EquipData.pName + " Lv." + e.cLevel : e.uEquipID.ToString()).ToArray());
    }

    /// <summary>
    /// Shows the team list, where the team to fight with is picked (TeamHero ignores slot taps
    /// while this window exists).
    /// </summary>
    public void OnClickTeam(GameObject obj)
    {
        m_TeamPanel.SetActive(true);
        TeamList.Create(m_TeamPanel.transform);
    }

    private void OnClickFight(GameObject obj)
    {
        if (TeamList.g_Instance == null)
        {
            OnClickTeam(null);
        }
        List<DB_HERO_DATA> team = TeamList.g_Instance.m_TeamHeroData;
        // An empty team sends nothing.
        if (team.Count == 0)
        {
            return;
        }
        PlayerPrefs.SetInt("HeroTeam", TeamList.g_Instance.m_TeamIndex);
        C2M_StartPVPFight send = new C2M_StartPVPFight();
        send.lHeroUIDs = team.Select(h => h.lUniqueID).ToArray();
        MainScreenControll.g_Instance.PostPacket(send);
    }

    public void OnBackButtonClick(GameObject button)
    {
        // m_BackAction is set from outside this class and runs before the window is destroyed.
        if (m_BackAction != null)
        {
            m_BackAction();
        }
        Destroy(gameObject);
    }
}
