/*
 * Turns the equipment draw probability table on its side. Each probN column, for N from 0 to 10,
 * becomes one _DRAWEQUIPDATA_ whose nProbs holds that column's value from every qualifying row, in
 * row order. Load rebuilds m_datas from scratch and then points the eleven static g_ fields at the
 * new entries. After each Load, those fields refer to new objects and no longer to the previous
 * ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TELRELIN.GameData
{
    public class _DRAWEQUIPDATA_ : _GAMEDATA_<_DRAWEQUIPDATA_>
    {
        /// <summary>
        /// 声望召唤
        /// </summary>
        public const int Reputation_DRAW = 1;
        /// <summary>
        /// 金币召唤
        /// </summary>
        public const int POINT_DRAW = 2;
        /// <summary>
        /// 稀有度装备
        /// </summary>
        public const byte RARE_RANK = 3;
        /// <summary>
        /// 召唤装备的概率
        /// </summary>
        public int[] nProbs;
        /// <summary>
        /// 从哪里取装备
        /// </summary>
        public static _DRAWEQUIPDATA_ g_Equip;
        /// <summary>
        /// 装备指定品阶召唤在哪个概率下取装备
        /// </summary>
        public static _DRAWEQUIPDATA_ g_Rank;
        /// <summary>
        /// 出售类型与道具的对应关系
        /// </summary>
        public static _DRAWEQUIPDATA_ g_SellType;

        public static _DRAWEQUIPDATA_ g_PointOneDraw;
        public static _DRAWEQUIPDATA_ g_PointTenDraw;
        public static _DRAWEQUIPDATA_ g_PointTenDrawAdd;
        public static _DRAWEQUIPDATA_ g_ReputationOneDraw;
        public static _DRAWEQUIPDATA_ g_ReputationTenDraw;
        public static _DRAWEQUIPDATA_ g_FirstDraw;
        public static _DRAWEQUIPDATA_ g_SpecialOneDraw;
        public static _DRAWEQUIPDATA_ g_SpecialTenDraw;
        public static void Load(System.Collections.Generic.List<System.Collections.Hashtable> Data_list)
        {
            // A null list leaves the previous table and all g_ fields unchanged.
            if (Data_list == null)
            {
                return;
            }
            if (m_datas != null)
            {
                foreach (_DRAWEQUIPDATA_ data in m_datas.Values)
                {
                    data.m_Valid = false;
                }
                m_datas.Clear();
            }
            m_datas = new System.Collections.Generic.SortedList<uint, _DRAWEQUIPDATA_>();
            int DataLen = 0;
            // DataLen counts the rows that have a prob0 key and sets every nProbs length. With 3
            // such rows, each of the 11 arrays gets 3 slots.
            foreach (Hashtable h in Data_list)
            {
                if (h.Contains("prob0"))
                {
                    DataLen++;
                }
            }
            for (uint i = 0; i < 11; i++)
            {
                _DRAWEQUIPDATA_ Data = new _DRAWEQUIPDATA_();
                Data.id = i;
                Data.nProbs = new int[DataLen];
                m_datas.Add(i, Data);
            }
            int n = 0;
            foreach (Hashtable h in Data_list)
            {
                m_Table = h;
                // Rows whose prob0 is missing or 0 are skipped and do not advance n. A row that
                // has prob0 set to 0 is still counted in DataLen, so one slot at the end of each
                // array stays 0.
                if (GetUInt("prob0") == 0)
                {
                    continue;
                }
                for (int j = 0; j < 11; j++)
                {
                    // Values[j] indexes by position, and position j is key j because keys 0 to 10
                    // were added in order. For example, when n is 1, the row's prob4 goes to
                    // g_PointTenDraw.nProbs[1].
                    m_datas.Values[j].nProbs[n] = GetInt("prob" + j.ToString());
                }
                n++;

            }
            // The positions fix what each column means: prob0 feeds g_Equip, prob1 feeds g_Rank,
            // and so on up to prob10 for g_SpecialTenDraw.
            g_Equip = m_datas.Values[0];
            g_Rank = m_datas.Values[1];
            g_SellType = m_datas.Values[2];
            g_PointOneDraw = m_datas.Values[3];
            g_PointTenDraw = m_datas.Values[4];
            g_PointTenDrawAdd = m_datas.Values[5];
            g_ReputationOneDraw = m_datas.Values[6];
            g_ReputationTenDraw = m_datas.Values[7];
            g_FirstDraw = m_datas.Values[8];
            g_SpecialOneDraw = m_datas.Values[9];
            g_SpecialTenDraw = m_datas.Values[10];
        }
    }
}
