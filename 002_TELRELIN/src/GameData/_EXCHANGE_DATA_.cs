/*
 * Holds one exchange entry: a commodity id, ten material strings and a cost.
 */
namespace TELRELIN.GameData
{
  public class _EXCHANGE_DATA_ : _GAMEDATA_<_EXCHANGE_DATA_>
  {
    public uint unCommodityXID = GetUInt("commodity");
    public string[] stMaterials = GetStringToArray("material_", 10);
    public int nCost = GetInt("cost");
  }
}
