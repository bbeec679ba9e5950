/*
 * Requests chat data with four boolean switches and a 64-bit player id. The flags are written
 * first, in the order bSWN, bSWG, bSWS, bSWF, and lCID comes last; UnpackMembers, DefaultToString
 * and DefaultParse keep that same order. Packing can prefix the message ID and puts the bytes in
 * Data, and unpacking reads the same layout and records where it stopped. In text form each flag
 * becomes 1 or 0 and the id is hex, with every value followed by a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>   聊天数据请求. </summary>
    public class C2M_ShowChat : ProtocolBase
    {
        public bool bSWN;           //slow world
        public bool bSWG;            //slow guild
        public bool bSWS;            //slow scene
        public bool bSWF;            //slow faction
        public long lCID;                 //玩家id 私聊打开用

        public C2M_ShowChat()
        {
            ID = ProtocolID.C2M_ShowChat;
        }

        public static C2M_ShowChat Load(byte[] UnpackData)
        {
            var _p = new C2M_ShowChat();
            _p.Unpack(UnpackData);
            return _p;
        }

        public static C2M_ShowChat Load(string p)
        {
            var _p = new C2M_ShowChat();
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
            // Four flag writes come first, then one 64-bit write; reordering the flags here alone
            // would swap their meanings on the receiving side.
            packer.Pack_boolean(bSWN);packer.Pack_boolean(bSWG);packer.Pack_boolean(bSWS);packer.Pack_boolean(bSWF); packer.Pack_int64(lCID);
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
            // The reads mirror the writes one for one, so the four flags must come back in the
            // same sequence or they are assigned to the wrong fields.
            bSWN = Unpacker.Get_boolean(); bSWG = Unpacker.Get_boolean(); bSWS = Unpacker.Get_boolean(); bSWF = Unpacker.Get_boolean(); lCID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            var p = base.DefaultToString();
            if (p != string.Empty)
                p = "{" + p + "},";

            // bool bSWN
            p = p + (bSWN ? "1" : "0") + ",";

            // bool bSWG
            p = p + (bSWG ? "1" : "0") + ",";

            // bool bSWS
            p = p + (bSWS ? "1" : "0") + ",";

            // bool bSWF
            p = p + (bSWF ? "1" : "0") + ",";

            // With no base fields, flags true, false, true, false and an lCID of 26 give
            // "1,0,1,0,1a,"; a negative id prints as its sixteen-digit two's-complement hex.
            p = p + lCID.ToString("x") + ",";
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty text succeeds and keeps all five fields unchanged.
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

            // Flags are parsed in output order; a failure at any of them returns false and skips
            // the remaining fields, including lCID.
            if (!ParseBool(ref p, ref bSWN)) return false;
            if (!ParseBool(ref p, ref bSWG)) return false;
            if (!ParseBool(ref p, ref bSWS)) return false;
            if (!ParseBool(ref p, ref bSWF)) return false;
            if (!ParseLong(ref p, ref lCID)) return false;
            return true;
        }
    }
}
