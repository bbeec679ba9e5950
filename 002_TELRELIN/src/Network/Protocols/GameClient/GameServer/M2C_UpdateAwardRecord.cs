/*
 * A message that carries one array of DB_AWARD_RECORD entries. Its binary form is the optional ID
 * word, then the base members, then the array. Its text form is the brace-wrapped base part
 * followed by the array text and a comma. Load picks the binary or the text route by argument type
 * and leaves the actual filling to the inherited Unpack or Parse.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    /// <summary>
    /// 更新奖励记录列表
    /// </summary>
    public class M2C_UpdateAwardRecord : ProtocolBase {
        /// <summary>
        /// A non-null empty default; UnpackMembers and DefaultParse swap the array out whole and
        /// never fill it in place.
        /// </summary>
        public DB_AWARD_RECORD[] AwardRecordDatas = new DB_AWARD_RECORD[] { };

        public M2C_UpdateAwardRecord() {
            ID = ProtocolID.M2C_UpdateAwardRecord;
        }

        public static M2C_UpdateAwardRecord Load(byte[] UnpackData) {
            M2C_UpdateAwardRecord obj = new M2C_UpdateAwardRecord();
            obj.Unpack(UnpackData);
            return obj;
        }

        public static M2C_UpdateAwardRecord Load(string p) {
            M2C_UpdateAwardRecord obj = new M2C_UpdateAwardRecord();
            obj.Parse(p);
            return obj;
        }

        public override void DefaultPack(bool packID) {
            BinaryPacker BP = new BinaryPacker();
            if (packID) {
                BP.PackU32((uint)ID);
            }
            PackMembers(ref BP);
            Data = BP.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer) {
            base.PackMembers(ref packer);
            packer.PackArray(AwardRecordDatas);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            // A new reader is built from the given bytes on each call, so UnpackedIndex reflects
            // this buffer only.
            BinaryUnpacker BU = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                ID = (ProtocolID)BU.GetU32();
            }
            UnpackMembers(ref BU);
            UnpackedIndex = BU.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);
            AwardRecordDatas = Unpacker.GetArray_ProtocolBase<DB_AWARD_RECORD>();
        }

        public override string DefaultToString() {
            String str = base.DefaultToString();
            if (str != string.Empty) {
                str = "{" + str + "},";
            }
            // An empty array still contributes ArrayToString's output plus the trailing comma.
            str += ArrayToString(AwardRecordDatas) + ",";
            return str;
        }
        public override bool DefaultParse(ref string p) {
            if (p == string.Empty) { return true; }
            if (p[0] == '{') {
                string tmp = p.Substring(1);
                if (base.DefaultParse(ref tmp)) {
                    int nend = tmp.IndexOf("},");
                    if (nend >= 0) {
                        p = tmp.Substring(nend + 2);
                    }
                }
            }
            if (!ParseArray<DB_AWARD_RECORD>(ref p, out AwardRecordDatas)) { return false; }
            return true;
        }
    }
}
