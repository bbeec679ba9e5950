/*
 * Builds one BattleHero from inline hero, equip and gameval tables and checks that its HP, attack
 * and defence and the damage it takes are derived from those rows.
 */
using System.Collections.Generic;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

namespace TELRELIN.Tests
{
    public class BattleCalcTests
    {
        [Fact]
        public void HeroStatsAndDamageTakenComeFromTables()
        {
            // Only these three tables are given; the reader returns null for every other name.
            GameDataXml.Load(new Dictionary<string, string>
            {
                ["hero"] = "<root><row id='1' hp='1000' hprate='10' atk='100' atkrate='2' def='50' defrate='1' size='30'/></root>",
                ["equip"] = "<root><row id='2' atk='20' atkrate='1' def='5' defrate='0'/></root>",
                ["gameval"] = "<root><row id='11002' val3='150'/></root>",
            });
            // Hero ID 1 and equip ID 2 match the row ids above.
            DB_HERO_DATA dbHero = new DB_HERO_DATA { heroID = 1, level = 10, rank = 2 };
            DB_EQUIP_DATA dbEquip = new DB_EQUIP_DATA { uEquipID = 2, cLevel = 5, cRank = 1, cElement = (byte)DB_EQUIP_DATA.ELEMENT_TYPE.WATER };
            BattleHero hero = new BattleHero(dbHero, dbEquip, "p", true);

            // The stat asserts below depend on this setup call returning true.
            Assert.True(hero.SetBattleHero());
            // Rank 2 adds 30 levels: 1000 + 10 * 40 HP; ATK 100 + 2 * 40 + 20 + 1 * 5; DEF 50 + 40 + 5.
            Assert.Equal(1400, hero.m_iMaxHP);
            Assert.Equal(205, hero.GetTotalAtk(0));
            Assert.Equal(95, hero.GetTotalDef());
            // A fire hit of 300 on a water hero: 300 * 150% (gameval 11002, val3) - 95 defence.
            Assert.Equal(355, hero.GetLessenHurt(300, DB_EQUIP_DATA.ELEMENT_TYPE.FIRE, _HERODATA_.ProfessionType.Saber, 50));
        }
    }
}
