namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// How a commodity is paid for (_ASSOCIATION_DATA_.bCoinType); the values of
    /// _ASSOCIATION_DATA_.CoinType (point, money, reputation).
    /// </summary>
    public enum PAY_METHOD : byte
    {
        PAY_CASH = 1,
        PAY_MONEY = 2,
        PAY_FRIENDPOINT = 3,
    }
}
