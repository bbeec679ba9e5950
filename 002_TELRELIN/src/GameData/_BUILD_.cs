/*
 * Describes one building row, read through base-class getters while the object is constructed:
 * name, icon atlas and sprite, two open bytes, a build level, an effect value and a speed-point
 * cost array. Build time and money cost each come as a base value plus an add value read from
 * separate keys. BuildType numbers the building kinds, and this class does not combine the base
 * and add values.
 */
using TELRELIN.Debug;
using TELRELIN.Debug.Profiler;
using TELRELIN.Debug.Format;
using TELRELIN.Debug.Loggers;

namespace TELRELIN.GameData
{
    public class _BUILD_ : _GAMEDATA_<_BUILD_>
    {
        /// <summary>
        /// Values count up from GYM = 1, so PVP is 9; BuildType_GOLD is another name for GoldChain
        /// (3), not a tenth kind, so ToString on 3 may give either name.
        /// </summary>
        public enum BuildType : uint
        {
            GYM	        = 1	,//道馆
            Inn		        ,//旅店
            GoldChain	    ,//悬赏令
            WorkBase        ,//工场
            ShipBase         ,
            Library         ,
            Tower           ,
            Association     ,
            PVP             ,
            BuildType_GOLD = GoldChain, // the name GoldChainWnd uses
        }

        public string	pName			=   GetString("name");
        public string	pAtlas			=   GetString("atlas");
        public string	pSprite			=	GetString("sprite");
        public byte     cOpen           =   GetByte("open");
        public byte     cBuildOpen      =   GetByte("buildopen");
        public uint     uBuildLevel     =   GetUInt("buildlevel");
        public uint     uBuildTime      =   GetUInt("build_time");
        public uint     uBuldTimeAdd    =   GetUInt("build_timeadd");
        public int     nCostMoney     =   GetInt("cost_money");
        public int     nCostMoneyAdd  =   GetInt("cost_moneyadd");
        public int[]	nCostSpeedPoint = GetIntArray("cost_speed_point");
        public uint     uEffect         =   GetUInt("effect");
    }
}
