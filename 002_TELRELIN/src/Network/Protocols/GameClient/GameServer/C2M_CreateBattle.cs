/*
 * Carries a request to start a battle: a battle type, a map UID, map ID and difficulty, a party
 * number, the chosen hero UIDs and a private flag. The fields travel in two forms, a binary body
 * through PackMembers and UnpackMembers and a comma-separated text through DefaultToString and
 * DefaultParse. Each reader takes fields in exactly the order its writer puts them.
 * C2M_EnterTowerSatge extends this message and appends to both forms, so adding or reordering
 * fields here also shifts its layout.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 创建战斗
    /// </summary>
    public class C2M_CreateBattle : ProtocolBase
    {
        /// <summary>
        /// Values are implicit and run from None = 0 to Success = 20, so inserting a name anywhere
        /// but the end renumbers every later code.
        /// </summary>
        public enum Result : byte
        {
            None,
            HasBattle,
            MapAreaNotFound,
            MapNotFound,
            NoParty,
            NoHero,
            CreateMonsterError,
            CreateOpponentPartyError,
            CreateBattleError,
            NoBattle,
            NoAP,
            MapNoOpen,
            NoLimitHero,
            NoNeedHero,
            NoNeedProfession,
            HeroInGYM,
            DiaryEnterCountNotEnough,			//日程敌人挑战进入数量不足
            ActivityNotOpenOrAlreadyEnd,		//活动没有开启或者已经结束
            JoinBattle,		//报名
            Reload,	//已经进入该战斗了 当战斗ID与玩家自己的战斗ID一样的时候
            Success,
        }

        /// <summary>
        /// Byte-backed, so a value fits cBattleType after a cast. Each alias shares its target's
        /// number, e.g. CITY_PVE and Battle_Awaken are both 2. A switch can't list an alias and its
        /// target as separate cases, and ToString on a shared value may return either name.
        /// </summary>
        public enum BattleType : byte
        {
            NULL,
            RELOAD,
            SELF_BATTLE,		//单人战斗
            SUPPORT_BATTLE,		//助战
            FIGHTTOGETHER_BATTLE,		//一起战斗
            WORLD_BOSS,			//世界BOSS
            ENCOUNTER,			//奇遇BOSS
            ACTIVITY_WORLD_BOSS,//活动世界BOSS
            PVP,				//PVP战斗
            // Names that BattleWnd and BattleReportWin use for the same types; the arena (its room
            // closes back to the PVP screen) and CITY_ADVANCE (its report leads to the PVP team) are PVP.
            NONE = NULL, Battle_Awaken = SELF_BATTLE, CITY_PVE = SELF_BATTLE, Battle_Friend = SUPPORT_BATTLE,
            CITY_TOWER = SUPPORT_BATTLE, Battle_Arena = PVP, CITY_ADVANCE = PVP,
            Battle_WorldBoss = WORLD_BOSS, Battle_Encounter = ENCOUNTER, Battle_PVP = PVP,
            // Battles that end with no report; no server type is sent as these.
            CHECK_POINT = 100, PRACTICE = 101,
        }

        public byte cBattleType = 0;
        public long lMapUID = 0;
        public uint uMapID = 0;
        public byte cMapDifficulty = 0;
        public int cParty = 0;
        public bool bIsPrivate = false;

        /// <summary>
        /// Starts empty rather than null so packing a fresh message has an array to write; on the
        /// wire it comes after cParty and before bIsPrivate, not in declaration order.
        /// </summary>
        public long[] aHeroUIDs = new long[0];

        public C2M_CreateBattle()
        {
            ID = ProtocolID.C2M_CreateBattle;
        }

        public static C2M_CreateBattle Load(byte[] UnpackData)
        {
            C2M_CreateBattle t = new C2M_CreateBattle();
            t.Unpack(UnpackData);
            return t;
        }

        public static C2M_CreateBattle Load(string p)
        {
            C2M_CreateBattle t = new C2M_CreateBattle();
            t.Parse(p);
            return t;
        }

        #region override functions

        /// <summary>
        /// With packID the buffer begins with the ID as a uint32, then the body from PackMembers;
        /// the bytes are left in Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Base fields go first, then this class's in a fixed order that UnpackMembers,
        /// DefaultParse and the derived tower message all rely on.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(cBattleType);
            packer.Pack_int64(lMapUID);
            packer.Pack_uint32(uMapID);
            packer.Pack_byte(cMapDifficulty);
            packer.Pack_int32(cParty);
            packer.PackArray(aHeroUIDs);
            packer.Pack_boolean(bIsPrivate);
        }

        /// <summary>
        /// unpackID must match the packID used when packing, or the first four body bytes are taken
        /// as the ID; UnpackedIndex keeps the position where reading stopped.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cBattleType = Unpacker.Get_byte();
            lMapUID = Unpacker.Get_int64();
            uMapID = Unpacker.Get_uint32();
            cMapDifficulty = Unpacker.Get_byte();
            cParty = Unpacker.Get_int32();
            aHeroUIDs = Unpacker.GetArray_int64();
            bIsPrivate = Unpacker.Get_boolean();
        }

        /// <summary>
        /// Numbers come out as lowercase hex and booleans as 1 or 0, each followed by a comma, e.g.
        /// type 2 and map UID 255 start "2,ff,". A negative cParty of -1 shows as ffffffff.
        /// Non-empty base text is wrapped as "{...},".
        /// </summary>
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";

            result += cBattleType.ToString("x") + ",";
            result += lMapUID.ToString("x") + ",";
            result += uMapID.ToString("x") + ",";
            result += cMapDifficulty.ToString("x") + ",";
            result += cParty.ToString("x") + ",";
            result += ArrayToString(aHeroUIDs) + ",";
            result += bIsPrivate ? "1," : "0,";
            return result;
        }

        /// <summary>
        /// An empty string counts as success and leaves every field unchanged.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true; 		//success

            // The brace marks base fields; once they are read, p moves past the first "}," still
            // left in t. If the base parse fails, p keeps its leading brace.
            if (p[0] == '{')
            {
                string t = p.Substring(1);
                ;
                if (base.DefaultParse(ref t))
                {
                    int i = t.IndexOf("},");
                    if (i >= 0) p = t.Substring(i + 2);
                }
            }

            // The first failure returns false, and fields read before it keep their new values.
            if (!ParseByte(ref p, ref cBattleType)) return false;
            if (!ParseLong(ref p, ref lMapUID)) return false;
            if (!ParseUInt(ref p, ref uMapID)) return false;
            if (!ParseByte(ref p, ref cMapDifficulty)) return false;
            if (!ParseInt(ref p, ref cParty)) return false;
            if (!ParseArray(ref p, out aHeroUIDs)) return false;
            if (!ParseBool(ref p, ref bIsPrivate)) return false;

            return true;
        }

        #endregion
    }
}
