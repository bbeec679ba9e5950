/*
 * Carries a single 64-bit lUniqueID in a message with a binary form and a text form. The Load
 * overloads create a new instance and fill it from bytes or text. DefaultPack and DefaultUnpack
 * call PackMembers and UnpackMembers, with an optional 32-bit ID in front. DefaultToString and
 * DefaultParse write and read the value as hex, after any braced block that holds the base
 * members.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ReadMail : ProtocolBase
    {
        public long lUniqueID;

        public C2M_ReadMail()
        {
            // Sets ID for this message. DefaultPack writes it when asked, and DefaultUnpack may
            // overwrite it.
            ID = ProtocolID.C2M_ReadMail;
        }

        // for memory protocol
        public static C2M_ReadMail Load(byte[] UnpackData)
        {
            C2M_ReadMail protocol = new C2M_ReadMail();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        // for debug protocol
        public static C2M_ReadMail Load(string p)
        {
            C2M_ReadMail protocol = new C2M_ReadMail();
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
            // Base members are written first, then the value. UnpackMembers reads them in the same
            // order.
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

            // Stores the unpacker's Index after the value has been read, which shows where this
            // message ended within UnpackData.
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
            // A value of 4095 is printed as "fff,".
            Content += lUniqueID.ToString("x") + ",";
            return Content;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input is not an error. The value keeps whatever it held before.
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
