/*
 * Defines message classes that each carry a fixed list of fields and turn them into a binary
 * buffer or a comma-separated text form, and back again. Each constructor stamps its ProtocolID.
 * Two static Load factories build an instance, one from bytes through the base Unpack and one from
 * text through the base Parse. Every class overrides the same six hooks: DefaultPack and
 * DefaultUnpack optionally put a 32-bit ID ahead of the members, PackMembers and UnpackMembers
 * visit the base members and then the class's fields in one fixed order, and DefaultToString and
 * DefaultParse write and read the text form with any base text wrapped in braces. Within a class,
 * the pack, unpack, print and parse paths must list the fields in the same order, or every later
 * field is misread.
 */
using System;
using System.Net.Sockets;
using Ionic.Zlib;
using TELRELIN.Network.Protocols.GameClient;
using System.Security.Cryptography;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 统计GS的在线用户数
    /// </summary>
    public class M2A_OnlineCount : ProtocolBase
    {
        /// <summary>
        /// The payload is two bytes followed by three 32-bit ints. PackMembers, UnpackMembers,
        /// DefaultToString and DefaultParse all visit them in declaration order, so reordering
        /// these fields means changing all four methods together.
        /// </summary>
        public byte cSetID;					//!< 客户端类型
        public byte csubSetID;				//!< 频道类型
        public int  nCount;					//!< 在线数
        public int nAndroidCount;
        public int nIPhoneCount;
        /// <summary>
        /// Sets the ID that DefaultPack writes first when packID is true. DefaultUnpack replaces it
        /// with the value read from the buffer only when unpackID is true.
        /// </summary>
        public M2A_OnlineCount()
        {
            this.ID = ProtocolID.M2A_OnlineCount;
        }

        /// <summary>
        /// Creates a fresh instance and fills it from a binary buffer through the base class's
        /// Unpack, so no state from earlier messages carries over.
        /// </summary>
        public static M2A_OnlineCount Load(byte[] UnpackData)
        {
            M2A_OnlineCount OnlineCount = new M2A_OnlineCount();
            OnlineCount.Unpack(UnpackData);
            return OnlineCount;
        }

        /// <summary>
        /// Creates a fresh instance and fills it from the comma-separated text form through the
        /// base class's Parse; the call's result is not looked at here.
        /// </summary>
        public static M2A_OnlineCount Load(string p)
        {
            M2A_OnlineCount OnlineCount = new M2A_OnlineCount();
            OnlineCount.Parse(p);
            return OnlineCount;
        }

        /// <summary>
        /// Builds a new packer on every call, so Data is replaced each time rather than added to.
        /// When packID is true, the ID goes first as an unsigned 32-bit value, followed by the base
        /// members and then cSetID, csubSetID and the three counts.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Base members are written before this class's own fields, so inherited data always sits
        /// at the front of the body. UnpackMembers depends on this order to read the fields back
        /// correctly.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(this.cSetID);
            packer.Pack_byte(this.csubSetID);
            packer.Pack_int32(this.nCount);
            packer.Pack_int32(this.nAndroidCount);
            packer.Pack_int32(this.nIPhoneCount);
        }

        /// <summary>
        /// unpackID must match the packID that was used when the buffer was built. Reading an ID
        /// from a buffer that has none, or skipping one that is there, shifts every member by the
        /// width of that 32-bit value.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);

            // Stores the unpacker's Index after the last member has been read, so a caller can see
            // where this message's bytes end inside UnpackData.
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Mirrors PackMembers field for field: base members first, then two Get_byte calls and
        /// three Get_int32 calls, in the same order they were packed.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.cSetID = Unpacker.Get_byte();
            this.csubSetID = Unpacker.Get_byte();
            this.nCount = Unpacker.Get_int32();
            this.nAndroidCount = Unpacker.Get_int32();
            this.nIPhoneCount = Unpacker.Get_int32();
        }

        /// <summary>
        /// Numbers are written as lowercase hex with no prefix, each followed by a comma. For
        /// example, cSetID 10, csubSetID 2, nCount 300 and zero for both platform counts gives
        /// "a,2,12c,0,0,", placed after any braced base text.
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            // Non-empty base text is wrapped as "{...}," so that DefaultParse can spot it by the
            // leading brace and skip past the closing "},". With empty base text, the string
            // starts directly with the first field.
            if (p != string.Empty) p = "{" + p + "},";
            p += this.cSetID.ToString("x") + ",";
            p += this.csubSetID.ToString("x") + ",";
            p += this.nCount.ToString("x") + ",";
            p += this.nAndroidCount.ToString("x") + ",";
            p += this.nIPhoneCount.ToString("x") + ",";
            return p;
        }

        /// <summary>
        /// An empty string returns true at once and leaves every field holding its previous value.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            // A leading brace means base text is present. The brace is dropped, the base class
            // parses the rest, and p moves past the first "}," left in that text. If base parsing
            // fails or no "}," is found, p keeps its original value, still starting with the
            // brace.
            if (p[0] == '{')
            {
                string text = p.Substring(1);
                if (base.DefaultParse(ref text))
                {
                    int num = text.IndexOf("},");
                    if (num >= 0)
                    {
                        p = text.Substring(num + 2);
                    }
                }
            }
            // Fields are read in the order DefaultToString writes them, with p passed by ref
            // through each helper in turn. The first failure returns false, and fields already
            // read keep their new values.
            if (!ProtocolBase.ParseByte(ref p, ref this.cSetID))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseByte(ref p, ref this.csubSetID))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseInt(ref p, ref this.nCount))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseInt(ref p, ref this.nAndroidCount))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseInt(ref p, ref this.nIPhoneCount))
            {
                bool result = false;
                return result;
            }
            return true;
        }
    }

    /// <summary>
    /// 更新活动信息
    /// </summary>
    public class A2M_UpdataActivity : ProtocolBase
    {
        /// <summary>
        /// This message has no fields of its own. Its packed body is just the optional ID followed
        /// by whatever base.PackMembers writes.
        /// </summary>
        public A2M_UpdataActivity()
        {
            this.ID = ProtocolID.A2M_UpdataActivity;
        }

        public static A2M_UpdataActivity Load(byte[] UnpackData)
        {
            A2M_UpdataActivity UpdataActivity = new A2M_UpdataActivity();
            UpdataActivity.Unpack(UnpackData);
            return UpdataActivity;
        }

        public static A2M_UpdataActivity Load(string p)
        {
            A2M_UpdataActivity UpdataActivity = new A2M_UpdataActivity();
            UpdataActivity.Parse(p);
            return UpdataActivity;
        }

        /// <summary>
        /// Same sequence as the other messages, but with no members of its own the buffer holds at
        /// most the ID and the base members.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);

            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        /// <summary>
        /// When the base text is empty, this returns an empty string, so this message's text form
        /// can be entirely blank.
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            return p;
        }

        /// <summary>
        /// With no fields to read, this returns true once it is past the optional braced base
        /// section. It also returns true when base parsing fails.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                string text = p.Substring(1);
                if (base.DefaultParse(ref text))
                {
                    int num = text.IndexOf("},");
                    if (num >= 0)
                    {
                        p = text.Substring(num + 2);
                    }
                }
            }
            return true;
        }
    }

    /// <summary>
    /// 清除后台系统缓存信息
    /// </summary>
    public class A2M_BackendDeleteData : ProtocolBase
    {
        /// <summary>
        /// cType is a byte and lParam a signed 64-bit value. Every path handles them in this order.
        /// </summary>
        public byte cType;			//!< 清除类型
        public long lParam;		    //!< 类型对应额外数据

        public A2M_BackendDeleteData()
        {
            this.ID = ProtocolID.A2M_BackendDeleteData;
        }

        public static A2M_BackendDeleteData Load(byte[] UnpackData)
        {
            A2M_BackendDeleteData BackendDeleteData = new A2M_BackendDeleteData();
            BackendDeleteData.Unpack(UnpackData);
            return BackendDeleteData;
        }

        public static A2M_BackendDeleteData Load(string p)
        {
            A2M_BackendDeleteData BackendDeleteData = new A2M_BackendDeleteData();
            BackendDeleteData.Parse(p);
            return BackendDeleteData;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// lParam goes out through Pack_int64 and comes back through Get_int64, so the two calls
        /// agree on its width and sign.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(this.cType);
            packer.Pack_int64(this.lParam);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);

            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.cType = Unpacker.Get_byte();
            this.lParam = Unpacker.Get_int64();
        }

        /// <summary>
        /// long.ToString("x") writes negative numbers in two's complement, so -1 appears as
        /// "ffffffffffffffff". The text round trip relies on ParseLong reading that form back.
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            p += this.cType.ToString("x") + ",";
            p += this.lParam.ToString("x") + ",";
            return p;
        }

        /// <summary>
        /// Follows the shared brace handling, then reads cType followed by lParam, returning false
        /// at the first helper that fails.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                string text = p.Substring(1);
                if (base.DefaultParse(ref text))
                {
                    int num = text.IndexOf("},");
                    if (num >= 0)
                    {
                        p = text.Substring(num + 2);
                    }
                }
            }
            if (!ProtocolBase.ParseByte(ref p, ref this.cType))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseLong(ref p, ref this.lParam))
            {
                bool result = false;
                return result;
            }
            return true;
        }
    }

    /// <summary>
    /// 更新活动信息
    /// </summary>
    public class A2M_UpdataActivityAward : ProtocolBase
    {
        /// <summary>
        /// This nested record is not created by the constructor. It is set by the caller, by
        /// UnpackMembers or by DefaultParse.
        /// </summary>
        public DB_ACTIVITYAWARD_DATA	activityAwardData;	//!< 活动未领奖记录


        public A2M_UpdataActivityAward()
        {
            this.ID = ProtocolID.A2M_UpdataActivityAward;
        }

        public static A2M_UpdataActivityAward Load(byte[] UnpackData)
        {
            A2M_UpdataActivityAward UpdataActivityAward = new A2M_UpdataActivityAward();
            UpdataActivityAward.Unpack(UnpackData);
            return UpdataActivityAward;
        }

        public static A2M_UpdataActivityAward Load(string p)
        {
            A2M_UpdataActivityAward UpdataActivityAward = new A2M_UpdataActivityAward();
            UpdataActivityAward.Parse(p);
            return UpdataActivityAward;
        }

        /// <summary>
        /// The body is the optional ID, then the base members, then the nested record.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Writes the nested record through PackProtocolBase with false as its flag.
        /// GetProtocolBase in UnpackMembers passes the same flag, so both sides agree on the nested
        /// layout; changing one without the other breaks unpacking.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(this.activityAwardData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);

            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads the nested record back as DB_ACTIVITYAWARD_DATA, using the same false flag that
        /// PackMembers used.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.activityAwardData = Unpacker.GetProtocolBase<DB_ACTIVITYAWARD_DATA>(false);
        }

        /// <summary>
        /// Always wraps the nested record's own text in braces. With base text B and record text R,
        /// the result is "{B},{R},"; with empty base text, it is "{R},".
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            p += "{" + this.activityAwardData.ToString() + "},";
            return p;
        }

        /// <summary>
        /// After the optional base section, the rest of p is handed to ParseProtocol to rebuild the
        /// nested record.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                string text = p.Substring(1);
                if (base.DefaultParse(ref text))
                {
                    int num = text.IndexOf("},");
                    if (num >= 0)
                    {
                        p = text.Substring(num + 2);
                    }
                }
            }
            // ParseProtocol fills the field through an out argument, so by the language's rules
            // the field is overwritten with whatever the helper assigns, even when it returns
            // false.
            if (!ProtocolBase.ParseProtocol<DB_ACTIVITYAWARD_DATA>(ref p, out this.activityAwardData))
            {
                bool result = false;
                return result;
            }
            return true;
        }
    }

    /// <summary>
    /// 更新抽将信息
    /// </summary>
    public class A2M_UpdataDrawUp : ProtocolBase
    {
        /// <summary>
        /// Like A2M_UpdataActivity, this message has no fields beyond the base class, so its binary
        /// and text forms hold only the optional ID and the base members.
        /// </summary>
        public A2M_UpdataDrawUp()
        {
            this.ID = ProtocolID.A2M_UpdataDrawUp;
        }

        public static A2M_UpdataDrawUp Load(byte[] UnpackData)
        {
            A2M_UpdataDrawUp UpdataDrawUp = new A2M_UpdataDrawUp();
            UpdataDrawUp.Unpack(UnpackData);
            return UpdataDrawUp;
        }

        public static A2M_UpdataDrawUp Load(string p)
        {
            A2M_UpdataDrawUp UpdataDrawUp = new A2M_UpdataDrawUp();
            UpdataDrawUp.Parse(p);
            return UpdataDrawUp;
        }

        /// <summary>
        /// Packs the optional ID and then the base members, because PackMembers adds nothing
        /// further.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);

            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        /// <summary>
        /// Returns the braced base text, or an empty string when the base text is empty.
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            return p;
        }

        /// <summary>
        /// Returns true once the optional braced base section has been handled, whether or not base
        /// parsing succeeded.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                string text = p.Substring(1);
                if (base.DefaultParse(ref text))
                {
                    int num = text.IndexOf("},");
                    if (num >= 0)
                    {
                        p = text.Substring(num + 2);
                    }
                }
            }
            return true;
        }
    }

    /// <summary>
    /// 帐号锁定客户端请求
    /// </summary>
    public class C2M_AccountLock : ProtocolBase
    {
        /// <summary>
        /// The fixed order on every path is cLockType then pLockID.
        /// </summary>
        public byte     cLockType;              //!< 0-MKID
        public string   pLockID;                //!< ID

        public C2M_AccountLock()
        {
            this.ID = ProtocolID.C2M_AccountLock;
        }

        /// <summary>
        /// Builds a fresh request from packed bytes through the base Unpack.
        /// </summary>
        public static C2M_AccountLock Load(byte[] UnpackData)
        {
            C2M_AccountLock _C2M_AccountLock = new C2M_AccountLock();
            _C2M_AccountLock.Unpack(UnpackData);
            return _C2M_AccountLock;
        }

        public static C2M_AccountLock Load(string p)
        {
            C2M_AccountLock _C2M_AccountLock = new C2M_AccountLock();
            _C2M_AccountLock.Parse(p);
            return _C2M_AccountLock;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// The byte is written before the string; UnpackMembers reads them back in that same order
        /// with Get_byte and Get_string.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_byte(this.cLockType);
            packer.Pack_string(this.pLockID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);

            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            this.cLockType = Unpacker.Get_byte();
            this.pLockID = Unpacker.Get_string();
        }

        /// <summary>
        /// pLockID is appended as-is rather than hex-encoded. For example, type 0 with id "abc"
        /// gives "0,abc,". A null pLockID is concatenated as an empty string.
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";

            p += this.cLockType.ToString("x") + ",";
            p += this.pLockID + ",";

            return p;
        }

        /// <summary>
        /// Reads the byte and then the string after the optional braced base section, stopping with
        /// false at the first helper that fails.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                string text = p.Substring(1);
                if (base.DefaultParse(ref text))
                {
                    int num = text.IndexOf("},");
                    if (num >= 0)
                    {
                        p = text.Substring(num + 2);
                    }
                }
            }
            if (!ProtocolBase.ParseByte(ref p, ref this.cLockType))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseString(ref p, ref this.pLockID))
            {
                bool result = false;
                return result;
            }
            return true;
        }
    }

    /// <summary>
    /// 帐号锁定到GS
    /// </summary>
    public class M2A_AccountLock : ProtocolBase
    {
        /// <summary>
        /// Carries the same byte and string as C2M_AccountLock, preceded by the 64-bit lLoginID,
        /// which comes first on every path.
        /// </summary>
        public long     lLoginID;               //!< 登录ID，当0对所选服务器群发
        public byte     cLockType;              //!< 0-MKID
        public string   pLockID;                //!< ID
        public M2A_AccountLock()
        {
            this.ID = ProtocolID.M2A_AccountLock;
        }

        public static M2A_AccountLock Load(byte[] UnpackData)
        {
            M2A_AccountLock MLogSucceed = new M2A_AccountLock();
            MLogSucceed.Unpack(UnpackData);
            return MLogSucceed;
        }

        public static M2A_AccountLock Load(string p)
        {
            M2A_AccountLock MLogSucceed = new M2A_AccountLock();
            MLogSucceed.Parse(p);
            return MLogSucceed;
        }

        /// <summary>
        /// The body is the optional ID, the base members, then lLoginID, cLockType and pLockID.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// lLoginID is written with Pack_int64 ahead of the byte and string; Get_int64 reads it
        /// back first.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lLoginID);
            packer.Pack_byte(this.cLockType);
            packer.Pack_string(this.pLockID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);

            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            this.lLoginID = Unpacker.Get_int64();
            this.cLockType = Unpacker.Get_byte();
            this.pLockID = Unpacker.Get_string();
        }

        /// <summary>
        /// lLoginID prints as hex, so login 255 with type 0 and id "abc" gives "ff,0,abc,".
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";

            p += this.lLoginID.ToString("x") + ",";
            p += this.cLockType.ToString("x") + ",";
            p += this.pLockID + ",";

            return p;
        }

        /// <summary>
        /// Reads lLoginID, cLockType and pLockID in that order; the first helper that fails makes
        /// the method return false.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                string text = p.Substring(1);
                if (base.DefaultParse(ref text))
                {
                    int num = text.IndexOf("},");
                    if (num >= 0)
                    {
                        p = text.Substring(num + 2);
                    }
                }
            }
            if (!ProtocolBase.ParseLong(ref p, ref this.lLoginID))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseByte(ref p, ref this.cLockType))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseString(ref p, ref this.pLockID))
            {
                bool result = false;
                return result;
            }
            return true;
        }
    }

    /// <summary>
    /// GS返回帐号锁定结果
    /// </summary>
    public class A2M_AccountLock : ProtocolBase
    {
        /// <summary>
        /// Matches M2A_AccountLock field for field, with pResult in place of pLockID, so the two
        /// packed bodies have the same shape.
        /// </summary>
        public long     lLoginID;               //!< 登录ID
        public byte     cLockType;              //!< 0-MKID
        public string   pResult;                //!< "success"锁定成功 or "failure"锁定失败
        public A2M_AccountLock()
        {
            this.ID = ProtocolID.A2M_AccountLock;
        }

        public static A2M_AccountLock Load(byte[] UnpackData)
        {
            A2M_AccountLock _M2C_AccountLock = new A2M_AccountLock();
            _M2C_AccountLock.Unpack(UnpackData);
            return _M2C_AccountLock;
        }

        public static A2M_AccountLock Load(string p)
        {
            A2M_AccountLock _M2C_AccountLock = new A2M_AccountLock();
            _M2C_AccountLock.Parse(p);
            return _M2C_AccountLock;
        }

        /// <summary>
        /// Packs the optional ID, the base members, then the login ID, lock type and result string.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// The order is 64-bit login ID, then byte, then string. UnpackMembers must read them in
        /// exactly this order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lLoginID);
            packer.Pack_byte(this.cLockType);
            packer.Pack_string(this.pResult);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);

            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            this.lLoginID = Unpacker.Get_int64();
            this.cLockType = Unpacker.Get_byte();
            this.pResult = Unpacker.Get_string();
        }

        /// <summary>
        /// For example, login 1, type 0 and result "success" print as "1,0,success,".
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";

            p += this.lLoginID.ToString("x") + ",";
            p += this.cLockType.ToString("x") + ",";
            p += this.pResult + ",";

            return p;
        }

        /// <summary>
        /// Reads the three fields in packed order after the optional base section.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                string text = p.Substring(1);
                if (base.DefaultParse(ref text))
                {
                    int num = text.IndexOf("},");
                    if (num >= 0)
                    {
                        p = text.Substring(num + 2);
                    }
                }
            }
            if (!ProtocolBase.ParseLong(ref p, ref this.lLoginID))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseByte(ref p, ref this.cLockType))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseString(ref p, ref this.pResult))
            {
                bool result = false;
                return result;
            }
            return true;
        }
    }

    /// <summary>
    /// GS发送帐号锁定结果
    /// </summary>
    public class M2C_AccountLock : ProtocolBase
    {
        /// <summary>
        /// Same layout as C2M_AccountLock, a byte followed by a string, with the string here being
        /// pResult. No login ID is carried.
        /// </summary>
        public byte     cLockType;              //!< 0-MKID
        public string   pResult;                //!< "success"锁定成功 or "failure"锁定失败
        public M2C_AccountLock()
        {
            this.ID = ProtocolID.M2C_AccountLock;
        }

        public static M2C_AccountLock Load(byte[] UnpackData)
        {
            M2C_AccountLock __M2C_AccountLock = new M2C_AccountLock();
            __M2C_AccountLock.Unpack(UnpackData);
            return __M2C_AccountLock;
        }

        public static M2C_AccountLock Load(string p)
        {
            M2C_AccountLock __M2C_AccountLock = new M2C_AccountLock();
            __M2C_AccountLock.Parse(p);
            return __M2C_AccountLock;
        }

        /// <summary>
        /// The body is the optional ID, the base members, cLockType and pResult.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// The byte goes before the string, matching UnpackMembers.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(this.cLockType);
            packer.Pack_string(this.pResult);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);

            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            this.cLockType = Unpacker.Get_byte();
            this.pResult = Unpacker.Get_string();
        }

        /// <summary>
        /// Hex byte, then raw result text, each followed by a comma; for example, "0,failure,".
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";

            p += this.cLockType.ToString("x") + ",";
            p += this.pResult + ",";

            return p;
        }

        /// <summary>
        /// Reads cLockType, then pResult, and returns false if either helper fails.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                string text = p.Substring(1);
                if (base.DefaultParse(ref text))
                {
                    int num = text.IndexOf("},");
                    if (num >= 0)
                    {
                        p = text.Substring(num + 2);
                    }
                }
            }
            if (!ProtocolBase.ParseByte(ref p, ref this.cLockType))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseString(ref p, ref this.pResult))
            {
                bool result = false;
                return result;
            }
            return true;
        }
    }

    /// <summary>
    /// 客户端请求MK验证
    /// </summary>
    public class C2M_MKCheck : ProtocolBase
    {
        /// <summary>
        /// Starts as string.Empty rather than null, so a new instance passes an empty string to
        /// Pack_string and prints as "," when the base text is empty.
        /// </summary>
        public string MKID = string.Empty;
        public C2M_MKCheck()
        {
            this.ID = ProtocolID.C2M_MKCheck;
        }

        public static C2M_MKCheck Load(byte[] UnpackData)
        {
            C2M_MKCheck _C2M_MKBindStatusRequest = new C2M_MKCheck();
            _C2M_MKBindStatusRequest.Unpack(UnpackData);
            return _C2M_MKBindStatusRequest;
        }

        public static C2M_MKCheck Load(string p)
        {
            C2M_MKCheck _C2M_MKBindStatusRequest = new C2M_MKCheck();
            _C2M_MKBindStatusRequest.Parse(p);
            return _C2M_MKBindStatusRequest;
        }

        /// <summary>
        /// Packs the optional ID, the base members and the single MKID string.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// MKID is the only field after the base members.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(this.MKID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);

            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.MKID = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            p += this.MKID + ",";

            return p;
        }

        /// <summary>
        /// The empty-string check returns true before MKID is touched, so an empty input leaves
        /// MKID at its earlier value.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                string text = p.Substring(1);
                if (base.DefaultParse(ref text))
                {
                    int num = text.IndexOf("},");
                    if (num >= 0)
                    {
                        p = text.Substring(num + 2);
                    }
                }
            }
            // MKID is read after the optional braced base section is skipped.
            if (!ProtocolBase.ParseString(ref p, ref this.MKID))
            {
                bool result = false;
                return result;
            }
            return true;
        }
    }

    /// <summary>
    /// GS返回到客户端的MK验证结果
    /// </summary>
    public class M2C_MKCheck : ProtocolBase
    {
        /// <summary>
        /// MKID is packed before IsBind on every path, and both fields start with non-null
        /// defaults.
        /// </summary>
        public string MKID = string.Empty;  //!< 记录MKID是否已绑定
        public bool IsBind = false;         //!< 当前登录账号绑定标志
        public M2C_MKCheck()
        {
            this.ID = ProtocolID.M2C_MKCheck;
        }

        public static M2C_MKCheck Load(byte[] UnpackData)
        {
            M2C_MKCheck _C2M_MKBindStatusRequest = new M2C_MKCheck();
            _C2M_MKBindStatusRequest.Unpack(UnpackData);
            return _C2M_MKBindStatusRequest;
        }

        public static M2C_MKCheck Load(string p)
        {
            M2C_MKCheck _C2M_MKBindStatusRequest = new M2C_MKCheck();
            _C2M_MKBindStatusRequest.Parse(p);
            return _C2M_MKBindStatusRequest;
        }

        /// <summary>
        /// The body is the optional ID, the base members, MKID, and then IsBind.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// IsBind goes through Pack_boolean and Get_boolean in the binary form, while the text form
        /// uses "1" and "0" instead.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(this.MKID);
            packer.Pack_boolean(this.IsBind);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);

            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.MKID = Unpacker.Get_string();
            this.IsBind = Unpacker.Get_boolean();
        }

        /// <summary>
        /// For example, MKID "k" with IsBind true gives "k,1,", and with IsBind false gives "k,0,".
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            p += this.MKID + ",";
            p += this.IsBind ? "1," : "0,";
            return p;
        }

        /// <summary>
        /// Reads the string and then the flag. ParseBool is expected to read back the "1" or "0"
        /// written by DefaultToString.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                string text = p.Substring(1);
                if (base.DefaultParse(ref text))
                {
                    int num = text.IndexOf("},");
                    if (num >= 0)
                    {
                        p = text.Substring(num + 2);
                    }
                }
            }
            if (!ProtocolBase.ParseString(ref p, ref this.MKID))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseBool(ref p, ref this.IsBind))
            {
                bool result = false;
                return result;
            }
            return true;
        }
    }

    /// <summary>
    /// A flat record of thirteen fields: unsigned ints, a string, bytes, a bool, two DateTime
    /// values and a 64-bit id. All four member hooks walk these fields in declaration order.
    /// </summary>
    public class DB_VItem_DATA : ProtocolBase
    {
        public uint uID;				//!< 物品类型ID
        public string pCardno = string.Empty;                  //!< 物品序列卡号
        public uint uMoney;				//!< 抵价值
        public uint uFreindPoint;		//!< 抵价值
        public uint uFreePoint;			//!< 抵价值
        public uint uItem;				//!< 抵价值
        public byte cType;				//!< 类型
        public byte cSID;				//!< 服务器标识
        public bool bReuse;				//!< 本次生存状态 1-复用过，0-未被复用过
        /// <summary>
        /// DateTime.MinValue is the same as the default DateTime value, so these initialisers only
        /// make the starting state explicit.
        /// </summary>
        public DateTime lExpireTime = DateTime.MinValue;			//!< 物品有效时间，格式“2008/02/27 18:30:59”
        public long lAID;				//!< 账号ID
        public byte cPlayerSID;			//!< -1-未与角色绑定，否则绑定角色SID
        public DateTime lRecTime = DateTime.MinValue;				//!< 绑定角色时间，格式“2008/02/27 18:30:59”


        public DB_VItem_DATA()
        {
            this.ID = ProtocolID.DB_VItem_DATA;
        }

        /// <summary>
        /// Builds a record from packed bytes through the base Unpack, starting from the default
        /// field values.
        /// </summary>
        public static DB_VItem_DATA Load(byte[] UnpackData)
        {
            DB_VItem_DATA _DB_VItem_DATA = new DB_VItem_DATA();
            _DB_VItem_DATA.Unpack(UnpackData);
            return _DB_VItem_DATA;
        }

        public static DB_VItem_DATA Load(string p)
        {
            DB_VItem_DATA _DB_VItem_DATA = new DB_VItem_DATA();
            _DB_VItem_DATA.Parse(p);
            return _DB_VItem_DATA;
        }

        /// <summary>
        /// The body is the optional ID, the base members, then all thirteen fields.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// In the binary form the dates go through Pack_datetime and Get_datetime; only the text
        /// form fixes a date format.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_uint32(this.uID);
            packer.Pack_string(this.pCardno);
            packer.Pack_uint32(this.uMoney);
            packer.Pack_uint32(this.uFreindPoint);
            packer.Pack_uint32(this.uFreePoint);
            packer.Pack_uint32(this.uItem);
            packer.Pack_byte(this.cType);
            packer.Pack_byte(this.cSID);
            packer.Pack_boolean(this.bReuse);
            packer.Pack_datetime(this.lExpireTime);
            packer.Pack_int64(this.lAID);
            packer.Pack_byte(this.cPlayerSID);
            packer.Pack_datetime(this.lRecTime);
        }

        /// <summary>
        /// unpackID must match the packID that was used when the record was packed; otherwise uID
        /// and every later field are read from the wrong offset.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) this.ID = (ProtocolID)unpacker.GetU32();

            this.UnpackMembers(ref unpacker);

            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads the thirteen fields in exactly the order PackMembers writes them, finishing with
        /// cPlayerSID and lRecTime.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            this.uID = Unpacker.Get_uint32();
            this.pCardno = Unpacker.Get_string();
            this.uMoney = Unpacker.Get_uint32();
            this.uFreindPoint = Unpacker.Get_uint32();
            this.uFreePoint = Unpacker.Get_uint32();
            this.uItem = Unpacker.Get_uint32();
            this.cType = Unpacker.Get_byte();
            this.cSID = Unpacker.Get_byte();
            this.bReuse = Unpacker.Get_boolean();
            this.lExpireTime = Unpacker.Get_datetime();
            this.lAID = Unpacker.Get_int64();
            this.cPlayerSID = Unpacker.Get_byte();
            this.lRecTime = Unpacker.Get_datetime();
        }

        /// <summary>
        /// Unsigned values print as hex, so uMoney 1000 becomes "3e8". bReuse prints as "1" or "0".
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";

            p += this.uID.ToString("x") + ",";
            p += this.pCardno + ",";
            p += this.uMoney.ToString("x") + ",";
            p += this.uFreindPoint.ToString("x") + ",";
            p += this.uFreePoint.ToString("x") + ",";
            p += this.uItem.ToString("x") + ",";
            p += this.cType.ToString("x") + ",";
            p += this.cSID.ToString("x") + ",";
            p += this.bReuse ? "1," : "0,";
            // Both DateTime fields use the pattern yyyy/MM/dd HH:mm:ss, so any sub-second part is
            // dropped in the text form even though the binary form carries a whole DateTime.
            p += this.lExpireTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            p += this.lAID.ToString("x") + ",";
            p += this.cPlayerSID.ToString("x") + ",";
            p += this.lRecTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            return p;
        }

        /// <summary>
        /// Thirteen parse steps in declaration order. The date steps depend on ParseTime accepting
        /// the pattern DefaultToString writes.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                string text = p.Substring(1);
                if (base.DefaultParse(ref text))
                {
                    int num = text.IndexOf("},");
                    if (num >= 0)
                    {
                        p = text.Substring(num + 2);
                    }
                }
            }
            // If the sixth step, uItem, fails, the method returns false with uID through
            // uFreePoint already replaced and uItem onward left as they were.
            if (!ProtocolBase.ParseUInt(ref p, ref this.uID))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseString(ref p, ref this.pCardno))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseUInt(ref p, ref this.uMoney))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseUInt(ref p, ref this.uFreindPoint))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseUInt(ref p, ref this.uFreePoint))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseUInt(ref p, ref this.uItem))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseByte(ref p, ref this.cType))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseByte(ref p, ref this.cSID))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseBool(ref p, ref this.bReuse))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseTime(ref p, ref this.lExpireTime))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseLong(ref p, ref this.lAID))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseByte(ref p, ref this.cPlayerSID))
            {
                bool result = false;
                return result;
            }
            if (!ProtocolBase.ParseTime(ref p, ref this.lRecTime))
            {
                bool result = false;
                return result;
            }
            return true;
        }
    }
}
