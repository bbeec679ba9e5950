/*
 * Carries two 64-bit values, UniqID and lUniqueID, as a message with a binary form and a text
 * form. The Load overloads turn bytes or text into a fresh instance. The pack, unpack, print and
 * parse methods all place the base class members first and then UniqID before lUniqueID. Both
 * values have the same type, so if the order were swapped in only one method, nothing would fail
 * and the two values would simply trade places.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_DelMail : ProtocolBase
    {
        public long UniqID;
        public long lUniqueID;

        public C2M_DelMail()
        {
            ID = ProtocolID.C2M_DelMail;
        }

        // for memory protocol
        public static C2M_DelMail Load(byte[] UnpackData)
        {
            C2M_DelMail protocol = new C2M_DelMail();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        // for debug protocol
        public static C2M_DelMail Load(string p)
        {
            C2M_DelMail protocol = new C2M_DelMail();
            protocol.Parse(p);
            return protocol;
        }

        // Pack members.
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

        // Pack members.
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // UniqID is written first. UnpackMembers reads the two values back in this same order.
            packer.Pack_int64(UniqID);
            packer.Pack_int64(lUniqueID);
        }

        // Unpack members.
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }

            UnpackMembers(ref unpacker);

            // Records the unpacker's Index after both values are read, which shows how many bytes
            // of UnpackData the message used.
            UnpackedIndex = unpacker.Index;
        }

        // Unpack members.
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            UniqID = Unpacker.Get_int64();
            lUniqueID = Unpacker.Get_int64();
        }

        public override String DefaultToString()
        {
            string Content = base.DefaultToString();
            if (Content != String.Empty) Content = "{" + Content + "},";
            // A negative value prints as its two's-complement hex, so -1 becomes
            // "ffffffffffffffff,".
            Content += UniqID.ToString("x") + ",";
            Content += lUniqueID.ToString("x") + ",";
            return Content;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input is accepted and leaves both values unchanged.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                string strTmp = p.Substring(1);
                if (base.DefaultParse(ref strTmp))
                {
                    int index = strTmp.IndexOf("},");
                    if (index >= 0)
                    {
                        // Parsing of the two values resumes just after the "}," that closes the
                        // base block.
                        p = strTmp.Substring(index + 2);
                    }
                }
            }
            if (!ParseLong(ref p, ref UniqID)) return false;
            if (!ParseLong(ref p, ref lUniqueID)) return false;
            return true;
        }
    }
}
