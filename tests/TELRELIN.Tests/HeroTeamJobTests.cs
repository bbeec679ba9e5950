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
    }
}
