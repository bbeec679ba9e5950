using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 公會: the guild part of the main screen (MainScreenControll.gw, shown when GData.IsGuild). The
/// server's guild data and guild search results are kept and their panels shown; a tap on a
/// Member row opens that member's panel (OpenAMW).
/// </summary>
public class GuildWindow : MonoBehaviour
{
    public GameObject m_GuildPanel;
    public GameObject m_SearchPanel;
    public GameObject m_MemberPanel;
    public UILabel m_MemberName;
    public UILabel m_MemberInfo;
    public GameObject m_MemberCloseBtn;

    [HideInInspector]
    public M2C_GetGuildData m_GuildData;
    [HideInInspector]
    public M2C_SearchGuilds m_SearchGuilds;

    void Start()
    {
        UIEventListener.Get(m_MemberCloseBtn).onClick = x => m_MemberPanel.SetActive(false);
    }

    public void SetGData(M2C_GetGuildData data)
    {
        m_GuildData = data;
        m_GuildPanel.SetActive(true);
    }

    public void GetSGData(M2C_SearchGuilds data)
    {
        m_SearchGuilds = data;
        m_SearchPanel.SetActive(true);
    }

    /// <summary>
    /// Open A Member Window: shows one guild member's details.
    /// </summary>
    public void OpenAMW(DB_GUILD_MEMBER_DATA member)
    {
        m_MemberName.text = member.stName;
        m_MemberInfo.text = "等級：" + member.nLevel + "\n捐獻：" + member.nDonation + "\n貢獻：" + member.nContribution + "\n登入日期：" + member.dtLogin;
        m_MemberPanel.SetActive(true);
    }
}
