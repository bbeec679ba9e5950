namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

	// The ranking messages that the factory creates but no file held. A message whose fields no
	// code reads or writes holds only its ID.

	public class A2M_GetRank : ProtocolBase
	{
		public A2M_GetRank()
		{
			ID = ProtocolID.A2M_GetRank;
		}
	}

	public class C2M_GetRank : ProtocolBase
	{
		public C2M_GetRank()
		{
			ID = ProtocolID.C2M_GetRank;
		}
	}

	public class DB_RANK_DATA : ProtocolBase
	{
		public DB_RANK_DATA()
		{
			ID = ProtocolID.DB_RANK_DATA;
		}
	}

	public class M2A_GetRank : ProtocolBase
	{
		public M2A_GetRank()
		{
			ID = ProtocolID.M2A_GetRank;
		}
	}

	public class M2C_GetRank : ProtocolBase
	{
		public M2C_GetRank()
		{
			ID = ProtocolID.M2C_GetRank;
		}
	}

}
