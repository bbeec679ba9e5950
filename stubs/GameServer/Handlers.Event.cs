// Stand-in for the game's map server: the event areas (PVP arena, tower, world bosses, mineral war,
// guild, mineral exchange). Each player's event records are kept beside the player, by player id.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BattleType = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CreateBattle.BattleType;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public static partial class Handlers
	{
		/// <summary>A new arena record's score; a win adds DB_PVP_DATA.PVP_WIN, a loss PVP_LOSE (never below 0).</summary>
		public const int PVPStartScore = 1000;
		/// <summary>Tower entries a player has each day.</summary>
		public const int TowerDailyEntries = 3;
		/// <summary>M2C_UpdateWorldBoss.StringID when no world boss stage exists: "the boss is not here now".</summary>
		public const uint NoWorldBoss = 2034;
		/// <summary>M2C_Note when the arena holds no other player: "No rival is in the arena yet."</summary>
		public const uint NoRival = 7501;

		/// <summary>Arena records of every player that has asked for the ranking, by player id.</summary>
		static readonly Dictionary<long, DB_PVP_DATA> pvp = new Dictionary<long, DB_PVP_DATA>();

		static void RegisterEvent()
		{
			On<C2M_GetPVPRank>(GetPVPRank);
			On<C2M_StartPVPFight>(StartPVPFight);
			On<C2M_ClosePVPRoom>(ClosePVPRoom);
			On<C2M_LookPVPRankHero>(LookPVPRankHero);
			On<C2M_GetMineralWarData>(GetMineralWarData);
			On<C2M_AddNewMineralWarData>(AddNewMineralWarData);
			On<C2M_UpdateMineralWarParty>(UpdateMineralWarParty);
			On<C2M_StartMineralWar>(StartMineralWar);
			On<C2M_GetMineralWarRankDatas>(GetMineralWarRankDatas);
			On<C2M_MineralExchange>(MineralExchange);
			On<C2M_UpdateWorldBoss>(UpdateWorldBoss);
			On<C2M_GetWorldBossRank>(GetWorldBossRank);
			On<C2M_UpdateActivityWorldBoss>(UpdateActivityWorldBoss);
			On<C2M_GetActivityWorldBossRank>(GetActivityWorldBossRank);
			On<C2M_GetTowerData>(GetTowerData);
			On<C2M_EnterTowerSatge>(EnterTowerStage);
			On<C2M_GetGuildData>(GetGuildData);
			On<C2M_SearchGuilds>(SearchGuilds);
			On<C2M_CreateGuild>(CreateGuild);
			// after RegisterBattle (name order): the boss battles are stage battles with their own end
			On<C2M_CreateBattle>(CreateEventBattle);
			On<C2M_BattleStart>(StartEventBattle);
		}

		// ---- PVP arena ----

		static DB_PVP_DATA PVP(Player pl)
		{
			DB_PVP_DATA d;
			if (!pvp.TryGetValue(pl.Id, out d))
				pvp[pl.Id] = d = new DB_PVP_DATA { lAID = pl.Id, nScore = PVPStartScore, lUpDataTime = DateTime.Now.Ticks,
					lHeroUIDs = pl.Heros.Take(3).Select(h => h.lUniqueID).ToArray() };
			d.Name = pl.Name;
			d.nChatPicXid = (int)pl.ChatPic;
			return d;
		}

		/// <summary>Every arena record, best score first (the earlier record first on a tie).</summary>
		static List<DB_PVP_DATA> PVPRanking()
		{
			return pvp.Values.OrderByDescending(d => d.nScore).ThenBy(d => d.lAID).ToList();
		}

		static M2C_GetPVPRank PVPRank(Player pl)
		{
			DB_PVP_DATA mine = PVP(pl);
			List<DB_PVP_DATA> all = PVPRanking();
			return new M2C_GetPVPRank { aDBPVPData = all.Take(100).ToArray(), PlayerPVP = mine, PlayerIndex = all.IndexOf(mine) };
		}

		static void GetPVPRank(Session s, C2M_GetPVPRank p)
		{
			s.Send(PVPRank(s.Player));
		}

		/// <summary>
		/// The fight's heroes become the player's arena team; the rival is the other player ranked just above
		/// (else just below), whose arena team fights on the right at the first Arena stage. A win takes
		/// PVP_WIN from the rival's score, a loss gives it to the rival; M2C_PVPFightResult tells the new rank.
		/// </summary>
		static void StartPVPFight(Session s, C2M_StartPVPFight p)
		{
			Player pl = s.Player;
			DB_PVP_DATA mine = PVP(pl);
			List<DB_HERO_DATA> team = pl.Heros.Where(h => p.lHeroUIDs.Contains(h.lUniqueID)).ToList();
			if (team.Count > 0)
				mine.lHeroUIDs = team.Select(h => h.lUniqueID).ToArray();
			List<DB_PVP_DATA> all = PVPRanking();
			int at = all.IndexOf(mine);
			DB_PVP_DATA rival = all.Take(at).LastOrDefault() ?? all.Skip(at + 1).FirstOrDefault();
			Player rivalPlayer = rival != null ? Store.FindById(rival.lAID) : null;
			_MAPDATA_ arena = AreaMaps(_MAPAREADATA_.Type.PVP).FirstOrDefault();
			s.Send(new M2C_StartPVPFight { LoginID = pl.Id, PlayerPVPData = mine });
			if (rivalPlayer == null || arena == null || team.Count == 0 || BattleRoom.Of(pl) != null)
			{
				s.Send(new M2C_Note { uNoteID = NoRival, Params = new string[0] });
				return;
			}
			List<fVector2> places = MapWaveData.GetFirstPlace(3, Math.Min(rival.lHeroUIDs.Length, 6));
			var wave = new List<Spawn>();
			foreach (DB_HERO_DATA h in rivalPlayer.Heros.Where(h => rival.lHeroUIDs.Contains(h.lUniqueID)))
			{
				BattleHero b = BattleRoom.MakeHero(rivalPlayer, h, false);
				if (b == null) continue;
				b.m_vPos = places[wave.Count % places.Count];
				wave.Add(new Spawn { Hero = b });
			}
			mine.Status = rival.Status = (int)DB_PVP_DATA.StatusType.BATTLE;
			BattleRoom room = BattleRoom.Start(s, (byte)BattleType.PVP, arena, 0, team, new List<List<Spawn>> { wave });
			room.OnEnd = (r, win) =>
			{
				DB_PVP_DATA winner = win ? mine : rival, loser = win ? rival : mine;
				int score = Math.Min(DB_PVP_DATA.PVP_WIN, loser.nScore);
				winner.nScore += score;
				loser.nScore -= score;
				winner.nWin++;
				winner.nContinuousWinNum++;
				loser.nLose++;
				loser.nContinuousWinNum = 0;
				mine.Status = rival.Status = (int)DB_PVP_DATA.StatusType.ON;
				mine.lUpDataTime = rival.lUpDataTime = DateTime.Now.Ticks;
				M2C_GetPVPRank rank = PVPRank(r.Player);
				r.Reply(new M2C_PVPFightResult { PVPDataRank100 = rank.aDBPVPData, DBPVPData = mine, WinFlag = win ? 1 : 0, PlayerRank = rank.PlayerIndex });
				return BattleRoom.MapRewards(r, win);
			};
		}

		static void ClosePVPRoom(Session s, C2M_ClosePVPRoom p)
		{
			DB_PVP_DATA mine = PVP(s.Player);
			mine.Status = (int)DB_PVP_DATA.StatusType.ON;
			s.Send(new M2C_ClosePVPRoom { PlayerPVP = mine });
		}

		/// <summary>The arena team of a ranked player, with what its heroes wear.</summary>
		static void LookPVPRankHero(Session s, C2M_LookPVPRankHero p)
		{
			Player other = Store.FindById(p.PVPPlayerlAID);
			DB_PVP_DATA d;
			if (other == null || !pvp.TryGetValue(other.Id, out d))
			{
				s.Send(new M2C_LookPVPRankHero());
				return;
			}
			DB_HERO_DATA[] heros = other.Heros.Where(h => d.lHeroUIDs.Contains(h.lUniqueID)).ToArray();
			s.Send(new M2C_LookPVPRankHero { aDBHeros = heros, aDBEquips = other.Equips.Where(e => heros.Any(h => h.lEquipUID == e.lUniqueID)).ToArray() });
		}

		// ---- mineral war ----

		/// <summary>Mineral war records of every player that chose a home city, by player id.</summary>
		static readonly Dictionary<long, DB_MINERAL_WAR_DATA> mineral = new Dictionary<long, DB_MINERAL_WAR_DATA>();

		static DB_MINERAL_WAR_DATA Mineral(Player pl)
		{
			DB_MINERAL_WAR_DATA d;
			return mineral.TryGetValue(pl.Id, out d) ? d : null;
		}

		static void GetMineralWarData(Session s, C2M_GetMineralWarData p)
		{
			DB_MINERAL_WAR_DATA d = Mineral(s.Player);
			s.Send(new M2C_GetMineralWarData { bExist = (byte)(d != null ? 1 : 0), dbMineralWarData = d ?? new DB_MINERAL_WAR_DATA() });
		}

		/// <summary>The home city (1-3) is chosen once; the party starts as the first heroes. The war data follows.</summary>
		static void AddNewMineralWarData(Session s, C2M_AddNewMineralWarData p)
		{
			Player pl = s.Player;
			if (Mineral(pl) == null && p.bChooseCityType >= 1 && p.bChooseCityType <= 3)
			{
				var d = new DB_MINERAL_WAR_DATA { lAccountID = pl.Id, stPlayerName = pl.Name, stInviteId = pl.InviteId, bCityType = p.bChooseCityType };
				for (int i = 0; i < d.lHeroUniqueIDs.Length && i < pl.Heros.Count; i++)
					d.lHeroUniqueIDs[i] = pl.Heros[i].lUniqueID;
				mineral[pl.Id] = d;
			}
			s.Send(new M2C_AddNewMineralWarData());
			GetMineralWarData(s, null);
		}

		/// <summary>The party: the player's own heroes among those sent, in their order.</summary>
		static void UpdateMineralWarParty(Session s, C2M_UpdateMineralWarParty p)
		{
			DB_MINERAL_WAR_DATA d = Mineral(s.Player);
			long[] uids = p.mineralWarPartyHeros.Select(h => h.lUniqueID).Where(u => s.Player.Heros.Any(h => h.lUniqueID == u)).ToArray();
			if (d != null && uids.Length > 0)
				d.lHeroUniqueIDs = uids;
			s.Send(new M2C_UpdateMineralWarParty());
		}

		/// <summary>The mineral an area of this type holds (Primary 1 .. Special 4), from the record's index gaps.</summary>
		static int AreaMineral(byte area)
		{
			switch (area)
			{
				case 1: return DB_MINERAL_WAR_DATA.nPrimaryIndexGap;
				case 2: return DB_MINERAL_WAR_DATA.nIntermediateIndexGap;
				case 3: return DB_MINERAL_WAR_DATA.nAdvancedIndexGap;
				case 4: return DB_MINERAL_WAR_DATA.nSpecialIndexGap;
			}
			return 0;
		}

		/// <summary>
		/// Mining (no opponent city) takes the area's mineral; plunder takes it from the richest player of the
		/// opponent city, as much as that player has. Contribution grows by the area type for each run.
		/// </summary>
		static void StartMineralWar(Session s, C2M_StartMineralWar p)
		{
			DB_MINERAL_WAR_DATA d = Mineral(s.Player);
			int got = 0, contribution = 0;
			if (d != null && AreaMineral(p.bMiningAreaType) > 0)
			{
				got = AreaMineral(p.bMiningAreaType);
				if (p.bOpponentCityType != 0)
				{
					DB_MINERAL_WAR_DATA rival = mineral.Values.Where(r => r.bCityType == p.bOpponentCityType && r != d)
						.OrderByDescending(r => r.nMineral).FirstOrDefault();
					got = rival == null ? 0 : Math.Min(got, rival.nMineral);
					if (rival != null) rival.nMineral -= got;
				}
				contribution = p.bMiningAreaType;
				d.nMineral += got;
				d.nContribution += contribution;
				d.bDiaryEnterCount++;
			}
			s.Send(new M2C_MineralWarResult { nGetMineral = got, nGetContribution = contribution });
		}

		/// <summary>Every record, most contribution first, then most mineral; nRank counts from 1.</summary>
		static void GetMineralWarRankDatas(Session s, C2M_GetMineralWarRankDatas p)
		{
			List<DB_MINERAL_WAR_DATA> all = mineral.Values.OrderByDescending(r => r.nContribution).ThenByDescending(r => r.nMineral).ToList();
			for (int i = 0; i < all.Count; i++)
				all[i].nRank = i + 1;
			s.Send(new M2C_GetMineralWarRankDatas { dbMineralWarDatas = all.ToArray() });
		}

		// ---- mineral exchange ----

		/// <summary>
		/// A mineral exchange (_MINING_AREA_REWARD_ row of type MineralExchange) takes its amount of the
		/// player's mineral and gives the reward; without enough mineral nothing changes.
		/// </summary>
		static void MineralExchange(Session s, C2M_MineralExchange p)
		{
			BattleTables.Load();
			Player pl = s.Player;
			DB_MINERAL_WAR_DATA d = Mineral(pl);
			_MINING_AREA_REWARD_ row = _GAMEDATA_<uint, _MINING_AREA_REWARD_>.GetData(p.unMiningAreaRewardID);
			if (d == null || row == null || row.bType != (byte)_MINING_AREA_REWARD_.Type.MineralExchange || d.nMineral < row.nAmount)
			{
				s.Send(new M2C_GetMiningAreaReward());
				return;
			}
			d.nMineral -= row.nAmount;
			s.Send(new M2C_GetMiningAreaReward { unMiningAreaRewardID = row.id });
			switch ((_MINING_AREA_REWARD_.GetRewardType)row.bGetType)
			{
				case _MINING_AREA_REWARD_.GetRewardType.Point: pl.FreePoints += row.nGetAmount; s.Send(pl.SelfData()); break;
				case _MINING_AREA_REWARD_.GetRewardType.Money: pl.Money += row.nGetAmount; s.Send(pl.Resources()); break;
				case _MINING_AREA_REWARD_.GetRewardType.Reputation: pl.Reputation += row.nGetAmount; s.Send(pl.Resources()); break;
				case _MINING_AREA_REWARD_.GetRewardType.Article: s.Send(new M2C_Items { items = new[] { pl.AddItem(row.unArticleID, row.nGetAmount) } }); break;
			}
		}

		// ---- world boss ----

		/// <summary>The world boss all players fight: the boss of the first stage of a WorldBoss area, its HP shared.</summary>
		static DB_WORLD_MONSTER_BOSS_DATA worldBoss;
		/// <summary>Each player's world boss record (Score = damage dealt, Times = fights), by player id.</summary>
		static readonly Dictionary<long, DB_WORLDBOSS_DATA> worldBossRecords = new Dictionary<long, DB_WORLDBOSS_DATA>();

		/// <summary>The stages of the areas of this type, in id order.</summary>
		static List<_MAPDATA_> AreaMaps(_MAPAREADATA_.Type type)
		{
			BattleTables.Load();
			return _GAMEDATA_<uint, _MAPDATA_>.GetDataList().Where(m =>
			{
				_MAPAREADATA_ a = _GAMEDATA_<uint, _MAPAREADATA_>.GetData(m.uAreaXID);
				return a != null && a.type == type;
			}).OrderBy(m => m.id).ToList();
		}

		static int FullHP(uint monster)
		{
			_MONSTERDATA_ m = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(monster);
			return m != null ? m.iHP.LastOrDefault() : 0;
		}

		/// <summary>The boss now; a boss at 0 HP gives way to the boss of the next world boss stage (or the first again).</summary>
		static DB_WORLD_MONSTER_BOSS_DATA WorldBoss()
		{
			if (worldBoss == null || worldBoss.iBossHP <= 0)
			{
				List<_MAPDATA_> maps = AreaMaps(_MAPAREADATA_.Type.WorldBoss);
				if (maps.Count == 0) return null;
				_MAPDATA_ next = maps.FirstOrDefault(m => worldBoss != null && m.id > (uint)worldBoss.iMapAreaID) ?? maps[0];
				worldBoss = new DB_WORLD_MONSTER_BOSS_DATA { uMonsterXID = next.uBoss, iBossHP = FullHP(next.uBoss), iMapAreaID = (int)next.id,
					lDeathTime = worldBoss != null ? DateTime.Now.Ticks : 0 };
			}
			return worldBoss;
		}

		static DB_WORLDBOSS_DATA WorldBossRecord(Player pl, Dictionary<long, DB_WORLDBOSS_DATA> records)
		{
			DB_WORLDBOSS_DATA d;
			if (!records.TryGetValue(pl.Id, out d))
				records[pl.Id] = d = new DB_WORLDBOSS_DATA();
			d.InviteID = pl.InviteId;
			d.Name = pl.Name;
			d.Level = (byte)pl.Level;
			d.Leader = pl.Heros.Count > 0 ? pl.Heros[0].heroID : 0;
			return d;
		}

		/// <summary>Records with damage, most first; Rank counts from 1.</summary>
		static DB_WORLDBOSS_DATA[] BossRanking(Dictionary<long, DB_WORLDBOSS_DATA> records)
		{
			DB_WORLDBOSS_DATA[] all = records.Values.Where(r => r.Score > 0).OrderByDescending(r => r.Score).ToArray();
			for (int i = 0; i < all.Length; i++)
				all[i].Rank = (uint)(i + 1);
			return all;
		}

		/// <summary>
		/// Lowers the boss HP by the damage dealt (never below 0) and adds it to the player's score.
		/// Called at the end of a world boss battle with the damage the battle dealt.
		/// </summary>
		static void HurtWorldBoss(Player pl, int hurt)
		{
			DB_WORLD_MONSTER_BOSS_DATA boss = WorldBoss();
			DB_WORLDBOSS_DATA d = WorldBossRecord(pl, worldBossRecords);
			hurt = Math.Max(0, Math.Min(hurt, boss != null ? boss.iBossHP : 0));
			if (boss != null) boss.iBossHP -= hurt;
			d.LastScore = hurt;
			d.Score += hurt;
			d.Times++;
			d.UpdateTime = DateTime.Now;
		}

		static void UpdateWorldBoss(Session s, C2M_UpdateWorldBoss p)
		{
			DB_WORLD_MONSTER_BOSS_DATA boss = WorldBoss();
			DB_WORLDBOSS_DATA d = WorldBossRecord(s.Player, worldBossRecords);
			if (boss == null)
			{
				s.Send(new M2C_UpdateWorldBoss { StringID = NoWorldBoss });
				return;
			}
			d.LastStage = (uint)boss.iMapAreaID;
			BossRanking(worldBossRecords);
			int full = FullHP(boss.uMonsterXID);
			d.Percent = full > 0 ? (int)(d.Score * 100 / full) : 0;
			s.Send(new M2C_UpdateWorldBoss { WorldBoss = d, MonsterBoss = boss,
				MaxAtkNum = worldBossRecords.Values.Select(r => r.LastScore).DefaultIfEmpty(0).Max() });
		}

		static void GetWorldBossRank(Session s, C2M_GetWorldBossRank p)
		{
			s.Send(new M2C_GetWorldBossRank { WorldBosses = BossRanking(worldBossRecords) });
		}

		// ---- event (activity) world boss ----

		/// <summary>Damage the event boss has taken from every player; its full HP is its monster's.</summary>
		static long activityBossHurt;
		static readonly Dictionary<long, DB_WORLDBOSS_DATA> activityBossRecords = new Dictionary<long, DB_WORLDBOSS_DATA>();

		/// <summary>
		/// The server's activities (M2C_GetActivity at login): the event world boss runs all week, from
		/// yesterday for 30 days, at the first stage of an ActivityWorldBoss area.
		/// </summary>
		public static DB_ACTIVITY_DATA[] Activities()
		{
			_MAPDATA_ map = AreaMaps(_MAPAREADATA_.Type.ActivityWorldBoss).FirstOrDefault();
			if (map == null) return new DB_ACTIVITY_DATA[0];
			return new[] { new DB_ACTIVITY_DATA { id = 1, type = DB_ACTIVITY_DATA.ACTIVITY_WORLD_BOSS, target = map.id,
				date_start = DateTime.Today.AddDays(-1), date_end = DateTime.Today.AddDays(30), time_start = 0, time_end = 700 } };
		}

		/// <summary>Lowers the event boss HP by the damage dealt (at most what it has left) and adds it to the player's score.</summary>
		static void HurtActivityWorldBoss(Player pl, int hurt)
		{
			_MAPDATA_ map = AreaMaps(_MAPAREADATA_.Type.ActivityWorldBoss).FirstOrDefault();
			long left = map != null ? FullHP(map.uBoss) - activityBossHurt : 0;
			hurt = (int)Math.Max(0, Math.Min(hurt, left));
			activityBossHurt += hurt;
			DB_WORLDBOSS_DATA d = WorldBossRecord(pl, activityBossRecords);
			d.LastScore = hurt;
			d.Score += hurt;
			d.Times++;
			d.UpdateTime = DateTime.Now;
		}

		static void UpdateActivityWorldBoss(Session s, C2M_UpdateActivityWorldBoss p)
		{
			DB_WORLDBOSS_DATA d = WorldBossRecord(s.Player, activityBossRecords);
			d.LastStage = Activities().Select(a => a.target).FirstOrDefault();
			s.Send(new M2C_UpdateActivityWorldBoss { WorldBoss = d, m_ServerVariableHP = activityBossHurt });
		}

		static void GetActivityWorldBossRank(Session s, C2M_GetActivityWorldBossRank p)
		{
			s.Send(new M2C_GetActivityWorldBossRank { WorldBosses = BossRanking(activityBossRecords) });
		}


		// ---- tower ----

		static readonly Dictionary<long, DB_TOWER_DATA> towers = new Dictionary<long, DB_TOWER_DATA>();

		/// <summary>The player's tower record; the day's entries are given back on a new day.</summary>
		static DB_TOWER_DATA Tower(Player pl)
		{
			DB_TOWER_DATA d;
			if (!towers.TryGetValue(pl.Id, out d))
				towers[pl.Id] = d = new DB_TOWER_DATA { lAccountID = pl.Id };
			if (d.LastWriteDateTime.Date != DateTime.Today)
			{
				d.nDiaryEnterCount = TowerDailyEntries;
				d.LastWriteDateTime = DateTime.Now;
			}
			return d;
		}

		static void GetTowerData(Session s, C2M_GetTowerData p)
		{
			s.Send(new M2C_SetTowerData { dbTowerData = Tower(s.Player) });
		}

		/// <summary>
		/// The floor above the highest cleared one (the Tower area's stages in order) is fought by the party;
		/// an entry is spent, a win clears the floor. Without entries, party or floor the tower data comes back as it is.
		/// </summary>
		static void EnterTowerStage(Session s, C2M_EnterTowerSatge p)
		{
			Player pl = s.Player;
			DB_TOWER_DATA d = Tower(pl);
			_MAPDATA_ floor = AreaMaps(_MAPAREADATA_.Type.Tower).ElementAtOrDefault(d.nBreakthroughFloor);
			List<DB_HERO_DATA> party = pl.Heros.Where(h => h.acParty.ElementAtOrDefault(p.nParty - 1) != 0).ToList();
			if (floor == null || party.Count == 0 || d.nDiaryEnterCount <= 0 || BattleRoom.Of(pl) != null)
			{
				s.Send(new M2C_SetTowerData { dbTowerData = d });
				return;
			}
			d.nDiaryEnterCount--;
			d.LastWriteDateTime = DateTime.Now;
			BattleRoom room = BattleRoom.Start(s, (byte)BattleType.SELF_BATTLE, floor, 0, party);
			room.OnEnd = (r, win) =>
			{
				if (win && d.nBreakthroughFloor == AreaMaps(_MAPAREADATA_.Type.Tower).IndexOf(r.Map))
					d.nBreakthroughFloor++;
				M2C_BattleEnd e = BattleRoom.MapRewards(r, win);
				r.Reply(new M2C_SetTowerData { dbTowerData = d });
				return e;
			};
		}

		// ---- guild ----

		static readonly List<DB_GUILD_DATA> guilds = new List<DB_GUILD_DATA>();
		/// <summary>Each guild member's record, by player id.</summary>
		static readonly Dictionary<long, DB_GUILD_MEMBER_DATA> guildMembers = new Dictionary<long, DB_GUILD_MEMBER_DATA>();

		/// <summary>The player's guild and its members (the master first, then by join time); bExist 0 without one.</summary>
		static M2C_GetGuildData GuildData(Player pl)
		{
			DB_GUILD_MEMBER_DATA me;
			if (!guildMembers.TryGetValue(pl.Id, out me))
				return new M2C_GetGuildData();
			me.stName = pl.Name;
			me.nLevel = pl.Level;
			me.dtLogin = DateTime.Now;
			return new M2C_GetGuildData { bExist = 1, dbGuildData = guilds.First(g => g.lUniqueID == me.lGuildID),
				dbGuildMemberDatas = guildMembers.Values.Where(m => m.lGuildID == me.lGuildID).OrderByDescending(m => m.bType).ThenBy(m => m.dtJoin).ToArray() };
		}

		static void GetGuildData(Session s, C2M_GetGuildData p)
		{
			s.Send(GuildData(s.Player));
		}

		/// <summary>Every guild, the most members first.</summary>
		static void SearchGuilds(Session s, C2M_SearchGuilds p)
		{
			s.Send(new M2C_SearchGuilds { dbGuildDatas = guilds.OrderByDescending(g => guildMembers.Values.Count(m => m.lGuildID == g.lUniqueID)).ToArray() });
		}

		/// <summary>A player in no guild founds one under a name no guild has; the founder is its president.</summary>
		static void CreateGuild(Session s, C2M_CreateGuild p)
		{
			Player pl = s.Player;
			string name = (p.stName ?? string.Empty).Trim();
			if (name.Length > 0 && !guildMembers.ContainsKey(pl.Id) && !guilds.Any(g => g.stName == name))
			{
				var g = new DB_GUILD_DATA { lUniqueID = Store.NewUid(), stName = name, bClass = 1, bLevel = 1, dtCreate = DateTime.Now, lMasterAccountID = pl.Id };
				guilds.Add(g);
				guildMembers[pl.Id] = new DB_GUILD_MEMBER_DATA { lAccountID = pl.Id, lGuildID = g.lUniqueID,
					bType = (byte)DB_GUILD_MEMBER_DATA.Type.President, dtJoin = DateTime.Now, dtRegister = DateTime.Now };
			}
			s.Send(new M2C_CreateGuild());
			s.Send(GuildData(pl));
		}

		// ---- the event battles ----

		/// <summary>Seconds a world boss battle lasts (BattleWnd's countdown); then it ends as a win.</summary>
		public const int WorldBossSeconds = 90;
		static readonly Dictionary<BattleRoom, Timer> battleLimits = new Dictionary<BattleRoom, Timer>();

		/// <summary>A boss battle is the boss stage's battle; at its end the damage dealt to the boss is taken from the shared HP.</summary>
		static void CreateEventBattle(Session s, C2M_CreateBattle p)
		{
			CreateBattle(s, p);
			BattleRoom room = BattleRoom.Of(s.Player);
			if (room == null || room.Ended) return;
			if (p.cBattleType == (byte)BattleType.WORLD_BOSS)
				room.OnEnd = (r, win) => BossEnd(r, win, HurtWorldBoss, () => worldBoss != null && worldBoss.iBossHP <= 0);
			else if (p.cBattleType == (byte)BattleType.ACTIVITY_WORLD_BOSS)
				room.OnEnd = (r, win) => BossEnd(r, win, HurtActivityWorldBoss, () => activityBossHurt >= FullHP(r.Map.uBoss));
		}

		/// <summary>A world boss battle ends as a win when its time is up, if no side has fallen before.</summary>
		static void StartEventBattle(Session s, C2M_BattleStart p)
		{
			BattleStart(s, p);
			BattleRoom room = BattleRoom.Of(s.Player);
			if (room == null || room.BattleType != (byte)BattleType.WORLD_BOSS || battleLimits.ContainsKey(room)) return;
			battleLimits[room] = new Timer(_ =>
			{
				lock (Store.Lock)
				{
					battleLimits.Remove(room);
					if (!room.Ended) room.End(true);
				}
			}, null, WorldBossSeconds * 1000, Timeout.Infinite);
		}

		/// <summary>The HP the boss of the stage lost in this battle; the player's score and the shared HP follow.</summary>
		static M2C_BattleEnd BossEnd(BattleRoom r, bool win, Action<Player, int> hurt, Func<bool> killed)
		{
			Timer limit;
			if (battleLimits.TryGetValue(r, out limit)) { limit.Dispose(); battleLimits.Remove(r); }
			int dealt = r.Right.Values.Concat(r.Killed).Distinct().Where(m => m.m_XmlMonsterData != null && m.m_XmlMonsterData.id == r.Map.uBoss)
				.Sum(m => m.m_iMaxHP - Math.Max(0, m.m_iHP));
			hurt(r.Player, dealt);
			M2C_BattleEnd e = BattleRoom.MapRewards(r, win);
			e.isLastKiller = dealt > 0 && killed();
			return e;
		}
	}
}
