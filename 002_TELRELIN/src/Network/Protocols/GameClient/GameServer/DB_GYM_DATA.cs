/*
 * Holds one gym record as a message tagged ProtocolID.DB_GYM_DATA: two 64-bit IDs, a hero unique
 * ID, a finish time, a gym level and a one-byte position. The six fields follow the base class's
 * fields in one fixed order, and PackMembers, UnpackMembers, DefaultToString and DefaultParse all
 * repeat that order. The order is the format, so a new field has to be added at the same spot in
 * all four. Load(byte[]) fills a new instance from bytes, and Load(string) fills one from text.
 */
using TELRELIN.Network.Structs;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_GYM_DATA : ProtocolBase
	{
        public long lGID;
        public long lAID;
        public long lHeroUniqueID;
        public long lFinishTime;
        public uint uGYMLevel;
        public byte cPosition;


        public DB_GYM_DATA()
        {
            ID = ProtocolID.DB_GYM_DATA;
        }

        public static DB_GYM_DATA Load(byte[] UnpackData)
        {
            DB_GYM_DATA protocol = new DB_GYM_DATA();
            protocol.Unpack(UnpackData);

            return protocol;
        }

        public static DB_GYM_DATA Load(string p)
        {
            DB_GYM_DATA protocol = new DB_GYM_DATA();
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

            packer.Pack_int64(lGID);
            packer.Pack_int64(lAID);
            packer.Pack_int64(lHeroUniqueID);
            // lFinishTime goes out as a signed 64-bit value, and whatever unit the caller stores
            // is carried unchanged.
            packer.Pack_int64(lFinishTime);
            packer.Pack_uint32(uGYMLevel);
            packer.Pack_byte(cPosition);
        }

        /// <summary>
        /// With unpackID true, the first four bytes are read as the protocol ID and overwrite the
        /// one set by the constructor. With false, reading starts straight at the base fields.
        /// </summary>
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

            lGID = Unpacker.Get_int64();
            lAID = Unpacker.Get_int64();
            lHeroUniqueID = Unpacker.Get_int64();
            lFinishTime = Unpacker.Get_int64();
            uGYMLevel = Unpacker.Get_uint32();
            cPosition = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";

            // Each value is written as lowercase hex followed by a comma, so the six fields give
            // six comma-terminated pieces after any braced base part; for example, a uGYMLevel of
            // 10 becomes "a,".
            str += lGID.ToString("x") + ",";
            str += lAID.ToString("x") + ",";
            str += lHeroUniqueID.ToString("x") + ",";
            str += lFinishTime.ToString("x") + ",";
            str += uGYMLevel.ToString("x") + ",";
            str += cPosition.ToString("x") + ",";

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

            // Values are read in the order DefaultToString wrote them. On the first failure the
            // method returns false, and the earlier fields are already overwritten.
            if (!ParseLong(ref p, ref lGID))
                return false;
            if (!ParseLong(ref p, ref lAID))
                return false;
            if (!ParseLong(ref p, ref lHeroUniqueID))
                return false;
            if (!ParseLong(ref p, ref lFinishTime))
                return false;
            if (!ParseUInt(ref p, ref uGYMLevel))
                return false;
            if (!ParseByte(ref p, ref cPosition))
                return false;

            return true;
        }

	}//end class DB_GYM_DATA : ProtocolBase
}
