/*
 * Turns level rows into several per-level threshold tables, one for each "expN" column, and
 * publishes the first nine as static references. Load must run before any lookup, since qExp is
 * filled only there. Every lookup assumes a table rises with level, because the binary search and
 * the rate math depend on that order.
 */
using System;
using System.Collections.Generic;
using ArrayData = System.Collections.Hashtable;


namespace TELRELIN.GameData
{
	public class _EXPDATA_ : _GAMEDATA_<uint, _EXPDATA_>
	{
		public static _EXPDATA_ g_PlayerExp = null;
		public static _EXPDATA_ g_HeroExp = null;
		public static _EXPDATA_ g_GeneralEquipExp = null;
		public static _EXPDATA_ g_ExclusiveEquipExp = null;
		public static _EXPDATA_ g_EnergyLimit = null;
		public static _EXPDATA_ g_HeroLimit = null;
		public static _EXPDATA_ g_EquipLimit = null;
		public static _EXPDATA_ g_FriendLimit = null;
		public static _EXPDATA_ g_HeroLevelLimit = null;
		
		public static void Load(List<ArrayData> Data_list)
		{
			if (Data_list == null)
			{
				return;
			}
			
			if (_GAMEDATA_<uint, _EXPDATA_>.m_datas != null)
			{
				foreach (_EXPDATA_ data in _GAMEDATA_<uint, _EXPDATA_>.m_datas.Values)
				{
					data.m_Valid = false;
				}
				_GAMEDATA_<uint, _EXPDATA_>.m_datas.Clear();
			}
			
			// The table count is the first row's column count minus one, so the first row must
			// exist and hold "level" plus one expN column per table.
			_GAMEDATA_<uint, _EXPDATA_>.m_datas = new SortedList<uint, _EXPDATA_>(Data_list[0].Count - 1);
			//
			int[] MaxLevelCount = new int[Data_list[0].Count - 1];
			for (uint i = 0; i <	MaxLevelCount.Length; ++i)
			{
				_EXPDATA_ newObject = new _EXPDATA_();
				newObject.qExp = new long[ 300 ];
				_GAMEDATA_<uint, _EXPDATA_>.m_datas.Add( i, newObject );
				
				MaxLevelCount[i] = 0;
			}
			//
			
			foreach ( ArrayData data in Data_list )
			{
				if ( !data.Contains( "level" ) )
				{
					continue;
				}
				
				int level = Convert.ToInt32( data[ "level" ] );
				foreach ( String key in data.Keys )
				{
					if ( !key.StartsWith( "exp" ) )
					{
						continue;
					}
					
					// The digits after "exp" choose the table, so "exp3" writes into table 3. N
					// must be below the table count, and levels must stay under the 300 starting
					// slots.
					uint nKey = Convert.ToUInt32( key.Substring( 3 ) );
					_GAMEDATA_<uint, _EXPDATA_>.m_datas[ nKey ].qExp[ level ] = Convert.ToInt64( data[ key ] );
					if ( MaxLevelCount[ nKey ] < level )
					{
						MaxLevelCount[ nKey ] = level;
					}
				}
			}
			
			foreach ( KeyValuePair<uint, _EXPDATA_> tData in _GAMEDATA_<uint, _EXPDATA_>.m_datas )
			{
				// Trims each table to its highest level plus two and copies the top level into the
				// extra last slot. For a highest level of 50, the length becomes 52 and slot 51
				// repeats slot 50.
				Array.Resize<long>( ref tData.Value.qExp, MaxLevelCount[ tData.Key ] + 2 );
				tData.Value.qExp[ tData.Value.qExp.Length - 1 ] = tData.Value.qExp[ tData.Value.qExp.Length - 2 ];
			}
			
			// Keys 0 to 8 must all exist, so the data needs at least nine expN columns.
			g_PlayerExp = _GAMEDATA_<uint, _EXPDATA_>.m_datas[ 0 ];
			g_HeroExp = _GAMEDATA_<uint, _EXPDATA_>.m_datas[ 1 ];
			g_GeneralEquipExp = _GAMEDATA_<uint, _EXPDATA_>.m_datas[ 2 ];
			g_ExclusiveEquipExp = _GAMEDATA_<uint, _EXPDATA_>.m_datas[ 3 ];
			g_EnergyLimit = _GAMEDATA_<uint, _EXPDATA_>.m_datas[ 4 ];
			g_HeroLimit = _GAMEDATA_<uint, _EXPDATA_>.m_datas[ 5 ];
			g_EquipLimit = _GAMEDATA_<uint, _EXPDATA_>.m_datas[ 6 ];
			g_FriendLimit = _GAMEDATA_<uint, _EXPDATA_>.m_datas[ 7 ];
			g_HeroLevelLimit = _GAMEDATA_<uint, _EXPDATA_>.m_datas[ 8 ];
		}
		
		private long[] qExp;
		
		/// <summary>
		/// With levels 1 to 3 at 0, 100 and 300 (slots 0, 0, 100, 300, 300), an exp of 150 is not
		/// found and its insertion index is 3, giving level 2. An exp of 500 lands past the end and
		/// gives max level 3. A hit at slot 0 is raised to level 1.
		/// </summary>
		public byte FindLevel(long exp)
		{
			int iReturn = Array.BinarySearch<long>( qExp, exp );
			if ( ~iReturn >= ( qExp.Length - 1 ) )
			{
				return (byte)( qExp.Length - 2 ); //最後一個附屬陣列是MaxLevel的關係
			}
			else if ( iReturn > 0 )
			{
				return (byte)iReturn;
			}
			else if ( iReturn == 0 )
			{
				return 1;
			}
			
			return (byte)( (~iReturn) - 1 );
		}
		
		public long GetExp( int level )
		{
			if ( level > GetMaxLevel() )
			{
				level = GetMaxLevel();
			}
			return qExp[ level ];
		}
		
		public int GetMaxLevel()
		{
			return qExp.Length - 2; //減去MaxLevel的關係
		}
		
		/// <summary>
		/// Gives the fraction of the way from one level to the next: thresholds 100 and 300 with
		/// exp 150 give 0.25. At max level both thresholds come from the duplicated slot, so any
		/// exp that reaches it returns 1 instead of dividing by zero.
		/// </summary>
		public float GetExpRate( byte level, long exp )
		{
			long baseExp = GetExp( level );
			long nextExp = GetExp( (byte)( level + 1 ) );
			if ( exp >= baseExp && exp >= nextExp )
			{
				return 1.0f;
			}
			else if ( exp <= baseExp && exp <= nextExp )
			{
				return 0.0f;
			}
			else
			{
				return (float)( exp - baseExp ) / (float)( nextExp - baseExp );
			}
		}
		
		public long GetMaxExp()
		{
			return GetExp( GetMaxLevel() );
		}

		/// <summary>
		/// Uses only the rank, not the table. Ranks 1 and 2 give 0, 3 gives 25, 4 gives 50, 5 to 10
		/// give 100, and anything else gives 0.
		/// </summary>
		public int GetSkillUpProbForRank( byte rank )
		{
			switch ( rank )
			{
			case 1:
				return 0;
			case 2:
				return 0;
			case 3:
				return 25;
			case 4:
				return 50;
			case 5:
				return 100;
			case 6:
				return 100;
			case 7:
				return 100;
			case 8:
				return 100;
			case 9:
				return 100;
			case 10:
				return 100;
			default:
				return 0;
			}
		}
	}
}
