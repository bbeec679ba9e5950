/*
 * Holds one entry with two text variants, read from the keys text and text2.
 */
namespace TELRELIN.GameData
{
  public class _LOADPATCHSTRING : _GAMEDATA_<_LOADPATCHSTRING>
  {
    public string pString = GetString("text");
    public string pStringTW = GetString("text2");
  }
}
