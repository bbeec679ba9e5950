/*
 * Defines a message tagged ProtocolID.C2M_StartGYM that carries a hero's unique ID, a time value
 * and a one-byte position. PackMembers, UnpackMembers, DefaultToString and DefaultParse all handle
 * these three fields after the base class's fields and in the same order. That shared order is the
 * wire and text format, so any field change has to be made in all four. DefaultPack and
 * DefaultUnpack handle the binary form, and DefaultToString and DefaultParse handle the text form.
 */
using TELRELIN.Network.Structs;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_StartGYM : ProtocolBase
	{
        public long lHeroUniqueID;
        public uint uTime;
        public byte cPosition;


        public C2M_StartGYM()
        {
            ID = ProtocolID.C2M_StartGYM;
        }

        public static C2M_StartGYM Load(byte[] UnpackData)
        {
            C2M_StartGYM protocol = new C2M_StartGYM();
            protocol.Unpack(UnpackData);

            return protocol;
        }

        public static C2M_StartGYM Load(string p)
        {
            C2M_StartGYM protocol = new C2M_StartGYM();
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
        /// <summary>
        /// UnpackMembers reads the values back in this same sequence. Swapping two lines here
        /// without the same swap there misreads every later field.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(lHeroUniqueID);
            packer.Pack_uint32(uTime);
            packer.Pack_byte(cPosition);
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

            lHeroUniqueID = Unpacker.Get_int64();
            uTime = Unpacker.Get_uint32();
            cPosition = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";

            // Numbers are written as lowercase hex with no prefix and a trailing comma; for
            // example, a uTime of 300 becomes "12c,".
            str += lHeroUniqueID.ToString("x") + ",";
            str += uTime.ToString("x") + ",";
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

            // Each Parse call has to succeed in field order. On the first failure the method
            // returns false, and the fields after it are not touched.
            if (!ParseLong(ref p, ref lHeroUniqueID))
                return false;
            if (!ParseUInt(ref p, ref uTime))
                return false;
            if (!ParseByte(ref p, ref cPosition))
                return false;

            return true;
        }

	}//end class C2M_StartGYM : ProtocolBase
}
