/*
 * Holds hero pairs with a passive skill id and, on load, indexes them both ways in m_RelatedData,
 * so either hero's id finds the other and the skill.
 */
using System.Collections;
using System.Collections.Generic;


namespace TELRELIN.GameData
{
    /// <summary>
    /// 武将关联数据表
    /// </summary>
    public class _RELATEDDATA_ : _GAMEDATA_<_RELATEDDATA_>
    {
        public uint uHeroA = GetUInt("hero_a");                                                     // 武将A ID
        public uint uHeroB = GetUInt("hero_b");                                                     // 武将B ID
        public uint uPassiveSkill = GetUInt("passive_skill");                                       // 被动技能ID

        public static Dictionary<uint, Dictionary<uint, uint>> m_RelatedData = new Dictionary<uint, Dictionary<uint, uint>>();
        public static void Load(List<Hashtable> Data_list)
        {
            // Rows whose id column is 0 or absent get key 0 and are reported false to the base
            // loader.
            Load(Data_list, delegate(out uint key)
            {
                return (key = GetUInt("id", 0)) != 0;
            });
            m_RelatedData.Clear();
            foreach (_RELATEDDATA_ info in m_datas.Values)
            {
                if (!m_RelatedData.ContainsKey(info.uHeroA))
                {
                    m_RelatedData.Add(info.uHeroA, new Dictionary<uint, uint>());
                }
                // The indexer overwrites, so a duplicate pair keeps the skill of the row read
                // last; a row with hero_a equal to hero_b writes the same entry twice.
                m_RelatedData[info.uHeroA][info.uHeroB] = info.uPassiveSkill;
                if (!m_RelatedData.ContainsKey(info.uHeroB))
                {
                    m_RelatedData.Add(info.uHeroB, new Dictionary<uint, uint>());
                }
                m_RelatedData[info.uHeroB][info.uHeroA] = info.uPassiveSkill;
            }
        }
    }
}
