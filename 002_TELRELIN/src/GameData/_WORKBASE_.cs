/*
 * Holds one work base row read at construction: an open flag that is true for any nonzero byte, a
 * cost, and four item slots.
 */
using TELRELIN.Debug;
using TELRELIN.Debug.Profiler;
using TELRELIN.Debug.Format;
using TELRELIN.Debug.Loggers;

namespace TELRELIN.GameData
{
    public class _WORKBASE_ : _GAMEDATA_< _WORKBASE_ >
    {
        public bool bOpen = GetByte("open") > 0 ? true : false;
        public int uCost = GetInt("cost");
        /// <summary>
        /// Read by GetUIntToArray with count 4, alongside uItem1 to uItem4 from keys sharing the
        /// item_ prefix.
        /// </summary>
        public uint[] unItemIDs = GetUIntToArray("item_", 4);

        public uint uItem1 = GetUInt("item_1");
        /// <summary>
        /// The min and max fields carry a u prefix but are read as int, so negative values are
        /// kept.
        /// </summary>
        public int uItem1Min = GetInt("item_min_1");
        public int uItem1Max = GetInt("item_max_1");

        public uint uItem2 = GetUInt("item_2");
        public int uItem2Min = GetInt("item_min_2");
        public int uItem2Max = GetInt("item_max_2");

        public uint uItem3 = GetUInt("item_3");
        public int uItem3Min = GetInt("item_min_3");
        public int uItem3Max = GetInt("item_max_3");

        public uint uItem4 = GetUInt("item_4");
        public int uItem4Min = GetInt("item_min_4");
        public int uItem4Max = GetInt("item_max_4");
    }
}
