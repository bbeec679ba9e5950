using TELRELIN.GameData;

namespace TELRELIN.Battle
{
    /// <summary>
    /// 战斗AI
    /// </summary>
    public class BattleAI
    {
        /// <summary>
        /// 战斗AI数据
        /// </summary>
        public _AIDATA_ m_AIData = null;

        /// <summary>
        /// 战斗角色指针
        /// </summary>
        public BattleHero m_BattleHero = null;

        /// <summary>
        /// 施放AI技能的CD
        /// </summary>
        public float fAICD;

        /// <summary>
        /// 构造
        /// </summary>
        public BattleAI()
        {
        }

        /// <summary>
        /// 设置AI数据
        /// </summary>
        public void SetBattleAI(_AIDATA_ aiData, BattleHero battleHero)
        {
            // Keeps the table row and the owning fighter, which this class only stores; nothing
            // here checks either for null.
            m_AIData = aiData;
            m_BattleHero = battleHero;

            // The first AI cast waits one full interval, so fAICD begins at fInterval rather than
            // zero; aiData must be non-null or this line throws.
            fAICD = m_AIData.fInterval;
        }
    }
}
