/*
 * Carries one 64-bit lUniqueID as a message that can be written to bytes or text and read back.
 * The Load overloads build an instance from either form. The binary form is the base members, then
 * the value, with an optional ID in front. The text form is an optional braced base block, then
 * the value in hex.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DelMail : ProtocolBase
    {
        public long lUniqueID;

        public M2C_DelMail()
        {
            // ID is set so that DefaultPack can write it. DefaultUnpack with unpackID true
            // replaces it from the data.
            ID = ProtocolID.M2C_DelMail;
        }

        // for memory protocol
        public static M2C_DelMail Load(byte[] UnpackData)
        {
            M2C_DelMail protocol = new M2C_DelMail();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        // for debug protocol
        public static M2C_DelMail Load(string p)
        {
            M2C_DelMail protocol = new M2C_DelMail();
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
            // A 64-bit write after the base members. UnpackMembers reads the value back with
            // Get_int64.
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

            // Stores the unpacker's Index after the value has been read.
            UnpackedIndex = unpacker.Index;
        }

        // Unpack members.
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lUniqueID = Unpacker.Get_int64();
        }

        public override String DefaultToString()
        {
            string Content = base.DefaultToString();
            if (Content != String.Empty) Content = "{" + Content + "},";
            // A negative ID such as -2 prints as "fffffffffffffffe,".
            Content += lUniqueID.ToString("x") + ",";
            return Content;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input is accepted, and lUniqueID keeps its prior value.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                string strTmp = p.Substring(1);
                if (base.DefaultParse(ref strTmp))
                {
                    int index = strTmp.IndexOf("},");
                    if (index >= 0)
                    {
                        // Reading resumes after the "}," that closes the base block.
                        p = strTmp.Substring(index + 2);
                    }
                }
            }
            if (!ParseLong(ref p, ref lUniqueID)) return false;
            return true;
        }
    }
}
