// Stand-in for the game's account and map servers: the requests it answers, as a table from
// request ID to handler. Each area's file (Handlers.<Area>.cs) has a static Register<Area>() that adds its
// On<...>(...) lines; the table calls every Register method once.
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public static partial class Handlers
	{
		/// <summary>A2C_CreateCharacter.cResult; the client shows strings 1083, 1084, 1085 for 1, 2, 3.</summary>
		public const byte NameEmpty = 1, NameTaken = 2, HasCharacter = 3;
		/// <summary>M2C_Note strings of refusals: what the request names is gone (a list out of date); equipment a hero wears;
		/// an item that is not used that way; too few fragments; nothing of that kind on sale.</summary>
		public const uint NoteGone = 8103, NoteWorn = 8104, NoteWrongItem = 8105, NoteFewFragments = 8106, NoteNotOnSale = 8107;

		/// <summary>Refuses a request with the M2C_Note of a string the client shows, under its Notice title.</summary>
		static void Note(Session s, uint stringID)
		{
			s.Send(new M2C_Note { uNoteID = stringID, Params = new string[0], bShowTitle = true });
		}

		static readonly Dictionary<ProtocolID, Action<Session, ProtocolBase>> Table = new Dictionary<ProtocolID, Action<Session, ProtocolBase>>();

		static void On<T>(Action<Session, T> handler) where T : ProtocolBase, new()
		{
			Table[new T().ID] = (s, p) => handler(s, (T)p);
		}

		static Handlers()
		{
			// account server
			On<C2A_Login>(Login);
			On<C2A_CreateCharacter>(CreateCharacter);
			// map server
			On<C2M_MapLogin>(MapLogin);
			On<C2M_Government>(Government);
			On<C2M_RequestSelfData>(RequestSelfData);
			// in name order, so an area may wrap a request that an area of an earlier name answers
			foreach (var m in typeof(Handlers).GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).OrderBy(m => m.Name))
				if (m.Name.StartsWith("Register") && m.GetParameters().Length == 0)
					m.Invoke(null, null);
		}

		/// <summary>Decodes one frame and runs its handler; unknown requests are logged and not answered.</summary>
		public static void Handle(Session s, byte[] frame)
		{
			ProtocolBase p = ProtocolBaseUtillity.CreateProtocolByBinary(frame);
			Action<Session, ProtocolBase> handler;
			if (p.ID == 0 || !Table.TryGetValue(p.ID, out handler))
			{
				Console.Error.WriteLine("GameServer: unhandled request " + (ProtocolID)ProtocolBase.UnpackProtocolID(frame));
				return;
			}
			if (s.Player == null && p.ID.ToString().StartsWith("C2M_") && p.ID != ProtocolID.C2M_MapLogin)
			{
				Console.Error.WriteLine("GameServer: " + p.ID + " before C2M_MapLogin");
				return;
			}
			try
			{
				lock (Store.Lock) handler(s, p);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("GameServer: " + p.ID + " failed: " + e);
			}
		}

		// ---- account server ----

		static void Login(Session s, C2A_Login p)
		{
			Player player = Store.Find(p.pAccount);
			if (player == null)
				s.Send(new A2C_ConnectionOK());
			else
				s.Send(EntryWorld(s, player));
		}

		static void CreateCharacter(Session s, C2A_CreateCharacter p)
		{
			byte result = string.IsNullOrEmpty(p.pName) ? NameEmpty
				: Store.NameTaken(p.pName) ? NameTaken
				: Store.Find(p.pAccount) != null ? HasCharacter : (byte)0;
			if (result != 0)
			{
				s.Send(new A2C_CreateCharacter { pAccount = string.Empty, cResult = result });
				return;
			}
			Player player = Store.Create(p.pAccount, p.pName, p.cServant);
			s.Send(new A2C_CreateCharacter { pAccount = player.Account, cResult = 0 });
			s.Send(EntryWorld(s, player));
		}

		/// <summary>Sends the client on to the map server, which is this same address.</summary>
		static A2C_EntryWorld EntryWorld(Session s, Player player)
		{
			return new A2C_EntryWorld { login_id = player.Id, pInviteID = player.InviteId, pVerify = player.Verify,
				pIP = Server.Address, wPort = (ushort)s.Server.Port, server_time = DateTime.Now };
		}

		// ---- map server ----

		static void MapLogin(Session s, C2M_MapLogin p)
		{
			Player player = Store.FindById(p.login_id);
			bool ok = player != null && player.Verify == p.verify;
			if (ok) s.Player = player;
			if (ok) KickOtherSession(s, player);
			s.Send(new M2C_MapLogin { is_succeeded = ok, bFirstLogin = ok && player.MapLogins++ == 0 });
		}

		static void Government(Session s, C2M_Government p)
		{
			s.Send(new M2C_Government { governmentlist = News() });
		}

		/// <summary>Everything MainScreenControll.WaitProtocols waits for; the self data first.</summary>
		static void RequestSelfData(Session s, C2M_RequestSelfData p)
		{
			Player pl = s.Player;
			s.Send(pl.SelfData());
			s.Send(pl.Resources());
			s.Send(new M2C_Maps { maps = pl.Maps.ToArray() });
			s.Send(new M2C_Heros { heros = pl.Heros.ToArray() });
			s.Send(new M2C_Equips { equips = pl.Equips.ToArray() });
			s.Send(new M2C_Items { items = pl.Items.ToArray() });
			s.Send(new M2C_PlayerMail());
			s.Send(new M2C_UpdateFriendData());
			s.Send(new M2C_UpdateTownData { dbTownData = pl.Town });
			s.Send(new M2C_UpdateBuild { BuildDataS = pl.Builds.ToArray() });
			s.Send(new M2C_UpdateExploreData());
			s.Send(new M2C_GetActivity { now = DateTime.Now.Ticks, activityData = Activities().Concat(StageActivities()).ToArray() });
		}
	}
}
