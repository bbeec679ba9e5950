/*
 * Holds one town event row read at construction: a name, a kind kept as the raw byte bType, and
 * value, count, time and rate numbers. Casting bType to Type gives the named kinds.
 */
using System;

using TELRELIN.Debug;
using TELRELIN.Debug.Profiler;
using TELRELIN.Debug.Format;
using TELRELIN.Debug.Loggers;

namespace TELRELIN.GameData
{
    public class _TOWN_EVENT_DATA_ : _GAMEDATA_<_TOWN_EVENT_DATA_>
    {
        /// <summary>
        /// Kinds 0x1 to 0xa are the base values. The later names are aliases of them, for example
        /// ProductNumPlus is 1 and ChallengeEquip is 0xa, so ToString on an aliased value may give
        /// either name.
        /// </summary>
        public enum Type : byte
        {
            None = 0x0,
            TrainingEXP = 0x1,
            TrainingAcceleration = 0x2,
            EquipBreakDown = 0x3,
            EquipMerge = 0x4,
            ExploreTreasure = 0x5,
            ExploreAcceleration = 0x6,
            FeelAdd = 0x7,
            BattleEXP = 0x8,
            BattleMoney = 0x9,
            BattleItem = 0xa,
            // Names that TownPatrol uses, by the building each event leads to (1 GYM, 4 workshop,
            // 5 ship base) or the stages; the two with no screen are kinds of their own.
            ProductTimeShorten = TrainingAcceleration, ProductNumPlus = TrainingEXP, RecruitCostCash0 = EquipBreakDown,
            MergeSuccessRatioPlus = EquipMerge, ForgeTimeShorten = ExploreAcceleration, ForgeNumPlus = ExploreTreasure,
            ChallengeMap85 = BattleEXP, ChallengePet = BattleMoney, ChallengeEquip = BattleItem,
            /// <summary>
            /// These skip to 0x10 and 0x11, leaving 0xb to 0xf unnamed.
            /// </summary>
            WorldBossDamagePlus = 0x10, DiamondGetPlus = 0x11,
        }

        public string		stName			= GetString("name");
        public byte         bType	        = GetByte("type");
        public int          nValue          = GetInt("value");
        public int          nMaxCount       = GetInt("count");
        public int          nEffectiveMinute      = GetInt("time");
        public int          nRate           = GetInt("rate");
    }
}
