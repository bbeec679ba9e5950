using System;

namespace TELRELIN.GameData
{
    /// <summary>
    /// 公会采矿战和世界Boss 的 排名奖励
    /// </summary>
    public class _RANKING_AWARD_DATA_ : _GAMEDATA_<_RANKING_AWARD_DATA_>
    {
        /// <summary>
        /// Stored raw in bType. Value 1 shares this table with the mining war rewards.
        /// </summary>
        public enum Type : byte
        {
            WorldBoss = 1, // 世界boss
            MineralWarCityTotalMineral = 2, // 矿山战 公会奖励
            MineralWarPersonalContribution = 3, // 矿山战 个人奖励
        };
        /// <summary>
        /// 活动Type
        /// </summary>
        public byte bType = GetByte("type");
        /// <summary>
        /// 最后一击奖励
        /// </summary>
        public byte bLastAttack = GetByte("last_attack");
        /// <summary>
        /// The rows match either by rank range or by thousandths range.
        /// </summary>
        public uint unRankUp = GetUInt("rank_up");
        public uint unRankDown = GetUInt("rank_down");
        public uint unPercentUP = GetUInt("thousandths_up");
        public uint unPercentDown = GetUInt("thousandths_down");

        /// <summary>
        /// 声望
        /// </summary>
        public uint Reputation = GetUInt("reputation");
        /// <summary>
        /// 金币
        /// </summary>
        public uint Money = GetUInt("money");
        /// <summary>
        /// 宝石
        /// </summary>
        public uint Point = GetUInt("point");
        /// <summary>
        /// AP
        /// </summary>
        public uint AP = GetUInt("ap");
        /// <summary>
        /// 经验
        /// </summary>
        public uint Exp = GetUInt("exp");
        /// <summary>
        /// 道具
        /// </summary>
        public uint[] Item = GetUIntArray("item");
        /// <summary>
        /// 道具数目
        /// </summary>
        public uint[] ItemNum = GetUIntArray("itemnum");
    }
}
