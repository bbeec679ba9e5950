// Stand-in for the game's map server: the town (issue 16) - buildings, patrol, luck tree,
// exploration, library and visits to a friend's town. Costs and times come from the client's tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public static partial class Handlers
	{
		/// <summary>M2C_SaveBuildFail.uString: the texts of string.xml the client shows.</summary>
		public const uint BuildMissing = 4216, BuildBusy = 4221, BuildTop = 4222, BuildNoMoney = 4223;

		static void RegisterTown()
		{
			On<C2M_SaveBuildData>(SaveBuild);
			On<C2M_UpgradeBuildData>(UpgradeBuild);
			On<C2M_BuildSpeedUp>(BuildSpeedUp);
			On<C2M_KillTownMonster>(KillTownMonster);
			On<C2M_GetTownTreasure>(GetTownTreasure);
			On<C2M_HeroAddFeel>(TownHeroAddFeel);
			On<C2M_TechLevelUp>(TechLevelUp);
			On<C2M_TechReset>(TechReset);
		}

		static readonly HashSet<string> townTables = new HashSet<string>();
		/// <summary>Per player id: the monster slots whose beaten monster left a treasure not yet opened.</summary>
		static readonly Dictionary<long, HashSet<int>> townTreasures = new Dictionary<long, HashSet<int>>();
		/// <summary>Per player id: the luck tree's stats (DB_TECH_DATA.uTechID = _Tech_.TechType).</summary>
		static readonly Dictionary<long, List<DB_TECH_DATA>> townTechs = new Dictionary<long, List<DB_TECH_DATA>>();
		static readonly Random townRandom = new Random();
		/// <summary>Minutes until a beaten monster's slot spawns again; affection a town poke gives.</summary>
		const int MonsterRespawnMinutes = 60, PatrolFeel = 1;

		/// <summary>A row of a client table, loading the table from Resources/setting the first time.</summary>
		static T TownRow<T>(uint id) where T : class, new()
		{
			string name = _GAMEDATA_.FileName(typeof(T).Name);
			if (townTables.Add(name))
				_GAMEDATA_.LoadDataFromXML1(n => n == name ? new XmlTextReader(Server.SettingFile(name + ".xml")) : null);
			return _GAMEDATA_<uint, T>.GetData(id);
		}

		/// <summary>Money and build time (minutes) to raise a building from level n, as TownWnd shows them.</summary>
		static int BuildCost(_BUILD_ b, int n) { return b.nCostMoney + b.nCostMoneyAdd * n * (n + 1); }
		static long BuildMinutes(_BUILD_ b, int n) { return b.uBuildTime + b.uBuldTimeAdd * n * (n + 1); }

		static void SaveBuild(Session s, C2M_SaveBuildData p)
		{
			Player pl = s.Player;
			_BUILD_ b = TownRow<_BUILD_>(p.uBuildID);
			uint fail = b == null ? BuildMissing : pl.Builds.Any(x => x.uBuildID == p.uBuildID) ? BuildTop
				: pl.Money < BuildCost(b, 0) ? BuildNoMoney : 0;
			if (fail != 0)
			{
				s.Send(new M2C_SaveBuildFail { uString = fail });
				return;
			}
			pl.Money -= BuildCost(b, 0);
			var d = new DB_BUILD_DATA { lBID = Store.NewUid(), lAID = pl.Id, uBuildID = p.uBuildID, cLevel = 1, cPos = p.cPos,
				lGetTime = DateTime.Now.AddMinutes(BuildMinutes(b, 0)).Ticks };
			pl.Builds.Add(d);
			s.Send(new M2C_SaveBuildData { lBid = d.lBID, dbBuildData = d });
			s.Send(pl.Resources());
		}

		static void UpgradeBuild(Session s, C2M_UpgradeBuildData p)
		{
			Player pl = s.Player;
			DB_BUILD_DATA d = pl.Builds.Find(x => x.lBID == p.lBID);
			_BUILD_ b = d == null ? null : TownRow<_BUILD_>(d.uBuildID);
			uint fail = b == null ? BuildMissing : d.lGetTime > DateTime.Now.Ticks ? BuildBusy
				: d.cLevel >= b.uBuildLevel ? BuildTop : pl.Money < BuildCost(b, d.cLevel) ? BuildNoMoney : 0;
			if (fail != 0)
			{
				s.Send(new M2C_SaveBuildFail { uString = fail });
				return;
			}
			pl.Money -= BuildCost(b, d.cLevel);
			d.lGetTime = DateTime.Now.AddMinutes(BuildMinutes(b, d.cLevel)).Ticks;
			d.cLevel++;
			s.Send(new M2C_UpgradeBuildData { dbBuildData = d });
			s.Send(pl.Resources());
		}

		/// <summary>Finishes a running build at once for the points of its level; free points go first.</summary>
		static void BuildSpeedUp(Session s, C2M_BuildSpeedUp p)
		{
			Player pl = s.Player;
			DB_BUILD_DATA d = pl.Builds.Find(x => x.lBID == p.lBID);
			_BUILD_ b = d == null ? null : TownRow<_BUILD_>(d.uBuildID);
			if (b == null || d.lGetTime <= DateTime.Now.Ticks || !TownPay(s, b.nCostSpeedPoint[d.cLevel - 1]))
				return;
			d.lGetTime = DateTime.Now.Ticks;
			s.Send(new M2C_UpdateBuild { BuildDataS = new[] { d } });
		}

		/// <summary>Takes points (free ones first) and tells the client; false when there are too few.</summary>
		static bool TownPay(Session s, long points)
		{
			Player pl = s.Player;
			if (points > pl.Points + pl.FreePoints)
				return false;
			long free = Math.Min(points, pl.FreePoints);
			pl.FreePoints -= free;
			pl.Points -= points - free;
			s.Send(new M2C_UpdatePoint { iPoint = (int)pl.Points, iTotalPoint = (int)pl.Points, iFreePoint = (int)pl.FreePoints,
				iTotalFreePoint = (int)pl.FreePoints });
			return true;
		}

		static HashSet<int> TownTreasures(Player pl)
		{
			HashSet<int> t;
			if (!townTreasures.TryGetValue(pl.Id, out t))
				townTreasures[pl.Id] = t = new HashSet<int>();
			return t;
		}

		/// <summary>A beaten monster drops a treasure on its slot; the slot spawns again later.</summary>
		static void KillTownMonster(Session s, C2M_KillTownMonster p)
		{
			Player pl = s.Player;
			DateTime[] times = pl.Town.lCreateMonsterDateTimes;
			if (p.nMonsterIndex < 0 || p.nMonsterIndex >= times.Length || times[p.nMonsterIndex] > DateTime.Now)
				return;
			times[p.nMonsterIndex] = DateTime.Now.AddMinutes(MonsterRespawnMinutes);
			TownTreasures(pl).Add(p.nMonsterIndex);
			s.Send(new M2C_SetTownTreasure { nMonsterIndex = p.nMonsterIndex, dbTownData = pl.Town });
		}

		/// <summary>Opens a dropped treasure: a town_treasure row drawn by its rate, paid in money or reputation.</summary>
		static void GetTownTreasure(Session s, C2M_GetTownTreasure p)
		{
			Player pl = s.Player;
			if (!TownTreasures(pl).Remove(p.nMonsterIndex))
				return;
			TownRow<_TOWN_TREASURE_DATA_>(0);
			var rows = _GAMEDATA_<uint, _TOWN_TREASURE_DATA_>.GetDataList();
			int roll = townRandom.Next(Math.Max(1, rows.Sum(r => r.nRate)));
			_TOWN_TREASURE_DATA_ row = rows.FirstOrDefault(r => (roll -= r.nRate) < 0) ?? rows.First();
			pl.Money += row.nMoney;
			pl.Reputation += row.nReputation;
			s.Send(new M2C_GetTownTreasure { dbTownData = pl.Town, unTownTreasureID = row.id, nMonsterIndex = p.nMonsterIndex });
			s.Send(pl.Resources());
		}

		/// <summary>A poke at a patrolling hero (or, from the hostel, its own kind) raises its affection up to the limit.</summary>
		static void TownHeroAddFeel(Session s, C2M_HeroAddFeel p)
		{
			DB_HERO_DATA h = s.Player.Heros.Find(x => x.lUniqueID == p.lHeroUID);
			if (h == null)
				return;
			_GAMEVAL_ limit = TownRow<_GAMEVAL_>(51);
			int add = Math.Max(0, Math.Min(PatrolFeel, (limit != null ? limit.Val1 : int.MaxValue) - h.nFeeling));
			h.nFeeling += add;
			if (p.bAddFeelType == (byte)DB_HERO_DATA.AddFeelType.TOWNPATROL)
				h.townpatrolFeelUpdateTime = DateTime.Now;
			else
				h.feeling_time = DateTime.Now;
			s.Send(new M2C_HeroAddFeel { dbHeroData = h, nAddFeel = add });
		}

		static List<DB_TECH_DATA> TownTechs(Player pl)
		{
			List<DB_TECH_DATA> t;
			if (!townTechs.TryGetValue(pl.Id, out t))
				townTechs[pl.Id] = t = new List<DB_TECH_DATA>();
			return t;
		}

		/// <summary>
		/// Sets the luck tree's stats to the asked levels when their sum fits the points of the tree's level
		/// (_GOLDCHAIN_) and each level is a _Tech_ row; otherwise nothing changes. Either way the client
		/// gets the stats as they now stand.
		/// </summary>
		static void TechLevelUp(Session s, C2M_TechLevelUp p)
		{
			Player pl = s.Player;
			List<DB_TECH_DATA> techs = TownTechs(pl);
			DB_BUILD_DATA tree = pl.Builds.Find(x => x.uBuildID == (uint)_BUILD_.BuildType.GoldChain);
			int level = tree == null ? 0 : tree.lGetTime > DateTime.Now.Ticks ? tree.cLevel - 1 : tree.cLevel;
			_GOLDCHAIN_ chain = TownRow<_GOLDCHAIN_>((uint)level);
			var asked = techs.ToDictionary(t => t.uTechID, t => (uint)t.cLevel);
			foreach (TechCmd c in p.aTechCmdS)
				asked[c.cType] = c.uLevel;
			bool ok = chain != null && asked.Values.Sum(v => (long)v) <= chain.uTotalPoint
				&& asked.All(a => a.Value == 0 || TownRow<_Tech_>(a.Key * 100 + a.Value) != null);
			if (ok)
				foreach (var a in asked)
				{
					DB_TECH_DATA t = techs.Find(x => x.uTechID == a.Key);
					if (t == null)
						techs.Add(t = new DB_TECH_DATA { lTID = Store.NewUid(), lAID = pl.Id, uTechID = a.Key });
					t.cLevel = (byte)a.Value;
				}
			s.Send(new M2C_UpdateTech { TechData = techs.ToArray() });
		}

		/// <summary>Gives every luck-tree point back.</summary>
		static void TechReset(Session s, C2M_TechReset p)
		{
			TownTechs(s.Player).Clear();
			s.Send(new M2C_TechReset());
		}
	}
}
