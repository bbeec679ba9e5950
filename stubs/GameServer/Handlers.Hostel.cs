// Stand-in for the game's map server: the hero jobs of the party, the GYM and the hostel
// (team editing, training, affection).
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public static partial class Handlers
	{
		static void RegisterHostel()
		{
			On<C2M_AtouTeamHero>(AtouTeamHero);
			On<C2M_StartGYM>(StartGYM);
			On<C2M_OnSpeedUpGYM>(SpeedUpGYM);
			On<C2M_FinishGYM>(FinishGYM);
			On<C2M_SendGiftItem>(SendGiftItem);
			// The town's patrol answers the same poke (Handlers.Town.cs, branch h-town); this one serves until it is there.
			if (!Table.ContainsKey(new C2M_HeroAddFeel().ID))
				On<C2M_HeroAddFeel>(HostelHeroAddFeel);
			// The GYM pods come with the rest of the player's data at login.
			Action<Session, ProtocolBase> selfData = Table[new C2M_RequestSelfData().ID];
			Table[new C2M_RequestSelfData().ID] = (s, p) => { selfData(s, p); s.Send(new M2C_UpdateGYM { GYMData = s.Player.Gyms.ToArray() }); };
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
			if (team < 0 || team > 5)
			{
				Note(s, NoteGone);
				return;
			}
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
	
		/// <summary>The GYM's row of the table at the level of the player's GYM building (build 1); null without one.</summary>
		static _GYM_ GymOf(Player pl)
		{
			Need("gym");
			DB_BUILD_DATA b = pl.Builds.Find(x => x.uBuildID == 1);
			return b == null ? null : _GAMEDATA_<uint, _GYM_>.GetData(b.cLevel);
		}

		/// <summary>A hero not yet training goes into a free pod of the GYM's level; it trains the table's minutes.</summary>
		static void StartGYM(Session s, C2M_StartGYM p)
		{
			Player pl = s.Player;
			DB_HERO_DATA h = Hero(pl, p.lHeroUniqueID);
			_GYM_ gym = GymOf(pl);
			if (h == null || gym == null || (h.flag & GymFlag) != 0 || p.cPosition < 1 || p.cPosition > pl.Builds.Find(x => x.uBuildID == 1).cLevel
				|| pl.Gyms.Exists(g => g.cPosition == p.cPosition))
			{
				s.Send(new M2C_UpdateGYM { GYMData = pl.Gyms.ToArray() });
				return;
			}
			var pod = new DB_GYM_DATA { lGID = Store.NewUid(), lAID = pl.Id, lHeroUniqueID = h.lUniqueID, uGYMLevel = gym.id,
				cPosition = p.cPosition, lFinishTime = DateTime.Now.AddMinutes(gym.uTimeAdd).Ticks };
			pl.Gyms.Add(pod);
			h.flag |= GymFlag;
			s.Send(new M2C_Heros { heros = new[] { h } });
			s.Send(new M2C_UpdateGYM { GYMData = new[] { pod } });
		}

		/// <summary>The pod's training ends now, for the points of its level; too few points: the shop note.</summary>
		static void SpeedUpGYM(Session s, C2M_OnSpeedUpGYM p)
		{
			Player pl = s.Player;
			DB_GYM_DATA pod = pl.Gyms.Find(g => g.lGID == p.lUniqueID);
			_GYM_ gym = pod == null ? null : _GAMEDATA_<uint, _GYM_>.GetData(pod.uGYMLevel);
			if (gym == null || !SpendPoints(pl, gym.nSpeedNeedPoint))
			{
				Note(s, gym == null ? NoteGone : NotePointShort);
				return;
			}
			pod.lFinishTime = Math.Min(pod.lFinishTime, DateTime.Now.Ticks);
			s.Send(Points(pl));
			s.Send(new M2C_UpdateGYM { GYMData = new[] { pod } });
		}

		/// <summary>A finished pod gives its hero the level's exp (up to the hero's level cap) and is emptied.</summary>
		static void FinishGYM(Session s, C2M_FinishGYM p)
		{
			Player pl = s.Player;
			DB_GYM_DATA pod = pl.Gyms.Find(g => g.lGID == p.lUniqueID);
			DB_HERO_DATA h = pod == null ? null : Hero(pl, pod.lHeroUniqueID);
			_GYM_ gym = pod == null ? null : _GAMEDATA_<uint, _GYM_>.GetData(pod.uGYMLevel);
			if (h == null || gym == null || pod.lFinishTime > DateTime.Now.Ticks)
			{
				Note(s, NoteGone);
				return;
			}
			Need("exp");
			long old = Math.Max(h.exp, _EXPDATA_.g_HeroExp.GetExp(h.level));
			h.exp = Math.Min(old + gym.uExpAdd, _EXPDATA_.g_HeroExp.GetExp(h.GetLevelLimit() + 1));
			h.level = Math.Min(_EXPDATA_.g_HeroExp.FindLevel(h.exp), (byte)h.GetLevelLimit());
			h.flag &= ~GymFlag;
			pl.Gyms.Remove(pod);
			s.Send(new M2C_Heros { heros = new[] { h } });
			s.Send(new M2C_UpdateGYM { GYMData = new[] { new DB_GYM_DATA { cPosition = pod.cPosition } } });
			s.Send(new M2C_FinishGYM { lOldExp = old, HeroData = h });
		}
	
		/// <summary>Affection a hero holds at most (_GAMEVAL_ 51).</summary>
		static int FeelLimit() { return Val(51, 1); }

		/// <summary>A poke at a hostel hero: one affection a day, up to the limit.</summary>
		static void HostelHeroAddFeel(Session s, C2M_HeroAddFeel p)
		{
			DB_HERO_DATA h = Hero(s.Player, p.lHeroUID);
			if (h == null)
			{
				Note(s, NoteGone);
				return;
			}
			int add = h.feeling_time.Date == DateTime.Today ? 0 : Math.Max(0, Math.Min(1, FeelLimit() - h.nFeeling));
			h.nFeeling += add;
			h.feeling_time = DateTime.Now;
			s.Send(new M2C_HeroAddFeel { dbHeroData = h, nAddFeel = add });
		}

		/// <summary>One of each gift sent (items of type 1): its param1 affection for a hero its param2 names, else 1; up to the limit.</summary>
		static void SendGiftItem(Session s, C2M_SendGiftItem p)
		{
			Player pl = s.Player;
			DB_HERO_DATA h = Hero(pl, p.HeroUId);
			if (h == null)
			{
				Note(s, NoteGone);
				return;
			}
			Need("item");
			var used = new List<DB_ITEM_DATA>();
			foreach (long uid in p.SendItemUids)
			{
				DB_ITEM_DATA i = pl.Items.Find(x => x.lUniqueID == uid);
				_ITEMDATA_ d = i == null ? null : _ITEMDATA_.GetData(i.ItemID);
				if (d == null || d.cType != 1 || i.Num <= 0 || h.nFeeling >= FeelLimit()) continue;
				i.Num--;
				if (!used.Contains(i)) used.Add(i);
				h.nFeeling = Math.Min(FeelLimit(), h.nFeeling + (d.uParam1.Length > 0 && d.uParam2.Contains(h.heroID) ? (int)d.uParam1[0] : 1));
			}
			pl.Items.RemoveAll(x => x.Num <= 0);
			s.Send(new M2C_SendGiftItem { Hero = h, Items = used.ToArray() });
		}
	}
}
