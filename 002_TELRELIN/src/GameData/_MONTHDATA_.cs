using System.Collections.Generic;

namespace TELRELIN.GameData
{
    public class _MONTHDATA_ : _GAMEDATA_<_MONTHDATA_>
    {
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
        /// 武器灵导器
        /// </summary>
        public uint[] Equip = GetUIntArray("equip");
        /// <summary>
        /// 武器灵导器品阶
        /// </summary>
        public byte[] EquipRank = GetByteToArray("rank");
        /// <summary>
        /// Even months use ids 200 to 300 and odd months use 100 to 200. Month 3 gives 100 to 200.
        /// Both bounds are passed, so id 200 can fall into both sets.
        /// </summary>
        public static List<_MONTHDATA_> GetMonthData(int Month)
        {
            int id = (Month % 2 == 0) ? 2 : 1;
            return _MONTHDATA_.RangeData((uint)(id * 100), (uint)(id * 100 + 100));
        }
    }
}
