/*
 * Scripted end-to-end tests of the equipment screens, the bag and item drops. Each test goes
 * through Run, which creates a fresh account and character so that no state carries over between
 * tests, then appends its own clicks. The asserts read label lines from the output, which contains
 * the screen dumps taken along the way.
 */
using Xunit;

/// <summary>Jobs 29-38: the equipment hub, list and details, merge, rank up, exceed, sell, dismantle; items from the bag and where they drop.</summary>
[Collection("jobs")]
public class EquipJobTests
{
    readonly JobFixture m_Jobs;
    public EquipJobTests(JobFixture jobs) { m_Jobs = jobs; }

    /// <summary>A new character on the home screen; the loading notice of requests no one answers yet is closed.</summary>
    string Run(string job, string script)
    {
        // The character is named after the job with "1" appended; the wait 8 and the m_Buttons0
        // click clear the home-screen notice before the script starts.
        return m_Jobs.Host(JobFixture.NewAccount(job), JobFixture.CreateCharacter(job + "1") + "wait 8\nclick m_Buttons0\n" + script);
    }

    [Fact]
    public void ListLockAndDetails()
    {
        // Opens the list, locks the first piece and views its details, reopens the list to lock
        // EquipUnit(Clone) 5, then opens the sale and lets it auto-select.
        string o = Run("eql", "click m_EquipBtnVer3\nwait 1\nclick m_EquipWndBtn\nwait 2\nscreen\nclick m_LockBtn\nwait 2\nscreen\nclick m_InfoBtn\nwait 2\nscreen\n"
            + "click m_DisAbleObj7\nwait 2\nclick m_EquipBtnVer3\nwait 1\nclick m_EquipWndBtn\nwait 2\nclick EquipUnit(Clone) 5\nwait 1\nclick m_LockBtn\nwait 2\n"
            + "click m_DisAbleObj8\nwait 2\nclick m_EquipSellBtn\nwait 2\nclick m_AutoSelectButton\nwait 1\nscreen\n");
        // A new character starts with 6 pieces out of a 50 limit.
        Assert.Contains("label m_NumLabel: 6/50", o);
        Assert.Contains("label m_LockLabel: Locked", o);
        Assert.Contains("label m_EquipComment: A plain sword of good iron.", o);
        Assert.Contains("label m_EquipEXP: 0/40", o);
        // the sale's auto-pick takes the one free piece that is not locked
        Assert.Contains("label m_SellCount: 1/10", o);
    }

    [Fact]
    public void MergeFeedsExpAndUsesUpTheMaterial()
    {
        // Pressing merge with nothing chosen gives a prompt. After a material is picked, the merge
        // runs and the final dump shows the material picker again.
        string o = Run("eqm", "click m_EquipBtnVer3\nwait 1\nclick m_EquipWndBtn\nwait 2\nclick m_InfoBtn\nwait 1\nclick m_MergeBtn\nwait 1\n"
            + "click m_MergeOKBtn\nwait 1\nscreen\nclick m_Buttons0\nclick m_MergeEquipObj\nwait 1\nclick EquipUnit(Clone)\nclick m_OKBtn\nwait 1\n"
            + "click m_MergeOKBtn\nwait 5\nscreen\nclick m_Buttons0\nclick m_MergeEquipObj\nwait 1\nscreen\n");
        Assert.Contains("Choose the equipment to feed first.", o);
        // 40 exp takes the piece from level 1 to 2 of 10, and one fewer piece remains to pick
        // from.
        Assert.Contains("Merged. Exp 0 -> 40.", o);
        Assert.Contains("label m_EquipLevel: LV.2/10", o);
        Assert.Contains("label m_EquipNum: 1/50", o);
    }

    [Fact]
    public void RankUpTakesMaterialsAndRaisesTheLimit()
    {
        string o = Run("eqr", "click m_EquipBtnVer3\nwait 1\nclick m_EquipWndBtn\nwait 2\nclick m_InfoBtn\nwait 1\nclick m_RankUpBtn\nwait 1\nscreen\n"
            + "click m_RankUpOKBtn\nclick m_Buttons0\nwait 3\nscreen\n");
        // The first dump is taken before the rank up and the second after it; the level limit
        // rises from 10 to 20.
        Assert.Contains("label m_Num: 5/2", o);
        Assert.Contains("label m_EquipLevel: LV.1/20", o);
        Assert.Contains("label m_Num: 3/4", o);
    }

    [Fact]
    public void SellPaysThePriceAndRemovesThePiece()
    {
        string o = Run("eqs", "click m_EquipBtnVer3\nwait 1\nclick m_EquipSellBtn\nwait 2\nclick EquipUnit(Clone)\nclick m_OKBtn\nwait 1\n"
            + "click m_CheckOKBtn\nwait 3\nscreen\nclick m_Buttons0\nclick m_DisAbleObj7\nwait 2\nscreen\n");
        // The sale adds 100 to the starting 11000, giving 11100.
        Assert.Contains("Sold 1 for 100 gold.", o);
        Assert.Contains("label m_EquipNum: 1/50", o);
        Assert.Contains("label m_MainMoney: 11100", o);
    }

    [Fact]
    public void ElementIsGivenThenRolledAgain()
    {
        string o = Run("eqe", "click m_EquipBtnVer3\nwait 1\nclick m_EquipElementBtn\nwait 2\nclick EquipUnit(Clone)\nwait 1\nscreen\n"
            + "click m_GetElementBtn\nclick m_Buttons0\nwait 3\nclick m_EquipElementAgain\nclick m_Buttons0\nwait 3\nscreen\n");
        // Giving an element appends its name, here Dark, to the equipment name.
        Assert.Contains("label m_EquipName: Iron Sword-Dark", o);
        Assert.Contains("label m_EquipElementAgainCost: 10", o);
        // The reroll's attack value is random, so only its form is matched: two values in the
        // teens.
        Assert.Matches(@"Element attack 1\d -> 1\d\.", o);
    }

    [Fact]
    public void BagOpensABoxAndTurnsShardsIntoEquipmentThatTheHubExceedsAndRanksUp()
    {
        // Uses the first bag item three times, then exceeds the first piece twice in the hub and
        // ranks up the first piece in the list.
        string o = Run("eqi", "click m_ItemButton\nwait 2\nclick ItemUnit(Clone)\nclick m_UseItemBtn\nwait 3\nscreen\nclick m_Buttons0\n"
            + "click ItemUnit(Clone)\nclick m_UseItemBtn\nwait 3\nscreen\nclick m_Buttons0\nclick ItemUnit(Clone)\nclick m_UseItemBtn\nwait 3\nscreen\n"
            + "click m_Buttons0\nclick m_DisAbleObj7\nwait 2\nclick m_EquipBtnVer3\nwait 1\nclick m_EquipExceedBtn\nwait 2\nclick EquipUnit(Clone)\nwait 1\n"
            + "click m_ExceedOKBtn\nwait 3\nscreen\nclick m_Buttons0\nclick m_ExceedOKBtn\nwait 3\nscreen\n"
            + "click m_Buttons0\nclick m_DisAbleObj7\nwait 2\nclick m_EquipBtnVer3\nwait 1\nclick m_EquipWndBtn\nwait 2\nclick EquipUnit(Clone)\nwait 1\n"
            + "click m_InfoBtn\nwait 1\nclick m_RankUpBtn\nwait 1\nscreen\nclick m_RankUpOKBtn\nclick m_Buttons0\nwait 3\nscreen\n");
        Assert.Contains("Opened: Bow Shard Equipment:Hunting Bow.", o);
        Assert.Contains("Opened: Small Chest Items: Forge Coke. Hero Crystal.  Gold: 300.", o);
        // the page makes Dalia's own piece; the exceed takes the new player's 10 seals, a second one finds none
        Assert.Contains("Opened: Hymnal Page Equipment:Dalia's Hymnal.", o);
        Assert.Contains("label m_ContentLabel: Dalia's Hymnal can now reach level 15.", o);
        Assert.Contains("label m_EquipLevel: LV.1/15", o);
        // The second exceed fails because the first one used up all 10 seals.
        Assert.Contains("label m_ContentLabel: Not enough Oath Seal: an exceed takes 10.", o);
        // her own piece ranks up with the materials of its own rows (13101 + rank - 1)
        Assert.Contains("label m_Num: 7/3", o);
        Assert.Contains("label m_EquipLevel: LV.1/25", o);
    }

    [Fact]
    public void WorkshopDismantlesForMaterials()
    {
        // the piece shown first is worn: refused; then the free Hunting Bow
        string o = Run("eqw", "click m_TownBtnVer3\nwait 6\nclick m_BuildButtonObjects4\nwait 3\nclick m_OKBtn\nwait 1\nclick m_Buttons0\nwait 2\nscreen\nclick m_Buttons0\n"
            + "click EquipUnit(Clone) 5\nclick m_OKBtn\nwait 1\nscreen\n"
            + "click m_Buttons0\nwait 3\nscreen\nclick m_ResultOKBtn\nwait 1\nscreen\n");
        Assert.Contains("label m_ContentLabel: A hero wears this equipment: take it off first.", o);
        Assert.Contains("label m_ContentLabel: Dismantle Hunting Bow for 100 gold?", o);
        // The result view starts at the break-name label; Substring throws if the label never
        // appears.
        string result = o.Substring(o.IndexOf("label m_BreakEquipName: Hunting Bow"));
        // Counts material buttons only up to the next window line, so that the list after it is
        // not counted; without a later window, Remove throws and the test fails.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(result.Remove(result.IndexOf("window")), "button ItemUnit").Count);
        Assert.Contains("label m_ItemNum: Free equipment　1/5", o);
    }

    [Fact]
    public void FindWhereAnItemDropsAndStartThatStage()
    {
        // Clears stage 3001 to get a drop, opens a story entry by the path m_StoryS0/m_ItemIcon,
        // and uses Find to return to the stage that drops it.
        string o = Run("eqf", "click m_ActivityBtnVer3\nwait 4\nclick m_CreateNewRoomBtn\nwait 3\nclick Area_3001\nclick Stage_3001\nwait 2\nclick m_ApBtn\nwait 25\n"
            + "click Sprite2DShow(Clone)\nwait 3\nclick m_Link1\nwait 6\nclick m_BuildButtonObjects6\nwait 2\nclick m_StoryBtn\nwait 1\nclick m_StoryS0/m_ItemIcon\nwait 1\n"
            + "click m_FindBtn\nwait 3\nscreen\nclick Stage_3001\nwait 2\nclick m_ApBtn\nwait 8\nscreen\n");
        Assert.Contains("label m_ItemNameLabel: Sweet Bun", o);
        Assert.Contains("label m_StageName: Scarecrow Field", o);
        // The battle window must follow the last home screen, so the stage started from the find
        // link.
        Assert.Contains("window BattleWnd", o.Substring(o.LastIndexOf("window MainScreen")));
    }
}
