/*
 * Controls the main page window: Create instantiates the prefab at m_Path and records it in
 * m_Instance, and Open refreshes the mail, award and explore badges, then starts WndOpen. WndOpen
 * shows the main object and first background and starts the named BannerChange loop. Outside
 * battle, when the player's ISSCP flag bit is set, it also runs LoadMainBulletin, which keeps
 * per-bulletin state in PlayerPrefs. Leave runs WndLeave, which stops the banner loop, swaps to
 * the second background and hands control on through m_MainScreenControll.NextStep.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class MainPageWndControl : BaseWnd
{
    public static string m_Path = "THSGUIEx/MainScreen/MainPageWnd";

    public delegate void MailClick();

    public GameObject m_Menu;

    public Transform m_HeroTransform;
    public Transform m_NewsTransform;

    public GameObject m_SDCach;

    public GameObject m_MainObj;
    public GameObject m_MainStory;
    public GameObject m_Island;
    public GameObject m_Activity;
    public GameObject m_Story;

    public GameObject m_Award;
    public GameObject m_Background;
    public GameObject m_Background2;
    public GameObject m_NewAward;

    public UILabel m_ExploreNumber;
    public UILabel m_AwardCountLabel;
    public UILabel m_NewMail;
    public UISprite m_MailIcon;

    public MailClick m_MailClick;

    private Vector3 m_MainStoryStartPos;
    private Vector3 m_IslandStartPos;
    private Vector3 m_ActivityStartPos;
    private Vector3 m_StoryStartPos;
    private Vector3 m_AwardStartScale;
    private Quaternion m_AwardStartRotation;

    /// <summary>
    /// Loads and instantiates the prefab, so each call creates a new window object whose controller
    /// points m_Instance at its own GameObject.
    /// </summary>
    public static MainPageWndControl Create()
    {
        MainPageWndControl ctr = ((GameObject)Instantiate(Resources.Load(m_Path))).GetComponent<MainPageWndControl>();
        ctr.m_Instance = ctr.gameObject;
        return ctr;
    }

    protected override void Init()
    {
        m_MainObj.SetActive(true);
        m_Menu.SetActive(true);
    }

    /// <summary>
    /// With no live instance a fresh prefab copy is made and that copy's controller is opened, not
    /// this one; otherwise the existing object is reactivated and this controller reopened.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            m_Instance = (GameObject)Instantiate(Resources.Load(m_Path));
            MainPageWndControl ctr = m_Instance.GetComponent<MainPageWndControl>();
            ctr.m_Instance = m_Instance;
            ctr.Open();
        }
        else if (m_Instance != null)
        {
            m_Instance.SetActive(true);
            Open();
        }
        else
        {
            MainScreenControll.g_Lock = false;
        }
    }

    public override void Open()
    {
        base.Open();

        m_Menu.SetActive(true);
        gameObject.SetActive(true);

        LoadSD();
        LoadNews();
        SetMailCount();
        UpdateAwards();

        StartCoroutine(WndOpen());
    }

    public void LoadSD()
    {

    }

    public void LoadNews()
    {
    }

    /// <summary>
    /// Counts unread mails across all of m_Mails; a count of zero hides both the label's parent and
    /// the mail icon instead of showing 0.
    /// </summary>
    public void SetMailCount()
    {
        int unread = 0;
        foreach (M2C_DB_MAIL_DATA mail in GData.PlayerParams.m_Mails.Values)
        {
            if (!mail.IsRead())
            {
                unread++;
            }
        }

        if (unread > 0)
        {
            m_NewMail.text = unread.ToString();
            m_NewMail.transform.parent.gameObject.SetActive(true);
            m_MailIcon.gameObject.SetActive(true);
        }
        else
        {
            m_NewMail.transform.parent.gameObject.SetActive(false);
            m_MailIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The four SD click handlers map onto DetailOpen positions 0 to 3.
    /// </summary>
    private void SDCilck1()
    {
        DetailOpen(0);
    }

    private void SDCilck2()
    {
        DetailOpen(1);
    }

    private void SDCilck3()
    {
        DetailOpen(2);
    }

    private void SDCilck4()
    {
        DetailOpen(3);
    }

    /// <summary>
    /// Picks the main bulletin with the latest start time and stops if there is none or the server
    /// time lies outside its start and end. The stored "MainBulletin"+id value holds the ticks of
    /// the last visit and is overwritten with the current server ticks on every call that gets this
    /// far.
    /// </summary>
    public void LoadMainBulletin()
    {
        List<DB_GOVERNMENT_DATA> mainBulletins = new List<DB_GOVERNMENT_DATA>();
        foreach (DB_GOVERNMENT_DATA bulletin in GData.PlayerParams.m_GovernmentList.Values)
        {
            if (bulletin.IsMainBulletun)
            {
                mainBulletins.Add(bulletin);
            }
        }

        mainBulletins.Sort(delegate(DB_GOVERNMENT_DATA x, DB_GOVERNMENT_DATA y) { return y.lStartTime.CompareTo(x.lStartTime); });
        if (mainBulletins.Count == 0)
            return;

        if (mainBulletins[0].lEndTime < GData.ServerTime ||
            mainBulletins[0].lStartTime > GData.ServerTime)
        {
            return;
        }

        string noReadDay = PlayerPrefs.GetString("MainBulletin" + mainBulletins[0].id.ToString());
        if (noReadDay == string.Empty)
            noReadDay = "0";

        long readTicks = System.Convert.ToInt64(noReadDay);
        System.DateTime lastRead = new System.DateTime(readTicks);
        bool sameDay = false;

        // Only day-of-month numbers are compared: a last visit on day 5 with server day 6 sets the
        // flag, while day 30 followed by day 1 leaves it false.
        if (GData.ServerTime.Day > lastRead.Day)
            sameDay = true;

        PlayerPrefs.SetString("MainBulletin" + mainBulletins[0].id.ToString(), GData.ServerTime.Ticks.ToString());

        // When the flag is false, a stored "MainBulletinChange" value equal to the bulletin's end
        // ticks ends the call before that value is written again.
        if (!sameDay)
        {
            string actClose = PlayerPrefs.GetString("MainBulletinChange" + mainBulletins[0].id.ToString());
            if (actClose == string.Empty)
                actClose = "0";

            long activeClose = System.Convert.ToInt64(actClose);
            if (activeClose == mainBulletins[0].lEndTime.Ticks)
                return;
        }

        // Stores the end ticks, so a later call with a false flag returns early while this
        // bulletin keeps the same end time.
        PlayerPrefs.SetString("MainBulletinChange" + mainBulletins[0].id.ToString(), mainBulletins[0].lEndTime.Ticks.ToString());
    }

    private void MainStory()
    {
    }

    private void Island()
    {
    }

    private void Activity()
    {
    }

    private void Explore()
    {
    }

    private void Award()
    {
    }

    private void Rank()
    {
    }

    private void CheckBattle()
    {
    }

    /// <summary>
    /// The award badge shows GetAllAwardCount when positive and is hidden otherwise; the explore
    /// badge works the same way from GetExploreEnd, which is read twice.
    /// </summary>
    public void UpdateAwards()
    {
        int awardCount = GData.PlayerParams.GetAllAwardCount();
        if (awardCount > 0)
        {
            m_NewAward.SetActive(true);
            m_AwardCountLabel.text = awardCount.ToString();
        }
        else
        {
            m_NewAward.SetActive(false);
        }

        if (GData.PlayerParams.GetExploreEnd() > 0)
        {
            m_ExploreNumber.text = GData.PlayerParams.GetExploreEnd().ToString();
            m_ExploreNumber.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            m_ExploreNumber.transform.parent.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Invokes the m_MailClick delegate only when something has been assigned to it.
    /// </summary>
    public void MainBtnClick()
    {
        if (m_MailClick != null)
            m_MailClick();
    }

    private void DetailOpen(int Pos)
    {
    }

    private void OpenNews()
    {
    }

    public override void Leave()
    {
        StartCoroutine(WndLeave());
    }

    IEnumerator WndOpen()
    {
        m_MainObj.SetActive(true);

        m_Background.SetActive(true);
        m_Background2.SetActive(false);

        // Started by name so WndLeave can stop it with StopCoroutine(string), which only stops
        // coroutines that were started by name.
        StartCoroutine("BannerChange");
        CheckBattle();
        // CheckBattle runs first, and the bulletin is handled only when not in battle and the
        // ISSCP bit of m_uFlag is set.
        if (!m_MainScreenControll.m_IsBattle && (GData.PlayerParams.m_uFlag & (int)GAMESCP_USER_STATE.ISSCP) != 0)
            LoadMainBulletin();

        yield break;
    }

    IEnumerator BannerChange()
    {
        // Waits in five-second intervals until stopped by name in WndLeave or until the object is
        // disabled.
        while (true)
        {
            yield return new WaitForSeconds(5.0f);
        }
    }

    IEnumerator WndLeave()
    {
        StopCoroutine("BannerChange");
        m_MainObj.SetActive(false);

        m_Background.SetActive(false);
        m_Background2.SetActive(true);
        // NextStep is called only after this page has hidden its objects and swapped backgrounds.
        m_MainScreenControll.NextStep();
        yield break;
    }
}
