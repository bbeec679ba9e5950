/*
 * Holds one row of the AI behaviour table: a probability, an interval, a condition with three
 * float parameters, and an action with its skill id list; unset floats default to 1.0f.
 */
using UnityEngine;


namespace TELRELIN.GameData
{
    public class _AIDATA_ : _GAMEDATA_<_AIDATA_>
    {
        public enum CondType : byte
        {
             None = 0x00,
            My_HP,
            Target_HP,
            My_Buff,
            Target_Buff,
            Enemy_Count,
            Partner_HP,
            Atk_Count,
        }


        public enum ActType : byte
        {
            Use_Skill = 0x00,
            Clear_Buff,
            UseSkill = Use_Skill, // the name BattleHero uses
        }

        public int      iProb       = GetInt("prob");
        public float    fInterval   = GetFloat("interval",1.0f);
        /// <summary>
        /// Any byte casts to CondType without a check, so a value outside the listed members passes
        /// through as an unnamed number.
        /// </summary>
        public CondType eCondType   = (CondType)GetByte("cond");
        public float    fCondParam1 = GetFloat("cond_param_1",1.0f);
        public float    fCondParam2 = GetFloat("cond_param_2",1.0f);
        public float    fCondParam3 = GetFloat("cond_param_3",1.0f);
        public ActType  eActType    = (ActType)GetByte("act");
        public uint[]   uActSkills  = GetUIntArray("act_param");
    }
}
