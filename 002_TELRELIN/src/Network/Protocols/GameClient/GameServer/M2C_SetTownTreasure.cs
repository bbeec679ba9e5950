/*
 * Defines a message tagged ProtocolID.M2C_SetTownTreasure that carries a monster index and a
 * nested DB_TOWN_DATA record. The index is packed as a 32-bit int and the record through
 * PackProtocolBase with false, and unpacking reads both back in the same order with the same flag.
 * In text the index is hex and the record sits in braces, read back by ParseInt and ParseProtocol.
 */
using TELRELIN.Network.Structs;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SetTownTreasure : ProtocolBase
    {
        public int nMonsterIndex;
        /// <summary>
        /// Starts as an empty town record rather than null; UnpackMembers and DefaultParse put
        /// another object in its place.
        /// </summary>
        public DB_TOWN_DATA dbTownData = new DB_TOWN_DATA(); //城镇数据；


        public M2C_SetTownTreasure()
        {
            ID = ProtocolID.M2C_SetTownTreasure;
        }

        public static M2C_SetTownTreasure Load(byte[] UnpackData)
        {
            M2C_SetTownTreasure protocol = new M2C_SetTownTreasure();
            protocol.Unpack(UnpackData);

            return protocol;
        }
        public static M2C_SetTownTreasure Load(string p)
        {
            M2C_SetTownTreasure protocol = new M2C_SetTownTreasure();
            protocol.Parse(p);

            return protocol;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int32(nMonsterIndex);
            // Packed after nMonsterIndex. The matching GetProtocolBase call reads it from the same
            // position with the same false flag.
            packer.PackProtocolBase(dbTownData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            nMonsterIndex = Unpacker.Get_int32();
            dbTownData = Unpacker.GetProtocolBase<DB_TOWN_DATA>(false);

        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";

            // An index of -1 prints as "ffffffff,", since hex formatting of an int shows its
            // two's-complement bits.
            str += nMonsterIndex.ToString("x") + ",";
            str += "{" + dbTownData.ToString() + "},";

            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string sub = p.Substring(1);
                do
                {
                    if (!base.DefaultParse(ref sub))
                        break;

                    int EndIndex = sub.IndexOf("},");
                    if (EndIndex < 0)
                        break;

                    p = sub.Substring(EndIndex + 2);
                }
                while (false);
            }

            // The index comes before the town record here, as in the binary form. If the index
            // fails to parse, dbTownData is not touched.
            if (!ParseInt(ref p, ref nMonsterIndex))
                return false;
            if (!ParseProtocol<DB_TOWN_DATA>(ref p, out dbTownData))
                return false;


            return true;
        }


    }//end class M2C_SetTownTreasure : ProtocolBase
}
