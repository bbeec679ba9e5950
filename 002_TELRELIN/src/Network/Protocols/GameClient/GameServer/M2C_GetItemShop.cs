/*
 * A reply that carries an array of DB_SHOP_DATA records and an Int64 NextTime. NextTime is
 * declared first, yet packing, unpacking, printing and parsing all handle the array first and
 * NextTime second. Any change to that order must be made in all four methods together.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    /// <summary>
    /// 发送商店道具信息
    /// </summary>
    public class M2C_GetItemShop : ProtocolBase {
        public Int64 NextTime;
        /// <summary>
        /// Empty rather than null, so a new reply can be packed or printed; UnpackMembers and
        /// DefaultParse each assign a new array.
        /// </summary>
        public DB_SHOP_DATA[] ItemShops = new DB_SHOP_DATA[] { };

        public M2C_GetItemShop() {
            ID = ProtocolID.M2C_GetItemShop;
        }

        public static M2C_GetItemShop Load(byte[] UnpackData) {
            M2C_GetItemShop obj = new M2C_GetItemShop();
            obj.Unpack(UnpackData);
            return obj;
        }

        public static M2C_GetItemShop Load(string p) {
            M2C_GetItemShop obj = new M2C_GetItemShop();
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
            // The array goes before NextTime to match UnpackMembers; packing in declaration order
            // instead would make the reader take the wrong bytes as the array.
            packer.PackArray(ItemShops);
            packer.Pack_int64(NextTime);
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
            ItemShops = Unpacker.GetArray_ProtocolBase<DB_SHOP_DATA>();
            NextTime = (Int64)Unpacker.Get_int64();
        }

        public override string DefaultToString() {
            String str = base.DefaultToString();
            if (str != string.Empty) {
                str = "{" + str + "},";
            }
            str += ArrayToString(ItemShops) + ",";
            // Printed in hex, so NextTime 60 becomes "3c,".
            str += NextTime.ToString("x") + ",";
            return str;
        }

        public override bool DefaultParse(ref string p) {
            // Empty input succeeds and leaves both fields as they were.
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
            if (!ParseArray<DB_SHOP_DATA>(ref p, out ItemShops)) { return false; }
            // Reached only once the array has parsed; if the array fails, NextTime is left
            // untouched.
            if (!ParseLong(ref p, ref NextTime)) { return false; }
            return true;
        }
    }
}
