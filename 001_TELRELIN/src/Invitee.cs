/*
 * Shows one pending guild invitation row. SetData stores the invite record, fills the level and
 * name labels, wires the cancel button and shows the row. Clicking cancel posts a
 * C2M_CancelGuildInvite with the stored invitee account ID through MainScreenControll.g_Instance.
 */
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class Invitee : UnityEngine.MonoBehaviour {
    public DB_GUILD_INVITE_DATA dbGuildInviteData;
    //邀請列表
    public UnityEngine.GameObject CancelInviteButton;
    public UILabel m_InviteeLevel;
    public UILabel m_InviteeName;

    public void SetData(DB_GUILD_INVITE_DATA data)
    {
        dbGuildInviteData = data;
        m_InviteeLevel.text = "等級：" + data.nLevel;
        m_InviteeName.text  = data.stName;
        
        // Assigning onClick replaces any earlier handler, so a reused row keeps one handler. CI
        // reads the field at click time, so it cancels the invite from the latest SetData call.
        UIEventListener.Get(CancelInviteButton).onClick = (x) =>
        {
            CI();
        };
        gameObject.SetActive(true);
    }
    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {

    }
    void CI()
    {
        C2M_CancelGuildInvite a = new C2M_CancelGuildInvite();
        a.lInviteeAccountID = dbGuildInviteData.lAccountID;
        MainScreenControll.g_Instance.PostPacket(a);
    }
}
