using System;
using System.Collections.Generic;

using TELRELIN.Debug;
using TELRELIN.Debug.Profiler;
using TELRELIN.Debug.Format;
using TELRELIN.Debug.Loggers;

namespace TELRELIN.GameData
{
    //技能
    public class _SKILLDATA_ : _GAMEDATA_<_SKILLDATA_>
    {
        //技能类型
        public enum SkillType : byte
        {
            None = 0,
            NormalAttackSingel = 1,
            Initiative = 2,
            Passive = 3,
            NormalAttackPlural = 4,
            AddHP_Near = 5,
            AddHP_LessHP = 6,
            // The healers' normal attacks, under the names BattleWnd uses: they pick their own side.
            Skill_Directly = AddHP_Near, Hit_Distance = AddHP_LessHP,

            Explode = 99,
        }

        //作用目标
        public enum Who : byte
        {
            None = 0,
            MySelf = 1,
            Our = 2,
            Enemy = 3,
            // Names that BattleWnd, BattleHeroTip and HeroObj use.
            The_Holder_Self = MySelf, Ally = Our, friend_team = Our, friend_team_sp = Our, MEMBER = Our,
            Enemies = Enemy, hostile_team = Enemy,
        }

        //攻击类型（物理攻击，魔法攻击，特殊攻击）
        public enum AttackType : byte
        {
            SpecialAttack = 0,
            PhysicalAttack = 1,
            MagicAttack = 2
        }

        //效果作用范围
        public enum EffectRange : byte
        {
            None = 0,
            Single = 1,     //单体
            All = 2,        //全体
            Circle = 3,     //距离范围
            Line=4,
            Arrow=5,
            // Names that BattleWnd, BattleHeroTip and HeroObj use. BattleWnd names the targets by
            // how it picks them: a range around a point, a line to one side, one ally near a point.
            ER_NONE = None, Not_Effection = None, ER_SINGLE = Single, SINGLE = Single, single = Single, all = All,
            circle = Circle, Monster_Range = Circle, ER_LINE = Line, Monster_Sell = Line, ER_ARROW = Arrow, Monster_Support = Arrow,
            // The 2x3 and 3x4 magic circles and the rectangle: kinds that only the hint pictures know.
            circle23 = 6, circle34 = 7, ER_RECT = 8,
        }

        //技能效果类型
        public enum Effect : byte
        {
            None = 0,               //无效果
            Repel = 1,              //击退
            Poisoning = 2,          //中毒
            Freeze = 3,             //冰冻
            Petrifaction = 4,     //石化
            Dead = 5,    // 魂飞魄散
            Dizzy = 6,    //眩晕
            Paralysis = 7,        //麻痹
            DefAddition = 8,        //防御增加
            AtkAddition = 9,        //攻击增加
            Silence = 10,           //沉默
            LessenHurt = 11,        //伤害减免
            CritAddition = 12,      //暴击增加
            AddHP = 13,             //治疗
            AddHPContinue = 14,     //持续回血
            Vampire = 15,           // 吸血
            ClearBuff = 16,         // 驱散buff
            Fear = 17,              //恐惧
            Invincible = 18,         //无敌
            PhysicalResist = 19,    //物免
            MagicResist = 20,       //法免
            Revive = 21, // 复活
            CallBattleUnit = 22,    //召唤单位
            ChangeFaction = 23, //变身
            // Names that BattleHero and BattleWnd use for the same effects; each buff's effect
            // file in BattleWnd (BUFF_EFFECT_*) follows this order.
            MoveChange = Repel, Poison = Poisoning, Petrified = Petrifaction, Death = Dead, Faint = Dizzy,
            AddDef = DefAddition, DefenseChange = DefAddition, AddAtk = AtkAddition, AttackChange = AtkAddition,
            AmberChange = Silence, LeakChange = LessenHurt, CritUpChange = CritAddition, HPAdd = AddHP,
            HPConversion = AddHPContinue, Clear = ClearBuff, RevivalMagic = Invincible, RevivalPhysics = PhysicalResist,
            RevivalRecover = MagicResist, MoveChangeToCurrentPos = ChangeFaction,
            ChangeSpeed = 24, // no skill of this client changes the move speed
        }

        //是否阻断普通攻击
        public bool cCanInterrupt = GetByte("can_interrupt") > 0 ? false : true;

        public string pName = GetString("name");
        public string pAtlas = GetString("atlas");
        public string pSprite = GetString("sprite");
        public string pSKPicID = GetString("skpic_id");
        public byte cSkillLv = GetByte("skill_lv");
        public uint uSkillGroup = GetUInt("skill_group");
        public SkillType eSkillType = (SkillType)GetByte("skill_type");
        public Who eWho = (Who)GetByte("who");
        /// <summary>
        /// The raw byte is cast with no range check, so a value outside the enum is kept as it is.
        /// </summary>
        public EffectRange eRange = (_SKILLDATA_.EffectRange)GetByte("range");
        public int iMinAttackDistance = GetInt("min_attack_distance");
        public int iAttackDistance = GetInt("attack_distance");
        public int iAttackRange = GetInt("attack_range");
        public float fAttackCD = GetFloat("attack_cd", 0.0f);
        public int iArrowSpeed = GetInt("arrow_speed");
        public float fAttackHitTime = GetFloat("attack_hit_time", 0.0f);
        public float fAttackDisplayTime = GetFloat("attack_display_time", 0.0f);
        public AttackType eAttackType = (AttackType)GetByte("attack_type");
        public float fAttackScale = GetFloat("attack_scale", 0.0f);
        public int iAttackAdd = GetInt("attack_add");

        //效果1
        public Effect eBuff_1 = (Effect)GetByte("buff_1");
        /// <summary>
        /// Values 1 to 4 are the parameters of eBuff_1, and values 5 to 8 belong to eBuff_2. What
        /// each one means depends on the effect type.
        /// </summary>
        public float fValue_1 = GetFloat("value_1", 0.0f);
        public float fValue_2 = GetFloat("value_2", 0.0f);
        public float fValue_3 = GetFloat("value_3", 0.0f);
        public float fValue_4 = GetFloat("value_4", 0.0f);

        //效果2
        public Effect eBuff_2 = (Effect)GetByte("buff_2");
        public float fValue_5 = GetFloat("value_5", 0.0f);
        public float fValue_6 = GetFloat("value_6", 0.0f);
        public float fValue_7 = GetFloat("value_7", 0.0f);
        public float fValue_8 = GetFloat("value_8", 0.0f);

        //技能描述
        public string pDetail = GetString("explain");

        /// <summary>
        /// Groups skill rows by skill_group. It is static and filled in constructor order, and
        /// nothing here clears it, so reloading appends duplicates.
        /// </summary>
        static Dictionary<uint, List<_SKILLDATA_>> dicSkillDatas = new Dictionary<uint, List<_SKILLDATA_>>();
        
        /// <summary>
        /// Every constructed row registers itself in its group.
        /// </summary>
        public _SKILLDATA_()
        {
            if (dicSkillDatas.ContainsKey(this.uSkillGroup))
                dicSkillDatas[this.uSkillGroup].Add(this);
            else
                dicSkillDatas.Add(this.uSkillGroup, new List<_SKILLDATA_>{this});
        }

        /// <summary>
        /// Returns the shared list itself, not a copy, so callers that change it change the index.
        /// Returns null for an unknown group.
        /// </summary>
        public static List<_SKILLDATA_> GetSkillDatas(uint uGroupID)
        {
            if (dicSkillDatas.ContainsKey(uGroupID))
                return dicSkillDatas[uGroupID];
            return null;
        }
    }
}
