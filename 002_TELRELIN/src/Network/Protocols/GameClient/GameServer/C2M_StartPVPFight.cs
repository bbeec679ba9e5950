/*
 * Defines a message tagged ProtocolID.C2M_StartPVPFight whose only field of its own is an array of
 * hero unique IDs. After the base class's fields, the array is packed and unpacked as one unit. In
 * text form it is written with ArrayToString and read back with ParseArray.
 */
using TELRELIN.Network.Structs;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_StartPVPFight : ProtocolBase
	{
        /// <summary>
        /// Starts as an empty array rather than null, so a message built without heroes still
        /// carries a zero-length array.
        /// </summary>
        public long[] lHeroUIDs = new long[0]; //出战英雄


        public C2M_StartPVPFight()
        {
            ID = ProtocolID.C2M_StartPVPFight;
        }

        public static C2M_StartPVPFight Load(byte[] UnpackData)
        {
            C2M_StartPVPFight protocol = new C2M_StartPVPFight();
            protocol.Unpack(UnpackData);

            return protocol;
        }

        public static C2M_StartPVPFight Load(string p)
        {
            C2M_StartPVPFight protocol = new C2M_StartPVPFight();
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


            packer.PackArray(lHeroUIDs);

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

            // Replaces the field with the array read from the buffer; this line doesn't change any
            // array the field held before.
            lHeroUIDs = Unpacker.GetArray_int64();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";


            // For the text form to round-trip, ParseArray has to consume exactly what
            // ArrayToString writes here, including this trailing comma.
            str += ArrayToString(lHeroUIDs) + ",";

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


            // ParseArray takes an out parameter, so lHeroUIDs is assigned by the call whether or
            // not it succeeds.
            if (!ParseArray(ref p, out lHeroUIDs))
                return false;


            return true;
        }

	}//end class C2M_StartPVPFight : ProtocolBase
}
