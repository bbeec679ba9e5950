// Stand-in for the game's map server: a player's GYM pods (one record a position while a hero trains).
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public partial class Player
	{
		public List<DB_GYM_DATA> Gyms = new List<DB_GYM_DATA>();
	}
}
