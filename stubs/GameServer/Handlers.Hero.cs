// Stand-in for the game's map server: the hero jobs (rank up, limit break, equip, party, GYM,
// affection). Costs and gains come from the game tables the client reads (Resources/setting).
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
		static void RegisterHero()
		{
			On<C2M_RankUpHero>(RankUpHero);
			On<C2M_HeroLevelLimitUp>(HeroLevelLimitUp);
			On<C2M_HeroEquip>(HeroEquip);
		}

		static readonly HashSet<string> s_Loaded = new HashSet<string>();

		/// <summary>The game table of that file name (Resources/setting/NAME.xml), loaded once.</summary>
		static void Need(string table)
		{
			if (s_Loaded.Add(table))
				_GAMEDATA_.LoadDataFromXML1(name => name == table ? new XmlTextReader(Server.SettingFile(table + ".xml")) : null);
		}

		/// <summary>Column N (1..9) of a _GAMEVAL_ row; 0 when there is none.</summary>
		static int Val(uint id, int n)
		{
			Need("gameval");
			_GAMEVAL_ v = _GAMEDATA_<uint, _GAMEVAL_>.GetData(id);
			if (v == null) return 0;
			return new[] { v.Val1, v.Val2, v.Val3, v.Val4, v.Val5, v.Val6, v.Val7, v.Val8, v.Val9 }[n - 1];
		}

		static DB_HERO_DATA Hero(Player pl, long uid) { return pl.Heros.Find(h => h.lUniqueID == uid); }

		/// <summary>Takes the gold and the items (id, count) if the player has them all; sends what changed.</summary>
		static bool Pay(Session s, long money, params (uint id, int num)[] items)
		{
			Player pl = s.Player;
			if (pl.Money < money || items.Any(i => i.num > 0 && (pl.Items.Find(x => x.ItemID == i.id)?.Num ?? 0) < i.num))
				return false;
			pl.Money -= money;
			var changed = items.Where(i => i.num > 0).Select(i => pl.AddItem(i.id, -i.num)).ToArray();
			s.Send(pl.Resources());
			if (changed.Length > 0)
				s.Send(new M2C_Items { items = changed });
			return true;
		}

		/// <summary>Has the gold and the items (id, count)? Else the string of the client's own text for what is short:
		/// gold, or the rank's material.</summary>
		static uint Short(Player pl, long money, uint itemsShort, params (uint id, int num)[] items)
		{
			return pl.Money < money ? NoteMoneyShort
				: items.Any(i => i.num > 0 && (pl.Items.Find(x => x.ItemID == i.id)?.Num ?? 0) < i.num) ? itemsShort : 0u;
		}

		/// <summary>One star more at the level cap, for the rank's crystals (items 101..105) and gold; back to level 1.
		/// Refused: the note of HeroRankUpWnd's own text (top rank, not at the cap, crystals, gold).</summary>
		static void RankUpHero(Session s, C2M_RankUpHero p)
		{
			DB_HERO_DATA h = Hero(s.Player, p.lHeroUID);
			(uint, int) crystals = h == null ? (0u, 0) : ((uint)(100 + h.rank), Val(15000u + h.rank, h.rank));
			uint refused = h == null ? NoteGone : h.rank < 1 || h.rank >= 6 ? 2519u : h.level < h.GetLevelLimit() ? 540u
				: Short(s.Player, Val(12005, h.rank), 2515, crystals);
			if (refused != 0)
			{
				Note(s, refused);
				return;
			}
			Pay(s, Val(12005, h.rank), crystals);
			h.rank++;
			h.level = 1;
			h.exp = 0;
			s.Send(new M2C_RankUpHero { hero = h });
		}

		/// <summary>Five levels more on the cap, for the rank's stones (items 201..203) and gold; four times at most.
		/// Refused: the note of HeroExceedWnd's own text (no more breaks, not at the cap, stones, gold).</summary>
		static void HeroLevelLimitUp(Session s, C2M_HeroLevelLimitUp p)
		{
			DB_HERO_DATA h = Hero(s.Player, p.lHeroUID);
			uint row = 14000u + (h == null ? 0u : h.rank);
			(uint, int)[] stones = { (201, Val(row, 1)), (202, Val(row, 2)), (203, Val(row, 3)) };
			uint refused = h == null ? NoteGone : h.nExceed >= 4 ? 2518u : h.level < h.GetLevelLimit() ? 540u
				: Short(s.Player, Val(12006, h.rank), 2517, stones);
			if (refused != 0)
			{
				Note(s, refused);
				return;
			}
			Pay(s, Val(12006, h.rank), stones);
			h.nExceed++;
			s.Send(new M2C_HeroLevelLimitUp { hero = h });
		}

		/// <summary>The hero takes the equipment; a hero who wore it before takes the hero's old one in exchange.</summary>
		static void HeroEquip(Session s, C2M_HeroEquip p)
		{
			Player pl = s.Player;
			DB_HERO_DATA h = p.lEquipHero == null ? null : Hero(pl, p.lEquipHero.lUniqueID);
			DB_EQUIP_DATA e = pl.Equips.Find(x => x.lUniqueID == p.lEquipID);
			if (h == null || e == null)
			{
				s.Send(new M2C_HeroEquip { lEquipHeroS = new DB_HERO_DATA[0], pResultMessage = "That equipment cannot be worn." });
				return;
			}
			var changed = new List<DB_HERO_DATA> { h };
			DB_HERO_DATA before = pl.Heros.Find(x => x.lEquipUID == e.lUniqueID);
			if (before != null && before != h)
			{
				before.lEquipUID = h.lEquipUID;
				changed.Add(before);
			}
			h.lEquipUID = e.lUniqueID;
			Need("hero");
			Need("equip");
			s.Send(new M2C_HeroEquip { lEquipHeroS = changed.ToArray(),
				pResultMessage = _HERODATA_.GetData(h.heroID)?.pName + " now holds " + _EQUIPDATA_.GetData(e.uEquipID)?.pName + "." });
		}
	}
}
