/*
 * Carries a login id and a mail uid as one message, and converts it to and from a binary buffer
 * and a comma-separated text form. DefaultPack can write the ID first as an unsigned 32-bit value.
 * PackMembers then writes the base class fields, followed by login_id and MailUid as 64-bit
 * integers, and DefaultUnpack reads them back in the same order. DefaultToString and DefaultParse
 * mirror each other: an optional brace-wrapped base block comes first, then each field followed by
 * a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_BackendSendMail : ProtocolBase
    {
        public long login_id;
        public long MailUid;

        public A2M_BackendSendMail()
        {
            ID = ProtocolID.A2M_BackendSendMail;
        }

        /// <summary>
        /// Creates a new instance and fills it through the inherited Unpack; the string overload
        /// below does the same through Parse.
        /// </summary>
        public static A2M_BackendSendMail Load(byte[] UnpackData)
        {
            var _p = new A2M_BackendSendMail();
            _p.Unpack(UnpackData);
            return _p;
        }

        public static A2M_BackendSendMail Load(string p)
        {
            var _p = new A2M_BackendSendMail();
            _p.Parse(p);
            return _p;
        }

        public override void DefaultPack(bool packID)
        {
            var Packer = new BinaryPacker();

            if (packID)
            {
                Packer.PackU32((UInt32)ID);
            }

            PackMembers(ref Packer);
            // Data is replaced on every call, not appended to.
            Data = Packer.GetBuffer();
          }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // This write order is the wire format, so UnpackMembers must read the same two 64-bit
            // values in the same order or every later field shifts.
            packer.Pack_int64(login_id); packer.Pack_int64(MailUid);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);
            // UnpackedIndex records how far the reader got in UnpackData once the members are
            // read.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64(); MailUid = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            var p = base.DefaultToString();
            if (p != string.Empty)
                p = "{" + p + "},";

            // Numbers are written as lowercase hex with no prefix: a login_id of 255 becomes
            // "ff,", and a negative value such as -1 prints as sixteen f digits.
            p = p + login_id.ToString("x") + ",";

            p = p + MailUid.ToString("x") + ",";
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves every field at its current value.
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                var pp = p.Substring(1);
                if (base.DefaultParse(ref pp))
                {
                    // After the base block is parsed, the text resumes just past the first "}," in
                    // the remaining string; if none is found, p is left unchanged.
                    var index = pp.IndexOf("},");
                    if (index >= 0)
                        p = pp.Substring(index + 2);
                }
            }

            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseLong(ref p, ref MailUid)) return false;
            return true;
        }
    }
}
