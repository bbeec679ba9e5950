/*
 * Holds one named entry of ten integers, along with shared limit ids and enums for daily activity
 * kinds and their award kinds.
 */
namespace TELRELIN.GameData
{
  public class _GAMEVAL_ : _GAMEDATA_<_GAMEVAL_>
  {
    public const uint HeroLimitId = 1;
    public const uint ItemLimitId = 2;
    public const uint FriendLimitId = 3;
    public const uint HeroFeelLimitId = 51;

    /// <summary>
    /// Numbering starts at 2, so default(DAILY_ACTIVITY_TYPE), which is 0, has no named member, and
    /// casting a stored integer to this enum does not check its range.
    /// </summary>
    public enum DAILY_ACTIVITY_TYPE
    {
      SEND_AP = 2,
      SEND_GIFT = 3,
      EXPLORE = 4,
      MAIN_STORY = 5,
      ACTIVITY = 6,
      COMBINE_HERO = 7,
      ENERGY_RESUME = 8,
      BUY_MONEY = 9,
      POINT_DRAW = 10,
    }

    public enum DAILY_ACTIVITY_AWARD_TYPE
    {
      HERO = 1,
      ITEM = 2,
      MONEY = 3,
      REPUTATION = 4,
      POINT = 5,
    }

    public string Name = GetString("name");
    public int Val1 = GetInt("val1");
    public int Val2 = GetInt("val2");
    public int Val3 = GetInt("val3");
    public int Val4 = GetInt("val4");
    public int Val5 = GetInt("val5");
    public int Val6 = GetInt("val6");
    public int Val7 = GetInt("val7");
    public int Val8 = GetInt("val8");
    public int Val9 = GetInt("val9");
    public int Val10 = GetInt("val10");
  }
}
