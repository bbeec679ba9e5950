/*
 * Holds one passive skill row: a name, the professions and equipment attributes it applies to,
 * whether it targets self or all, a condition kind, four integer values and explanation text.
 */
namespace TELRELIN.GameData
{
    public class _PASSIVESKILLDATA_ : _GAMEDATA_<_PASSIVESKILLDATA_>
    {
        #region enumerate ...
        public enum TargetType : byte
        {
            Self,       // 自己
            All         // 全场能力
        }

        public enum ConditionType : byte
        {
            No,         // 无条件
            Hp,         // 生命值类
            Bonus,      // 奖励类
            AttrLessenHurt,   // 根据武将属性减免伤害
            WaveAddHp,        // 每波后加血
            AttDis,      // 被攻击减少伤害
            Explode,    //大招战力
        }
        #endregion

        public string pName                     = GetString("name");
        public int[] iProfessions               = GetIntArray("profession");
        public int[] iEquipAttrs                = GetIntArray("equip_attr");
        /// <summary>
        /// Both enum fields are cast from a raw byte, so a value past the last member is kept as an
        /// unnamed number.
        /// </summary>
        public TargetType cTarget               = (TargetType)GetByte("target");
        public ConditionType cCondition         = (ConditionType)GetByte("condition");
        public int iValue1                      = GetInt("value1");
        public int iValue2                      = GetInt("value2");
        public int iValue3                      = GetInt("value3");
        public int iValue4                      = GetInt("value4");
        public string sExplanation              = GetString("explanation");
    }
}
