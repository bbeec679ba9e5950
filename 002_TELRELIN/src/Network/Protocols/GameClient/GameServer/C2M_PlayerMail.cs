/*
 * Requests the player's mail with a message that has no fields of its own. Its binary form is only
 * what the base class writes, preceded by the ID when packID is true. Unpacking likewise reads
 * just the optional ID and the base members, then records the reader position. The text form is
 * either empty or the base block in braces followed by a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>   请求邮件数据. </summary>
    public class C2M_PlayerMail : ProtocolBase
    {

        public C2M_PlayerMail()
        {
            ID = ProtocolID.C2M_PlayerMail;
        }

        public static C2M_PlayerMail Load(byte[] UnpackData)
        {
            var _p = new C2M_PlayerMail();
            _p.Unpack(UnpackData);
            return _p;
        }

        public static C2M_PlayerMail Load(string p)
        {
            var _p = new C2M_PlayerMail();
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
            Data = Packer.GetBuffer();
          }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // Nothing follows the base members, so this message's payload is exactly what the base
            // class writes.
            base.PackMembers(ref packer);
}

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);
            // UnpackedIndex records the reader's position after the optional ID and the base
            // members, even though no fields of this class are read.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
}

        public override string DefaultToString()
        {
            var p = base.DefaultToString();
            if (p != string.Empty)
                p = "{" + p + "},";
            // With an empty base string the result is empty; otherwise it is "{" + base + "},".
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                var pp = p.Substring(1);
                if (base.DefaultParse(ref pp))
                {
                    var index = pp.IndexOf("},");
                    if (index >= 0)
                        p = pp.Substring(index + 2);
                }
            }

            // Parsing only skips past the base block, and any text after it is left in p for the
            // caller.
            return true;
        }
    }
}
