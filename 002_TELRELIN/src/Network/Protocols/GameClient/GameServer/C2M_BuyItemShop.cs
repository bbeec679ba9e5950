/*
 * A message that carries a single Int64 ItemShopUID. Its binary form is an optional ID word, then
 * the base members, then the value; its text form is written by DefaultToString and read back by
 * DefaultParse. Both Load overloads only create the object and pass the input to the inherited
 * Unpack or Parse.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    /// <summary>
    /// 购买道具
    /// </summary>
    public class C2M_BuyItemShop : ProtocolBase {
        public Int64 ItemShopUID;
        public C2M_BuyItemShop() {
            ID = ProtocolID.C2M_BuyItemShop;
        }

        public static C2M_BuyItemShop Load(byte[] UnpackData) {
            C2M_BuyItemShop obj = new C2M_BuyItemShop();
            obj.Unpack(UnpackData);
            return obj;
        }

        public static C2M_BuyItemShop Load(string p) {
            C2M_BuyItemShop obj = new C2M_BuyItemShop();
            obj.Parse(p);
            return obj;
        }

        /// <summary>
        /// When packID is true, the ID goes in before any member, so the reader must call
        /// DefaultUnpack with unpackID true as well. Otherwise the ID word would be read as the
        /// start of the base members.
        /// </summary>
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
            packer.Pack_int64(ItemShopUID);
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
            ItemShopUID = (Int64)Unpacker.Get_int64();
        }

        public override string DefaultToString() {
            String str = base.DefaultToString();
            if (str != string.Empty) {
                str = "{" + str + "},";
            }
            str += ItemShopUID.ToString("x") + ",";
            return str;
        }
        public override bool DefaultParse(ref string p) {
            if (p == string.Empty) { return true; }
            // A leading brace marks the base part that DefaultToString produces. If base parsing
            // fails, or no "}," follows, p keeps its brace and ParseLong sees the brace first.
            if (p[0] == '{') {
                string tmp = p.Substring(1);
                if (base.DefaultParse(ref tmp)) {
                    int nend = tmp.IndexOf("},");
                    if (nend >= 0) {
                        p = tmp.Substring(nend + 2);
                    }
                }
            }
            if (!ParseLong(ref p, ref ItemShopUID)) { return false; }
            return true;
        }
    }
}
