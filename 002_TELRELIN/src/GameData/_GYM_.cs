/*
 * Holds one gym row read at construction; several fields differ from their keys (uTimeAdd reads
 * need_time, nSpeedNeedPoint reads need_coin), so search by key.
 */
using TELRELIN.Debug;
using TELRELIN.Debug.Profiler;
using TELRELIN.Debug.Format;
using TELRELIN.Debug.Loggers;

namespace TELRELIN.GameData
{
    public class _GYM_ : _GAMEDATA_< _GYM_ >
    {
	    public uint		uHeroMax        = GetUInt("hero_num");
        public uint     uExpAdd         = GetUInt("add_exp");
        public uint     uTimeAdd        = GetUInt("need_time");
        public byte     cOpen           = GetByte("open");
        public int    nSpeedNeedPoint = GetInt("need_coin");
    }
}
