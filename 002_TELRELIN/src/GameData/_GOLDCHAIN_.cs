/*
 * Holds one gold chain row: a total point value and an open byte, read at construction.
 */
using TELRELIN.Debug;
using TELRELIN.Debug.Profiler;
using TELRELIN.Debug.Format;
using TELRELIN.Debug.Loggers;

namespace TELRELIN.GameData
{
    public class _GOLDCHAIN_ : _GAMEDATA_< _GOLDCHAIN_ >
    {
	    public uint		uTotalPoint     = GetUInt("totalpoint");
        public byte     cOpen           = GetByte("open");
    }
}
