/*
 * Builds a hero's skill from the skill table and turns each use into a BattleSkillHit.
 * SetBattleSkill looks up the table entry for a skill group and level and copies it into fields,
 * optionally replacing distance and timing with values from the caller. CreateBattleHit then
 * restarts the cooldown, computes damage from the holder's total attack and packs a snapshot of
 * the holder's state, plus up to two buffs, into the hit. SetBattleSkill must have run with a
 * non-null holder before CreateBattleHit, which reads m_SkillHolder without a check.
 */
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Battle
{
    /// <summary>
    /// 战斗技能
    /// </summary>
    public class BattleSkill
    {
        /// <summary>
        /// 持有技能角色
        /// </summary>
        private BattleHero m_SkillHolder;

        /// <summary>
        /// 技能基础XID
        /// </summary>
        public uint uSkillXID = 0;

        /// <summary>
        /// 技能类型
        /// </summary>
        public _SKILLDATA_.SkillType eSkillType = _SKILLDATA_.SkillType.None;

        /// <summary>
        /// 技能影响范围
        /// </summary>
        public _SKILLDATA_.EffectRange eTarget = _SKILLDATA_.EffectRange.None;

        /// <summary>
        /// 技能影响阵营
        /// </summary>
        public _SKILLDATA_.Who eWho = _SKILLDATA_.Who.None;

        /// <summary>
        /// 技能发起与目标容忍最小距离
        /// </summary>
        public int iMinAttackDistance = 0;

        /// <summary>
        /// 技能发起与目标容忍距离
        /// </summary>
        public int iAttackDistance = 0;

        /// <summary>
        /// 技能影响范围
        /// </summary>
        public int iAttackRange = 0;

        /// <summary>
        /// 技能增幅
        /// </summary>
        public float fAttackScale = 0;

        /// <summary>
        /// 技能增幅固定值
        /// </summary>
        public int iAttackAdd = 0;

        /// <summary>
        /// 技能施放CD
        /// </summary>
        public float fAttackCD = 0;

        /// <summary>
        /// 技能可否被打断
        /// </summary>
        public bool cCanInterrupt = false;

        /// <summary>
        /// 技能飞行物速度
        /// </summary>
        public int iArrowSpeed = 0;

        /// <summary>
        /// 技能释放等待时间
        /// </summary>
        public float fAttackHitTime = 0;

        /// <summary>
        /// 技能显示时间
        /// </summary>
        public float fAttackDisplayTime = 0;

        /// <summary>
        /// 技能伤害类型
        /// </summary>
        public _SKILLDATA_.AttackType eAttackType;

        /// <summary>
        /// 技能位置
        /// </summary>
        public int iSkillIndex = 0;

        /// <summary>
        /// 技能BUFF1
        /// </summary>
        public _SKILLDATA_.Effect eBuff_1 = _SKILLDATA_.Effect.None;

        /// <summary>
        /// BUFF1效果值1
        /// </summary>
        public float fValue_1 = 0;

        /// <summary>
        /// BUFF1效果值2
        /// </summary>
        public float fValue_2 = 0;

        /// <summary>
        /// BUFF1效果值3
        /// </summary>
        public float fValue_3 = 0;

        /// <summary>
        /// BUFF1效果值4
        /// </summary>
        public float fValue_4 = 0;

        /// <summary>
        /// 技能BUFF2
        /// </summary>
        public _SKILLDATA_.Effect eBuff_2 = _SKILLDATA_.Effect.None;

        /// <summary>
        /// BUFF2效果值1
        /// </summary>
        public float fValue_5 = 0;

        /// <summary>
        /// BUFF2效果值2
        /// </summary>
        public float fValue_6 = 0;

        /// <summary>
        /// BUFF2效果值3
        /// </summary>
        public float fValue_7 = 0;

        /// <summary>
        /// BUFF2效果值4
        /// </summary>
        public float fValue_8 = 0;

        /// <summary>
        /// 技能名称
        /// </summary>
        public string sSkillName = string.Empty;

        /// <summary>
        /// 技能描述
        /// </summary>
        public string sSkillDetail = string.Empty;

        /// <summary>
        /// 技能CD
        /// </summary>
        public float fCDTimeLeft = 0;


        /// <summary>
        /// 构造
        /// </summary>
        public BattleSkill()
        {
        }


        /// <summary>
        /// 配置技能数据
        /// </summary>
        public void SetBattleSkill(BattleHero skillHolder, uint skillGroup, int skillIndex, byte rank, int minAttackDistance = 0, int attackDistance = 0, int hitTime = 0, float attackSpeed = 0)
        {
            // A null holder returns before anything is stored, so the skill keeps whatever state
            // it had.
            if (skillHolder == null)
            {
                return;
            }

            m_SkillHolder = skillHolder;

            _SKILLDATA_ cSkillData = null;
            List<_SKILLDATA_> cSkillDatas = _SKILLDATA_.GetSkillDatas(skillGroup);

            // This and the later early return leave the skill fields unchanged, but m_SkillHolder
            // is already set, so a missing table entry does not stop CreateBattleHit from running
            // on default or earlier values.
            if (cSkillDatas == null)
            {
                return;
            }

            // Takes the first entry of the group whose cSkillLv equals rank; a later entry with
            // the same level is ignored.
            foreach (_SKILLDATA_ item in cSkillDatas)
            {
                if (item.cSkillLv == rank)
                {
                    cSkillData = item;
                    break;
                }
            }

            if (cSkillData == null)
            {
                return;
            }


            {
                // uSkillXID stores the group id passed in, not an id of the chosen level entry.
                uSkillXID = skillGroup;

                sSkillName = cSkillData.pName;
                sSkillDetail = cSkillData.pDetail;

                eSkillType = cSkillData.eSkillType;
                eTarget = cSkillData.eRange;
                eWho = cSkillData.eWho;

                fAttackScale = cSkillData.fAttackScale;
                iAttackAdd = cSkillData.iAttackAdd;

                iArrowSpeed = cSkillData.iArrowSpeed;

                eAttackType = cSkillData.eAttackType;

                iSkillIndex = skillIndex;
            }
            {
                // Any non-zero distance or attackSpeed switches to the caller's values; a non-zero
                // hitTime alone does not. In this branch the skill has no cooldown and can always
                // be interrupted, whatever the table says.
                if (minAttackDistance != 0 || attackDistance != 0 || attackSpeed != 0)
                {
                    iMinAttackDistance = minAttackDistance;
                    iAttackDistance = attackDistance;

                    // Arrow skills keep the table's impact range; every other range type reuses
                    // attackDistance as its range.
                    iAttackRange = (eTarget == _SKILLDATA_.EffectRange.Arrow) ? cSkillData.iAttackRange : attackDistance;
                    fAttackCD = 0;
                    // hitTime is a percentage of attackSpeed from 1 to 100; 0 or anything above
                    // 100 makes the hit land at the full attackSpeed. Example: attackSpeed 1.5
                    // with hitTime 40 gives 1.5 * 40 / 100 = 0.6.
                    if (hitTime == 0 || hitTime > 100)
                    {
                        fAttackHitTime = attackSpeed;
                    }
                    else
                    {
                        fAttackHitTime = attackSpeed * hitTime / 100.0f;
                    }
                    fAttackDisplayTime = attackSpeed;

                    cCanInterrupt = true;
                }
                else
                {
                    iMinAttackDistance = cSkillData.iMinAttackDistance;
                    iAttackDistance = cSkillData.iAttackDistance;
                    iAttackRange = cSkillData.iAttackRange;

                    fAttackCD = cSkillData.fAttackCD;
                    // A table hit time of 0 falls back to the display time, so the hit time is 0
                    // only when both are 0.
                    fAttackHitTime = (cSkillData.fAttackHitTime != 0) ? cSkillData.fAttackHitTime : cSkillData.fAttackDisplayTime;
                    fAttackDisplayTime = cSkillData.fAttackDisplayTime;

                    cCanInterrupt = cSkillData.cCanInterrupt;
                }

                // For the two AddHP skill types the minimum distance is forced to 0 after either
                // branch, so no target is too close for them.
                if (eSkillType == _SKILLDATA_.SkillType.AddHP_LessHP || eSkillType == _SKILLDATA_.SkillType.AddHP_Near)
                {
                    iMinAttackDistance = 0;
                }
            }
            {
                // Both buff slots copy their effect and four raw values unchanged; what each value
                // means depends on the effect and is worked out in the BattleBuff constructor.
                eBuff_1 = cSkillData.eBuff_1;

                fValue_1 = cSkillData.fValue_1;
                fValue_2 = cSkillData.fValue_2;
                fValue_3 = cSkillData.fValue_3;
                fValue_4 = cSkillData.fValue_4;
            }
            {
                eBuff_2 = cSkillData.eBuff_2;

                fValue_5 = cSkillData.fValue_5;
                fValue_6 = cSkillData.fValue_6;
                fValue_7 = cSkillData.fValue_7;
                fValue_8 = cSkillData.fValue_8;
            }
        }


        /// <summary>
        /// 创建技能实际命中
        /// </summary>
        public BattleSkillHit CreateBattleHit(double dDistance, DB_EQUIP_DATA.ELEMENT_TYPE elementType, int elementAtk, _HERODATA_.ProfessionType professionType)
        {
            // The cooldown restarts every time a hit is created, before damage is computed.
            SetSkillCD();

            // Damage is the holder's total attack at this distance times fAttackScale, truncated
            // to int, plus iAttackAdd. Example: attack 200, scale 1.25, add 30 gives 250 + 30 =
            // 280; attack 201 gives (int)251.25 + 30 = 281.
            int Hurt = (int)(m_SkillHolder.GetTotalAtk(dDistance) * fAttackScale) + iAttackAdd;

            // The position is cloned so the hit keeps where the holder stood at cast time;
            // fAttackHitTime becomes the hit's happen time and fAttackDisplayTime its delete time.
            BattleSkillHit cBattleSkillHit = new BattleSkillHit
                (
                m_SkillHolder.m_lHeroID, 
                m_SkillHolder.m_bLeft, 
                eSkillType, 
                eTarget, 
                eWho, 
                Hurt,
                elementType,
                elementAtk,
                m_SkillHolder.m_vPos.Clone(), 
                cCanInterrupt, 
                iArrowSpeed,
                fAttackHitTime,
                fAttackDisplayTime,
                m_SkillHolder.m_TargetHeroID,
                iAttackRange,
                m_SkillHolder.m_bDirectLeft,
                iSkillIndex,
                eAttackType,
                professionType
                );

            // Buffs receive the unscaled total attack from a second GetTotalAtk call with the same
            // distance, so buff amounts scale from raw attack, not from Hurt.
            cBattleSkillHit.SetSkillBuff(
                eBuff_1, 
                fValue_1, 
                fValue_2, 
                fValue_3, 
                fValue_4, 

                eBuff_2,
                fValue_5, 
                fValue_6, 
                fValue_7, 
                fValue_8, 

                m_SkillHolder.GetTotalAtk(dDistance)
                );

            return cBattleSkillHit;
        }


        /// <summary>
        /// 设置技能CD
        /// </summary>
        public void SetSkillCD()
        {
            // Sets the remaining cooldown to the full fAttackCD; for skills set up through the
            // caller-value branch this is 0.
            fCDTimeLeft = fAttackCD;
        }
    }
}
