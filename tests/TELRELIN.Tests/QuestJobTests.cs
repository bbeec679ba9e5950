/*
 * Runs scripted client sessions through JobFixture.Host and checks the text it returns. That text
 * is split at each home screen, so a test can look at what one visit home showed. Scripts are
 * lines of click, wait and screen commands. Money labels are checked as running totals across the
 * login reward, streak bonus, quest and newcomer claims.
 */
using Xunit;

/// <summary>Jobs 17-20: monthly login reward, consecutive-login bonus, quest rewards, newcomer quests.</summary>
[Collection("jobs")]
public class QuestJobTests
{
    readonly JobFixture m_Jobs;
    public QuestJobTests(JobFixture jobs) { m_Jobs = jobs; }

    /// <summary>The screens of a run, each from its home screen on.</summary>
    static string[] Screens(string output) { return output.Split("window MainScreen(Clone)"); }

    /// <summary>A new character: the month reward popup is closed; closing the board claims the streak bonus.</summary>
    static string Home(string name) { return JobFixture.CreateCharacter(name) + "click m_Buttons0\nclick m_Close\nwait 2\nclick m_Buttons0\nclick m_Black\n"; }

    [Fact]
    public void MonthlyLoginGivesTodaysRewardOncePerDay()
    {
        string account = JobFixture.NewAccount("month");
        // first[0] is what came before the first home screen; first[1] is the new character's home
        // screen with its month popup.
        string[] first = Screens(m_Jobs.Host(account, JobFixture.CreateCharacter("Moon") + "screen\n"));
        Assert.Contains("window MonthLogin(Clone)", first[1]);
        Assert.Contains("label m_AwardName: Day 1:", first[1]);
        Assert.Contains("label m_ContentLabel: Day 1: Money x1000", first[1]);
        // 11000 includes the day's 1000 reward; the streak bonus and the later claims below add to
        // this figure.
        Assert.Contains("label m_MainMoney: 11000", first[1]);

        // A second login with the same account must show the same Day 1 and leave money at 11000,
        // so the reward is not paid twice in a day.
        string[] again = Screens(m_Jobs.Host(account, "wait 3\nclick m_StartBtn\nwait 8\nscreen\n"));
        Assert.Contains("label m_AwardName: Day 1:", again[1]);
        Assert.Contains("label m_MainMoney: 11000", again[1]);
    }

    [Fact]
    public void ClosingTheMonthBoardClaimsTheStreakBonus()
    {
        string[] s = Screens(m_Jobs.Host(JobFixture.NewAccount("streak"), JobFixture.CreateCharacter("Streak") + "click m_Buttons0\nclick m_Close\nwait 2\nscreen\n"));
        Assert.Contains("window ContinueLogin(Clone)", s[1]);
        Assert.Contains("label m_TitleLabel: Login streak bonus", s[1]);
        Assert.Contains("label m_ContentLabel: Money +500", s[1]);
        // 11000 plus the 500 streak bonus gives 11500.
        Assert.Contains("label m_MainMoney: 11500", s[1]);
    }

    [Fact]
    public void ClaimAllTakesFinishedQuestsThenSaysNothingIsLeft()
    {
        string[] s = Screens(m_Jobs.Host(JobFixture.NewAccount("quest"), Home("Questor")
            + "click m_QuestBtnVer3\nwait 2\nscreen\nclick m_ClickAll\nwait 2\nscreen\nclick m_YesBtn\nclick m_ClickAll\nwait 1\nscreen\n"));
        Assert.Contains("label m_QuestRequest: 1", s[1]);
        Assert.Contains("label m_NameLabel: Daily visit", s[1]);
        Assert.Contains("label m_NameLabel: Rising star", s[1]);
        // s[2] is the screen after claim all; the request badge and the claimed quest must be gone
        // from it.
        Assert.DoesNotContain("m_QuestRequest", s[2]);
        Assert.DoesNotContain("Daily visit", s[2]);
        Assert.Contains("label m_ContentLabel: Money +800", s[2]);
        // 11500 after Home's streak claim, plus the 800 from quests, gives 12300.
        Assert.Contains("label m_MainMoney: 12300", s[2]);
        // The second claim all, with nothing finished, answers with a message instead of a reward.
        Assert.Contains("label m_ContentLabel: There is no reward to claim now.", s[3]);
    }

    [Fact]
    public void NewcomerStepIsClaimedOnTheHomeWidget()
    {
        string[] s = Screens(m_Jobs.Host(JobFixture.NewAccount("novice"), Home("Novice")
            + "screen\nclick m_NewComer\nclick m_NewComerGetBtn\nwait 2\nscreen\nclick m_Buttons0\n"
            + "click m_DrawBtnVer3\nwait 3\nclick m_LotteryOne\nclick m_Buttons0\nwait 6\nclick m_SkipBtn\nwait 1\nclick m_ConfirmButton\nwait 1\nclick m_DisAbleObj8\nwait 2\nscreen\n"));
        Assert.Contains("label m_NewComerTitle: First reward", s[1]);
        Assert.Contains("label m_NewComerNum: Progress 1/1", s[1]);
        Assert.Contains("label m_NewComerTitle: First hero draw", s[2]);
        Assert.Contains("label m_NewComerNum: Progress 0/1", s[2]);
        Assert.Contains("label m_ContentLabel: Money +300", s[2]);
        // 11500 plus the 300 newcomer reward gives 11800.
        Assert.Contains("label m_MainMoney: 11800", s[2]);
        // The next step's progress is read from the home screen that the draw flow returns to.
        Assert.Contains("label m_NewComerNum: Progress 1/1", s[3]);   // after a hero draw
    }
}
