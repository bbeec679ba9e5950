/*
 * Holds one row of the equipment table: display names and art, three main and three vice effect
 * strings, an exclusive hero, an equip skill, starting rank, growth formula, base attack and
 * defence with their rates, and attack timing and range; unset rates and attack speed default to
 * 1.0f.
 */
namespace TELRELIN.GameData
{
    public class _EQUIPDATA_ : _GAMEDATA_<_EQUIPDATA_>
    {
        #region enumerate ...
        /// <summary>
        /// Several names share each value from 1 to 12, so Enum.ToString or Enum.GetName on such a
        /// value may return any of its names; compare values, not names.
        /// </summary>
        public enum GrowUpFormula : byte
        {
            OneHandSword = 1,
            TwoHandSword = 2,
            SwordShield = 3,
            PikeShield = 4,
            Book = 5,
            Adder = 6,
            HammerShield = 7,
            TwoHandHammer = 8,
            Gun = 9,
            Bow = 10,
            ShortStaff = 11,
            LongStaff = 12,
            // The same values under the growth names that EquipDetailWnd uses, two per profession.
            FORMULA_BALANCED = 1, FORMULA_ATTACK, FORMULA_FAST, FORMULA_FASTCONCENTRATION, FORMULA_RANGE,
            FORMULA_RANGECONCENTRATION, FORMULA_HEAL, FORMULA_HEALCONCENTRATION, FORMULA_SUPPORT,
            FORMULA_SUPPORTCONCENTRATION, FORMULA_ATTACKBALANCED1, FORMULA_ATTACKBALANCED2,
        }
        #endregion

        public string pName                     = GetString("name");
        public string pAtlas                    = GetString("atlas");
        public string pFaceAtlas                = GetString("faceatlas");
        public string pSprite                   = GetString("sprite");
        public string pPics                     = GetString("pics");
        public string[] stMainEffects           = GetStringToArray("main_effect_", 3);
        public string[] stViceEffects           = GetStringToArray("vice_effect_", 3);
        public uint uExclusiveHero              = GetUInt("exclusive_hero");
        public uint uEquipSkill                 = GetUInt("equip_skill");
        public byte cInitRank                   = GetByte("init_rank");
        /// <summary>
        /// Kept as a raw byte; it lines up with GrowUpFormula only when cast, and a byte outside 1
        /// to 12 has no named member.
        /// </summary>
        public byte cGrowUpFormula              = GetByte("grow_up_formula");
        public uint uNormalAttack               = GetUInt("normal_attack");
        public int nATK                         = GetInt("atk");
        public float fATKRate                   = GetFloat("atkrate", 1.0f);
        public int nDEF                         = GetInt("def");
        public float fDEFRate                   = GetFloat("defrate", 1.0f);
        public int iHitTime                     = GetInt("hit_time");
        public float fAttackSpeed               = GetFloat("attack_speed", 1.0f);
        public int iMinAttackDis                = GetInt("min_attack_distance");
        public int iAttackRange                 = GetInt("attack_range");
        public string pComment                  = GetString("comment");
    }
}
