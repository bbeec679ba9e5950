/*
 * Returns the result of a chat send as a 64-bit lAid followed by a 32-bit nResult. DefaultPack can
 * write the ID as an unsigned 32-bit prefix, then the base fields and these two values.
 * DefaultUnpack reads them back in that order and stores the reader position in UnpackedIndex. The
 * text form is the brace-wrapped base block, if any, then both numbers in hex, each ending in a
 * comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>   聊天发送. </summary>
    public class A2M_SendChat : ProtocolBase
    {
        public long lAid;                       //a服标识
        public int nResult;             //返回结果 0成功 其他填充异常

        public A2M_SendChat()
        {
            ID = ProtocolID.A2M_SendChat;
        }

        public static A2M_SendChat Load(byte[] UnpackData)
        {
            var _p = new A2M_SendChat();
            _p.Unpack(UnpackData);
            return _p;
        }

        public static A2M_SendChat Load(string p)
        {
            var _p = new A2M_SendChat();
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
            // lAid is written before nResult; swapping them here without swapping them in
            // UnpackMembers would read the 64-bit value into the 32-bit field and misalign the
            // rest.
            packer.Pack_int64(lAid); packer.Pack_int32(nResult);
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
            lAid = Unpacker.Get_int64(); nResult = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            var p = base.DefaultToString();
            if (p != string.Empty)
                p = "{" + p + "},";

            p = p + lAid.ToString("x") + ",";

            // nResult is an int printed in hex, so a result of 10 appears as "a," and -1 as
            // "ffffffff,".
            p = p + nResult.ToString("x") + ",";
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty text succeeds without changing lAid or nResult.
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

            // If lAid fails to parse, nResult is not attempted and keeps its old value.
            if (!ParseLong(ref p, ref lAid)) return false;
            if (!ParseInt(ref p, ref nResult)) return false;
            return true;
        }
    }
}
