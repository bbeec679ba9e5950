/*
 * Four ProtocolBase classes for world-boss data: a message carrying a boss ID, boss HP and three
 * arrays, a message wrapping a login ID and one nested DB_WORLDBOSS_DATA record, the record
 * itself, and an empty message. Each follows the same pattern: an optional 32-bit ID, base members
 * and fields in fixed order for bytes, and an optional "{base}," prefix plus comma-terminated
 * fields for text. The record also holds game logic: a same-day check of Times against a game-data
 * limit, two roll-over methods that zero the current values, and a reward lookup over table
 * entries.
 */
using System;
using static TELRELIN.Utility;
using TELRELIN.GameData;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Boss ID, boss HP and three arrays are packed in that order. The arrays are packed and parsed
    /// independently and nothing here ties their lengths together, so any pairing by index is up to
    /// the code filling them.
    /// </summary>
    public class M2A_UpdateBattleWorldBoss : ProtocolBase
    {
        public uint MonsterBossID;
        public int iBossHP;
        /// <summary>
        /// The arrays start empty rather than null, so a new message packs and prints without
        /// setting them.
        /// </summary>
        public Int64[] LoginID = new Int64[0];
        public string[] TeamInviteID = new string[0];
        public int[] hit = new int[0];

        public M2A_UpdateBattleWorldBoss()
        {
            this.ID = ProtocolID.M2A_UpdateBattleWorldBoss;
        }

        public static M2A_UpdateBattleWorldBoss Load(byte[] UnpackData)
        {
            M2A_UpdateBattleWorldBoss result = new M2A_UpdateBattleWorldBoss();
            result.Unpack(UnpackData);
            return result;
        }

        public static M2A_UpdateBattleWorldBoss Load(string p)
        {
            M2A_UpdateBattleWorldBoss result = new M2A_UpdateBattleWorldBoss();
            result.Parse(p);
            return result;
        }

        /// <summary>
        /// Pack协议
        /// </summary>
        /// <param name="packID">是否填写packID</param>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }

            this.PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包协议成员
        /// </summary>
        /// <param name="packer"></param>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // Scalars come first, then LoginID, TeamInviteID and hit; UnpackMembers reads them
            // with matching element types (int64, string, int32).
            packer.Pack_uint32(MonsterBossID);
            packer.Pack_int32(iBossHP);
            packer.PackArray(LoginID);
            packer.PackArray(TeamInviteID);
            packer.PackArray(hit);
        }

        /// <summary>
        /// Unpack协议
        /// </summary>
        /// <param name="UnpackData">解包数据,由ID开始</param>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }

            this.UnpackMembers(ref unpacker);

            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// 解包协议成员
        /// </summary>
        /// <param name="Unpacker"></param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            MonsterBossID = Unpacker.Get_uint32();
            iBossHP = Unpacker.Get_int32();
            // Each GetArray call replaces the field's array with the one returned, so earlier
            // contents are dropped.
            LoginID = Unpacker.GetArray_int64();
            TeamInviteID = Unpacker.GetArray_string();
            hit = Unpacker.GetArray_int32();
        }

        /// <summary>
        /// 协议转为string
        /// </summary>
        /// <returns></returns>
        public override string DefaultToString()
        {
            string result = base.DefaultToString();

            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }

            result = result + MonsterBossID.ToString("x") + ",";
            // iBossHP is signed, so a negative HP prints in two's complement; for example, -1
            // prints as "ffffffff".
            result = result + iBossHP.ToString("x") + ",";
            // Arrays go through ArrayToString, and each array text is followed by the same comma
            // separator as the scalars.
            result = result + ProtocolBase.ArrayToString(LoginID) + ",";
            result = result + ProtocolBase.ArrayToString(TeamInviteID) + ",";
            result = result + ProtocolBase.ArrayToString(hit) + ",";

            return result;
        }

        /// <summary>
        /// 从string中解析出协议
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                string sub = p.Substring(1);

                if (base.DefaultParse(ref sub))
                {
                    int end = sub.IndexOf("},");
                    if (end >= 0)
                    {
                        p = sub.Substring(end + 2);
                    }
                }
            }

            if (!ProtocolBase.ParseUInt(ref p, ref MonsterBossID))
            {
                return false;
            }

            if (!ProtocolBase.ParseInt(ref p, ref iBossHP))
            {
                return false;
            }

            // ParseArray takes out parameters, so LoginID, TeamInviteID and hit are each
            // reassigned by their call even when it reports failure.
            if (!ProtocolBase.ParseArray(ref p, out LoginID))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray(ref p, out TeamInviteID))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray(ref p, out hit))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Pairs a login ID with a full DB_WORLDBOSS_DATA record nested inside the same buffer or
    /// string.
    /// </summary>
    public class A2M_UpdateBattleWorldBoss : ProtocolBase
    {
        public Int64 LoginID;
        /// <summary>
        /// Initialised so that packing or printing a new message does not meet a null record.
        /// </summary>
        public DB_WORLDBOSS_DATA WorldBosses = new DB_WORLDBOSS_DATA();

        public A2M_UpdateBattleWorldBoss()
        {
            this.ID = ProtocolID.A2M_UpdateBattleWorldBoss;
        }

        public static A2M_UpdateBattleWorldBoss Load(byte[] UnpackData)
        {
            A2M_UpdateBattleWorldBoss result = new A2M_UpdateBattleWorldBoss();
            result.Unpack(UnpackData);
            return result;
        }

        public static A2M_UpdateBattleWorldBoss Load(string p)
        {
            A2M_UpdateBattleWorldBoss result = new A2M_UpdateBattleWorldBoss();
            result.Parse(p);
            return result;
        }

        /// <summary>
        /// Pack协议
        /// </summary>
        /// <param name="packID">是否填写packID</param>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                // With packID the ID comes first, then the login ID and the nested record.
                packer.PackU32((uint)this.ID);
            }

            this.PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包协议成员
        /// </summary>
        /// <param name="packer"></param>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(LoginID);
            // The record is packed inline after the login ID with the flag false. UnpackMembers
            // calls GetProtocolBase with the same false flag, and the two must be changed
            // together.
            packer.PackProtocolBase(WorldBosses, false);
        }

        /// <summary>
        /// Unpack协议
        /// </summary>
        /// <param name="UnpackData">解包数据,由ID开始</param>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }

            this.UnpackMembers(ref unpacker);

            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// 解包协议成员
        /// </summary>
        /// <param name="Unpacker"></param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            LoginID = Unpacker.Get_int64();
            // Replaces WorldBosses with the record returned by the unpacker, read right after the
            // login ID.
            WorldBosses = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>(false);
        }

        /// <summary>
        /// 协议转为string
        /// </summary>
        /// <returns></returns>
        public override string DefaultToString()
        {
            string result = base.DefaultToString();

            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }

            result = result + LoginID.ToString("x") + ",";
            // The record's own text is wrapped in braces; with an empty base, login ID 5 gives
            // "5,{", then the record's fields, then "},". DefaultParse hands this part to
            // ParseProtocol.
            result = result + "{" + WorldBosses.ToString() + "},";

            return result;
        }

        /// <summary>
        /// 从string中解析出协议
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                string sub = p.Substring(1);

                if (base.DefaultParse(ref sub))
                {
                    int end = sub.IndexOf("},");
                    if (end >= 0)
                    {
                        p = sub.Substring(end + 2);
                    }
                }
            }

            if (!ProtocolBase.ParseLong(ref p, ref LoginID))
            {
                return false;
            }

            // WorldBosses is an out argument, so the call reassigns it whether parsing succeeds or
            // not.
            if (!ProtocolBase.ParseProtocol<DB_WORLDBOSS_DATA>(ref p, out WorldBosses))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Record with identity fields, current and last score, rank and percent, a Times count, awards
    /// and an update time. Besides serialization, it decides the same-day Times limit, rolls
    /// current results into the Last values and picks rewards from world-boss tables.
    /// </summary>
    public class DB_WORLDBOSS_DATA : ProtocolBase
    {
        public string InviteID = string.Empty;
        public string Name = string.Empty;
        public byte Level;
        public uint Leader;
        public Int64 Score;
        public uint Rank;
        public Int64 LastScore;
        public uint LastRank;
        /// <summary>
        /// Compared against a game-data limit in IsTimesLimit and zeroed by both roll-over methods;
        /// nothing in this class increments it.
        /// </summary>
        public uint Times;
        public uint LastStage;
        /// <summary>
        /// Compared in GetAward after multiplying by 1000, so the table's percent bounds are on a
        /// scale 1000 times finer than this field.
        /// </summary>
        public int Percent;
        public int LastPercent;
        /// <summary>
        /// Starts empty, and Create resets it to empty too; neither roll-over method touches it.
        /// </summary>
        public UInt32[] Awards = new uint[0];
        /// <summary>
        /// Left at DateTime.MinValue until set; Create does not set it, and IsTimesLimit compares
        /// only its date.
        /// </summary>
        public DateTime UpdateTime = DateTime.MinValue;

        public DB_WORLDBOSS_DATA()
        {
            this.ID = ProtocolID.DB_WORLDBOSS_DATA;
        }

        public static DB_WORLDBOSS_DATA Load(byte[] UnpackData)
        {
            DB_WORLDBOSS_DATA result = new DB_WORLDBOSS_DATA();
            result.Unpack(UnpackData);
            return result;
        }

        public static DB_WORLDBOSS_DATA Load(string p)
        {
            DB_WORLDBOSS_DATA result = new DB_WORLDBOSS_DATA();
            result.Parse(p);
            return result;
        }

        /// <summary>
        /// Pack协议
        /// </summary>
        /// <param name="packID">是否填写packID</param>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }

            this.PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包协议成员
        /// </summary>
        /// <param name="packer"></param>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_string(InviteID);
            packer.Pack_string(Name);
            packer.Pack_byte(Level);
            packer.Pack_uint32(Leader);
            packer.Pack_int64(Score);
            packer.Pack_uint32(Rank);
            packer.Pack_int64(LastScore);
            packer.Pack_uint32(LastRank);
            packer.Pack_uint32(Times);
            packer.Pack_uint32(LastStage);
            // Awards goes between LastStage and Percent, not in declaration order. UnpackMembers,
            // DefaultToString and DefaultParse all use this packed order, so a new field must be
            // placed consistently in all four.
            packer.PackArray(Awards);
            packer.Pack_int32(Percent);
            packer.Pack_int32(LastPercent);
            packer.Pack_datetime(UpdateTime);
        }

        /// <summary>
        /// Unpack协议
        /// </summary>
        /// <param name="UnpackData">解包数据,由ID开始</param>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }

            this.UnpackMembers(ref unpacker);

            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// 解包协议成员
        /// </summary>
        /// <param name="Unpacker"></param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            InviteID = Unpacker.Get_string();
            Name = Unpacker.Get_string();
            // Level is a single byte, so it holds 0 to 255, and its hex text is at most two
            // digits.
            Level = Unpacker.Get_byte();
            Leader = Unpacker.Get_uint32();
            Score = Unpacker.Get_int64();
            Rank = Unpacker.Get_uint32();
            LastScore = Unpacker.Get_int64();
            LastRank = Unpacker.Get_uint32();
            Times = Unpacker.Get_uint32();
            LastStage = Unpacker.Get_uint32();
            Awards = Unpacker.GetArray_uint32();
            Percent = Unpacker.Get_int32();
            LastPercent = Unpacker.Get_int32();
            UpdateTime = Unpacker.Get_datetime();
        }

        /// <summary>
        /// 协议转为string
        /// </summary>
        /// <returns></returns>
        public override string DefaultToString()
        {
            string result = base.DefaultToString();

            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }

            result = result + InviteID + ",";
            result = result + Name + ",";
            result = result + Level.ToString("x") + ",";
            result = result + Leader.ToString("x") + ",";
            result = result + Score.ToString("x") + ",";
            result = result + Rank.ToString("x") + ",";
            result = result + LastScore.ToString("x") + ",";
            result = result + LastRank.ToString("x") + ",";
            result = result + Times.ToString("x") + ",";
            result = result + LastStage.ToString("x") + ",";
            result = result + ProtocolBase.ArrayToString(Awards) + ",";
            result = result + Percent.ToString("x") + ",";
            result = result + LastPercent.ToString("x") + ",";
            // Only whole seconds are written, so the sub-second part of UpdateTime does not appear
            // in the text.
            result = result + UpdateTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";

            return result;
        }

        /// <summary>
        /// 从string中解析出协议
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                string sub = p.Substring(1);

                if (base.DefaultParse(ref sub))
                {
                    int end = sub.IndexOf("},");
                    if (end >= 0)
                    {
                        p = sub.Substring(end + 2);
                    }
                }
            }

            if (!ProtocolBase.ParseString(ref p, ref InviteID))
            {
                return false;
            }

            if (!ProtocolBase.ParseString(ref p, ref Name))
            {
                return false;
            }

            if (!ProtocolBase.ParseByte(ref p, ref Level))
            {
                return false;
            }

            if (!ProtocolBase.ParseUInt(ref p, ref Leader))
            {
                return false;
            }

            if (!ProtocolBase.ParseLong(ref p, ref Score))
            {
                return false;
            }

            if (!ProtocolBase.ParseUInt(ref p, ref Rank))
            {
                return false;
            }

            if (!ProtocolBase.ParseLong(ref p, ref LastScore))
            {
                return false;
            }

            if (!ProtocolBase.ParseUInt(ref p, ref LastRank))
            {
                return false;
            }

            if (!ProtocolBase.ParseUInt(ref p, ref Times))
            {
                return false;
            }

            if (!ProtocolBase.ParseUInt(ref p, ref LastStage))
            {
                return false;
            }

            // Awards is read here, between LastStage and Percent, matching where DefaultToString
            // wrote it.
            if (!ProtocolBase.ParseArray(ref p, out Awards))
            {
                return false;
            }

            if (!ProtocolBase.ParseInt(ref p, ref Percent))
            {
                return false;
            }

            if (!ProtocolBase.ParseInt(ref p, ref LastPercent))
            {
                return false;
            }

            if (!ProtocolBase.ParseTime(ref p, ref UpdateTime))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True only when UpdateTime falls on the same calendar date as SysteTime and Times has
        /// reached the first parameter of price-data entry 400.
        /// </summary>
        public bool IsTimesLimit(DateTime SysteTime)
        {
            // Example with that parameter at 5: Times 5 and an UpdateTime earlier the same day
            // give true, and Times 4 gives false. Any UpdateTime on an earlier date gives false
            // whatever Times is.
            return ((UpdateTime.Date == SysteTime.Date) && (Times >= (uint)_GAMEDATA_<UInt32, _PRICEDATA_>.GetData(400).nParam[0]));
        }

        /// <summary>
        /// Moves Rank, Score and Percent into the Last fields, then zeroes them together with Times
        /// and LastStage; Awards, UpdateTime and the identity fields keep their values. Order
        /// matters: copying after zeroing would store zeros.
        /// </summary>
        public void CalResult()
        {
            this.LastRank = Rank;
            this.LastScore = Score;
            this.LastPercent = Percent;

            this.Times = 0;
            this.LastStage = 0;

            this.Rank = 0;
            this.Score = 0;
            this.Percent = 0;
        }

        /// <summary>
        /// Same roll-over as CalResult, except that LastScore is cleared to 0 instead of receiving
        /// Score.
        /// </summary>
        public void CalResultForActivityWorldBoss()
        {
            this.LastRank = Rank;
            this.LastPercent = Percent;

            this.Times = 0;
            this.LastStage = 0;

            this.Rank = 0;
            this.LastScore = 0;
            this.Score = 0;
            this.Percent = 0;
        }

        /// <summary>
        /// Returns {rank reward, percent reward}, each the first Item of the matching world-boss
        /// table entry, or 0 when no entry matches or that entry has no items. Entries are scanned
        /// by index from 0 until GetByIndex returns null.
        /// </summary>
        public UInt32[] GetAward()
        {
            UInt32[] list = new UInt32[2] { 0, 0 };

            bool bGetRank = false;
            for (int i = 0; ; i++)
            {
                _WORLDBOSSDATA_ data = _GAMEDATA_<UInt32, _WORLDBOSSDATA_>.GetByIndex(i);
                if (data == null) break;

                // Entries with param1 above zero take no part in either match.
                if (data.param1 > 0) continue;

                // Rank bracket: the first entry with 0 < RankUp <= RankDown and RankUp <= Rank <=
                // RankDown wins, and bGetRank makes later ones ignored. Rank 0 never matches
                // because RankUp must be positive; for example, Rank 3 matches an entry with
                // RankUp 1 and RankDown 5.
                if (!bGetRank && (data.RankUp > 0) && (data.RankUp <= data.RankDown) && (Rank >= data.RankUp) && (Rank <= data.RankDown))
                {
                    list[0] = (data.Item.Length > 0) ? data.Item[0] : 0;
                    bGetRank = true;
                }

                // Percent bracket: only entries with both rank bounds at 0 and 0 <= PercentUP <
                // PercentDown are used, and they compare Percent * 1000 against the bounds
                // inclusively. For example, Percent 2 gives 2000, which matches PercentUP 1000 and
                // PercentDown 5000.
                if ((data.RankUp == 0) && (data.RankDown == 0) && (data.PercentUP >= 0) && (data.PercentUP < data.PercentDown) &&
                    (Percent * 1000 >= data.PercentUP) && (Percent * 1000 <= data.PercentDown))
                {
                    list[1] = (data.Item.Length > 0) ? data.Item[0] : 0;
                    // Returning at the first percent match ends the scan, so a rank entry later in
                    // the table is never checked; only entries before it can fill list[0].
                    return list;
                }
            }

            // Reached when the table runs out; either slot may still be 0.
            return list;
        }

        /// <summary>
        /// Builds a record with the given identity and every counter, score, rank and percent at 0.
        /// Leader must be non-null, or reading heroID throws.
        /// </summary>
        static public DB_WORLDBOSS_DATA Create(string Name, string InviteID, DB_HERO_DATA Leader, byte Level)
        {
            DB_WORLDBOSS_DATA data = new DB_WORLDBOSS_DATA();
            data.InviteID = InviteID;
            data.Name = Name;
            data.Level = Level;

            // Leader stores only the hero's heroID, not the hero object.
            data.Leader = Leader.heroID;
            data.Score = 0;
            data.Rank = 0;

            data.LastScore = 0;
            data.LastRank = 0;

            data.Times = 0;
            data.LastStage = 0;
            // A fresh empty array, so the new record shares no Awards array with anything else.
            data.Awards = new uint[0];

            data.Percent = 0;
            data.LastPercent = 0;

            return data;
        }
    }

    /// <summary>
    /// Message with no fields of its own; its bytes are the optional ID and the base members, and
    /// its text is only the optional "{base}," prefix.
    /// </summary>
    public class C2M_UpdateActivityWorldBoss : ProtocolBase
    {
        public C2M_UpdateActivityWorldBoss()
        {
            this.ID = ProtocolID.C2M_UpdateActivityWorldBoss;
        }

        public static C2M_UpdateActivityWorldBoss Load(byte[] UnpackData)
        {
            C2M_UpdateActivityWorldBoss result = new C2M_UpdateActivityWorldBoss();
            result.Unpack(UnpackData);
            return result;
        }

        public static C2M_UpdateActivityWorldBoss Load(string p)
        {
            C2M_UpdateActivityWorldBoss result = new C2M_UpdateActivityWorldBoss();
            result.Parse(p);
            return result;
        }

        /// <summary>
        /// Pack协议
        /// </summary>
        /// <param name="packID">是否填写packID</param>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }

            this.PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包协议成员
        /// </summary>
        /// <param name="packer"></param>
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Nothing follows the base members, so with packID false the buffer holds only what
            // the base packs.
            base.PackMembers(ref packer);

        }

        /// <summary>
        /// Unpack协议
        /// </summary>
        /// <param name="UnpackData">解包数据,由ID开始</param>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }

            this.UnpackMembers(ref unpacker);

            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// 解包协议成员
        /// </summary>
        /// <param name="Unpacker"></param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            // Reads only the base members, so UnpackedIndex marks the end of the base part.
            base.UnpackMembers(ref Unpacker);
        }

        /// <summary>
        /// 协议转为string
        /// </summary>
        /// <returns></returns>
        public override string DefaultToString()
        {
            string result = base.DefaultToString();

            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }

            // With an empty base string this returns an empty string.
            return result;
        }

        /// <summary>
        /// 从string中解析出协议
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                string sub = p.Substring(1);

                if (base.DefaultParse(ref sub))
                {
                    int end = sub.IndexOf("},");
                    if (end >= 0)
                    {
                        p = sub.Substring(end + 2);
                    }
                }
            }

            // Always true once reached: there are no fields that could fail, and a base parse
            // failure does not change the result.
            return true;
        }
    }

}
