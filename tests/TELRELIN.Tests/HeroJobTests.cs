using Xunit;

/// <summary>Jobs 21-28 of the heroes: each from a new character's home screen.</summary>
[Collection("jobs")]
public class HeroJobTests
{
    readonly JobFixture m_Jobs;
    public HeroJobTests(JobFixture jobs) { m_Jobs = jobs; }

    /// <summary>A new character, then the home screen once the loading overlay of the home requests is closed.</summary>
    string Run(string job, string script)
    {
        string account = JobFixture.NewAccount(job), name = account.Replace("_", "");
        return m_Jobs.Host(account, JobFixture.CreateCharacter(name.Substring(System.Math.Max(0, name.Length - 8))) + "wait 14\nclick m_Buttons0\nwait 1\n" + script);
    }

    [Fact]
    public void HubListSortAndDetails()
    {
        string o = Run("hl", "click m_HeroBtnVer3\nwait 2\nscreen\nclick m_HeroWndBtn\nwait 2\nclick m_DescendingBtn\nwait 1\nscreen\nclick HeroUnit(Clone)\nclick m_InfoBtn\nwait 2\nscreen\n");
        Assert.Contains("button m_HeroRankUpBtn", o);
        Assert.Contains("button m_HeroPrtyBtn", o);
        Assert.Contains("m_pName: Corin\n  button HeroUnit(Clone)\n  label m_pName: Brenna\n  button HeroUnit(Clone)\n  label m_pName: Aldric", o);
        Assert.Contains("label m_HeroName: Aldric", o);
        Assert.Contains("label m_SkillName0: Wall Breaker", o);
        Assert.Contains("label m_ComboHeroName0: Brenna", o);
    }

    [Fact]
    public void RankUpRefusesBelowTheCapThenRanksUp()
    {
        // The picker lists the heroes by the saved order: descending puts Aldric (level 1) last, ascending Dalia (level 10, at her cap).
        string o = Run("rk", "click m_HeroBtnVer3\nwait 2\nclick m_HeroRankUpBtn\nwait 2\nclick m_DescendingBtn\nclick HeroUnit(Clone)\nclick m_RankUpBtn\nwait 1\nscreen\n"
            + "click m_Buttons0\nclick m_HeroSD\nwait 1\nclick m_DescendingBtn\nclick HeroUnit(Clone)\nclick m_RankUpBtn\nwait 1\nclick m_Buttons0\nwait 4\nscreen\n");
        Assert.Contains("label m_ContentLabel: The hero has not reached the level cap yet.", o);
        Assert.Contains("label m_BeforeHP: 1830", o);
        Assert.Contains("label m_HeroLevel: LV. 1/20", o);
        Assert.Contains("label m_Num: 0 / 3", o);
        Assert.Contains("label m_MainMoney: 9000", o);
    }

    [Fact]
    public void LimitBreakRaisesTheCap()
    {
        string o = Run("ex", "click m_HeroBtnVer3\nwait 2\nclick m_HeroExceedBtn\nwait 2\nclick HeroUnit(Clone)\nclick m_ExceedBtn\nwait 1\nclick m_Buttons0\nwait 4\nscreen\n");
        Assert.Contains("label m_HeroLevel: LV. 10/15", o);
        Assert.Contains("label m_HeroLevelAfter: LV.20", o);
        Assert.Contains("label m_MainMoney: 9500", o);
    }
}
