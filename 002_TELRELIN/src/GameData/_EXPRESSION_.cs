/*
 * Holds one expression row: an atlas name and a sprite name, both read as strings when the row is
 * constructed.
 */
using TELRELIN.Debug;
using TELRELIN.Debug.Profiler;
using TELRELIN.Debug.Format;
using TELRELIN.Debug.Loggers;

namespace TELRELIN.GameData
{
    public class _EXPRESSION_ : _GAMEDATA_< _EXPRESSION_ >
    {
        public string		pAtlas		= GetString("atlas");
        public string		pSprite		= GetString("sprite");
    }
}
