/*
 * A protocol message that holds a 64-bit lAid and an array of DB_HERO_DATA records, and converts
 * to a binary buffer or to comma-separated text. The constructor fixes ID, and the two Load
 * factories build an instance and fill it through the inherited Unpack or Parse. DefaultPack and
 * DefaultUnpack optionally put the ID word first, then hand the rest to PackMembers and
 * UnpackMembers. Those two must handle the base members, lAid and HeroDataS in exactly this order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    public class A2M_LoadHeroData : ProtocolBase {
        public Int64 lAid;
        /// <summary>
        /// Starts empty rather than null, so a fresh message can be packed or printed;
        /// UnpackMembers and DefaultParse replace the whole array.
        /// </summary>
        public DB_HERO_DATA[] HeroDataS = new DB_HERO_DATA[] { };

        public A2M_LoadHeroData() {
            ID = ProtocolID.A2M_LoadHeroData;
        }

        public static A2M_LoadHeroData Load(byte[] UnpackData) {
            A2M_LoadHeroData obj = new A2M_LoadHeroData();
            obj.Unpack(UnpackData);
            return obj;
        }

        public static A2M_LoadHeroData Load(string p) {
            A2M_LoadHeroData obj = new A2M_LoadHeroData();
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
            packer.Pack_int64(lAid);
            packer.PackArray(HeroDataS);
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
            lAid = (Int64)Unpacker.Get_int64();
            HeroDataS = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
        }

        public override string DefaultToString() {
            String str = base.DefaultToString();
            if (str != string.Empty) {
                str = "{" + str + "},";
            }
            // Written in hex with no prefix, so 255 becomes "ff,"; a negative value prints in
            // two's-complement form, so -1 becomes sixteen f's.
            str += lAid.ToString("x") + ",";
            str += ArrayToString(HeroDataS) + ",";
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
            if (!ParseLong(ref p, ref lAid)) { return false; }
            // ParseArray takes HeroDataS as out, so the field is overwritten even when it returns
            // false, while lAid is passed by ref to ParseLong.
            if (!ParseArray<DB_HERO_DATA>(ref p, out HeroDataS)) { return false; }
            return true;
        }
    }
}
