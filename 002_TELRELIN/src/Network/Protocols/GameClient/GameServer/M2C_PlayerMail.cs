/*
 * Delivers the player's mail to the client as an array of M2C_DB_MAIL_DATA records, written after
 * any base class fields. The array starts empty, so an unassigned message packs a zero-length
 * array. DefaultPack can write the ID before the members and keeps the bytes in Data.
 * DefaultUnpack reads the same layout, replaces the array and notes where reading stopped. The
 * text form is the brace-wrapped base block, if present, followed by the array text and a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>   收到邮件. </summary>
    public class M2C_PlayerMail : ProtocolBase
    {
        public M2C_DB_MAIL_DATA[] playerMailDBData = new M2C_DB_MAIL_DATA[0];

        public M2C_PlayerMail()
        {
            ID = ProtocolID.M2C_PlayerMail;
        }

        public static M2C_PlayerMail Load(byte[] UnpackData)
        {
            var _p = new M2C_PlayerMail();
            _p.Unpack(UnpackData);
            return _p;
        }

        public static M2C_PlayerMail Load(string p)
        {
            var _p = new M2C_PlayerMail();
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
            base.PackMembers(ref packer);
            // The element type here must stay M2C_DB_MAIL_DATA to match GetArray_ProtocolBase in
            // UnpackMembers.
            packer.PackArray(playerMailDBData);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The returned array replaces playerMailDBData entirely; earlier records are not
            // merged in.
            playerMailDBData = Unpacker.GetArray_ProtocolBase<M2C_DB_MAIL_DATA>();
        }

        public override string DefaultToString()
        {
            var p = base.DefaultToString();
            if (p != string.Empty)
                p = "{" + p + "},";

            p = p + ArrayToString(playerMailDBData) + ",";
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            // A leading brace marks the base block: its contents go to the base parser, and the
            // text resumes after the first "}," found in the rest.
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

            // ParseArray's out parameter reassigns playerMailDBData even when it returns false.
            if (!ParseArray<M2C_DB_MAIL_DATA>(ref p, out playerMailDBData)) return false;
            return true;
        }
    }
}
