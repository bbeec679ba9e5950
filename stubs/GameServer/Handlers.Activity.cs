// Stand-in for the game's map server: the activity stages (ActivityMapWnd, HeroActivity). The
// activities that run are the client's own activity areas (maparea.xml rows of the activity line
// that are open): each is opened by an OPEN_MAPAREA activity for this week, and a solo area also has
// its LIMITED_POINT activity, which the solo list asks for. They go out with the login pushes.
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public static partial class Handlers
	{
		/// <summary>The stage activities running now (M2C_GetActivity at login, with the event's): one a week long from
		/// the start of today, for each open activity area.</summary>
		public static DB_ACTIVITY_DATA[] StageActivities()
		{
			BattleTables.Load();
			var list = new List<DB_ACTIVITY_DATA>();
			foreach (_MAPAREADATA_ a in _GAMEDATA_<uint, _MAPAREADATA_>.GetDataList().Where(x => x.type == _MAPAREADATA_.Type.Activity && x.cOpen > 0))
			{
				list.Add(Activity((int)_ACTIVITYDATA_.Type.OPEN_MAPAREA, a.id));
				if (a.number == _MAPAREADATA_.Number.BATTLE)
					list.Add(Activity(DB_ACTIVITY_DATA.LIMITED_POINT, a.id));
			}
			return list.ToArray();
		}

		static DB_ACTIVITY_DATA Activity(int type, uint area)
		{
			// time_start..time_end in day*100+hour: the whole week
			return new DB_ACTIVITY_DATA { id = (uint)(type * 100000 + area), type = (byte)type, target = area,
				date_start = DateTime.Today, date_end = DateTime.Today.AddDays(7), time_start = 0, time_end = 700 };
		}
	}
}

namespace GameServer
{
	// The rooms (support and fight together): C2M_CreateBattle of those types opens one
	// (Handlers.Battle.cs calls OpenRoom), C2M_GetRoomObj lists the public ones, C2M_GetRoomObjByID
	// finds one by its code, C2M_JoinBattle brings a hero in, C2M_JoinBattleStart (the leader) starts it.
	public static partial class Handlers
	{
		static readonly Dictionary<string, Room> Rooms = new Dictionary<string, Room>();

		static void RegisterRooms()
		{
			On<C2M_GetRoomObj>((s, p) => s.Send(new M2C_GetRoomObj { cRoomObjs = Rooms.Values.Where(r => !r.Started).Select(r => r.Obj()).ToArray() }));
			On<C2M_GetRoomObjByID>(GetRoomObjByID);
			On<C2M_JoinBattle>(JoinBattle);
			On<C2M_JoinBattleStart>(JoinBattleStart);
		}

		static bool IsRoomBattle(C2M_CreateBattle p)
		{
			return p.cBattleType == (byte)BATTLE_TYPE.ACTIVITY_FRIEND || p.cBattleType == (byte)BATTLE_TYPE.ACTIVITY_TOGETHER;
		}

		/// <summary>After Handlers.Battle.cs starts a battle: a room battle opens its room, an encounter battle takes the boss's HP.</summary>
		static void RoomOrEncounterStarted(BattleRoom battle, _MAPAREADATA_ area, C2M_CreateBattle p)
		{
			if (IsRoomBattle(p)) OpenRoom(battle, area, p.bIsPrivate);
			if (p.cBattleType == (byte)E_BattleType.EncounterBattle) EncounterStarted(battle);
		}

		static void OpenRoom(BattleRoom battle, _MAPAREADATA_ area, bool isPrivate)
		{
			var room = new Room { Battle = battle, Private = isPrivate, Max = area.number == _MAPAREADATA_.Number.TOGETHER ? 3 : 2 };
			Rooms[room.Name] = room;
			room.Held[battle.Player] = new List<ProtocolBase>();
			battle.OnEnd = (b, win) =>
			{
				Rooms.Remove(room.Name);
				// each report lists the room's players (BattleReportWin's Support, cards that ask for a friend; its own is left out)
				M2C_DB_FRIEND_DATA[] all = room.Heros.Keys.Prepend(b.Player).Select(p => new M2C_DB_FRIEND_DATA { pFriendName = p.Name,
					pFriendID = p.InviteId, iLevel = p.Level, Leader = p.Leader() }).ToArray();
				foreach (var g in room.Heros)
				{
					g.Key.Guesting = null;
					Session gs = room.Sessions[g.Key];
					M2C_BattleEnd e = GuestEnd(b, g.Key, g.Value, win);
					e.Support = all;
					foreach (ProtocolBase m in new ProtocolBase[] { g.Key.Resources(), e })
						try { gs.Send(m); } catch (Exception x) when (x is System.IO.IOException || x is ObjectDisposedException || x is InvalidOperationException) { }
				}
				b.Guests.Clear();
				M2C_BattleEnd end = BattleRoom.MapRewards(b, win);
				end.Support = all;
				return end;
			};
		}

		/// <summary>A guest's share of a won battle: the map's money and exp, and exp for the hero it brought.</summary>
		static M2C_BattleEnd GuestEnd(BattleRoom b, Player g, long heroUid, bool win)
		{
			DB_HERO_DATA hero = g.Heros.First(h => h.lUniqueID == heroUid);
			var e = new M2C_BattleEnd { isLeftWin = win, BattleHeroUIDS = new[] { heroUid } };
			if (!win) return e;
			MapWaveData wd = b.Map.aMapWaveData[b.Difficulty];
			e.iMoney = wd.m_Money;
			e.iExp = wd.m_Exp;
			e.cRank = 1;
			g.Money += e.iMoney;
			g.Exp += e.iExp;
			hero.exp += e.iExp;
			// the levels the exp reaches, as MapRewards works them out for the leader
			if (_EXPDATA_.g_PlayerExp != null) g.Level = Math.Max(g.Level, _EXPDATA_.g_PlayerExp.FindLevel(g.Exp));
			if (_EXPDATA_.g_HeroExp != null) hero.level = Math.Max(hero.level, _EXPDATA_.g_HeroExp.FindLevel(hero.exp));
			e.updateHeros = new[] { hero };
			e.GetAward = new BattleResultGet { nAddExp = e.iExp, nAddMoney = e.iMoney };
			return e;
		}

		static Room OpenRoomNamed(string name)
		{
			Room r;
			return name != null && Rooms.TryGetValue(name, out r) && !r.Started && !r.Battle.Ended ? r : null;
		}

		static void GetRoomObjByID(Session s, C2M_GetRoomObjByID p)
		{
			Room r = OpenRoomNamed(p.sRoomName);
			var result = r == null ? C2M_GetRoomObjByID.Result.NoRoom : r.Full ? C2M_GetRoomObjByID.Result.RoomFull : C2M_GetRoomObjByID.Result.Success;
			s.Send(new M2C_GetRoomObjByID { cResult = (byte)result, cRoomObjs = r != null ? r.Obj() : new RoomObj() });
		}

		static void JoinBattle(Session s, C2M_JoinBattle p)
		{
			Player pl = s.Player;
			Room r = OpenRoomNamed(p.sRoomName);
			DB_HERO_DATA hero = pl.Heros.FirstOrDefault(h => h.lUniqueID == p.lHeroID);
			int cost = r != null ? r.Battle.Map.aMapWaveData[r.Battle.Difficulty].m_CostAP : 0;
			var result = r == null || r.Leader == pl || r.Heros.ContainsKey(pl) || BattleRoom.Of(pl) != null ? C2M_JoinBattle.Result.NoBattle
				: r.Full ? C2M_JoinBattle.Result.RoomFull : hero == null ? C2M_JoinBattle.Result.NoHero
				: pl.Ap < cost ? C2M_JoinBattle.Result.NoAP : C2M_JoinBattle.Result.Success;
			s.Send(new M2C_JoinBattle { cResult = (byte)result, sRoomName = p.sRoomName, lHeroID = p.lHeroID });
			if (result != C2M_JoinBattle.Result.Success) return;
			pl.Ap -= cost;
			s.Send(pl.Resources());
			BattleHero b = BattleRoom.MakeHero(pl, hero, true);
			b.m_vPos = new fVector2(MapWaveData.m_AreaX[1], MapWaveData.m_AreaY[1 + r.Battle.Left.Count % 3]);
			r.Battle.Left[b.m_lHeroID] = b;
			// the others see the new hero come in (a window still loading once it waits in the room)
			BattleSendHero send = b.CreateSendHero();
			send.lPlayerID = pl.Id;
			var come = new M2C_BattleAction { sUID = r.Name, BActionS = new[] {
				new BAction { cType = (byte)BAction.Type.Load_Hero_Data, aBSHero = new[] { send } },
				new BAction { cType = (byte)BAction.Type.Show_Hero_Data, aHeroIDs = new[] { b.m_lHeroID } } } };
			foreach (List<ProtocolBase> held in r.Held.Values) held.Add(come);
			if (!r.Held.ContainsKey(r.Leader)) r.Battle.Reply(come);
			r.Battle.ToGuests(come);
			r.Heros[pl] = hero.lUniqueID;
			r.Sessions[pl] = s;
			r.Held[pl] = new List<ProtocolBase>();
			pl.Guesting = r;
			Console.Error.WriteLine("GameServer: " + pl.Name + " joined room " + r.Name);
			s.Send(r.Battle.Create(20));
		}

		/// <summary>
		/// C2M_BattleStart of a room's leader or guest: while the room waits, the wait (and for the leader
		/// the start button) with the time left to join, then the heroes that came in while its window loaded;
		/// a guest of a started room goes straight in.
		/// </summary>
		static bool RoomBattleStart(Session s, C2M_BattleStart p)
		{
			Player pl = s.Player;
			Room r = Rooms.Values.FirstOrDefault(x => x.Leader == pl && !x.Started) ?? pl.Guesting;
			if (r == null || r.Battle.Ended || r.Started && r.Leader == pl) return false;
			if (r.Leader == pl) r.Battle.Session = s;
			else r.Sessions[pl] = s;
			if (r.Leader != pl && !r.Battle.Guests.Contains(s)) r.Battle.Guests.Add(s);
			long left = Math.Max(10000000, (r.Made + Room.JoinWait - DateTime.Now).Ticks);
			s.Send(new M2C_BattleStart { cResult = 3, sBattleUID = r.Name, cStartType = p.cStartType,
				cBattleStatus = (byte)(r.Started ? BattleCalcBase.BattleState.RUN : BattleCalcBase.BattleState.WAIT_FOR_START),
				lJoinWaitTime = r.Started ? 0 : left });
			List<ProtocolBase> came;
			if (r.Held.TryGetValue(pl, out came)) foreach (ProtocolBase m in came) s.Send(m);
			r.Held.Remove(pl);
			return true;
		}

		static void JoinBattleStart(Session s, C2M_JoinBattleStart p)
		{
			Room r = Rooms.Values.FirstOrDefault(x => x.Leader == s.Player && !x.Started);
			if (r == null)
			{
				s.Send(new M2C_JoinBattleStart { cResult = (byte)C2M_JoinBattleStart.Result.NoBattle });
				return;
			}
			r.Started = true;
			r.Battle.Begin(s, 0);
			var go = new M2C_JoinBattleStart { cResult = (byte)C2M_JoinBattleStart.Result.Success, lWaitTime = (long)(BattleCalcBase.BATTLE_START_SHOW * 10000000) };
			r.Battle.Reply(go);
			r.Battle.ToGuests(go);
		}
	}
}

namespace GameServer
{
	// The encounter boss (EncounterBattleWnd): after a won battle an encounter boss appears for an hour
	// (the first map of the encounter line, its boss at full HP); fighting it costs a key (item 204);
	// its HP stays down between tries; beaten, it gives the map's money and the boss's drops.
	public static partial class Handlers
	{
		const uint EncounterKey = 204;
		/// <summary>The string of the note when the player has no Encounter Key (EncounterBattleWnd's own).</summary>
		public const uint NoteNoKey = 1737;
		const byte EncounterAward = (byte)_AWARDDATA_.AwardFinType.AFT_ENCOUNTERBOSSCOUNT;

		static void RegisterEncounter()
		{
			On<C2M_TriggerEncounterBattle>(TriggerEncounter);
			On<C2M_CheckOpenEncounterBattleItem>(UseEncounterKey);
			On<C2M_GetEncounterBattleAward>(EncounterReward);
		}

		static _MAPDATA_ EncounterMap()
		{
			BattleTables.Load();
			return _GAMEDATA_<uint, _MAPDATA_>.GetDataList().Where(m => { var a = _GAMEDATA_<uint, _MAPAREADATA_>.GetData(m.uAreaXID); return a != null && a.type == _MAPAREADATA_.Type.Encounter; })
				.OrderBy(m => m.id).FirstOrDefault();
		}

		static void TriggerEncounter(Session s, C2M_TriggerEncounterBattle p)
		{
			Player pl = s.Player;
			_MAPDATA_ map = EncounterMap();
			// a boss still here (the client asks when its own copy is gone or out of date) comes back as it is;
			// none while a beaten boss's reward waits
			if (map == null || pl.Encounter != null && pl.Encounter.lEndTime > DateTime.Now.Ticks || pl.EncounterBeaten != 0)
			{
				s.Send(new M2C_TriggerEncounterBattle { DBEncounter = pl.Encounter ?? new DB_ENCOUNTERBATTLE_DATA() });
				return;
			}
			_MONSTERDATA_ boss = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(map.uBoss);
			pl.Encounter = new DB_ENCOUNTERBATTLE_DATA { lPlayerID = pl.Id, uMapAreaID = map.id,
				iDifficultyLV = 0, iBossHP = boss.iHP.ElementAtOrDefault(0), lEndTime = DateTime.Now.AddHours(1).Ticks };
			Console.Error.WriteLine("GameServer: encounter boss " + boss.pName + " appears to " + pl.Name);
			s.Send(new M2C_TriggerEncounterBattle { DBEncounter = pl.Encounter });
		}

		static void UseEncounterKey(Session s, C2M_CheckOpenEncounterBattleItem p)
		{
			Player pl = s.Player;
			DB_ITEM_DATA key = pl.Items.Find(i => i.ItemID == EncounterKey && i.Num > 0);
			if (key == null || pl.Encounter == null)
			{
				Note(s, pl.Encounter == null ? NoteGone : NoteNoKey);
				return;
			}
			key.Num--;
			s.Send(new M2C_CheckOpenEncounterBattleItem { DBItem = key });
		}

		/// <summary>An encounter battle: the boss starts with the HP it has left; its end updates the encounter.</summary>
		static void EncounterStarted(BattleRoom battle)
		{
			Player pl = battle.Player;
			BattleHero boss = battle.Waves.SelectMany(w => w).Select(x => x.Hero).FirstOrDefault(h => h.m_bBoss);
			if (pl.Encounter == null || boss == null) return;
			boss.m_iHP = Math.Min(boss.m_iHP, pl.Encounter.iBossHP);
			battle.OnEnd = (b, win) =>
			{
				pl.Encounter.iBossHP = Math.Max(0, boss.m_iHP);
				M2C_BattleEnd e = BattleRoom.MapRewards(b, win);
				b.Reply(e);
				if (win)
				{
					pl.EncounterBeaten = (int)boss.m_XmlMonsterData.id;
					b.Reply(new M2C_UpdateEncounterBoss { DBEncounter = pl.Encounter,
						AwardRecord = new DB_AWARD_RECORD { uid = Store.NewUid(), playerid = pl.Id, AwardType = EncounterAward, Count = pl.EncounterBeaten } });
					pl.Encounter = null;
				}
				else // the boss as it is now (its HP left); M2C_UpdateEncounterBoss would open the win window
					b.Reply(new M2C_TriggerEncounterBattle { DBEncounter = pl.Encounter });
				return null;
			};
		}

		static void EncounterReward(Session s, C2M_GetEncounterBattleAward p)
		{
			Player pl = s.Player;
			_MONSTERDATA_ boss = _GAMEDATA_<uint, _MONSTERDATA_>.GetData((uint)pl.EncounterBeaten);
			_MAPDATA_ map = EncounterMap();
			if (boss == null || map == null)
			{
				Note(s, 200);
				return;
			}
			pl.EncounterBeaten = 0;
			pl.Money += map.aMapWaveData[0].m_Money;
			var items = boss.aMonsterData[0].m_DropItems.Select(i => pl.AddItem(i, 1)).ToArray();
			string note = "Money +" + map.aMapWaveData[0].m_Money + string.Concat(boss.aMonsterData[0].m_DropItems.Select(i => ", " + _GAMEDATA_<uint, _ITEMDATA_>.GetData(i)?.pName + " x1"));
			s.Send(new M2C_GetEncounterBattleAward { DBItem = items, Resources = pl.Resources(), pNote = note,
				Points = new M2C_UpdatePoint { iPoint = (int)pl.Points, iTotalPoint = (int)pl.Points, iFreePoint = (int)pl.FreePoints },
				AwardRecord = new DB_AWARD_RECORD { uid = Store.NewUid(), playerid = pl.Id, AwardType = EncounterAward, Count = 0 } });
		}
	}
}
