/*
 * Holds one guild class entry: the class byte plus its contribution, member limit, experience
 * standard and registration money.
 */
namespace TELRELIN.GameData
{
  public class _GUILD_CLASS_DATA_ : _GAMEDATA_<_GUILD_CLASS_DATA_>
  {
    /// <summary>
    /// Ranks ascend from F (1) to SSS (9), and bClass stores them as a byte, so 0 names no rank.
    /// </summary>
    public enum ClassType : byte
    {
      F = 1,
      E = 2,
      D = 3,
      C = 4,
      B = 5,
      A = 6,
      S = 7,
      SS = 8,
      SSS = 9,
    }

    public byte  bClass = GetByte("class");
    public int   nContribution = GetInt("contribution");
    public int   nMemberLimit = GetInt("member_limit");
    public int   nExpStandard = GetInt("exp_standard");
    public int   nRegisterMoney = GetInt("register_money");
  }
}
