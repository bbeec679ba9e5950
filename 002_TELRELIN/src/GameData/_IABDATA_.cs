/*
 * Describes one purchasable product keyed by its sku string. It carries a store type, a reward
 * kind, a price and two int parameters.
 */
using System;
using System.Collections.Generic;
using ArrayData = System.Collections.Hashtable;


namespace TELRELIN.GameData
{
	public class _IABDATA_ : _GAMEDATA_<string, _IABDATA_>
	{
		public string pSku = GetString( "sku" );
		public string nIcon = GetString( "icon" );
		/// <summary>
		/// Cast from a byte, so a value outside the listed members still loads as an unnamed enum
		/// value.
		/// </summary>
		public Type type = (Type)GetByte( "type" );
		public string pName = GetString( "name" );
		public GetType getType = (GetType)GetByte( "gettype" );
		public int nPrice = GetInt( "price" );
		public int nParam1 = GetInt( "param1" );
		public int nParam2 = GetInt( "param2" );
		
		public enum Type
		{
			GooglePlay = 1,
			MyCard = 2,
			AppStore = 3,
			GB = 4,
		}

		public enum GetType
		{
			GetPoint = 1,
			GetItem = 2,
		}
		
		public static void Load( List<ArrayData> Data_list )
		{
			Load( Data_list, GetID );
		}
		
		
		/// <summary>
		/// Key callback that Load uses; a row with an empty sku reports false.
		/// </summary>
		private static bool GetID( out string key )
		{
			key = GetString( "sku" );
			return key != string.Empty;
		}
	}
}
