/*
 * Holds one row of the map area table and, after loading, builds two static lookups keyed by the
 * first hero an area requires: FeelMap lists every open Favorite area per hero, and
 * ActivityHeroMap keeps one open Activity area per hero. MapAreaCheckCan tests a player's level
 * and owned heroes against the area's unlock requirements. Load must run before either lookup is
 * read, since it clears and refills both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;


namespace TELRELIN.GameData
{
    public class _MAPAREADATA_ : _GAMEDATA_<_MAPAREADATA_>
    {
        #region enumerate ...
        /// <summary>
        /// Main to GuildMission take 0 to 12 and the aliases repeat those values, so Enum.ToString
        /// may give any alias; the item window kinds start at 100, so they never equal a line
        /// value.
        /// </summary>
        public enum Type : byte
        {
            Main = 0,           // 主线
            Support,            // 支线
            FightTogether,      // 共闘
            Activity,            // 活动线
            Favorite,            // 宠爱任务线
            Tower,            // 试炼之门线
            WorldBoss,             // 世界BOSS
            Encounter,          // 神秘遭遇战
            MineralWarMining,       //资源战--矿山开发
            MineralWarPlunder,      //资源战--矿山掠夺
            PVP,                    //运镖笔试题型
            ActivityWorldBoss,      //活动世界BOSS
            GuildMission,           //公会副本
            // Names that the windows use for the same lines (the support line is "casttype" and
            // "MULTI", the hostel's line is the favorite line, the ranked-fight tutorial is PVP).
            MAIN = Main, MAINSTAGE = Main, Normal = Main, normal = Main, NormalType = Main,
            SupportType = Support, casttype = Support, MULTI = Support, CHECK_POINT = Support,
            FightTogetherType = FightTogether, Team = FightTogether, COOP = FightTogether, CO_OP = FightTogether,
            ACTIVITY = Activity, ActivityMap = Activity, Daily = Activity,
            FavoriteType = Favorite, HOSTEL = Favorite, Hotel = Favorite, tutorial = PVP,
            // Stage kinds that ItemWnd names and no line of this client has.
            Boss = 100, Special, Elite, Wild,
        }

        /// <summary>
        /// One, Three and Eight are the values 0, 1 and 2, not the counts their names read as; the
        /// stored byte is cast to this type.
        /// </summary>
        public enum Number : byte
        {
            One = 0,
            Three,
            Eight,
            // Names that the activity windows use, by how many players fight: alone, with a
            // supporting friend, together.
            BATTLE = One, ActivityNormal = One, FRIEND = Three, ActivitySupportType = Three,
            TOGETHER = Eight, ActivityFightTogetherType = Eight,
        }
        #endregion


        public Type type     = (Type)GetByte("type");
        public Number number = (Number)GetByte("number");
        public string pName      = GetString("name");
        public uint uPreArea     = GetUInt("pre_area");
        public uint uNextArea    = GetUInt("next_area");
        public uint uLastMap     = GetUInt("last_map");
        public uint uPreMap      = GetUInt("pre_map");
        public string pAtlas     = GetString("atlas");
        public string pSprite    = GetString("sprite");

        public int iPlayerLV     = GetInt("open_player_lv");
        public uint[] aNeedHero  = GetUIntArray("open_hero");
        public uint[] aNeedHeroLV= GetUIntArray("open_hero_lv");
        public int[] aNeedHeroFeel = GetIntArray("open_hero_feel");
        public byte cOpen        = GetByte("open");
        public string pComment   = GetString("comment");
        public float[] fMapPointVal = GetFloatArray("map_point_val");

        public static Dictionary<uint, List<_MAPAREADATA_>> FeelMap = new Dictionary<uint, List<_MAPAREADATA_>>();

        public static Dictionary<uint, _MAPAREADATA_> ActivityHeroMap = new Dictionary<uint, _MAPAREADATA_>();

        /// <summary>
        /// Hands the base loader a key function that takes the row's id column and reports whether
        /// it is nonzero, then scans the loaded areas.
        /// </summary>
        public static void Load(List<Hashtable> Data_list)
        {
            FeelMap.Clear();
            Load(Data_list, delegate(out uint key)
            {
                return (key = GetUInt("id")) != 0;
            });
            foreach (_MAPAREADATA_ info in m_datas.Values)
            {
                // Only open areas (cOpen above 0) whose first required hero id is nonzero are
                // indexed; the other heroes in aNeedHero play no part in the key.
                if (info.type == Type.Favorite && info.cOpen > 0 && info.aNeedHero.Length > 0 && info.aNeedHero[0] > 0)
                {
                    if (!FeelMap.ContainsKey(info.aNeedHero[0]))
                    {
                        FeelMap.Add(info.aNeedHero[0], new List<_MAPAREADATA_>());
                    }
                    FeelMap[info.aNeedHero[0]].Add(info);
                }
            }

            ActivityHeroMap.Clear();
            Load(Data_list, delegate(out uint key)
            {
                return (key = GetUInt("id")) != 0;
            });
            foreach (_MAPAREADATA_ info in m_datas.Values)
            {
                if (info.type == Type.Activity && info.cOpen > 0 && info.aNeedHero.Length > 0 && info.aNeedHero[0] > 0)
                {
                    if (!ActivityHeroMap.ContainsKey(info.aNeedHero[0]))
                    {
                        ActivityHeroMap.Add(info.aNeedHero[0], new _MAPAREADATA_());
                    }
                    // Assignment replaces any earlier entry, so when two open Activity areas share
                    // a first hero, the one enumerated last from m_datas is kept.
                    ActivityHeroMap[info.aNeedHero[0]] = info;
                }
            }
        }


        /// <summary>
        /// Returns false as soon as one requirement fails: player level first, then for each
        /// required hero in order its presence, level and feel.
        /// </summary>
        public bool MapAreaCheckCan(List<DB_HERO_DATA> AllDBHeros, int PlayerLv)
        {
            /// 条件不足
            if (iPlayerLV > PlayerLv)
            {
                return false;
            }
            // With an empty aNeedHero only the player level is checked.
            for (int i = 0; i < aNeedHero.Length; i++)
            {
                DB_HERO_DATA dbheroattr = AllDBHeros.Find(x => x.heroID == aNeedHero[i]);
                if (dbheroattr == null)
                {
                    return false;
                }
                // The level and feel lists may be shorter than aNeedHero; a hero past their end
                // only has to be owned, e.g. aNeedHero {5, 7} with aNeedHeroLV {10} sets no level
                // for hero 7.
                if (i < aNeedHeroLV.Length && dbheroattr.level < aNeedHeroLV[i])
                {
                    return false;
                }
                if (i < aNeedHeroFeel.Length && dbheroattr.nFeeling < aNeedHeroFeel[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
