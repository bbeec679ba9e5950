using Xunit;

/// <summary>Jobs 45 and 49: fight main-story stages (win, the next stage opens, lose, too little AP); resume a battle at login.</summary>
[Collection("jobs")]
public class BattleJobTests
{
    readonly JobFixture m_Jobs;
    public BattleJobTests(JobFixture jobs) { m_Jobs = jobs; }

    // From the home screen through the new stage's story to its battle; m_Buttons0 closes the home screen's loading timeout if one shows.
    const string ToFirstBattle = "click m_Buttons0\nclick m_Close\nwait 2\nclick m_Buttons0\nclick m_Black\nwait 4\nclick m_MainStageBtnVer3\nwait 10\nclick m_Buttons0\nclick MapPointObj(Clone)\nwait 3\nclick m_ApBtn\nwait 3\nscreen\nclick m_SkipBtn\n";

    [Fact]
    public void FightMainStages()
    {
        string run = m_Jobs.Host(JobFixture.NewAccount("stage"), JobFixture.CreateCharacter("Tam") + ToFirstBattle
            + "wait 12\nscreen\nwait 40\nclick Sprite2DShow(Clone)\nwait 3\nscreen\nclick m_Link2\nwait 4\n"
            + "click MapPointObj(Clone)\nwait 3\nscreen\nclick m_ApBtn\nwait 30\n"
            + "click Sprite2DShow(Clone)\nwait 3\nscreen\nclick m_Link1\nwait 4\nclick MapPointObj(Clone)\nwait 3\nclick m_ApBtn\nwait 2\nscreen\n");
        Assert.Contains("label m_TalkText: Slimes on the road again.", run);   // the story before a new stage
        Assert.Contains("window BattleWnd", run);
        Assert.Contains("label m_GetExp: +30", run);          // won Forest Edge: the map's exp and money
        Assert.Contains("label m_GetMoney: +100", run);
        Assert.Contains("label m_StageNameLabel: Giant's Gate", run);   // the next stage opened
        Assert.Contains("window BattleReportLose", run);      // the giant wins
        Assert.Contains("label m_MainAP: 5/30", run);
        Assert.Contains("label m_ContentLabel: Not enough AP.", run);
    }

    [Fact]
    public void ResumeBattleAtLogin()
    {
        string account = JobFixture.NewAccount("resume");
        m_Jobs.Host(account, JobFixture.CreateCharacter("Ula") + ToFirstBattle + "wait 8\n");
        string again = m_Jobs.Host(account, "wait 3\nclick m_StartBtn\nwait 12\nscreen\nwait 50\nclick Sprite2DShow(Clone)\nwait 3\nscreen\n");
        Assert.Contains("window BattleWnd", again);
        Assert.Contains("label m_GetExp: +30", again);
    }
}
