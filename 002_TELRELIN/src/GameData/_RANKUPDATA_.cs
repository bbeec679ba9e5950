/*
 * Holds, for each id, the material lists for nine ranks: item ids, item counts and hero ids, read
 * from the Item1 to Item9, Item1_num to Item9_num and Hero1 to Hero9 columns. Load keys the rows
 * by id. The two accessors pick one rank's item list or count list, and no accessor here returns
 * the hero lists.
 */
using System.Collections.Generic;
using ArrayData = System.Collections.Hashtable;

namespace TELRELIN.GameData
{
	public class _RANKUPDATA_ : _GAMEDATA_<uint, _RANKUPDATA_>
	{
		public const int MAX_MATERIAL_NUMBER = 5;
		public const uint ELEMENT_START = 10;
		public const uint TYPE_START = 20;
		
		/// <summary>
		/// Fields come three per rank, so adding a rank needs new fields plus a new branch in both
		/// accessors below.
		/// </summary>
		public uint[] Rank1Items = GetUIntArray( "Item1" );
		public uint[] Rank1ItemsNum = GetUIntArray( "Item1_num" );
		public uint[] Rank1Heros = GetUIntArray( "Hero1" );
		public uint[] Rank2Items = GetUIntArray( "Item2" );
		public uint[] Rank2ItemsNum = GetUIntArray( "Item2_num" );
		public uint[] Rank2Heros = GetUIntArray( "Hero2" );
		public uint[] Rank3Items = GetUIntArray( "Item3" );
		public uint[] Rank3ItemsNum = GetUIntArray( "Item3_num" );
		public uint[] Rank3Heros = GetUIntArray( "Hero3" );
		public uint[] Rank4Items = GetUIntArray( "Item4" );
		public uint[] Rank4ItemsNum = GetUIntArray( "Item4_num" );
		public uint[] Rank4Heros = GetUIntArray( "Hero4" );
		public uint[] Rank5Items = GetUIntArray( "Item5" );
		public uint[] Rank5ItemsNum = GetUIntArray( "Item5_num" );
		public uint[] Rank5Heros = GetUIntArray( "Hero5" );
		public uint[] Rank6Items = GetUIntArray( "Item6" );
		public uint[] Rank6ItemsNum = GetUIntArray( "Item6_num" );
		public uint[] Rank6Heros = GetUIntArray( "Hero6" );
		public uint[] Rank7Items = GetUIntArray( "Item7" );
		public uint[] Rank7ItemsNum = GetUIntArray( "Item7_num" );
		public uint[] Rank7Heros = GetUIntArray( "Hero7" );
		public uint[] Rank8Items = GetUIntArray( "Item8" );
		public uint[] Rank8ItemsNum = GetUIntArray( "Item8_num" );
		public uint[] Rank8Heros = GetUIntArray( "Hero8" );
		public uint[] Rank9Items = GetUIntArray( "Item9" );
		public uint[] Rank9ItemsNum = GetUIntArray( "Item9_num" );
		public uint[] Rank9Heros = GetUIntArray( "Hero9" );
		
		public static void Load(List<ArrayData> Data_list)
		{
			Load( Data_list, GetID );
		}
			
		/// <summary>
		/// Key callback that Load uses; an id of 0 reports false.
		/// </summary>
		private static bool GetID( out uint key )
		{
			key = GetUInt( "id" );
			if ( key == 0 )
			{
				return false;
			}
			return true;
		}
		
		// 依稀有對應的武將, 讀對應的武將table
		public uint[] GetRankItems( byte rank )
		{
			// Ranks 1 to 9 return the field itself, not a copy, so writing into the result changes
			// the loaded data. Any other rank, including 0, gets a new empty array.
			if ( rank == 1 )
			{
				return Rank1Items;
			}
			else if ( rank == 2 )
			{
				return Rank2Items;
			}
			else if ( rank == 3 )
			{
				return Rank3Items;
			}
			else if ( rank == 4 )
			{
				return Rank4Items;
			}
			else if ( rank == 5 )
			{
				return Rank5Items;
			}
			else if ( rank == 6 )
			{
				return Rank6Items;
			}
			else if ( rank == 7 )
			{
				return Rank7Items;
			}
			else if ( rank == 8 )
			{
				return Rank8Items;
			}
			else if ( rank == 9 )
			{
				return Rank9Items;
			}
			else
			{
				return new uint[ 0 ];
			}
		}
		
		/// <summary>
		/// Uses the same rank mapping as GetRankItems but reads the _num columns. Outside 1 to 9 it
		/// also returns an empty array, so callers that pair the two lists by rank get matching
		/// empty results.
		/// </summary>
		public uint[] GetRankItemsNum( byte rank )
		{
			if ( rank == 1 )
			{
				return Rank1ItemsNum;
			}
			else if ( rank == 2 )
			{
				return Rank2ItemsNum;
			}
			else if ( rank == 3 )
			{
				return Rank3ItemsNum;
			}
			else if ( rank == 4 )
			{
				return Rank4ItemsNum;
			}
			else if ( rank == 5 )
			{
				return Rank5ItemsNum;
			}
			else if ( rank == 6 )
			{
				return Rank6ItemsNum;
			}
			else if ( rank == 7 )
			{
				return Rank7ItemsNum;
			}
			else if ( rank == 8 )
			{
				return Rank8ItemsNum;
			}
			else if ( rank == 9 )
			{
				return Rank9ItemsNum;
			}
			else
			{
				return new uint[ 0 ];
			}
		}
	}
}
