/*
 * Carries an array of DB_CHAT records as its only payload, written after any base class fields.
 * The array starts empty, so packing without assigning it sends a zero-length array instead of
 * failing on null. DefaultPack can prefix the 32-bit ID before the members, and DefaultUnpack
 * reads back the same layout and notes the reader position. The text form places the brace-wrapped
 * base block ahead of the array text.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>   聊天数据请求. </summary>
    public class M2A_Chat : ProtocolBase
    {
        public DB_CHAT[] DBChatS = new DB_CHAT[0];

        public M2A_Chat()
        {
            ID = ProtocolID.M2A_Chat;
        }

        public static M2A_Chat Load(byte[] UnpackData)
        {
            var _p = new M2A_Chat();
            _p.Unpack(UnpackData);
            return _p;
        }

        public static M2A_Chat Load(string p)
        {
            var _p = new M2A_Chat();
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
            // The element type written here must match the DB_CHAT read in UnpackMembers for the
            // array to decode.
            packer.PackArray(DBChatS);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);
            // UnpackedIndex is set after the array is read, so it reflects the bytes taken by
            // every element.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            DBChatS = Unpacker.GetArray_ProtocolBase<DB_CHAT>();
        }

        public override string DefaultToString()
        {
            var p = base.DefaultToString();
            if (p != string.Empty)
                p = "{" + p + "},";

            // The array text from ArrayToString is followed by one comma, the same separator used
            // after every other field type.
            p = p + ArrayToString(DBChatS) + ",";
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

            // Because of the out parameter, DBChatS is reassigned even when ParseArray reports
            // failure.
            if (!ParseArray<DB_CHAT>(ref p, out DBChatS)) return false;
            return true;
        }
    }
}
