/*
 * Returns a chat send result to the client as a single 32-bit nResult after any base fields.
 * DefaultPack can prefix the ID and stores the buffer in Data. DefaultUnpack reads the ID when
 * asked, then the base fields and nResult, and keeps the reader position in UnpackedIndex. The
 * text form is the brace-wrapped base block, if any, then nResult in hex with a trailing comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>   M2C聊天发送. </summary>
    public class M2C_SendChat : ProtocolBase
    {
        public int nResult;          //返回结果 0成功 其他填充异常

        public M2C_SendChat()
        {
            ID = ProtocolID.M2C_SendChat;
        }

        public static M2C_SendChat Load(byte[] UnpackData)
        {
            var _p = new M2C_SendChat();
            _p.Unpack(UnpackData);
            return _p;
        }

        public static M2C_SendChat Load(string p)
        {
            var _p = new M2C_SendChat();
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
            // nResult is the only field, so the payload after the base members is one 32-bit
            // integer.
            packer.Pack_int32(nResult);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);
            // UnpackedIndex is taken after nResult, so it covers the optional ID, the base members
            // and this field.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            nResult = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            var p = base.DefaultToString();
            if (p != string.Empty)
                p = "{" + p + "},";

            // Hex output: a result of 0 gives "0,", 16 gives "10,", and a negative code such as -2
            // gives "fffffffe,".
            p = p + nResult.ToString("x") + ",";
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty text returns true and keeps the current nResult.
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

            if (!ParseInt(ref p, ref nResult)) return false;
            return true;
        }
    }
}
