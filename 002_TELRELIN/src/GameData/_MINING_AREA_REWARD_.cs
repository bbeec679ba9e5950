using System;

namespace TELRELIN.GameData
{
    public class _MINING_AREA_REWARD_ : _GAMEDATA_<_MINING_AREA_REWARD_>
    {
        /// <summary>
        /// The values match the sheet's type and get_type columns. The fields below keep them as
        /// raw bytes.
        /// </summary>
        public enum Type : byte
        {
            None = 0,
            MineralExchange = 1, // 矿石兑换
            ContributionReached = 2, // 贡献度达到
        }

        public enum GetRewardType : byte
        {
            None = 0,
            Point = 1, // 金币
            Money = 2,
            Reputation = 3, // 声望
            Article = 4, // 道具
        }
        /// <summary>
        /// 矿山类型
        /// </summary>
        public byte bType = GetByte("type");
        /// <summary>
        /// 需要的数量
        /// </summary>
        public int nAmount = GetInt("amount");
        /// <summary>
        /// 奖励类型
        /// </summary>
        public byte bGetType = GetByte("get_type");
        /// <summary>
        /// 道具ID
        /// </summary>
        public uint unArticleID = GetUInt("article_id");
        /// <summary>
        /// 获奖 数量
        /// </summary>
        public int nGetAmount = GetInt("get_amount");
    }
}
