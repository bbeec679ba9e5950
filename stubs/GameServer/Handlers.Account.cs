// Stand-in for the game's account and map servers: account, profile and home-screen requests
// (transfer codes, serial codes, stamina refill, profile intro, leader picture) and the kick of a
// session whose account logs in again elsewhere.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public partial class Player
	{
		/// <summary>MD5 of the transfer password set with C2M_ProduceContinueCode; the transfer ID is the invite id.</summary>
		public string ContinuePassword;
		/// <summary>The serial codes this player has redeemed.</summary>
		public HashSet<string> Serials = new HashSet<string>();
		/// <summary>The map-server connection the player is logged in on.</summary>
		public Session MapSession;
	}

	public static partial class Handlers
	{
		/// <summary>Notes (string ids) the account handlers send.</summary>
		public const uint NoteWrongContinueCode = 748, NoteUnknownSerial = 4716, NoteSerialUsed = 4717, NoteLoggedInElsewhere = 4718;

		static void RegisterAccount()
		{
			On<C2A_InputContinueCode>(InputContinueCode);
			On<C2A_CheckContinueCode>(CheckContinueCode);
			On<C2M_ProduceContinueCode>(ProduceContinueCode);
			On<C2M_GetVItemForCardNo>(GetVItemForCardNo);
			On<C2M_EnergyResume>(EnergyResume);
			On<C2M_SetIntroMessage>(SetIntroMessage);
			On<C2M_ChangeChatPic>(ChangeChatPic);
		}

		// ---- transfer codes ----

		static void InputContinueCode(Session s, C2A_InputContinueCode p)
		{
			Player player = Store.FindByInviteId(p.ContinueID);
			if (player == null || player.ContinuePassword == null || player.ContinuePassword != p.Password)
			{
				s.Send(new A2C_Note { uNoteID = NoteWrongContinueCode, Params = new string[0] });
				return;
			}
			s.Send(new A2C_InputContinueCode { Account = player.Account, ContinueID = p.ContinueID });
		}

		/// <summary>The code is used up; the client then logs in as the account.</summary>
		static void CheckContinueCode(Session s, C2A_CheckContinueCode p)
		{
			Player player = Store.Find(p.Account);
			if (player == null || player.InviteId != p.ContinueID || player.ContinuePassword == null)
			{
				s.Send(new A2C_Note { uNoteID = NoteWrongContinueCode, Params = new string[0] });
				return;
			}
			player.ContinuePassword = null;
			s.Send(new A2C_CheckContinueCode());
		}

		static void ProduceContinueCode(Session s, C2M_ProduceContinueCode p)
		{
			s.Player.ContinuePassword = p.Password;
			s.Send(new M2C_ProduceContinueCode { DeadLine = DateTime.Now.AddDays(30).Ticks });
		}

		/// <summary>The root of one of the server's own data files.</summary>
		static XElement ServerData(string file)
		{
			using (var st = typeof(Handlers).Assembly.GetManifestResourceStream(file))
				return XDocument.Load(st).Root;
		}

		// ---- news ----

		/// <summary>The news of news.xml, dated from today; they show for a week from their posting.</summary>
		static DB_GOVERNMENT_DATA[] News()
		{
			return ServerData("news.xml").Elements("item").Select(x =>
			{
				DateTime date = DateTime.Today.AddDays(-(int?)x.Attribute("days") ?? 0);
				return new DB_GOVERNMENT_DATA { id = (long)x.Attribute("id"), date = date, title = (string)x.Attribute("title"),
					content = (string)x.Attribute("content"), uPic = (uint?)x.Attribute("pic") ?? 0, lStartTime = date,
					lEndTime = date.AddDays(7), pUrl = (string)x.Attribute("url") ?? string.Empty, sort = (int?)x.Attribute("sort") ?? 0 };
			}).ToArray();
		}

		// ---- serial codes ----

		static XElement serials;

		/// <summary>A serial code row of serials.xml, or null.</summary>
		static XElement Serial(string code)
		{
			if (serials == null)
				serials = ServerData("serials.xml");
			return serials.Elements("serial").FirstOrDefault(x => string.Equals((string)x.Attribute("code"), code, StringComparison.OrdinalIgnoreCase));
		}

		static void GetVItemForCardNo(Session s, C2M_GetVItemForCardNo p)
		{
			Player pl = s.Player;
			XElement row = Serial(p.pCardno);
			string code = row == null ? null : (string)row.Attribute("code");
			if (row == null || pl.Serials.Contains(code))
			{
				s.Send(new M2C_GetVItemForCardNo { cResult = 1, selfData = pl.SelfData() });
				s.Send(new M2C_Note { uNoteID = row == null ? NoteUnknownSerial : NoteSerialUsed, Params = new string[0], bShowTitle = true });
				return;
			}
			pl.Serials.Add(code);
			var reply = new M2C_GetVItemForCardNo
			{
				uMoney = (uint?)row.Attribute("money") ?? 0, uFreindPoint = (uint?)row.Attribute("friend_point") ?? 0,
				uFreePoint = (uint?)row.Attribute("free_points") ?? 0, uItem = (uint?)row.Attribute("item") ?? 0,
			};
			pl.Money += reply.uMoney;
			pl.FriendPoint += (int)reply.uFreindPoint;
			pl.FreePoints += reply.uFreePoint;
			if (reply.uItem != 0)
				reply.Item = new[] { pl.AddItem(reply.uItem, (int?)row.Attribute("num") ?? 1) };
			reply.selfData = pl.SelfData();
			s.Send(reply);
		}

		// ---- stamina ----

		/// <summary>Loads the game tables the handlers price and limit with, once.</summary>
		static void LoadTables()
		{
			if (tablesLoaded)
				return;
			string[] names = { "price", "exp", "indecent" };
			_GAMEDATA_.LoadDataFromXML1(name => names.Contains(name) ? new XmlTextReader(Server.SettingFile(name + ".xml")) : null);
			tablesLoaded = true;
		}

		static bool tablesLoaded;

		/// <summary>Takes the price from the free points first, then from the paid ones; false if they are too few.</summary>
		static bool SpendPoints(Player pl, long price)
		{
			if (pl.FreePoints + pl.Points < price)
				return false;
			long free = Math.Min(pl.FreePoints, price);
			pl.FreePoints -= free;
			pl.Points -= price - free;
			return true;
		}


		/// <summary>Refills stamina to the level's limit for _PRICEDATA_ 6's points; full stamina or too few points: a note.</summary>
		static void EnergyResume(Session s, C2M_EnergyResume p)
		{
			LoadTables();
			Player pl = s.Player;
			int limit = (int)_EXPDATA_.g_EnergyLimit.GetExp(pl.Level);
			long step = TimeSpan.FromMinutes(TELRELIN.Data.PlayerParams.AP_RESUME_MINUTES).Ticks;
			for (; pl.Ap < limit && DateTime.Now.Ticks - pl.LastApTime >= step; pl.LastApTime += step)
				pl.Ap++;
			if (pl.Ap >= limit)
			{
				s.Send(new M2C_Note { uNoteID = 1093, Params = new string[0], bShowTitle = true });
				return;
			}
			if (!SpendPoints(pl, _PRICEDATA_.GetEnergyResume()))
			{
				Note(s, NotePointShort);
				return;
			}
			pl.Ap = limit;
			pl.LastApTime = DateTime.Now.Ticks;
			s.Send(new M2C_EnergyResume { resources = pl.Resources(), points = Points(pl) });
		}

		// ---- profile ----

		static void SetIntroMessage(Session s, C2M_SetIntroMessage p)
		{
			LoadTables();
			string intro = (p.pIntroMessage ?? string.Empty).Replace("\n", " ");
			if (_INDECENT_DATA_.CheckContent(intro))
			{
				s.Send(new M2C_Note { uNoteID = 1099, Params = new string[0], bShowTitle = true });
				return;
			}
			s.Player.Intro = intro;
			s.Send(new M2C_SetIntroMessage { pIntroMessage = intro });
		}

		/// <summary>The picture is one of the player's own heroes; any other id leaves it as it is (0 in the reply).</summary>
		static void ChangeChatPic(Session s, C2M_ChangeChatPic p)
		{
			Player pl = s.Player;
			bool owned = pl.Heros.Any(h => h.heroID == p.nChatPicXID);
			if (owned)
				pl.ChatPic = p.nChatPicXID;
			s.Send(new M2C_ChangeChatPic { nChatPicXID = owned ? p.nChatPicXID : 0 });
		}

		// ---- one connection a player ----

		/// <summary>
		/// A second map login of the same player drops the first connection, after a note; the
		/// client there shows its disconnect dialog.
		/// </summary>
		static void KickOtherSession(Session s, Player player)
		{
			Session old = player.MapSession;
			player.MapSession = s;
			if (old == null || old == s)
				return;
			Console.Error.WriteLine("GameServer: " + player.Account + " logged in again; the older connection is dropped");
			try
			{
				old.Send(new M2C_Note { uNoteID = NoteLoggedInElsewhere, Params = new string[0], bShowTitle = true });
				old.Stream.Close();
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
		}
	}
}
