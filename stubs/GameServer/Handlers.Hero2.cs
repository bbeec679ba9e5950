// Stand-in for the game's map server: the hero jobs of the party, the GYM and the hostel
// (team editing, training, affection).
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public static partial class Handlers
	{
		static void RegisterHero2()
		{
			On<C2M_AtouTeamHero>(AtouTeamHero);
		}

		/// <summary>Heroes a party (0..5) holds at most.</summary>
		const int PartySize = 5;

		/// <summary>GYM heroes carry flag bit 30 (WholeHero.IsGYM).</summary>
		const uint GymFlag = 0x40000000u;

		/// <summary>Team type 1 saves the heroes sent; type 0 fills the party with the first heroes of the list's order
		/// (heroes in the GYM stay out). Every hero comes back, the party's first and in slot order.</summary>
		static void AtouTeamHero(Session s, C2M_AtouTeamHero p)
		{
			Player pl = s.Player;
			int team = p.TeamIndex;
			if (team < 0 || team > 5) return;
			List<DB_HERO_DATA> party;
			if (p.Teamtype == 1)
				party = p.TeamHeros.Select(h => Hero(pl, h.lUniqueID)).Where(h => h != null).Distinct().Take(PartySize).ToList();
			else
			{
				var free = pl.Heros.Where(h => (h.flag & GymFlag) == 0);
				Func<DB_HERO_DATA, long> key = p.m_OrderType == 8 ? h => h.rank * 1000L + h.level
					: p.m_OrderType == 0 || p.m_OrderType == 7 ? h => h.lUniqueID : h => h.level;
				party = (p.isDescending ? free.OrderByDescending(key) : free.OrderBy(key)).Take(PartySize).ToList();
			}
			foreach (DB_HERO_DATA h in pl.Heros)
			{
				if (h.acParty.Length < 6) Array.Resize(ref h.acParty, 6);
				h.acParty[team] = party.Contains(h) ? team + 1 : 0;
			}
			s.Send(new M2C_AtouTeamHero { TeamIndex = team, Teamtype = p.Teamtype,
				TeamHeros = party.Concat(pl.Heros.Except(party)).ToArray() });
		}
	}
}
