/*
 * Defines the runtime objects a skill use produces. BattleSkillHit is a snapshot of one cast:
 * caster id, side and facing, damage, element, position, target, timing, and up to two BattleBuff
 * instances that SetSkillBuff builds from raw table values. SetPos and SetArrowMove adjust a hit
 * after creation, carrying its buffs' start point along and computing a flight direction for arrow
 * skills. BattleBuff's constructor reads four generic values differently for each effect type,
 * classing the effect as buff, debuff or instant and setting its duration, amounts and scales;
 * Clone copies one. PreDoThing pairs a target hero id and position with a Move or Null type.
 */
using System;

using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Battle
{
    /// <summary>
    /// 战斗实际命中
    /// </summary>
    public class BattleSkillHit
    {
        /// <summary>
        /// 唯一ID
        /// </summary>
        public long lKey;

        /// <summary>
        /// 释放技能角色ID
        /// </summary>
        public long lBattleHeroID;

        /// <summary>
        /// 释放技能者左右方向
        /// </summary>
        public bool bLeft;

        /// <summary>
        /// 技能类型
        /// </summary>
        public _SKILLDATA_.SkillType eSkillType;

        /// <summary>
        /// 技能影响范围
        /// </summary>
        public _SKILLDATA_.EffectRange eTarget;

        /// <summary>
        /// 技能影响阵营
        /// </summary>
        public _SKILLDATA_.Who eWho;

        /// <summary>
        /// 实际命中技能伤害
        /// </summary>
        public int iHurt;

        /// <summary>
        /// 实际命中元素属性类型
        /// </summary>
        public DB_EQUIP_DATA.ELEMENT_TYPE eElementType;

        /// <summary>
        /// 实际命中元素属性值
        /// </summary>
        public int iElementAtk;

        /// <summary>
        /// 命中位置
        /// </summary>
        public fVector2 cVector2;

        /// <summary>
        /// 目标角色ID
        /// </summary>
        public long lTargetHeroID;

        /// <summary>
        /// 技能影响范围
        /// </summary>
        public int iAttackRange;

        /// <summary>
        /// 释放技能时角色方向
        /// </summary>
        public bool bDirection;

        /// <summary>
        /// 释放技能索引
        /// </summary>
        public int iSkillIndex;

        /// <summary>
        /// 技能伤害类型
        /// </summary>
        public _SKILLDATA_.AttackType eAttackType;

        /// <summary>
        /// 释放技能角色职业
        /// </summary>
        public _HERODATA_.ProfessionType eProfessionType;


        /// <summary>
        /// 技能可否被打断
        /// </summary>
        public bool cCanInterrupt;

        /// <summary>
        /// 飞行物速度
        /// </summary>
        public int flySpeed;

        /// <summary>
        /// 技能Buff X移动控制
        /// </summary>
        public float moveX;

        /// <summary>
        /// 技能Buff Y移动控制
        /// </summary>
        public float moveY;

        /// <summary>
        /// 当前飞行物速度
        /// </summary>
        public int iMove = 1000;

        /// <summary>
        /// 技能实际命中声明时间
        /// </summary>
        public float fHappenTime;

        /// <summary>
        /// 技能实际命中删除时间
        /// </summary>
        public float fDeleteTime;

        /// <summary>
        /// 技能BUFF1
        /// </summary>
        public BattleBuff cBuff_1;

        /// <summary>
        /// 技能BUFF2
        /// </summary>
        public BattleBuff cBuff_2;

        /// <summary>
        /// 技能实际命中是否开始计算
        /// </summary>
        public bool bIsCalc = false;

        /// <summary>
        /// 技能实际命中是否应当删除
        /// </summary>
        public bool bShouldDelete = false;

        /// <summary>
        /// 技能实际命在结算计算成功后，还击使用
        /// </summary>
        public bool bShouldClearPlayerAria = true;


        /// <summary>
        /// 构造
        /// </summary>
        public BattleSkillHit(long heroID, bool left, _SKILLDATA_.SkillType skillType,
            _SKILLDATA_.EffectRange target, _SKILLDATA_.Who who, int hurt, DB_EQUIP_DATA.ELEMENT_TYPE elementType, int elementAtk,
            fVector2 vPos, bool canInterrupt, int arrowSpeed, float happenTime, float deleteTime, long targetHeroID, int attackRange, bool direction, int skillIndex, _SKILLDATA_.AttackType attackType, _HERODATA_.ProfessionType professionType)
        {
            // lKey is taken from Utility.BigTime() when the hit is constructed, before any other
            // field is set.
            lKey = Utility.BigTime();

            this.lBattleHeroID = heroID;
            this.bLeft = left;
            this.eSkillType = skillType;
            this.eTarget = target;
            this.eWho = who;
            this.iHurt = hurt;
            this.eElementType = elementType;
            this.iElementAtk = elementAtk;
            // vPos is stored without cloning, unlike in SetPos; CreateBattleHit already passes a
            // clone of the holder's position.
            this.cVector2 = vPos;
            this.cCanInterrupt = canInterrupt;
            // arrowSpeed goes into flySpeed; iMove is not set here and keeps its initial 1000.
            this.flySpeed = arrowSpeed;
            // BattleSkill passes its hit time as happenTime and its display time as deleteTime.
            this.fHappenTime = happenTime;
            this.fDeleteTime = deleteTime;
            this.lTargetHeroID = targetHeroID;
            this.iAttackRange = attackRange;
            this.bDirection = direction;
            this.iSkillIndex = skillIndex;
            this.eAttackType = attackType;
            this.eProfessionType = professionType;
        }


        /// <summary>
        /// 设置技能Buff
        /// </summary>
        public void SetSkillBuff(
            _SKILLDATA_.Effect eBuff1,
            float fValue1,
            float fValue2,
            float fValue3,
            float fValue4,

            _SKILLDATA_.Effect eBuff2,
            float fValue5,
            float fValue6,
            float fValue7,
            float fValue8,

            int iATK
            )
        {
            // A buff is created only for a non-None effect; otherwise the slot keeps its current
            // value, which is null on a new hit. Each buff gets its own clone of the hit position,
            // and iATK is the caster's unscaled total attack, used by the constructor for
            // attack-scaled amounts.
            if (eBuff1 != _SKILLDATA_.Effect.None)
            {
                this.cBuff_1 = new BattleBuff(
                        eBuff1,
                        fValue1,
                        fValue2,
                        fValue3,
                        fValue4,
                        iATK,
                        cVector2.Clone()
                        );
            }

            // The second slot does not depend on the first: eBuff2 can be set while eBuff1 is
            // None, leaving cBuff_1 null and cBuff_2 filled.
            if (eBuff2 != _SKILLDATA_.Effect.None)
            {
                this.cBuff_2 = new BattleBuff(
                        eBuff2,
                        fValue5,
                        fValue6,
                        fValue7,
                        fValue8,
                        iATK,
                        cVector2.Clone()
                        );
            }
        }


        /// <summary>
        /// 修改位置，修改BUFF初始位置
        /// </summary>
        public void SetPos(fVector2 vPos)
        {
            // The hit and each existing buff get separate clones, so later changes to one do not
            // reach the others or the caller's vector. Buffs created after this call take the hit
            // position through SetSkillBuff instead.
            this.cVector2 = vPos.Clone();
            if (cBuff_1 != null)
            {
                cBuff_1.vFirstPos = vPos.Clone();
            }
            if (cBuff_2 != null)
            {
                cBuff_2.vFirstPos = vPos.Clone();
            }
        }


        /// <summary>
        /// 计算飞行方向
        /// </summary>
        public void SetArrowMove(fVector2 targetPos)
        {
            // Only arrow skills get a direction; for any other range moveX and moveY keep their
            // values, 0 on a new hit.
            if (this.eTarget == _SKILLDATA_.EffectRange.Arrow)
            {
                // CalcArrowVector writes the direction from the hit position toward targetPos into
                // moveX and moveY by ref. When both come back 0, moveX is set to 1, so the arrow
                // still has a direction along X.
                BattleCalcBase.CalcArrowVector(cVector2, targetPos, ref moveX, ref moveY);
                //直接射
                if (moveX == 0 && moveY == 0) { moveX = 1; }
            }
        }
    }



    /// <summary>
    /// 战斗开始前可以预知的技能效果结果
    /// </summary>
    public class PreDoThing
    {
        /// <summary>
        /// Move pairs m_TarHeroID with the position m_vTarPos; Null, the default in m_Type, carries
        /// no action.
        /// </summary>
        public enum Type
        {
            Move,
            Null,
        }

        public long m_TarHeroID;
        public fVector2 m_vTarPos;

        public Type m_Type = Type.Null;
    }



    /// <summary>
    /// 在战角色的效果
    /// </summary>
    public class BattleBuff
    {
        /// <summary>
        /// The same enum serves two roles: eBuffType classes a buff (None for instant effects,
        /// DeBuff or Buff for lasting ones), while eClearBuffType on a ClearBuff effect names the
        /// class it removes (DeBuff, Buff or All). The constructor never assigns Stay.
        /// </summary>
        public enum ClearBuffType : byte
        {
            /// <summary>
            /// 默认
            /// </summary>
            None,

            /// <summary>
            /// 同类型顶替时会刷新
            /// </summary>
            Stay,

            /// <summary>
            /// 负面效果
            /// </summary>
            DeBuff,

            /// <summary>
            /// 所有效果
            /// </summary>
            All,

            /// <summary>
            /// 正面效果
            /// </summary>
            Buff,

            // Names that BattleWnd uses: a Stay buff lasts until the same type replaces it, and a
            // revive clears all.
            Buff_Not_Clear = Stay,
            /// <summary>
            /// Aliases share their numbers, so Buff_Recover equals All and Buff_Not_Clear equals
            /// Stay in any comparison; a switch cannot list an alias and its target as separate
            /// cases.
            /// </summary>
            Buff_Recover = All,
        }

        /// <summary>
        /// 效果的类型
        /// </summary>
        public _SKILLDATA_.Effect eEffect;

        /// <summary>
        /// 效果的性质
        /// </summary>
        public BattleBuff.ClearBuffType eBuffType;

        /// <summary>
        /// 效果的持续时间
        /// </summary>
        public float fContinueTime;

        /// <summary>
        /// 效果加成值
        /// </summary>
        public int iEffectAdd;

        /// <summary>
        /// 效果加成倍率
        /// </summary>
        public float fEffectScale;

        /// <summary>
        /// 效果触发几率
        /// </summary>
        public float fEffectProbability;

        /// <summary>
        /// 清除Buff的类型
        /// </summary>
        public BattleBuff.ClearBuffType eClearBuffType;

        /// <summary>
        /// 效果累计加成量
        /// </summary>
        public int iEffectTotal;

        /// <summary>
        /// 效果发作时间
        /// </summary>
        public float fTriggerTime;

        /// <summary>
        /// 效果剩余时间
        /// </summary>
        public float fTimeLeft;

        /// <summary>
        /// 获取施放Buff时角色的坐标
        /// </summary>
        public fVector2 vFirstPos = new fVector2(0, 0);

        /// <summary>
        /// 效果X移动控制
        /// </summary>
        public float moveX = 0;

        /// <summary>
        /// 效果Y移动控制
        /// </summary>
        public float moveY = 0;

        /// <summary>
        /// 效果关联位置
        /// </summary>
        public int iFirstPosID;


        /// <summary>
        /// 构造
        /// </summary>
        public BattleBuff()
        {
        }

        /// <summary>
        /// 构造
        /// </summary>
        public BattleBuff(_SKILLDATA_.Effect effect, float value1, float value2, float value3, float value4, int iATK, fVector2 vPos)
        {
            // The four values are raw table numbers whose meaning depends on the effect. iATK
            // scales only the HP amounts of Poisoning, AddHP and AddHPContinue, and vPos is kept
            // only by Repel.
            eEffect = effect;

            // Effects not listed here keep every field at its default: eBuffType None and duration
            // 0. After the switch, fTriggerTime and fTimeLeft both start at fContinueTime, so
            // instant effects and ClearBuff start with 0 for both.
            switch (eEffect)
            {
                // The interval is fixed at 0.3 whatever the table holds; value1 is the range,
                // truncated to int. Only this case stores vPos, as given; all other effects keep
                // vFirstPos at (0, 0) until SetPos changes it.
                case _SKILLDATA_.Effect.Repel:
                    {
                        //属于敌方持续性减益效果
                        this.eBuffType = BattleBuff.ClearBuffType.DeBuff;
                        //效果持续时间（为逐次累计BUFF的间隔时间）
                        this.fContinueTime = 0.3f;
                        //效果影响范围
                        this.iEffectAdd = (int)value1;
                        //获取施放战斗效果时角色位置
                        this.vFirstPos = vPos;
                    }
                    break;
                // Total poison damage is value3 × attack + value2, rounded by Convert.ToInt32 to
                // the nearest integer, with halves going to the even one. Example: value3 0.5,
                // iATK 205, value2 20 gives 122.5, which becomes 122. A result outside the int
                // range throws OverflowException.
                case _SKILLDATA_.Effect.Poisoning:
                    {
                        //属于敌方持续性减益效果
                        this.eBuffType = BattleBuff.ClearBuffType.DeBuff;
                        //效果持续时间
                        this.fContinueTime = value1;
                        //获得战斗效果累计掉血值
                        this.iEffectTotal = Convert.ToInt32((value3 * iATK) + value2);
                    }
                    break;
                case _SKILLDATA_.Effect.Freeze:
                    {
                        //属于敌方持续性减益效果
                        this.eBuffType = BattleBuff.ClearBuffType.DeBuff;
                        //效果持续时间
                        this.fContinueTime = value1;
                    }
                    break;
                // value2 is truncated toward zero before it is stored as the range, so 2.7 becomes
                // 2; value3 is kept as a float scale.
                case _SKILLDATA_.Effect.Petrifaction:
                    {
                        //属于敌方持续性减益效果
                        this.eBuffType = BattleBuff.ClearBuffType.DeBuff;
                        //效果持续时间
                        this.fContinueTime = value1;
                        //效果影响范围
                        this.iEffectAdd = (int)value2;
                        //效果影响倍率
                        this.fEffectScale = value3;
                    }
                    break;
                case _SKILLDATA_.Effect.Dead:
                    {
                        //属于敌方持续性减益效果
                        this.eBuffType = BattleBuff.ClearBuffType.DeBuff;
                        //效果持续时间
                        this.fContinueTime = value1;
                    }
                    break;
                case _SKILLDATA_.Effect.Dizzy:
                    {
                        //属于敌方持续性减益效果
                        this.eBuffType = BattleBuff.ClearBuffType.DeBuff;
                        //效果持续时间
                        this.fContinueTime = value1;
                    }
                    break;
                // Only the duration and a scale are read; value3 and value4 are ignored.
                case _SKILLDATA_.Effect.Paralysis:
                    {
                        //属于敌方持续性减益效果
                        this.eBuffType = BattleBuff.ClearBuffType.DeBuff;
                        //效果持续时间
                        this.fContinueTime = value1;
                        //效果影响倍率
                        this.fEffectScale = value2;
                    }
                    break;
                // The class is chosen by sign. value2 is truncated first, so -0.5 counts as 0,
                // while value3 is compared as is. Example: value2 -10 gives DeBuff; value2 5 with
                // value3 0 gives Buff; both 0 also gives Buff.
                case _SKILLDATA_.Effect.DefAddition:
                    {
                        //属于敌方持续性减益效果
                        if ((int)value2 < 0 || value3 < 0)
                        {
                            this.eBuffType = BattleBuff.ClearBuffType.DeBuff;
                        }
                        //属于我方持续性增益效果
                        else
                        {
                            this.eBuffType = BattleBuff.ClearBuffType.Buff;
                        }
                        //效果持续时间
                        this.fContinueTime = value1;
                        //效果修正值
                        this.iEffectAdd = (int)value2;
                        //效果修正倍率
                        this.fEffectScale = value3;
                    }
                    break;
                // Same sign rule as DefAddition: a negative flat part or scale makes the attack
                // change a DeBuff, otherwise it is a Buff.
                case _SKILLDATA_.Effect.AtkAddition:
                    {
                        //属于敌方持续性减益效果
                        if ((int)value2 < 0 || value3 < 0)
                        {
                            this.eBuffType = BattleBuff.ClearBuffType.DeBuff;
                        }
                        //属于我方持续性增益效果
                        else
                        {
                            this.eBuffType = BattleBuff.ClearBuffType.Buff;
                        }
                        //效果持续时间
                        this.fContinueTime = value1;
                        //效果修正值
                        this.iEffectAdd = (int)value2;
                        //效果修正倍率
                        this.fEffectScale = value3;
                    }
                    break;
                case _SKILLDATA_.Effect.Silence:
                    {
                        //属于敌方持续性减益效果
                        this.eBuffType = BattleBuff.ClearBuffType.DeBuff;
                        //效果持续时间
                        this.fContinueTime = value1;
                    }
                    break;
                // value3 is stored inverted: value3 0.3 gives fEffectScale 0.7.
                case _SKILLDATA_.Effect.LessenHurt:
                    {
                        //属于我方持续性增益效果
                        this.eBuffType = BattleBuff.ClearBuffType.Buff;
                        //效果持续时间
                        this.fContinueTime = value1;
                        //效果抵挡值
                        this.iEffectAdd = (int)value2;
                        //将减伤倍数转化为实际减幅
                        this.fEffectScale = 1 - value3;
                    }
                    break;
                // Crit reads three values: value1 as duration, value2 as scale, value3 as
                // probability; only this case sets fEffectProbability.
                case _SKILLDATA_.Effect.CritAddition:
                    {
                        //属于我方持续性增益效果
                        this.eBuffType = BattleBuff.ClearBuffType.Buff;
                        //效果持续时间
                        this.fContinueTime = value1;
                        //效果爆击加幅倍率
                        this.fEffectScale = value2;
                        //效果爆击几率
                        this.fEffectProbability = value3;
                    }
                    break;
                // Instant heal of value2 × attack + value1, rounded as in Poisoning. Example:
                // value2 1.2, iATK 100, value1 50 gives 170. With no duration, fTimeLeft is 0.
                case _SKILLDATA_.Effect.AddHP:
                    {
                        //属于我方即时效果
                        this.eBuffType = BattleBuff.ClearBuffType.None;
                        //获得战斗效果累计回血量
                        this.iEffectTotal = Convert.ToInt32((value2 * iATK) + value1);
                    }
                    break;
                // Unlike AddHP, value1 here is the duration, so the flat part moves to value2 and
                // the attack factor to value3.
                case _SKILLDATA_.Effect.AddHPContinue:
                    {
                        //属于我方持续性增益效果
                        this.eBuffType = BattleBuff.ClearBuffType.Buff;
                        //效果持续时间
                        this.fContinueTime = value1;
                        //获得战斗效果累计回血值
                        this.iEffectTotal = Convert.ToInt32((value3 * iATK) + value2);
                    }
                    break;
                // value2 is truncated to int for the flat drain amount; value3 stays a float
                // scale.
                case _SKILLDATA_.Effect.Vampire:
                    {
                        //属于我方持续性增益效果
                        this.eBuffType = BattleBuff.ClearBuffType.Buff;
                        //效果持续时间
                        this.fContinueTime = value1;
                        //效果吸血值
                        this.iEffectAdd = (int)value2;
                        //效果吸血倍率
                        this.fEffectScale = value3;
                    }
                    break;
                // ClearBuff leaves eBuffType None and duration 0 and sets only eClearBuffType, by
                // the sign of value1. Example: -1 gives DeBuff, 2 gives Buff, 0 gives All.
                case _SKILLDATA_.Effect.ClearBuff:
                    {
                        //清除持续性减益效果
                        if (value1 < 0)
                        {
                            this.eClearBuffType = BattleBuff.ClearBuffType.DeBuff;
                        }
                        //清除持续性增益效果
                        else if (value1 > 0)
                        {
                            this.eClearBuffType = BattleBuff.ClearBuffType.Buff;
                        }
                        //清除所有持续性效果
                        else
                        {
                            this.eClearBuffType = BattleBuff.ClearBuffType.All;
                        }
                    }
                    break;
                case _SKILLDATA_.Effect.Fear:
                    {
                        //属于敌方持续性减益效果
                        this.eBuffType = BattleBuff.ClearBuffType.DeBuff;
                        //效果持续时间
                        this.fContinueTime = value1;
                    }
                    break;
                case _SKILLDATA_.Effect.Invincible:
                    {
                        //属于我方持续性增益效果
                        this.eBuffType = BattleBuff.ClearBuffType.Buff;
                        //效果持续时间
                        this.fContinueTime = value1;
                    }
                    break;
                case _SKILLDATA_.Effect.PhysicalResist:
                    {
                        //属于我方持续性增益效果
                        this.eBuffType = BattleBuff.ClearBuffType.Buff;
                        //效果持续时间
                        this.fContinueTime = value1;
                    }
                    break;
                case _SKILLDATA_.Effect.MagicResist:
                    {
                        //属于我方持续性增益效果
                        this.eBuffType = BattleBuff.ClearBuffType.Buff;
                        //效果持续时间
                        this.fContinueTime = value1;
                    }
                    break;
                // The amount is value1 truncated to int, with no attack scaling, unlike AddHP.
                case _SKILLDATA_.Effect.Revive:
                    {
                        //属于我方即时效果
                        this.eBuffType = BattleBuff.ClearBuffType.None;
                        //获得战斗效果累计回血量
                        this.iEffectTotal = (int)value1;
                    }
                    break;
                // Each value is truncated toward zero, so a value3 of 2.9 gives iEffectTotal 2.
                case _SKILLDATA_.Effect.CallBattleUnit:
                    {
                        //属于我方即时效果
                        this.eBuffType = BattleBuff.ClearBuffType.None;
                        //获得战斗效果中召唤的ID
                        this.iEffectAdd = (int)value1;
                        //获得战斗效果中ID，用于关联位置和技能
                        this.iFirstPosID = (int)value2;
                        //获得战斗效果中召唤的数量
                        this.iEffectTotal = (int)value3;
                    }
                    break;
                // Like Freeze, Dizzy and Fear, this reads only a duration from value1.
                case _SKILLDATA_.Effect.ChangeFaction:
                    {
                        //属于敌方持续性减益效果
                        this.eBuffType = BattleBuff.ClearBuffType.DeBuff;
                        //效果持续时间
                        this.fContinueTime = value1;
                    }
                    break;
            }

            //此Buff/DeBUff的显示时间上限
            this.fTriggerTime = this.fContinueTime;
            //效果剩余时间
            this.fTimeLeft = this.fContinueTime;
        }


        /// <summary>
        /// 赋值克隆
        /// </summary>
        public BattleBuff Clone()
        {
            // iFirstPosID is copied, so a clone of a summon effect keeps its position link;
            // the position is deep-copied so the clones move independently.
            return new BattleBuff
                {
                    eEffect = this.eEffect,
                    eBuffType = this.eBuffType,
                    fContinueTime = this.fContinueTime,
                    iEffectAdd = this.iEffectAdd,
                    fEffectScale = this.fEffectScale,
                    fEffectProbability = this.fEffectProbability,
                    eClearBuffType = this.eClearBuffType,
                    iEffectTotal = this.iEffectTotal,
                    fTriggerTime = this.fTriggerTime,
                    fTimeLeft = this.fTimeLeft,
                    vFirstPos = this.vFirstPos.Clone(),
                    moveX = this.moveX,
                    moveY = this.moveY,
                    iFirstPosID = this.iFirstPosID,
                };
        }
    }
}
