/*
 * Defines request and reply messages exchanged between game client and server, each a ProtocolBase
 * subclass that converts its fields to and from a binary buffer and a comma-separated text form.
 * Every class follows the same path: the constructor stamps its ProtocolID, DefaultPack optionally
 * writes that ID as a 32-bit value and then calls PackMembers, and DefaultUnpack mirrors this
 * through UnpackMembers and records how far the unpacker read. PackMembers and UnpackMembers first
 * delegate to the base class, then handle this class's fields in one fixed order, which the
 * reading side must repeat exactly. DefaultToString and DefaultParse do the same for text,
 * wrapping any base-class text in braces. M2C_BattleReborn carries a whole M2C_UpdatePoint inside
 * itself.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Asks the server to cancel an exploration for one adventurer; its only payload after any base
    /// fields is a single 64-bit number.
    /// </summary>
    public class C2M_ExploreCancel : ProtocolBase {
        /// <summary>
        /// Packed as a signed 64-bit value and printed in lowercase hex by DefaultToString.
        /// </summary>
        public long lAdventurerID;

        /// <summary>
        /// Stamps ID at construction, so DefaultPack can write the right tag without the caller
        /// setting anything first.
        /// </summary>
        public C2M_ExploreCancel() {
            ID = ProtocolID.C2M_ExploreCancel;
        }

        /// <summary>
        /// Builds a fresh instance and hands the buffer to the inherited Unpack, so callers get a
        /// filled object in one call.
        /// </summary>
        public static TELRELIN.Network.Protocols.GameClient.GameServer.C2M_ExploreCancel Load(byte[] UnpackData) {
            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_ExploreCancel p = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_ExploreCancel();
            p.Unpack(UnpackData);
            return p;
        }
        /// <summary>
        /// Text counterpart of the byte Load: a fresh instance is filled from the string through
        /// the inherited Parse.
        /// </summary>
        public static TELRELIN.Network.Protocols.GameClient.GameServer.C2M_ExploreCancel Load(string p) {
            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_ExploreCancel ret = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_ExploreCancel();
            ret.Parse(p);
            return ret;
        }

        /// <summary>
        /// Writes the optional ID and then the members, and stores the finished buffer in Data. The
        /// reader must make the same packID choice in DefaultUnpack, or it would treat the first
        /// four bytes of lAdventurerID as the ID and misread everything after them.
        /// </summary>
        public override void DefaultPack(bool packID) {
            BinaryPacker packer = new BinaryPacker();
            if (packID) {
                // The enum is cast to uint so the tag always goes out through the 32-bit writer,
                // matching GetU32 on the reading side.
                packer.PackU32((uint)ID);
            }
            // Going through the virtual PackMembers puts base-class fields before this class's
            // own, in the same packer.
            PackMembers(ref packer);
            // Data is replaced only after all members are written, so it never holds a half-built
            // buffer from this call.
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer) {
            // Base fields come first; UnpackMembers reads them back in the same position.
            base.PackMembers(ref packer);
            packer.Pack_int64(lAdventurerID);    // 모험가 일련번호!
        }
        /// <summary>
        /// Mirrors DefaultPack: read the optional 32-bit ID, then the members in packing order.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Records where the unpacker stopped, so a caller can tell where this message ends
            // within the buffer.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);
            // Must stay in step with the Pack_int64 in PackMembers; reordering either side shifts
            // every later field.
            lAdventurerID = Unpacker.Get_int64();
        }

        /// <summary>
        /// Builds the text form: base-class text, if any, wrapped as "{...},", then each field
        /// followed by a comma. For lAdventurerID = 255 the field part is "ff,".
        /// </summary>
        public override string DefaultToString() {
            string ret = base.DefaultToString();
            // Braces are added only when the base produced text, so an empty base contributes
            // nothing and DefaultParse then sees no leading '{'.
            if (ret != string.Empty) ret = "{" + ret + "},";
            ret += lAdventurerID.ToString("x") + ",";
            return ret;
        }
        /// <summary>
        /// Consumes fields from the front of p in DefaultToString's order and returns false as soon
        /// as one cannot be read. Because p is passed by reference, whatever follows the last field
        /// is left in it for the caller.
        /// </summary>
        public override bool DefaultParse(ref string p) {
            // An empty string counts as success and leaves every field unchanged.
            if (p == string.Empty)
                return true;

            // A leading brace marks base-class text. The base parses a copy without the brace, and
            // p then moves past the first "}," left in that copy after the base has consumed from
            // it.
            if (p[0] == '{') {
                string r = p.Substring(1);
                if (base.DefaultParse(ref r)) {
                    // If the base parse fails or no "}," remains, p keeps its original value,
                    // brace included, before the field parsing below.
                    int end = r.IndexOf("},");
                    if (end >= 0)
                        p = r.Substring(end + 2);
                }
            }
            // 모험가 일련번호
            if (!ParseLong(ref p, ref lAdventurerID))
                return false;

            return true;
        }
    }

    // 황혼의 던전 전투 결과
    public class C2M_BattleResult : ProtocolBase {
        /// <summary>
        /// Packed with Pack_boolean and printed as the digit "1," or "0," instead of true or false.
        /// </summary>
        public bool bIsWin; // 1이 이겼음, 0 졌음
        /// <summary>
        /// Starts as an empty array rather than null, so a message built without setting it carries
        /// zero entries.
        /// </summary>
        public short[] orders = { }; // 사용한 shuffle 내역.

        public C2M_BattleResult() {
            ID = ProtocolID.C2M_BattleResult;
        }

        public static C2M_BattleResult Load(byte[] UnpackData) {
            C2M_BattleResult p = new C2M_BattleResult();
            p.Unpack(UnpackData);
            return p;
        }
        public static C2M_BattleResult Load(string p) {
            C2M_BattleResult ret = new C2M_BattleResult();
            ret.Parse(p);
            return ret;
        }

        public override void DefaultPack(bool packID) {
            BinaryPacker packer = new BinaryPacker();
            if (packID) {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// Writes the flag before the array; UnpackMembers and DefaultParse both read bIsWin first.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer) {
            base.PackMembers(ref packer);

            packer.Pack_boolean(bIsWin);
            // PackArray writes the whole short array; its own length encoding is handled by the
            // packer.
            packer.PackArray(orders);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);
            bIsWin = Unpacker.Get_boolean();
            // Replaces the array with the one just read; the initial empty array is discarded.
            orders = Unpacker.GetArray_int16();
        }

        public override string DefaultToString() {
            string ret = base.DefaultToString();
            if (ret != string.Empty) ret = "{" + ret + "},";
            // A win therefore starts the field part with "1,", followed by ArrayToString's
            // rendering of orders and another comma.
            ret += bIsWin ? "1," : "0,";
            ret += ArrayToString(orders) + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p) {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') {
                string r = p.Substring(1);
                if (base.DefaultParse(ref r)) {
                    int end = r.IndexOf("},");
                    if (end >= 0)
                        p = r.Substring(end + 2);
                }
            }
            // ParseBool and ParseArray both consume from p, so the flag has to be parsed before
            // the array, as DefaultToString wrote them.
            if (!ParseBool(ref p, ref bIsWin))
                return false;
            // orders is an out argument, so ParseArray always assigns it, whatever it held before.
            if (!ParseArray(ref p, out orders))
                return false;

            return true;
        }
    }

    // 황혼의 던전 부활
    public class C2M_BattleReborn : ProtocolBase {
        /// <summary>
        /// Signed 16-bit value, packed with Pack_int16 and read back with Get_int16.
        /// </summary>
        public short order_count; // 황혼의 던전 부활에 기록하기 위한 shuffle 순서 수

        public C2M_BattleReborn() {
            ID = ProtocolID.C2M_BattleReborn;
        }

        public static C2M_BattleReborn Load(byte[] UnpackData) {
            C2M_BattleReborn p = new C2M_BattleReborn();
            p.Unpack(UnpackData);
            return p;
        }
        public static C2M_BattleReborn Load(string p) {
            C2M_BattleReborn ret = new C2M_BattleReborn();
            ret.Parse(p);
            return ret;
        }

        public override void DefaultPack(bool packID) {
            BinaryPacker packer = new BinaryPacker();
            if (packID) {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer) {
            base.PackMembers(ref packer);

            // Only field after the base ones; keep in step with Get_int16 in UnpackMembers.
            packer.Pack_int16(order_count);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);
            order_count = Unpacker.Get_int16();
        }

        public override string DefaultToString() {
            string ret = base.DefaultToString();
            if (ret != string.Empty) ret = "{" + ret + "},";
            // Printed in hex, so an order_count of 20 appears as "14,".
            ret += order_count.ToString("x") + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p) {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') {
                string r = p.Substring(1);
                if (base.DefaultParse(ref r)) {
                    int end = r.IndexOf("},");
                    if (end >= 0)
                        p = r.Substring(end + 2);
                }
            }
            // Base-class text never causes a false result here, so a failed ParseShort is the only
            // way this method returns false.
            if (!ParseShort(ref p, ref order_count))
                return false;

            return true;
        }
    }

    /// <summary>
    /// Server reply carrying a 16-bit ticket value and a complete M2C_UpdatePoint nested inside the
    /// same buffer.
    /// </summary>
    public class M2C_BattleReborn : ProtocolBase {
        public short ticket;
        /// <summary>
        /// DefaultToString calls points.ToString(), so points has to be assigned before this
        /// message is printed.
        /// </summary>
        public M2C_UpdatePoint points;

        public M2C_BattleReborn() {
            ID = ProtocolID.M2C_BattleReborn;
        }

        public static M2C_BattleReborn Load(byte[] UnpackData) {
            M2C_BattleReborn p = new M2C_BattleReborn();
            p.Unpack(UnpackData);
            return p;
        }
        public static M2C_BattleReborn Load(string p) {
            M2C_BattleReborn ret = new M2C_BattleReborn();
            ret.Parse(p);
            return ret;
        }

        public override void DefaultPack(bool packID) {
            BinaryPacker packer = new BinaryPacker();
            if (packID) {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer) {
            base.PackMembers(ref packer);

            packer.Pack_int16(ticket);
            // The nested message is packed with false as its flag, the same flag GetProtocolBase
            // is given when reading it back.
            packer.PackProtocolBase(points, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);
            ticket = Unpacker.Get_int16();
            // The nested M2C_UpdatePoint is read from this same unpacker, so its bytes must come
            // directly after ticket.
            points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
        }

        public override string DefaultToString() {
            string ret = base.DefaultToString();
            if (ret != string.Empty) ret = "{" + ret + "},";
            ret += ticket.ToString("x") + ",";

            // The nested text is wrapped in braces and followed by a comma so it stands as one
            // item among this message's fields.
            ret += "{" + points.ToString() + "},";
            return ret;
        }
        public override bool DefaultParse(ref string p) {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') {
                string r = p.Substring(1);
                if (base.DefaultParse(ref r)) {
                    int end = r.IndexOf("},");
                    if (end >= 0)
                        p = r.Substring(end + 2);
                }
            }
            // ticket is read before points, the order DefaultToString wrote them.
            if (!ParseShort(ref p, ref ticket))
                return false;
            // ParseProtocol sets points through its out parameter, replacing any earlier object.
            if (!ParseProtocol(ref p, out points))
                return false;

            return true;
        }
    }

    // 학원의 달, 마이룸 튜토리얼 flag 처리
    public class C2M_ModifyFlag : ProtocolBase {

        /// <summary>
        /// Each tutorial flag is a distinct single bit, so several can be combined with | into add
        /// or del; FLAG_TUTORIAL_HERO | FLAG_TUTORIAL_SHOP gives 0x0C.
        /// </summary>
        public const UInt32 FLAG_TUTORIAL_MAIN      = 0x01; // 튜토리얼 메인 하트
        public const UInt32 FLAG_TUTORIAL_VESTIGES  = 0x02; // 튜토리얼 유적
        public const UInt32 FLAG_TUTORIAL_HERO      = 0x04; // 튜토리얼 영웅
        public const UInt32 FLAG_TUTORIAL_SHOP      = 0x08; // 튜토리얼 상점
        public const UInt32 FLAG_TUTORIAL_FRIEND    = 0x10; // 튜토리얼 친구
        public const UInt32 FLAG_TUTORIAL_SET       = 0x20; // 튜토리얼 영웅 세트

        /// <summary>
        /// Mask of bits to set, packed as an unsigned 32-bit value.
        /// </summary>
        public UInt32 add;
        /// <summary>
        /// Mask of bits to clear, packed right after add.
        /// </summary>
        public UInt32 del;

        public C2M_ModifyFlag() {
            ID = ProtocolID.C2M_ModifyFlag;
        }

        public static C2M_ModifyFlag Load(byte[] UnpackData) {
            C2M_ModifyFlag p = new C2M_ModifyFlag();
            p.Unpack(UnpackData);
            return p;
        }
        public static C2M_ModifyFlag Load(string p) {
            C2M_ModifyFlag ret = new C2M_ModifyFlag();
            ret.Parse(p);
            return ret;
        }

        public override void DefaultPack(bool packID) {
            BinaryPacker packer = new BinaryPacker();
            if (packID) {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer) {
            base.PackMembers(ref packer);
            // add is written before del; UnpackMembers and DefaultParse rely on that order.
            packer.Pack_uint32(add);
            packer.Pack_uint32(del);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);
            add = Unpacker.Get_uint32();
            del = Unpacker.Get_uint32();
        }

        public override string DefaultToString() {
            string ret = base.DefaultToString();
            if (ret != string.Empty) ret = "{" + ret + "},";
            // Both masks print in hex, so add = 0x0C with del = 0x01 yields "c,1,".
            ret += add.ToString("x") + ",";
            ret += del.ToString("x") + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p) {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') {
                string r = p.Substring(1);
                if (base.DefaultParse(ref r)) {
                    int end = r.IndexOf("},");
                    if (end >= 0)
                        p = r.Substring(end + 2);
                }
            }
            // Swapping the order of these two parses relative to DefaultToString would exchange
            // the two masks.
            if (!ParseUInt(ref p, ref add))
                return false;
            if (!ParseUInt(ref p, ref del))
                return false;

            return true;
        }
    }

    /// <summary>
    /// Server reply whose only payload is one unsigned 32-bit flag value.
    /// </summary>
    public class M2C_ModifyFlag : ProtocolBase {

        /// <summary>
        /// Printed in hex: 0x3F, the union of all six tutorial bits in C2M_ModifyFlag, appears as
        /// "3f,".
        /// </summary>
        public UInt32 flag;

        public M2C_ModifyFlag() {
            ID = ProtocolID.M2C_ModifyFlag;
        }

        public static M2C_ModifyFlag Load(byte[] UnpackData) {
            M2C_ModifyFlag p = new M2C_ModifyFlag();
            p.Unpack(UnpackData);
            return p;
        }
        public static M2C_ModifyFlag Load(string p) {
            M2C_ModifyFlag ret = new M2C_ModifyFlag();
            ret.Parse(p);
            return ret;
        }

        public override void DefaultPack(bool packID) {
            BinaryPacker packer = new BinaryPacker();
            if (packID) {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer) {
            base.PackMembers(ref packer);
            packer.Pack_uint32(flag);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);
            // Mirrors the single Pack_uint32 in PackMembers.
            flag = Unpacker.Get_uint32();
        }

        public override string DefaultToString() {
            string ret = base.DefaultToString();
            if (ret != string.Empty) ret = "{" + ret + "},";
            ret += flag.ToString("x") + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p) {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') {
                string r = p.Substring(1);
                if (base.DefaultParse(ref r)) {
                    int end = r.IndexOf("},");
                    if (end >= 0)
                        p = r.Substring(end + 2);
                }
            }
            if (!ParseUInt(ref p, ref flag))
                return false;

            return true;
        }
    }

    // 인앱결재 상품검증 코드 성공했을때 마다 DB에 추가
    public class C2M_InAppBilling : ProtocolBase {
        /// <summary>
        /// Both string arrays start empty rather than null, so an unfilled message carries zero
        /// entries in each.
        /// </summary>
        public string[] pJson = { };
        public string[] pSignature = { };

        public C2M_InAppBilling() {
            ID = ProtocolID.C2M_InAppBilling;
        }

        public static C2M_InAppBilling Load(byte[] UnpackData) {
            C2M_InAppBilling p = new C2M_InAppBilling();
            p.Unpack(UnpackData);
            return p;
        }
        public static C2M_InAppBilling Load(string p) {
            C2M_InAppBilling ret = new C2M_InAppBilling();
            ret.Parse(p);
            return ret;
        }

        public override void DefaultPack(bool packID) {
            BinaryPacker packer = new BinaryPacker();
            if (packID) {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer) {
            base.PackMembers(ref packer);

            // pJson goes first and pSignature second; UnpackMembers and DefaultParse read them
            // back in that order.
            packer.PackArray(pJson);
            packer.PackArray(pSignature);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);

            // Each GetArray_string call replaces its field with the array just read.
            pJson = Unpacker.GetArray_string();
            pSignature = Unpacker.GetArray_string();
        }

        public override string DefaultToString() {
            string ret = base.DefaultToString();
            if (ret != string.Empty) ret = "{" + ret + "},";
            // Each array is rendered by ArrayToString and closed with a comma that separates it
            // from the next field.
            ret += ArrayToString(pJson) + ",";
            ret += ArrayToString(pSignature) + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p) {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') {
                string r = p.Substring(1);
                if (base.DefaultParse(ref r)) {
                    int end = r.IndexOf("},");
                    if (end >= 0)
                        p = r.Substring(end + 2);
                }
            }
            // If pJson cannot be parsed, the method returns before pSignature is reached, so
            // pSignature keeps its earlier value.
            if (!ParseArray(ref p, out pJson))
                return false;

            if (!ParseArray(ref p, out pSignature))
                return false;

            return true;
        }
    }

    // 인앱결재 성공시 영수증 토큰값 응답
    public class M2C_InAppBilling : ProtocolBase {
        /// <summary>
        /// One string array, empty until it is set or unpacked.
        /// </summary>
        public string[] pToken = { };

        public M2C_InAppBilling() {
            ID = ProtocolID.M2C_InAppBilling;
        }

        public static M2C_InAppBilling Load(byte[] UnpackData) {
            M2C_InAppBilling p = new M2C_InAppBilling();
            p.Unpack(UnpackData);
            return p;
        }
        public static M2C_InAppBilling Load(string p) {
            M2C_InAppBilling ret = new M2C_InAppBilling();
            ret.Parse(p);
            return ret;
        }

        public override void DefaultPack(bool packID) {
            BinaryPacker packer = new BinaryPacker();
            if (packID) {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer) {
            base.PackMembers(ref packer);

            // The only payload after any base fields.
            packer.PackArray(pToken);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);

            // Overwrites pToken with the array read from the buffer.
            pToken = Unpacker.GetArray_string();
        }

        public override string DefaultToString() {
            string ret = base.DefaultToString();
            if (ret != string.Empty) ret = "{" + ret + "},";
            ret += ArrayToString(pToken) + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p) {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') {
                string r = p.Substring(1);
                if (base.DefaultParse(ref r)) {
                    int end = r.IndexOf("},");
                    if (end >= 0)
                        p = r.Substring(end + 2);
                }
            }
            // Returns false when the token array cannot be read from the rest of p.
            if (!ParseArray(ref p, out pToken))
                return false;

            return true;
        }
    }

    // PC 인앱결재 상품검증 코드 성공했을때 마다 DB에 추가
    public class C2M_InAppPurchase : ProtocolBase {
        /// <summary>
        /// Same payload shape as M2C_InAppBilling: a single string array and nothing else, so when
        /// packID is true the two differ in the buffer only by their ID.
        /// </summary>
        public string[] pSignature = { };

        public C2M_InAppPurchase() {
            ID = ProtocolID.C2M_InAppPurchase;
        }

        public static C2M_InAppPurchase Load(byte[] UnpackData) {
            C2M_InAppPurchase p = new C2M_InAppPurchase();
            p.Unpack(UnpackData);
            return p;
        }
        public static C2M_InAppPurchase Load(string p) {
            C2M_InAppPurchase ret = new C2M_InAppPurchase();
            ret.Parse(p);
            return ret;
        }

        public override void DefaultPack(bool packID) {
            BinaryPacker packer = new BinaryPacker();
            if (packID) {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer) {
            base.PackMembers(ref packer);
            // The only member after the base ones; UnpackMembers reads it back with
            // GetArray_string.
            packer.PackArray(pSignature);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);
            pSignature = Unpacker.GetArray_string();
        }

        public override string DefaultToString() {
            string ret = base.DefaultToString();
            if (ret != string.Empty) ret = "{" + ret + "},";
            ret += ArrayToString(pSignature) + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p) {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') {
                string r = p.Substring(1);
                if (base.DefaultParse(ref r)) {
                    int end = r.IndexOf("},");
                    if (end >= 0)
                        p = r.Substring(end + 2);
                }
            }
            if (!ParseArray(ref p, out pSignature))
                return false;

            return true;
        }
    }

    // home-action에 대한 멀티 공지
    public class C2M_UpdateMessage : ProtocolBase {
        /// <summary>
        /// Unlike the array fields, this string has no initialiser and starts as null.
        /// </summary>
        public string pMessage;

        public C2M_UpdateMessage() {
            ID = ProtocolID.C2M_UpdateMessage;
        }

        public static C2M_UpdateMessage Load(byte[] UnpackData) {
            C2M_UpdateMessage p = new C2M_UpdateMessage();
            p.Unpack(UnpackData);
            return p;
        }
        public static C2M_UpdateMessage Load(string p) {
            C2M_UpdateMessage ret = new C2M_UpdateMessage();
            ret.Parse(p);
            return ret;
        }

        public override void DefaultPack(bool packID) {
            BinaryPacker packer = new BinaryPacker();
            if (packID) {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer) {
            base.PackMembers(ref packer);

            // Packed with Pack_string; M2C_UpdateMessage uses the identical layout.
            packer.Pack_string(pMessage);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);
            pMessage = Unpacker.Get_string();
        }

        public override string DefaultToString() {
            string ret = base.DefaultToString();
            if (ret != string.Empty) ret = "{" + ret + "},";
            // Unlike numeric fields, the string is appended exactly as it is, not converted to
            // hex.
            ret += pMessage + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p) {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') {
                string r = p.Substring(1);
                if (base.DefaultParse(ref r)) {
                    int end = r.IndexOf("},");
                    if (end >= 0)
                        p = r.Substring(end + 2);
                }
            }
            // ParseString takes pMessage by reference and consumes it from the front of p.
            if (!ParseString(ref p, ref pMessage))
                return false;

            return true;
        }
    }
    /// <summary>
    /// Same layout as C2M_UpdateMessage; only the ID differs, so the two can be told apart only by
    /// their tag.
    /// </summary>
    public class M2C_UpdateMessage : ProtocolBase {
        public string pMessage;

        public M2C_UpdateMessage() {
            ID = ProtocolID.M2C_UpdateMessage;
        }

        public static M2C_UpdateMessage Load(byte[] UnpackData) {
            M2C_UpdateMessage p = new M2C_UpdateMessage();
            p.Unpack(UnpackData);
            return p;
        }
        public static M2C_UpdateMessage Load(string p) {
            M2C_UpdateMessage ret = new M2C_UpdateMessage();
            ret.Parse(p);
            return ret;
        }

        public override void DefaultPack(bool packID) {
            BinaryPacker packer = new BinaryPacker();
            if (packID) {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer) {
            base.PackMembers(ref packer);

            packer.Pack_string(pMessage);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);
            // Read back with Get_string to match the single Pack_string in PackMembers.
            pMessage = Unpacker.Get_string();
        }

        public override string DefaultToString() {
            string ret = base.DefaultToString();
            if (ret != string.Empty) ret = "{" + ret + "},";
            ret += pMessage + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p) {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') {
                string r = p.Substring(1);
                if (base.DefaultParse(ref r)) {
                    int end = r.IndexOf("},");
                    if (end >= 0)
                        p = r.Substring(end + 2);
                }
            }
            if (!ParseString(ref p, ref pMessage))
                return false;

            return true;
        }
    }

    // 이벤트 V 아이템 요청
    public class C2M_GetEventVItem : ProtocolBase {

        /// <summary>
        /// Both fields are initialised, unlike the string in C2M_UpdateMessage, so neither is null
        /// on a fresh instance.
        /// </summary>
        public int          nEvendID  = 0;     // 어느 이벤트냐?
        public string       sCardno = string.Empty;  // 핀코드

        public C2M_GetEventVItem() {
            ID = ProtocolID.C2M_GetEventVItem;
        }

        public static C2M_GetEventVItem Load( byte[] UnpackData )
        {
            C2M_GetEventVItem p = new C2M_GetEventVItem();
            p.Unpack(UnpackData);
            return p;
        }
        public static C2M_GetEventVItem Load( string p )
        {
            C2M_GetEventVItem ret = new C2M_GetEventVItem();
            ret.Parse(p);
            return ret;
        }

        public override void DefaultPack( bool packID )
        {
            BinaryPacker packer = new BinaryPacker();
            if( packID ) {
                // UInt32 is the same type as the uint cast used by the other messages, so the tag
                // is written the same way.
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers( ref BinaryPacker packer )
        {
            base.PackMembers(ref packer);

            // 32-bit event number first, then the card string; UnpackMembers reads them in this
            // order.
            packer.Pack_int32(nEvendID);
            packer.Pack_string(sCardno);
        }
        public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if( unpackID ) {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers(ref Unpacker);
            // Get_int32 then Get_string, matching the order in PackMembers.
            nEvendID = Unpacker.Get_int32();
            sCardno = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if( ret != string.Empty ) ret = "{"+ret+"},";
            // nEvendID prints in hex and sCardno as it is, so event 10 with card "A1" gives
            // "a,A1,".
            ret += nEvendID.ToString("x") + ",";
            ret += sCardno + ",";
            return ret;
        }
        public override bool DefaultParse( ref string p )
        {
            if( p == string.Empty )
                return true;

            if( p[0] == '{' ) {
                string r = p.Substring(1);
                if( base.DefaultParse( ref r )) {
                    int end = r.IndexOf("},");
                    if( end >= 0 )
                        p = r.Substring(end+2);
                }
            }
            // nEvendID is parsed before sCardno; a failure on the first leaves sCardno untouched.
            if( !ParseInt( ref p, ref nEvendID ))
                return false;
            if( !ParseString( ref p, ref sCardno ))
                return false;

            return true;
        }
    }

    // Point정보는 통합적으로 다룬다.
    public class M2C_UpdatePoint : ProtocolBase {
        // 유료 RubyY 포인트
        public int iPoint;
        
        // 총 유료 RubyY 포인트
        public int iTotalPoint;

        // 무료 Ruby 포인트
        public int iFreePoint;

        // 총 무료 Ruby 포인트
        public int iTotalFreePoint;

        /// <summary>
        /// Besides standing alone, this type is nested inside M2C_BattleReborn, so any layout
        /// change here changes that message too.
        /// </summary>
        public M2C_UpdatePoint() {
            ID = ProtocolID.M2C_UpdatePoint;
        }

        public static M2C_UpdatePoint Load(byte[] UnpackData) {
            M2C_UpdatePoint p = new M2C_UpdatePoint();
            p.Unpack(UnpackData);
            return p;
        }
        public static M2C_UpdatePoint Load(string p) {
            M2C_UpdatePoint ret = new M2C_UpdatePoint();
            ret.Parse(p);
            return ret;
        }

        public override void DefaultPack(bool packID) {
            BinaryPacker packer = new BinaryPacker();
            if (packID) {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// Four signed 32-bit values in the fixed order iPoint, iTotalPoint, iFreePoint,
        /// iTotalFreePoint.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer) {
            base.PackMembers(ref packer);
            packer.Pack_int32(iPoint);
            packer.Pack_int32(iTotalPoint);

            packer.Pack_int32(iFreePoint);
            packer.Pack_int32(iTotalFreePoint);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);
            // The read order must equal the pack order above, including when this message is read
            // as part of M2C_BattleReborn.
            iPoint = Unpacker.Get_int32();
            iTotalPoint = Unpacker.Get_int32();

            iFreePoint = Unpacker.Get_int32();
            iTotalFreePoint = Unpacker.Get_int32();
        }

        public override string DefaultToString() {
            string ret = base.DefaultToString();
            if (ret != string.Empty) ret = "{" + ret + "},";
            // Signed values print as hex of their bits: 300 gives "12c,", while -1 gives
            // "ffffffff,".
            ret += iPoint.ToString("x") + ",";
            ret += iTotalPoint.ToString("x") + ",";

            ret += iFreePoint.ToString("x") + ",";
            ret += iTotalFreePoint.ToString("x") + ",";
            return ret;
        }
        public override bool DefaultParse(ref string p) {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') {
                string r = p.Substring(1);
                if (base.DefaultParse(ref r)) {
                    int end = r.IndexOf("},");
                    if (end >= 0)
                        p = r.Substring(end + 2);
                }
            }
            // The four values are parsed in the same order DefaultToString wrote them; the first
            // failure returns false and leaves the later fields unchanged.
            if (!ParseInt(ref p, ref iPoint))
                return false;
            if (!ParseInt(ref p, ref iTotalPoint))
                return false;

            if (!ParseInt(ref p, ref iFreePoint))
                return false;
            if (!ParseInt(ref p, ref iTotalFreePoint))
                return false;

            return true;
        }
    }

}
