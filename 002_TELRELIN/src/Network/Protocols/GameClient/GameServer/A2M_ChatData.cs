/*
 * Pushes a batch of chat records as a single message whose only payload is an array of DB_CHAT,
 * written after any base class fields. The array starts empty rather than null, so a message
 * packed without assigning it still carries a zero-length array. Packing can prefix the ID, and
 * unpacking reads the same layout back and records where reading stopped. The text form nests the
 * base fields in braces before the array text.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>   聊天数据推送&amp;后台推送. </summary>
    public class A2M_ChatData : ProtocolBase
    {
        public DB_CHAT[] DBChatS = new DB_CHAT[0];

        public A2M_ChatData()
        {
            ID = ProtocolID.A2M_ChatData;
        }

        public static A2M_ChatData Load(byte[] UnpackData)
        {
            var _p = new A2M_ChatData();
            _p.Unpack(UnpackData);
            return _p;
        }

        public static A2M_ChatData Load(string p)
        {
            var _p = new A2M_ChatData();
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
            // PackArray writes the whole array after the base members, and UnpackMembers reads it
            // with GetArray_ProtocolBase<DB_CHAT>, so the element type on both sides has to stay
            // DB_CHAT.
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
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The array read here replaces the field outright, so any earlier contents are
            // dropped.
            DBChatS = Unpacker.GetArray_ProtocolBase<DB_CHAT>();
        }

        public override string DefaultToString()
        {
            var p = base.DefaultToString();
            if (p != string.Empty)
                p = "{" + p + "},";

            // ArrayToString produces the element text, and a single comma follows it as the field
            // separator.
            p = p + ArrayToString(DBChatS) + ",";
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input is accepted and leaves DBChatS as it was.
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

            // ParseArray assigns DBChatS through its out parameter, so the field is overwritten
            // whether or not parsing succeeds.
            if (!ParseArray<DB_CHAT>(ref p, out DBChatS)) return false;
            return true;
        }
    }
}
