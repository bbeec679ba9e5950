using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Data
{
    /// <summary>
    /// The player's own data on the client: filled from the map server's replies (GameflowController
    /// hands them over), read by the windows. Collections are keyed the way the handlers key them:
    /// heroes, equipment, items and mails by their unique id, maps by lUID, buildings by lBID,
    /// friends by invite id. The rules that read the server clock are in PlayerParams.GData.cs.
    /// </summary>
    public partial class PlayerParams
    {
        #region Account (set by LoginflowController from A2C_EntryWorld)
        public long m_lLoginID = 0;
        public string m_pInviteId = string.Empty;
        public string m_pVerify = string.Empty;
        #endregion

        #region Self data
        public string m_pName = string.Empty;
        public string m_pIntro = string.Empty;
        public string m_pMessage = string.Empty;
        public uint m_uFlag = 0;
        public long m_lTutorFlag = 0;
        public uint m_ChatPicXid = 0;
        public int m_nLastUseParty = 0;
        public uint m_InviteNumber = 0;
        public int[] m_DailyActivity = new int[0];
        public string m_sBattleUID = string.Empty;
        // Extra hero and equipment slots bought with C2M_HeroExpand / C2M_EquipExpand.
        public int m_nHeroExpand = 0;
        public int m_nEquipExpand = 0;
        private int m_nFriendLimitEx = 0;
        #endregion

        #region Resources (M2C_Resources) and points (M2C_UpdatePoint)
        public int m_iLevel = 1;
        public long m_lExp = 0;
        // Exp of the current level and of the next one, from the player exp curve.
        public long m_lExpLowerBoundary = 0;
        public long m_lExpHigherBoundary = 0;
        public long m_lMoney = 0;
        public int m_AP = 0;
        // DateTime ticks of the last AP point; one point comes back every AP_RESUME_MINUTES.
        public long m_lLastAPTime = 0;
        private long m_lReputation = 0;
        private int m_iFriendPoint = 0;
        private long m_lPoints = 0;
        private long m_lFreePoints = 0;
        private long m_lTotalPoints = 0;
        private long m_lTotalFreePoints = 0;
        public bool m_bAddExpForLVUpEffectShow = false;
        #endregion

        #region Collections
        public Dictionary<long, DB_HERO_DATA> m_Heros = new Dictionary<long, DB_HERO_DATA>();
        public Dictionary<long, DB_EQUIP_DATA> m_Equips = new Dictionary<long, DB_EQUIP_DATA>();
        public Dictionary<long, DB_ITEM_DATA> m_Items = new Dictionary<long, DB_ITEM_DATA>();
        public Dictionary<long, DB_MAP_DATA> m_Maps = new Dictionary<long, DB_MAP_DATA>();
        public Dictionary<long, DB_BUILD_DATA> m_BuildDataS = new Dictionary<long, DB_BUILD_DATA>();
        public Dictionary<uint, DB_EXPLORE_DATA> m_ExploreDataS = new Dictionary<uint, DB_EXPLORE_DATA>();
        public Dictionary<long, DB_TECH_DATA> m_TechDataS = new Dictionary<long, DB_TECH_DATA>();
        public Dictionary<long, DB_EVENTBOOK_DATA> m_EventBookDataS = new Dictionary<long, DB_EVENTBOOK_DATA>();
        public Dictionary<byte, DB_GYM_DATA> m_GYMDataS = new Dictionary<byte, DB_GYM_DATA>();
        public Dictionary<uint, DB_COLLECT_EQUIP_DATA> m_CollectEquipDataS = new Dictionary<uint, DB_COLLECT_EQUIP_DATA>();
        public Dictionary<uint, DB_HEROBOOK_DATA> m_HeroBookList = new Dictionary<uint, DB_HEROBOOK_DATA>();
        public Dictionary<long, DB_GOVERNMENT_DATA> m_GovernmentList = new Dictionary<long, DB_GOVERNMENT_DATA>();
        public Dictionary<long, M2C_DB_MAIL_DATA> m_Mails = new Dictionary<long, M2C_DB_MAIL_DATA>();
        public Dictionary<string, M2C_DB_FRIEND_DATA> m_Friends = new Dictionary<string, M2C_DB_FRIEND_DATA>();
        // Requests other players sent to this one, keyed by the sender's invite id.
        public Dictionary<string, M2C_DB_CHECKFRIEND_DATA> m_CheckFriendList = new Dictionary<string, M2C_DB_CHECKFRIEND_DATA>();
        // Requests this player sent, keyed by the receiver's invite id.
        public Dictionary<string, M2C_DB_CHECKFRIEND_DATA> m_CheckAddFriendList = new Dictionary<string, M2C_DB_CHECKFRIEND_DATA>();
        // Progress counters by award type (_AWARDDATA_.AwardFinType, 101 = month login).
        public Dictionary<byte, DB_AWARD_RECORD> m_AwardRecords = new Dictionary<byte, DB_AWARD_RECORD>();
        // Awards taken, by award id, with the time they were taken.
        public Dictionary<uint, M2C_DB_AWARD_DATA> m_Awards = new Dictionary<uint, M2C_DB_AWARD_DATA>();
        // Awards that can be worked on now (rebuilt by CalAward).
        public List<_AWARDDATA_> m_GetAwards = new List<_AWARDDATA_>();
        public List<DB_ACTIVITYAWARD_DATA> m_ActivityAwardList = new List<DB_ACTIVITYAWARD_DATA>();
        public List<DB_ACTIVITY_DATA> m_Activities = new List<DB_ACTIVITY_DATA>();
        private Dictionary<uint, DB_POINT_RECORD> m_PointRecords = new Dictionary<uint, DB_POINT_RECORD>();
        // Treasure node of each of the town's 5 monster slots, -1 while none is placed.
        public int[] m_TownTreasureNodeIndexs = new int[] { -1, -1, -1, -1, -1 };
        #endregion

        #region Single records
        public DB_TOWN_DATA m_DBTownData = null;
        public DB_TOWER_DATA m_DBTowerData = null;
        public DB_IABLIMIT_DATA m_DBIabLimitData = null;
        public DB_ENCOUNTERBATTLE_DATA m_DBEncounterBattleData = null;
        public DB_WORLDBOSS_DATA m_WorldBoss = new DB_WORLDBOSS_DATA();
        public DB_WORLDBOSS_DATA m_ActivityWorldBoss = new DB_WORLDBOSS_DATA();
        public DB_WORLD_MONSTER_BOSS_DATA m_MonsterBoss = new DB_WORLD_MONSTER_BOSS_DATA();
        public M2C_GetPVPRank m_GetPVPRank = null;
        // Join requests kept while the client switches to another map server.
        public C2M_ChangeMapJoinBattle m_ChangeMapJoinBattle = null;
        public C2M_ChangeMapPVPBattle m_ChangeMapPVPBattle = null;
        // DateTime ticks of the last accepted button click (CanClickBtn).
        public long m_ClickBtnTick = 0;
        #endregion

        public const int AP_RESUME_MINUTES = 30;

        #region Loading server replies
        public void LoadSelfData(M2C_SelfData data)
        {
            m_lLoginID = data.login_id;
            m_lPoints = data.lPoints;
            m_lFreePoints = data.lFreePoints;
            m_lTotalPoints = data.lTotalPoints;
            m_lTotalFreePoints = data.lTotalFreePoints;
            m_pName = data.pName ?? string.Empty;
            m_uFlag = data.uFlag;
            LoadMapData(data.Map, data.MapN, data.MapH);
            if (data.ResourcesData != null)
            {
                LoadResources(data.ResourcesData);
            }
            m_DailyActivity = data.DailyActivity;
            m_pIntro = data.pIntro ?? string.Empty;
            m_nLastUseParty = data.nLastUseParty;
            if (!string.IsNullOrEmpty(data.pInviteId))
            {
                m_pInviteId = data.pInviteId;
            }
            m_ChatPicXid = data.nChatPicXid;
            m_nFriendLimitEx = data.FriendLimitEx;
            m_InviteNumber = data.InviteNumber;

            LoadFriend(data.FriendList);
            m_CheckFriendList.Clear();
            AddCheckFriendList(data.CheckCFriendList);
            m_CheckAddFriendList.Clear();
            AddCheckAddFriendList(data.CheckAddFriendList);
            LoadHeroBook(data.HeroBook);
            LoadMail(data.MailData);

            m_sBattleUID = data.sBattleUID ?? string.Empty;
            m_lTutorFlag = data.lTutorFlag;
            m_nHeroExpand = data.iHeroExpand;
            m_nEquipExpand = data.iEquipExpand;
            m_WorldBoss = data.WorldBoss;
            m_ActivityWorldBoss = data.ActivityWorldBoss;
            m_DBEncounterBattleData = data.EncounterBattle;
        }

        public void LoadResources(M2C_Resources res)
        {
            m_iLevel = res.level;
            m_lExp = res.exp;
            m_iFriendPoint = res.iFriendPoint;
            m_lMoney = res.money;
            m_lReputation = res.reputation;
            m_AP = res.ap;
            m_lLastAPTime = res.lastaptime;
            SetExpBoundary();
        }

        public void LoadPoints(M2C_UpdatePoint points)
        {
            m_lPoints = points.iPoint;
            m_lTotalPoints = points.iTotalPoint;
            m_lFreePoints = points.iFreePoint;
            m_lTotalFreePoints = points.iTotalFreePoint;
        }

        public void LoadGovernment(DB_GOVERNMENT_DATA[] governments)
        {
            if (governments == null)
                return;
            foreach (DB_GOVERNMENT_DATA data in governments)
            {
                m_GovernmentList[data.id] = data;
            }
        }

        /// <summary>
        /// Both the full list (M2C_GetActivity) and the new ones (M2C_ReloadBase) come here: an
        /// activity already held is replaced by id.
        /// </summary>
        public void LoadActivity(DB_ACTIVITY_DATA[] activities)
        {
            foreach (DB_ACTIVITY_DATA data in activities)
            {
                m_Activities.RemoveAll(r => r.id == data.id);
                m_Activities.Add(data);
            }
        }

        public void LoadMail(M2C_DB_MAIL_DATA[] mails)
        {
            m_Mails.Clear();
            AddMail(mails);
        }

        public void AddMail(M2C_DB_MAIL_DATA[] mails)
        {
            foreach (M2C_DB_MAIL_DATA mail in mails)
            {
                m_Mails[mail.lUniqueID] = mail;
            }
        }

        public void LoadFriend(M2C_DB_FRIEND_DATA[] friends)
        {
            m_Friends.Clear();
            foreach (M2C_DB_FRIEND_DATA data in friends)
            {
                AddFriend(data);
            }
        }

        public void AddFriend(M2C_DB_FRIEND_DATA data)
        {
            m_Friends[data.pFriendID] = data;
        }

        public void AddCheckFriendList(M2C_DB_CHECKFRIEND_DATA[] list)
        {
            foreach (M2C_DB_CHECKFRIEND_DATA data in list)
            {
                m_CheckFriendList[data.InviteID] = data;
            }
        }

        public void AddCheckAddFriendList(M2C_DB_CHECKFRIEND_DATA[] list)
        {
            foreach (M2C_DB_CHECKFRIEND_DATA data in list)
            {
                m_CheckAddFriendList[data.InviteeID] = data;
            }
        }

        public List<M2C_DB_CHECKFRIEND_DATA> GetCheckFriendList()
        {
            return m_CheckFriendList.Values.ToList();
        }

        public List<M2C_DB_CHECKFRIEND_DATA> GetCheckAddFriendList()
        {
            return m_CheckAddFriendList.Values.ToList();
        }

        public void LoadHeroBook(DB_HEROBOOK_DATA[] books)
        {
            foreach (DB_HEROBOOK_DATA data in books)
            {
                m_HeroBookList[data.hero] = data;
            }
        }

        public void LoadPointRecords(DB_POINT_RECORD[] records)
        {
            foreach (DB_POINT_RECORD data in records)
            {
                m_PointRecords[data.point] = data;
            }
        }

        /// <summary>
        /// The cleared maps of M2C_SelfData: map XIDs per difficulty (0 normal, 1, 2). A map
        /// already held for that XID and difficulty is kept; the others get a record keyed by a
        /// negative id, so they never meet a server lUID.
        /// </summary>
        public void LoadMapData(uint[] map, uint[] mapN, uint[] mapH)
        {
            AddClearedMaps(map, 0);
            AddClearedMaps(mapN, 1);
            AddClearedMaps(mapH, 2);
        }

        public void LoadMapData(DB_MAP_DATA[] maps, uint[] mapN, uint[] mapH)
        {
            UpdateMapData(maps);
            AddClearedMaps(mapN, 1);
            AddClearedMaps(mapH, 2);
        }

        private void AddClearedMaps(uint[] mapXIDs, byte difficulty)
        {
            foreach (uint xid in mapXIDs)
            {
                if (m_Maps.Values.Any(r => r.uMapXID == xid && r.cMapDifficulty == difficulty))
                    continue;
                DB_MAP_DATA data = new DB_MAP_DATA();
                data.lUID = -((long)xid * 3 + difficulty + 1);
                data.lPlayerID = m_lLoginID;
                data.uMapXID = xid;
                data.cMapDifficulty = difficulty;
                m_Maps[data.lUID] = data;
            }
        }

        /// <summary>
        /// A server record replaces the one with the same lUID, and a placeholder of
        /// LoadMapData for the same map and difficulty.
        /// </summary>
        public void UpdateMapData(DB_MAP_DATA[] maps)
        {
            foreach (DB_MAP_DATA data in maps)
            {
                foreach (long key in m_Maps.Where(r => r.Key < 0 && r.Value.uMapXID == data.uMapXID && r.Value.cMapDifficulty == data.cMapDifficulty).Select(r => r.Key).ToList())
                {
                    m_Maps.Remove(key);
                }
                m_Maps[data.lUID] = data;
            }
        }

        /// <summary>
        /// A record whose count fell to 0 or below is an item used up: it leaves the bag.
        /// </summary>
        public void UpdateItemData(DB_ITEM_DATA[] items)
        {
            foreach (DB_ITEM_DATA data in items)
            {
                if (data.Num <= 0)
                {
                    m_Items.Remove(data.lUniqueID);
                }
                else
                {
                    m_Items[data.lUniqueID] = data;
                }
            }
        }

        public void UpdateEquip(DB_EQUIP_DATA[] equips)
        {
            foreach (DB_EQUIP_DATA data in equips)
            {
                m_Equips[data.lUniqueID] = data;
            }
        }

        public void DeleteEquip(long[] equipUIDs)
        {
            foreach (long uid in equipUIDs)
            {
                m_Equips.Remove(uid);
            }
        }

        /// <summary>
        /// As M2C_Heros does: each hero replaces the one with its unique id, and the first hero of
        /// an id opens its hero-book entry.
        /// </summary>
        public void AddHero(DB_HERO_DATA[] heros)
        {
            foreach (DB_HERO_DATA data in heros)
            {
                m_Heros[data.lUniqueID] = data;
                if (!m_HeroBookList.ContainsKey(data.heroID))
                {
                    m_HeroBookList.Add(data.heroID, DB_HEROBOOK_DATA.CreateHeroBook(data.heroID));
                }
            }
        }

        public void UpdateAwardRecordData(DB_AWARD_RECORD[] records)
        {
            foreach (DB_AWARD_RECORD data in records)
            {
                m_AwardRecords[data.AwardType] = data;
            }
        }

        /// <summary>The awards already taken (M2C_GetAward).</summary>
        public void GetAward(M2C_DB_AWARD_DATA[] awards)
        {
            if (awards == null)
                return;
            foreach (M2C_DB_AWARD_DATA data in awards)
            {
                m_Awards[data.uAwardID] = data;
            }
        }

        /// <summary>The activity awards waiting to be taken (M2C_GetAward).</summary>
        public void GetActivityAward(DB_ACTIVITYAWARD_DATA[] awards)
        {
            m_ActivityAwardList = awards == null ? new List<DB_ACTIVITYAWARD_DATA>() : awards.ToList();
        }
        #endregion

        #region Resources
        public long GetPoint()
        {
            return m_lPoints;
        }

        public long GetFreePoint()
        {
            return m_lFreePoints;
        }

        public void AddFreePoints(long point)
        {
            m_lFreePoints += point;
            m_lTotalFreePoints += point;
        }

        /// <summary>
        /// Friend points are the reputation: the shop's friend-point draws cost _PRICEDATA_
        /// Reputation, and string 191 names both reputation and friend-point rewards.
        /// </summary>
        public long GetFriendPoint()
        {
            return m_lReputation;
        }

        public void AddReputation(long reputation)
        {
            m_lReputation += reputation;
        }

        /// <summary>
        /// Adds player exp; the level follows the player exp curve, as the battle result reads it.
        /// </summary>
        public void AddExp(long exp)
        {
            m_lExp += exp;
            if (_EXPDATA_.g_PlayerExp != null)
            {
                m_iLevel = Math.Max(m_iLevel, (int)_EXPDATA_.g_PlayerExp.FindLevel(m_lExp));
            }
            SetExpBoundary();
        }

        private void SetExpBoundary()
        {
            if (_EXPDATA_.g_PlayerExp == null)
                return;
            m_lExpLowerBoundary = _EXPDATA_.g_PlayerExp.GetExp(m_iLevel);
            m_lExpHigherBoundary = _EXPDATA_.g_PlayerExp.GetExp(m_iLevel + 1);
        }

        /// <summary>The limit curves of _EXPDATA_ are read at the player's level.</summary>
        private static int GetLevelValue(_EXPDATA_ curve, int level)
        {
            return curve == null ? 0 : (int)curve.GetExp(level);
        }

        public int GetEnergyLimit()
        {
            return GetLevelValue(_EXPDATA_.g_EnergyLimit, m_iLevel);
        }

        public int GetHeroLimit()
        {
            return GetLevelValue(_EXPDATA_.g_HeroLimit, m_iLevel) + m_nHeroExpand;
        }

        /// <summary>Only equipment no hero wears counts against it (EquipSellWnd shows it so).</summary>
        public int GetEquipLimit()
        {
            return GetLevelValue(_EXPDATA_.g_EquipLimit, m_iLevel) + m_nEquipExpand;
        }

        public int GetFriendLimit()
        {
            return GetLevelValue(_EXPDATA_.g_FriendLimit, m_iLevel) + m_nFriendLimitEx;
        }

        public bool IsHeroFull(int addCount)
        {
            return m_Heros.Count + addCount > GetHeroLimit();
        }

        public bool IsEquipFull(int addCount)
        {
            return GetNoSetEquipS().Count + addCount > GetEquipLimit();
        }

        /// <summary>
        /// true: a friend-point draw is affordable (_PRICEDATA_ 1), false: a point draw
        /// (_PRICEDATA_ 3, paid and free points together).
        /// </summary>
        public bool IsCanDraw(bool bFriendPoint)
        {
            _PRICEDATA_ price = _GAMEDATA_<uint, _PRICEDATA_>.GetData(bFriendPoint ? 1u : 3u);
            if (price == null)
                return false;
            if (bFriendPoint)
                return GetFriendPoint() >= price.Reputation;
            return GetPoint() + GetFreePoint() >= price.Point;
        }

        public bool IsCanDraw()
        {
            return IsCanDraw(false) || IsCanDraw(true);
        }
        #endregion

        #region Heroes
        /// <summary>
        /// HP, ATK and DEF of a hero without equipment, by the formula of BattleHero.SetBattleHero:
        /// base + rate x (level + the rank bonuses 30/40/50/60/70 for ranks 2..6).
        /// </summary>
        public int[] GetHeroBaseAttr(DB_HERO_DATA hero)
        {
            int[] attr = new int[3];
            _HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(hero.heroID);
            if (data == null)
                return attr;
            int level = hero.level + RankBonus(hero.rank, 30);
            attr[0] = data.nHP + Convert.ToInt32(Math.Round(data.fHPRate * level));
            attr[1] = data.nATK + Convert.ToInt32(Math.Round(data.fATKRate * level));
            attr[2] = data.nDEF + Convert.ToInt32(Math.Round(data.fDEFRate * level));
            return attr;
        }

        // Sum of the steps first, first+10, ... for each rank above 1, as BattleHero adds them.
        private static int RankBonus(byte rank, int first)
        {
            int bonus = 0;
            for (int r = 2; r <= rank && r <= 6; ++r)
            {
                bonus += first + (r - 2) * 10;
            }
            return bonus;
        }

        public DB_EQUIP_DATA GetHeroSetEquip(DB_HERO_DATA hero)
        {
            DB_EQUIP_DATA equip;
            m_Equips.TryGetValue(hero.lEquipUID, out equip);
            return equip;
        }

        /// <summary>Frame sprite of a hero's rank in the CommonUI atlas ("rank000" is the blank one).</summary>
        public string GetHeroRankSprite(int rank)
        {
            return "rank" + rank.ToString("000");
        }

        /// <summary>
        /// The heroes of party 1..6 (acParty[party-1] != 0), keyed by their place in the party.
        /// </summary>
        public Dictionary<int, DB_HERO_DATA> GetHerosByParty(int party)
        {
            Dictionary<int, DB_HERO_DATA> result = new Dictionary<int, DB_HERO_DATA>();
            foreach (DB_HERO_DATA hero in m_Heros.Values)
            {
                if (party >= 1 && hero.acParty.ElementAtOrDefault(party - 1) != 0)
                {
                    result.Add(result.Count, hero);
                }
            }
            return result;
        }

        /// <summary>A hero's force: its HP, ATK and DEF with the ATK and DEF of what it wears.</summary>
        public int GetHeroForce(DB_HERO_DATA hero)
        {
            int force = GetHeroBaseAttr(hero).Sum();
            DB_EQUIP_DATA equip = GetHeroSetEquip(hero);
            if (equip != null)
            {
                force += GetEquipAttr(equip).Sum();
            }
            return force;
        }

        public int GetHerosTotalForce(List<DB_HERO_DATA> heros)
        {
            return heros.Where(r => r != null).Sum(r => GetHeroForce(r));
        }

        public int GetPartyHerosTotalForce(int party)
        {
            return GetHerosTotalForce(GetHerosByParty(party).Values.ToList());
        }

        /// <summary>At its level cap with fewer than 4 exceeds (HeroExceedWnd's rule).</summary>
        public bool IsHeroCanExceed(DB_HERO_DATA hero)
        {
            return hero.rank >= 1 && hero.rank <= 6 && hero.level >= hero.GetLevelLimit() && hero.nExceed < 4;
        }

        /// <summary>At its level cap and below rank 6 (HeroRankUpWnd's rule).</summary>
        public bool IsHeroCanUpgrade(DB_HERO_DATA hero)
        {
            return hero.rank >= 1 && hero.rank < 6 && hero.level >= hero.GetLevelLimit();
        }
        #endregion

        #region Equipment
        /// <summary>
        /// ATK and DEF of a piece of equipment, by BattleHero.SetBattleHero: base + rate x (level +
        /// the rank bonuses 10/20/30/40/50 for ranks 2..6).
        /// </summary>
        public int[] GetEquipAttr(DB_EQUIP_DATA equip)
        {
            int[] attr = new int[2];
            _EQUIPDATA_ data = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(equip.uEquipID);
            if (data == null)
                return attr;
            int level = equip.cLevel + RankBonus(equip.cRank, 10);
            attr[0] = data.nATK + Convert.ToInt32(Math.Round(data.fATKRate * level));
            attr[1] = data.nDEF + Convert.ToInt32(Math.Round(data.fDEFRate * level));
            return attr;
        }

        /// <summary>The rank's cap plus 5 levels an exceed (EquipExceedWnd shows level + 5).</summary>
        public int GetEquipMaxLevel(DB_EQUIP_DATA equip)
        {
            return equip.GetLevelLimit() + equip.nExceed * 5;
        }

        /// <summary>Frame sprite of an equipment rank; rank 1 is "0111", as the cost slots use it.</summary>
        public string GetEquipRankSprite(int rank)
        {
            return (110 + rank).ToString("0000");
        }

        /// <summary>Whether some hero wears it.</summary>
        public bool GetEquipUser(DB_EQUIP_DATA equip)
        {
            return m_Heros.Values.Any(r => r.lEquipUID == equip.lUniqueID);
        }

        /// <summary>The lock bit, the top bit of flag as in M2C_DB_MAIL_DATA.IsLock.</summary>
        public bool GetEquipLock(DB_EQUIP_DATA equip)
        {
            return (equip.flag & 0x80000000) != 0;
        }

        public List<DB_EQUIP_DATA> GetNoSetEquipS()
        {
            HashSet<long> worn = new HashSet<long>(m_Heros.Values.Select(r => r.lEquipUID));
            return m_Equips.Values.Where(r => !worn.Contains(r.lUniqueID)).ToList();
        }

        /// <summary>Every profession takes every weapon; an exclusive one only its hero.</summary>
        public bool IsCanEquip(DB_HERO_DATA hero, DB_EQUIP_DATA equip)
        {
            _EQUIPDATA_ data = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(equip.uEquipID);
            return data != null && (data.uExclusiveHero == 0 || data.uExclusiveHero == hero.heroID);
        }
        #endregion

        #region Items and mail
        public List<DB_ITEM_DATA> GetItemList()
        {
            return m_Items.Values.ToList();
        }

        private static bool HasMailAward(M2C_DB_MAIL_DATA mail)
        {
            return mail.get1.ElementAtOrDefault(0) != 0 || mail.get2.ElementAtOrDefault(0) != 0;
        }

        /// <summary>Mails with an attachment, newest first.</summary>
        public List<M2C_DB_MAIL_DATA> GetMailHaveAward()
        {
            return m_Mails.Values.Where(HasMailAward).OrderByDescending(r => r.SendTime).ToList();
        }

        public List<M2C_DB_MAIL_DATA> GetMailNoAward()
        {
            return m_Mails.Values.Where(r => !HasMailAward(r)).OrderByDescending(r => r.SendTime).ToList();
        }
        #endregion

        #region Tutorial and buttons
        /// <summary>
        /// The tutorial group to run for a flag, or 0 when the flag's bit is already set. The
        /// groups are those TutorialWnd.Send_TutorFlag sets the bits for: bit k (0..8) is group
        /// k + 1, bit k (12..33) is group 10000 + k - 11. A flag of several bits gives the group
        /// of its lowest unset bit.
        /// </summary>
        public uint CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG flag)
        {
            long missing = (long)flag & ~m_lTutorFlag;
            for (int k = 0; k < 64; ++k)
            {
                if ((missing & (1L << k)) == 0)
                    continue;
                if (k <= 8)
                    return (uint)(k + 1);
                if (k >= 12)
                    return (uint)(10000 + k - 11);
            }
            return 0;
        }

        /// <summary>
        /// A debounce: a click counts only if the last accepted one is at least that many seconds
        /// old.
        /// </summary>
        public bool CanClickBtn(float seconds)
        {
            long now = DateTime.Now.Ticks;
            if (now - m_ClickBtnTick < (long)(seconds * TimeSpan.TicksPerSecond))
                return false;
            m_ClickBtnTick = now;
            return true;
        }

        public bool CanClickBtn(TouchTime time)
        {
            return CanClickBtn((float)time);
        }
        #endregion

        #region New marks (what the player has seen is kept in PlayerPrefs)
        private string TempKey(string kind, string id)
        {
            return "New_" + m_lLoginID + "_" + kind + "_" + id;
        }

        /// <summary>Records an entry of this kind as seen.</summary>
        public void SetTempData(string kind, string id)
        {
            PlayerPrefs.SetInt(TempKey(kind, id), 1);
        }

        private bool IsSeen(string kind, string id)
        {
            return PlayerPrefs.GetInt(TempKey(kind, id), 0) != 0;
        }

        public bool IsNewHero(DB_HERO_DATA hero)
        {
            return !IsSeen("Hero", hero.lUniqueID.ToString());
        }

        public bool IsNewItem(DB_ITEM_DATA item)
        {
            return !IsSeen("Item", item.lUniqueID.ToString());
        }

        public bool IsNewFriend(M2C_DB_FRIEND_DATA friend)
        {
            return !IsSeen("Friend", friend.lUniqueID.ToString());
        }

        public bool IsNewGovernment(DB_GOVERNMENT_DATA data)
        {
            return !IsSeen("Government", data.id.ToString());
        }

        /// <summary>Equipment not yet seen, nor yet shown for this hero.</summary>
        public bool IsNewHeroEquip(DB_HERO_DATA hero, DB_EQUIP_DATA equip)
        {
            return !IsSeen("Equip", equip.lUniqueID.ToString())
                && !IsSeen("HeroEquip", hero.lUniqueID + "-" + equip.lUniqueID);
        }

        public bool IsHaveNewItemData()
        {
            return m_Items.Values.Any(IsNewItem);
        }

        public bool IsHaveNewHeroData()
        {
            return m_Heros.Values.Any(IsNewHero);
        }

        public bool IsHaveNewEquipData()
        {
            return m_Equips.Values.Any(r => !IsSeen("Equip", r.lUniqueID.ToString()));
        }

        public bool IsHaveNewFriendData()
        {
            return m_Friends.Values.Any(IsNewFriend) || m_CheckFriendList.Count > 0;
        }

        /// <summary>Nothing the client holds marks the shop (the charge window) as new.</summary>
        public bool IsHaveNewShopData()
        {
            return false;
        }
        #endregion
    }
}
