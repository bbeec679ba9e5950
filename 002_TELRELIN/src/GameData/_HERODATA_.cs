/*
 * Holds one row of the hero table: art and model sizing, home city, profession, starting equipment
 * and rank limits, skill ids, combo partners, base stats with growth rates, merge and sell values,
 * and voice lines. GetProfessionTypeString turns the profession into display text through the
 * string table, and GetComboHeroS parses one combo partner list into hero ids.
 */
using System;
using System.Collections.Generic;


namespace TELRELIN.GameData
{
    public class _HERODATA_ : _GAMEDATA_<_HERODATA_>
    {
        #region enumerate ...
        public enum CountryType : byte
        {
            WoCity,              // 蜀城
            HengCity,            // 衡城
            FlowerCtty,          // 花城
            WensnForest          // 文森雨林
        }

        /// <summary>
        /// Each profession has one value from 0 to 6 and many alias names; because aliases share
        /// values, Enum.ToString may print any of them, and a switch cannot list two aliases of one
        /// value as separate cases.
        /// </summary>
        public enum ProfessionType : byte
        {
            None = 0,
            Saber = 1,
            Rider = 2,
            Caster = 3,
            Priest = 4,
            Pope = 5,
            Archer = 6,
            // Names that the windows use for the same professions. HeroInfo and HeroActivity name
            // them by their icons tmp1..tmp6, one per profession in this order.
            PT_NONE = None, SABER = Saber, RIDER = Rider, CASTER = Caster, PRIEST = Priest, POPE = Pope, ARCHER = Archer,
            M_Saber = Saber, M_Rider = Rider, M_Caster = Caster, M_Priest = Priest, M_Pope = Pope, M_Archer = Archer,
            KNIGHT = Saber, FIGHTER = Rider, ENGINEER = Caster, GAIN = Archer,
            WARMAIN = Saber, SPELL = Rider, SHOOTER = Caster, WARDEF = Priest, WARATK = Pope, WARADC = Archer,
            PT_Priest = Saber, PT_Mage = Rider, PT_Archer = Caster, PT_Assassin = Priest, PT_Warrior = Pope, PT_Warlock = Archer,
        }
        #endregion


        public string pName = GetString("name");                     // 角色英雄名字
        public string pAtlas = GetString("atlas");                   // 角色英雄头像图集
        public string pSprite = GetString("sprite");                 // 角色英雄显示模型
        public int iSize = GetInt("size");                           // 角色英雄模型尺寸大小
        public int iMoveSpeed = GetInt("move_speed");                // 角色英雄移动速度
        public int iPicHight = GetInt("pic_hight");                  // 角色英雄模型高度
        public float fScale = GetFloat("scale", 1.0f);
        public int[] nFacePos = GetIntArray("face_pos");             // 角色的显示位置

        /// <summary>
        /// Casting the byte accepts any value, so a country outside 0 to 3 keeps its number with no
        /// named member.
        /// </summary>
        public CountryType Country = (CountryType)GetByte("country");                    // 城镇
        public int nCutIn = GetInt("cut_in");                        // 每场战斗CUTIN次数
        /// <summary>
        /// Read as a byte and cast unchecked; values above 6 reach GetProfessionTypeString and take
        /// its fallback.
        /// </summary>
        public ProfessionType eProfessionType = (ProfessionType)GetByte("profession_type");             // 职业类型
        public uint uInitEquip = GetUInt("init_equip");              // 初始装备
        public byte cInitRank = GetByte("init_rank");                // 初始星级
        public byte cMaxRank = GetByte("max_rank");                  // 极限星级
        public int nLimitUp = GetInt("limitup");                     // 突破上限
        public byte cGrowUpFormula = GetByte("grow_up_formula");     // 成长公式类型

        public uint uNormalAttack = GetUInt("normal_attack");        // 出手武技ID
        public uint uHeroSkill = GetUInt("hero_skill");              // 武将技ID
        public uint uHeroBuff = GetUInt("hero_buff");                // 武将天赋ID
        public uint[] uComboS = GetUIntToArray("combo", 2);          // 合体技ID
        public string[] pComboHeroS = GetStringToArray("combohero", 2); // 合体技武将ID

        public int nHP = GetInt("hp");                               // 基础生命
        public float fHPRate = GetFloat("hprate", 1.0f);             // 生命成长率
        public int nATK = GetInt("atk");                             // 基础攻击力
        public float fATKRate = GetFloat("atkrate", 1.0f);           // 攻击力成长率
        public int nDEF = GetInt("def");                             // 基础防御力
        public float fDEFRate = GetFloat("defrate", 1.0f);           // 防御力成长率
        public uint unDrawDialogXID = GetUInt("draw_dialog");        // 点击英雄立耳后的对话库ID
        public int nMerge = GetInt("merge");                         // 合成所需武将数
        public int nSell = GetInt("sell");                           // 出售获得草料数

        public string pCV = GetString("cv");                         // CV
        public string pText_BattleEnd = GetString("text_battleend"); // 撤退台词
        public string pVoice_BattleEnd = GetString("voice_battleend");// 撤退语音
        public string pVoice_Draw = GetString("voice_draw");         // 点击语音
        public string pVoice_Skill = GetString("voice_skill");       // 武将技、合体技使用语音
        public string pVoice_WeaponSkill = GetString("voice_wpskill");// 武技使用语音
        public string pVoice_LevelUp = GetString("voice_levelup");   // LevelUp语音

        public string pComment = GetString("comment");


        #region public function ...
        /// <summary>
        /// Maps professions 1 to 6 to string ids 401 to 406 in order; None and any unnamed value
        /// fall back to 401, the same text as Saber.
        /// </summary>
        public string GetProfessionTypeString()
        {
            switch (eProfessionType)
            {
                case ProfessionType.Saber: return _STRINGDATA_.GetData(401).pString;
                case ProfessionType.Rider: return _STRINGDATA_.GetData(402).pString;
                case ProfessionType.Caster: return _STRINGDATA_.GetData(403).pString;
                case ProfessionType.Priest: return _STRINGDATA_.GetData(404).pString;
                case ProfessionType.Pope: return _STRINGDATA_.GetData(405).pString;
                case ProfessionType.Archer: return _STRINGDATA_.GetData(406).pString;
            }
            return _STRINGDATA_.GetData(401).pString;
        }

        /// <summary>
        /// Returns the hero ids of combo entry nIndex, e.g. "12;abc;30" gives {12, 30}, since
        /// pieces that fail uint.TryParse are skipped; an empty entry gives an empty array.
        /// </summary>
        public uint[] GetComboHeroS(int nIndex)
        {
            // An index past the end gives an empty array instead of throwing; a negative index is
            // not caught here and throws IndexOutOfRangeException.
            if (pComboHeroS.Length <= nIndex)
            {
                return new uint[0];
            }
            // Splitting keeps empty pieces, so "12;;30" yields an empty piece that TryParse then
            // rejects.
            string[] pList = pComboHeroS[nIndex].Split(';');
            List<uint> tmpList = new List<uint>();
            for (int i = 0; i < pList.Length; ++i)
            {
                uint uID;
                // A negative number or one above uint.MaxValue fails to parse and is dropped
                // rather than clamped.
                if (uint.TryParse(pList[i], out uID))
                {
                    tmpList.Add(uID);
                }
            }
            return tmpList.ToArray();
        }
        #endregion
    }
}
