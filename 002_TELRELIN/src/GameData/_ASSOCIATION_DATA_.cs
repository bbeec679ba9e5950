/*
 * Holds one commodity entry with its coin type, price and rate, each filled at construction
 * through a base-class getter keyed by name.
 */
namespace TELRELIN.GameData
{
  public class _ASSOCIATION_DATA_ : _GAMEDATA_<_ASSOCIATION_DATA_>
  {
    public enum CommodityType : byte
    {
      None = 0,
      Articles = 1,
      Equip = 2,
    }

    public enum CoinType : byte
    {
      None = 0,
      Point = 1,
      Money = 2,
      Reputation = 3,
    }

    /// <summary>
    /// Stored as raw bytes, so cast to CommodityType or CoinType to compare; 0 matches None in both
    /// enums.
    /// </summary>
    public byte bCommodityType = GetByte("commodity_type");
    public uint unCommoditySubID = GetUInt("commodity_sub_id");
    public byte bCoinType = GetByte("coin_type");
    public int nPrice = GetInt("price");
    public int nRate = GetInt("rate");
  }
}
