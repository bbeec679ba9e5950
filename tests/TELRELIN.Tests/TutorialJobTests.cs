/*
 * Plays the tutorial for accounts created with the tutor prefix by tapping its window and reading
 * the returned text. It then checks the tutorial flags and levels stored for the player on the
 * server.
 */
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
        // The 0xFFFF mask keeps the name to "Tu" plus at most five digits.
        string o = m_Jobs.Host(account, JobFixture.CreateCharacter("Tu" + (account.GetHashCode() & 0xFFFF)) + "screen\n"
            + "click TutorialWnd(Clone)\nwait 4\nscreen\nclick m_Buttons1\nclick m_Buttons0\nwait 2\nscreen\nclick TutorialWnd(Clone)\nwait 2\nscreen\n");
        Assert.Contains("Slimes have come to the forest road. Tap to follow your heroes into battle.", o);
        Assert.Contains("window BattleWnd(Clone)", o);
        Assert.Contains("label m_ContentLabel: Play the tutorial battle, or skip the tutorial?", o);
        Assert.Contains("label m_Text: Here you can draw new heroes at any time. Tap to go home.", o);
        // The last window dump must be the home screen that the skip leads to.
        string home = o.Substring(o.LastIndexOf("window "));
        Assert.StartsWith("window MainScreen(Clone)", home);
        Assert.Contains("label m_StageName: Main Story", home);
        var all = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SendTutorFlag.TUTOR_FLAG.FIRST_ALL;
        // Masking with FIRST_ALL and comparing to it checks that every one of its bits is set,
        // whatever other bits the flag holds.
        Assert.Equal((long)all, GameServer.Store.Find(account).TutorFlag & (long)all);
    }
    [Fact]
    public void Job50_PlayOnToHeroAndTownLevelUp()
    {
        // After play on, each tap runs the next step; CheckTutorial then runs groups 9, 6, 8 (GYM), 6, 4 and 7 (town).
        string account = JobFixture.NewAccount("tutor");
        // Nine quick taps, then 22 taps that each wait longer and dump the screen.
        string taps = string.Concat(System.Linq.Enumerable.Repeat("click TutorialWnd(Clone)\nwait 2\n", 9))
            + string.Concat(System.Linq.Enumerable.Repeat("click TutorialWnd(Clone)\nwait 4\nscreen\n", 22));
        // m_Buttons0 answers the play-or-skip question with play on before the taps.
        string o = m_Jobs.Host(account, JobFixture.CreateCharacter("Tv" + (account.GetHashCode() & 0xFFFF))
            + "click TutorialWnd(Clone)\nwait 4\nclick m_Buttons0\nwait 2\n" + taps);
        Assert.Contains("label m_Text: Your hero has gone up a level! Tap to close.", o);
        Assert.Contains("label m_Text: Your town has gone up a level! Tap to go on.", o);
        GameServer.Player p = GameServer.Store.Find(account);
        var flags = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SendTutorFlag.TUTOR_FLAG.TEACH_TOWN_LVUP
            | TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SendTutorFlag.TUTOR_FLAG.TEACH_HERO_LVUP;
        // Both level-up bits must be set; building 0 must be at level 1 and the first hero at
        // level 2.
        Assert.Equal((long)flags, p.TutorFlag & (long)flags);
        Assert.Equal(1, p.Builds.Find(b => b.uBuildID == 0).cLevel);
        Assert.Equal(2, p.Heros[0].level);
    }
}
