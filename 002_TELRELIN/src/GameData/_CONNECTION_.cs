/*
 * Holds one server connection row: a name, an address, a port, a set of byte flags, a stage string
 * and client version strings, plus three int columns that are read only through the bool accessors
 * below.
 */
namespace TELRELIN.GameData
{
	public class _CONNECTION_ : _GAMEDATA_<_CONNECTION_>
	{
		public string pName = (string)GetString( "name" );
		public string pIP = (string)GetString( "ip" );
		public ushort wPort = (ushort)GetUShort( "port" );
		public byte cLocal = (byte)GetByte( "local" );
		public byte cFY = (byte)GetByte( "fy" );
		public byte cTW_TEST = (byte)GetByte( "tw_test" );
		public byte cTW = (byte)GetByte( "tw" );
		public byte cJP_TEST = (byte)GetByte( "jp_test" );
		public byte cJP = (byte)GetByte( "jp" );
		public string pStage = GetString( "state" );
		int nServerOpen = GetInt( "server_open" );
		public string pAndroidVersion = GetString( "android_ver" );
		int nAndroidDeter = GetInt( "android_deter" );
		public string pIOSVersion = GetString( "ios_ver" );
		int nIOSDeter = GetInt( "ios_deter" );
		
		/// <summary>
		/// Each of the three accessors returns true only when its column holds exactly 1, so 0, 2
		/// or any other value reads as false.
		/// </summary>
		public bool IsServerOpen()
		{
			if ( nServerOpen == 1 )
			{
				return true;
			}
			
			return false;
		}
		
		public bool AndroidVersionDeter()
		{
			if ( nAndroidDeter == 1 )
			{
				return true;
			}
			
			return false;
		}
		
		public bool IOSVersionDeter()
		{
			if ( nIOSDeter == 1 )
			{
				return true;
			}
			
			return false;
		}
	}
}
