// Stand-in for the game's map server: the rooms of the support and fight-together battles. A room is
// a battle its leader made (BattleRoom, whose id is the leader's invite id, the room code the
// leader's stage detail shows); it waits for other players, each bringing one hero, until the
// leader starts it.
using System;
using System.Collections.Generic;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public class Room
	{
		/// <summary>How long a room waits for players (the leader may start it sooner).</summary>
		public static readonly TimeSpan JoinWait = TimeSpan.FromSeconds(180);

		public BattleRoom Battle;
		public bool Private, Started;
		/// <summary>Players in the room, the leader among them: support a leader and a friend, together three.</summary>
		public int Max;
		public DateTime Made = DateTime.Now;
		/// <summary>The players who joined, with the hero each brought and their connection.</summary>
		public readonly Dictionary<Player, long> Heros = new Dictionary<Player, long>();
		public readonly Dictionary<Player, Session> Sessions = new Dictionary<Player, Session>();
		/// <summary>The players whose battle window is still loading (no C2M_BattleStart yet), with the heroes that came in
		/// meanwhile: a loading window drops them, so they go out once it waits in the room.</summary>
		public readonly Dictionary<Player, List<ProtocolBase>> Held = new Dictionary<Player, List<ProtocolBase>>();

		public Player Leader { get { return Battle.Player; } }
		public string Name { get { return Battle.Uid; } }
		public bool Full { get { return 1 + Heros.Count >= Max; } }

		public RoomObj Obj()
		{
			return new RoomObj { eRoomObjType = (byte)RoomObj.RoomObjType.PVE, lLeaderLoginID = Leader.Id, sLeaderName = Leader.Name,
				sRoomName = Name, uMapXID = Battle.Map.id, cMapDifficulty = Battle.Difficulty, iMaxPeople = Max,
				iBattlePlayerNum = 1 + Heros.Count, bIsPrivate = Private };
		}
	}

	public partial class Player
	{
		/// <summary>The room this player joined with a hero, until its battle ends.</summary>
		public Room Guesting;
	}
}

namespace GameServer
{
	public partial class Player
	{
		/// <summary>The encounter boss that appeared to this player after a won battle (its HP goes down as it is fought).</summary>
		public DB_ENCOUNTERBATTLE_DATA Encounter;
		/// <summary>The encounter boss beaten and not yet rewarded (its monster id), else 0.</summary>
		public int EncounterBeaten;
	}
}
