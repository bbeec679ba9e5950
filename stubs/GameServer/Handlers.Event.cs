// Stand-in for the game's map server: the event areas (PVP arena, tower, world bosses, mineral war,
// guild, mineral exchange). Each player's event records are kept beside the player, by player id.
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public static partial class Handlers
	{
		/// <summary>A new arena record's score; a win adds DB_PVP_DATA.PVP_WIN, a loss PVP_LOSE (never below 0).</summary>
		public const int PVPStartScore = 1000;

		/// <summary>Arena records of every player that has asked for the ranking, by player id.</summary>
		static readonly Dictionary<long, DB_PVP_DATA> pvp = new Dictionary<long, DB_PVP_DATA>();

		static void RegisterEvent()
		{
			On<C2M_GetPVPRank>(GetPVPRank);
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
	}
}
