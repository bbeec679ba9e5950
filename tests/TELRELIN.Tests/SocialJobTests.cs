/*
 * Runs several accounts against the same server, one after another or, for the leader and helper,
 * at the same time, and checks the social features from both sides. A later run of an account logs
 * in with the Login script instead of creating a character. That way state written during one
 * account's run, such as friend requests or whispers, is read in another's. Last cuts the output
 * at the final dump of a window, so a check sees only its end state; when the window never showed,
 * LastIndexOf gives -1, Substring throws and the test fails.
 */
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>Jobs 66-70: mail, friends, the battle helper as a friend, chat, the map editor; two or three accounts on one server.</summary>
[Collection("jobs")]
public class SocialJobTests
{
    const string Login = "wait 3\nclick m_StartBtn\nwait 8\n";
    readonly JobFixture m_Jobs;
    public SocialJobTests(JobFixture jobs) { m_Jobs = jobs; }

    /// <summary>What the last screen of a run showed.</summary>
    static string Last(string output, string window) { return output.Substring(output.LastIndexOf("window " + window)); }

    [Fact]
    public void MailPagesReadClaimDelete()
    {
        string run = m_Jobs.Host(JobFixture.NewAccount("mail"), JobFixture.CreateCharacter("Mia")
            + "screen\nclick m_GiftBtnVer3\nwait 1\nclick m_RightArrow\nwait 1\nscreen\nclick m_LeftArrow\nclick m_ReadBtn\nwait 1\n"
            + "click m_ClickAllAward\nwait 1\nscreen\nclick m_YesBtn\nclick m_MailBG\nwait 1\nclick m_ReadBtn\nwait 1\nscreen\n"
            + "click m_MailDeleteBtn\nwait 1\nclick m_MailOKbBtn\nscreen\n");
        // Six new mails are shown; the claim below takes five, leaving one text mail that has
        // nothing to claim.
        Assert.Contains("label m_NewAward: 6", run);
        Assert.Contains("label m_Page: 2/2", run);
        Assert.Contains("label m_ContentLabel: Claimed 5 mails: 500 gold, 50 gems, 2 items, 10 stamina, equipment.", run);
        var money = Regex.Matches(run, @"m_MainMoney: (\d+)");
        // The first and last money labels differ by the 500 gold from the claimed mails.
        Assert.Equal(500, int.Parse(money[money.Count - 1].Groups[1].Value) - int.Parse(money[0].Groups[1].Value));
        // A text mail has nothing to claim: a tap opens it and nothing more comes.
        Assert.Contains("label m_MailContext: Rest at the inn before a long road, and keep your friends close.", run);
        // Once everything is claimed, the home screen has no mail badge.
        Assert.DoesNotContain("m_NewAward", Last(run, "MainScreen"));
        // This sender's mail was deleted last, so the final mail window no longer lists it.
        Assert.DoesNotContain("m_SenderName: Old Mara", Last(run, "MailWnd"));
        Assert.Contains("Welcome, traveller!", Last(run, "MailWnd"));
    }

    [Fact]
    public void FriendsSearchRequestAcceptRejectCancelGiftDelete()
    {
        string open = "click m_FriendBtnVer3\nwait 2\nscreen\n", ask = "click m_Search\nwait 1\nclick m_OKBtn\nwait 1\n";
        string a = JobFixture.NewAccount("friend"), b = JobFixture.NewAccount("friend"), c = JobFixture.NewAccount("friend");
        // A's friend ID is read from its own friend window, so the other accounts can search for
        // it.
        string idA = Regex.Match(m_Jobs.Host(a, JobFixture.CreateCharacter("Fay") + open), @"m_MyID: (\S+)").Groups[1].Value;
        // C sends A a request first, so A later has two pending requests.
        string runC = m_Jobs.Host(c, JobFixture.CreateCharacter("Fin") + open + "type m_IDInput " + idA + "\n" + ask);
        string idC = Regex.Match(runC, @"m_MyID: (\S+)").Groups[1].Value;
        // B searches an unknown ID, then sends A a request, then sends C one and withdraws it.
        string runB = m_Jobs.Host(b, JobFixture.CreateCharacter("Fox") + open + "type m_IDInput NOBODY\nclick m_Search\nwait 1\nscreen\n"
            + "click m_Buttons0\ntype m_IDInput " + idA + "\nclick m_Search\nwait 1\nscreen\nclick m_OKBtn\nwait 1\n"
            + "type m_IDInput " + idC + "\n" + ask + "click m_AddFriend\nwait 1\nclick m_DelAddFriendBtnIcon\nclick m_Buttons0\nwait 1\nscreen\n");
        Assert.Contains("label m_ContentLabel: No player has this ID.", runB);
        Assert.Contains("label m_PlayerName: Fay", runB);
        Assert.Contains("label m_FriendName: Fay", Last(runB, "MainScreen"));
        Assert.DoesNotContain("m_FriendName: Fin", Last(runB, "MainScreen"));

        string runA = m_Jobs.Host(a, Login + open + "click m_OtherInvite\nwait 1\nscreen\nclick m_YesBtnIcon\nwait 1\nclick m_NoBtnIcon\nwait 1\n"
            + "click m_FriendList\nwait 1\nclick m_GiftBtnIcon\nwait 1\nscreen\n");
        // Two requests, from C and from B, wait for A.
        Assert.Contains("label m_FriendRequest: 2", runA);
        // Yes on one request and No on the other leave A with Fox as its only friend and no
        // pending badge.
        Assert.Contains("label m_FriendName: Fox", Last(runA, "MainScreen"));
        Assert.Contains("Friends 1/10", Last(runA, "MainScreen"));
        Assert.DoesNotContain("m_FriendRequest", Last(runA, "MainScreen"));

        string again = m_Jobs.Host(b, Login + open + "click m_DelBtnIcon\nclick m_Buttons0\nwait 1\nscreen\n");
        // B sees A as a friend before deleting, and afterwards the count drops to 0.
        Assert.Contains("label m_FriendName: Fay", again);
        Assert.Contains("Friends 0/10", Last(again, "MainScreen"));
    }

    /// <summary>68: a support room's leader asks the helper of the battle to be a friend from the report; the helper gets the request.</summary>
    [Fact]
    public void BefriendBattleHelper()
    {
        string lobby = "wait 4\nclick m_Buttons0\nclick m_ActivityBtnVer3\nwait 4\n", leader = JobFixture.NewAccount("lead"), helper = JobFixture.NewAccount("help");
        // The leader's run goes on a background task so the helper can join its room meanwhile;
        // the leader's script waits 70 seconds before starting the battle.
        var lead = Task.Run(() => m_Jobs.Host(leader, JobFixture.CreateCharacter("Bea") + lobby + "click m_CreateNewRoomBtn\nwait 3\nclick m_SwitchActionModeBtns1\n"
            + "click Area_3003\nclick Stage_3003\nclick m_PublicBtn\nwait 2\nclick MapHeroObj(Clone)\nclick m_ApBtn\nwait 70\nclick m_StartBattleBtn\nwait 25\n"
            + "click Sprite2DShow(Clone)\nwait 3\nclick m_BackToTown\nscreen\nclick m_State2FriendS0\nwait 1\nscreen\nclick m_OKBtn\nwait 1\n"));
        GameServer.Player pl = null;
        // Polls once a second until the server has the leader's player in a battle room, or until
        // the leader's run has ended; that room's invite ID names the room button the helper taps.
        while ((pl == null || GameServer.BattleRoom.Of(pl) == null) && !lead.IsCompleted) { Thread.Sleep(1000); pl = GameServer.Store.Find(leader); }
        m_Jobs.Host(helper, JobFixture.CreateCharacter("Ned") + lobby + "click m_HelpBtn\nwait 3\nclick Room_" + pl.InviteId + "\nwait 1\nclick MapHeroObj(Clone)\nclick m_ApBtn\nwait 3\n");
        // Result blocks until the leader's run finishes.
        string run = lead.Result;
        Assert.Contains("label m_HeroName: Ned", Last(run, "BattleReportWin"));
        Assert.Contains("label m_PlayerName: Ned", Last(run, "AlertYesNoAddFriendWnd"));
        // The helper's next login shows the one friend request sent from the battle report.
        Assert.Contains("label m_FriendRequest: 1", m_Jobs.Host(helper, Login + "screen\n"));
    }

    [Fact]
    public void ChatWorldWhisperStickerProfile()
    {
        string x = JobFixture.NewAccount("chat"), y = JobFixture.NewAccount("chat"), chat = "click m_ChatBtn\nwait 2\n";
        string runX = m_Jobs.Host(x, JobFixture.CreateCharacter("Cat") + chat
            + "click m_TalkBtn\nwait 1\ntype m_TalkContext Hello all\nclick m_TalkBtn\nwait 2\nscreen\n");
        // X's world message must be its only own entry in the chat window.
        Assert.Single(Regex.Matches(Last(runX, "ChatWnd"), "MyTalkUnit"));
        // Y opens X's entry to see the profile and the friend dialog, cancels, whispers "Psst" to
        // Cat, then sends and views a sticker.
        string runY = m_Jobs.Host(y, JobFixture.CreateCharacter("Cid") + chat + "click OtherTalkUnit(Clone)\nwait 1\nscreen\nclick m_AddBtn\nwait 1\nscreen\n"
            + "click m_CancelBtn\nclick m_Close\ntype m_TalkTo Cat\ntype m_TalkContext Psst\nclick m_TalkBtn\nwait 1\n"
            + "click m_IconBtn\nclick PicUnit(Clone)\nclick m_ViewPic\nwait 2\nshow m_Expression\n");
        Assert.Contains("label m_Context: Hello all", runY);
        Assert.Contains("label m_OtherName: Cat", runY);
        Assert.Contains("label m_PlayerName: Cat", Last(runY, "AlertYesNoAddFriendWnd"));
        Assert.Contains("sprite thumbs_up", runY);
        string secret = "click m_SecretBtn\nwait 2\nscreen\n";
        Assert.Contains("label m_Context: Psst", Last(m_Jobs.Host(x, Login + chat + secret), "ChatWnd"));
        // The whisper tab of a third, unrelated account must not show the whisper.
        Assert.DoesNotContain("Psst", m_Jobs.Host(JobFixture.NewAccount("chat"), JobFixture.CreateCharacter("Cy") + chat + secret));
    }

    [Fact]
    public void MapEditorFromTitle()
    {
        string run = m_Jobs.Host(JobFixture.NewAccount("editor"), "wait 3\nclick m_MapEditerBtn\nwait 1\n"
            + "type m_InputMapAreaID 101\nclick m_GeMapAreaBtn\nwait 1\nscreen\n", "TELRELIN_MAPEDITER=1");
        Assert.Contains("window MapEditer(Clone)", run);
        Assert.Contains("label m_nameLabel: Forest Edge", run);
        // This run leaves out the TELRELIN_MAPEDITER=1 argument the first run passed, so the title
        // must show no editor button.
        Assert.DoesNotContain("m_MapEditerBtn", m_Jobs.Host(JobFixture.NewAccount("editor"), "wait 3\nscreen\n"));
    }
}
