/*
 * Wraps one hero's database record, reading and writing its fields in place and fetching the
 * matching config row by heroID on demand. Status bits live in the upper bits of flag: bit 31 is
 * lock, bit 30 is GYM and bit 29 is tutorial. Each is changed through its own mask, so the other
 * bits are kept. Costs and item ids follow fixed formulas on rank and level, and rank-up material
 * heroes come from the rank-up table. Two static factories build fresh hero and equipment records;
 * they return them but do not store them.
 */
using System.Collections.Generic;
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

namespace TELRELIN.CommonFunction
{
    /// <summary>
    /// 武将类，封装了武将的操作和状态存储
    /// 客户端的所有逻辑通过该类对武将进行存取操作
    /// （修改数据库表结构找这家伙就行了）
    /// </summary>
    public class WholeHero
    {
        /// <summary>
        /// 武将数据库表数据结构
        /// </summary>
        public DB_HERO_DATA m_DBHeroData;
        /// <summary>
        /// Cached config row; read it through HeroDataXml, which refills it.
        /// </summary>
        private _HERODATA_ m_HeroData_xml;

        /// <summary>
        /// 武将武将类构造器
        /// </summary>
        /// <param name="aDBHeroData">武将数据库表实例</param>
        public WholeHero(DB_HERO_DATA aDBHeroData)
        {
            this.m_DBHeroData = aDBHeroData;
        }

        /// <summary>
        /// 武将配置表数据结构
        /// </summary>
        public _HERODATA_ HeroDataXml
        {
            get
            {
                // Fetched again by heroID whenever the cache is null or its Valid flag is false,
                // so a row that has become invalid is looked up again on the next access.
                if (m_HeroData_xml == null || false == m_HeroData_xml.Valid)
                    m_HeroData_xml = _GAMEDATA_<uint, _HERODATA_>.GetData(this.m_DBHeroData.heroID);
                return m_HeroData_xml;
            }
        }




        /// <summary>
        /// 判断武将是否被锁定
        /// </summary>
        /// <returns>bool</returns>
        public bool IsLock()
        {
            return 0 != (this.m_DBHeroData.flag & 0x80000000u);
        }

        /// <summary>
        /// 设置武将锁定状态
        /// </summary>
        /// <param name="Lock">锁定状态</param>
        public void SetLock(bool Lock)
        {
            // Sets or clears bit 31 alone, leaving the GYM and tutorial bits untouched.
            if (Lock)
                this.m_DBHeroData.flag |= 0x80000000u;
            else
                this.m_DBHeroData.flag &= ~0x80000000u;
        }

        /// <summary>
        /// 判断武将是否被设置为教官
        /// </summary>
        /// <returns>bool</returns>
        public bool IsGYM()
        {
            return 0 != (this.m_DBHeroData.flag & 0x40000000u);
        }

        /// <summary>
        /// 设置武将是否为教官
        /// </summary>
        /// <param name="Set">是否为教官</param>
        public void SetGYM(bool Set)
        {
            if (Set)
                this.m_DBHeroData.flag |= 0x40000000u;
            else
                this.m_DBHeroData.flag &= ~0x40000000u;
        }

        /// <summary>
        /// 设置上阵状态
        /// </summary>
        /// <param name="idx">上阵位置</param>
        public void SetParty(int idx = 0)
        {
            // idx 0 replaces acParty with six zeros. idx 1 to Length toggles slot idx - 1 between
            // 0 and idx: SetParty(3) on an empty party sets acParty[2] = 3, and a second call sets
            // it back to 0. An idx past Length is ignored. A negative idx, or a null acParty with
            // idx above 0, throws.
            if (idx == 0)
            {
                m_DBHeroData.acParty = new int[6];
                return;
            }
            else if (idx > m_DBHeroData.acParty.Length)
                return;
            else
            {
                if (m_DBHeroData.acParty[idx - 1] != 0)
                    m_DBHeroData.acParty[idx - 1] = 0;
                else
                    m_DBHeroData.acParty[idx - 1] = idx;
            }
        }

        /// <summary>
        /// 判断武将是否是新手引导专用武将
        /// </summary>
        public bool IsTutorialDraw()
        {
            return 0 != (this.m_DBHeroData.flag & 0x20000000u);
        }

        /// <summary>
        /// 将武将设置为新手专用武将
        /// </summary>
        public void SetTutorialDraw()
        {
            // Only sets bit 29; no method here clears it.
            this.m_DBHeroData.flag |= 0x20000000u;
        }

        /// <summary>
        /// 喂养武将需要的金钱
        /// </summary>
        /// <param name="FoodNumber">需要的个数</param>
        public Int64 GetNeedMoney(int FoodNumber)
        {
            // Example: level 10 with 3 food gives 10 * 50 * 3 = 1500.
            return this.m_DBHeroData.level * 50 * FoodNumber;
        }

        /// <summary>
        /// 获取技能升级概率
        /// </summary>
        public int GetSkillUpProb()
        {
            return _EXPDATA_.g_HeroExp.GetSkillUpProbForRank(this.m_DBHeroData.rank);
        }

        //获取武将突破所需要的物品ID
        public UInt32 GetRankUpSpecialItemId()
        {
            // The item id is 12000 plus the current rank, so rank 3 needs item 12003.
            return (UInt32)this.m_DBHeroData.rank + 12000;
        }

        //获取技能升级所需要的物品ID
        public UInt32 GetSkillUpSpecialItemId()
        {
            return 11008;
        }

        /// <summary>
        /// 获取武将突破所需要的游戏币
        /// </summary>
        public Int64 GetRankUpNeedMoney()
        {
            // Example: rank 2 gives 2 * 5000 = 10000.
            return (this.m_DBHeroData.rank * 5000);
        }

        /// <summary>
        /// Looks up the rank-up row by the config heroID, not by the record's unique id, and copies
        /// the list for the current rank (1 to 9) into a new list. A missing row or a rank outside
        /// 1 to 9 returns an empty list. Changing the returned list leaves the table row as it was.
        /// </summary>
        public List<uint> GetRankUpHeroMaterial()
        {
            List<uint> heroList = new List<uint>();
            _RANKUPDATA_ rankup = _GAMEDATA_<uint, _RANKUPDATA_>.GetData(this.m_DBHeroData.heroID);
            switch (this.m_DBHeroData.rank)
            {
                case 1:
                    if (rankup != null)
                    {
                        foreach (uint heroid in rankup.Rank1Heros)
                        {
                            heroList.Add(heroid);
                        }
                    }

                    break;
                case 2:
                    if (rankup != null)
                    {
                        foreach (uint heroid in rankup.Rank2Heros)
                        {
                            heroList.Add(heroid);
                        }
                    }

                    break;
                case 3:
                    if (rankup != null)
                    {
                        foreach (uint heroid in rankup.Rank3Heros)
                        {
                            heroList.Add(heroid);
                        }
                    }

                    break;
                case 4:
                    if (rankup != null)
                    {
                        foreach (uint heroid in rankup.Rank4Heros)
                        {
                            heroList.Add(heroid);
                        }
                    }

                    break;
                case 5:
                    if (rankup != null)
                    {
                        foreach (uint heroid in rankup.Rank5Heros)
                        {
                            heroList.Add(heroid);
                        }
                    }

                    break;
                case 6:
                    if (rankup != null)
                    {
                        foreach (uint heroid in rankup.Rank6Heros)
                        {
                            heroList.Add(heroid);
                        }
                    }

                    break;
                case 7:
                    if (rankup != null)
                    {
                        foreach (uint heroid in rankup.Rank7Heros)
                        {
                            heroList.Add(heroid);
                        }
                    }

                    break;
                case 8:
                    if (rankup != null)
                    {
                        foreach (uint heroid in rankup.Rank8Heros)
                        {
                            heroList.Add(heroid);
                        }
                    }

                    break;
                case 9:
                    if (rankup != null)
                    {
                        foreach (uint heroid in rankup.Rank9Heros)
                        {
                            heroList.Add(heroid);
                        }
                    }

                    break;
                default:
                    break;
            }

            return heroList;
        }

        /// <summary>
        /// Returns null when the hero id has no config row. Otherwise it returns a new level 1
        /// record with zero exp at the given rank, with acParty as six zeros like SetParty(0). The
        /// record is only returned; the caller must save it.
        /// </summary>
        public static DB_HERO_DATA CreateHero(uint hero, byte rank, Int64 loginID)
        {
            _HERODATA_ xmlElement = TELRELIN.GameData._GAMEDATA_<uint, _HERODATA_>.GetData(hero);
            if (xmlElement == null) return null;
            if (rank < 0) return null;
            DB_HERO_DATA newcard = new DB_HERO_DATA
                                       {
                                           lUniqueID = Utility.BigTime(), //武将ID
                                           playerID = loginID, //玩家id
                                           heroID = hero, //武将id
                                           rank = rank, //初始阶数
                                           level = 1, //初始等级
                                           acParty = new int[6],//上阵位置
                                           exp = 0//初始经验
                                       };
            return newcard;
        }

        /// <summary>
        /// Unlike CreateHero, this makes no config lookup, so any uEquipID is accepted. The record
        /// starts at level 1 with zero exp and zeroed element and exceed fields.
        /// </summary>
        public static DB_EQUIP_DATA CreateEquip(UInt32 uEquipID, byte rank, Int64 loginID)
        {
            DB_EQUIP_DATA xmlElement = new DB_EQUIP_DATA
            {
                lUniqueID = Utility.BigTime(),//装备ID
                lPlayerID = loginID,//玩家ID
                uEquipID = uEquipID,//装备ID
                cRank = rank,//装备阶数
                cLevel = 1,//装备等级
                lExp = 0,//装备当前经验
                cElement = 0,//装备元素
                nElementAtk = 0,//元素威力
                nExceed = 0//超越编号
            };

            return xmlElement;
        }
    }
}
