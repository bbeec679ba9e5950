/*
 * A reply message that bundles a DB_SHOP_DATA, an M2C_Resources and an M2C_UpdatePoint with two
 * arrays, one of DB_ITEM_DATA and one of DB_HERO_DATA records. In binary form the three nested
 * messages are packed inline with their flag false, followed by the arrays, and UnpackMembers
 * reads them back in the same sequence. The text form mirrors this: each nested message is wrapped
 * in braces and the arrays follow. DefaultParse consumes the parts in that order and stops at the
 * first one that fails.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    /// <summary>
    /// 返回买到的道具
    /// </summary>
    public class M2C_BuyItemShop : ProtocolBase {
        /// <summary>
        /// Nested messages start as fresh instances and arrays start empty, so ToString on a new
        /// reply does not hit null. Unpacking and parsing replace each object rather than filling
        /// it in place.
        /// </summary>
        public DB_SHOP_DATA ShopData = new DB_SHOP_DATA();
        public M2C_Resources Resource = new M2C_Resources();
        public M2C_UpdatePoint Points = new M2C_UpdatePoint();
        public DB_ITEM_DATA[] Items = new DB_ITEM_DATA[] { };
        public DB_HERO_DATA[] Heros = new DB_HERO_DATA[] { };
        public M2C_BuyItemShop() {
            ID = ProtocolID.M2C_BuyItemShop;
        }

        public static M2C_BuyItemShop Load(byte[] UnpackData) {
            M2C_BuyItemShop obj = new M2C_BuyItemShop();
            obj.Unpack(UnpackData);
            return obj;
        }

        public static M2C_BuyItemShop Load(string p) {
            M2C_BuyItemShop obj = new M2C_BuyItemShop();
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
            // The same false flag is passed here and to GetProtocolBase; both sides must use the
            // same value or the nested layouts stop lining up.
            packer.PackProtocolBase(this.ShopData, false);
            packer.PackProtocolBase(this.Resource, false);
            packer.PackProtocolBase(this.Points, false);
            packer.PackArray(Items);
            packer.PackArray(Heros);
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
            ShopData = Unpacker.GetProtocolBase<DB_SHOP_DATA>(false);
            Resource = Unpacker.GetProtocolBase<M2C_Resources>(false);
            Points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
            Items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            Heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
        }

        public override string DefaultToString() {
            String str = base.DefaultToString();
            if (str != string.Empty) {
                str = "{" + str + "},";
            }
            // Each nested ToString is wrapped as "{...},", so a shop part "s" becomes "{s}," and
            // stays delimited from the next part.
            str += "{" + ShopData.ToString() + "},";
            str += "{" + Resource.ToString() + "},";
            str += "{" + Points.ToString() + "},";
            str += ArrayToString(Items) + ",";
            str += ArrayToString(Heros) + ",";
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
            // Each helper takes its field as out, so a failure at Points still overwrites Points
            // with whatever the helper assigned, while Items and Heros keep their earlier arrays.
            if (!ParseProtocol<DB_SHOP_DATA>(ref p, out ShopData)) { return false; }
            if (!ParseProtocol<M2C_Resources>(ref p, out Resource)) { return false; }
            if (!ParseProtocol<M2C_UpdatePoint>(ref p, out Points)) { return false; }
            if (!ParseArray<DB_ITEM_DATA>(ref p, out Items)) { return false; }
            if (!ParseArray<DB_HERO_DATA>(ref p, out Heros)) { return false; }
            return true;
        }
    }

}
