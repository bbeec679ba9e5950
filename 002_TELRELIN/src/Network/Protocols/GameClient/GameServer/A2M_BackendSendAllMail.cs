/*
 * Carries two 64-bit values, start_Uid and end_Uid, as one message that can be turned into bytes
 * or text and read back. The Load overloads build a fresh instance from either form. DefaultPack
 * and DefaultUnpack wrap PackMembers and UnpackMembers, and can write or read the ID ahead of
 * them. DefaultToString and DefaultParse handle the text form. In every form the base class
 * members come first and then start_Uid and end_Uid, so all four methods must keep that order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_BackendSendAllMail : ProtocolBase
    {
        public long start_Uid;
        public long end_Uid;

        public A2M_BackendSendAllMail()
        {
            // The constructor fixes ID. DefaultPack writes it only when packID is true, and
            // DefaultUnpack overwrites it from the data only when unpackID is true.
            ID = ProtocolID.A2M_BackendSendAllMail;
        }

        // for memory protocol
        public static A2M_BackendSendAllMail Load(byte[] UnpackData)
        {
            A2M_BackendSendAllMail protocol = new A2M_BackendSendAllMail();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        // for debug protocol
        public static A2M_BackendSendAllMail Load(string p)
        {
            A2M_BackendSendAllMail protocol = new A2M_BackendSendAllMail();
            protocol.Parse(p);
            return protocol;
        }

        // Pack members.
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID goes in as an unsigned 32-bit value before any member. A reader must be
                // given the same flag, or it starts reading the members four bytes off.
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        // Pack members.
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(start_Uid);
            packer.Pack_int64(end_Uid);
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

            // Stores the unpacker's Index as it stands after the last member is read, which shows
            // how far into UnpackData this message reached.
            UnpackedIndex = unpacker.Index;
        }

        // Unpack members.
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            start_Uid = Unpacker.Get_int64();
            end_Uid = Unpacker.Get_int64();
        }

        public override String DefaultToString()
        {
            string Content = base.DefaultToString();
            if (Content != String.Empty) Content = "{" + Content + "},";
            // The value is written as hex with no prefix, so a start_Uid of 255 appears as "ff,".
            Content += start_Uid.ToString("x") + ",";
            Content += end_Uid.ToString("x") + ",";
            return Content;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string leaves both values as they were and still reports success.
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
            if (!ParseLong(ref p, ref start_Uid)) return false;
            if (!ParseLong(ref p, ref end_Uid)) return false;
            return true;
        }
    }
}
