/*
 * Holds six long stats and lets callers build them from a key lookup and combine them field by
 * field. Instances come from the zeroing constructor, the six-value constructor, a copy, or the
 * TryLoad helpers, which ask the supplied delegate for one key per stat. Every operator returns a
 * new object and leaves its operands unchanged.
 */
using UnityEngine;


namespace TELRELIN.GameData
{
    // 角色英雄的公共属性数据( 攻击、生命值、防御、暴击 )

    public class _ATTRIBDATA_ : _GAMEDATA_<uint, _ATTRIBDATA_>
    {
        public long nMaxHP;               // 生命值
        public long nATK;                 // 攻击力
        public long nResume;              // 回复系数
        public long nDEF;                 // 防御
        public long nCritical;            // 暴击
        public long nResist;              // 每回合回复数

        #region Constructor ...
        public _ATTRIBDATA_()
        {
            nMaxHP = 0;
            nATK = 0;
            nResume = 0;
            nDEF = 0;
            nCritical = 0;
            nResist = 0;
        }

        public _ATTRIBDATA_(long max_hp, long atk, long resume, long def, long critical, long resist)
        {
            nMaxHP = max_hp;
            nATK = atk;
            nResume = resume;
            nDEF = def;
            nCritical = critical;
            nResist = resist;
        }

        /// <summary>
        /// Copies each of the six values, so later changes to either object do not affect the
        /// other; a null argument throws.
        /// </summary>
        public _ATTRIBDATA_(_ATTRIBDATA_ attr)
        {
            nMaxHP = attr.nMaxHP;
            nATK = attr.nATK;
            nResume = attr.nResume;
            nDEF = attr.nDEF;
            nCritical = attr.nCritical;
            nResist = attr.nResist;
        }
        #endregion

        #region delegate ...
        public delegate long LoadFunc(string p);

        /// <summary>
        /// Calls func once per stat in the order max_hp, attack, resume, defend, critical, resist;
        /// an exception from func stops the load and nothing is returned.
        /// </summary>
        public static _ATTRIBDATA_ TryLoadAttribData( LoadFunc func )
        {
            _ATTRIBDATA_ data = new _ATTRIBDATA_{
                nMaxHP      = func("max_hp"),
                nATK        = func("attack"),
                nResume     = func("resume"),
                nDEF        = func("defend"),
                nCritical   = func("critical"),
                nResist     = func("resist")
            };
            return data;
        }
        #endregion

        /// <summary>
        /// Same as LoadFunc with an extra int that is passed unchanged to every key lookup.
        /// </summary>
        public delegate long LoadFuncSpecial(string p,int set);

        public static _ATTRIBDATA_ TryLoadAttribDataSpecial(LoadFuncSpecial func, int set)
        {
            _ATTRIBDATA_ data = new _ATTRIBDATA_
            {
                nMaxHP = func("max_hp", set),
                nATK = func("attack", set),
                nResume = func("resume", set),
                nDEF = func("defend", set),
                nCritical = func("critical", set),
                nResist = func("resist", set)
            };
            return data;
        }

        #region operator ...
        /// <summary>
        /// Adds each field pair; long addition wraps on overflow in C#'s default unchecked context,
        /// and a null operand throws.
        /// </summary>
        public static _ATTRIBDATA_ operator + ( _ATTRIBDATA_ attr1, _ATTRIBDATA_ attr2 )
        {
            _ATTRIBDATA_ attr = new _ATTRIBDATA_(){
                nMaxHP      = attr1.nMaxHP      + attr2.nMaxHP,
                nATK        = attr1.nATK        + attr2.nATK,
                nResume     = attr1.nResume     + attr2.nResume,
                nDEF        = attr1.nDEF        + attr2.nDEF,
                nCritical   = attr1.nCritical   + attr2.nCritical,
                nResist     = attr1.nResist     + attr2.nResist
            };
            return attr;
        }

        /// <summary>
        /// Multiplies matching fields rather than scaling by one factor: nATK 100 times nATK 3
        /// gives 300, and a zero field in either operand zeroes that stat.
        /// </summary>
        public static _ATTRIBDATA_ operator * (_ATTRIBDATA_ attr1, _ATTRIBDATA_ attr2)
        {
            _ATTRIBDATA_ attr = new _ATTRIBDATA_(){
                nMaxHP      = attr1.nMaxHP      * attr2.nMaxHP,
                nATK        = attr1.nATK        * attr2.nATK,
                nResume     = attr1.nResume     * attr2.nResume,
                nDEF        = attr1.nDEF        * attr2.nDEF,
                nCritical   = attr1.nCritical   * attr2.nCritical,
                nResist     = attr1.nResist     * attr2.nResist
            };
            return attr;
        }

        /// <summary>
        /// Scales all six fields by n, e.g. nMaxHP 250 * 4 gives 1000.
        /// </summary>
        public static _ATTRIBDATA_ operator * ( _ATTRIBDATA_ attr1, int n )
        {
            _ATTRIBDATA_ attr = new _ATTRIBDATA_(){
                nMaxHP      = attr1.nMaxHP      * n,
                nATK        = attr1.nATK        * n,
                nResume     = attr1.nResume     * n,
                nDEF        = attr1.nDEF        * n,
                nCritical   = attr1.nCritical   * n,
                nResist     = attr1.nResist     * n
            };
            return attr;
        }

        /// <summary>
        /// Integer division truncates toward zero, so nATK 7 / 2 gives 3 and -7 / 2 gives -3; an n
        /// of 0 throws DivideByZeroException.
        /// </summary>
        public static _ATTRIBDATA_ operator / ( _ATTRIBDATA_ attr1, int n )
        {
            _ATTRIBDATA_ attr = new _ATTRIBDATA_(){
                nMaxHP      = attr1.nMaxHP      / n,
                nATK        = attr1.nATK        / n,
                nResume     = attr1.nResume     / n,
                nDEF        = attr1.nDEF        / n,
                nCritical   = attr1.nCritical   / n,
                nResist     = attr1.nResist     / n
            };
            return attr;
        }
        #endregion
    }
    
}
