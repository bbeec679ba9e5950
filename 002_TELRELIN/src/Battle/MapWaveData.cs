/*
 * Holds one map's wave setup: reward and stamina numbers, boss and monster ids, endless-mode
 * random monster settings, and three wave-indexed tables parsed from strings. GetDictionaryData
 * turns a string such as "1,2;3" into {0:[1,2], 1:[3]}, keying each ';' group by its position. The
 * static tables hold fixed coordinates. m_AreaX and m_AreaY form a grid, and m_MonsterBornPos
 * holds six groups of six spawn points built from two offsets. GetFirstPlace draws num distinct
 * slot indices at random and returns the matching points from one group.
 */
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Battle
{
    public class MapWaveData
    {
        public int m_Money;//奖励金币
        public int m_Exp;//奖励经验
        public int m_CostAP;//消耗体力
        public Dictionary<int, List<int>> m_MonsterCreate = new Dictionary<int, List<int>>();//刷怪波数和编号索引
        public Dictionary<int, List<int>> m_MonsterCreateTime = new Dictionary<int, List<int>>();//波数出怪时间索引队列
        public Dictionary<int, List<int>> m_MonsterCreateArea = new Dictionary<int, List<int>>();//波数出怪位置索引队列
        public uint m_Boss;
        public uint m_SecBoss;
        public uint[] m_Monsters = new uint[0];
        public uint m_RandMonster;//无尽模式出现率最高的小怪
        public int m_RandMonsterRaid;//出现概率

        /// <summary>
        /// Copies the scalar arguments and replaces the empty dictionaries from the field
        /// initializers with tables parsed from round, createTime and createArea. Each string is
        /// parsed on its own, so wave N in one table matches wave N in another only if every string
        /// lists its waves in the same order and count. monsters is stored as given, so the array
        /// stays shared with the caller. A null or malformed string throws from GetDictionaryData.
        /// </summary>
        public MapWaveData(
            int money,
            int exp,
            int costAP,

            string round,
            string createTime,
            string createArea,

            uint boss,
            uint secBoss,
            uint[] monsters,

            uint randMonster,
            int randMonsterRaid
            )
        {
            m_Money = money;
            m_Exp = exp;
            m_CostAP = costAP;

            m_MonsterCreate = GetDictionaryData(round);
            m_MonsterCreateTime = GetDictionaryData(createTime);
            m_MonsterCreateArea = GetDictionaryData(createArea);

            m_Boss = boss;
            m_SecBoss = secBoss;
            m_Monsters = monsters;

            m_RandMonster = randMonster;
            m_RandMonsterRaid = randMonsterRaid;
        }
        
        /// <summary>
        /// Nine values spaced about 131.11 apart. The first value is half that spacing, so they sit
        /// at the centres of nine equal slices of 0 to 1180.
        /// </summary>
        public static float[] m_AreaX = new float[]
        {
            65.5555573f,
            196.666672f,
            327.777771f,
            458.88892f,
            590f,
            721.111145f,
            852.222229f,
            983.333313f,
            1114.44446f
        };

        /// <summary>
        /// Five values 100 apart starting at 50, the centres of five equal slices of 0 to 500.
        /// </summary>
        public static float[] m_AreaY = new float[]
        {
            50f,
            150f,
            250f,
            350f,
            450f
        };

        /// <summary>
        /// Splits on ';' into wave groups and each group on ',' into integers. Groups are keyed by
        /// their position after empty entries are dropped, so "3,4;;5" gives {0:[3,4], 1:[5]}. An
        /// empty string yields an empty dictionary, a group of only commas gives an empty list, and
        /// a non-numeric item throws from Convert.ToInt32.
        /// </summary>
        private Dictionary<int,List<int>> GetDictionaryData(string aData)
        {
            Dictionary<int, List<int>> returnList = new Dictionary<int, List<int>>();
            string[] first = aData.Split(new char[]
            {
                ';'
            }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < first.Length; i++)
            {
                List<int> arrayList = new List<int>();
                string[] second = first[i].Split(new char[]
                {
                    ','
                }, System.StringSplitOptions.RemoveEmptyEntries);
                foreach (string t in second)
                {
                    arrayList.Add(System.Convert.ToInt32(t));
                }
                returnList.Add(i,arrayList);
            }
            return returnList;
        }

        /// <summary>
        /// These offsets are declared before m_MonsterBornPos because static initializers run in
        /// textual order. Moved below it, they would still be 0 when the table is built.
        /// </summary>
        private static float c_Aid_OffsetLeft = 50f;
        private static float c_Aid_OffsetTop = 450f;
        /// <summary>
        /// Six groups of six points built from the two offsets. The first three groups lie on y =
        /// 450 and the last three on y = 450 - 416.67, about 33.33, with a left, middle and right
        /// group in each row. Some slots repeat a point: slots 0 and 3 of the first group are both
        /// (50, 450).
        /// </summary>
        public static readonly fVector2[][] m_MonsterBornPos = new fVector2[][]//出怪位置
        {
            new fVector2[]
            {
                new fVector2(MapWaveData.c_Aid_OffsetLeft, MapWaveData.c_Aid_OffsetTop),
                new fVector2(MapWaveData.c_Aid_OffsetLeft, MapWaveData.c_Aid_OffsetTop - 83.333336f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft, MapWaveData.c_Aid_OffsetTop - 166.66667f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft, MapWaveData.c_Aid_OffsetTop),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 98.333336f, MapWaveData.c_Aid_OffsetTop),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 196.66667f, MapWaveData.c_Aid_OffsetTop),
            },
            new fVector2[]
            {
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 295f, MapWaveData.c_Aid_OffsetTop),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 393.33334f, MapWaveData.c_Aid_OffsetTop),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 491.66666f, MapWaveData.c_Aid_OffsetTop),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 590f, MapWaveData.c_Aid_OffsetTop),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 688.3333f, MapWaveData.c_Aid_OffsetTop),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 786.6667f, MapWaveData.c_Aid_OffsetTop),
            },
            new fVector2[]
            {
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 1081.6666f, MapWaveData.c_Aid_OffsetTop),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 1081.6666f, MapWaveData.c_Aid_OffsetTop - 83.333336f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 1081.6666f, MapWaveData.c_Aid_OffsetTop - 166.66667f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 885f, MapWaveData.c_Aid_OffsetTop),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 983.3333f, MapWaveData.c_Aid_OffsetTop),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 1081.6666f, MapWaveData.c_Aid_OffsetTop),
            },
            new fVector2[]
            {
                new fVector2(MapWaveData.c_Aid_OffsetLeft, MapWaveData.c_Aid_OffsetTop - 250f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft, MapWaveData.c_Aid_OffsetTop - 333.33334f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft, MapWaveData.c_Aid_OffsetTop - 416.66666f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft, MapWaveData.c_Aid_OffsetTop - 416.66666f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 98.333336f, MapWaveData.c_Aid_OffsetTop - 416.66666f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 196.66667f, MapWaveData.c_Aid_OffsetTop - 416.66666f),
            },
            new fVector2[]
            {
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 295f, MapWaveData.c_Aid_OffsetTop - 416.66666f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 393.33334f, MapWaveData.c_Aid_OffsetTop - 416.66666f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 491.66666f, MapWaveData.c_Aid_OffsetTop - 416.66666f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 590f, MapWaveData.c_Aid_OffsetTop - 416.66666f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 688.3333f, MapWaveData.c_Aid_OffsetTop - 416.66666f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 786.6667f, MapWaveData.c_Aid_OffsetTop - 416.66666f),
            },
            new fVector2[]
            {
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 1081.6666f, MapWaveData.c_Aid_OffsetTop - 250f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 1081.6666f, MapWaveData.c_Aid_OffsetTop - 333.33334f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 1081.6666f, MapWaveData.c_Aid_OffsetTop - 416.66666f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 885f, MapWaveData.c_Aid_OffsetTop - 416.66666f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 983.3333f, MapWaveData.c_Aid_OffsetTop - 416.66666f),
                new fVector2(MapWaveData.c_Aid_OffsetLeft + 1081.6666f, MapWaveData.c_Aid_OffsetTop - 416.66666f),
            }
        };

        /// <summary>
        /// Returns num points taken from m_MonsterBornPos. The first loop draws one random slot
        /// index per point and redraws until it differs from every earlier one. On a clash k resets
        /// to 0, so all earlier indices are checked again. num must not exceed the number of
        /// distinct values Utility.GetRandomInt can return here, or the loop cannot finish.
        /// </summary>
        public static List<fVector2> GetFirstPlace(int area, int num)
        {
            int[] ary = new int[num];
            List<fVector2> listAry = new List<fVector2>();
            int rand;
            for (int i = 0; i < num; i++)
            {
                rand = Utility.GetRandomInt(MapWaveData.m_MonsterBornPos.Length);
                ary[i] = rand;
                for (int k = 0; k < i; k++)
                {
                    while (ary[k] == ary[i])
                    {
                        k = 0;
                        ary[i] = Utility.GetRandomInt(MapWaveData.m_MonsterBornPos.Length);
                    }
                }
            }
            for (int j = 0; j < ary.Length; j++)
            {
                // An area from 1 to 6 picks group area - 1. Above 6, a group is drawn again for
                // each point, so points can come from different groups. area must be at least 1,
                // because 0 would index -1. Example: area 3 with slots 0 and 4 gives (1131.67,
                // 450) and (1033.33, 450).
                int AreaNum = area;
                if (AreaNum > 6)
                {
                    AreaNum = Utility.GetRandomInt(1, 6);
                }
                fVector2[] areaAry = MapWaveData.m_MonsterBornPos[AreaNum - 1];
                listAry.Add(areaAry[ary[j]].Clone());
            }

            return listAry;
        }

    }
}
