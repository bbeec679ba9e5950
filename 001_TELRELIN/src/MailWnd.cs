/*
 * Shows the player's mail in a window with two tabs, one for plain mail and one for mail with
 * attachments, five rows to a page. Create makes the single instance, and Start binds the buttons,
 * opens the tab held in m_MessageType and plays the opening animation. Each tab or page change
 * calls SetData, which rebuilds the MailUnit rows from the player's mail lists and tells the
 * server which of the shown mails are now read. Tapping a row reaches MailClick, which either
 * requests the attachments or opens the reading panel, and stores the row in m_NowMail for
 * MailDel.
 */
using UnityEngine;
using System;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;

public class MailWnd : BaseWnd{
    public const Int32 ShowMailPerPage = 5; //每页显示邮件数

    //邮件类型
    public enum MessageType : byte
    {
        /// <summary>
        /// This is the zero value, so it is what new MessageType() yields.
        /// </summary>
        AWARD,//附件
        MAIL//邮件
    }

    /// <summary>
    /// Create sets this and uses it as a guard, so a second call while it is non-null does nothing.
    /// </summary>
    public static MailWnd g_Instance = null;

    public static void Create()
    {
        if (g_Instance != null){ return; }
        // The mail tutorial runs with the result of the flag check before the window loads.
        TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TUTOR_FLAG_MAIL));
        g_Instance = GData.dataLoadManager.LoadUI<MailWnd>("THSGUIEx/MailWnd/MailWnd", true);
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        // After parenting, x and y keep their prefab values and z is set to -1200.
        g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -1200);
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
    }

    public UIGrid m_MailGrid;//显示邮件区域
    public UISprite m_MailBG;//邮件按钮背景
    public UISprite m_AwardBG;//物品背景

    public UISprite m_ClickAllAward;//一键领取按钮
    public UILabel m_ClickAllAwardLabel;//按钮文字

    public UILabel m_MailLabel;//页面显示">>"
    public UILabel m_AwardLabel;//页面显示"<<"

    public GameObject m_Mail;//邮件页面UI
    public GameObject m_Award;//物品页面UI

    public GameObject m_Close;//关闭按钮

    public GameObject m_Black;//空白处，关闭本页
    
    /// <summary>
    /// MailClick sets this, and MailDel reads it, so deleting depends on a row having been clicked
    /// first.
    /// </summary>
    private MailUnit m_NowMail;//当前邮件

    /// <summary>
    /// new MessageType() is 0, which is AWARD, unless the serialized value overrides it; Start
    /// opens whichever tab this holds.
    /// </summary>
    public MessageType m_MessageType = new MessageType();//页面显示类型

    public GameObject m_ReadMail;//显示邮件内容面板
    public GameObject m_Context;//显示邮件列表内容
    public UILabel m_MailName;//显示邮件发件人
    public UILabel m_MailContext;//显示邮件内容
    public UILabel m_MailTimeYear;//显示邮件到期时间年
    public UILabel m_MailTimeMonth;//显示邮件到期时间月
    public UILabel m_MailTimeDay;//显示邮件到期时间日

    public GameObject m_MailOKbBtn;//确认按钮
    public GameObject m_MailReWriteBtn;//回复按钮，暂时用处不大
    public GameObject m_MailDeleteBtn;//删除邮件按钮

    public GameObject m_RightArrow;//下一页
    public GameObject m_LeftArrow;//上一页

    public  UILabel m_Page;//显示当前页数

    public UIScrollView m_Scroll;

    List<MailUnit> m_NowPageMails = new List<MailUnit>();//每页显示的邮件

    public GameObject m_OtherObjs;//除去背景的其他物体的父级物体
    /// <summary>
    /// Page numbers start at 1. ClickPage wraps this within 1..m_TotalPage.
    /// </summary>
    int m_NowPage = 1;//当前页数
    /// <summary>
    /// SetData recomputes this, and it is at least 1 even when the list is empty.
    /// </summary>
    int m_TotalPage = 0;//总页数

    protected override void Start()
    {
        UIEventListener.Get(m_Close).onClick = Close;//关闭本页面
        UIEventListener.Get(m_Black).onClick = Close;//关闭本页面
        UIEventListener.Get(m_MailOKbBtn).onClick = this.MailOK;//邮件查看完毕
        UIEventListener.Get(m_MailReWriteBtn).onClick = this.Close;//关闭按钮 ，还没决定怎么处理此按钮暂时关闭本页面
        UIEventListener.Get(m_MailDeleteBtn).onClick = this.MailDel;//删除邮件

        //邮件类型切换按钮
        UIEventListener.Get(m_MailBG.gameObject).onClick = this.ClickTABMail;
        UIEventListener.Get(m_AwardBG.gameObject).onClick = this.ClickTABAward;
        //试着默认页面
        if (m_MessageType == MessageType.MAIL)
        {
            // Null is fine here because the tab handlers ignore their argument; each handler also
            // resets to page 1 and builds the list.
            ClickTABMail(null);
        }
        else if (m_MessageType == MessageType.AWARD)
        {
            ClickTABAward(null);
        }

        //页面左右切换按钮
        UIEventListener.Get(m_RightArrow).onClick = (GameObject go) => { ClickPage(false); };
        UIEventListener.Get(m_LeftArrow).onClick = (GameObject go) => { ClickPage(true); };

        //一键领取附件按钮
        UIEventListener.Get(m_ClickAllAward.gameObject).onClick = (GameObject go) => { ClickAllAward(); };

        StartCoroutine(ShowDialogEffect());//开始显示对话框效果
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData()
    {
        m_NowPageMails.Clear();
        for (int i = 0; i < m_MailGrid.transform.childCount; ++i)
        {
            // Destroy only takes effect at the end of the frame, so the old rows are also detached
            // just below to keep the grid's Reposition from counting them.
            Destroy(m_MailGrid.transform.GetChild(i).gameObject);
        }
        m_MailGrid.transform.DetachChildren();
        Int32 MailIndex = 0;
        
        var m_Mails = new List<M2C_DB_MAIL_DATA>();//邮件列表

        if (m_MessageType == MessageType.MAIL)
        {
             // The fresh list created above is replaced by one of the two player lists.
             m_Mails = GData.PlayerParams.GetMailNoAward();
        }
        else
        {
            m_Mails = GData.PlayerParams.GetMailHaveAward();
        }

        // For 12 mails, 12/5 = 2 gives 2 pages, and the remainder 2 with 12 > 10 adds a third. For
        // 7 mails, 7/5 = 1 gives 1 page, plus one for the remainder, so 2 pages. For 0 or 5 mails
        // the result is 1.
        m_TotalPage = m_Mails.Count / 5 > 1 ? m_Mails.Count/5 : 1;//有几页
        if (m_Mails.Count % 5 > 0 && m_Mails.Count > m_TotalPage * 5)
        {
            m_TotalPage++;
        }
        
        m_Page.text = m_NowPage + "/" +  m_TotalPage;//显示

        // The row prefab is loaded once per rebuild and instantiated once for each row on the
        // page.
        UnityEngine.Object obj = Resources.Load("THSGUIEx/MailWnd/MailUnit");
        // Page N covers indices (N-1)*5 up to N*5-1, so page 2 shows mails 5 to 9, and the last
        // page may show fewer.
        for (int i = m_NowPage*5-5; i < m_Mails.Count && i < m_NowPage*5 ; ++i)
        {
            MailUnit NeedMail = (Instantiate(obj) as GameObject).GetComponent<MailUnit>();
            NeedMail.transform.parent = m_MailGrid.transform;
            // Rows are stacked 165 units apart, and the grid Reposition at the end lays them out
            // again.
            NeedMail.transform.localPosition = new Vector3(0, -165 * MailIndex, -50);
            NeedMail.SetData(m_Mails[i], m_MessageType);
            // The callback is set after SetData; MailUnit.Start binds the row's button to it.
            NeedMail.m_ClickFunc = MailClick;
            // Lets a drag that starts on a row scroll the list.
            NeedMail.gameObject.AddComponent<UIDragScrollView>();
            m_NowPageMails.Add(NeedMail);
            MailIndex++;
        }
        List<Int64> sendData = new List<Int64>();

        // Every unread mail on the page just built, in either tab, is reported as read in one
        // packet, and nothing is sent when all of them are read.
        m_NowPageMails.FindAll(r => !r.m_Mail.IsRead()).ForEach(r => sendData.Add(r.m_Mail.lUniqueID));
        if (sendData.Count != 0)
        {
            C2M_ReadMailList t = new C2M_ReadMailList();
            t.lUniqueIDS = sendData.ToArray();
            MainScreenControll.g_Instance.PostPacket(t);
        }
        // Lays out the new rows and then returns the scroll view to its starting position.
        m_MailGrid.Reposition();
        m_Scroll.ResetPosition();
    }

    /// <summary>
    /// 点击邮件
    /// </summary>
    /// <param name="Mail">邮件内容</param>
    /// <param name="NowMail">当前邮件内容</param>
    public void MailClick(M2C_DB_MAIL_DATA Mail,MailUnit NowMail)
    {
        m_NowMail = NowMail;
        // A mail counts as having attachments if the kind in slot 0 of either get1 or get2 is
        // nonzero. Such a mail is never opened for reading; its claim is requested only if it is
        // not claimed yet.
        if (Mail.get1[0] != 0 || Mail.get2[0] != 0)
        {
            if (!Mail.IsGetAward())
            {
                C2M_GetMailAward t = new C2M_GetMailAward();
                t.lUniqueID = m_NowMail.m_Mail.lUniqueID;
                MainScreenControll.g_Instance.PostPacket(t);
            }
        }
        else
        {
            // Hides the list and shows the reading panel; MailOK reverses this.
            m_Context.SetActive(false);
            m_ReadMail.SetActive(true);
            m_MailName.text = m_NowMail.m_Mail.Sender;
            m_MailContext.text = m_NowMail.m_Mail.Content;
            // Uses the same 30-day offset from the send time as the row labels.
            m_MailTimeYear.text = m_NowMail.m_Mail.SendTime.AddDays(30).ToString("yyyy");
            m_MailTimeMonth.text = m_NowMail.m_Mail.SendTime.AddDays(30).ToString("MM");
            m_MailTimeDay.text = m_NowMail.m_Mail.SendTime.AddDays(30).ToString("dd");
            if (!m_NowMail.m_Mail.IsRead())
            {
                C2M_ReadMail t = new C2M_ReadMail();
                t.lUniqueID = m_NowMail.m_Mail.lUniqueID;
                MainScreenControll.g_Instance.PostPacket(t);
           }
        }
    }

    /// <summary>
    /// 删除邮件
    /// </summary>
    /// <param name="go"></param>
    void MailDel(GameObject go) 
    { 
        // A delete request is sent only for a mail whose attachments are claimed or that has none;
        // otherwise the tap does nothing.
        if(m_NowMail.m_Mail.IsGetAward() || (m_NowMail.m_Mail.get1[0] == 0 && m_NowMail.m_Mail.get2[0] == 0))
        {
            C2M_DelMail t = new C2M_DelMail();
            t.lUniqueID = m_NowMail.m_Mail.lUniqueID;
            MainScreenControll.g_Instance.PostPacket(t);
        }
    }

    /// <summary>
    /// 邮件关闭
    /// </summary>
    /// <param name="go"></param>
    void MailOK(GameObject go) 
    {
        // ClickTAB also calls this, so switching tabs always returns to the list view.
        m_Context.SetActive(true);
        m_ReadMail.SetActive(false);
    }

    /// <summary>
    /// 邮件和物品页面切换时，显示和按钮颜色显示
    /// </summary>
    void ClickTAB()
    {
        // Highlights the selected tab and its label, and swaps which page sits at z -10.
        if (m_MessageType == MessageType.MAIL)
        {
            m_MailBG.spriteName = "mail_label_light";
            m_AwardBG.spriteName = "mail_label";
            m_MailLabel.color = Color.black;
            m_AwardLabel.color = Color.white;
            m_Mail.transform.localPosition = new Vector3(-513, 81, -10);
            m_Award.transform.localPosition = new Vector3(-12.44f, 0, 0);
        }
        else if (m_MessageType == MessageType.AWARD)
        {
            m_MailBG.spriteName = "mail_label";
            m_AwardBG.spriteName = "mail_label_light";
            m_MailLabel.color = Color.white;
            m_AwardLabel.color = Color.black;
            m_Mail.transform.localPosition = new Vector3(-513, 81, 0);
            m_Award.transform.localPosition = new Vector3(-12.44f, 0, -10);
        }
        MailOK(null);
    }

    #region 以下三个函数重点

    /// <summary>
    /// 邮件页面切换
    /// </summary>
    /// <param name="go"></param>
    void ClickTABMail(GameObject go)
    {
        m_MessageType = MessageType.MAIL;
        // The claim-all button and its label are shown only on the award tab.
        m_ClickAllAward.gameObject.SetActive(false);
        m_ClickAllAwardLabel.gameObject.SetActive(false);
        // The page resets to 1 before SetData, so each tab opens on its first page.
        m_NowPage = 1;
        ClickTAB();
        SetData();
    }

    /// <summary>
    /// 物品页面切换
    /// </summary>
    /// <param name="go"></param>
    void ClickTABAward(GameObject go)
    {
        m_MessageType = MessageType.AWARD;
        m_ClickAllAward.gameObject.SetActive(true);
        m_ClickAllAwardLabel.gameObject.SetActive(true);
        m_NowPage = 1;
        ClickTAB();
        SetData();
    }

    /// <summary>
    /// 关闭本页面
    /// </summary>
    /// <param name="go"></param>
    void Close(GameObject go)
    {
        // Destroys the whole window. The close button, the background and the reply button all
        // lead here.
        Destroy(this.gameObject);
    }
    #endregion

    /// <summary>
    /// 点击页数切换按钮
    /// </summary>
    /// <param name="isLeft">True为<<，false为>></param>
    void ClickPage(Boolean isLeft)
    {
        // Wraps at both ends: with 3 pages, going left from page 1 gives 0 and then 3, and going
        // right from page 3 gives 4 and then 1.
        m_NowPage += isLeft ? -1 : 1;
        if(m_NowPage <= 0)
        {
            m_NowPage = m_TotalPage;
        }
        if (m_NowPage > m_TotalPage)
        {
            m_NowPage = 1;
        }
        SetData();
    }

    /// <summary>
    /// 一键领取
    /// </summary>
    void ClickAllAward()
    {
       List<Int64> GetAll = new List<Int64>();
       // Collects only the rows of the current page, skips id 0, and sends all ids in one packet;
       // nothing is sent if none remain.
       foreach (MailUnit x in m_NowPageMails)
       {
           if (x.m_Mail.lUniqueID != 0)
           {
               GetAll.Add(x.m_Mail.lUniqueID);
           }
       }
       if (GetAll.Count > 0)
       {
           C2M_GetListMailAward v = new C2M_GetListMailAward();
           v.lUniqueIDs = GetAll.ToArray();
           MainScreenControll.g_Instance.PostPacket(v);
       }
    }

    IEnumerator ShowDialogEffect()
    {
        // Starts offset and shrunk. Each frame moves by (-39,-33), grows the scale by 0.1 and
        // raises alpha by 0.1 until alpha reaches 1; nine such steps carry (351,297) to (0,0) and
        // the scale from 0.1 to 1.
        m_OtherObjs.transform.localPosition = new Vector3(351f, 297f, 0f);
        m_OtherObjs.transform.localScale = new Vector3(.1f, .1f, 1);

        //显示对话框UI
        UIPanel panel = m_OtherObjs.GetComponent<UIPanel>();
        panel.alpha = .1f;
        while (panel.alpha < 1)
        {
            m_OtherObjs.transform.localPosition -= new Vector3(39, 33, 0);
            m_OtherObjs.transform.localScale += new Vector3(.1f, .1f, 0);
            panel.alpha += .1f;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();
        // Sets the scale to exactly 1 after one more frame, removing drift left by the repeated
        // 0.1 float additions.
        m_OtherObjs.transform.localScale = new Vector3(1,1,1);
    }
}
