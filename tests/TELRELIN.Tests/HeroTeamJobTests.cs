using Xunit;

/// <summary>Jobs 26-28 of the heroes: party, GYM, hostel; each from a new character's home screen.</summary>
[Collection("jobs")]
public class HeroTeamJobTests
{
    readonly JobFixture m_Jobs;
    public HeroTeamJobTests(JobFixture jobs) { m_Jobs = jobs; }

    string Run(string job, string script)
    {
        string account = JobFixture.NewAccount(job), name = account.Replace("_", "");
        return m_Jobs.Host(account, JobFixture.CreateCharacter(name.Substring(System.Math.Max(0, name.Length - 8))) + "wait 14\nclick m_Buttons0\nwait 1\n" + script);
    }

    [Fact]
    public void PartySavedAndAutoShowInTheStagePanel()
    {
        // Stage panel → edit: Dalia into slot 4, back (save); again: her exit button, back; again: auto, back.
        const string edit = "click m_EditTeamBtn\nwait 3\n", back = "click m_DisAbleObj8\nwait 3\nscreen\n";
        string o = Run("pt", "click m_MainStageBtnVer3\nwait 4\nclick MapPointObj(Clone)\nwait 3\n" + edit + "click m_TeamObj3\nclick 003Dalia\n" + back
            + edit + "click m_ExitBtn\n" + back + edit + "click m_AutoTeamBtn\nwait 2\n" + back);
        Assert.Matches("(?s)Power 5740\n.*nameLabel: Dalia.*Power 4181\n.*Power 5740\n.*nameLabel: Dalia", o);
        Assert.DoesNotContain("Exception: ", o);    // a tap on a roster hero is no drag: its release stops at the drag model that is not there
    }

    [Fact]
    public void GymTrainsSpeedsUpAndGivesExp()
    {
        // A player with the points of one speed-up. Hero details → GYM; the open pod → Aldric (in a party: Yes) → timer;
        // pod: speed up for points (Yes); pod: the result; the pod again, speed up: too few points.
        string account = JobFixture.NewAccount("gy"), name = account.Replace("_", "");
        lock (GameServer.Store.Lock) GameServer.Store.Create(account, name.Substring(System.Math.Max(0, name.Length - 8)), 1).FreePoints = 10;
        const string train = "click m_Click 1\nwait 2\nscreen\nclick m_InfoBtn\nwait 1\nclick m_Buttons0\nwait 3\nscreen\nclick m_View\nwait 1\nclick m_Buttons0\nwait 4\nscreen\n";
        string o = m_Jobs.Host(account, "wait 3\nclick m_StartBtn\nwait 8\nwait 14\nclick m_Buttons0\nwait 1\n"
            + "click m_HeroBtnVer3\nwait 2\nclick m_HeroWndBtn\nwait 2\nclick m_InfoBtn\nwait 2\nclick m_GYMBtn\nwait 2\n" + train + "click m_View\nwait 2\nscreen\n" + train);
        Assert.Contains("label m_HeroGetExp: +200", o);
        Assert.Contains("label m_NeedTime: 30 min", o);
        Assert.Contains("label m_Time: Time left 00:29:5", o);
        Assert.Matches("(?s)m_MainPoint: 0\n.*m_Time: Time left 00:00:00\n  label m_Detail: Done: tap the pod", o);
        Assert.Matches("m_HeroName: Aldric\n  label m_HeroLevel: LV.3/10\n  label m_HeroGetExp: 200/300", o);
        Assert.Contains("label m_ContentLabel: You do not have enough points. Go to the shop?", o);
    }

    [Fact]
    public void HostelPokeAndGiftGrowTheAffectionBar()
    {
        // Bag → Sweet Bun (a gift) → Use: the hostel with Aldric; poke him; the gift panel: the bun (+10 for him), send, confirm.
        string o = Run("ho", "click m_ItemButton\nwait 2\nclick m_UseItemBtn\nwait 2\nscreen\nclick HostelHeroSD(Clone)\nwait 1\nscreen\nwait 1\nshow m_FeelBarLF\n"
            + "click m_OpenGift\nwait 2\nclick ItemUnit(Clone)(Clone)\nclick m_SendGift\nwait 2\nscreen\nclick m_SureButton\nwait 2\nscreen\nshow m_FeelBarLF\n");
        Assert.Contains("label m_FeelNumLabel: 0/100", o);
        Assert.Contains("object m_FeelBarLF width 2 ", o);
        Assert.Contains("label AddValue(Clone): 1", o);                 // the poke's gain rises over him
        Assert.Contains("label m_ContentLabel: Give the gifts to Aldric? Affection +10", o);
        Assert.Contains("label m_FeelPercentNumLabel: 11%\n  label m_FeelNumLabel: 11/100", o);
        Assert.Contains("label m_ContentLabel: The hero liked the gift.", o);
        Assert.Contains("object m_FeelBarLF width 31 ", o);
    }
}
