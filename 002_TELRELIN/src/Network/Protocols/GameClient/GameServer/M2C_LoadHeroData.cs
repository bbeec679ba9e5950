/*
 * A reply that carries only an array of DB_HERO_DATA records. The array is packed after the base
 * members, and in text it is printed after the brace-wrapped base part. DefaultPack and
 * DefaultUnpack handle the optional ID word and pass the rest to PackMembers and UnpackMembers,
 * which must stay in step.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer {
    public class M2C_LoadHeroData : ProtocolBase {
        /// <summary>
        /// Empty by default, so PackArray and ArrayToString get an array on a new instance.
        /// </summary>
        public DB_HERO_DATA[] HeroDataS = new DB_HERO_DATA[] { };

        public M2C_LoadHeroData() {
            ID = ProtocolID.M2C_LoadHeroData;
        }

        public static M2C_LoadHeroData Load(byte[] UnpackData) {
            M2C_LoadHeroData obj = new M2C_LoadHeroData();
            obj.Unpack(UnpackData);
            return obj;
        }

        public static M2C_LoadHeroData Load(string p) {
            M2C_LoadHeroData obj = new M2C_LoadHeroData();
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
            HeroDataS = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
        }

        public override string DefaultToString() {
            String str = base.DefaultToString();
            if (str != string.Empty) {
                str = "{" + str + "},";
            }
            str += ArrayToString(HeroDataS) + ",";
            return str;
        }
        public override bool DefaultParse(ref string p) {
            if (p == string.Empty) { return true; }
            // For example, with "{b},rest" the brace is dropped and base parsing gets "b},rest".
            // If base parsing leaves "},rest", the first "}," is found at 0, so p becomes "rest"
            // for ParseArray.
            if (p[0] == '{') {
                string tmp = p.Substring(1);
                if (base.DefaultParse(ref tmp)) {
                    int nend = tmp.IndexOf("},");
                    if (nend >= 0) {
                        p = tmp.Substring(nend + 2);
                    }
                }
            }
            // HeroDataS is an out argument, so ParseArray assigns it whether or not parsing
            // succeeds.
            if (!ParseArray<DB_HERO_DATA>(ref p, out HeroDataS)) { return false; }
            return true;
        }
    }
}
