/*
 * Holds one town treasure row: reputation and money amounts, an item id, an equip id and a rate,
 * all read at construction.
 */
using TELRELIN.Debug;
using TELRELIN.Debug.Profiler;
using TELRELIN.Debug.Format;
using TELRELIN.Debug.Loggers;

namespace TELRELIN.GameData
{
    public class _TOWN_TREASURE_DATA_ : _GAMEDATA_<_TOWN_TREASURE_DATA_>
    {
        public int nReputation = GetInt("reputation");
        public int nMoney = GetInt("money");
        public uint unItemID = GetUInt("item");
        public uint unEquipID = GetUInt("equip");
        public int nRate = GetInt("rate");
    }
}
