/*
 * Renders one guild member row from a DB_GUILD_MEMBER_DATA record. SetData copies the record and
 * writes the name, level, donation, contribution and login date into the labels. It picks a rank
 * icon sprite from the member type and makes the whole row clickable. A click hands the stored
 * record to gw.OpenAMW on MainScreenControll.g_Instance.
 */
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;

public class Member : UnityEngine.MonoBehaviour {
    public UILabel m_MemberName;//工會成員姓名
    public UILabel m_Level;
    public UILabel m_Don;//捐獻
    public UILabel m_Con;//貢獻
    public UILabel m_LoginTime;//登入時間
    public UISprite m_mp;

    public DB_GUILD_MEMBER_DATA m_DBGuildMemberData = new DB_GUILD_MEMBER_DATA();

    public void SetData(DB_GUILD_MEMBER_DATA data)
    {
        m_DBGuildMemberData = data;
        m_MemberName.text = data.stName;
        m_Level.text = "等級：" + data.nLevel;
        m_Don.text = "捐獻：" + data.nDonation;
        m_Con.text = "貢獻：" + data.nContribution;
        m_LoginTime.text = "登入日期：" + data.dtLogin.ToString();
        // The raw bType byte is cast to the enum. A value that matches none of the four cases
        // leaves spriteName unchanged, so a reused row would keep the previous member's icon.
        switch ((DB_GUILD_MEMBER_DATA.Type)data.bType)
        {
            case DB_GUILD_MEMBER_DATA.Type.Leader:
                m_mp.spriteName = "leader";
                break;
            case DB_GUILD_MEMBER_DATA.Type.ViceLeader:
                m_mp.spriteName = "0039";
                break;
            case DB_GUILD_MEMBER_DATA.Type.Elite:
                m_mp.spriteName = "0403";
                break;
            case DB_GUILD_MEMBER_DATA.Type.Common:
                m_mp.spriteName = "0040";
                break;
        }
        // The handler reads m_DBGuildMemberData when clicked rather than capturing data. It
        // therefore opens whatever record the latest SetData call stored, and reassigning onClick
        // replaces the earlier handler.
        UIEventListener.Get(gameObject).onClick = (x) =>
            {
              MainScreenControll.g_Instance.gw.OpenAMW(m_DBGuildMemberData);
            };

        gameObject.SetActive(true);
    }
    void wx(UnityEngine.GameObject x)
    {
        MainScreenControll.g_Instance.gw.OpenAMW(m_DBGuildMemberData);
    }
}
