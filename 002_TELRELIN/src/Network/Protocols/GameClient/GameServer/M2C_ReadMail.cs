/*
 * Holds one 64-bit lUniqueID in a message with a binary form and a text form. The Load overloads
 * make a new instance and fill it from bytes or text. The base class members come first in both
 * forms, followed by the value. The text form writes the value in hex, after a braced base block
 * when the base produces any text.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ReadMail : ProtocolBase
    {
        public long lUniqueID;

        public M2C_ReadMail()
        {
            // Fixes ID for this message. DefaultUnpack may replace it when unpackID is true.
            ID = ProtocolID.M2C_ReadMail;
        }

        // for memory protocol
        public static M2C_ReadMail Load(byte[] UnpackData)
        {
            M2C_ReadMail protocol = new M2C_ReadMail();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        // for debug protocol
        public static M2C_ReadMail Load(string p)
        {
            M2C_ReadMail protocol = new M2C_ReadMail();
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
            // The value follows the base members and is read back with Get_int64.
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

            // Records the unpacker's Index after the value is read, which shows how much of
            // UnpackData the message used.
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
            // A value of 255 is written as "ff,".
            Content += lUniqueID.ToString("x") + ",";
            return Content;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty text returns true and leaves the value unchanged.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                string strTmp = p.Substring(1);
                if (base.DefaultParse(ref strTmp))
                {
                    int index = strTmp.IndexOf("},");
                    if (index >= 0)
                    {
                        p = strTmp.Substring(index + 2);
                    }
                }
            }
            if (!ParseLong(ref p, ref lUniqueID)) return false;
            return true;
        }
    }
}
