/*
 * Holds one server set's configuration row: the server type and address, the main and backup
 * database connection settings, several listening ports, log, account, set and subset ids, backend
 * and account URLs, a sandbox flag, and push-notification credentials.
 */
namespace TELRELIN.GameData
{
	public class _SETDATA_ : _GAMEDATA_<_SETDATA_>
	{
		public byte cServerType = (byte)GetByte( "type" );
		public string pIP = (string)GetString( "ip" );
		public string pDbHost = (string)GetString( "DbHost" );
		public string pDbUser = (string)GetString( "DbUser" );
		public string pDbPasswd = (string)GetString( "DbPasswd" );
		public string pDbName = (string)GetString( "DbName" );
		/// <summary>
		/// This is the only field here given a fallback value, 3306, the standard MySQL port.
		/// </summary>
		public uint uDbPort = GetUInt( "DbPort", 3306 );
		public ushort wC2MPort = (ushort)GetUShort( "c2mPort" );
		public ushort wC2APort = (ushort)GetUShort( "c2aPort" );
		public ushort wM2APort = (ushort)GetUShort( "m2aPort" );
		public ushort wLPort = (ushort)GetUShort( "lPort" );
		public byte cLogID = (byte)GetByte( "logID" );
		public byte cAccountID = (byte)GetByte( "accountID" );
		public byte cSet = (byte)GetByte( "set" );
		public byte cSubset = (byte)GetByte( "subset" );
		public string pBackendUrl = GetString( "backendurl" );
		public string pAccountUrl = GetString( "accounturl" );
		/// <summary>
		/// Any nonzero sandbox byte turns the flag on.
		/// </summary>
		public bool bSandbox = (GetByte( "sandbox" ) != 0);
		
		// Account
		public string pGCM_API_Key = GetString( "gcm_api_key" );
		public string pAPNS_P12 = GetString( "apns_p12" );
		public string pAPNS_Passwd = GetString( "apns_passwd" );
		
		public string pBackDbHost = GetString( "BackDbHost" );
		public string pBackDbUser = GetString( "BackDbUser" );
		public string pBackDbPasswd = GetString( "BackDbPasswd" );
		public string pBackDbName = GetString( "BackDbName" );
	}
}
