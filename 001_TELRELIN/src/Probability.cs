using System.Linq;
using System.Text;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 抽獎機率: opened by ShopWnd right after it asks for the odds of the current draw; the answer
/// (M2C_GetDrawInfo / M2C_GetDrawEquipInfo) fills the list. Closing it moves the shop, which
/// ShopWnd pushed back 1100 on z, to the front again.
/// </summary>
public class Probability : MonoBehaviour
{
    public static Probability g_Instance = null;

    public UILabel m_TitleLabel;
    public UILabel m_ContentLabel;
    public GameObject m_CloseBtn;

    public static Probability ProbabilityCreate()
    {
        if (g_Instance != null)
        {
            Destroy(g_Instance.gameObject);
        }
        g_Instance = GData.dataLoadManager.LoadUI<Probability>("THSGUIEx/ShopWnd/Probability", true);
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.transform.localPosition = new Vector3(0f, 0f, -500f);
        g_Instance.m_TitleLabel.text = string.Empty;
        g_Instance.m_ContentLabel.text = string.Empty;
        UIEventListener.Get(g_Instance.m_CloseBtn).onClick = x => MainScreenControll.g_Instance.OnBackEvent(null);
        MainScreenControll.g_Instance.m_BackEvent.Push(g_Instance.Close);
        return g_Instance;
    }

    public void M2C_GetDrawInfo(M2C_GetDrawInfo recvparam)
    {
        SetData(recvparam.DrawHeroId, recvparam.DrawHeroRank, recvparam.DrawRankProb, id =>
        {
            _HERODATA_ hero = _GAMEDATA_<uint, _HERODATA_>.GetData((uint)id);
            return hero != null ? hero.pName : id.ToString();
        });
    }

    public void M2C_GetDrawEquipInfo(M2C_GetDrawEquipInfo recvparam)
    {
        SetData(recvparam.DrawEquipId, recvparam.DrawEquipRank, recvparam.DrawRankProb, id =>
        {
            _EQUIPDATA_ equip = _GAMEDATA_<uint, _EQUIPDATA_>.GetData((uint)id);
            return equip != null ? equip.pName : id.ToString();
        });
    }

    /// <summary>
    /// DrawRankProb holds one chance a rank, from the lowest rank that appears up; the names of
    /// each rank follow its chance.
    /// </summary>
    private void SetData(int[] ids, int[] ranks, int[] probs, System.Func<int, string> name)
    {
        StringBuilder sb = new StringBuilder();
        int[] rankList = ranks.Distinct().OrderBy(r => r).ToArray();
        for (int i = 0; i < rankList.Length; i++)
        {
            int rank = rankList[i];
            sb.Append('★', rank).Append("  ").Append(probs.ElementAtOrDefault(i)).Append("%\n");
            for (int j = 0; j < ids.Length; j++)
            {
                if (ranks.ElementAtOrDefault(j) == rank)
                {
                    sb.Append("  ").Append(name(ids[j])).Append('\n');
                }
            }
        }
        m_TitleLabel.text = _STRINGDATA_.GetString(3006);
        m_ContentLabel.text = sb.ToString();
    }

    public void Close(GameObject obj)
    {
        if (ShopWnd.g_Instance != null)
        {
            ShopWnd.g_Instance.transform.localPosition -= new Vector3(0f, 0f, 1100f);
        }
        Destroy(gameObject);
    }
}
