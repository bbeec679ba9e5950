/*
 * Runs shop scripts for new players who start at the home screen with 100 points. Each test checks
 * both the text the fixture returns and the server's stored player, through GameServer.Store.Find.
 * Point costs are read off the point labels after each step, and Count counts lines that end in
 * exactly a given text.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs 39-44: draws, their odds, box expansion, buying points (unpaid), the association shop.</summary>
[Collection("jobs")]
public class ShopJobTests
{
    readonly JobFixture m_Jobs;
    public ShopJobTests(JobFixture jobs) { m_Jobs = jobs; }

    const string Draw = "click m_DrawBtnVer3\nwait 3\n";
    /// <summary>From the draw shop back home, then the hero list (its count and box limit).</summary>
    const string HeroList = "click m_Buttons1\nclick m_DisAbleObj8\nwait 2\nclick m_HeroBtnVer3\nwait 2\nclick m_HeroWndBtn\nwait 2\nscreen\n";

    /// <summary>A new player (100 points) at the home screen, then the script; the alert the loading
    /// overlay leaves while the home screen's first requests go unanswered is closed if shown.</summary>
    string Home(string account, string script)
    {
        // The name comes from the account string's hash masked to 20 bits (0 to 1048575), so it is
        // "S" plus at most seven digits.
        return m_Jobs.Host(account, JobFixture.CreateCharacter("S" + (account.GetHashCode() & 0xFFFFF))
            + "wait 11\nclick m_Buttons0\nwait 1\n" + script);
    }

    /// <summary>The login boards (month, streak) close, so their buttons leave the screen.</summary>
    const string CloseLoginBoards = "click m_Close\nwait 2\nclick m_Buttons0\nclick m_Black\n";

    /// <summary>
    /// The pattern is the escaped text plus a newline, so "button m_HeroCard(Clone)" does not also
    /// count a longer line that merely starts with it.
    /// </summary>
    static int Count(string text, string line) { return Regex.Matches(text, Regex.Escape(line) + "\n").Count; }

    [Fact]
    public void Job39_DrawTenHeroesThenTooFewPointsForOne()
    {
        string account = JobFixture.NewAccount("draw");
        string o = Home(account, CloseLoginBoards + Draw + "click m_LotteryTen\nclick m_Buttons0\nwait 6\nclick m_SkipBtn\nwait 1\nscreen\n"
            + "click m_ConfirmButton\nwait 1\nclick m_DisAbleObj8\nwait 2\nclick m_LotteryOne\nclick m_Buttons0\nwait 2\nscreen\n" + HeroList);
        Assert.Equal(11, Count(o, "button m_HeroCard(Clone)"));
        // The ten-hero draw took all 100 starting points, so the later single draw must fail with
        // the not-enough-points message.
        Assert.Contains("label m_MainPoint: 0", o);
        Assert.Contains("You do not have enough points.", o);
        // The hero list's count must match the server's stored hero count, out of a box limit of
        // 50.
        Assert.Contains("label m_NumLabel: " + GameServer.Store.Find(account).Heros.Count + "/50", o);
    }

    [Fact]
    public void Job40_DrawOneEquipment()
    {
        string o = Home(JobFixture.NewAccount("equip"), Draw + "click ShopPage_1\nclick m_LotteryOne\nclick m_Buttons0\nwait 6\nclick m_SkipBtn\nwait 3\nscreen\n");
        Assert.Equal(1, Count(o, "button m_EquipCard(Clone)"));
        // One equipment draw leaves 50 of the 100 points.
        Assert.Contains("label m_MainPoint: 50", o);
    }

    [Fact]
    public void Job41_OddsOfHeroAndEquipmentDraws()
    {
        string o = Home(JobFixture.NewAccount("odds"), Draw + "click m_ProbabilityBtn\nwait 2\nscreen\nclick m_CloseBtn\nclick ShopPage_1\nclick m_ProbabilityBtn\nwait 2\nscreen\n");
        Assert.Contains("label m_ContentLabel: ★  100%   Aldric   Brenna", o);
        Assert.Contains("label m_ContentLabel: ★  100%   Iron Sword", o);
    }

    [Fact]
    public void Job42_ExpandHeroAndEquipmentBoxes()
    {
        string o = Home(JobFixture.NewAccount("box"), Draw + "click m_BuyHeroLimitBtn\nclick m_Buttons0\nwait 2\nscreen\nclick m_Buttons0\n"
            + "click m_BuyEquipLimitBtn\nclick m_Buttons0\nwait 2\nscreen\nclick m_Buttons0\n" + HeroList);
        Assert.Contains("The hero box now has 5 extra places", o);
        Assert.Contains("The equipment box now has 5 extra places", o);
        // Both box expansions together took 20 points: 100 becomes 80.
        Assert.Contains("label m_MainPoint: 80", o);
        // Searches from the first hero-list count onward, where the limit must read 55: the 50
        // plus 5 extra places.
        Assert.Contains("/55", o.Substring(o.IndexOf("label m_NumLabel: ")));
    }

    [Fact]
    public void Job43_BuyingPointsAsksTheLimitIsNotPaidAndAddsNone()
    {
        string account = JobFixture.NewAccount("charge");
        string o = Home(account, "click m_ShopBtnVer3\nwait 2\nclick Charge_points_60\nclick m_Buttons0\nwait 7\nscreen\n");
        Assert.Contains("label m_ContentLabel: The purchase did not go through. No points were added.", o);
        Assert.Contains("label m_PointLabel: 100", o);
        // Free and paid points must still add up to the starting 100.
        Assert.Equal(100, GameServer.Store.Find(account).FreePoints + GameServer.Store.Find(account).Points);
        Assert.NotNull(GameServer.Store.Find(account).IabLimit);   // the purchase limit was asked before billing
    }

    [Fact]
    public void Job44_AssociationShopBuyAndRefresh()
    {
        string account = JobFixture.NewAccount("assoc");
        string o = Home(account, "click m_TownBtnVer3\nwait 5\nclick m_BuildButtonObjects8\nwait 3\nscreen\nclick ItemUnit(Clone)\nscreen\n"
            + "click m_Buttons0\nwait 2\nscreen\nclick m_RefreshButton\nclick m_Buttons0\nwait 2\nscreen\n");
        // As the asserts below read it, shop[3] is the screen after the purchase and shop[4] is
        // the screen after the refresh.
        string[] shop = o.Split("window AssociationWnd");
        MatchCollection money = Regex.Matches(o, "label m_MainMoney: (\\d+)");
        int price = int.Parse(Regex.Match(o, "Pay (\\d+) gold for ").Groups[1].Value);
        // The last money shown must equal the first minus the price parsed from the "Pay N gold
        // for" prompt.
        Assert.Equal(int.Parse(money[0].Groups[1].Value) - price, int.Parse(money[money.Count - 1].Groups[1].Value));
        Assert.Contains("label m_SelectLabel: Sold", shop[3]);
        Assert.Contains("label m_MainPoint: 0", o.Substring(o.LastIndexOf("window MainScreen")));
        // A refresh must change the list of prices.
        Assert.NotEqual(Prices(shop[3]), Prices(shop[4]));
    }

    /// <summary>
    /// Joins every price label line of a screen into one string, so two screens can be compared.
    /// </summary>
    static string Prices(string screen) { return string.Concat(Regex.Matches(screen, "m_PriceLabel: .*")); }
}
