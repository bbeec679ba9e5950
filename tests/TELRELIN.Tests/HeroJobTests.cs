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
        string o = Run("hl", "click m_HeroBtnVer3\nwait 2\nscreen\nclick m_HeroWndBtn\nwait 2\nclick m_DescendingBtn\nwait 1\nscreen\nclick m_DescendingBtn\nclick HeroUnit(Clone)\nclick m_InfoBtn\nwait 2\nscreen\n");
        Assert.Contains("button m_HeroRankUpBtn", o);
        Assert.Contains("button m_HeroPrtyBtn", o);
        Assert.Contains("m_pName: Corin\n  button HeroUnit(Clone)\n  label m_pName: Brenna\n  button HeroUnit(Clone)\n  label m_pName: Aldric", o);
        Assert.Contains("label m_HeroName: Corin", o);
        Assert.Contains("label m_SkillName0: Star Fall", o);
        Assert.Contains("label m_ComboHeroName0: Aldric", o);
    }
}
