/*
 * Unit tests of PlayerParams that fill it directly from protocol messages, without a server, and
 * check lookups, replacement by unique ID and the tutorial flag groups.
 */
using TELRELIN.Data;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;
using TUTOR_FLAG = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SendTutorFlag.TUTOR_FLAG;

public class PlayerParamsTests
{
    /// <summary>
    /// Every piece shares equipment ID 1; only the unique ID and the level vary.
    /// </summary>
    static DB_EQUIP_DATA Equip(long uid, byte level) { return new DB_EQUIP_DATA { lUniqueID = uid, uEquipID = 1, cLevel = level }; }

    [Fact]
    public void LoginRepliesFillTheModel()
    {
        var p = new PlayerParams();
        var self = new M2C_SelfData { login_id = 7, pName = "Ann", pInviteId = "inv7", lPoints = 30, lFreePoints = 12, lTutorFlag = 0x1FF, Map = new uint[] { 110 } };
        self.ResourcesData = new M2C_Resources { level = 3, exp = 250, money = 900, ap = 20 };
        p.LoadSelfData(self);
        p.AddHero(new[] { new DB_HERO_DATA { lUniqueID = 11, heroID = 101, lEquipUID = 21 } });
        p.UpdateEquip(new[] { Equip(21, 1), Equip(22, 1) });
        p.UpdateItemData(new[] { new DB_ITEM_DATA { lUniqueID = 31, ItemID = 5, Num = 2 } });
        // LoadPoints replaces the 30 and 12 from the self data, so the sum is 40 + 2 = 42.
        p.LoadPoints(new M2C_UpdatePoint { iPoint = 40, iFreePoint = 2 });

        Assert.Equal(("Ann", "inv7", 3, 900L, 20), (p.m_pName, p.m_pInviteId, p.m_iLevel, p.m_lMoney, p.m_AP));
        Assert.Equal(42L, p.GetPoint() + p.GetFreePoint());
        Assert.Contains(p.m_Maps.Values, m => m.uMapXID == 110 && m.cMapDifficulty == 0);
        // Adding hero 101 also records it in the hero book.
        Assert.True(p.m_HeroBookList.ContainsKey(101));
        Assert.Same(p.m_Equips[21], p.GetHeroSetEquip(p.m_Heros[11]));
        // Piece 21 is worn by hero 11 through lEquipUID, so only 22 counts as not set.
        Assert.Equal(new long[] { 22 }, p.GetNoSetEquipS().ConvertAll(e => e.lUniqueID));
        Assert.Equal(2, p.m_Items[31].Num);

        // An update with Num 0 removes the item instead of storing a zero count.
        p.UpdateItemData(new[] { new DB_ITEM_DATA { lUniqueID = 31, ItemID = 5, Num = 0 } });
        Assert.Empty(p.m_Items);
    }

    [Fact]
    public void EquipmentIsReplacedAndDeletedByUniqueId()
    {
        var p = new PlayerParams();
        p.UpdateEquip(new[] { Equip(1, 1), Equip(2, 1) });
        // The same unique ID replaces piece 1 and its level becomes 9.
        p.UpdateEquip(new[] { Equip(1, 9) });
        p.DeleteEquip(new long[] { 2 });
        Assert.Single(p.m_Equips);
        Assert.Equal(9, p.m_Equips[1].cLevel);
    }

    [Fact]
    public void TutorFlagGivesTheGroupOfAnUnsetBit()
    {
        // Only FIRST_LOGIN is set, so it gives 0, while each unset flag gives the group number of
        // its bit.
        var p = new PlayerParams { m_lTutorFlag = 0x1 };
        Assert.Equal(0u, p.CheckTutorFlag(TUTOR_FLAG.FIRST_LOGIN));
        Assert.Equal(2u, p.CheckTutorFlag(TUTOR_FLAG.FIRST_BATTLE));
        Assert.Equal(10001u, p.CheckTutorFlag(TUTOR_FLAG.FightTogetherMapWnd));
        Assert.Equal(10022u, p.CheckTutorFlag(TUTOR_FLAG.ExploreWnd));
        // Setting the bit makes the check give 0.
        p.m_lTutorFlag |= (long)TUTOR_FLAG.ExploreWnd;
        Assert.Equal(0u, p.CheckTutorFlag(TUTOR_FLAG.ExploreWnd));
    }
}
