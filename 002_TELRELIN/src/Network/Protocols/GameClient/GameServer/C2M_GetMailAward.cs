/*
 * Wraps one 64-bit value, lUniqueID, as a message that can go to bytes or text and back. The Load
 * overloads create an instance and fill it from either form. The binary pair places the base class
 * members ahead of the value and can prefix the ID. The text pair prints the value as hex after an
 * optional braced base block and reads that layout back.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetMailAward : ProtocolBase
    {
        public long lUniqueID; // Mail 的唯一 ID,

        public C2M_GetMailAward()
        {
            // Fixes ID for this message. DefaultPack writes it only when packID is true.
            ID = ProtocolID.C2M_GetMailAward;
        }

        // for memory protocol
        public static C2M_GetMailAward Load(byte[] UnpackData)
        {
            C2M_GetMailAward protocol = new C2M_GetMailAward();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        // for debug protocol
        public static C2M_GetMailAward Load(string p)
        {
            C2M_GetMailAward protocol = new C2M_GetMailAward();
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
            // A 64-bit write. The matching read in UnpackMembers is Get_int64, and the two must
            // stay the same width.
            packer.Pack_int64(lUniqueID);
        }

        // Unpack members.
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                // When unpackID is true, the first four bytes are taken as the ID and replace the
                // value set by the constructor.
                ID = (ProtocolID)unpacker.GetU32();
            }

            UnpackMembers(ref unpacker);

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
            // An lUniqueID of 26 is printed as "1a,".
            Content += lUniqueID.ToString("x") + ",";	// Mail 的唯一 ID,
            return Content;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string returns true and leaves lUniqueID unchanged.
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
            if (!ParseLong(ref p, ref lUniqueID)) return false;	// Mail 的唯一 ID,
            return true;
        }
    }
}
