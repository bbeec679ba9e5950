using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs 51-58: tower, world bosses, arena, mineral war, guild, mineral exchange.</summary>
[Collection("jobs")]
public class EventJobTests
{
    readonly JobFixture m_Jobs;
    public EventJobTests(JobFixture jobs) { m_Jobs = jobs; }

    string Run(string job, string script)
    {
        return m_Jobs.Host(JobFixture.NewAccount(job), JobFixture.CreateCharacter(job) + script);
    }

    /// <summary>The lines that end a battle that is over: the result picture, then the report.</summary>
    const string Report = "click Sprite2DShow(Clone)\nwait 3\n";

    /// <summary>51: a win on the tower's first floor raises the progress and spends an entry.</summary>
    [Fact]
    public void Tower()
    {
        string shown = Run("tower", "click m_TownBtnVer3\nwait 5\nclick m_BuildButtonObjects7\nwait 3\nscreen\nclick m_EnterButton\nwait 30\n"
            + Report + "click m_Link1\nwait 6\nclick m_BuildButtonObjects7\nwait 3\nscreen\n");
        Assert.Contains("label m_BreakthroughFloorLabel: 目前進度：0", shown);
        Assert.Contains("label m_BreakthroughFloorLabel: 目前進度：1", shown);
        Assert.Contains("label m_DiaryEnterCountLabel: 剩餘次數：2", shown);
    }

    /// <summary>52: a fight with the world boss lowers its shared HP by the damage dealt.</summary>
    [Fact]
    public void WorldBoss()
    {
        string shown = Run("boss", "click m_WorldBossBtn\nwait 3\nscreen\nclick m_StartBtn\nwait 1\nclick MapHeroObj(Clone) 1\nclick m_ApBtn\nwait 60\n"
            + Report + "click m_Link5\nclick m_OKBtn\nwait 4\nclick m_WorldBossBtn\nwait 4\nscreen\n");
        Match hp = Regex.Match(shown, @"label m_BossHPNum: (\d+) / 50000[\s\S]*label m_BossHPNum: (\d+) / 50000");
        Assert.True(hp.Success, shown);
        Assert.True(int.Parse(hp.Groups[2].Value) < int.Parse(hp.Groups[1].Value));
    }

    /// <summary>53: the event boss button opens the event boss window.</summary>
    [Fact]
    public void EventWorldBoss()
    {
        string shown = Run("evboss", "click m_ActivityWorldBossBtn\nwait 3\nscreen\n");
        Assert.Contains("label m_StageNameLabel: Festival Square", shown);
        Assert.Matches(@"label m_BossHPNum: \d+ / 30000", shown);
    }

    /// <summary>55: a fight with the rival ranked above; the winner takes 30 points.</summary>
    [Fact]
    public void Arena()
    {
        Run("rival", "wait 3\n");
        string shown = Run("arena", "click m_TownBtnVer3\nwait 5\nclick m_PVPWndButton\nwait 2\nclick m_FightBtn\nwait 60\n"
            + Report + "click m_Link1\nwait 6\nclick m_PVPWndButton\nwait 2\nscreen\n");
        Assert.Matches(@"label m_MyScoreLabel: 積分：(1030|970)", shown);
        Assert.Matches(@"label m_MyRecordLabel: (1勝 0敗|0勝 1敗)", shown);
    }

    /// <summary>56 and 58: choose a city, mine the advanced area, see the ranking, exchange the mineral for money.</summary>
    [Fact]
    public void MineralWarAndExchange()
    {
        string shown = Run("mine", "click m_MineralButton\nwait 1\nclick m_MC2\nwait 1\nclick m_MiningButton\nclick m_A3\nwait 1\nscreen\n"
            + "click m_Buttons0\nclick Rbutton\nwait 1\nclick m_ExchangeButton\nclick Exchange_1\nwait 1\nscreen\n");
        Assert.Contains("Get mineral : 15 , Get contribution : 3", shown);
        Assert.Contains("label m_rankLabel: 1 : mine / 2 / 3 - 15", shown);
        Assert.Contains("label Exchange_1: Money x1000  礦石 10", shown);
        Assert.Contains("label m_MainMoney: 11000", shown);
    }

    /// <summary>57: no guild, found one, find it in the search, open its member.</summary>
    [Fact]
    public void Guild()
    {
        string shown = Run("guild", "click m_GuildButton\nwait 1\nscreen\ntype m_NameInput Knights\nclick m_CreateBtn\nwait 1\n"
            + "click m_SearchBtn\nwait 1\nclick m_Members0\nwait 1\nscreen\n");
        Assert.Contains("label m_GuildLabel: 未加入公會", shown);
        Assert.Contains("label m_GuildLabel: Knights  Lv.1  成員：1", shown);
        Assert.Contains("label m_GuildLabels0: Knights  Lv.1", shown);
        Assert.Contains("label m_MemberName: guild", shown);
    }
}
