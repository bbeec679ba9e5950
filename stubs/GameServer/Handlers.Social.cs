// Stand-in for the game's map server: mail (read, claim, delete), friends (search, request,
// accept, reject, cancel, delete, gift points) and chat (world, whisper, stickers, profiles).
// What one player does to another is pushed to the other's connection when it is open, and the
// other finds it in its lists at its next login.
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public static partial class Handlers
	{
		/// <summary>Notes the client shows: a mail with nothing (left) to claim; a friend request that can't be made.</summary>
		public const uint NoteNothingToClaim = 8101, NoteCannotApply = 8102;
		/// <summary>Friend points a friend gets from one gift (one a day per friend).</summary>
		public const int GiftPoints = 10;
		/// <summary>M2C_SendChat.nResult: sent; empty; whisper to a name no player has.</summary>
		public const int ChatSent = 1, ChatEmpty = 2, ChatNoReceiver = 3;

		static void RegisterSocial()
		{
			On<C2M_ReadMailList>(ReadMailList);
			On<C2M_ReadMail>(ReadMail);
			On<C2M_GetMailAward>(GetMailAward);
			On<C2M_GetListMailAward>(GetListMailAward);
			On<C2M_DelMail>(DelMail);
			On<C2M_FriendIDSearch>(FriendIDSearch);
			On<C2M_AddFriendApply>(AddFriendApply);
			On<C2M_CheckAdd>(CheckAdd);
			On<C2M_DelOtherAdd>(DelOtherAdd);
			On<C2M_DelAddFriend>(DelAddFriend);
			On<C2M_DelFriend>(DelFriend);
			On<C2M_FriendSendGift>(FriendSendGift);
			On<C2M_ShowChat>(ShowChat);
			On<C2M_SendChat>(SendChat);
			On<C2M_GetOtherChatDetailData>(GetOtherChatDetailData);
			// After the login pushes of Handlers.cs (whose mail and friend lists are empty): the real ones.
			Action<Session, ProtocolBase> selfData = Table[new C2M_RequestSelfData().ID];
			Table[new C2M_RequestSelfData().ID] = (s, p) => { selfData(s, p); SocialLogin(s); };
		}

		static void SocialLogin(Session s)
		{
			Player pl = s.Player;
			pl.Online = s;
			pl.LoginTime = DateTime.Now;
			pl.GiveWelcomeMail();
			s.Send(new M2C_PlayerMail { playerMailDBData = pl.Mails.ToArray() });
			s.Send(pl.FriendUpdate());
		}

		// ---- mail ----

		static M2C_DB_MAIL_DATA Mail(Player pl, long uid) { return pl.Mails.Find(m => m.lUniqueID == uid); }

		static bool HasAward(M2C_DB_MAIL_DATA m) { return m.get1[0] != 0 || m.get2[0] != 0; }

		static void ReadMailList(Session s, C2M_ReadMailList p)
		{
			var read = p.lUniqueIDS.Select(uid => Mail(s.Player, uid)).Where(m => m != null).ToArray();
			foreach (M2C_DB_MAIL_DATA m in read) m.SetRead(true);
			s.Send(new M2C_ReadMailList { mMailS = read });
		}

		static void ReadMail(Session s, C2M_ReadMail p)
		{
			M2C_DB_MAIL_DATA m = Mail(s.Player, p.lUniqueID);
			if (m == null)
			{
				Note(s, NoteGone);
				return;
			}
			m.SetRead(true);
			s.Send(new M2C_ReadMail { lUniqueID = m.lUniqueID });
		}

		/// <summary>Only a mail with nothing to claim (or one claimed) may go; the client checks the same.</summary>
		static void DelMail(Session s, C2M_DelMail p)
		{
			M2C_DB_MAIL_DATA m = Mail(s.Player, p.lUniqueID);
			if (m == null || (HasAward(m) && !m.IsGetAward()))
			{
				Note(s, NoteGone);
				return;
			}
			s.Player.Mails.Remove(m);
			s.Send(new M2C_DelMail { lUniqueID = m.lUniqueID });
		}

		static void GetMailAward(Session s, C2M_GetMailAward p)
		{
			M2C_DB_MAIL_DATA m = Mail(s.Player, p.lUniqueID);
			if (m == null || !HasAward(m) || m.IsGetAward())
			{
				s.Send(new M2C_Note { uNoteID = NoteNothingToClaim, Params = new string[0], bShowTitle = true });
				return;
			}
			var got = new MailAwards();
			got.Claim(s.Player, m);
			s.Send(new M2C_GetMailAward { lUniqueID = m.lUniqueID, heros = got.Heros.ToArray(), items = got.Items.ToArray(),
				equips = got.Equips.ToArray(), Resources = s.Player.Resources(), Points = Points(s.Player) });
		}

		/// <summary>Claims every listed mail that has something left to claim; the note lists what came.</summary>
		static void GetListMailAward(Session s, C2M_GetListMailAward p)
		{
			var got = new MailAwards();
			var claimed = new List<long>();
			foreach (long uid in p.lUniqueIDs)
			{
				M2C_DB_MAIL_DATA m = Mail(s.Player, uid);
				if (m == null || !HasAward(m) || m.IsGetAward()) continue;
				got.Claim(s.Player, m);
				claimed.Add(uid);
			}
			s.Send(new M2C_GetListMailAward { lUniqueIDs = claimed.ToArray(), heros = got.Heros.ToArray(), items = got.Items.ToArray(),
				equips = got.Equips.ToArray(), Resources = s.Player.Resources(), Points = Points(s.Player),
				pNote = claimed.Count == 0 ? "Nothing to claim." : "Claimed " + claimed.Count + " mails: " + string.Join(", ", got.Notes) + "." });
		}

		/// <summary>What claims hand out: new heroes, items and equipment, and a line for each.</summary>
		class MailAwards
		{
			public readonly List<DB_HERO_DATA> Heros = new List<DB_HERO_DATA>();
			public readonly List<DB_ITEM_DATA> Items = new List<DB_ITEM_DATA>();
			public readonly List<DB_EQUIP_DATA> Equips = new List<DB_EQUIP_DATA>();
			public readonly List<string> Notes = new List<string>();

			/// <summary>Gives both attachments ({type, id or amount, rank or count}) and takes the mail out of the box.</summary>
			public void Claim(Player pl, M2C_DB_MAIL_DATA m)
			{
				Give(pl, m.get1);
				Give(pl, m.get2);
				m.SetGetAward();
				pl.Mails.Remove(m);
			}

			void Give(Player pl, int[] a)
			{
				switch ((M2C_DB_MAIL_DATA.GET_TYPE)a[0])
				{
					case M2C_DB_MAIL_DATA.GET_TYPE.HERO:
						var h = new DB_HERO_DATA { lUniqueID = Store.NewUid(), playerID = pl.Id, heroID = (uint)a[1], level = 1, rank = (byte)a[2], acParty = new int[6] };
						pl.Heros.Add(h);
						Heros.Add(h);
						Notes.Add("a hero");
						break;
					case M2C_DB_MAIL_DATA.GET_TYPE.ITEM:
						Items.Add(pl.AddItem((uint)a[1], a[2]));
						Notes.Add(a[2] + " items");
						break;
					case M2C_DB_MAIL_DATA.GET_TYPE.EQUIP:
						Equips.Add(pl.AddEquip((uint)a[1], (byte)a[2]));
						Notes.Add("equipment");
						break;
					case M2C_DB_MAIL_DATA.GET_TYPE.REPUTATION: pl.Reputation += a[1]; Notes.Add(a[1] + " reputation"); break;
					case M2C_DB_MAIL_DATA.GET_TYPE.MONEY: pl.Money += a[1]; Notes.Add(a[1] + " gold"); break;
					case M2C_DB_MAIL_DATA.GET_TYPE.POINT: pl.FreePoints += a[1]; Notes.Add(a[1] + " gems"); break;
					case M2C_DB_MAIL_DATA.GET_TYPE.AP: pl.Ap += a[1]; Notes.Add(a[1] + " stamina"); break;
				}
			}
		}

		// ---- friends ----

		static void FriendIDSearch(Session s, C2M_FriendIDSearch p)
		{
			Player other = Store.FindByInviteId(p.pInviteId);
			if (other == null || other == s.Player)
			{
				s.Send(new M2C_FriendIDSearch());
				return;
			}
			s.Send(new M2C_FriendIDSearch { level = other.Level, name = other.Name, invite_id = other.InviteId,
				login_time = other.LoginTime, Leader = other.Leader() });
		}

		/// <summary>A request to a player who is not a friend yet and has no request open with this one.</summary>
		static void AddFriendApply(Session s, C2M_AddFriendApply p)
		{
			Player me = s.Player, other = Store.FindByInviteId(p.invitee_id);
			if (other == null || other == me || me.Friends.ContainsKey(other.InviteId)
				|| me.Applied.ContainsKey(other.InviteId) || me.Invited.ContainsKey(other.InviteId))
			{
				s.Send(new M2C_Note { uNoteID = NoteCannotApply, Params = new string[0], bShowTitle = true });
				return;
			}
			long uid = Store.NewUid();
			me.Applied[other.InviteId] = uid;
			other.Invited[me.InviteId] = uid;
			s.Send(new M2C_AddFriendApply { IsSucced = true, pMsg = string.Empty, CheckFriendData = Player.CheckData(uid, me, other, other) });
			other.Push(new M2C_AddFriendApply { IsSucced = true, pMsg = string.Empty, CheckFriendData = Player.CheckData(uid, me, other, me) });
		}

		/// <summary>The invitee accepts: both become friends. A refusal (IsAgree false) is a reject.</summary>
		static void CheckAdd(Session s, C2M_CheckAdd p)
		{
			Player me = s.Player, inviter = Store.FindByInviteId(p.FriendID);
			if (inviter == null || !me.Invited.ContainsKey(inviter.InviteId))
			{
				Note(s, NoteGone);
				return;
			}
			if (!p.IsAgree)
			{
				Reject(s, inviter);
				return;
			}
			me.Invited.Remove(inviter.InviteId);
			inviter.Applied.Remove(me.InviteId);
			long uid = Store.NewUid();
			me.Friends[inviter.InviteId] = new FriendLink { Uid = uid };
			inviter.Friends[me.InviteId] = new FriendLink { Uid = uid };
			s.Send(new M2C_CheckAdd { IsAgree = true, IsAdd = true, Friend = me.FriendData(inviter) });
			inviter.Push(new M2C_CheckAdd { IsAgree = true, IsAdd = true, Friend = inviter.FriendData(me) });
		}

		/// <summary>The invitee rejects; its ids are the inviter's and its own.</summary>
		static void DelOtherAdd(Session s, C2M_DelOtherAdd p)
		{
			Player inviter = Store.FindByInviteId(p.pUserID == s.Player.InviteId ? p.pFriendID : p.pUserID);
			if (inviter != null && s.Player.Invited.ContainsKey(inviter.InviteId)) Reject(s, inviter);
		}

		static void Reject(Session s, Player inviter)
		{
			s.Player.Invited.Remove(inviter.InviteId);
			inviter.Applied.Remove(s.Player.InviteId);
			s.Send(new M2C_DelOtherAdd { pFriendID = inviter.InviteId });
			inviter.Push(new M2C_DelAddFriend { pFriendID = s.Player.InviteId });
		}

		/// <summary>The inviter takes its request back; its ids are the invitee's and its own.</summary>
		static void DelAddFriend(Session s, C2M_DelAddFriend p)
		{
			Player me = s.Player, invitee = Store.FindByInviteId(p.pUserID == me.InviteId ? p.pFriendID : p.pUserID);
			if (invitee == null || !me.Applied.ContainsKey(invitee.InviteId))
			{
				Note(s, NoteGone);
				return;
			}
			me.Applied.Remove(invitee.InviteId);
			invitee.Invited.Remove(me.InviteId);
			s.Send(new M2C_DelAddFriend { pFriendID = invitee.InviteId });
			invitee.Push(new M2C_DelOtherAdd { pFriendID = me.InviteId });
		}

		static void DelFriend(Session s, C2M_DelFriend p)
		{
			Player me = s.Player, friend = Store.FindByInviteId(p.pFriendID);
			if (friend == null || !me.Friends.Remove(friend.InviteId))
			{
				Note(s, NoteGone);
				return;
			}
			friend.Friends.Remove(me.InviteId);
			s.Send(new M2C_DelFriend { pFriendID = friend.InviteId });
			friend.Push(new M2C_DelFriend { pFriendID = me.InviteId });
		}

		/// <summary>Each listed friend not given a gift today gets the gift's friend points; the reply is the whole friend list.</summary>
		static void FriendSendGift(Session s, C2M_FriendSendGift p)
		{
			Player me = s.Player;
			foreach (M2C_DB_FRIEND_DATA f in p.FriendSSendGift)
			{
				FriendLink link;
				Player friend = Store.FindByInviteId(f.pFriendID);
				if (friend == null || !me.Friends.TryGetValue(friend.InviteId, out link) || link.GiftSent.Date == DateTime.Now.Date) continue;
				link.GiftSent = DateTime.Now;
				friend.FriendPoint += GiftPoints;
				friend.Push(friend.Resources());
			}
			s.Send(new M2C_FriendSendGift { FriendSSendGift = me.FriendUpdate().FriendDataS });
		}

		// ---- chat ----

		static void ShowChat(Session s, C2M_ShowChat p)
		{
			s.Send(new M2C_ShowChat { ChatDataS = Chat.Since(s.Player, p.lCID, p.bSWN, p.bSWS) });
		}

		/// <summary>A world line, or a whisper to the player of that name; a line with neither text nor sticker is not kept.</summary>
		static void SendChat(Session s, C2M_SendChat p)
		{
			Player me = s.Player, to = null;
			if (string.IsNullOrEmpty(p.pMessage) && !(p.bExpression && p.uExpressionXID != 0))
			{
				s.Send(new M2C_SendChat { nResult = ChatEmpty });
				return;
			}
			if (p.cType == (byte)CHAT_TYPE._CT_CHAT && (to = Store.FindByName(p.pRCName)) == null)
			{
				s.Send(new M2C_SendChat { nResult = ChatNoReceiver });
				return;
			}
			Chat.Add(new CHAT_DATA
			{
				cType = to != null ? (byte)CHAT_TYPE._CT_CHAT : (byte)CHAT_TYPE._CT_NORMAL, lSID = me.Id, pSName = me.Name,
				nSChatPicXid = me.ChatPic, lRID = to != null ? to.Id : 0, pRName = to != null ? to.Name : string.Empty,
				nRChatPicXid = to != null ? to.ChatPic : 0, pContent = p.pMessage ?? string.Empty, lTime = DateTime.Now.Ticks,
				bExpression = p.bExpression, uExpressionXID = p.uExpressionXID,
			});
			s.Send(new M2C_SendChat { nResult = ChatSent });
		}

		/// <summary>Another player's profile: level, name, intro, chat picture, the heroes of its first party and their equipment.</summary>
		static void GetOtherChatDetailData(Session s, C2M_GetOtherChatDetailData p)
		{
			Player other = Store.FindById(p.lOtherLoginID);
			if (other == null)
			{
				Note(s, 39);
				return;
			}
			DB_HERO_DATA[] party = other.Heros.Where(h => h.acParty != null && h.acParty.Length > 0 && h.acParty[0] != 0).Take(5).ToArray();
			s.Send(new M2C_GetOtherChatDetailData { nLevel = (uint)other.Level, pOtherName = other.Name, pGuildName = string.Empty,
				nLeaderHero = other.ChatPic, pIntro = other.Intro, pInvite = other.InviteId, dbHeroDatas = party,
				dbEquipDatas = other.Equips.Where(e => party.Any(h => h.lEquipUID == e.lUniqueID)).ToArray() });
		}
	}
}
