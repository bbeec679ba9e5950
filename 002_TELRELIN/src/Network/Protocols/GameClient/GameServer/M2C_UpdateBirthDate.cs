/*
 * A message with a single DateTime BirthDate, written with Pack_datetime after the base members
 * and read with Get_datetime at the same position. The text form pairs a brace-wrapped base part
 * with the date formatted to the second, and DefaultParse reads it back through ParseTime.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    /// <summary>
    /// 更新生日
    /// </summary>
    public class M2C_UpdateBirthDate : ProtocolBase {
        /// <summary>
        /// Stays at MinValue on a new instance and when DefaultParse gets an empty string.
        /// </summary>
        public DateTime BirthDate = DateTime.MinValue; // 生日
        public M2C_UpdateBirthDate() {
            ID = ProtocolID.M2C_UpdateBirthDate;
        }

        public static M2C_UpdateBirthDate Load(byte[] UnpackData) {
            M2C_UpdateBirthDate obj = new M2C_UpdateBirthDate();
            obj.Unpack(UnpackData);
            return obj;
        }

        public static M2C_UpdateBirthDate Load(string p) {
            M2C_UpdateBirthDate obj = new M2C_UpdateBirthDate();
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
            packer.Pack_datetime(BirthDate);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
            BinaryUnpacker BU = new BinaryUnpacker(UnpackData);
            if (unpackID) {
                ID = (ProtocolID)BU.GetU32();
            }
            UnpackMembers(ref BU);
            UnpackedIndex = BU.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
            base.UnpackMembers(ref Unpacker);
            BirthDate = Unpacker.Get_datetime();
        }

        public override string DefaultToString() {
            String str = base.DefaultToString();
            if (str != string.Empty) {
                str = "{" + str + "},";
            }
            // Sub-second parts are not printed, and each / becomes the current culture's date
            // separator, so the text form holds whole seconds only.
            str += BirthDate.ToString("yyyy/MM/dd HH:mm:ss") + ",";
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
            // ParseTime takes BirthDate by ref and is reached only after any base part has been
            // stripped from p.
            if (!ParseTime(ref p, ref BirthDate)) { return false; }
            return true;
        }
    }
}
