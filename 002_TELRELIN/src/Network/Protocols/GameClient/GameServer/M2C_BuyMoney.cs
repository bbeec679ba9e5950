/*
 * A reply with an Int64 Money and an embedded M2C_UpdatePoint. The binary body is the base
 * members, then Money, then the nested message packed with flag false. UnpackMembers reads the
 * same three parts in the same order and replaces Points with the object it gets back. The text
 * form prints Money in hex and the nested message inside braces, and DefaultParse reads them back
 * after skipping any brace-wrapped base part.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    /// <summary>
    /// 返回购买点数
    /// </summary>
    public class M2C_BuyMoney : ProtocolBase {
        public Int64 Money;
        /// <summary>
        /// Starts as a new instance so that DefaultToString can call Points.ToString on a message
        /// that was never unpacked.
        /// </summary>
        public M2C_UpdatePoint Points = new M2C_UpdatePoint();

        public M2C_BuyMoney() {
            ID = ProtocolID.M2C_BuyMoney;
        }

        public static M2C_BuyMoney Load(byte[] UnpackData) {
            M2C_BuyMoney obj = new M2C_BuyMoney();
            obj.Unpack(UnpackData);
            return obj;
        }

        public static M2C_BuyMoney Load(string p) {
            M2C_BuyMoney obj = new M2C_BuyMoney();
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
            packer.Pack_int64(Money);
            packer.PackProtocolBase(this.Points, false);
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
            Money = (Int64)Unpacker.Get_int64();
            Points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
        }

        public override string DefaultToString() {
            String str = base.DefaultToString();
            if (str != string.Empty) {
                str = "{" + str + "},";
            }
            // For example, Money 4096 prints as "1000,", followed by "{...}," around the nested
            // text.
            str += Money.ToString("x") + ",";
            str += "{" + Points.ToString() + "},";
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
            if (!ParseLong(ref p, ref Money)) { return false; }
            // Reached only if Money parsed. If this step fails, Points is still overwritten,
            // because it is passed as out.
            if (!ParseProtocol<M2C_UpdatePoint>(ref p, out Points)) { return false; }
            return true;
        }
    }
}
