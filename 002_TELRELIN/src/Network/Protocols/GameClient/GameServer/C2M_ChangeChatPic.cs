/*
 * Wraps one unsigned 32-bit value, nChatPicXID, as a message that can be written to bytes or text
 * and read back. The Load overloads build a fresh instance from either form. The packing pair
 * writes the base members and then this value. The text pair prints the value as hex after any
 * braced base block and reads it back in that layout.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ChangeChatPic : ProtocolBase
    {
        public uint nChatPicXID;

        public C2M_ChangeChatPic()
        {
            // ID is set here so that DefaultPack can write it. When unpackID is true,
            // DefaultUnpack replaces it with the value found in the data.
            ID = ProtocolID.C2M_ChangeChatPic;
        }

        // for memory protocol
        public static C2M_ChangeChatPic Load(byte[] UnpackData)
        {
            C2M_ChangeChatPic protocol = new C2M_ChangeChatPic();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        // for debug protocol
        public static C2M_ChangeChatPic Load(string p)
        {
            C2M_ChangeChatPic protocol = new C2M_ChangeChatPic();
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
            // Written as 32 bits. UnpackMembers must read it with Get_uint32, or every later read
            // in the stream is shifted.
            packer.Pack_uint32(nChatPicXID);
        }

        // Unpack members.
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                // Casting to an enum does not check the value, so an unlisted number gives a
                // ProtocolID that has no named member.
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
            // As hex, a value of 4096 is printed as "1000,".
            Content += nChatPicXID.ToString("x") + ",";
            return Content;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty text counts as success and leaves nChatPicXID unchanged.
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
