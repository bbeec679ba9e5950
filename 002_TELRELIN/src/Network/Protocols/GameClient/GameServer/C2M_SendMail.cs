/*
 * Carries four strings for composing a mail: receiver IDs, receiver names, a title and a body. The
 * Load overloads build an instance from bytes or text. Both the binary and the text form write the
 * base class members first and then ReceiverID, Receiver, Title and Content in that order. The
 * four fields share one type, so every method must keep the same order or the values trade places
 * without any error.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_SendMail : ProtocolBase
    {
        /// <summary>
        /// All four strings start as empty rather than null, so a new instance can be packed or
        /// printed as it is.
        /// </summary>
        public string ReceiverID = string.Empty; // 收件人 UniqueID 列表, 逗号分隔
        public string Receiver = string.Empty; // 收件人名称列表
        public string Title = string.Empty; // 邮件标题
        public string Content = string.Empty; // 邮件内容

        public C2M_SendMail()
        {
            ID = ProtocolID.C2M_SendMail;
        }

        // for memory protocol
        public static C2M_SendMail Load(byte[] UnpackData)
        {
            C2M_SendMail protocol = new C2M_SendMail();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        // for debug protocol
        public static C2M_SendMail Load(string p)
        {
            C2M_SendMail protocol = new C2M_SendMail();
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
            packer.Pack_string(ReceiverID);
            packer.Pack_string(Receiver);
            packer.Pack_string(Title);
            // Content is written last. UnpackMembers and DefaultParse also handle it last.
            packer.Pack_string(Content);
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

            // Stores the unpacker's Index after the fourth string is read, which shows how far the
            // message reached in UnpackData.
            UnpackedIndex = unpacker.Index;
        }

        // Unpack members.
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            ReceiverID = Unpacker.Get_string();
            Receiver = Unpacker.Get_string();
            Title = Unpacker.Get_string();
            Content = Unpacker.Get_string();
        }

        public override String DefaultToString()
        {
            // The local variable Content hides the field of the same name within this method. That
            // is why the field is reached through this.Content below.
            string Content = base.DefaultToString();
            if (Content != String.Empty) Content = "{" + Content + "},";
            Content += ReceiverID + ",";	// 收件人 UniqueID 列表, 逗号分隔
            Content += Receiver + ",";	// 收件人名称列表
            Content += Title + ",";	// 邮件标题
            // this.Content refers to the mail body field, not the local string being built.
            Content += this.Content + ",";	// 邮件内容
            return Content;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input returns true and leaves all four strings unchanged.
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
            if (!ParseString(ref p, ref ReceiverID)) return false;	// 收件人 UniqueID 列表, 逗号分隔
            if (!ParseString(ref p, ref Receiver)) return false;	// 收件人名称列表
            if (!ParseString(ref p, ref Title)) return false;	// 邮件标题
            // No local Content exists in this method, so this call reads into the field.
            if (!ParseString(ref p, ref Content)) return false;	// 邮件内容
            return true;
        }
    }
}
