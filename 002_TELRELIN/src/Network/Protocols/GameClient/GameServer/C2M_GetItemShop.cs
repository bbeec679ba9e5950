/*
 * A message with no fields of its own. Its binary form is the optional ID word plus whatever the
 * base class packs, and its text form is only the brace-wrapped base part. Load builds an instance
 * and hands the bytes or text to the inherited Unpack or Parse.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    /// <summary>
    /// 请求商店道具信息
    /// </summary>
    public class C2M_GetItemShop : ProtocolBase {
        public C2M_GetItemShop() {
            ID = ProtocolID.C2M_GetItemShop;
        }

        public static C2M_GetItemShop Load(byte[] UnpackData) {
            C2M_GetItemShop obj = new C2M_GetItemShop();
            obj.Unpack(UnpackData);
            return obj;
        }

        public static C2M_GetItemShop Load(string p) {
            C2M_GetItemShop obj = new C2M_GetItemShop();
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
            // Nothing is added after the base members, so the packed body is exactly what
            // base.PackMembers writes.
            base.PackMembers(ref packer);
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
        }

        public override string DefaultToString() {
            String str = base.DefaultToString();
            // An empty base string stays empty, so an instance with no base content prints as the
            // empty string.
            if (str != string.Empty) {
                str = "{" + str + "},";
            }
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
            // Returns true whatever follows the base part, and any remaining text stays in p.
            return true;
        }
    }
}
