/*
 * Holds one special-shop entry: a name, a type byte matching TYPE (hero or item), a type id and a
 * stage.
 */
using ArrayData = System.Collections.Hashtable;


namespace TELRELIN.GameData
{
	public class _SPECIALSHOP_ : _GAMEDATA_<_SPECIALSHOP_>
	{
		public enum TYPE : byte
		{
			HERO = 1 ,
			ITEM = 2 ,
		}
		
		public string Name = GetString( "name" );
		public byte cType = GetByte( "type" );
		public uint TypeID	= GetUInt( "type_id" );
		public int TypeStage = GetInt( "type_stage" );
	}
}
