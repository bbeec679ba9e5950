// Stand-in for the game's map server: a player's mail, friends and friend requests, and the chat
// that all players share. Mail and friend records are built the way the client reads them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	/// <summary>A friendship as one side holds it: its record id and when that side last sent a gift.</summary>
	public class FriendLink
	{
		public long Uid;
		public DateTime GiftSent;
	}

	public partial class Player
	{
		/// <summary>The mails in the box; a claimed or deleted mail leaves it.</summary>
		public readonly List<M2C_DB_MAIL_DATA> Mails = new List<M2C_DB_MAIL_DATA>();
		/// <summary>Friends by their invite id.</summary>
		public readonly Dictionary<string, FriendLink> Friends = new Dictionary<string, FriendLink>();
		/// <summary>Requests this player sent (by the invitee's invite id) and received (by the inviter's), each with its record id.</summary>
		public readonly Dictionary<string, long> Applied = new Dictionary<string, long>(), Invited = new Dictionary<string, long>();
		/// <summary>The connection of the player's last login, to push what others do to it.</summary>
		public Session Online;
		public DateTime LoginTime;
		bool m_WelcomeMail;

		/// <summary>The hero shown for this player to others (the leader of the self data).</summary>
		public DB_HERO_DATA Leader() { return Heros.Count > 0 ? Heros[0] : new DB_HERO_DATA(); }

		/// <summary>The mails a new account finds in its box: the mail rows of newplayer.xml, once.</summary>
		public void GiveWelcomeMail()
		{
			if (m_WelcomeMail) return;
			m_WelcomeMail = true;
			XElement x;
			using (var s = typeof(Store).Assembly.GetManifestResourceStream("newplayer.xml"))
				x = XDocument.Load(s).Root;
			foreach (XElement m in x.Elements("mail"))
				Mails.Add(new M2C_DB_MAIL_DATA
				{
					lUniqueID = Store.NewUid(), Sender = (string)m.Attribute("sender"), Title = (string)m.Attribute("title") ?? string.Empty,
					Content = (string)m.Attribute("content"), ReceiverID = InviteId, Receiver = Name,
					get1 = Award((string)m.Attribute("get1")), get2 = Award((string)m.Attribute("get2")),
					SendTime = DateTime.Now.AddMinutes(-(int?)m.Attribute("minutes_ago") ?? 0),
				});
		}

		/// <summary>An attachment "type,id or amount,rank or count"; none is three zeros.</summary>
		static int[] Award(string v)
		{
			return v == null ? new int[3] : v.Split(',').Select(int.Parse).ToArray();
		}

		/// <summary>This player's record of a friend.</summary>
		public M2C_DB_FRIEND_DATA FriendData(Player friend)
		{
			FriendLink link = Friends[friend.InviteId];
			return new M2C_DB_FRIEND_DATA
			{
				lUniqueID = link.Uid, pUserName = Name, pUserID = InviteId, pFriendName = friend.Name, pFriendID = friend.InviteId,
				iLevel = friend.Level, Leader = friend.Leader(), lLoginTime = friend.LoginTime, lUserSendTime = link.GiftSent,
			};
		}

		/// <summary>A request from inviter to invitee as <paramref name="shown"/>'s view of the other one: the Invite* columns describe the other player.</summary>
		public static M2C_DB_CHECKFRIEND_DATA CheckData(long uid, Player inviter, Player invitee, Player shown)
		{
			return new M2C_DB_CHECKFRIEND_DATA
			{
				lUniqueID = uid, InviteID = inviter.InviteId, InviteeID = invitee.InviteId, InviteName = shown.Name,
				InviteLevel = shown.Level, InviteLoginTime = shown.LoginTime, InviteLeader = shown.Leader(),
			};
		}

		public M2C_UpdateFriendData FriendUpdate()
		{
			return new M2C_UpdateFriendData
			{
				FriendDataS = Friends.Keys.Select(Store.FindByInviteId).Where(f => f != null).Select(FriendData).ToArray(),
				CheckDataS = Invited.Select(kv => CheckData(kv.Value, Store.FindByInviteId(kv.Key), this, Store.FindByInviteId(kv.Key))).ToArray(),
				CheckAddDataS = Applied.Select(kv => CheckData(kv.Value, this, Store.FindByInviteId(kv.Key), Store.FindByInviteId(kv.Key))).ToArray(),
			};
		}

		/// <summary>Sends to this player's open connection, if it has one.</summary>
		public void Push(TELRELIN.Network.ProtocolBase p)
		{
			if (Online == null) return;
			try { Online.Send(p); }
			catch (Exception) { Online = null; }
		}
	}

	/// <summary>The chat all players share: world and system lines for everyone, whispers for their two players.</summary>
	public static class Chat
	{
		public const int Keep = 100;
		public static readonly List<CHAT_DATA> Lines = new List<CHAT_DATA>();
		static long s_LastId;

		public static void Add(CHAT_DATA line)
		{
			line.lID = ++s_LastId;
			Lines.Add(line);
			if (Lines.Count > Keep * 10) Lines.RemoveRange(0, Lines.Count - Keep * 10);
		}

		/// <summary>The lines after <paramref name="after"/> the player may see: world and system with N, own whispers with S.</summary>
		public static CHAT_DATA[] Since(Player pl, long after, bool normal, bool secret)
		{
			return Lines.Where(l => l.lID > after && (l.cType == (byte)CHAT_TYPE._CT_CHAT
					? secret && (l.lSID == pl.Id || l.lRID == pl.Id) : normal))
				.Reverse().Take(Keep).Reverse().ToArray();
		}
	}
}
