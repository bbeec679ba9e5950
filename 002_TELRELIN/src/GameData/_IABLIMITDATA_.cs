namespace TELRELIN.GameData
{
    /// <summary>
    /// Limits on in-app purchases.
    /// </summary>
    public class _IABLIMITDATA_ : _GAMEDATA_<_IABLIMITDATA_>
    {
        /// <summary>
        /// The purchases (DB_IABLIMIT_DATA.iTotleBuy) of the row's type (DB_IABLIMIT_DATA.cType, the
        /// row id) that the basic limit allows.
        /// </summary>
        public int nLimit = GetInt("limit");

        /// <summary>
        /// M2C_SetIabLimit.cResult: the limits are sent and the purchase may go to billing, or the
        /// basic or the advanced limit is already reached.
        /// </summary>
        public enum IabLimitResult : byte
        {
            IAB_INFO = 0,
            IAB_BASIC_LIMIT_OVER = 1,
            IAB_ADVANCED_LMIT_OVER = 2,
        }
    }
}
