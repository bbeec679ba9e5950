/*
 * Builds one map row and its per-wave data. Field initializers read the row through base-class
 * getters and run before the constructor body. The body then pairs the money, exp and AP arrays
 * index by index with the '#'-split round, create-time and create-area lists, making one
 * MapWaveData per index and passing the shared boss and monster fields to each. It also records
 * the map in the static g_MonsterIndex under each monster, the boss and the second boss, so that
 * index grows as rows are constructed and is shared by all maps.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TELRELIN.Debug;
using TELRELIN.Debug.Profiler;
using TELRELIN.Debug.Format;
using TELRELIN.Debug.Loggers;
using TELRELIN.Battle;

namespace TELRELIN.GameData
{
    public class _MAPDATA_ : _GAMEDATA_<_MAPDATA_>
    {
        /// <summary>
        /// Maps a monster value to the id values of every constructed map that names it. This class
        /// only adds to it and never clears it, so constructing the same row twice lists that map
        /// twice.
        /// </summary>
        public static SortedList<uint, List<uint>> g_MonsterIndex = new SortedList<uint, List<uint>>();

        public string           pName                       = GetString("name");
        public uint             uMapBGXID                   = GetUInt("mapbg_id");
        public string      stSceneEffect               = GetString("scene_effect");
        public string           pBattleBgm                  = GetString("battle_bgm");
        public uint             uAreaXID                    = GetUInt("area_id");
        public int[]		    nMoney                      = GetIntArraySpecial("money");
        public int[]		    nExp                        = GetIntArraySpecial("exp");
        public int[]		    nCostAP                     = GetIntArraySpecial("cost_ap");
        public uint             uPreOpen                    = GetUInt("pre_open");
        public uint[]           aShouldHero                 = GetUIntArray("should_hero");
        public uint[]           aNeedHero                   = GetUIntArray("need_hero");
        public byte[]           aNeedProfession             = GetByteToArray("need_profession");
        public int              iLimitTimes                 = GetInt("times");
        public uint[]           aRedoubleHero               = GetUIntArray("redouble_hero");
        public uint[]           aRedoubleHP                 = GetUIntArray("redouble_hp");
        public uint[]           aRedoubleATK                = GetUIntArray("redouble_atk");
        public uint[]           aRedoubleDEF                = GetUIntArray("redouble_def");
        /// <summary>
        /// Split on '#' with empty entries removed, so "a##b#" gives two entries, not four. An
        /// empty part does not keep its slot, and the later entries shift against nMoney.
        /// </summary>
        public string[]	        aRounds                     = GetString("round").Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        public string[]	        aCreateTime                 = GetString("create_time").Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        public string[]	        aCreateArea                 = GetString("create_area").Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        public uint             uBoss                       = GetUInt("boss");
        public uint             uSecBoss                    = GetUInt("sec_boss");
        public uint[]           uMonsters                   = GetUIntArray("monsters");
        public uint             uRandMonster                = GetUInt("rand_monsters");
        public int              iRandMonsterRaid            = GetInt("rand_monsters_raid");
        public uint             uPreBattleTalk              = GetUInt("pre_battle_talk");
        public uint             uFinishBattleTalk           = GetUInt("finish_battle_talk");  
        public string           pComment                    = GetString("comment");
        public MapWaveData[]    aMapWaveData;

        //构造函数
        public _MAPDATA_()
        {
            // The length of nMoney sets the wave count. nExp, nCostAP, aRounds, aCreateTime and
            // aCreateArea must each have at least that many entries, or indexing throws
            // IndexOutOfRangeException; extra entries are ignored.
            aMapWaveData = new MapWaveData[nMoney.Length];
            for (int i = 0; i < nMoney.Length; i++)
            {
                MapWaveData vData = new MapWaveData(nMoney[i], nExp[i], nCostAP[i], aRounds[i], aCreateTime[i], aCreateArea[i], uBoss, uSecBoss, uMonsters, uRandMonster, iRandMonsterRaid);
                aMapWaveData[i] = vData;
            }

            // Every entry is indexed as it stands, so a monster listed twice, or also used as a
            // boss, gets id appended more than once. For example, id 7 with monsters {101, 101}
            // leaves 101 → [..., 7, 7].
            for (int i = 0; i < uMonsters.Length; ++i)
            {
                if (g_MonsterIndex.ContainsKey(uMonsters[i]))
                {
                    g_MonsterIndex[uMonsters[i]].Add(id);
                }
                else
                {
                    List<uint> list = new List<uint>();
                    list.Add(id);
                    g_MonsterIndex.Add(uMonsters[i], list);
                }
            }

            // uBoss and uSecBoss are indexed with no check on their value, so 0 gets an entry too
            // whenever either holds 0.
            if (g_MonsterIndex.ContainsKey(uBoss))
            {
                g_MonsterIndex[uBoss].Add(id);
            }
            else
            {
                List<uint> list = new List<uint>();
                list.Add(id);
                g_MonsterIndex.Add(uBoss, list);
            }

            if (g_MonsterIndex.ContainsKey(uSecBoss))
            {
                g_MonsterIndex[uSecBoss].Add(id);
            }
            else
            {
                List<uint> list = new List<uint>();
                list.Add(id);
                g_MonsterIndex.Add(uSecBoss, list);
            }

        }
    }
}
