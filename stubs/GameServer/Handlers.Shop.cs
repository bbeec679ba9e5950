// Stand-in for the game's map server: the shop jobs. Hero and equipment draws and their odds, the
// hero and equipment box expansion, the order number of a point purchase (the purchase itself goes
// to the billing stand-in, which answers unpaid: no points are added here), and the association
// commodity shop. Prices come from the client's own tables (price, hero, equip, association, item, iab);
// the pools from drawcard.xml (heroes, the server's own table) and drawequip.xml (_DRAWEQUIPDATA_).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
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
			string[] names = { "price", "hero", "equip", "item", "association", "iab", "drawequip" };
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
					Note(s, NoteNotOnSale);
					return false;
			}
			if (note != 0)
			{
				Note(s, note);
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

		/// <summary>One entry of a draw pool: a hero or equipment id, the rank it comes at, its weight in that draw.</summary>
		struct DrawRow { public uint Id; public int Rank, Weight; }

		static List<XElement> s_HeroDraws;

		/// <summary>The hero pool of a draw type: the rows of drawcard.xml (the server's own table, which the client
		/// skips; columns prob0.. by C2M_DrawCard.Colume) with a weight in the column of that type.</summary>
		static List<DrawRow> HeroPool(C2M_DrawCard.Colume type)
		{
			if (s_HeroDraws == null)
				s_HeroDraws = XDocument.Load(Server.SettingFile("drawcard.xml")).Root.Elements().ToList();
			return s_HeroDraws.Select(x => new DrawRow { Id = (uint?)x.Attribute("prob0") ?? 0, Rank = Math.Max(1, (int?)x.Attribute("prob1") ?? 1),
				Weight = (int?)x.Attribute("prob" + (int)type) ?? 0 }).Where(r => r.Weight > 0 && _HERODATA_.GetData(r.Id) != null).ToList();
		}

		/// <summary>The equipment pool of a draw type: _DRAWEQUIPDATA_ (drawequip.xml), whose instance of each
		/// C2M_DrawEquip.Colume holds that column of every row: the ids, the ranks and each draw type's weights.</summary>
		static List<DrawRow> EquipPool(C2M_DrawEquip.Colume type)
		{
			_DRAWEQUIPDATA_ weights = _GAMEDATA_<uint, _DRAWEQUIPDATA_>.GetData((uint)type);
			if (weights == null || type <= C2M_DrawEquip.Colume.SELLTYPE) return new List<DrawRow>();
			return weights.nProbs.Select((w, i) => new DrawRow { Id = (uint)_DRAWEQUIPDATA_.g_Equip.nProbs[i],
				Rank = Math.Max(1, _DRAWEQUIPDATA_.g_Rank.nProbs[i]), Weight = w })
				.Where(r => r.Weight > 0 && _EQUIPDATA_.GetData(r.Id) != null).ToList();
		}

		/// <summary>One row of a pool, by weight.</summary>
		static DrawRow Pick(List<DrawRow> pool)
		{
			int roll = ShopRandom.Next(pool.Sum(r => r.Weight));
			return pool.First(r => (roll -= r.Weight) < 0);
		}

		static DB_HERO_DATA NewHero(Player pl, DrawRow row)
		{
			var hero = new DB_HERO_DATA { lUniqueID = Store.NewUid(), playerID = pl.Id, heroID = row.Id, level = 1, rank = (byte)row.Rank };
			pl.Heros.Add(hero);
			return hero;
		}

		/// <summary>1 hero, or 10 and one more (additionalDBHeroData, from the ten draw's _ADD pool) for a ten draw;
		/// all join the player's heroes, and the draw counts for the newcomer award of a hero draw.</summary>
		static void DrawCard(Session s, C2M_DrawCard p)
		{
			ShopTables();
			var type = (C2M_DrawCard.Colume)p.DrawType;
			bool ten = type == C2M_DrawCard.Colume.POINTTENDRAW || type == C2M_DrawCard.Colume.FREETENDRAW || type == C2M_DrawCard.Colume.SPECIAL_1_TENDRAW;
			bool friend = type == C2M_DrawCard.Colume.FREEONEDRAW || type == C2M_DrawCard.Colume.FREETENDRAW;
			bool special = type == C2M_DrawCard.Colume.SPECIAL_1_ONEDRAW || type == C2M_DrawCard.Colume.SPECIAL_1_TENDRAW;
			_ASSOCIATION_DATA_.CoinType coin;
			int price;
			List<DrawRow> pool = HeroPool(type), extra = ten && !friend ? HeroPool(type + 1) : pool;
			if (!DrawPrice(ten, friend, special, out coin, out price) || pool.Count == 0 || extra.Count == 0)
			{
				Note(s, NoteNotOnSale);
				return;
			}
			if (!Pay(s, coin, price)) return;
			var reply = new M2C_DrawCard { DrawType = p.DrawType };
			reply.heros = Enumerable.Range(0, ten ? 10 : 1).Select(i => NewHero(s.Player, Pick(pool))).ToArray();
			if (ten) reply.additionalDBHeroData = NewHero(s.Player, Pick(extra));
			s.Send(reply);
			AwardState a = Awards(s.Player);
			a.Record(s.Player, (byte)_AWARDDATA_.AwardFinType.NEWCOMER_DRAWHERO).Count++;
			SendAwardState(s, a);
		}

		/// <summary>1 equipment, or 10 and one more (from the ten draw's _ADD pool) for a ten draw; all join the player's equipment.</summary>
		static void DrawEquip(Session s, C2M_DrawEquip p)
		{
			ShopTables();
			var type = (C2M_DrawEquip.Colume)p.DrawEquipType;
			bool ten = type == C2M_DrawEquip.Colume.POINTTENDRAW || type == C2M_DrawEquip.Colume.REPUTATIONTENDRAW || type == C2M_DrawEquip.Colume.SPECIAL_TEN_DRAW;
			bool friend = type == C2M_DrawEquip.Colume.REPUTATIONONEDRAW || type == C2M_DrawEquip.Colume.REPUTATIONTENDRAW;
			bool special = type == C2M_DrawEquip.Colume.SPECIAL_ONE_DRAW || type == C2M_DrawEquip.Colume.SPECIAL_TEN_DRAW;
			_ASSOCIATION_DATA_.CoinType coin;
			int price;
			List<DrawRow> pool = EquipPool(type), extra = type == C2M_DrawEquip.Colume.POINTTENDRAW ? EquipPool(C2M_DrawEquip.Colume.POINTTENDRAW_ADD) : pool;
			if (!DrawPrice(ten, friend, special, out coin, out price) || pool.Count == 0 || extra.Count == 0)
			{
				Note(s, NoteNotOnSale);
				return;
			}
			if (!Pay(s, coin, price)) return;
			var reply = new M2C_DrawEquip { DrawEquipType = p.DrawEquipType };
			reply.DBEquips = Enumerable.Range(0, ten ? 11 : 1).Select(i =>
			{
				DrawRow e = Pick(i < 10 ? pool : extra);
				return s.Player.AddEquip(e.Id, (byte)e.Rank);
			}).ToArray();
			s.Send(reply);
		}

		/// <summary>The odds of a pool: each rank in it gets its share of the weights, in percent, from the lowest rank up.</summary>
		static int[] RankOdds(List<DrawRow> pool)
		{
			int total = Math.Max(1, pool.Sum(r => r.Weight));
			return pool.Select(r => r.Rank).Distinct().OrderBy(r => r).Select(rank => pool.Where(r => r.Rank == rank).Sum(r => r.Weight) * 100 / total).ToArray();
		}

		/// <summary>The odds of the single draw of the type asked (C2M_GetDrawInfo.Type: point, friend points, special).</summary>
		static void GetDrawInfo(Session s, C2M_GetDrawInfo p)
		{
			ShopTables();
			var type = (C2M_GetDrawInfo.Type)p.DrawType;
			List<DrawRow> pool = HeroPool(type == C2M_GetDrawInfo.Type.Reputation ? C2M_DrawCard.Colume.FREEONEDRAW
				: type == C2M_GetDrawInfo.Type.Special ? C2M_DrawCard.Colume.SPECIAL_1_ONEDRAW : C2M_DrawCard.Colume.POINTONEDRAW);
			s.Send(new M2C_GetDrawInfo { DrawHeroId = pool.Select(r => (int)r.Id).ToArray(), DrawHeroRank = pool.Select(r => r.Rank).ToArray(), DrawRankProb = RankOdds(pool) });
		}

		static void GetDrawEquipInfo(Session s, C2M_GetDrawEquipInfo p)
		{
			ShopTables();
			var type = (C2M_GetDrawEquipInfo.Type)p.DrawType;
			List<DrawRow> pool = EquipPool(type == C2M_GetDrawEquipInfo.Type.Reputation ? C2M_DrawEquip.Colume.REPUTATIONONEDRAW
				: type == C2M_GetDrawEquipInfo.Type.Special ? C2M_DrawEquip.Colume.SPECIAL_ONE_DRAW : C2M_DrawEquip.Colume.POINTONEDRAW);
			s.Send(new M2C_GetDrawEquipInfo { DrawEquipId = pool.Select(r => (int)r.Id).ToArray(), DrawEquipRank = pool.Select(r => r.Rank).ToArray(), DrawRankProb = RankOdds(pool) });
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
			if (pack == null)
			{
				Note(s, NoteNotOnSale);
				return;
			}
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
			_ASSOCIATION_DATA_ row = p.nCommodityIndex < 0 || p.nCommodityIndex >= CommoditySlots || data.bCommodityPurchaseds[p.nCommodityIndex] != 0 ? null
				: _GAMEDATA_<uint, _ASSOCIATION_DATA_>.GetData(data.unCommodityIDs[p.nCommodityIndex]);
			if (row == null)
				Note(s, NoteNotOnSale);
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
