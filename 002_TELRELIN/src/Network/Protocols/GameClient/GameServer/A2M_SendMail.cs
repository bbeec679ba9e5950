/*
 * Carries the result of sending one mail: a 64-bit login_id, a success flag, a reason string and a
 * nested M2C_DB_MAIL_DATA. The binary and text forms both use the order login_id, IsSuccess, Msg,
 * mail, which is not the order the fields are declared in. PackMembers, UnpackMembers,
 * DefaultToString and DefaultParse must all keep that order. The Load overloads build a new
 * instance from bytes or from text.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_SendMail : ProtocolBase
    {
        public long login_id;	// TCP层的唯一ID
        public bool IsSuccess = false;	// 是否发送邮件成功
        public M2C_DB_MAIL_DATA mail;	// 邮件详细内容
        public string Msg = string.Empty; // 失败原因

        public A2M_SendMail()
        {
            ID = ProtocolID.A2M_SendMail;
        }

        // for memory protocol
        public static A2M_SendMail Load(byte[] UnpackData)
        {
            A2M_SendMail protocol = new A2M_SendMail();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        // for debug protocol
        public static A2M_SendMail Load(string p)
        {
            A2M_SendMail protocol = new A2M_SendMail();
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
            packer.Pack_int64(login_id);
            packer.Pack_boolean(IsSuccess);
            // Msg is written before mail, even though it is declared after it. UnpackMembers reads
            // the fields back in this exact order.
            packer.Pack_string(Msg);
            // The nested mail is packed with the flag false. GetProtocolBase in UnpackMembers
            // passes the same false, and changing only one side misaligns every byte that follows.
            packer.PackProtocolBase(mail, false);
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

            // Keeps the unpacker's Index after the nested mail has been read, which shows how much
            // of UnpackData the message used.
            UnpackedIndex = unpacker.Index;
        }

        // Unpack members.
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            IsSuccess = Unpacker.Get_boolean();
            Msg = Unpacker.Get_string();
            mail = Unpacker.GetProtocolBase<M2C_DB_MAIL_DATA>(false);
        }

        public override String DefaultToString()
        {
            string Content = base.DefaultToString();
            if (Content != String.Empty) Content = "{" + Content + "},";
            Content += login_id.ToString("x") + ",";	// TCP层的唯一ID
            // The flag is written as a digit, so a successful send gives "1," and a failed one
            // gives "0,".
            Content += (IsSuccess ? "1" : "0") + ",";	// 是否发送邮件成功
            Content += Msg + ",";						// 失败原因
            // The mail is wrapped in braces as its own nested text. Calling ToString on a null
            // mail throws, so mail must be set before this runs.
            Content += "{" + mail.ToString() + "},";	// 邮件内容
            return Content;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            // A leading "{" marks a block holding the base members. If the base parse succeeds and
            // a "}," follows, p moves past it. Otherwise p keeps its leading "{" when the fields
            // below are read.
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
            if (!ParseLong(ref p, ref login_id)) return false;	// TCP层的唯一ID
            if (!ParseBool(ref p, ref IsSuccess)) return false;	// 是否发送邮件成功
            if (!ParseString(ref p, ref Msg)) return false;	// 失败原因
            // Because the argument is out, mail is always reassigned here, whether the parse
            // succeeds or not.
            if (!ParseProtocol<M2C_DB_MAIL_DATA>(ref p, out mail)) return false;	// 邮件详细内容
            return true;
        }
    }
}
