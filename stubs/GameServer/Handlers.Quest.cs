// Stand-in for the game's map server: monthly login, consecutive-login bonus, quests and newcomer
// quests. A player's award state is a counter per award kind (DB_AWARD_RECORD, keyed by the kind,
// 101 for the monthly login) and the awards taken with their time; the rewards come from the
// client's own tables (month.xml, award.xml).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	/// <summary>One player's awards: counters per award kind and the awards taken.</summary>
	public class AwardState
	{
		public readonly Dictionary<byte, DB_AWARD_RECORD> Records = new Dictionary<byte, DB_AWARD_RECORD>();
		public readonly Dictionary<uint, DateTime> Taken = new Dictionary<uint, DateTime>();
		public DateTime LastLogin;

		public DB_AWARD_RECORD Record(Player pl, byte kind)
		{
			DB_AWARD_RECORD r;
			if (!Records.TryGetValue(kind, out r))
				Records.Add(kind, r = new DB_AWARD_RECORD { uid = Store.NewUid(), playerid = pl.Id, AwardType = kind });
			return r;
		}

		public int Count(byte kind)
		{
			DB_AWARD_RECORD r;
			return Records.TryGetValue(kind, out r) ? r.Count : 0;
		}
	}

	public partial class Player
	{
		public readonly AwardState Awards = new AwardState();
	}

	public static partial class Handlers
	{
		const byte MonthRecord = (byte)DB_AWARD_RECORD.AWARD_TYPE.LOGIN_MONTH;
		/// <summary>The string of the note that answers a claim whose award is not reached or taken already.</summary>
		public const uint NoteNotReady = 4819;

		static bool s_TablesLoaded;

		static void RegisterQuest()
		{
			On<C2M_MONTHLOGIN>(MonthLogin);
			On<C2M_SaveAward>(SaveAward);
			On<C2M_FastGet>(FastGet);
			// After the login pushes of Handlers.cs: the day's login counts, then the award state.
			Action<Session, ProtocolBase> selfData = Table[new C2M_RequestSelfData().ID];
			Table[new C2M_RequestSelfData().ID] = (s, p) => { selfData(s, p); CountLogin(s); };
		}

		static AwardState Awards(Player pl)
		{
			if (!s_TablesLoaded)
			{
				var tables = new[] { "month", "award", "exp", "string", "item" };
				_GAMEDATA_.LoadDataFromXML1(name => tables.Contains(name) ? new XmlTextReader(Server.SettingFile(name + ".xml")) : null);
				s_TablesLoaded = true;
			}
			return pl.Awards;
		}

		/// <summary>The first login of a day adds to the login days and to the streak of days in a row (at most 7).</summary>
		static void CountLogin(Session s)
		{
			AwardState a = Awards(s.Player);
			DateTime today = DateTime.Now.Date;
			if (a.LastLogin != today)
			{
				a.Record(s.Player, (byte)_AWARDDATA_.AwardFinType.LOGIN_COUNT).Count++;
				DB_AWARD_RECORD keep = a.Record(s.Player, (byte)_AWARDDATA_.AwardFinType.KEEP_LOGIN);
				keep.Count = a.LastLogin == today.AddDays(-1) ? Math.Min(keep.Count + 1, 7) : 1;
				a.LastLogin = today;
			}
			SendAwardState(s, a);
		}

		static void SendAwardState(Session s, AwardState a)
		{
			s.Send(new M2C_UpdateAwardRecord { AwardRecordDatas = a.Records.Values.ToArray() });
			s.Send(new M2C_GetAward { ActivityAward = new DB_ACTIVITYAWARD_DATA[0],
				Award = a.Taken.Select(t => new M2C_DB_AWARD_DATA { uAwardID = t.Key, lFinishTime = t.Value }).ToArray() });
		}

		/// <summary>The first request of a day claims the next day of this month's calendar; later ones only show it.</summary>
		static void MonthLogin(Session s, C2M_MONTHLOGIN p)
		{
			Player pl = s.Player;
			DateTime now = DateTime.Now;
			DB_AWARD_RECORD r = Awards(pl).Record(pl, MonthRecord);
			DateTime last = new DateTime(r.UpdateTime);
			if (r.UpdateTime == 0 || last.Date != now.Date)
			{
				if (last.Year != now.Year || last.Month != now.Month)
					r.Count = 0;
				r.Count++;
				r.UpdateTime = now.Ticks;
				_MONTHDATA_ day = _MONTHDATA_.GetMonthData(now.Month).Find(m => m.id % 100 == r.Count);
				if (day != null)
					SendGoods(s, Grant(pl, day.Reputation, day.Money, day.Point, day.AP, day.Exp, day.Item, null, day.Equip, day.EquipRank));
			}
			s.Send(new M2C_MONTHLOGIN { AwardRecord = r, Resources = pl.Resources(), points = Points(pl) });
		}

		/// <summary>Claims one award (cType 0); a claim that is not reached answers with a note.</summary>
		static void SaveAward(Session s, C2M_SaveAward p)
		{
			AwardState a = Awards(s.Player);
			_AWARDDATA_ award = _GAMEDATA_<uint, _AWARDDATA_>.GetData(p.uAwardID);
			if (p.cType != 0 || award == null || !CanClaim(s.Player, a, award))
			{
				s.Send(new M2C_Note { uNoteID = NoteNotReady, Params = new string[0], bShowTitle = true });
				return;
			}
			M2C_SaveAward got = Claim(s.Player, a, award);
			got.uAwardID = award.id;
			SendAwardState(s, a);
			s.Send(got);
		}

		/// <summary>Claims every award of the list that can be claimed; the reply names those and sums their rewards.</summary>
		static void FastGet(Session s, C2M_FastGet p)
		{
			AwardState a = Awards(s.Player);
			var reply = new M2C_FastGet();
			var claimed = new List<uint>();
			var items = new List<DB_ITEM_DATA>();
			var equips = new List<DB_EQUIP_DATA>();
			foreach (uint id in p.uNormalAward.Distinct())
			{
				_AWARDDATA_ award = _GAMEDATA_<uint, _AWARDDATA_>.GetData(id);
				if (award == null || !CanClaim(s.Player, a, award))
					continue;
				M2C_SaveAward got = Claim(s.Player, a, award);
				reply.Reputation += got.Reputation; reply.Money += got.Money; reply.FreePoint += got.FreePoint;
				reply.AP += got.AP; reply.Exp += got.Exp;
				items.AddRange(got.Item);
				equips.AddRange(got.Equip);
				claimed.Add(id);
			}
			reply.uNormalAward = claimed.ToArray();
			reply.Item = items.Distinct().ToArray();
			reply.Equip = equips.ToArray();
			reply.pNote = RewardNote(reply);
			if (reply.Equip.Length > 0)
				s.Send(new M2C_Equips { equips = reply.Equip });
			SendAwardState(s, a);
			s.Send(reply);
		}

		/// <summary>Reached (progress as the client counts it) and not taken; the award before it taken.</summary>
		static bool CanClaim(Player pl, AwardState a, _AWARDDATA_ award)
		{
			_AWARDDATA_ before = award.Before == 0 ? null : _GAMEDATA_<uint, _AWARDDATA_>.GetData(award.Before);
			if (IsTaken(a, award) || (before != null && !IsTaken(a, before)))
				return false;
			int progress = award.FinType == _AWARDDATA_.AwardFinType.PLAYER_LEVEL ? pl.Level : a.Count((byte)award.FinType);
			return progress >= award.Finval;
		}

		static bool IsTaken(AwardState a, _AWARDDATA_ award)
		{
			DateTime t;
			return a.Taken.TryGetValue(award.id, out t) && (award.Type != _AWARDDATA_.AwardType.EVERYDAY || t.Date == DateTime.Now.Date);
		}

		/// <summary>Marks the award taken, counts the claim and gives its reward.</summary>
		static M2C_SaveAward Claim(Player pl, AwardState a, _AWARDDATA_ award)
		{
			a.Taken[award.id] = DateTime.Now;
			a.Record(pl, (byte)_AWARDDATA_.AwardFinType.NEWCOMER_AWARD_GET).Count++;
			return Grant(pl, award.Reputation, award.Money, award.Point, award.AP, award.Exp, award.Item, award.ItemNum, award.Equip, award.EquipRank);
		}

		/// <summary>Adds a reward to the player; gives back what was added (items and equipment as the player now holds them).</summary>
		static M2C_SaveAward Grant(Player pl, uint reputation, uint money, uint point, uint ap, uint exp,
			uint[] items, uint[] itemNums, uint[] equips, byte[] ranks)
		{
			pl.Reputation += reputation;
			pl.Money += money;
			pl.FreePoints += point;
			pl.Ap += (int)ap;
			pl.Exp += exp;
			if (_EXPDATA_.g_PlayerExp != null)
				pl.Level = Math.Max(pl.Level, (int)_EXPDATA_.g_PlayerExp.FindLevel(pl.Exp));
			return new M2C_SaveAward
			{
				Reputation = reputation, Money = money, FreePoint = point, AP = ap, Exp = exp,
				Item = items.Select((id, i) => pl.AddItem(id, itemNums != null && i < itemNums.Length ? (int)itemNums[i] : 1)).ToArray(),
				Equip = equips.Take(ranks.Length).Select((id, i) => pl.AddEquip(id, ranks[i])).ToArray(),
			};
		}

		/// <summary>Items and equipment of a month reward, which M2C_MONTHLOGIN does not carry.</summary>
		static void SendGoods(Session s, M2C_SaveAward got)
		{
			if (got.Item.Length > 0)
				s.Send(new M2C_Items { items = got.Item });
			if (got.Equip.Length > 0)
				s.Send(new M2C_Equips { equips = got.Equip });
		}

		static M2C_UpdatePoint Points(Player pl)
		{
			return new M2C_UpdatePoint { iPoint = (int)pl.Points, iTotalPoint = (int)pl.Points,
				iFreePoint = (int)pl.FreePoints, iTotalFreePoint = (int)pl.FreePoints };
		}

		/// <summary>The claimed rewards one a line, with the texts the client's reward dialogs use.</summary>
		static string RewardNote(M2C_FastGet r)
		{
			var lines = new List<string>();
			if (r.AP > 0) lines.Add(string.Format(_STRINGDATA_.GetString(194), r.AP));
			if (r.Exp > 0) lines.Add(string.Format(_STRINGDATA_.GetString(195), r.Exp));
			if (r.FreePoint > 0) lines.Add(string.Format(_STRINGDATA_.GetString(193), r.FreePoint));
			if (r.Reputation > 0) lines.Add(string.Format(_STRINGDATA_.GetString(191), r.Reputation));
			foreach (DB_ITEM_DATA i in r.Item) lines.Add(_STRINGDATA_.GetString(2514) + _GAMEDATA_<uint, _ITEMDATA_>.GetData(i.ItemID)?.pName);
			if (r.Money > 0) lines.Add(string.Format(_STRINGDATA_.GetString(192), r.Money));
			return string.Join("\n", lines);
		}
	}
}
