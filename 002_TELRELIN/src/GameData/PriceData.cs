/*
 * Reads single settings out of the loaded price table by fixed row ids and hands them out through
 * static getters for costs, on/off switches and first-purchase rewards. The initializers fill each
 * instance's Point, Money, Reputation and nParam from the row being read when the instance is
 * built. Most getters fetch one row with GetData and pick one field. When GetData returns null,
 * they fall back to int.MaxValue for a cost, or to 0, false or null for an amount, switch or hero.
 * GetWorldBossPrice, the guild getters and GetElementAgainPrice read their rows without a null
 * check, so those rows must be loaded.
 */
namespace TELRELIN.GameData
{
    public class _PRICEDATA_ : _GAMEDATA_<_PRICEDATA_>
    {
        public const uint ExploreStart = 101;
        public const uint ExploreTimeStart = 201;
        public int Point = GetInt("point");
        public int Money = GetInt("money");
        public int Reputation = GetInt("reputation");
        /// <summary>
        /// Two param values. For rows 500, 501 and 503, index 0 is a switch where 1 means on. For
        /// rows 502 and 504, index 0 is a hero id and index 1 is the byte argument of CreateHero.
        /// In row 503, index 1 is a point amount.
        /// </summary>
        public int[] nParam = GetintToArray("param", 2);
        /// <summary>
        /// Reads row 6. A missing row gives 0 here, not the int.MaxValue the cost getters below
        /// use.
        /// </summary>
        public static int GetEnergyResume()
        {
            _PRICEDATA_ data = GetData(6);
            if (data != null)
            {
                return data.Point;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Rows 7 to 10, 14 and 15 all work this way: they return the row's Point, or int.MaxValue
        /// when the row is missing, so a missing price never reads as zero.
        /// </summary>
        public static int GetFenceExpand()
        {
            _PRICEDATA_ data = GetData(7);
            if (data != null)
            {
                return data.Point;
            }
            return int.MaxValue;
        }
        public static int GetItemExpand()
        {
            _PRICEDATA_ data = GetData(8);
            if (data != null)
            {
                return data.Point;
            }
            return int.MaxValue;
        }
        public static int GetFriendExpand()
        {
            _PRICEDATA_ data = GetData(9);
            if (data != null)
            {
                return data.Point;
            }
            return int.MaxValue;
        }
        public static int GetReborn()
        {
            _PRICEDATA_ data = GetData(10);
            if (data != null)
            {
                return data.Point;
            }
            return int.MaxValue;
        }

        public static int GetAddExplore()
        {
            _PRICEDATA_ data = GetData(14);
            if (data != null)
            {
                return data.Point;
            }
            return int.MaxValue;
        }
        public static int GetRaidBattlePrice()
        {
            _PRICEDATA_ data = GetData(15);
            if (data != null)
            {
                return data.Point;
            }
            return int.MaxValue;
        }
        /// <summary>
        /// Guild creation is the one price here taken from the Money column (row 602) rather than
        /// Point.
        /// </summary>
        public static int GetCreateGuildPrice()
        {
            _PRICEDATA_ data = GetData(602);
            if (data != null)
            {
                return data.Money;
            }
            return int.MaxValue;
        }

        /// <summary>
        /// No null check here: row 401 must be loaded, or reading Point throws
        /// NullReferenceException.
        /// </summary>
        public static int GetWorldBossPrice()
        {
            return GetData(401).Point;
        }


        /// <summary>
        /// Switch getters return true only when the row exists and its first param is exactly 1, so
        /// a value such as 2 reads as off.
        /// </summary>
        public static bool OpenDrawTenGift()
        {
            _PRICEDATA_ data = GetData(500);
            if (data != null)
            {
                return data.nParam[0] == 1;
            }
            return false;
        }

        public static bool OpenOneIABGift()
        {
            _PRICEDATA_ data = GetData(501);
            if (data != null)
            {
                return data.nParam[0] == 1;
            }
            return false;
        }
        /// <summary>
        /// Row 503 holds two settings. OpenFirstIAB reads nParam[0] as the switch, and this getter
        /// reads nParam[1] as the point amount.
        /// </summary>
        public static int OneIABPoint()
        {
            _PRICEDATA_ data = GetData(503);
            if (data != null)
            {
                return data.nParam[1];
            }
            return int.MaxValue;
        }
        /// <summary>
        /// Builds a hero from row 502 by passing nParam[0] cast to uint, nParam[1] cast to byte and
        /// the caller's login id to CreateHero. A param above 255 wraps, so 260 becomes 4. Returns
        /// null when the row is missing.
        /// </summary>
        public static TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA GetOneIABHero(long LoginID)
        {
            _PRICEDATA_ data = GetData(502);
            if (data != null)
            {
                return CommonFunction.WholeHero.CreateHero((uint)(data.nParam[0]), (byte)data.nParam[1], LoginID);
            }
            return null;
        }

        public static bool OpenFirstIAB()
        {
            _PRICEDATA_ data = GetData(503);
            if (data != null)
            {
                return data.nParam[0] == 1;
            }
            return false;
        }
        /// <summary>
        /// Row 504 backs the first-purchase reward: reputation here, and money and a hero below.
        /// Each returns 0 or null when the row is missing.
        /// </summary>
        public static int GetFirstIABReputation()
        {
            _PRICEDATA_ data = GetData(504);
            if (data != null)
            {
                return data.Reputation;
            }
            return 0;
        }
        public static int GetFirstIABMoney()
        {
            _PRICEDATA_ data = GetData(504);
            if (data != null)
            {
                return data.Money;
            }
            return 0;
        }
        public static TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA GetFirstIABHero(long LoginID)
        {
            _PRICEDATA_ data = GetData(504);
            if (data != null)
            {
                return CommonFunction.WholeHero.CreateHero((uint)data.nParam[0], (byte)data.nParam[1], LoginID);
            }
            return null;
        }
        /// <summary>
        /// 活动讨伐的金币价格
        /// </summary>
        /// <returns></returns>
        public static long FirstOverPoint()
        {
            // The int Point of row 16 is widened to long. A missing row gives 0, not int.MaxValue.
            _PRICEDATA_ data = GetData(16);
            if (data != null)
            {
                return data.Point;
            }
            return 0;
        }
        /// <summary>
        /// 声望
        /// </summary>
        /// <returns></returns>
        public static long BattlePointNotFriend()
        {
            // Rows 17 and 18 give the reputation for the non-friend and friend cases.
            _PRICEDATA_ data = GetData(17);
            if (data != null)
            {
                return data.Reputation;
            }
            return 0;
        }
        public static long BattlePointIsFriend()
        {
            _PRICEDATA_ data = GetData(18);
            if (data != null)
            {
                return data.Reputation;
            }
            return 0;
        }

        /// <summary>
        /// The guild getters read rows 601, 600 and 603 with no null check. GetGuildBossTimes takes
        /// the first param of row 600 instead of Point.
        /// </summary>
        public static long GetGuildBossPrice()
        {
            return GetData(601).Point;
        }

        public static long GetGuildBossTimes()
        {
            return GetData(600).nParam[0];
        }

        public static int GetCreateGuildBossPrice()
        {
            return GetData(603).Point;
        }

        public static int GetElementAgainPrice()
        {
            return GetData(151).Point;
        }
    }
    public class _SHOPDATA_ : _GAMEDATA_<_PRICEDATA_>
    {

    }
}
