/*
 * Each test writes a script of host commands (create a character, open the town, then clicks,
 * waits and screen dumps), runs it through the shared JobFixture in its own host process, and
 * checks the printed screens for the expected labels and windows. Run gives each test a fresh
 * account and a short character name. Job61 and Job65 also read the player records in
 * GameServer.Store once the host has exited. Job65 needs three host runs in this order: A shows
 * its id, B sends A a friend request, and A accepts and visits.
 */
using System.Linq;
using Xunit;

/// <summary>Jobs 59-65: the town and its buildings, from a new character's home screen.</summary>
[Collection("jobs")]
public class TownJobTests
{
    readonly JobFixture m_Jobs;
    public TownJobTests(JobFixture jobs) { m_Jobs = jobs; }

    /// <summary>A new character, in the town (the home screen's login rewards stay open beside it).</summary>
    static string Town(string name)
    {
        // Town taps no m_Buttons0, so the script that follows starts with the login reward alert
        // still on screen.
        return JobFixture.CreateCharacter(name) + "wait 4\nclick m_TownBtnVer3\nwait 6\n";
    }

    /// <summary>Build mode: builds the exploration base (a new player's unbuilt one) and finishes it for points.</summary>
    const string BuildExplore = "click m_BuildModeBtn\nclick m_BuildButtonObjects5\nwait 1\nclick m_Buttons0\nwait 2\n"
        + "click m_BuildSpeedUpObjects5\nwait 1\nclick m_Buttons0\nwait 2\n";

    /// <summary>
    /// Checks that each text appears somewhere in the output, failing at the first one missing; it
    /// does not check their order.
    /// </summary>
    static void Shows(string o, params string[] texts)
    {
        foreach (string t in texts)
            Assert.Contains(t, o);
    }

    string Run(string job, string script)
    {
        // NewAccount("") gives "_<pid>_<n>", so the name is "T" plus the counter, for example
        // "_4120_7" becomes "T7". It uses up a counter value, so the account made on the next line
        // ends in 8.
        string name = "T" + JobFixture.NewAccount("").Split('_').Last();
        return m_Jobs.Host(JobFixture.NewAccount(job), Town(name) + script);
    }

    [Fact]
    public void Job59_EnterBuildings()
    {
        // Shows the building's window, closes it with m_DisAbleObj8, then waits for the town to
        // load again before the next building is tapped.
        string back = "wait 2\nscreen\nclick m_DisAbleObj8\nwait 5\n";
        string o = Run("town59", "screen\nclick m_BuildButtonObjects1\n" + back + "click m_BuildButtonObjects2\n" + back
            + "click m_BuildButtonObjects4\n" + back + "click m_BuildButtonObjects7\n" + back + "click m_BuildButtonObjects8\nwait 2\nscreen\n");
        Assert.Contains("label m_BuildNameLabels6: Library", o);
        // Every screen dump is checked, so the loading board must be gone by the first one.
        Assert.DoesNotContain("window LoadingBoard", o);        // closed once the town is loaded
        // Slot 5 is the exploration base, which a new player has not built, so its name label must
        // not appear.
        Assert.DoesNotContain("m_BuildNameLabels5", o);
        // One window for each of the five buildings tapped; which building opens which window is
        // not checked.
        foreach (string wnd in new[] { "GYMWnd", "Hostel", "WorkBaseWnd", "TowerWnd", "AssociationWnd" })
            Assert.Contains("window " + wnd + "(Clone)", o);
    }

    [Fact]
    public void Job60_BuildUpgradeSpeedUp()
    {
        // Builds slot 5 and speeds it up, upgrades slot 3 and speeds it up, does the same for slot
        // 6, tries slot 7 without enough money, then reopens slot 3 to see the new level.
        string o = Run("town60", "click m_BuildModeBtn\nclick m_BuildButtonObjects5\nwait 1\nscreen\nclick m_Buttons0\nwait 2\nscreen\n"
            + "click m_BuildSpeedUpObjects5\nwait 1\nclick m_Buttons0\nwait 2\nclick m_BuildButtonObjects3\nwait 1\nclick m_Buttons0\nwait 2\nscreen\n"
            + "click m_BuildSpeedUpObjects3\nwait 1\nscreen\nclick m_Buttons0\nwait 2\n"
            + "click m_BuildButtonObjects6\nwait 1\nclick m_Buttons0\nwait 2\nclick m_BuildSpeedUpObjects6\nwait 1\nscreen\nclick m_Buttons0\nwait 2\n"
            + "click m_BuildButtonObjects7\nwait 1\nclick m_Buttons0\nwait 2\nscreen\n"
            + "click m_Buttons0\nclick m_BuildModeBtn\nclick m_BuildButtonObjects3\nwait 2\nscreen\n");
        // The timer labels are matched only by prefix, so "00 09 5" passes at any second from 50
        // to 59.
        Shows(o,
            "label m_ContentLabel1: 1000",
            "label m_ContentLabel2: 00 10 00",
            "label m_BuildTimeCountLabels5: 00 09 5",
            "label m_BuildTimeCountLabels3: 00 19 5",
            "Spend 20 points to finish at once?",
            "label m_ContentLabel: Not enough money to build this.",
            "label m_WndTitle: Luck Tree Lv.2",
            "label m_PointValues: Points:5");
        // the money before, after the exploration base (1000) and after the luck tree's upgrade (2000)
        var money = System.Text.RegularExpressions.Regex.Matches(o, "label m_Money: (\\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToList();
        // money[0] is the first reading. Some later reading must be 1000 lower (the exploration
        // base), and another 3000 lower (1000 plus the luck tree's 2000).
        Assert.Contains(money[0] - 1000, money);
        Assert.Contains(money[0] - 3000, money);
        // the library's speed-up button answers too
        Assert.Matches("(?s)label m_BuildTimeCountLabels6: .*Spend 20 points to finish at once\\?", o);
    }

    [Fact]
    public void Job61_Patrol()
    {
        string account = JobFixture.NewAccount("town61");
        // The same patrol hero is tapped twice with waits between; the screen after the second tap
        // should show the reward, and m_FeelDialogObject gives the affection.
        string o = m_Jobs.Host(account, Town("Pat" + account.Split('_').Last()) + "click m_MonstersTransform/TownPatrolHero(Clone)\nwait 4\n"
            + "click m_MonstersTransform/TownPatrolHero(Clone)\nwait 2\nscreen\nclick m_FeelDialogObject\nwait 1\nscreen\nwait 1\n");
        Assert.Contains("label m_TitleLabel: Reward", o);
        // The reward is one of two outcomes, so either one passes.
        Assert.Matches("You got (500 money|50 reputation)", o);
        Assert.Contains("label AddValue(Clone): 1", o);                 // the affection gained rises over the hero
        GameServer.Player p = GameServer.Store.Find(account);
        // Reads the saved record after the host has exited: the affection of all heroes together
        // must be exactly 1, the single gain.
        Assert.Equal(1, p.Heros.Sum(h => h.nFeeling));
    }

    [Fact]
    public void Job62_LuckTree()
    {
        // Four ATK taps, confirm; reset, confirm; one DEF tap, confirm.
        string o = Run("town62", "click m_BuildButtonObjects3\nwait 2\nclick m_AtkPlusBtn\nclick m_AtkPlusBtn\nclick m_AtkPlusBtn\nclick m_AtkPlusBtn\n"
            + "click m_OKBtn\nwait 1\nscreen\nclick m_Buttons0\nwait 2\nscreen\nclick m_ResetBtn\nwait 1\nclick m_Buttons0\nwait 2\n"
            + "click m_DefPlusBtn\nclick m_OKBtn\nwait 1\nclick m_Buttons0\nwait 2\nscreen\n");
        Shows(o,
            "label m_ContentLabel: ATK:0%->6%",
            "label m_PointValues: Points:0",
            "label m_AtkPoint: 3");
        // Only three of the four ATK taps count, since the points reach 0. After the reset those 3
        // points return, and one DEF point leaves 2.
        Assert.DoesNotContain("label m_AtkPoint: 4", o);
        Shows(o,
            "label m_PointValues: Points:2",
            "label m_DefPoint: 1");
    }

    [Fact]
    public void Job63_Explore()
    {
        // BuildExplore makes the base first; then Fire Valley is explored, sped up for points and
        // finished with m_Fly.
        string o = Run("town63", BuildExplore + "click m_BuildModeBtn\nclick m_BuildButtonObjects5\nwait 2\nclick m_LocalFire\nwait 6\nscreen\n"
            + "click m_Explore\nwait 2\nscreen\nclick m_SpeedUp\nwait 1\nclick m_Buttons0\nwait 2\nclick m_Fly\nwait 2\nscreen\n");
        Shows(o,
            "label m_StageName: Fire Valley Lv.1",
            "label m_CostTime: 20 Mins",
            "label m_CountTime: 00 19 5");
        // Only the last explore window dump, taken after m_Fly, is checked, and it must show no
        // countdown.
        string result = o.Substring(o.LastIndexOf("window ExploreWnd"));
        Assert.DoesNotContain("m_CountTime", result);
        // the region's two rewards beside its two previews
        Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(result, "button MapShowObj").Count);
    }

    [Fact]
    public void Job64_Library()
    {
        // a hero the player does not own shows an unknown card that takes no tap
        string o = Run("town64", "click m_BuildButtonObjects6\nwait 2\nscreen\nclick m_HeroS0\nwait 1\nclick m_StoryBtn\nwait 1\nclick m_StoryS0/m_ReadBtn\nwait 2\nscreen\n"
            + "click m_WeaponBtn\nwait 1\nscreen\n");
        // The unknown card is printed as not tappable, and tapping it opens no hero details.
        Assert.DoesNotContain("button m_HeroS", o);
        Assert.DoesNotContain("HeroDetailWnd", o);
        Shows(o,
            "not tappable m_HeroS0",
            "label m_Num: 0/7",
            "label m_StoryName: Three Friends at the Gate",
            "label m_BtnName: Read again",
            "label m_Num: 0/1");
    }

    [Fact]
    public void Job65_VisitFriendTown()
    {
        // Both accounts use the same job prefix, but their counters differ.
        string friends = "click m_FriendBtnVer3\nwait 2\n", a = JobFixture.NewAccount("town65"), b = JobFixture.NewAccount("town65");
        string runA = m_Jobs.Host(a, JobFixture.CreateCharacter("Vi" + a.Split('_').Last()) + friends + "screen\n");
        // A's friend id is read from its own friend window so that B can search for it.
        string idA = System.Text.RegularExpressions.Regex.Match(runA, @"m_MyID: (\S+)").Groups[1].Value;
        // B's output is not checked; only the friend request it sends matters.
        m_Jobs.Host(b, JobFixture.CreateCharacter("Vo" + b.Split('_').Last()) + friends + "type m_IDInput " + idA
            + "\nclick m_Search\nwait 1\nclick m_OKBtn\nwait 1\n");
        // A signs in to its existing character without creating one, accepts the request and
        // visits B's town.
        string o = m_Jobs.Host(a, "wait 3\nclick m_StartBtn\nwait 10\n" + friends + "click m_OtherInvite\nwait 1\nclick m_YesBtnIcon\nwait 1\n"
            + "click m_FriendList\nwait 1\nclick m_VisitBtnIcon\nwait 4\nscreen\nclick VisitTownPatrolHero(Clone)\nwait 2\nscreen\n");
        Shows(o, "label m_Build1Name: GYM", "label m_Build6Name: Library");
        // visit is the first dump of B's town and beaten is the last one, taken after a patrol
        // hero was tapped, so five patrol heroes shrink to four.
        int visit = o.IndexOf("label m_Build1Name"), beaten = o.LastIndexOf("label m_Build1Name");
        Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(o.Substring(visit, beaten - visit), "button VisitTownPatrolHero").Count);
        Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(o.Substring(beaten), "button VisitTownPatrolHero").Count);
        // The visit must have given A at least 10 friend points.
        Assert.True(GameServer.Store.Find(a).FriendPoint >= 10);
    }
}
