/*
 * Carries a 64-bit login_id together with a nested M2C_DB_MAIL_DATA. The Load overloads build an
 * instance from bytes or text. In both forms the base class members come first, then login_id,
 * then the nested mail. The mail has its own braced text and is packed through PackProtocolBase.
 * Each method must keep this order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_SendMail : ProtocolBase
    {
        public long login_id;
        /// <summary>
        /// Mail starts as null. It must be set before DefaultToString runs, because that method
        /// calls Mail.ToString().
        /// </summary>
        public M2C_DB_MAIL_DATA Mail;

        public M2A_SendMail()
        {
            ID = ProtocolID.M2A_SendMail;
        }

        // for memory protocol
        public static M2A_SendMail Load(byte[] UnpackData)
        {
            M2A_SendMail protocol = new M2A_SendMail();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        // for debug protocol
        public static M2A_SendMail Load(string p)
        {
            M2A_SendMail protocol = new M2A_SendMail();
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
            // The false flag here must match the false passed to GetProtocolBase in UnpackMembers,
            // or the nested mail is read from the wrong offset.
            packer.PackProtocolBase(Mail, false);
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

            // Keeps the unpacker's Index after the nested mail has been read.
            UnpackedIndex = unpacker.Index;
        }

        // Unpack members.
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            Mail = Unpacker.GetProtocolBase<M2C_DB_MAIL_DATA>(false);
        }

        public override String DefaultToString()
        {
            string Content = base.DefaultToString();
            if (Content != String.Empty) Content = "{" + Content + "},";
            Content += login_id.ToString("x") + ",";
            // The mail's own text is wrapped in braces, so a mail that prints "x," appears as
            // "{x,},".
            Content += "{" + Mail.ToString() + "},";
            return Content;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty text returns true and leaves login_id and Mail unchanged.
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
            if (!ParseLong(ref p, ref login_id)) return false;
            // With an out argument, Mail is always reassigned here, including when the parse
            // fails.
            if (!ParseProtocol<M2C_DB_MAIL_DATA>(ref p, out Mail)) return false;
            return true;
        }
    }
}
