/*
 * Carries the result of a send, as a success flag and a reason string, in a message with a binary
 * form and a text form. The Load overloads build an instance from bytes or text. Both forms write
 * the base class members first, then IsSuccess, then Msg. The text form shows the flag as "1" or
 * "0".
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SendMail : ProtocolBase
    {
        /// <summary>
        /// Defaults are false and an empty string, so a new instance describes a failed send with
        /// no reason given.
        /// </summary>
        public bool IsSuccess = false;	// 是否发送邮件成功
        public string Msg = string.Empty;	// 失败原因

        public M2C_SendMail()
        {
            ID = ProtocolID.M2C_SendMail;
        }

        // for memory protocol
        public static M2C_SendMail Load(byte[] UnpackData)
        {
            M2C_SendMail protocol = new M2C_SendMail();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        // for debug protocol
        public static M2C_SendMail Load(string p)
        {
            M2C_SendMail protocol = new M2C_SendMail();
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
            packer.Pack_boolean(IsSuccess);
            // Msg follows the flag. UnpackMembers reads the two back in the same order.
            packer.Pack_string(Msg);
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

            // Keeps the unpacker's Index after Msg has been read.
            UnpackedIndex = unpacker.Index;
        }

        // Unpack members.
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            IsSuccess = Unpacker.Get_boolean();
            Msg = Unpacker.Get_string();
        }

        public override String DefaultToString()
        {
            string Content = base.DefaultToString();
            if (Content != String.Empty) Content = "{" + Content + "},";
            // A successful send with Msg "ok" prints as "1,ok,".
            Content += (IsSuccess ? "1" : "0") + ",";	// 是否发送邮件成功
            Content += Msg + ",";						// 失败原因
            return Content;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input leaves both fields unchanged and reports success.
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
            if (!ParseBool(ref p, ref IsSuccess)) return false;	// 是否发送邮件成功
            // ParseString reads Msg after ParseBool has taken the flag from the front of p.
            if (!ParseString(ref p, ref Msg)) return false;	// 失败原因
            return true;
        }
    }
}
