// Stand-in for the game's map server: the equipment and item requests (lock, merge, rank up, exceed, sell,
// element, dismantle, open a box, use fragments), computed from the player's own lists and
// the game tables the client reads for the same rules (_GAMEVAL_ rows by rank, _EXPDATA_, _ITEMDATA_, _WORKBASE_).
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
		/// <summary>The lock bit of DB_EQUIP_DATA.flag, as PlayerParams.GetEquipLock reads it.</summary>
		public const uint EquipLockFlag = 0x80000000;
		/// <summary>_GAMEVAL_ rows by equipment rank: merge exp, merge cost, sell price, rank-up cost, rank-up items.</summary>
		const uint MergeExpRow = 12002, MergeCostRow = 12003, SellPriceRow = 12004, RankUpCostRow = 12007, RankUpItemsRow = 13001;
		/// <summary>The rank-up materials, as EquipRankUpWnd counts them.</summary>
		static readonly uint[] RankUpItems = { 106, 107, 108 };
		/// <summary>The limit stones an exceed takes, as EquipExceedWnd.ShowExceedNeed counts them ("0/10").</summary>
		const int ExceedStones = 10;
		static bool s_EquipTables;
		static readonly Random s_Random = new Random();

		static void RegisterEquip()
		{
			On<C2M_EquipLock>(EquipLock);
			On<C2M_EquipMerge>(EquipMerge);
			On<C2M_RankUpEquip>(RankUpEquip);
			On<C2M_EquipExceed>(EquipExceed);
			On<C2M_SellEquipS>(SellEquipS);
			On<C2M_EquipUpdateElement>(EquipUpdateElement);
			On<C2M_EquipElementAgain>(EquipElementAgain);
			On<C2M_BreakEquip>(BreakEquip);
			On<C2M_SendOpenBox>(SendOpenBox);
			On<C2M_UseFragmentItem>(UseFragmentItem);
		}

		static void EquipTables()
		{
			if (s_EquipTables) return;
			var names = new[] { "equip", "item", "gameval", "exp", "price", "workbase" };
			_GAMEDATA_.LoadDataFromXML1(n => names.Contains(n) ? new XmlTextReader(Server.SettingFile(n + ".xml")) : null);
			s_EquipTables = true;
		}

		/// <summary>Column Val1..Val6 of a _GAMEVAL_ row by rank (1..6); 0 outside.</summary>
		static int ByRank(uint row, int rank)
		{
			EquipTables();
			_GAMEVAL_ v = _GAMEDATA_<uint, _GAMEVAL_>.GetData(row);
			if (v == null) return 0;
			int[] cols = { v.Val1, v.Val2, v.Val3, v.Val4, v.Val5, v.Val6 };
			return rank >= 1 && rank <= 6 ? cols[rank - 1] : 0;
		}

		static DB_EQUIP_DATA FindEquip(Player pl, long uid) { return pl.Equips.Find(e => e.lUniqueID == uid); }
		static bool Worn(Player pl, DB_EQUIP_DATA e) { return pl.Heros.Any(h => h.lEquipUID == e.lUniqueID); }
		static bool Locked(DB_EQUIP_DATA e) { return (e.flag & EquipLockFlag) != 0; }
		static _EXPDATA_ ExpTable(DB_EQUIP_DATA e)
		{
			EquipTables();
			return e.EquipData != null && e.EquipData.uExclusiveHero != 0 ? _EXPDATA_.g_ExclusiveEquipExp : _EXPDATA_.g_GeneralEquipExp;
		}

		/// <summary>Takes num of an item; false (and nothing taken) if the player has fewer.</summary>
		static bool TakeItem(Player pl, uint itemID, int num, List<DB_ITEM_DATA> changed)
		{
			if (num <= 0) return true;
			DB_ITEM_DATA i = pl.Items.Find(x => x.ItemID == itemID);
			if (i == null || i.Num < num) return false;
			i.Num -= num;
			if (i.Num == 0) pl.Items.Remove(i);
			changed.Add(i);
			return true;
		}

		/// <summary>The money and item changes first, as the client reads them before the reply.</summary>
		static void SendChanges(Session s, List<DB_ITEM_DATA> items)
		{
			s.Send(s.Player.Resources());
			if (items != null && items.Count > 0)
				s.Send(new M2C_Items { items = items.ToArray() });
		}

		static void EquipLock(Session s, C2M_EquipLock p)
		{
			DB_EQUIP_DATA e = FindEquip(s.Player, p.lEquip);
			if (e == null)
			{
				Note(s, NoteGone);
				return;
			}
			e.flag ^= EquipLockFlag;
			s.Send(new M2C_EquipLock { dbEquip = e });
		}

		/// <summary>Merge exp as EquipMergeWnd previews it: the rank's exp, x2 for the same equipment, x1.5 for the same growth formula.</summary>
		static void EquipMerge(Session s, C2M_EquipMerge p)
		{
			Player pl = s.Player;
			DB_EQUIP_DATA eater = FindEquip(pl, p.Eater);
			List<DB_EQUIP_DATA> foods = p.Foods.Select(id => FindEquip(pl, id)).ToList();
			long cost = foods.Sum(f => f == null ? 0 : ByRank(MergeCostRow, f.cRank));
			uint refused = eater == null || foods.Any(f => f == null) ? NoteGone : foods.Count == 0 || foods.Contains(eater) ? 2859u
				: foods.Any(f => Worn(pl, f)) ? NoteWorn : foods.Any(Locked) ? 2863u : pl.Money < cost ? NoteMoneyShort : 0;
			if (refused != 0)
			{
				Note(s, refused);
				return;
			}
			long exp = 0;
			foreach (DB_EQUIP_DATA f in foods)
			{
				int add = ByRank(MergeExpRow, f.cRank);
				if (f.uEquipID == eater.uEquipID) add *= 2;
				else if (f.EquipData != null && eater.EquipData != null && f.EquipData.cGrowUpFormula == eater.EquipData.cGrowUpFormula) add = (int)(add * 1.5f);
				exp += add;
			}
			_EXPDATA_ table = ExpTable(eater);
			long oldExp = eater.lExp;
			int maxLevel = eater.GetLevelLimit() + eater.nExceed * 5;
			eater.lExp = Math.Min(oldExp + exp, table.GetExp(maxLevel));
			eater.cLevel = (byte)Math.Min(Math.Max((int)table.FindLevel(eater.lExp), 1), maxLevel);
			pl.Money -= cost;
			pl.Equips.RemoveAll(foods.Contains);
			SendChanges(s, null);
			s.Send(new M2C_EquipMerge { Eater = eater, lEaterOldExp = oldExp, Foods = p.Foods, Money = pl.Money, pResultMessage = string.Empty });
		}

		/// <summary>Rank up: the materials of row 13001 + rank - 1 and the money of row 12007 by rank.</summary>
		static void RankUpEquip(Session s, C2M_RankUpEquip p)
		{
			Player pl = s.Player;
			DB_EQUIP_DATA e = FindEquip(pl, p.lEquipUID);
			if (e == null || e.cRank >= 5)
			{
				Note(s, e == null ? NoteGone : 2519u);
				return;
			}
			EquipTables();
			_GAMEVAL_ need = _GAMEDATA_<uint, _GAMEVAL_>.GetData((uint)(RankUpItemsRow + (e.EquipData != null && e.EquipData.uExclusiveHero != 0 ? 100 : 0) + e.cRank - 1));
			int cost = ByRank(RankUpCostRow, e.cRank);
			int[] counts = need == null ? new int[3] : new[] { need.Val1, need.Val2, need.Val3 };
			if (need == null || pl.Money < cost || RankUpItems.Where((id, i) => counts[i] > 0 && (pl.Items.Find(x => x.ItemID == id)?.Num ?? 0) < counts[i]).Any())
			{
				// the client's own texts: top rank, money short (EquipRankUpWnd), materials short
				Note(s, need == null ? 2519u : pl.Money < cost ? 541u : 2520u);
				return;
			}
			var changed = new List<DB_ITEM_DATA>();
			for (int i = 0; i < RankUpItems.Length; i++)
				TakeItem(pl, RankUpItems[i], counts[i], changed);
			pl.Money -= cost;
			e.cRank++;
			SendChanges(s, changed);
			s.Send(new M2C_RankUpEquip { Equip = e, pResultMessage = string.Empty });
		}

		/// <summary>Each piece sells for the money of row 12004 by its rank; worn or locked pieces are kept.</summary>
		static void SellEquipS(Session s, C2M_SellEquipS p)
		{
			Player pl = s.Player;
			List<DB_EQUIP_DATA> sold = p.equips.Select(id => FindEquip(pl, id)).Where(e => e != null && !Worn(pl, e) && !Locked(e)).ToList();
			long money = sold.Sum(e => ByRank(SellPriceRow, e.cRank));
			pl.Money += money;
			pl.Equips.RemoveAll(sold.Contains);
			SendChanges(s, null);
			s.Send(new M2C_SellEquipS { equips = sold.Select(e => e.lUniqueID).ToArray(), Money = pl.Money,
				pResultMessage = "Sold " + sold.Count + " for " + money + " gold." });
		}

		/// <summary>Exceed: a hero's own (exclusive) piece takes the limit stones (the item of type EQUIP_SURMOUNT) and its
		/// level cap rises by 5 (nExceed, as PlayerParams.GetEquipMaxLevel reads it); refused, the piece comes back unchanged.</summary>
		static void EquipExceed(Session s, C2M_EquipExceed p)
		{
			Player pl = s.Player;
			DB_EQUIP_DATA e = FindEquip(pl, p.lEquipID);
			if (e == null)
			{
				Note(s, NoteGone);
				return;
			}
			EquipTables();
			_ITEMDATA_ stone = _GAMEDATA_<uint, _ITEMDATA_>.GetDataList().FirstOrDefault(i => i.cType == (byte)_ITEMDATA_.ITEMTYPE.EQUIP_SURMOUNT);
			var changed = new List<DB_ITEM_DATA>();
			string refused = e.EquipData == null || e.EquipData.uExclusiveHero == 0 ? "Only a hero's own equipment can be exceeded."
				: stone == null || !TakeItem(pl, stone.id, ExceedStones, changed) ? "Not enough " + stone?.pName + ": an exceed takes " + ExceedStones + "." : null;
			if (refused == null)
			{
				e.nExceed++;
				SendChanges(s, changed);
			}
			s.Send(new M2C_EquipExceed { equipData = e, pResultMessage = refused ?? e.EquipData.pName + " can now reach level " + (e.GetLevelLimit() + e.nExceed * 5) + "." });
		}

		/// <summary>Element rows as UpdateElementUnit reads them: the items of row 10101 + type in the amounts of
		/// row 10001 + rank - 1 (times its Val6 for type 0, a random element); types 1-5 give that element.
		/// Each step raises the element rank by one, up to the equipment's rank, and adds to the element attack.</summary>
		static void EquipUpdateElement(Session s, C2M_EquipUpdateElement p)
		{
			Player pl = s.Player;
			DB_EQUIP_DATA e = FindEquip(pl, p.lEquipID);
			EquipTables();
			_GAMEVAL_ ids = _GAMEDATA_<uint, _GAMEVAL_>.GetData((uint)(10101 + p.nType));
			_GAMEVAL_ amounts = e == null ? null : _GAMEDATA_<uint, _GAMEVAL_>.GetData((uint)(10001 + e.cRank - 1));
			if (e == null || ids == null || amounts == null || e.cElementRank >= e.cRank || p.nType < 0 || p.nType > 5)
			{
				Note(s, e != null && e.cElementRank >= e.cRank ? 2856u : NoteGone);
				return;
			}
			int times = p.nType == 0 ? amounts.Val6 : 1;
			int[] need = { ids.Val1, ids.Val2, ids.Val3, ids.Val4, ids.Val5 };
			int[] num = { amounts.Val1, amounts.Val2, amounts.Val3, amounts.Val4, amounts.Val5 };
			if (need.Where((id, i) => id > 0 && num[i] * times > 0 && (pl.Items.Find(x => x.ItemID == id)?.Num ?? 0) < num[i] * times).Any())
			{
				Note(s, 2854);
				return;
			}
			var changed = new List<DB_ITEM_DATA>();
			for (int i = 0; i < need.Length; i++)
				if (need[i] > 0) TakeItem(pl, (uint)need[i], num[i] * times, changed);
			int old = e.nElementAtk;
			e.cElement = (byte)(p.nType == 0 ? s_Random.Next(1, 6) : p.nType);
			e.cElementRank++;
			e.nElementAtk = old + ElementAtk(e);
			SendChanges(s, changed);
			s.Send(new M2C_EquipUpdateElement { equipData = e, oldElementAtk = old });
		}

		/// <summary>The attack one element rank adds: 10 a rank of the equipment, and up to 9 by chance.</summary>
		static int ElementAtk(DB_EQUIP_DATA e) { return 10 * e.cRank + s_Random.Next(0, 10); }

		/// <summary>Rolls the element attack again for the points of price row 151, as EquipElementResult asks.</summary>
		static void EquipElementAgain(Session s, C2M_EquipElementAgain p)
		{
			Player pl = s.Player;
			DB_EQUIP_DATA e = FindEquip(pl, p.lEquipID);
			EquipTables();
			_PRICEDATA_ price = _GAMEDATA_<uint, _PRICEDATA_>.GetData(151);
			int cost = price == null ? 0 : price.Point;
			if (e == null || e.cElement == 0 || e.cElementRank != e.cRank || pl.FreePoints + pl.Points < cost)
			{
				// EquipElementResult's own texts: no element, element below the rank, points short
				Note(s, e == null ? NoteGone : e.cElement == 0 ? 2860u : e.cElementRank != e.cRank ? 2861u : NotePointShort);
				return;
			}
			long free = Math.Min(pl.FreePoints, cost);
			pl.FreePoints -= free;
			pl.Points -= cost - free;
			int old = e.nElementAtk;
			e.nElementAtk = 0;
			for (int r = 0; r < e.cElementRank; r++) e.nElementAtk += ElementAtk(e);
			s.Send(Points(pl));
			s.Send(new M2C_EquipUpdateElement { equipData = e, oldElementAtk = old });
		}

		/// <summary>Dismantle in the workshop: the _WORKBASE_ row rank x 100 + workshop level (as WorkBaseWnd previews it)
		/// costs its money and gives each of its items between its min and max; worn or locked pieces are kept.</summary>
		static void BreakEquip(Session s, C2M_BreakEquip p)
		{
			Player pl = s.Player;
			DB_EQUIP_DATA e = FindEquip(pl, p.Equip.lUniqueID);
			DB_BUILD_DATA build = pl.Builds.Find(b => b.uBuildID == (uint)_BUILD_.BuildType.WorkBase);
			EquipTables();
			_WORKBASE_ w = e == null || build == null ? null : _GAMEDATA_<uint, _WORKBASE_>.GetData((uint)(e.cRank * 100 + build.cLevel));
			if (w == null || Worn(pl, e) || Locked(e) || pl.Money < w.uCost)
			{
				Note(s, e == null ? NoteGone : build == null ? 4011u : w == null ? NoteGone : Worn(pl, e) ? NoteWorn : Locked(e) ? 2863u : NoteMoneyShort);
				return;
			}
			int[] min = { w.uItem1Min, w.uItem2Min, w.uItem3Min, w.uItem4Min }, max = { w.uItem1Max, w.uItem2Max, w.uItem3Max, w.uItem4Max };
			var ids = new List<uint>();
			var nums = new List<int>();
			var items = new List<DB_ITEM_DATA>();
			for (int i = 0; i < 4; i++)
			{
				int num = s_Random.Next(min[i], max[i] + 1);
				if (w.unItemIDs[i] == 0 || num <= 0) continue;
				ids.Add(w.unItemIDs[i]);
				nums.Add(num);
				items.Add(pl.AddItem(w.unItemIDs[i], num));
			}
			pl.Money -= w.uCost;
			pl.Equips.Remove(e);
			SendChanges(s, items);
			s.Send(new M2C_BreakEquip { Equip = e, ItemIDS = ids.ToArray(), ItemNumS = nums.ToArray() });
		}

		/// <summary>A box (type 22) gives the items of param1 in the counts of param2 and the money of param3;
		/// the reply carries the box itself and what it gave (the client adds the money).</summary>
		static void SendOpenBox(Session s, C2M_SendOpenBox p)
		{
			Player pl = s.Player;
			DB_ITEM_DATA box = pl.Items.Find(i => i.lUniqueID == p.item_uid);
			EquipTables();
			_ITEMDATA_ data = box == null ? null : _GAMEDATA_<uint, _ITEMDATA_>.GetData(box.ItemID);
			if (data == null || data.cType != (byte)_ITEMDATA_.ITEMTYPE.OPENBOX)
			{
				Note(s, data == null ? NoteGone : NoteWrongItem);
				return;
			}
			var items = new List<DB_ITEM_DATA>();
			TakeItem(pl, box.ItemID, 1, items);
			for (int i = 0; i < data.uParam1.Length; i++)
				items.Add(pl.AddItem(data.uParam1[i], i < data.uParam2.Length ? (int)data.uParam2[i] : 1));
			int money = data.uParam3.Length > 0 ? (int)data.uParam3[0] : 0;
			pl.Money += money;
			s.Send(new M2C_SendOpenBox { items = items.ToArray(), money = money });
		}

		/// <summary>Fragments (types 24-26): param2 of them (at least 1) make one equipment of id param1 (type 25/26);
		/// ChangeCount times while there are enough.</summary>
		static void UseFragmentItem(Session s, C2M_UseFragmentItem p)
		{
			Player pl = s.Player;
			DB_ITEM_DATA frag = pl.Items.Find(i => i.lUniqueID == p.item);
			EquipTables();
			_ITEMDATA_ data = frag == null ? null : _GAMEDATA_<uint, _ITEMDATA_>.GetData(frag.ItemID);
			if (data == null || data.uParam1.Length == 0)
			{
				Note(s, data == null ? NoteGone : NoteWrongItem);
				return;
			}
			int need = data.uParam2.Length > 0 ? Math.Max(1, (int)data.uParam2[0]) : 1;
			var items = new List<DB_ITEM_DATA>();
			var equips = new List<DB_EQUIP_DATA>();
			for (int n = 0; n < Math.Max(1, p.ChangeCount) && frag.Num >= need; n++)
			{
				TakeItem(pl, frag.ItemID, need, items);
				_EQUIPDATA_ equip = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(data.uParam1[0]);
				if (data.cType != (byte)_ITEMDATA_.ITEMTYPE.HERO_FRARMENT && equip != null)
					equips.Add(pl.AddEquip(equip.id, Math.Max((byte)1, equip.cInitRank)));
			}
			if (items.Count == 0)
			{
				Note(s, NoteFewFragments);
				return;
			}
			s.Send(new M2C_UseFragmentItem { items = items.Distinct().ToArray(), equips = equips.ToArray() });
		}
	}
}
