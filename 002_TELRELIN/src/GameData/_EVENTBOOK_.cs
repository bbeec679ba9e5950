/*
 * Holds one event book row read at construction: open byte, title, comment, two ids, and item and
 * hero arrays built by GetUIntToArray with counts 2 and 4.
 */
using TELRELIN.Debug;
using TELRELIN.Debug.Profiler;
using TELRELIN.Debug.Format;
using TELRELIN.Debug.Loggers;

namespace TELRELIN.GameData
{
    public class _EVENTBOOK_ : _GAMEDATA_< _EVENTBOOK_ >
    {
        public byte		cOpen		= GetByte("open");
		public string	pTitle		= GetString("title");
		public string	pComment	= GetString("comment");
		public uint		uWorkID		= GetUInt("workid");
		public uint		uEvnetTalk	= GetUInt("eventtalk");
		public uint[]	uItems		= GetUIntToArray("item", 2);
		public uint[]	uHeroS		= GetUIntToArray("hero", 4);
    }
}
