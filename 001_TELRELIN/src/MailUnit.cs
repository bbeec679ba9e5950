/*
 * Fills one row of the mail list from a server mail record and passes taps on its button to a
 * callback. MailWnd creates each row, calls SetData with the mail and the current tab, and then
 * sets m_ClickFunc. Start binds the button to ReadMail, which hands the stored mail and this row
 * back to that callback. For plain mail SetData shows the hero area; for award mail it shows the
 * item area, with an icon picked from the first attachment slot.
 */
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using System;
using TELRELIN.GameData;


public class MailUnit : MonoBehaviour {
    public UILabel m_MailTitle;      //邮件标题
    public UILabel m_SenderName;     //邮件发件人名字
    public UILabel m_Context;        //邮件内容
    public UILabel m_SendTime_Year;  //发件时间年
    public UILabel m_SendTime_Month; //发件时间月
    public UILabel m_SendTime_Day; //发件时间日

    public UISprite m_New;           //邮件状态新邮件

    public GameObject m_ReadBtn;     //领取附件按钮
    public GameObject m_HeroZone;    //人物图标区域
    public GameObject m_ItemZone;    //物品图标区域

    public UILabel m_ReadBtnLabel;  //领取文字按钮
    public UISprite m_ItemPic;      //物品图片
    public UISprite m_ItemFrame;    //物品框

    /// <summary>
    /// Callback signature: it receives the row's mail record and the row itself, so the window can
    /// remember which row was opened.
    /// </summary>
    public delegate void Click(M2C_DB_MAIL_DATA Mail,MailUnit NowMail);
    /// <summary>
    /// MailWnd assigns this after calling SetData; ReadMail does nothing while it is null.
    /// </summary>
    public Click m_ClickFunc;//读取邮件

    /// <summary>
    /// SetData stores the record here so that ReadMail and the window can read it back; it stays
    /// null if SetData was given null.
    /// </summary>
    public M2C_DB_MAIL_DATA m_Mail;//该邮件

    void Start(){
        UIEventListener.Get(m_ReadBtn).onClick = ReadMail; // 绑上点击事件
    }
    /// <summary>
    /// Does nothing for a null mail. The type argument picks between the plain-mail layout and the
    /// award layout.
    /// </summary>
    public void SetData(M2C_DB_MAIL_DATA Mail,MailWnd.MessageType m_MessageType) {
        if(Mail != null){
            m_Mail = Mail;
            m_Context.text = Mail.Content;
            // A tick count of zero is treated as no send time, and the labels show zeros instead.
            if (Mail.SendTime.Ticks != 0)
            {
                // The date shown is 30 days after the send time, not the send time itself, so a
                // mail sent on day 5 of a 31-day month shows day 4 of the next month.
                DateTime time = Mail.SendTime.AddDays(30);
                m_SendTime_Year.text = time.ToString("yyyy");
                m_SendTime_Month.text = time.ToString("MM");
                m_SendTime_Day.text = time.ToString("dd");
            }
            else
            {
                m_SendTime_Year.text = "0000";
                m_SendTime_Month.text = "00";
                m_SendTime_Day.text = "00";
            }

            m_SenderName.text = Mail.Sender;
            if (m_MessageType == MailWnd.MessageType.MAIL)
            {
                m_HeroZone.SetActive(true);
                m_ItemZone.SetActive(false);
                m_ReadBtnLabel.text = _STRINGDATA_.GetString(1611);
                // The "new" mark is optional in the prefab, so it is null-checked; it stays
                // visible while the mail is unread.
                if(m_New != null)  m_New.gameObject.SetActive(!Mail.IsRead());
            }
            else if (m_MessageType ==  MailWnd.MessageType.AWARD)
            {
                m_HeroZone.SetActive(false);
                m_ItemZone.SetActive(true);
                m_ReadBtnLabel.text = _STRINGDATA_.GetString(1301);
                if (m_New != null) m_New.gameObject.SetActive(!Mail.IsRead());
                // Copies the first three entries of get1 and get2 into two rows, but only row 0
                // (from get1) chooses the icon below. Column 0 is the award kind, column 1 is the
                // id or amount, and column 2 is a second value (the rank for heroes).
                int[,] awards = new int[2, 3] { { Mail.get1[0], Mail.get1[1], Mail.get1[2] }, { Mail.get2[0], Mail.get2[1], Mail.get2[2] } };
                // A kind outside 1 to 7 returns early, like every other check below, and leaves
                // the icon sprites as they were.
                if(awards[0,0] > 7 || awards[0,0] < 1){ return;}
                if (awards[0, 0] == (Byte)Award.HERO)
                {
                    // The id is looked up in the hero table, and an unknown id returns without
                    // setting an icon.
                    var pData = _GAMEDATA_<uint, _HERODATA_>.GetData((uint)awards[0, 1]);
                    if (pData == null) return;
                    // The rank must be from 1 up to the hero's cMaxRank; the same rank then picks
                    // the frame sprite.
                    if((Byte)awards[0,2] > pData.cMaxRank || awards[0,2] <= 0){return;}
                    m_ItemPic.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
                    m_ItemPic.spriteName = pData.pSprite;

                    m_ItemFrame.atlas = GData.dataLoadManager.LoadAtlas("Atlas/CommonUI/CommonUI", false);
                    m_ItemFrame.spriteName = GData.PlayerParams.GetHeroRankSprite((Byte)awards[0, 2]);
                }
                else if (awards[0, 0] == (Byte)Award.ITEM)
                {
                    var pData = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)awards[0, 1]);
                    if (pData == null) return;
                    // An item needs a known id and a positive value in column 2; its atlas comes
                    // from the item entry itself.
                    if (awards[0, 2] <= 0) { return; }
                    m_ItemPic.atlas = GData.dataLoadManager.LoadAtlas(pData.pAtlas, false);
                    m_ItemPic.spriteName = pData.pSprite;
                }
                else if (awards[0, 0] == (Byte)Award.REPUTATION)
                {
                    // For this and the next three kinds only column 1 is checked, and it must be
                    // positive; each uses a fixed sprite from the same shared atlas.
                    if (awards[0, 1] <= 0) { return; }
                    m_ItemPic.atlas = GData.dataLoadManager.LoadAtlas("Data/icon3/icon3", false);
                    m_ItemPic.spriteName = "reputation";
                }
                else if (awards[0, 0] == (Byte)Award.MONEY)
                {
                    if (awards[0, 1] <= 0) { return; }
                    m_ItemPic.atlas = GData.dataLoadManager.LoadAtlas("Data/icon3/icon3", false);
                    m_ItemPic.spriteName = "money";
                }
                else if (awards[0, 0] == (Byte)Award.DIAMOND)
                {
                    if (awards[0, 1] <= 0) { return; }
                    m_ItemPic.atlas = GData.dataLoadManager.LoadAtlas("Data/icon3/icon3", false);
                    m_ItemPic.spriteName = "point";
                }
                else if (awards[0, 0] == (Byte)Award.AP)
                {
                    if (awards[0, 1] <= 0) { return; }
                    m_ItemPic.atlas = GData.dataLoadManager.LoadAtlas("Data/icon3/icon3", false);
                    m_ItemPic.spriteName = "ap";
                }
                else if (awards[0, 0] == (Byte)Award.EQUIP)
                {
                    // Equipment uses a fixed equipment atlas, unlike items, which take their atlas
                    // from their table entry.
                    var pData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData((uint)awards[0, 1]);
                    if (pData == null) return;
                    if (awards[0, 2] <= 0) { return; }
                    m_ItemPic.atlas = GData.dataLoadManager.LoadAtlas("Data/ICON/Equip1/Equip1", false);
                    m_ItemPic.spriteName = pData.pSprite;
                }
            }
        }
    }

    string TimeCal(double time)
    {
        if(time>86400d)
            return string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(5).pString, ((int)(time / 86400d)).ToString());
        if(time>3600d)
            return string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(4).pString, ((int)(time / 3600d)).ToString());
        if(time>60d)
            return string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3).pString, ((int)(time / 60d)).ToString());
        return string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2).pString, ((int)time).ToString());
    }

    /// <summary>
    /// Start binds this as the button handler; the GameObject argument is not used.
    /// </summary>
    void ReadMail(GameObject go) {
        if (m_ClickFunc != null && m_Mail != null)
        {
            m_ClickFunc(m_Mail,this);
        }
    }
}
