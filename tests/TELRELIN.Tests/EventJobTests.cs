using Xunit;

/// <summary>Jobs 51-58: tower, world bosses, arena, mineral war, guild, mineral exchange (issue 15).</summary>
[Collection("jobs")]
public class EventJobTests
{
    readonly JobFixture m_Jobs;
    public EventJobTests(JobFixture jobs) { m_Jobs = jobs; }

    string Run(string job, string script)
    {
        return m_Jobs.Host(JobFixture.NewAccount(job), JobFixture.CreateCharacter(job) + script);
    }

    /// <summary>52: the world boss window shows the shared boss at full HP.</summary>
    [Fact]
    public void WorldBoss()
    {
        string shown = Run("boss", "click m_WorldBossBtn\nwait 3\nscreen\n");
        Assert.Contains("label m_BossHPNum: 50000 / 50000", shown);
    }

    /// <summary>53: the event boss banner opens the event boss window.</summary>
    [Fact]
    public void EventWorldBoss()
    {
        string shown = Run("evboss", "click m_BannerPicS2\nwait 3\nscreen\n");
        Assert.Contains("label m_StageNameLabel: Festival Square", shown);
        Assert.Contains("label m_BossHPNum: 30000 / 30000", shown);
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
}
