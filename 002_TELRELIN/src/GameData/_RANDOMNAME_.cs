/*
 * Stores a first and last name part per entry, and GetRandomName builds a name from a first part
 * and a last part drawn from separately picked entries.
 */
namespace TELRELIN.GameData
{
  public class _RANDOMNAME_ : _GAMEDATA_<_RANDOMNAME_>
  {
    public string pFirstName = GetString("firstname");
    public string pLastName = GetString("lastname");

    public static string GetRandomName()
    {
      string FirstName = _GAMEDATA_<_RANDOMNAME_>.GetDataList()[Utility.GetRandomInt(0, _GAMEDATA_<_RANDOMNAME_>.GetDataList().Count-1)].pFirstName;
      string LastName = _GAMEDATA_<_RANDOMNAME_>.GetDataList()[Utility.GetRandomInt(0, _GAMEDATA_<_RANDOMNAME_>.GetDataList().Count-1)].pLastName;
      // One counter spans both retry loops, so redraws spent on the first name leave fewer for the
      // last; for example, 40 first-name redraws leave 11 before the over-50 check returns an
      // empty string.
      int count = 0;

      while (FirstName == string.Empty)
      {
        count++;
        
        FirstName = _GAMEDATA_<_RANDOMNAME_>.GetDataList()[Utility.GetRandomInt(0, _GAMEDATA_<_RANDOMNAME_>.GetDataList().Count - 1)].pFirstName;

        if (count > 50)
          return string.Empty;
      }

      while (LastName == string.Empty)
      {
        count++;
        
        LastName = _GAMEDATA_<_RANDOMNAME_>.GetDataList()[Utility.GetRandomInt(0, _GAMEDATA_<_RANDOMNAME_>.GetDataList().Count - 1)].pLastName;

        if (count > 50)
          return string.Empty;
      }

      // The two parts are joined with no separator between them.
      return FirstName + LastName;
    }
  }
}
