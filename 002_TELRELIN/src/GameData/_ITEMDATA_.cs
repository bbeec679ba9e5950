/*
 * Describes one item row, read through base-class getters at construction: name, icon atlas and
 * sprite, a type byte, a stack value, four parameter arrays, merge and sell values and a comment.
 * The type byte is read through ITEMTYPE, and CanUse returns true only for a fixed set of those
 * kinds. Two accessors hand out the first two parameter arrays.
 */
using System.Collections;
using System.Collections.Generic;

using TELRELIN.Debug;
using TELRELIN.Debug.Profiler;
using TELRELIN.Debug.Format;
using TELRELIN.Debug.Loggers;

namespace TELRELIN.GameData
{
    public class _ITEMDATA_ : _GAMEDATA_<_ITEMDATA_>
    {
        /// <summary>
        /// Backed by byte to match cType; Num is one past the last kind, so the named kinds run 1
        /// to 29, with 0 as None.
        /// </summary>
        public enum ITEMTYPE : byte
        {
            None = 0,
            GIFT = 1,
            HERO_RANK_UP = 2,
            EQUIP_RANK_UP = 3,
            MONEY = 4,
            REPUTATION = 5,
            POINT = 6,
            AP = 7,
            EXP = 8,
            ITEM = 9,
            HERO = 10,
            REPUTATION_DRAW = 11,
            POINT_DRAW = 12,
            SPECIAL_DRAW = 13,						//特殊抽卡个数
            ACTIVITY_ITEM = 14,
            ALL_AP = 15,
            HERO_EXPAND = 16,
            ITEM_EXPAND = 17,
            FRIEND_EXPAND = 18,
            RAIDBATTLE = 19,
            HERO_EXP = 20,
            HERO_SKILL_UP = 21,
            OPENBOX = 22,
            GUILD_BOSS = 23,
            HERO_FRARMENT = 24 ,
            ITEM_FRARMENT = 25 ,
            EQUIP_FRARMENT = 26 ,
            HERO_SURMOUNT = 27 ,
            EQUIP_SURMOUNT = 28 ,
            EQUIP_AFFIX = 29 ,
            Num = 30,
        }

        public string	    pName		= GetString("name");
        public string       pAtlas      = GetString("atlas");
        public string       pSprite     = GetString("sprite");
        public byte         cType       = GetByte("type");

        //续加
        public uint         Stack		= GetUInt("stack");
        public uint[]       uParam1     = GetUIntArray("param1");
        public uint[]       uParam2     = GetUIntArray("param2");
        public uint[]       uParam3     = GetUIntArray("param3");
        public uint[]       uParam4     = GetUIntArray("param4");

        public int          nMergePrice = GetInt("merge");
        public int          nPriceRate  = GetInt("sell");

		public string	    pComment	= GetString("comment");


        /// <summary>
        /// Both accessors return the array itself, not a copy, so a caller that writes into it
        /// changes the loaded row.
        /// </summary>
        public uint[] GetAddFeeling() {return uParam1;}
        public uint[] GetFavoriteHero(){return uParam2;}

        /// <summary>
        /// Fifteen kinds return true: the currency, AP, EXP, expansion, skill-up, box and fragment
        /// kinds. GIFT, HERO, ITEM, the draws, surmount, affix and any byte not named in ITEMTYPE
        /// fall to default and return false. For example, cType 22 is OPENBOX and gives true, while
        /// cType 9 is ITEM and gives false.
        /// </summary>
        public bool CanUse()
        {
            switch ((ITEMTYPE)cType)
            {
                case ITEMTYPE.MONEY:
                case ITEMTYPE.REPUTATION:
                case ITEMTYPE.POINT:
                case ITEMTYPE.AP:
                case ITEMTYPE.EXP:
                case ITEMTYPE.ALL_AP:
                case ITEMTYPE.HERO_EXPAND:
                case ITEMTYPE.ITEM_EXPAND:
                case ITEMTYPE.FRIEND_EXPAND:
                case ITEMTYPE.HERO_EXP:
                case ITEMTYPE.HERO_SKILL_UP:
                case ITEMTYPE.OPENBOX:
                case ITEMTYPE.HERO_FRARMENT:
                case ITEMTYPE.ITEM_FRARMENT:
                case ITEMTYPE.EQUIP_FRARMENT:
                    return true;
                default:
                    return false;
            }
        }
    }
}
