// Stand-in for the game's map server: the town: buildings, patrol, luck tree,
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
			On<C2M_ExploreCmd>(ExploreCmd);
			On<C2M_SaveEventBook>(SaveEventBook);
			On<C2M_VisitFriendTown>(VisitFriendTown);
			On<C2M_FriendBeatMonster>(FriendBeatMonster);
		}

		static readonly HashSet<string> townTables = new HashSet<string>();
		/// <summary>Per player id: the monster slots whose beaten monster left a treasure not yet opened.</summary>
		static readonly Dictionary<long, HashSet<int>> townTreasures = new Dictionary<long, HashSet<int>>();
		/// <summary>Per player id: the luck tree's stats (DB_TECH_DATA.uTechID = _Tech_.TechType).</summary>
		static readonly Dictionary<long, List<DB_TECH_DATA>> townTechs = new Dictionary<long, List<DB_TECH_DATA>>();
		/// <summary>Per player id: the one exploration (EndTime 0: none under way).</summary>
		static readonly Dictionary<long, DB_EXPLORE_DATA> townExplores = new Dictionary<long, DB_EXPLORE_DATA>();
		/// <summary>Per player id: the library stories read so far.</summary>
		static readonly Dictionary<long, List<DB_EVENTBOOK_DATA>> townBooks = new Dictionary<long, List<DB_EVENTBOOK_DATA>>();
		/// <summary>Per visitor id and friend invite id: when the visitor last beat each of the friend town's five monsters.</summary>
		static readonly Dictionary<(long, string), DateTime[]> townBeats = new Dictionary<(long, string), DateTime[]>();
		/// <summary>Friend points for beating a monster in a friend's town.</summary>
		const int BeatFriendPoints = 10;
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
			{
				Note(s, b == null ? BuildMissing : d.lGetTime <= DateTime.Now.Ticks ? NoteGone : NotePointShort);
				return;
			}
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
			s.Send(Points(pl));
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
			{
				Note(s, NoteGone);
				return;
			}
			times[p.nMonsterIndex] = DateTime.Now.AddMinutes(MonsterRespawnMinutes);
			TownTreasures(pl).Add(p.nMonsterIndex);
			s.Send(new M2C_SetTownTreasure { nMonsterIndex = p.nMonsterIndex, dbTownData = pl.Town });
		}

		/// <summary>Opens a dropped treasure: a town_treasure row drawn by its rate, paid in money or reputation.</summary>
		static void GetTownTreasure(Session s, C2M_GetTownTreasure p)
		{
			Player pl = s.Player;
			if (!TownTreasures(pl).Remove(p.nMonsterIndex))
			{
				Note(s, NoteGone);
				return;
			}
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
			{
				Note(s, NoteGone);
				return;
			}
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

		/// <summary>
		/// Exploration: start sends the explorers out for the region's time (minutes), speed-up brings
		/// them back at once for points, finish draws the region's rewards (get_treasure_count draws by
		/// prob from exploreid). Each answer carries the exploration as it now stands.
		/// </summary>
		static void ExploreCmd(Session s, C2M_ExploreCmd p)
		{
			Player pl = s.Player;
			DB_EXPLORE_DATA e;
			if (!townExplores.TryGetValue(pl.Id, out e))
				townExplores[pl.Id] = e = new DB_EXPLORE_DATA { login_id = pl.Id };
			foreach (ExploreCmd c in p.aExploreCmdS)
			{
				_EXPLOREMAPDATA_ map = TownRow<_EXPLOREMAPDATA_>(c.ExploreID);
				bool running = e.EndTime.Ticks != 0;
				if (map == null)
					continue;
				if (c.cType == (byte)TELRELIN.Network.Protocols.GameClient.GameServer.ExploreCmd.Type.Start && !running)
				{
					e.ExploreID = c.ExploreID;
					e.EndTime = DateTime.Now.AddMinutes(map.ExploreTime);
				}
				else if (c.cType == (byte)TELRELIN.Network.Protocols.GameClient.GameServer.ExploreCmd.Type.Speed && running
					&& e.ExploreID == c.ExploreID && e.EndTime > DateTime.Now && TownPay(s, map.nSpeedUpNeedCost))
					e.EndTime = DateTime.Now;
				else if (c.cType == (byte)TELRELIN.Network.Protocols.GameClient.GameServer.ExploreCmd.Type.Finish && running
					&& e.ExploreID == c.ExploreID && e.EndTime <= DateTime.Now)
				{
					ExploreRewards(s, map);
					e.EndTime = new DateTime(0);
				}
			}
			s.Send(new M2C_UpdateExploreData { ExploreDataS = new[] { e } });
		}

		static void ExploreRewards(Session s, _EXPLOREMAPDATA_ map)
		{
			Player pl = s.Player;
			var items = new List<DB_ITEM_DATA>();
			var got = new M2C_ExploreFinish();
			for (uint n = 0; n < map.unGetTreasureCount && map.ExploreID.Length > 0; n++)
			{
				int roll = townRandom.Next(Math.Max(1, map.nprobs.Sum()));
				int i = Enumerable.Range(0, map.ExploreID.Length).FirstOrDefault(k => (roll -= k < map.nprobs.Length ? map.nprobs[k] : 0) < 0);
				_EXPLOREDATA_ r = TownRow<_EXPLOREDATA_>(map.ExploreID[i]);
				if (r == null)
					continue;
				pl.Money += r.Money;
				pl.FriendPoint += (int)r.FriendPoint;
				if (r.GetItemID != 0)
				{
					items.Add(pl.AddItem(r.GetItemID, 1));
					got.GetItemID = got.GetItemID.Append(r.GetItemID).ToArray();
					got.GetItemNum = got.GetItemNum.Append(1).ToArray();
				}
			}
			if (items.Count > 0)
				s.Send(new M2C_Items { items = items.Distinct().ToArray() });
			s.Send(pl.Resources());
			s.Send(got);
		}

		/// <summary>
		/// Unlocks a library story once the player has each of its heroes; the first reading gives the
		/// story's items. The client then gets every story read so far.
		/// </summary>
		static void SaveEventBook(Session s, C2M_SaveEventBook p)
		{
			Player pl = s.Player;
			List<DB_EVENTBOOK_DATA> books;
			if (!townBooks.TryGetValue(pl.Id, out books))
				townBooks[pl.Id] = books = new List<DB_EVENTBOOK_DATA>();
			_EVENTBOOK_ story = TownRow<_EVENTBOOK_>(p.uEventBookID);
			DB_EVENTBOOK_DATA added = null;
			if (story != null && books.All(b => b.uXID != story.id)
				&& story.uHeroS.All(h => h == 0 || pl.Heros.Any(x => x.heroID == h)))
			{
				books.Add(added = new DB_EVENTBOOK_DATA { lEID = Store.NewUid(), lAID = pl.Id, uXID = story.id });
				DB_ITEM_DATA[] items = story.uItems.Where(i => i != 0).Select(i => pl.AddItem(i, 1)).ToArray();
				if (items.Length > 0)
					s.Send(new M2C_Items { items = items });
			}
			s.Send(new M2C_SaveEventBook { dbEventBookData = added == null ? new DB_EVENTBOOK_DATA[0] : new[] { added } });
			s.Send(new M2C_UpdateEventBook { EventBookData = books.ToArray() });
		}

		/// <summary>
		/// Shows a friend's town: their buildings, after the friend list with the monsters the visitor
		/// has beaten there today (the visit window reads them from it).
		/// </summary>
		static void VisitFriendTown(Session s, C2M_VisitFriendTown p)
		{
			Player friend = s.Player.Friends.ContainsKey(p.pFriendID ?? "") ? Store.FindByInviteId(p.pFriendID) : null;
			s.Send(TownFriendUpdate(s.Player));
			s.Send(new M2C_VisitFriendTown { pFriendID = p.pFriendID, pFriendName = friend != null ? friend.Name : string.Empty,
				dbBuildDataS = friend != null ? friend.Builds.ToArray() : new DB_BUILD_DATA[0] });
		}

		/// <summary>A friend town's monster (slot 1-5) can be beaten once a day, for friend points.</summary>
		static void FriendBeatMonster(Session s, C2M_FriendBeatMonster p)
		{
			Player pl = s.Player;
			DateTime[] beats;
			if (!townBeats.TryGetValue((pl.Id, p.pFriendID), out beats))
				townBeats[(pl.Id, p.pFriendID)] = beats = new DateTime[5];
			if (pl.Friends.ContainsKey(p.pFriendID ?? "") && p.cPos >= 1 && p.cPos <= 5 && beats[p.cPos - 1].Date != DateTime.Now.Date)
			{
				beats[p.cPos - 1] = DateTime.Now;
				pl.FriendPoint += BeatFriendPoints;
			}
			s.Send(TownFriendUpdate(pl));
			s.Send(pl.Resources());
		}

		/// <summary>The player's friend list with the times this player beat each friend town's monsters.</summary>
		static M2C_UpdateFriendData TownFriendUpdate(Player pl)
		{
			M2C_UpdateFriendData u = pl.FriendUpdate();
			foreach (M2C_DB_FRIEND_DATA f in u.FriendDataS)
			{
				DateTime[] b;
				if (!townBeats.TryGetValue((pl.Id, f.pFriendID), out b))
					continue;
				f.lUserBeatMonster1 = b[0]; f.lUserBeatMonster2 = b[1]; f.lUserBeatMonster3 = b[2];
				f.lUserBeatMonster4 = b[3]; f.lUserBeatMonster5 = b[4];
			}
			return u;
		}
	}
}
