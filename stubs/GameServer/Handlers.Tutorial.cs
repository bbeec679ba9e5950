// Stand-in for the game's account and map servers: the tutorial's requests (its flags).
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public static partial class Handlers
	{
		static void RegisterTutorial()
		{
			On<C2M_SendTutorFlag>(SendTutorFlag);
		}

		/// <summary>The flags of the finished (or skipped) tutorial steps join the player's.</summary>
		static void SendTutorFlag(Session s, C2M_SendTutorFlag p)
		{
			s.Player.TutorFlag |= p.uAddTutorFlag;
			s.Send(new M2C_SendTutorFlag { uTutorFlag = s.Player.TutorFlag });
		}
	}
}
