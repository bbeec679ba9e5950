using TELRELIN.GameData;

// Enums and constant holders that the windows use by these names. Where a value goes on the wire
// or into a table it follows the project's own enum for the same thing (named at each one).

/// <summary>
/// DB_CHAT.cType: a message to everyone, a whisper to one player, a system notice.
/// </summary>
public enum CHAT_TYPE : byte
{
    _CT_NORMAL = 0,
    _CT_CHAT = 1,
    _CT_SYSTEM = 2,
}

/// <summary>
/// The map-area kinds whose clears move the saved area and difficulty on (BattleWnd).
/// </summary>
public static class MapArea
{
    public const _MAPAREADATA_.Type Type_Main = _MAPAREADATA_.Type.Main;
    public const _MAPAREADATA_.Type Type_Work = _MAPAREADATA_.Type.Support;
}

/// <summary>
/// A mail reward's kind (get1[0]); the same numbers as M2C_DB_MAIL_DATA.GET_TYPE, DIAMOND being
/// its POINT.
/// </summary>
public enum Award : byte
{
    HERO = 1,
    ITEM,
    REPUTATION,
    MONEY,
    DIAMOND,
    AP,
    EQUIP,
}

public static class Global
{
    /// <summary>
    /// _STRINGDATA_ ids of the menu rows' names.
    /// </summary>
    public enum eTHSSTRING : uint
    {
        eTHS_TISHI_554 = 554,
        eTHS_MENUWND_HELP = 556,
        eTHS_MENUWND_LOGINBOARD = 557,
        eTHS_MENUWND_CONTUNELOGINBOARD = 558,
        eTHS_MENUWND_WEBSIDE = 560,
        eTHS_MENUWND_CONTINUECODE = 561,
        eTHS_MENUWND_GETVITEM = 562,
    }
}

/// <summary>
/// Indexes into MainScreenControll.m_DisAbleObj used without a cast (see MainScreenControll: 4 top
/// bar, 8 back button).
/// </summary>
public static class CMainWindEvt
{
    public const int EVT_TOP = 4;
    public const int EVT_CHAT = 3;
    public const int EVT_SCROLLTEXT = 2;
    public const int EVT_QUICKBAR = 5;
    public const int EVT_QUICKACCESS = 8;
}

/// <summary>
/// C2M_CreateBattle.cBattleType of an activity stage alone, with a friend's help, or together; the
/// values of C2M_CreateBattle.BattleType SELF_BATTLE, SUPPORT_BATTLE and FIGHTTOGETHER_BATTLE.
/// </summary>
public enum BATTLE_TYPE : byte
{
    ACTIVITY = 2,
    ACTIVITY_FRIEND = 3,
    ACTIVITY_TOGETHER = 4,
}

public static class ASSOCIATION_DATA
{
    /// <summary>
    /// _ASSOCIATION_DATA_.bCommodityType; the values of _ASSOCIATION_DATA_.CommodityType.
    /// </summary>
    public enum COMODITY_TYPE : byte
    {
        TYPE_ITEM = 1,
        TYPE_EQUIP = 2,
    }
}

/// <summary>
/// C2M_CreateBattle.cBattleType of the encounter battle (C2M_CreateBattle.BattleType.ENCOUNTER).
/// </summary>
public enum E_BattleType : byte
{
    EncounterBattle = 6,
}

/// <summary>
/// The key of the encounter battle's record in PlayerParams.m_AwardRecords (the byte
/// DB_AWARD_RECORD.AwardType; 101 is the monthly login), the key GameflowController stores it under.
/// </summary>
public enum E_AwardType : byte
{
    EncounterBattle = TELRELIN.GameData._AWARDDATA_.AwardFinType.AFT_ENCOUNTERBOSSCOUNT,
}

/// <summary>
/// Bits of PlayerParams.m_uFlag (the first-tutorial bit is
/// _PLAYERINFORMATIONDATA_.INFO_FIRSTTUTORIAL).
/// </summary>
public enum GAMESCP_USER_STATE : uint
{
    ISSCP = 0x2,
}

public static class BattleData
{
    /// <summary>
    /// C2M_CreateBattle.cBattleType asking for the stage battle the player is still in
    /// (C2M_CreateBattle.BattleType.SELF_BATTLE; the server answers Reload for it).
    /// </summary>
    public enum BattleType : byte
    {
        MAPSTAGE = 2,
    }
}

/// <summary>
/// Hero ranks (DB_HERO_DATA.rank).
/// </summary>
public static class DBPreserveValue_HeroUnitRank
{
    public const byte HUR_R5 = 5;
}

/// <summary>
/// A price's currency; the values of _ASSOCIATION_DATA_.CoinType (point, money, reputation).
/// </summary>
public enum enum_COIN_TYPE : byte
{
    COIN_TYPE_ATTR = 1,
    COIN_TYPE_GOLD = 2,
    COIN_TYPE_HONOR = 3,
}

/// <summary>
/// Row ids of _GAMEVAL_ (51 is _GAMEVAL_.HeroFeelLimitId).
/// </summary>
public enum enum_GAMEVAL_TYPE : uint
{
    enum_GAMEVAL_CHAR_FEELING_MAX = _GAMEVAL_.HeroFeelLimitId,
}
