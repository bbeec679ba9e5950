using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>Jobs 46-48, 54: activity and hero activity stages; a together room made, listed, joined by three (refused when missing), started by its leader; the encounter boss.</summary>
[Collection("jobs")]
public class StageJobTests
{
    readonly JobFixture m_Jobs;
    public StageJobTests(JobFixture jobs) { m_Jobs = jobs; }

    // A new player at the activity lobby; m_Buttons0 closes the login reward's alert.
    static string ToLobby(string name) { return JobFixture.CreateCharacter(name) + "wait 4\nclick m_Buttons0\nclick m_ActivityBtnVer3\nwait 4\n"; }

    [Fact]
    public void FightActivityStages()
    {
        string run = m_Jobs.Host(JobFixture.NewAccount("act"), ToLobby("Ann") + "click m_CreateNewRoomBtn\nwait 3\nscreen\n"
            + "click Area_3002\nwait 1\nscreen\nclick Stage_3002\nwait 2\nclick m_ApBtn\nwait 25\nclick Sprite2DShow(Clone)\nwait 3\nscreen\n"
            + "click m_Link1\nwait 4\nclick m_EncounterBtn\nwait 3\nscreen\n");
        Assert.Contains("label m_StageName: Harvest Fair", run);      // opened by this week's activity
        Assert.Contains("label m_HeroName: Dalia", run);              // the hero's own stages
        Assert.Contains("label m_StageName: Dalia's Second Test", run);
        Assert.Contains("label m_GetExp: +25", run);                  // won Dalia's First Test
        Assert.Contains("label m_BossHP: 700 / 700", run);            // an encounter boss appeared after the won battle
    }

    [Fact]
    public void TogetherRoom()
    {
        string leader = JobFixture.NewAccount("lead"), helper = JobFixture.NewAccount("help"), code = null;
        var lead = Task.Run(() => m_Jobs.Host(leader, ToLobby("Lea") + "click m_CreateNewRoomBtn\nwait 3\nclick m_SwitchActionModeBtns2\nclick Area_3004\n"
            + "click Stage_3004\nclick m_PublicBtn\nwait 2\nclick MapHeroObj(Clone)\nclick m_ApBtn\nwait 100\nscreen\nclick m_StartBattleBtn\nwait 25\nclick Sprite2DShow(Clone)\nwait 3\nscreen\n"));
        // the helper waits in the lobby and types the room's code the moment the room is made (the leader's window still loads)
        var help = Task.Run(() => m_Jobs.Host(helper, ToLobby("Hal"), null, () =>
        {
            GameServer.Player pl = null;
            while ((pl == null || GameServer.BattleRoom.Of(pl) == null) && !lead.IsCompleted) { Thread.Sleep(100); pl = GameServer.Store.Find(leader); }
            code = pl.InviteId;
            return "type m_InputRoomNameLabel " + code + "\nclick m_EnterRoomBtn\nwait 1\nclick MapHeroObj(Clone)\nclick m_ApBtn\nwait 135\nclick Sprite2DShow(Clone)\nwait 3\nscreen\n";
        }));
        while ((GameServer.Store.Find(helper) == null || GameServer.Store.Find(helper).Guesting == null) && !help.IsCompleted) Thread.Sleep(1000);
        string other = m_Jobs.Host(JobFixture.NewAccount("late"), ToLobby("Lou") + "type m_InputRoomNameLabel NOPE\nclick m_EnterRoomBtn\nwait 1\nscreen\n"
            + "click m_Buttons0\nclick m_HelpBtn\nwait 3\nclick m_SwitchActionModeBtns2\nwait 1\nscreen\nclick Room_" + code
            + "\nwait 1\nclick MapHeroObj(Clone)\nclick m_ApBtn\nwait 100\nclick Sprite2DShow(Clone)\nwait 3\nscreen\n");
        Assert.Contains("label m_ContentLabel: No room by that name.", other);
        string l = lead.Result, h = help.Result;
        Assert.Contains("label m_JoinLabel: ", l);                       // the room waits for players
        Assert.Contains("label m_StageName: Bonfire Square", other);    // the room, listed
        Assert.Contains("label m_nameLabel: Hal", l);                    // three players in the room, the first joined at once
        Assert.Contains("label m_nameLabel: Lou", l);
        Assert.Contains("label m_GetExp: +25", l);                      // the leader started it; all three won
        Assert.Contains("label m_GetExp: +25", h);
        Assert.Contains("label m_GetExp: +25", other);
    }

    [Fact]
    public void EncounterBossFromLoginBeatenWithTheKey()
    {
        // a player whose encounter boss, met in an earlier session, is still here at 350 HP: the home screen has it
        // from the login; beaten with the key
        string account = JobFixture.NewAccount("enc");
        lock (GameServer.Store.Lock)
        {
            GameServer.Player pl = GameServer.Store.Create(account, "Eve" + (account.GetHashCode() & 0xFFFF), 1);
            pl.Encounter = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_ENCOUNTERBATTLE_DATA { lPlayerID = pl.Id, uMapAreaID = 7001,
                iBossHP = 350, lEndTime = System.DateTime.Now.AddHours(1).Ticks };
        }
        string run = m_Jobs.Host(account, "wait 3\nclick m_StartBtn\nwait 8\nwait 4\nclick m_Buttons0\nclick m_EncounterBtn\nwait 3\nscreen\n"
            + "click m_StageObj\nwait 2\nclick MapHeroObj(Clone)\nclick m_ApBtn\nwait 1\nclick m_Buttons0\nwait 25\nclick m_GetAwardBtn\nwait 2\nscreen\n");
        Assert.Contains("label m_BossHP: 350 / 700", run);         // from the login
        Assert.Contains("label m_KeyNum: 1", run);
        Assert.Contains("label m_WinBossName: Wandering Ogre", run); // beaten with the key
        Assert.Contains("label m_ContentLabel: Money +500, Hero Crystal x1", run);
    }
}
