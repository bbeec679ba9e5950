// Stand-in for the game's map server: the shop jobs. Hero and equipment draws and their odds, the
// hero and equipment box expansion, the order number of a point purchase (the purchase itself goes
// to the billing stand-in, which answers unpaid: no points are added here), and the association
// commodity shop. Prices and the pools come from the client's own tables (price, hero, equip,
// association, item, iab).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public partial class Player
	{
		/// <summary>Box places bought (M2C_HeroExpand / M2C_EquipExpand; the self data's iHeroExpand / iEquipExpand).</summary>
		public int HeroExpand, EquipExpand;
		/// <summary>The point packs bought (M2C_SetIabLimit.cIabLimitData, type 1); made at the first purchase asked.</summary>
		public DB_IABLIMIT_DATA IabLimit;
	}

	public static partial class Handlers
	{
		/// <summary>M2C_Note ids the client shows: 4213 points short (offers the charge window), 3533 friend points, 451 money.</summary>
		public const uint NotePointShort = 4213, NoteFriendPointShort = 3533, NoteMoneyShort = 451;
		/// <summary>_VALUE_.EXPANDROOM_SPACE: places one box expansion adds.</summary>
		public const int ExpandSpace = 5;
		/// <summary>Points a refresh of the association shop costs (AssociationWnd.OnRefreshButtonClick checks 100).</summary>
		public const int CommodityRefreshPrice = 100;
		const int CommoditySlots = 6;
		static readonly Random ShopRandom = new Random();
		static bool shopTablesLoaded;
		static readonly Dictionary<long, DB_ASSOCIATION_DATA> Associations = new Dictionary<long, DB_ASSOCIATION_DATA>();

		static void RegisterShop()
		{
			On<C2M_DrawCard>(DrawCard);
			On<C2M_DrawEquip>(DrawEquip);
			On<C2M_GetDrawInfo>(GetDrawInfo);
			On<C2M_GetDrawEquipInfo>(GetDrawEquipInfo);
			On<C2M_HeroExpand>(HeroExpand);
			On<C2M_EquipExpand>(EquipExpand);
			On<C2M_SetIabLimit>(SetIabLimit);
			On<C2M_GetPayOrderNo>(GetPayOrderNo);
			On<C2M_GetAssociationData>(GetAssociationData);
			On<C2M_BuyCommodity>(BuyCommodity);
			On<C2M_RefreshCommoditys>(RefreshCommoditys);
		}

		/// <summary>The tables the shop reads, loaded once from the setting beside the program.</summary>
		static void ShopTables()
		{
			if (shopTablesLoaded) return;
			shopTablesLoaded = true;
			string[] names = { "price", "hero", "equip", "item", "association", "iab" };
			_GAMEDATA_.LoadDataFromXML1(name =>
			{
				if (Array.IndexOf(names, name) < 0) return null;
				string path = Server.SettingFile(name + ".xml");
				return new XmlTextReader(path);
			});
		}

		// ---- paying ----


		/// <summary>Pays a price in its coin (_ASSOCIATION_DATA_.CoinType); when short, sends the client's shortage note.</summary>
		static bool Pay(Session s, _ASSOCIATION_DATA_.CoinType coin, int price)
		{
			Player pl = s.Player;
			uint note = 0;
			switch (coin)
			{
				case _ASSOCIATION_DATA_.CoinType.Point:
					if (!SpendPoints(pl, price)) note = NotePointShort;
					break;
				case _ASSOCIATION_DATA_.CoinType.Money:
					if (pl.Money < price) note = NoteMoneyShort; else pl.Money -= price;
					break;
				case _ASSOCIATION_DATA_.CoinType.Reputation:
					if (pl.FriendPoint < price) note = NoteFriendPointShort; else pl.FriendPoint -= price;
					break;
				default:
					return false;
			}
			if (note != 0)
			{
				s.Send(new M2C_Note { uNoteID = note, Params = new string[0], bShowTitle = true });
				return false;
			}
			s.Send(pl.Resources());
			s.Send(Points(pl));
			return true;
		}

		// ---- draws ----

		/// <summary>A draw type's price row and coin: point draws rows 3/4, friend-point draws rows 1/2, special 11/12.</summary>
		static bool DrawPrice(bool ten, bool friend, bool special, out _ASSOCIATION_DATA_.CoinType coin, out int price)
		{
			_PRICEDATA_ row = _GAMEDATA_<uint, _PRICEDATA_>.GetData(special ? (ten ? 12u : 11u) : friend ? (ten ? 2u : 1u) : (ten ? 4u : 3u));
			coin = friend ? _ASSOCIATION_DATA_.CoinType.Reputation : _ASSOCIATION_DATA_.CoinType.Point;
			price = row == null ? 0 : friend ? row.Reputation : row.Point;
			return row != null;
		}

		static T Pick<T>(List<T> pool) { return pool[ShopRandom.Next(pool.Count)]; }

		static DB_HERO_DATA NewHero(Player pl, _HERODATA_ h)
		{
			var hero = new DB_HERO_DATA { lUniqueID = Store.NewUid(), playerID = pl.Id, heroID = h.id, level = 1, rank = Math.Max((byte)1, h.cInitRank) };
			pl.Heros.Add(hero);
			return hero;
		}

		/// <summary>1 hero, or 10 and one more (additionalDBHeroData) for a ten draw; all join the player's heroes.</summary>
		static void DrawCard(Session s, C2M_DrawCard p)
		{
			ShopTables();
			var type = (C2M_DrawCard.Colume)p.DrawType;
			bool ten = type == C2M_DrawCard.Colume.POINTTENDRAW || type == C2M_DrawCard.Colume.FREETENDRAW || type == C2M_DrawCard.Colume.SPECIAL_1_TENDRAW;
			bool friend = type == C2M_DrawCard.Colume.FREEONEDRAW || type == C2M_DrawCard.Colume.FREETENDRAW;
			bool special = type == C2M_DrawCard.Colume.SPECIAL_1_ONEDRAW || type == C2M_DrawCard.Colume.SPECIAL_1_TENDRAW;
			_ASSOCIATION_DATA_.CoinType coin;
			int price;
			List<_HERODATA_> pool = _GAMEDATA_<uint, _HERODATA_>.GetDataList().ToList();
			if (!DrawPrice(ten, friend, special, out coin, out price) || pool.Count == 0 || !Pay(s, coin, price)) return;
			var reply = new M2C_DrawCard { DrawType = p.DrawType };
			reply.heros = Enumerable.Range(0, ten ? 10 : 1).Select(i => NewHero(s.Player, Pick(pool))).ToArray();
			if (ten) reply.additionalDBHeroData = NewHero(s.Player, Pick(pool));
			s.Send(reply);
		}

		/// <summary>1 equipment, or 11 for a ten draw; all join the player's equipment.</summary>
		static void DrawEquip(Session s, C2M_DrawEquip p)
		{
			ShopTables();
			var type = (C2M_DrawEquip.Colume)p.DrawEquipType;
			bool ten = type == C2M_DrawEquip.Colume.POINTTENDRAW || type == C2M_DrawEquip.Colume.REPUTATIONTENDRAW || type == C2M_DrawEquip.Colume.SPECIAL_TEN_DRAW;
			bool friend = type == C2M_DrawEquip.Colume.REPUTATIONONEDRAW || type == C2M_DrawEquip.Colume.REPUTATIONTENDRAW;
			bool special = type == C2M_DrawEquip.Colume.SPECIAL_ONE_DRAW || type == C2M_DrawEquip.Colume.SPECIAL_TEN_DRAW;
			_ASSOCIATION_DATA_.CoinType coin;
			int price;
			List<_EQUIPDATA_> pool = _GAMEDATA_<uint, _EQUIPDATA_>.GetDataList().ToList();
			if (!DrawPrice(ten, friend, special, out coin, out price) || pool.Count == 0 || !Pay(s, coin, price)) return;
			var reply = new M2C_DrawEquip { DrawEquipType = p.DrawEquipType };
			reply.DBEquips = Enumerable.Range(0, ten ? 11 : 1).Select(i =>
			{
				_EQUIPDATA_ e = Pick(pool);
				return s.Player.AddEquip(e.id, Math.Max((byte)1, e.cInitRank));
			}).ToArray();
			s.Send(reply);
		}

		/// <summary>The odds of a pool: each rank in it gets its share of the rows, in percent, from the lowest rank up.</summary>
		static int[] RankOdds(int[] ranks)
		{
			return ranks.Distinct().OrderBy(r => r).Select(r => ranks.Count(x => x == r) * 100 / ranks.Length).ToArray();
		}

		static void GetDrawInfo(Session s, C2M_GetDrawInfo p)
		{
			ShopTables();
			List<_HERODATA_> pool = _GAMEDATA_<uint, _HERODATA_>.GetDataList().ToList();
			int[] ranks = pool.Select(h => (int)Math.Max((byte)1, h.cInitRank)).ToArray();
			s.Send(new M2C_GetDrawInfo { DrawHeroId = pool.Select(h => (int)h.id).ToArray(), DrawHeroRank = ranks, DrawRankProb = RankOdds(ranks) });
		}

		static void GetDrawEquipInfo(Session s, C2M_GetDrawEquipInfo p)
		{
			ShopTables();
			List<_EQUIPDATA_> pool = _GAMEDATA_<uint, _EQUIPDATA_>.GetDataList().ToList();
			int[] ranks = pool.Select(e => (int)Math.Max((byte)1, e.cInitRank)).ToArray();
			s.Send(new M2C_GetDrawEquipInfo { DrawEquipId = pool.Select(e => (int)e.id).ToArray(), DrawEquipRank = ranks, DrawRankProb = RankOdds(ranks) });
		}

		// ---- box expansion: nLimitAdd is all the places bought so far (PlayerParams.m_nHeroExpand) ----

		static void HeroExpand(Session s, C2M_HeroExpand p)
		{
			ShopTables();
			if (!Pay(s, _ASSOCIATION_DATA_.CoinType.Point, _PRICEDATA_.GetFenceExpand())) return;
			s.Player.HeroExpand += ExpandSpace;
			s.Send(new M2C_HeroExpand { lPoint = s.Player.Points + s.Player.FreePoints, nLimitAdd = s.Player.HeroExpand });
		}

		static void EquipExpand(Session s, C2M_EquipExpand p)
		{
			ShopTables();
			if (!Pay(s, _ASSOCIATION_DATA_.CoinType.Point, _PRICEDATA_.GetFenceExpand())) return;
			s.Player.EquipExpand += ExpandSpace;
			s.Send(new M2C_EquipExpand { nLimitAdd = s.Player.EquipExpand });
		}

		// ---- point purchase: the limit check and the order number; the billing stand-in answers unpaid ----

		/// <summary>Before billing: the player's point packs bought (never raised here, as no purchase is paid)
		/// against the limit of their _IABLIMITDATA_ row.</summary>
		static void SetIabLimit(Session s, C2M_SetIabLimit p)
		{
			Need("iablimit");
			Player pl = s.Player;
			if (pl.IabLimit == null) pl.IabLimit = new DB_IABLIMIT_DATA { lAID = pl.Id, cType = 1, lCreateTime = DateTime.Now };
			_IABLIMITDATA_ row = _GAMEDATA_<uint, _IABLIMITDATA_>.GetData(pl.IabLimit.cType);
			bool over = row != null && pl.IabLimit.iTotleBuy >= row.nLimit;
			s.Send(new M2C_SetIabLimit { cResult = (byte)(over ? _IABLIMITDATA_.IabLimitResult.IAB_BASIC_LIMIT_OVER : _IABLIMITDATA_.IabLimitResult.IAB_INFO), cIabLimitData = pl.IabLimit });
		}

		static void GetPayOrderNo(Session s, C2M_GetPayOrderNo p)
		{
			ShopTables();
			_IABDATA_ pack = _GAMEDATA_<string, _IABDATA_>.GetData(p.payIdentity ?? string.Empty);
			if (pack == null) return;
			s.Send(new M2C_GetPayOrderNoResult { payIdentity = pack.pSku, orderNo = "ORD" + Store.NewUid().ToString("D8"), amount = pack.nPrice });
		}

		// ---- association commodity shop ----

		/// <summary>Six commodities of the association table, different from the ones shown before where the table allows.</summary>
		static DB_ASSOCIATION_DATA NewCommodities(Player pl, DB_ASSOCIATION_DATA old)
		{
			ShopTables();
			List<uint> ids = _GAMEDATA_<uint, _ASSOCIATION_DATA_>.GetDataList().Select(r => r.id).ToList();
			List<uint> fresh = ids.Where(id => old == null || !old.unCommodityIDs.Contains(id)).OrderBy(x => ShopRandom.Next()).ToList();
			fresh.AddRange(ids.Except(fresh).OrderBy(x => ShopRandom.Next()));
			var data = new DB_ASSOCIATION_DATA { lAccountID = pl.Id, RefreshDateTime = DateTime.Now.Date.AddDays(1) };
			for (int i = 0; i < CommoditySlots; i++)
				data.unCommodityIDs[i] = i < fresh.Count ? fresh[i] : 0;
			Associations[pl.Id] = data;
			return data;
		}

		static DB_ASSOCIATION_DATA Commodities(Player pl)
		{
			DB_ASSOCIATION_DATA data;
			return Associations.TryGetValue(pl.Id, out data) && data.RefreshDateTime > DateTime.Now ? data : NewCommodities(pl, null);
		}

		static void GetAssociationData(Session s, C2M_GetAssociationData p)
		{
			s.Send(new M2C_SetAssociationData { dbAssociationData = Commodities(s.Player) });
		}

		/// <summary>Takes the commodity's price, gives the item or equipment and marks the slot bought.</summary>
		static void BuyCommodity(Session s, C2M_BuyCommodity p)
		{
			DB_ASSOCIATION_DATA data = Commodities(s.Player);
			if (p.nCommodityIndex < 0 || p.nCommodityIndex >= CommoditySlots || data.bCommodityPurchaseds[p.nCommodityIndex] != 0) return;
			_ASSOCIATION_DATA_ row = _GAMEDATA_<uint, _ASSOCIATION_DATA_>.GetData(data.unCommodityIDs[p.nCommodityIndex]);
			if (row == null || !Pay(s, (_ASSOCIATION_DATA_.CoinType)row.bCoinType, row.nPrice)) return;
			if (row.bCommodityType == (byte)_ASSOCIATION_DATA_.CommodityType.Equip)
				s.Send(new M2C_Equips { equips = new[] { s.Player.AddEquip(row.unCommoditySubID, 1) } });
			else
				s.Send(new M2C_Items { items = new[] { s.Player.AddItem(row.unCommoditySubID, 1) } });
			data.bCommodityPurchaseds[p.nCommodityIndex] = 1;
			s.Send(new M2C_SetAssociationData { dbAssociationData = data });
		}

		static void RefreshCommoditys(Session s, C2M_RefreshCommoditys p)
		{
			DB_ASSOCIATION_DATA old = Commodities(s.Player);
			if (old.RefreshDateTime > DateTime.Now && !Pay(s, _ASSOCIATION_DATA_.CoinType.Point, CommodityRefreshPrice)) return;
			s.Send(new M2C_SetAssociationData { dbAssociationData = NewCommodities(s.Player, old) });
		}
	}
}
