/*
 * Six ProtocolBase messages, each carrying a mining-area reward ID; the three M2A and A2M classes
 * also carry an Int64 account ID, always placed before it. Each constructor stamps the class's
 * ProtocolID, and the two static Load methods build a fresh instance and pass bytes to the
 * inherited Unpack or text to the inherited Parse. The binary form is an optional 32-bit ID, then
 * the base members, then the class's fields. The text form is an optional "{base}," prefix
 * followed by each field in hex with a trailing comma. Each class's pack/unpack and ToString/parse
 * pairs must keep one field order.
 */
using System;
using static TELRELIN.Utility;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Holds one reward ID. Its binary and text layouts match C2M_ContributionReached and
    /// M2C_GetMiningAreaReward field for field, so only the ProtocolID tells the three apart.
    /// </summary>
    public class C2M_MineralExchange : ProtocolBase
    {
        /// <summary>
        /// Written with Pack_uint32 and read with Get_uint32; changing its type means changing both
        /// calls and the Parse helper used for it.
        /// </summary>
        public uint unMiningAreaRewardID;

        public C2M_MineralExchange()
        {
            // Stamping the ID here lets DefaultPack(true) write it without help from the caller;
            // DefaultUnpack with unpackID true overwrites it with whatever 32-bit value the data
            // starts with, even another message's ID.
            this.ID = ProtocolID.C2M_MineralExchange;
        }

        public static C2M_MineralExchange Load(byte[] UnpackData)
        {
            // A new instance per call, so no field carries over from an earlier message; the bytes
            // go to the inherited Unpack.
            C2M_MineralExchange result = new C2M_MineralExchange();
            result.Unpack(UnpackData);
            return result;
        }

        public static C2M_MineralExchange Load(string p)
        {
            // Whatever Parse returns is not checked here, so the caller gets an instance even from
            // text that failed to parse and must validate it some other way.
            C2M_MineralExchange result = new C2M_MineralExchange();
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

            // With packID the ID is written first, and such a buffer must be read with unpackID
            // true; without it the buffer starts directly at the base members.
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }

            this.PackMembers(ref packer);

            // Data is replaced on every call and is not updated by setting fields, so pack again
            // after changing unMiningAreaRewardID.
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包协议成员
        /// </summary>
        /// <param name="packer"></param>
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Base members first: UnpackMembers reads them first as well, and moving either call
            // would shift every field after it.
            base.PackMembers(ref packer);

            packer.Pack_uint32(unMiningAreaRewardID);
        }

        /// <summary>
        /// Unpack协议
        /// </summary>
        /// <param name="UnpackData">解包数据,由ID开始</param>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // unpackID has to match how the bytes were packed; otherwise the first member is read
            // as the ID, or the ID is read as the first member.
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }

            this.UnpackMembers(ref unpacker);

            // Records the unpacker's Index after the last member, so the end of this message
            // within UnpackData is known.
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// 解包协议成员
        /// </summary>
        /// <param name="Unpacker"></param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Read as a uint32 right after the base members, the same spot where PackMembers wrote
            // it.
            unMiningAreaRewardID = Unpacker.Get_uint32();
        }

        /// <summary>
        /// 协议转为string
        /// </summary>
        /// <returns></returns>
        public override string DefaultToString()
        {
            string result = base.DefaultToString();

            // A non-empty base string is wrapped as "{base}," so DefaultParse can spot it by the
            // leading brace; an empty one adds nothing.
            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }

            // Hex text: reward ID 255 with an empty base gives "ff,", and with base text "b" gives
            // "{b},ff,".
            result = result + unMiningAreaRewardID.ToString("x") + ",";

            return result;
        }

        /// <summary>
        /// 从string中解析出协议
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public override bool DefaultParse(ref string p)
        {
            // Empty text counts as success and leaves unMiningAreaRewardID as it was.
            if (p == string.Empty)
            {
                return true;
            }

            // A leading brace marks base text. The base parses the rest and may advance sub, and p
            // jumps just past the first "}," left in sub only if that parse succeeds and such a
            // marker remains. Otherwise p still starts with the brace when the reward ID is read.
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

            // The only failure path: false when the reward ID cannot be read from what is left of
            // p.
            if (!ProtocolBase.ParseUInt(ref p, ref unMiningAreaRewardID))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Account ID and reward ID, in that order in both binary and text form.
    /// M2A_ContributionReached and A2M_GetMiningAreaReward use this same layout, so again only the
    /// ProtocolID distinguishes them.
    /// </summary>
    public class M2A_MineralExchange : ProtocolBase
    {
        public Int64 lAccountID;
        public uint unMiningAreaRewardID;

        public M2A_MineralExchange()
        {
            this.ID = ProtocolID.M2A_MineralExchange;
        }

        public static M2A_MineralExchange Load(byte[] UnpackData)
        {
            M2A_MineralExchange result = new M2A_MineralExchange();
            result.Unpack(UnpackData);
            // Each call creates a new M2A_MineralExchange, so earlier decoded messages are not
            // affected.
            return result;
        }

        public static M2A_MineralExchange Load(string p)
        {
            M2A_MineralExchange result = new M2A_MineralExchange();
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

            // The int64 is written before the uint32; UnpackMembers must read Get_int64 then
            // Get_uint32 for the bytes to line up.
            packer.Pack_int64(lAccountID);
            packer.Pack_uint32(unMiningAreaRewardID);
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
                // Any 32-bit value is cast to ProtocolID without a check, so afterwards the ID may
                // not be M2A_MineralExchange.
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

            // Mirrors PackMembers: base, then account ID, then reward ID.
            lAccountID = Unpacker.Get_int64();
            unMiningAreaRewardID = Unpacker.Get_uint32();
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

            // Account ID 26 and reward ID 255 with an empty base give "1a,ff,"; a negative account
            // ID prints in two's complement, so -1 becomes "ffffffffffffffff".
            result = result + lAccountID.ToString("x") + ",";
            result = result + unMiningAreaRewardID.ToString("x") + ",";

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
                // Empty text succeeds with both IDs left unchanged.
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

            // Fields are parsed in ToString order; if the account ID fails, false comes back
            // before the reward ID is touched.
            if (!ProtocolBase.ParseLong(ref p, ref lAccountID))
            {
                return false;
            }

            if (!ProtocolBase.ParseUInt(ref p, ref unMiningAreaRewardID))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Single reward ID, laid out exactly like C2M_MineralExchange; bytes packed without the ID
    /// cannot be told apart from that message.
    /// </summary>
    public class C2M_ContributionReached : ProtocolBase
    {
        public uint unMiningAreaRewardID;

        public C2M_ContributionReached()
        {
            // When packed with packID true, this ID is the only part of the buffer that differs
            // from C2M_MineralExchange.
            this.ID = ProtocolID.C2M_ContributionReached;
        }

        public static C2M_ContributionReached Load(byte[] UnpackData)
        {
            C2M_ContributionReached result = new C2M_ContributionReached();
            result.Unpack(UnpackData);
            return result;
        }

        public static C2M_ContributionReached Load(string p)
        {
            C2M_ContributionReached result = new C2M_ContributionReached();
            // Parse's result is not checked, as in the other Load(string) methods.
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

            packer.Pack_uint32(unMiningAreaRewardID);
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

            // Last member read; nothing follows the reward ID in this message's layout.
            unMiningAreaRewardID = Unpacker.Get_uint32();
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

            // Reward ID 4096 prints as "1000,", so whatever reads this text has to treat the
            // digits as hex, not decimal.
            result = result + unMiningAreaRewardID.ToString("x") + ",";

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

            if (!ProtocolBase.ParseUInt(ref p, ref unMiningAreaRewardID))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Same account-then-reward layout as M2A_MineralExchange; only the ProtocolID set in the
    /// constructor differs.
    /// </summary>
    public class M2A_ContributionReached : ProtocolBase
    {
        public Int64 lAccountID;
        public uint unMiningAreaRewardID;

        public M2A_ContributionReached()
        {
            this.ID = ProtocolID.M2A_ContributionReached;
        }

        public static M2A_ContributionReached Load(byte[] UnpackData)
        {
            M2A_ContributionReached result = new M2A_ContributionReached();
            result.Unpack(UnpackData);
            return result;
        }

        public static M2A_ContributionReached Load(string p)
        {
            M2A_ContributionReached result = new M2A_ContributionReached();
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

            // Buffer holds the ID if requested, the base members, then the 64-bit account ID and
            // the 32-bit reward ID.
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包协议成员
        /// </summary>
        /// <param name="packer"></param>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(lAccountID);
            packer.Pack_uint32(unMiningAreaRewardID);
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

            // Position after the reward ID, the last member read.
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// 解包协议成员
        /// </summary>
        /// <param name="Unpacker"></param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            lAccountID = Unpacker.Get_int64();
            unMiningAreaRewardID = Unpacker.Get_uint32();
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

            // With base text "b", account ID 1 and reward ID 2 the result is "{b},1,2,".
            result = result + lAccountID.ToString("x") + ",";
            result = result + unMiningAreaRewardID.ToString("x") + ",";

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
                    // If no "}," is found, p is left unchanged, so the account ID is read from
                    // text still beginning with the brace.
                    if (end >= 0)
                    {
                        p = sub.Substring(end + 2);
                    }
                }
            }

            if (!ProtocolBase.ParseLong(ref p, ref lAccountID))
            {
                return false;
            }

            if (!ProtocolBase.ParseUInt(ref p, ref unMiningAreaRewardID))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Carries an account ID and a reward ID in the same order and encoding as the two M2A classes
    /// above.
    /// </summary>
    public class A2M_GetMiningAreaReward : ProtocolBase
    {
        public Int64 lAccountID;
        public uint unMiningAreaRewardID;

        public A2M_GetMiningAreaReward()
        {
            this.ID = ProtocolID.A2M_GetMiningAreaReward;
        }

        public static A2M_GetMiningAreaReward Load(byte[] UnpackData)
        {
            A2M_GetMiningAreaReward result = new A2M_GetMiningAreaReward();
            result.Unpack(UnpackData);
            return result;
        }

        public static A2M_GetMiningAreaReward Load(string p)
        {
            A2M_GetMiningAreaReward result = new A2M_GetMiningAreaReward();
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
                // The ID written here is A2M_GetMiningAreaReward unless an earlier DefaultUnpack
                // replaced it.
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

            // Order is account ID then reward ID, matching UnpackMembers, DefaultToString and
            // DefaultParse below.
            packer.Pack_int64(lAccountID);
            packer.Pack_uint32(unMiningAreaRewardID);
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

            lAccountID = Unpacker.Get_int64();
            unMiningAreaRewardID = Unpacker.Get_uint32();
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

            // Both values are hex; for example, account ID 300 gives "12c,".
            result = result + lAccountID.ToString("x") + ",";
            result = result + unMiningAreaRewardID.ToString("x") + ",";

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

            // Returns false at the first field that fails, leaving later fields untouched by this
            // call.
            if (!ProtocolBase.ParseLong(ref p, ref lAccountID))
            {
                return false;
            }

            if (!ProtocolBase.ParseUInt(ref p, ref unMiningAreaRewardID))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Single reward ID with no account ID, laid out like the two C2M classes.
    /// </summary>
    public class M2C_GetMiningAreaReward : ProtocolBase
    {
        public uint unMiningAreaRewardID;

        public M2C_GetMiningAreaReward()
        {
            // Stamped at construction like every class here; DefaultPack(true) writes it as the
            // buffer's first value.
            this.ID = ProtocolID.M2C_GetMiningAreaReward;
        }

        public static M2C_GetMiningAreaReward Load(byte[] UnpackData)
        {
            M2C_GetMiningAreaReward result = new M2C_GetMiningAreaReward();
            result.Unpack(UnpackData);
            return result;
        }

        public static M2C_GetMiningAreaReward Load(string p)
        {
            M2C_GetMiningAreaReward result = new M2C_GetMiningAreaReward();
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

            // Without packID the buffer holds only the base members and the reward ID.
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包协议成员
        /// </summary>
        /// <param name="packer"></param>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_uint32(unMiningAreaRewardID);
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

            // Reading stopped here, after the ID if it was read, the base members and the reward
            // ID.
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// 解包协议成员
        /// </summary>
        /// <param name="Unpacker"></param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Same uint32 width as PackMembers' Pack_uint32, so the type must change on both sides
            // together.
            unMiningAreaRewardID = Unpacker.Get_uint32();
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

            // Reward ID 0 prints as "0,"; with an empty base string a new message prints just
            // "0,".
            result = result + unMiningAreaRewardID.ToString("x") + ",";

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

            // Base text is consumed only when it both parses and is followed by "},"; in every
            // other case the reward ID parse starts at the brace.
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

            if (!ProtocolBase.ParseUInt(ref p, ref unMiningAreaRewardID))
            {
                return false;
            }

            return true;
        }
    }
}
