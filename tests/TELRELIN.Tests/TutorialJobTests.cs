using Xunit;

/// <summary>Job 50: the tutorial of a new player (an account whose id starts with tutor_).</summary>
[Collection("jobs")]
public class TutorialJobTests
{
    readonly JobFixture m_Jobs;
    public TutorialJobTests(JobFixture jobs) { m_Jobs = jobs; }

    [Fact]
    public void Job50_FirstStepsThenSkipToHome()
    {
        string account = JobFixture.NewAccount("tutor");
        string o = m_Jobs.Host(account, JobFixture.CreateCharacter("Tu" + (account.GetHashCode() & 0xFFFF)) + "screen\n"
            + "click TutorialWnd(Clone)\nwait 4\nscreen\nclick m_Buttons1\nclick m_Buttons0\nwait 2\nscreen\nclick TutorialWnd(Clone)\nwait 2\nscreen\n");
        Assert.Contains("Slimes have come to the forest road. Tap to follow your heroes into battle.", o);
        Assert.Contains("window BattleWnd(Clone)", o);
        Assert.Contains("label m_ContentLabel: Play the tutorial battle, or skip the tutorial?", o);
        Assert.Contains("label m_Text: Here you can draw new heroes at any time. Tap to go home.", o);
        string home = o.Substring(o.LastIndexOf("window "));
        Assert.StartsWith("window MainScreen(Clone)", home);
        Assert.Contains("label m_StageName: Main Story", home);
        var all = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SendTutorFlag.TUTOR_FLAG.FIRST_ALL;
        Assert.Equal((long)all, GameServer.Store.Find(account).TutorFlag & (long)all);
    }
}
