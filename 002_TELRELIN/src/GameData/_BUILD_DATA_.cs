namespace TELRELIN.GameData
{
    /// <summary>
    /// Town buildings by build id. The castle is the town itself, below the numbered buildings of
    /// _BUILD_.BuildType (which start at 1).
    /// </summary>
    public class _BUILD_DATA_ : _GAMEDATA_<_BUILD_DATA_>
    {
        public enum BuildType : uint
        {
            CASTLE = 0,
        }
    }
}
