/*
 * Loads open-box rows and checks that their reward lists line up. Load clears the static
 * OpenBoxList and runs the base loader with a key delegate that reads id and returns false when it
 * is 0. It then walks m_datas and adds each box to OpenBoxList under value.id. Before adding,
 * GET_ONE boxes must have matching id/count and id/rank array lengths plus one prob per reward
 * entry, while ALLGET boxes need only the matching pairs; a mismatch is logged through FyLogger.
 */
using System.Collections;
using System.Collections.Generic;

using TELRELIN.Debug;
using TELRELIN.Debug.Profiler;
using TELRELIN.Debug.Format;
using TELRELIN.Debug.Loggers;

using TELRELIN.Network.Proto;

namespace TELRELIN.GameData
{
    public class _OPENBOX_ : _GAMEDATA_< _OPENBOX_ >
    {
        public enum BOXTYPE : byte
        {
            ALLGET   = 1,
            GET_ONE   = 2,
        }

        public byte cType = GetByte("type");
        public uint[] nItemIds = GetUIntArray("item_id");
        public int[] nItem_nums = GetIntArray("item_num");
        public uint[] nHeroIds = GetUIntArray("hero_id");
        public uint[] nHeroRanks = GetUIntArray("hero_rank");
        public uint[] nEquipIds = GetUIntArray("equip_id");
        public uint[] nEquipRanks = GetUIntArray("equip_rank");
        public int[] nprobs = GetIntArray("prob");
        public int nMoney = GetInt("get_money");

        /// <summary>
        /// Filled only by Load, and it holds the same objects that m_datas holds.
        /// </summary>
        public static
        Dictionary< uint, _OPENBOX_ > OpenBoxList = new Dictionary< uint, _OPENBOX_>();

        public static
        void Load(List<Hashtable> Data_list)
        {
            // Cleared first so that a second Load does not hit Dictionary.Add's duplicate-key
            // exception for boxes from the earlier load.
            OpenBoxList.Clear();
            Load(
                Data_list,
                delegate( out uint key )
                {
                    key = GetUInt("id");
                    return key != 0;
                }
            );

            foreach (_OPENBOX_ value in m_datas.Values)
            {
                // For example, 2 items, 1 hero and 0 equips need 2 item counts, 1 hero rank and
                // exactly 3 probs.
                if (value.cType == (byte)(BOXTYPE.GET_ONE))
                {
                    if (value.nItemIds.Length != value.nItem_nums.Length ||
                        value.nHeroIds.Length != value.nHeroRanks.Length ||
                        value.nEquipIds.Length != value.nEquipRanks.Length ||
                        value.nItemIds.Length + value.nHeroIds.Length + value.nEquipIds.Length != value.nprobs.Length)
                    {
                        FyLogger.Instance.Error("_OPENBOX_.Load Error: {0}", value.id);
                        value.nprobs[value.nprobs.Length] = 0;
                    }
                }
                else if (value.cType == (byte)(BOXTYPE.ALLGET))
                {
                    // ALLGET boxes check only the id/count and id/rank pairs, so nprobs may have
                    // any length here.
                    if (value.nItemIds.Length != value.nItem_nums.Length ||
                        value.nHeroIds.Length != value.nHeroRanks.Length ||
                        value.nEquipIds.Length != value.nEquipRanks.Length)
                    {
                        FyLogger.Instance.Error("_OPENBOX_.Load Error: {0}", value.id);
                        value.nprobs[value.nprobs.Length] = 0;
                    }
                }
                // Boxes of any other type skip both checks and are still added.
                OpenBoxList.Add(value.id, value);
            }
        }
    }
}
