/*
 * Holds a hero's passive-skill bonuses and converts them to and from the BattleSendPassive network
 * form. PassiveEffect keeps flat additions and multipliers for attack, defense and five element
 * resistances, wave-start HP recovery amounts, self-explosion settings and a list of conditional
 * PassiveSpecialEffect entries. CreateBattleSendPassive packs these into fixed array slots, and
 * SetPassiveEffect unpacks them from the same slots, so the two methods must keep one index order.
 * Multipliers start at 1 and additions at 0, so a fresh instance holds neutral values.
 */
using System;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Battle
{
    /// <summary>
    /// 战斗角色身上显示被动技能
    /// </summary>
    public class PassiveEffect
    {
        /// <summary>
        /// 加攻击力的值
        /// </summary>
        public int m_AddAtkValue = 0;

        /// <summary>
        /// 加防御力的值
        /// </summary>
        public int m_AddDefValue = 0;

        /// <summary>
        /// 加火属性抗性的值
        /// </summary>
        public int m_FireLHValue = 0;

        /// <summary>
        /// 加水属性抗性的值
        /// </summary>
        public int m_WaterLHValue = 0;

        /// <summary>
        /// 加电属性抗性的值
        /// </summary>
        public int m_ElectricalLHValue = 0;

        /// <summary>
        /// 加光属性抗性的值
        /// </summary>
        public int m_LightLHValue = 0;

        /// <summary>
        /// 加暗属性抗性的值
        /// </summary>
        public int m_DarkLHValue = 0;
        
        /// <summary>
        /// 加最大血量的倍率
        /// </summary>
        public float m_AddMaxHpScale = 1f;

        /// <summary>
        /// 加攻击力的倍率
        /// </summary>
        public float m_AddAtkScale = 1f;

        /// <summary>
        /// 加防御力的倍率
        /// </summary>
        public float m_AddDefScale = 1f;

        /// <summary>
        /// 加火属性抗性的倍率
        /// </summary>
        public float m_FireLHScale = 1f;

        /// <summary>
        /// 加水属性抗性的倍率
        /// </summary>
        public float m_WaterLHScale = 1f;

        /// <summary>
        /// 加电属性抗性的倍率
        /// </summary>
        public float m_ElectricalLHScale = 1f;

        /// <summary>
        /// 加光属性抗性的倍率
        /// </summary>
        public float m_LightLHScale = 1f;

        /// <summary>
        /// 加暗属性抗性的倍率
        /// </summary>
        public float m_DarkLHScale = 1f;

        /// <summary>
        /// 战场开始回复自己HP比例
        /// </summary>
        public float m_WaveAddSelfHpScale = 0;

        /// <summary>
        /// 战场开始回复自己HP值
        /// </summary>
        public int m_WaveAddSelfHpValue = 0;

        /// <summary>
        /// 战场开始回复全体HP比例
        /// </summary>
        public float m_WaveAddAllHpScale = 0f;

        /// <summary>
        /// 战场开始回复全体HP值
        /// </summary>
        public int m_WaveAddAllHpValue = 0;

        /// <summary>
        /// 战场开始回复最低HP比例
        /// </summary>
        public float m_WaveAddLowHpScale = 0;

        /// <summary>
        /// 战场开始回复最低HP的值
        /// </summary>
        public int m_WaveAddLowHpValue = 0;

        /// <summary>
        /// 自身爆炸的计时时间
        /// </summary>
        public float m_ExplodeTime = 0;

        /// <summary>
        /// 自身爆炸伤害倍率
        /// </summary>
        public float m_ExplodeScale = 0;

        /// <summary>
        /// 自身爆炸伤害值
        /// </summary>
        public int m_ExplodeValue = 0;

        /// <summary>
        /// 自身爆炸的范围
        /// </summary>
        public int m_ExplodeDis = 0;

        /// <summary>
        /// 被动特效集合
        /// </summary>
        public List<PassiveSpecialEffect> m_PassiveSpecialEffect = new List<PassiveSpecialEffect>();


        /// <summary>
        /// 构造
        /// </summary>
        public PassiveEffect()
        {
        }


        /// <summary>
        /// 创建用于发送的效果数据
        /// </summary>
        public BattleSendPassive CreateBattleSendPassive()
        {
            // Only the stat, resistance and wave-recovery fields and the special-effect list are
            // packed. m_AddMaxHpScale and the four explode fields have no slot here, so they never
            // travel through this message, and SetPassiveEffect leaves them unchanged.
            BattleSendPassive result = new BattleSendPassive();

            {
                // Slot order for both aAddScale and aAddValue is attack, defense, fire, water,
                // electrical, light, dark (indexes 0 to 6). SetPassiveEffect reads the same
                // indexes, so reordering one side without the other swaps stats after a round
                // trip.
                result.aAddScale[0] = m_AddAtkScale;
                result.aAddScale[1] = m_AddDefScale;
                result.aAddScale[2] = m_FireLHScale;
                result.aAddScale[3] = m_WaterLHScale;
                result.aAddScale[4] = m_ElectricalLHScale;
                result.aAddScale[5] = m_LightLHScale;
                result.aAddScale[6] = m_DarkLHScale;
            }
            {
                // These writes go into the arrays the new BattleSendPassive holds; each array
                // needs at least seven entries, otherwise the assignment throws
                // IndexOutOfRangeException.
                result.aAddValue[0] = m_AddAtkValue;
                result.aAddValue[1] = m_AddDefValue;
                result.aAddValue[2] = m_FireLHValue;
                result.aAddValue[3] = m_WaterLHValue;
                result.aAddValue[4] = m_ElectricalLHValue;
                result.aAddValue[5] = m_LightLHValue;
                result.aAddValue[6] = m_DarkLHValue;
            }
            {
                // Wave recovery slots are 0 = self, 1 = all, 2 = lowest HP, in the same order for
                // the ratio array and the flat-value array.
                result.aWaveAddScale[0] = m_WaveAddSelfHpScale;
                result.aWaveAddScale[1] = m_WaveAddAllHpScale;
                result.aWaveAddScale[2] = m_WaveAddLowHpScale;
            }
            {
                result.aWaveAddValue[0] = m_WaveAddSelfHpValue;
                result.aWaveAddValue[1] = m_WaveAddAllHpValue;
                result.aWaveAddValue[2] = m_WaveAddLowHpValue;
            }

            // Each PassiveSpecialEffect is copied into a new BattleSendPassiveSpecial, so the
            // message does not share entry objects with m_PassiveSpecialEffect; an empty list
            // gives an empty array.
            List<BattleSendPassiveSpecial> passiveSpecialEffect = new List<BattleSendPassiveSpecial>();

            foreach (PassiveSpecialEffect item in m_PassiveSpecialEffect)
            {
                BattleSendPassiveSpecial temp = new BattleSendPassiveSpecial();

                temp.bIsOver = item.bIsOver;
                // The condition enum has byte as its underlying type, so this cast and the reverse
                // one in SetPassiveEffect keep the value exactly.
                temp.cCondition = (byte)item.cCondition;
                temp.fEffectScale = item.fEffectScale;
                temp.iEffectValue = item.iEffectValue;
                temp.iConditionValue = item.iConditionValue;

                passiveSpecialEffect.Add(temp);
            }

            result.aSpecialEffect = passiveSpecialEffect.ToArray();

            return result;
        }


        /// <summary>
        /// 从服务器端获取被动技能的数据
        /// </summary>
        public void SetPassiveEffect(BattleSendPassive cBattleSendPassive)
        {
            {
                // Fields are assigned in order, so if an array is shorter than seven (or three for
                // the wave arrays) the exception leaves every field before it already overwritten.
                m_AddAtkScale = cBattleSendPassive.aAddScale[0];
                m_AddDefScale = cBattleSendPassive.aAddScale[1];
                m_FireLHScale = cBattleSendPassive.aAddScale[2];
                m_WaterLHScale = cBattleSendPassive.aAddScale[3];
                m_ElectricalLHScale = cBattleSendPassive.aAddScale[4];
                m_LightLHScale = cBattleSendPassive.aAddScale[5];
                m_DarkLHScale = cBattleSendPassive.aAddScale[6];
            }
            {
                m_AddAtkValue = cBattleSendPassive.aAddValue[0];
                m_AddDefValue = cBattleSendPassive.aAddValue[1];
                m_FireLHValue = cBattleSendPassive.aAddValue[2];
                m_WaterLHValue = cBattleSendPassive.aAddValue[3];
                m_ElectricalLHValue = cBattleSendPassive.aAddValue[4];
                m_LightLHValue = cBattleSendPassive.aAddValue[5];
                m_DarkLHValue = cBattleSendPassive.aAddValue[6];
            }
            {
                m_WaveAddSelfHpScale = cBattleSendPassive.aWaveAddScale[0];
                m_WaveAddAllHpScale = cBattleSendPassive.aWaveAddScale[1];
                m_WaveAddLowHpScale = cBattleSendPassive.aWaveAddScale[2];
            }
            {
                m_WaveAddSelfHpValue = cBattleSendPassive.aWaveAddValue[0];
                m_WaveAddAllHpValue = cBattleSendPassive.aWaveAddValue[1];
                m_WaveAddLowHpValue = cBattleSendPassive.aWaveAddValue[2];
            }


            // The list is cleared rather than merged, so afterwards it holds only the received
            // entries, including their bIsOver state.
            m_PassiveSpecialEffect.Clear();

            // A null aSpecialEffect throws here, after all stat fields have been set and the list
            // has been cleared.
            foreach (BattleSendPassiveSpecial item in cBattleSendPassive.aSpecialEffect)
            {
                PassiveSpecialEffect temp = new PassiveSpecialEffect();

                {
                    temp.bIsOver = item.bIsOver;
                    // Any byte converts without error, even one outside None, Hp and Dis; such a
                    // value simply matches no named member.
                    temp.cCondition = (PassiveSpecialEffect.Type)item.cCondition;
                    temp.fEffectScale = item.fEffectScale;
                    temp.iEffectValue = item.iEffectValue;
                    temp.iConditionValue = item.iConditionValue;
                }

                m_PassiveSpecialEffect.Add(temp);
            }
        }
    }



    /// <summary>
    /// One conditional passive effect: cCondition chooses what is checked (HP ratio or distance, or
    /// None), iConditionValue is the condition's value, iEffectValue and fEffectScale are the flat
    /// and multiplier parts, and bIsOver records whether the condition has already been reached.
    /// The scale starts at 1 and the value at 0.
    /// </summary>
    public class PassiveSpecialEffect
    {
        /// <summary>
        /// 触发被动特效的条件
        /// </summary>
        public PassiveSpecialEffect.Type cCondition = PassiveSpecialEffect.Type.None;

        /// <summary>
        /// 触发被动特效的条件数值
        /// </summary>
        public int iConditionValue = 0;

        /// <summary>
        /// 是否触发过被动特效的条件数值
        /// </summary>
        public bool bIsOver = false;

        /// <summary>
        /// 触发被动特效的数值
        /// </summary>
        public int iEffectValue = 0;

        /// <summary>
        /// 触发被动特效的倍数
        /// </summary>
        public float fEffectScale = 1f;


        /// <summary>
        /// 被动特效的类型
        /// </summary>
        public enum Type : byte
        {
            /// <summary>
            /// 零
            /// </summary>
            None,

            /// <summary>
            /// HP比
            /// </summary>
            Hp,

            /// <summary>
            /// 距离
            /// </summary>
            Dis,
        }
    }
}
