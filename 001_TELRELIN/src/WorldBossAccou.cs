/*
 * Result window shown after a world boss fight, kept as a single instance in g_Instance. Create
 * replaces any earlier instance and shows the team and personal numbers; for a final attack it
 * also shows the reward item from world boss record 22. Pressing OK rebuilds WorldBossWnd as the
 * main screen's next window and then removes the battle windows and this window.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN;

public class WorldBossAccou : BaseWnd
{
    public static WorldBossAccou g_Instance = null;

    public UILabel m_TeamAccouNum;
    public UILabel m_PresonalAccouNum;
    public MapShowObj m_AwardItem;
    public GameObject m_OKBtn;

    private int m_HeroHurt;

    public static WorldBossAccou Create(int teamNum, int presNum, bool finalATK = false)
    {
        if (g_Instance != null)
            Destroy(g_Instance.gameObject);
        g_Instance = GData.dataLoadManager.LoadUI<WorldBossAccou>("THSGUIEx/MapWnd/WorldBossAccou");
        // Both numbers are shown negated: passing -1500 displays 1500.
        g_Instance.SetData(-teamNum, -presNum, finalATK);
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.transform.localPosition = new Vector3(0, 0, -1100);
        return g_Instance;
    }

    private void SetData(int teamNum, int presNum, bool finalATK = false)
    {
        m_TeamAccouNum.text = teamNum.ToString();
        m_PresonalAccouNum.text = presNum.ToString();
        m_AwardItem.gameObject.SetActive(false);
        m_HeroHurt = presNum;
        UIEventListener.Get(m_OKBtn).onClick = CloseWnd;
        if (finalATK)
        {
            // Only the record's first Item is shown. If the record or the item is missing, the
            // award stays hidden.
            _WORLDBOSSDATA_ world = _GAMEDATA_<uint, _WORLDBOSSDATA_>.GetData(22);
            if (world == null)
                return;
            _ITEMDATA_ item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(world.Item[0]);
            if (item == null)
                return;
            m_AwardItem.gameObject.SetActive(true);
            m_AwardItem.SetMapShowObj(null, null, item);
        }
    }

    private void CloseWnd(GameObject obj)
    {
        // WorldBossWnd.Create also sends a fresh boss update request and pushes its back handler.
        WorldBossWnd world = WorldBossWnd.Create(null);
        m_MainScreenControll.m_NextWnd = world;
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        // The new window starts hidden and is handed over through m_NextWnd with LOAD_NEXT_WND
        // before NextStep is called.
        WorldBossWnd.g_Instance.gameObject.SetActive(false);
        m_MainScreenControll.NextStep();

        if (BattleWnd.g_Instance != null)
            Destroy(BattleWnd.g_Instance.gameObject);
        if (BattleReportWin.g_Instance != null)
            Destroy(BattleReportWin.g_Instance.gameObject);

        Destroy(this.gameObject);
    }
}
