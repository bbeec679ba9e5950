/*
 * Returns chat data to the client as an array of CHAT_DATA records after any base class fields.
 * The array starts empty, so packing an unassigned message writes a zero-length array. DefaultPack
 * can prefix the ID and keeps the bytes in Data, while DefaultUnpack reads the same layout,
 * replaces the array and records the reader position. DefaultToString wraps any base text in
 * braces, then appends the array text and a comma, and DefaultParse reads them back in that order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>   数据返回. </summary>
    public class M2C_ShowChat : ProtocolBase
    {
        public CHAT_DATA[] ChatDataS = new CHAT_DATA[0];

        public M2C_ShowChat()
        {
            ID = ProtocolID.M2C_ShowChat;
        }

        public static M2C_ShowChat Load(byte[] UnpackData)
        {
            var _p = new M2C_ShowChat();
            _p.Unpack(UnpackData);
            return _p;
        }

        public static M2C_ShowChat Load(string p)
        {
            var _p = new M2C_ShowChat();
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
            // CHAT_DATA here must match the type that GetArray_ProtocolBase reads in
            // UnpackMembers.
            packer.PackArray(ChatDataS);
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
            ChatDataS = Unpacker.GetArray_ProtocolBase<CHAT_DATA>();
        }

        public override string DefaultToString()
        {
            var p = base.DefaultToString();
            // Base text appears only when it is non-empty; an empty base gives output that begins
            // directly with the array text.
            if (p != string.Empty)
                p = "{" + p + "},";

            p = p + ArrayToString(ChatDataS) + ",";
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
                    // Only the first "}," after the brace is treated as the end of the base block.
                    if (index >= 0)
                        p = pp.Substring(index + 2);
                }
            }

            // ChatDataS is reassigned through the out parameter whether or not ParseArray
            // succeeds.
            if (!ParseArray<CHAT_DATA>(ref p, out ChatDataS)) return false;
            return true;
        }
    }
}
