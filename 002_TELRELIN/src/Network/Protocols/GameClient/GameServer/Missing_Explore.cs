namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

	// The hero exploring messages that the factory creates but no file held. A message whose fields no
	// code reads or writes holds only its ID.

	public class C2M_AddExplore : ProtocolBase
	{
		public C2M_AddExplore()
		{
			ID = ProtocolID.C2M_AddExplore;
		}
	}

	public class C2M_GetExploreResult : ProtocolBase
	{
		public C2M_GetExploreResult()
		{
			ID = ProtocolID.C2M_GetExploreResult;
		}
	}

	public class C2M_GetExploreTreasure : ProtocolBase
	{
		public C2M_GetExploreTreasure()
		{
			ID = ProtocolID.C2M_GetExploreTreasure;
		}
	}

	public class C2M_HeroExplore : ProtocolBase
	{
		public C2M_HeroExplore()
		{
			ID = ProtocolID.C2M_HeroExplore;
		}
	}

	public class M2C_GetExploreResult : ProtocolBase
	{
		public M2C_GetExploreResult()
		{
			ID = ProtocolID.M2C_GetExploreResult;
		}
	}

	public class M2C_GetExploreTreasure : ProtocolBase
	{
		public M2C_GetExploreTreasure()
		{
			ID = ProtocolID.M2C_GetExploreTreasure;
		}
	}

	public class M2C_HeroExplore : ProtocolBase
	{
		public M2C_HeroExplore()
		{
			ID = ProtocolID.M2C_HeroExplore;
		}
	}

}
