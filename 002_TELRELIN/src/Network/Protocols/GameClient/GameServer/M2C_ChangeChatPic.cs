/*
 * Wraps a single unsigned 32-bit nChatPicXID as a message with a binary form and a text form. The
 * Load overloads create a fresh instance and fill it from bytes or text. The packing methods write
 * the base members and then the value, with an optional 32-bit ID in front. The text methods print
 * the value as hex after an optional braced base block and parse that layout back.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ChangeChatPic : ProtocolBase
    {
        public uint nChatPicXID;

        public M2C_ChangeChatPic()
        {
            // Sets ID. DefaultPack writes it only when packID is true.
            ID = ProtocolID.M2C_ChangeChatPic;
        }

        // for memory protocol
        public static M2C_ChangeChatPic Load(byte[] UnpackData)
        {
            M2C_ChangeChatPic protocol = new M2C_ChangeChatPic();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        // for debug protocol
        public static M2C_ChangeChatPic Load(string p)
        {
            M2C_ChangeChatPic protocol = new M2C_ChangeChatPic();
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
            // This is a 32-bit write. The matching read in UnpackMembers must also be 32 bits for
            // later data to line up.
            packer.Pack_uint32(nChatPicXID);
        }

        // Unpack members.
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                // An unlisted number still casts to a ProtocolID without any check.
                ID = (ProtocolID)unpacker.GetU32();
            }

            UnpackMembers(ref unpacker);

            UnpackedIndex = unpacker.Index;
        }

        // Unpack members.
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            nChatPicXID = Unpacker.Get_uint32();
        }

        public override String DefaultToString()
        {
            string Content = base.DefaultToString();
            if (Content != String.Empty) Content = "{" + Content + "},";
            // A value of 10 prints as "a,".
            Content += nChatPicXID.ToString("x") + ",";
            return Content;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string leaves nChatPicXID unchanged and reports success.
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
            if (!ParseUInt(ref p, ref nChatPicXID)) return false;
            return true;
        }
    }
}
