/*
 * A message that carries a DateTime BirthDate. It is packed after the base members with
 * Pack_datetime and read back with Get_datetime. As text it is printed or parsed alongside a
 * brace-wrapped base part. The static Load methods create an instance and fill it through the
 * inherited Unpack or Parse.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    /// <summary>
    /// 更新生日
    /// </summary>
    public class C2M_UpdateBirthDate : ProtocolBase {
        /// <summary>
        /// A fresh instance, and one parsed from an empty string, both keep MinValue here.
        /// </summary>
        public DateTime BirthDate = DateTime.MinValue; // 生日
        public C2M_UpdateBirthDate() {
            ID = ProtocolID.C2M_UpdateBirthDate;
        }

        public static C2M_UpdateBirthDate Load(byte[] UnpackData) {
            C2M_UpdateBirthDate obj = new C2M_UpdateBirthDate();
            obj.Unpack(UnpackData);
            return obj;
        }

        public static C2M_UpdateBirthDate Load(string p) {
            C2M_UpdateBirthDate obj = new C2M_UpdateBirthDate();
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
            // In a .NET custom format, each / is replaced by the current culture's date separator
            // and fractions of a second are dropped. The text form therefore carries whole seconds
            // only, while the binary form goes through Pack_datetime.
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
            if (!ParseTime(ref p, ref BirthDate)) { return false; }
            return true;
        }
    }
}
