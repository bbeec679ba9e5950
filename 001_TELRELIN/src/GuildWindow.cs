using System.Linq;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 公會: the guild part of the main screen (MainScreenControll.gw, shown when GData.IsGuild). Its
/// button asks for the player's guild (C2M_GetGuildData); the server's guild data and guild search
/// results are kept and their panels shown; a player in no guild may search (C2M_SearchGuilds) or
/// found one (C2M_CreateGuild); a tap on a Member row opens that member's panel (OpenAMW).
/// </summary>
public class GuildWindow : MonoBehaviour
{
    public GameObject m_GuildButton;
    public GameObject m_GuildPanel;
    public UILabel m_GuildLabel;
    public Member[] m_Members = new Member[5];      //one row a member; extra rows are hidden
    public GameObject m_SearchBtn;
    public UIInput m_NameInput;
    public GameObject m_CreateBtn;
    public GameObject m_SearchPanel;
    public UILabel[] m_GuildLabels = new UILabel[5]; //one row a guild found; extra rows are hidden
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
        UIEventListener.Get(m_GuildButton).onClick = x => MainScreenControll.g_Instance.PostPacket(new C2M_GetGuildData());
        UIEventListener.Get(m_SearchBtn).onClick = x => MainScreenControll.g_Instance.PostPacket(new C2M_SearchGuilds());
        UIEventListener.Get(m_CreateBtn).onClick = x =>
        {
            C2M_CreateGuild send = new C2M_CreateGuild();
            send.stName = m_NameInput.value;
            MainScreenControll.g_Instance.PostPacket(send);
        };
        m_GuildPanel.SetActive(false);
        m_SearchPanel.SetActive(false);
        m_MemberPanel.SetActive(false);
    }

    public void SetGData(M2C_GetGuildData data)
    {
        m_GuildData = data;
        m_GuildLabel.text = data.bExist == 0 ? "未加入公會" : data.dbGuildData.stName + "  Lv." + data.dbGuildData.bLevel
            + "  成員：" + data.dbGuildMemberDatas.Length + "\n" + data.dbGuildData.stBulletin;
        for (int i = 0; i < m_Members.Length; i++)
        {
            DB_GUILD_MEMBER_DATA member = data.dbGuildMemberDatas.ElementAtOrDefault(i);
            if (member != null)
            {
                m_Members[i].SetData(member);
            }
            else
            {
                m_Members[i].gameObject.SetActive(false);
            }
        }
        m_GuildPanel.SetActive(true);
    }

    public void GetSGData(M2C_SearchGuilds data)
    {
        m_SearchGuilds = data;
        for (int i = 0; i < m_GuildLabels.Length; i++)
        {
            DB_GUILD_DATA guild = data.dbGuildDatas.ElementAtOrDefault(i);
            m_GuildLabels[i].gameObject.SetActive(guild != null);
            if (guild != null)
            {
                m_GuildLabels[i].text = guild.stName + "  Lv." + guild.bLevel;
            }
        }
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
