/*
 * End-to-end tests that run the game host on a scripted account and assert on the text it prints.
 * JobFixture.Host takes an account and a script of newline-separated commands (wait, click with an
 * optional index, type, key, show, screen), plays it, and returns the printed output. Each test
 * starts from JobFixture.NewAccount, and usually from JobFixture.CreateCharacter, then chains the
 * Login and Menu fragments to reach a screen. The "jobs" collection makes these tests share the
 * fixture and keeps xUnit from running them in parallel with each other. Server-side state can be
 * set between runs through Player.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>Jobs 3-6, 8-16: account, home header, profile, menu and information.</summary>
[Collection("jobs")]
public class AccountJobTests
{
    /// <summary>
    /// Logs in again on an account that already has a character: it waits for the title, clicks
    /// start, then gives the home screen 8 seconds to load.
    /// </summary>
    const string Login = "wait 3\nclick m_StartBtn\nwait 8\n";
    /// <summary>
    /// Appended once the home screen is up; the "click SettingObj(Clone) N" steps that follow pick
    /// an entry from the list it opens.
    /// </summary>
    const string Menu = "click m_DisAbleObj6\nwait 2\n";
    readonly JobFixture m_Jobs;
    public AccountJobTests(JobFixture jobs) { m_Jobs = jobs; }

    /// <summary>Sets the player's state on the server, as play would have left it.</summary>
    static void Player(string account, Action<GameServer.Player> set)
    {
        // The callback runs while GameServer.Store.Lock is held, so the edit is made under the
        // store's own lock object and not halfway through another access that takes it.
        lock (GameServer.Store.Lock) set(GameServer.Store.Find(account));
    }

    /// <summary>
    /// Checks only that each text occurs somewhere in the output; their order and how often they
    /// occur are not checked.
    /// </summary>
    static void Shows(string output, params string[] texts)
    {
        foreach (string text in texts)
            Assert.Contains(text, output);
    }

    [Fact]
    public void IssueTransferCodeThenRestoreWithIt()
    {
        // Sets a transfer code on a new character, enters password pw42 and ends with a screen
        // dump that should contain the issued ID.
        string issued = m_Jobs.Host(JobFixture.NewAccount("code"), JobFixture.CreateCharacter("Kit") + Menu
            + "click SettingObj(Clone) 6\nwait 1\nclick m_ContinueCodeWndOKBtn\nwait 2\n"
            + "type m_ContinueCodeWndPassword pw42\nclick m_ContinueCodeWndOKBtn\nwait 2\nscreen\n");
        // Exactly one confirmation must appear, so the first OK, pressed before the password is
        // typed, must not set the code.
        Assert.Single(Regex.Matches(issued, "Your transfer code is set"));
        // Takes the ID from the dumped label line; with no match the group is empty, and the
        // restore below then fails its asserts.
        string id = Regex.Match(issued, "m_ContinueCodeWndInviteCode: (\\S+)").Groups[1].Value;

        // A format template: {0} is the password. The trailing m_Buttons0 click closes the result
        // dialog.
        string enter = "click m_ContinueCodeBtn\nwait 1\ntype m_ContinueCodeID " + id + "\ntype m_ContinueCodePassWord {0}\n"
            + "click m_ContinueCodeOKBtn\nwait 1\nclick m_Buttons0\n";
        // A second account with no character enters the ID, first with a wrong password, then with
        // pw42; the wait 9 lets the restored home screen load.
        string restored = m_Jobs.Host(JobFixture.NewAccount("phone"), "wait 3\n" + string.Format(enter, "wrong1")
            + "wait 3\nscreen\nclick m_Buttons0\n" + string.Format(enter, "pw42") + "wait 9\nscreen\n");
        Shows(restored,
            "That transfer ID and password do not match.",
            "label m_MainName: Kit");
        // Had the restore failed, the phone account would land on character creation, so that
        // window must never appear.
        Assert.DoesNotContain("CreateCharacterWnd", restored);
    }

    [Fact]
    public void RedeemSerialCodes()
    {
        // The template for one attempt: it types the code, submits, dumps the screen and closes
        // the dialog, so three attempts can be chained.
        string redeem = "type m_GetVitemWndCardNo {0}\nclick m_GetVitemWndOKBtn\nwait 2\nscreen\nclick m_Buttons0\n";
        // The three codes are NOSUCH, the lowercase code and then the uppercase one. Together they
        // must give an invalid message, one reward and an already-used message. Money 16000 is the
        // starting 11000 plus the 5000 reward.
        string output = m_Jobs.Host(JobFixture.NewAccount("serial"), JobFixture.CreateCharacter("Vox") + Menu
            + "click SettingObj(Clone) 7\nwait 1\n" + string.Format(redeem, "NOSUCH") + string.Format(redeem, "welcome2026")
            + string.Format(redeem, "WELCOME2026"));
        Shows(output,
            "That serial code is not valid.",
            "label m_ContentLabel: Money +5000. Points +50.",
            "label m_MainMoney: 16000",
            "You have used that serial code already.");
    }

    [Fact]
    public void SecondLoginDropsTheFirstWithANoteAndBackToTitle()
    {
        // Both logins below use this one account, which must already have a character.
        string account = JobFixture.NewAccount("kick");
        m_Jobs.Host(account, JobFixture.CreateCharacter("Nia"));
        // Every dialog is closed at the end: the unanswered requests of other jobs may add a timeout dialog.
        Task<string> first = Task.Run(() => m_Jobs.Host(account, "wait 3\nclick m_StartBtn\nwait 20\nscreen\n"
            + "click m_Buttons0\nclick m_Buttons0\nclick m_Buttons0\nwait 2\nscreen\n"));
        // The first host runs on a pool thread; 6 seconds is past its wait 3 and start click, so
        // it is logged in before the second login begins.
        Thread.Sleep(6000);
        m_Jobs.Host(account, Login);
        // Result blocks until the first host's whole script, including its wait 20, has finished.
        string output = first.Result;
        Assert.Contains("This account has logged in on another device.", output);
        int lost = output.LastIndexOf("The connection to the server was lost.");
        // LastIndexOf gives -1 if the message is missing, and the output is passed as the failure
        // text.
        Assert.True(lost > 0, output);
        // Only the output after the last lost-connection message is checked: it must be back at
        // the title and never on the home screen.
        string last = output.Substring(lost);
        Assert.Contains("window TitleWnd", last);
        Assert.DoesNotContain("window MainScreen", last);
    }

    [Fact]
    public void HeaderShowsStateAndRefillsStaminaWithPoints()
    {
        string account = JobFixture.NewAccount("ap");
        m_Jobs.Host(account, JobFixture.CreateCharacter("Ode"));
        // Sets AP to 5, the last AP time 10 minutes back, money to 1234 and free points to 5,
        // written before the next login reads them.
        Player(account, p => { p.Ap = 5; p.LastApTime = DateTime.Now.AddMinutes(-10).Ticks; p.Money = 1234; p.FreePoints = 5; });
        // Tries to refill with 5 points, redeems WELCOME2026 for 50 more, then refills again: 5 +
        // 50 - 10 = 45 points remain and AP is full at 30/30.
        string output = m_Jobs.Host(account, Login + "screen\nclick m_APResumeBtn\nwait 1\nscreen\nclick m_Buttons0\n" + Menu
            + "click SettingObj(Clone) 7\nwait 1\ntype m_GetVitemWndCardNo WELCOME2026\nclick m_GetVitemWndOKBtn\nwait 2\n"
            + "click m_Buttons0\nclick m_BlackBtn\nwait 1\nclick m_APResumeBtn\nwait 1\nscreen\nclick m_Buttons0\nwait 3\nscreen\n");
        Shows(output,
            "label m_MainMoney: 1234",
            "label m_MainAP: 5/30");
        // With the AP time set back 10 minutes, the timer must read 19 minutes and any seconds.
        Assert.Matches("m_MainAddTime: 19:\\d\\d", output);
        Shows(output,
            "You do not have enough points.",
            "Spend 10 points to refill your stamina?",
            "label m_MainAP: 30/30",
            "label m_MainPoint: 45");
    }

    [Fact]
    public void EditProfileIntroAndLeaderPicture()
    {
        string account = JobFixture.NewAccount("intro");
        // The first intro is rejected with "cannot be used"; after its dialog is closed, the
        // second is saved.
        string edit = m_Jobs.Host(account, JobFixture.CreateCharacter("Pim") + "click m_SelfDataBtn\nwait 1\nclick m_Edit\n"
            + "type m_EditIntro you idiot\nclick m_EditOK\nwait 1\nscreen\nclick m_Buttons0\ntype m_EditIntro Hello there\nclick m_EditOK\nwait 2\nscreen\n");
        Shows(edit,
            "cannot be used",
            "Your introduction was saved.");
        // A fresh login proves the name and intro persisted. It shows m_HeroLeader before and
        // after picking HeroUnit(Clone) 2 as leader, then sends a chat line and opens it.
        string again = m_Jobs.Host(account, Login + "click m_SelfDataBtn\nwait 1\nscreen\nshow m_HeroLeader\nclick m_ChatBtn\nwait 2\n"
            + "click m_SetBtn\nwait 1\nclick HeroUnit(Clone) 2\nclick m_SetChatHeroBtn\nwait 2\nscreen\nshow m_HeroLeader\n"
            + "click m_TalkBtn\nwait 1\ntype m_TalkContext Hi\nclick m_TalkBtn\nwait 2\nclick MyTalkUnit(Clone)\nwait 2\nscreen\n");
        // The two m_HeroLeader lines differ only in x, -450 against -460, which shows the leader
        // picture changed.
        Shows(again,
            "label m_PlayerName: Pim",
            "label m_Intro: Hello there",
            "object m_HeroLeader width 100 atlas face sprite large-1 x -450",
            "Leader picture,Changed",
            "object m_HeroLeader width 100 atlas face sprite large-1 x -460",
            "label m_HeroName: Corin\n  button m_TeamHeros3\n  button m_ExitBtn");   // own chat line: the last party used
    }

    [Fact]
    public void MenuNewsHelpSettingsAndQuit()
    {
        // The first clicks close login dialogs. Escape asks to quit and m_Buttons1 answers it,
        // after which the menu is opened for news, help (battle page 2 of 3) and settings, where
        // one BGM step takes the bar to 162.
        string output = m_Jobs.Host(JobFixture.NewAccount("menu"), JobFixture.CreateCharacter("Quin") + "click m_Buttons0\nclick m_Close\nwait 2\nclick m_Buttons0\nclick m_Black\nkey Escape\nwait 1\nscreen\nclick m_Buttons1\n"
            + "show m_BannerPicS0\n" + Menu
            + "screen\nclick SettingObj(Clone) 1\nwait 1\nclick BannerLargeObj(Clone) 2\nscreen\nclick m_BannerLargeBackBtn\n"
            + "click SettingObj(Clone) 2\nwait 1\nclick m_BattleExplanationButton\nwait 1\nclick m_PageRightButton\nscreen\n"
            + "click m_BlackBtn\nwait 1\nclick m_SettingButton\nwait 1\nclick m_BGMAddButton\nclick m_CloseButton\n"
            + "click m_SettingButton\nwait 1\nshow m_BGMVolumeBar\nclick m_CloseButton\nkey Escape\nwait 1\nclick m_Buttons0\nwait 1\nscreen\n");
        Shows(output,
            "label m_SettingNameLabel: Transfer code",
            "object m_BannerPicS0 width 100 atlas government sprite 1",
            "label m_Title: New heroes",
            "label m_PartLabel: Battle 2/3",
            "object m_BGMVolumeBar width 162",
            "label m_ContentLabel: Quit the game?");
        // Escape asks again after No, and its Yes ends the host: the screen after it prints nothing.
        Assert.Matches(@"object m_BGMVolumeBar width 162.*\n\z", output);
    }
}
