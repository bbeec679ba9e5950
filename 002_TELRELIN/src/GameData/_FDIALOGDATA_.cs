/*
 * Holds one character's dialog row: a name, a gift line with its voice, a uint list from "gp", and
 * text and voice lines that are both read with a count of 36.
 */
using ArrayData = System.Collections.Hashtable;

namespace TELRELIN.GameData
{
	public class _FDIALOGDATA_ : _GAMEDATA_<_FDIALOGDATA_>
	{
		// 通用 >----------
		public string pName = (string)GetString( "name" );
		public string pGift = (string)GetString( "gift_dialog" );
		public string pVoice_Gift = (string)GetString( "gift_voice" );
		public uint[] uGP = (uint[])GetUIntArray( "gp" );
		public string[] pDialog = (string[])GetStringToArray( "text", 36 );
		public string[] pVoice = (string[])GetStringToArray( "voice", 36 );
		// 通用 <----------
	}
}
