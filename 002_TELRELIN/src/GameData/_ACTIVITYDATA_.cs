namespace TELRELIN.GameData
{
    /// <summary>
    /// Activities. Type numbers continue the kinds of DB_ACTIVITY_DATA (1..33).
    /// </summary>
    public class _ACTIVITYDATA_ : _GAMEDATA_<_ACTIVITYDATA_>
    {
        public enum Type
        {
            /// <summary>
            /// Opens the map area of its target id while it runs (ActivityMapWnd).
            /// </summary>
            OPEN_MAPAREA = 34,
        }
    }
}
