/*
 * Holds one tech row read at construction. Any nonzero open byte makes bOpen true, and the type
 * stays a byte that TechType can read.
 */
using TELRELIN.Debug;
using TELRELIN.Debug.Profiler;
using TELRELIN.Debug.Format;
using TELRELIN.Debug.Loggers;

namespace TELRELIN.GameData
{
    public class _Tech_ : _GAMEDATA_< _Tech_ >
    {
        public enum TechType : byte
        {
            ATK = 1,
            DEF = 2,
            MONEY = 3,
            EXP = 4,
            /// <summary>
            /// The TechType_ names share the values 1 to 4.
            /// </summary>
            TechType_ATK = ATK, TechType_DEF = DEF, TechType_MONEY = MONEY, TechType_EXP = EXP, // the names GoldChainWnd uses
        }

        public string		pName		= GetString("name");
        public bool     bOpen       = GetByte("open") > 0 ? true : false;
        public byte     cType       = GetByte("type");
        /// <summary>
        /// The value key is kept as an unparsed string.
        /// </summary>
        public string	pEffect	    = GetString("value");
        public string		pComment	= GetString("detail");
    }
}
