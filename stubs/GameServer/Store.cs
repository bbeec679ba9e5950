// Stand-in for the game's account and map servers: the accounts and their players, kept in memory
// for the life of the process and shared by every connection. A new player starts with what
// newplayer.xml lists.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	/// <summary>One account's player; its lists hold the same records the client receives.</summary>
	public partial class Player
	{
		public long Id;
		public string Account, Name, InviteId, Verify;
		public byte Servant;
		public int Level, Ap, FriendPoint, HeroLimit, ItemLimit, FriendLimit, MapLogins;
		/// <summary>The party (1..6) of the player's last battle, as acParty numbers it; the first until a battle.</summary>
		public int LastParty = 1;
		public long Exp, Money, Reputation, Points, FreePoints, TutorFlag, LastApTime;
		public uint ChatPic;
		public string Intro = string.Empty;
		public List<DB_HERO_DATA> Heros = new List<DB_HERO_DATA>();
		public List<DB_EQUIP_DATA> Equips = new List<DB_EQUIP_DATA>();
		public List<DB_ITEM_DATA> Items = new List<DB_ITEM_DATA>();
		public List<DB_MAP_DATA> Maps = new List<DB_MAP_DATA>();
		public List<DB_BUILD_DATA> Builds = new List<DB_BUILD_DATA>();
		public DB_TOWN_DATA Town = new DB_TOWN_DATA();

		public M2C_Resources Resources()
		{
			return new M2C_Resources { level = Level, exp = Exp, iFriendPoint = FriendPoint, money = Money,
				reputation = Reputation, ap = Ap, lastaptime = LastApTime };
		}

		public M2C_SelfData SelfData()
		{
			return new M2C_SelfData
			{
				login_id = Id, lPoints = Points, lFreePoints = FreePoints, lTotalPoints = Points, lTotalFreePoints = FreePoints,
				pName = Name, cServant = Servant, ResourcesData = Resources(), pInviteId = InviteId, nChatPicXid = ChatPic,
				HeroLimit = HeroLimit, ItemLimit = ItemLimit, FriendLimitEx = FriendLimit,
				lLeader = Heros.Count > 0 ? Heros[0].lUniqueID : 0, lLoginTime = DateTime.Now.Ticks, lTutorFlag = TutorFlag, sBattleUID = BattleRoom.UidOf(this),
				pIntro = Intro, iHeroExpand = HeroExpand, iEquipExpand = EquipExpand, nLastUseParty = LastParty,
				EncounterBattle = Encounter ?? new DB_ENCOUNTERBATTLE_DATA(),
			};
		}

		public DB_EQUIP_DATA AddEquip(uint equipID, byte rank)
		{
			var e = new DB_EQUIP_DATA { lUniqueID = Store.NewUid(), lPlayerID = Id, uEquipID = equipID, cRank = rank, cLevel = 1 };
			Equips.Add(e);
			return e;
		}

		public DB_ITEM_DATA AddItem(uint itemID, int num)
		{
			DB_ITEM_DATA i = Items.Find(x => x.ItemID == itemID);
			if (i == null)
				Items.Add(i = new DB_ITEM_DATA { lUniqueID = Store.NewUid(), ItemID = itemID, PlayerID = Id });
			i.Num += num;
			return i;
		}
	}

	/// <summary>All accounts. Requests are handled under <see cref="Lock"/>, one at a time.</summary>
	public static class Store
	{
		public static readonly object Lock = new object();
		static readonly Dictionary<string, Player> accounts = new Dictionary<string, Player>();
		static long lastUid, lastId;
		static XElement newPlayer;

		public static long NewUid() { return ++lastUid; }

		public static Player Find(string account)
		{
			Player p;
			return account != null && accounts.TryGetValue(account, out p) ? p : null;
		}

		public static Player FindById(long id) { return accounts.Values.FirstOrDefault(p => p.Id == id); }

		public static Player FindByInviteId(string inviteId) { return accounts.Values.FirstOrDefault(p => p.InviteId == inviteId); }

		public static Player FindByName(string name) { return accounts.Values.FirstOrDefault(p => p.Name == name); }

		public static bool NameTaken(string name) { return accounts.Values.Any(p => p.Name == name); }

		/// <summary>A new player from newplayer.xml; an empty account gets a made-up one.</summary>
		public static Player Create(string account, string name, byte servant)
		{
			XElement x = NewPlayerData();
			long id = ++lastId;
			var p = new Player
			{
				Id = id, Account = string.IsNullOrEmpty(account) ? "local_" + id : account, Name = name, Servant = servant,
				InviteId = "INV" + id.ToString("D6"), Verify = Guid.NewGuid().ToString("N"),
				Level = (int)Num(x, "level", 1), Exp = Num(x, "exp"), Money = Num(x, "money"), Reputation = Num(x, "reputation"),
				Ap = (int)Num(x, "ap"), LastApTime = DateTime.Now.Ticks, Points = Num(x, "points"), FreePoints = Num(x, "free_points"),
				FriendPoint = (int)Num(x, "friend_point"), HeroLimit = (int)Num(x, "hero_limit"), ItemLimit = (int)Num(x, "item_limit"),
				FriendLimit = (int)Num(x, "friend_limit"), ChatPic = (uint)Num(x, "chat_pic"), TutorFlag = Num(x, "tutor_flag"),
			};
			// an account whose id starts with tutor_ has not played the first-play tutorial yet (FIRST_ALL)
			if (p.Account.StartsWith("tutor_"))
				p.TutorFlag &= ~(long)C2M_SendTutorFlag.TUTOR_FLAG.FIRST_ALL;
			p.Town = new DB_TOWN_DATA { lTownUID = NewUid(), lAccountID = id };
			foreach (XElement h in x.Elements("hero"))
			{
				uint equip = (uint)Num(h, "equip");
				p.Heros.Add(new DB_HERO_DATA { lUniqueID = NewUid(), playerID = id, heroID = (uint)Num(h, "id"),
					level = (byte)Num(h, "level", 1), rank = (byte)Num(h, "rank", 1), acParty = new[] { (int)Num(h, "party"), 0, 0, 0, 0, 0 },
					lEquipUID = equip != 0 ? p.AddEquip(equip, 1).lUniqueID : 0 });
			}
			foreach (XElement e in x.Elements("equip"))
				p.AddEquip((uint)Num(e, "id"), (byte)Num(e, "rank", 1));
			foreach (XElement i in x.Elements("item"))
				p.AddItem((uint)Num(i, "id"), (int)Num(i, "num", 1));
			foreach (XElement b in x.Elements("build"))
				p.Builds.Add(new DB_BUILD_DATA { lBID = NewUid(), lAID = id, uBuildID = (uint)Num(b, "id"),
					cLevel = (byte)Num(b, "level", 1), cPos = (byte)Num(b, "pos") });
			accounts[p.Account] = p;
			return p;
		}

		static long Num(XElement e, string name, long def = 0) { return (long?)e.Attribute(name) ?? def; }

		static XElement NewPlayerData()
		{
			if (newPlayer == null)
				using (var s = typeof(Store).Assembly.GetManifestResourceStream("newplayer.xml"))
					newPlayer = XDocument.Load(s).Root;
			return newPlayer;
		}
	}
}
