namespace TELRELIN.GameData
{
    /// <summary>
    /// Fixed game values.
    /// </summary>
    public enum _VALUE_ : uint
    {
        /// <summary>
        /// Places one hero or equipment box expansion adds.
        /// </summary>
        EXPANDROOM_SPACE = 5,
    }
}
