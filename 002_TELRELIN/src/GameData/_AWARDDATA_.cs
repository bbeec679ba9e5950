using System;

namespace TELRELIN.GameData
{
    public class _AWARDDATA_ : _GAMEDATA_<_AWARDDATA_>
    {
        public const uint AWARD_STRING = 1501;

        /// <summary>
        /// The values start at 1, so a blank or zero cell casts to an unnamed value.
        /// </summary>
        public enum AwardType : byte
        {
            EVERYDAY = 1,
            ONCE = 2
        };

        /// <summary>
        /// The numeric values are stored in the sheet's fintype column. Renumbering breaks existing
        /// rows.
        /// </summary>
        public enum AwardFinType : byte
        {
            LOGIN_COUNT = 1, // 登录数 登录
            KEEP_LOGIN = 2, // 连续登录 登录
            INVITE = 3, // 邀请人数 邀请
            FRIEND_NUM = 4, // 好友人数 添加好友
            PLAYER_LEVEL = 5, // 玩家等级 玩家升级
            POINT_BUY = 6, // 金币购买次数 金币召唤
            MONEY_NUM = 7, // 拥有金币数 通关一次获得一次机会(获得金币次数)
            OVER_POINT = 8, // 快速通关需要金币支出 讨伐支出
            BATTLE_COUNT = 9, // 战斗成功次数 战胜一次
            POINT_HERO_DRAW = 10, // 金币购买英雄
            POINT_TEN_HERO_DRAW = 11, // 金币购买英雄
            POINT_EQUIP_DRAW = 12, // 金币购买装备
            POINT_TEN_EQUIP_DRAW = 13, // 金币购买装备
            REPUTATION_HERO_DRAW = 14, // 声望购买英雄
            REPUTATION_TEN_HERO_DRAW = 15, // 声望购买英雄
            HERO_STARS = 16, // 升星
            EXCEED_HERO = 17,	// 突破
            HERO_RANK = 18,	// 进阶
            MERGE_EQUIP = 19,	// 装备合成
            BREAK_EQUIP = 20,	// 装备突破
            ELEMENT_EQUIP = 21,	// 装备附魔
            UNSEAL_EQUIP = 22,	// 装备解封
            EQUIP_3STARS = 23,
            EQUIP_4STARS = 24,
            EQUIP_5STARS = 25,
            EQUIP_6STARS = 26,
            HERO_LEVEL = 27,	// 英雄等级
            ENCOUNTER = 28,	// 触发奇遇
            TRIGGER_ENCOUNTER = 29,	// 奇遇
            NEWCOMER_MAIN_OVER = 30,	// 完成新手前期攻略
            NEWCOMER_SUPPORT_OVER = 31, // 完成新手前期辅助引导
            NEWCOMER_FIGHTTOGETHER_OVER = 32, // 完成新手前期助战引导
            NEWCOMER_ACTIVITY_OVER = 33,	// 完成新手前期活动引导
            NEWCOMER_FAVORITE_OVER = 34,	// 完成新手前期藏品引导
            NEWCOMER_ANY_OVER = 35,	// 完成新手前期任意引导
            NEWCOMER_GYM = 36,// 新手的时间
            NEWCOMER_DRAWEQUIP = 37,//新手的时间
            NEWCOMER_DRAWHERO = 38,//新手的时间
            NEWCOMER_EDITPARTY = 39,//新手的时间
            NEWCOMER_EQUIPMERGE = 40,//新手的时间
            NEWCOMER_EQUIPCHANGE = 41,//新手的时间
            NEWCOMER_STAGE = 42,//新手的时间
            NEWCOMER_AWARD_GET = 43,//新手的时间
            NEWCOMER_HEROEXCEED = 44,	//新手引导 首次突破引导
            NEWCOMER_HERORANKUP = 45,	//新手引导 首次进阶引导
            NEWCOMER_EQUIPRANKUP = 46,// 新手先提升装备等级
            NEWCOMER_HEROLEVEL = 47,// 新手的时间
            // Names that the windows use: the newcomer steps in order, the keep-login award and the
            // encounter-boss count (also a key of PlayerParams.m_AwardRecords).
            GOVERNMENT_NEWCOMER_START = NEWCOMER_MAIN_OVER, NEWCOMER_QUEST_1 = NEWCOMER_SUPPORT_OVER,
            NEWCOMER_QUEST_2 = NEWCOMER_FIGHTTOGETHER_OVER, NEWCOMER_QUEST_3 = NEWCOMER_ACTIVITY_OVER,
            NEWCOMER_QUEST_4 = NEWCOMER_FAVORITE_OVER, NEWCOMER_QUEST_5 = NEWCOMER_ANY_OVER, NEWCOMER_QUEST_6 = NEWCOMER_GYM,
            NEWCOMER_QUEST_7 = NEWCOMER_DRAWEQUIP, NEWCOMER_QUEST_8 = NEWCOMER_DRAWHERO, NEWCOMER_QUEST_9 = NEWCOMER_EDITPARTY,
            NEWCOMER_QUEST_10 = NEWCOMER_EQUIPMERGE, NEWCOMER_QUEST_11 = NEWCOMER_EQUIPCHANGE, NEWCOMER_QUEST_12 = NEWCOMER_STAGE,
            NEWCOMER_QUEST_13 = NEWCOMER_AWARD_GET, NEWCOMER_QUEST_14 = NEWCOMER_HEROEXCEED, NEWCOMER_QUEST_15 = NEWCOMER_HERORANKUP,
            NEWCOMER_QUEST_16 = NEWCOMER_EQUIPRANKUP, NEWCOMER_QUEST_17 = NEWCOMER_HEROLEVEL,
            KeepLogin = KEEP_LOGIN, AFT_MONTHLOGIN = KEEP_LOGIN, AFT_ENCOUNTERBOSSCOUNT = ENCOUNTER,
            // Kinds that QuestWnd leaves out of its list; no row of this client has them.
            AFT_ServerValue = 100, AFT_BeatNPC, AFT_Lover, AFT_Marry, AFT_VIP, AFT_HeroEquip_Intensify, AFT_HeroEquip_Reforge,
            AFT_Hero_Soul, AFT_FamousGeneral, AFT_Menpai, AFT_MenpaiSignIn, AFT_MenpaiDonate, AFT_MenpaiContribute, AFT_MenpaiStudy,
            AFT_MenpaiFight, AFT_DragonVein, AFT_Lottery, AFT_EquipDevelop, AFT_HeroEquipSys, AFT_EquipDevelopQuality,
        };

        /// <summary>
        /// 名称
        /// </summary>
        public string Name = GetString("name");
        /// <summary>
        /// Item and ItemNum are parallel arrays, matched by index.
        /// </summary>
        public string Condition = GetString("condition");
        /// <summary>
        /// 1日常 2一次
        /// </summary>
        public AwardType Type = (AwardType)GetByte("type");
        /// <summary>
        /// 前置领取
        /// </summary>
        public uint Before = GetUInt("before");
        /// <summary>
        /// 完成标志
        /// </summary>
        public AwardFinType FinType = (AwardFinType)GetByte("fintype");
        /// <summary>
        /// 完成项ID
        /// </summary>
        public uint Finterm = GetUInt("finterm");
        /// <summary>
        /// 完成值
        /// </summary>
        public int Finval = GetInt("finval");
        /// <summary>
        /// 声望
        /// </summary>
        public uint Reputation = GetUInt("reputation");
        /// <summary>
        /// 金币
        /// </summary>
        public uint Money = GetUInt("money");
        /// <summary>
        /// 宝石
        /// </summary>
        public uint Point = GetUInt("point");
        /// <summary>
        /// AP
        /// </summary>
        public uint AP = GetUInt("ap");
        /// <summary>
        /// 经验
        /// </summary>
        public uint Exp = GetUInt("exp");
        /// <summary>
        /// 道具
        /// </summary>
        public uint[] Item = GetUIntArray("item");
        /// <summary>
        /// 道具数目
        /// </summary>
        public uint[] ItemNum = GetUIntArray("itemnum");
        /// <summary>
        /// 武器灵导器
        /// </summary>
        public uint[] Equip = GetUIntArray("equip");
        /// <summary>
        /// 武器灵导器品阶
        /// </summary>
        public byte[] EquipRank = GetByteToArray("rank");
    }
}
