// Stand-in for the game's map server: the stage battles (main story) and the requests every battle
// sends: C2M_CreateBattle, C2M_BattleStart, C2M_PlayerAct. The battle itself runs in BattleRoom (Battle.cs).
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Result = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CreateBattle.Result;

namespace GameServer
{
	public static partial class Handlers
	{
		static void RegisterBattle()
		{
			On<C2M_CreateBattle>(CreateBattle);
			On<C2M_BattleStart>(BattleStart);
			On<C2M_PlayerAct>(PlayerAct);
		}

		static void CreateBattle(Session s, C2M_CreateBattle p)
		{
			BattleTables.Load();
			Player pl = s.Player;
			BattleRoom room = BattleRoom.Of(pl);
			if (room != null)
			{
				// the player is still in a battle: it is loaded again (PlayerParams.m_sBattleUID at login)
				// and goes on at its C2M_BattleStart
				s.Send(room.Create((byte)Result.Reload));
				return;
			}
			_MAPDATA_ map = _GAMEDATA_<uint, _MAPDATA_>.GetData(p.uMapID);
			_MAPAREADATA_ area = map != null ? _GAMEDATA_<uint, _MAPAREADATA_>.GetData(map.uAreaXID) : null;
			Result r = map == null ? Result.MapNotFound : area == null ? Result.MapAreaNotFound
				: p.cMapDifficulty >= map.aMapWaveData.Length ? Result.MapNotFound
				: map.uPreOpen != 0 && !pl.Maps.Any(m => m.uMapXID == map.uPreOpen) ? Result.MapNoOpen
				: pl.Ap < map.aMapWaveData[p.cMapDifficulty].m_CostAP ? Result.NoAP : Result.None;
			var heroes = p.cParty > 0 ? pl.Heros.Where(h => h.acParty.ElementAtOrDefault(p.cParty - 1) != 0).ToList()
				: pl.Heros.Where(h => p.aHeroUIDs.Contains(h.lUniqueID)).ToList();
			if (r == Result.None && heroes.Count == 0) r = Result.NoParty;
			if (r != Result.None)
			{
				System.Console.Error.WriteLine("GameServer: C2M_CreateBattle map " + p.uMapID + " refused: " + r);
				s.Send(new M2C_CreateBattle { cResult = (byte)r });
				return;
			}
			pl.Ap -= map.aMapWaveData[p.cMapDifficulty].m_CostAP;
			s.Send(pl.Resources());
			if (p.cParty > 0)
				s.Send(new M2C_UpdateLastUseParty { cParty = pl.LastParty = p.cParty });
			BattleRoom started = BattleRoom.Start(s, p.cBattleType, map, p.cMapDifficulty, heroes, null, IsRoomBattle(p) ? pl.InviteId : null);
			RoomOrEncounterStarted(started, area, p);
		}

		static void BattleStart(Session s, C2M_BattleStart p)
		{
			BattleRoom room = BattleRoom.Of(s.Player);
			if (RoomBattleStart(s, p)) return;
			if (room == null)
				s.Send(new M2C_BattleStart { cResult = (byte)C2M_BattleStart.Result.NoBattle });
			else
				room.Begin(s, p.cStartType);
		}

		static void PlayerAct(Session s, C2M_PlayerAct p)
		{
			BattleRoom room = BattleRoom.Of(s.Player);
			if (room != null) room.PlayerAct(p);
		}
	}
}
