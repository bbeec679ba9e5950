namespace TELRELIN.GameData
{
    /// <summary>
    /// The player's information; its flags are bits of PlayerParams.m_uFlag.
    /// </summary>
    public class _PLAYERINFORMATIONDATA_ : _GAMEDATA_<_PLAYERINFORMATIONDATA_>
    {
        public enum INFO_FIRSTTUTORIAL : uint
        {
            /// <summary>
            /// The first tutorial is finished (set on M2C_FinishTutorial).
            /// </summary>
            IFT_DONE = 0x1,
        }
    }
}
