/*
 * Holds world and guild boss reward rows with rank and percent bounds, items and a param1 value
 * that GetGuildBossRewardList matches against.
 */
using System.Collections.Generic;
using System.Linq;

namespace TELRELIN.GameData
{
    /// <summary>
    /// 世界Boss
    /// </summary>
    public class _WORLDBOSSDATA_ : _GAMEDATA_<_WORLDBOSSDATA_>
    {
        public const uint RANK_AWARD_START = 10001;
        public const uint WORLD_BOSS_FINAL = 22;
        public const uint GUILDBOSS_AWARD_COMMON = 20001;//公会副本普通奖励开始ID
        public const uint GUILDBOSS_AWARD_LAST_FIGHT = 21001;//公会副本顺砍的奖励
        public const uint GUILDBOSS_AWARD_EXTRA = 22001;//额外奖励开始ID
        public const uint GUILDBOSS_AWARD_FINISH = 23000; //公会boss领取所有奖励完成标记

        /// <summary>
        /// 名次上升
        /// </summary>
        public uint RankUp = GetUInt("rank_up");
        /// <summary>
        /// 名次下降
        /// </summary>
        public uint RankDown = GetUInt("rank_down");
        /// <summary>
        /// 比例上升
        /// </summary>
        public uint PercentUP = GetUInt("percent_up");
        /// <summary>
        /// 比例下降
        /// </summary>
        public uint PercentDown = GetUInt("percent_down");

        /// <summary>
        /// 道具
        /// </summary>
        public uint[] Item = GetUIntArray("item");

        public uint param1 = GetUInt("param1");

        /// <summary>
        /// 通过世界ID获取奖励
        /// </summary>
        /// <param name="pointXmlID"></param>
        /// <returns></returns>
        public static List<_WORLDBOSSDATA_> GetGuildBossRewardList(uint pointXmlID)
        {
            // Copies every loaded row into a new list and keeps those whose param1 equals the
            // argument, in the order of m_datas.Values. Each call scans the whole table and
            // returns an empty list when nothing matches.
            return _WORLDBOSSDATA_.m_datas.Values.ToList().FindAll(data => data.param1 == pointXmlID);
        }
    }
}
