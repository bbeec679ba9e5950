/*
 * A message with one 32-bit BuyID. It is packed as the base members followed by the int, and
 * printed as a brace-wrapped base part followed by BuyID in hex. Load(byte[]) and Load(string)
 * differ only in which inherited reader they call.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    /// <summary>
    /// 购买点数
    /// </summary>
    public class C2M_BuyMoney : ProtocolBase {
        public int BuyID;

        public C2M_BuyMoney() {
            ID = ProtocolID.C2M_BuyMoney;
        }

        public static C2M_BuyMoney Load(byte[] UnpackData) {
            C2M_BuyMoney obj = new C2M_BuyMoney();
            obj.Unpack(UnpackData);
            return obj;
        }

        public static C2M_BuyMoney Load(string p) {
            C2M_BuyMoney obj = new C2M_BuyMoney();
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
            // Written as 32-bit here and read as 32-bit in UnpackMembers; changing only one side
            // would misread the field and leave UnpackedIndex at the wrong position.
            packer.Pack_int32(BuyID);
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
            BuyID = (Int32)Unpacker.Get_int32();
        }

        public override string DefaultToString() {
            String str = base.DefaultToString();
            if (str != string.Empty) {
                str = "{" + str + "},";
            }
            // For example, BuyID 26 prints as "1a,", and with a non-empty base string "b" the
            // whole text is "{b},1a,".
            str += BuyID.ToString("x") + ",";
            return str;
        }
        public override bool DefaultParse(ref string p) {
            // An empty string succeeds without touching any field, so BuyID keeps its prior value.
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
            if (!ParseInt(ref p, ref BuyID)) { return false; }
            return true;
        }
    }
}
