/*
 * Holds one monster row whose per-difficulty columns hold several values, and splits them into one
 * MonsterData per difficulty. While doing so it records, in the shared static g_ItemGroup, which
 * monster and difficulty can drop each item id. The constructor body depends on the field
 * initializers having already filled the arrays, which C# runs before it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Battle;


namespace TELRELIN.GameData
{
    /// <summary>
    /// 怪物、BOSS数据表
    /// </summary>
    public class _MONSTERDATA_ : _GAMEDATA_<_MONSTERDATA_>
    {
        public string pName = GetString("name");                     // 怪物名称
        public string pAtlas = GetString("atlas");                   // 怪物头像图集
        public string pSprite = GetString("sprite");                 // 怪物显示模型
        public int iSize = GetInt("size");                           // 怪物模型尺寸大小
        public int iMoveSpeed = GetInt("move_speed");                // 怪物移动速度
        public int iPicHight = GetInt("pic_hight");                  // 怪物模型高度
        public float fScale = GetFloat("scale", 1.0f);
        public string[] uDropHero = GetString("drop_hero").Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);      // 怪物掉落武将 （#间隔同属性的不同难度的数值）
        public string[] uDropItem = GetString("drop_item").Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);      // 怪物掉落道具
        public string[] uDropEquip = GetString("drop_equip").Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);    // 怪物掉落装备
        public string[] nDropProb = GetString("drop_prob").Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);      // 掉落概率
        public int[] iHP = GetIntArraySpecial("hp");                 // 怪物的生命值      @
        public int[] iAtk = GetIntArraySpecial("atk");               // 怪物的攻击力      @
        public int[] iDef = GetIntArraySpecial("def");               // 怪物的防御力      @
        public string[] iHitTime = GetString("hit_time").Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);     // 怪物的受击时间
        public string[] fAttackSpeed = GetString("attack_speed").Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries); // 怪物的攻击速度
        public int[] iMinAttackDis = GetIntArraySpecial("min_attack_distance");   // 怪物的最小攻击距离     @
        public int[] iAttackRange = GetIntArraySpecial("attack_range");             // 怪物的攻击范围        @
        public string[] eAttributesType = GetString("attributes_type").Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);   // 怪物的攻击属性
        public uint[] uNormalAttack = GetUIntArraySpecial("normal_attack");          // 出手武技ID
        public string[] aAIs = GetString("ais").Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        public string[] aBuffs = GetString("buffs").Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);

        public MonsterData[] aMonsterData;

        public _MONSTERDATA_()
        {
            // The hp column sets the number of difficulties; every other array is indexed with the
            // same i.
            aMonsterData = new MonsterData[iHP.Length];
            for (int i = 0; i < iHP.Length; i++)
            {
                // Drop hero, item, equip, probability, minimum distance and buffs fall back to
                // empty or 0 only when their whole column is empty; hit time uses
                // ElementAtOrDefault and gives null when short; the remaining columns are indexed
                // directly and throw IndexOutOfRangeException when shorter than hp. The AI string
                // is always entry 0.
                MonsterData m = new MonsterData(
                    uDropHero.Length == 0 ? string.Empty : uDropHero[i],
                    uDropItem.Length == 0 ? string.Empty : uDropItem[i],
                    uDropEquip.Length == 0 ? string.Empty : uDropEquip[i],
                    nDropProb.Length == 0 ? string.Empty : nDropProb[i],
                    iHP[i], iAtk[i], iDef[i], iHitTime.ElementAtOrDefault(i), fAttackSpeed[i],
                    iMinAttackDis.Length == 0 ? 0 : iMinAttackDis[i], iAttackRange[i], eAttributesType[i],
                    uNormalAttack[i], aAIs.Length == 0 ? string.Empty : aAIs[0], aBuffs.Length == 0 ? string.Empty : aBuffs[i]);
                aMonsterData[i] = m;

                if (uDropItem.Length > 0)
                {
                    // Item ids within one difficulty are separated by ';', and pieces that are not
                    // a valid uint are skipped.
                    string[] itemidlist = uDropItem[i].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string itemid in itemidlist)
                    {
                        uint testvalue = 0;
                        if (uint.TryParse(itemid, out testvalue))
                        {
                            if (g_ItemGroup.ContainsKey(testvalue))
                            {
                                // Encodes monster and difficulty as id * 10 + i + 1, e.g. id 1203
                                // at index 1 gives 12032; this decodes as id = v / 10 and index =
                                // v % 10 - 1 while a monster has at most nine difficulties.
                                g_ItemGroup[testvalue].Add((uint)(id * 10 + i + 1));
                            }
                            else
                            {
                                List<uint> list = new List<uint>();
                                list.Add((uint)(id * 10 + i + 1));
                                g_ItemGroup.Add(testvalue, list);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Maps each item id to the encoded monster and difficulty values that drop it, kept sorted
        /// by item id; entries are appended as each monster is constructed.
        /// </summary>
        public static SortedList<uint, List<uint>> g_ItemGroup = new SortedList<uint, List<uint>>();
    }

}
