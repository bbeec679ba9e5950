/*
 * Holds one guild level entry: the level byte, its donation cost, and its attack, health, money
 * and mission values.
 */
namespace TELRELIN.GameData
{
  public class _GUILD_LEVEL_DATA_ : _GAMEDATA_<_GUILD_LEVEL_DATA_>
  {
    public byte bLevel = GetByte("level");
    public int nCostDonation = GetInt("cost_donation");
    public int nAttackAddition = GetInt("attack_addition");
    public int nHealthAddition = GetInt("health_addition");
    public int nGetMoneyAddition = GetInt("get_money_addition");
    public int nMissionCount = GetInt("mission_count");
  }
}
