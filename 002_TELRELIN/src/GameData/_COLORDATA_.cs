/*
 * Holds the atlas and sprite for a figure in a given element and rank, under the key id*1000 +
 * element*100 + rank. Load installs MakeKey as the key builder, and Range returns the last row
 * RangeData yields between the rank-0 key and the requested rank.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Effect;
using UnityEngine;

namespace TELRELIN.GameData
{
    public class _COLORDATA_ : _GAMEDATA_<_COLORDATA_>
    {
        public uint element = GetUInt("element");
        public uint rank = GetUInt("rank");

        public string pAtlas = GetString("atlas");
        public string pSprite = GetString("sprite");
        /// <summary>
        /// Static initializers run in text order, so this copies m_DefaultKeyFunc while it is still
        /// null. The static constructor assigns m_KeyFunc again after it creates the delegate.
        /// </summary>
        protected static KeyFunc m_KeyFunc = m_DefaultKeyFunc;
        private static KeyFunc m_DefaultKeyFunc;
        static _COLORDATA_()
        {
            if (m_DefaultKeyFunc == null)
            {
                m_DefaultKeyFunc = new KeyFunc(MakeKey);
            }
            m_KeyFunc = m_DefaultKeyFunc;
        }

        public static void Load(System.Collections.Generic.List<System.Collections.Hashtable> Data_list)
        {
            Load(Data_list, m_KeyFunc);
        }

        /// <summary>
        /// 获得对应的颜色数据
        /// </summary>
        /// <param name="id">figure id</param>
        /// <param name="element">火、水、风、土对应1、2、3、4</param>
        /// <param name="rank">品阶1-5</param>
        /// <returns>一个颜色数据</returns>
        public static _COLORDATA_ Range(uint id, byte element, byte rank)
        {
            // For example, id 11, element 4 and rank 3 ask for keys 11400 to 11403, and the last
            // row returned is used. An empty result gives null.
            List<_COLORDATA_> colors = RangeData(
                id * 1000 + element * 100u,
                id * 1000 + element * 100u + rank);
            if (colors.Count <= 0)
            {
                return null;
            }
            return colors[colors.Count - 1];
        }

        /// <summary>
        /// figure id * 1000 + {火、水、风和土的序号，剩余的1234品阶}类似于 11408 1120 这样的数据
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static bool MakeKey(out uint key)
        {
            // Keys stay distinct only while rank is below 100 and element below 10. A total key of
            // 0 rejects the row.
            key = GetUInt("id") * 1000 + GetUInt("element") * 100 + GetUInt("rank");
            if (key == 0)
            {
                return false;
            }

            return true;
        }
    };

}
