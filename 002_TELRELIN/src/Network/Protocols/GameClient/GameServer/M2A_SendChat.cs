/*
 * Relays a chat line, adding login_id ahead of the same five chat fields that C2M_SendChat
 * carries. The wire order is login_id, cType, pRCName, pMessage, bExpression, uExpressionXID,
 * which is not the declaration order; packing, unpacking, text output and text parsing all follow
 * the wire order. DefaultPack can prefix the ID and stores the bytes in Data. DefaultUnpack reads
 * the same sequence, then records the reader position.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>   聊天发送. </summary>
    public class M2A_SendChat : ProtocolBase
    {
        public long login_id;
        public byte cType;              //0世界 1工会 2私聊
        public bool bExpression;            //是否是表情
        public uint uExpressionXID;         //表情id
        public string pRCName = string.Empty;           //名字
        public string pMessage = string.Empty;          //聊天内容

    public M2A_SendChat()
    {
        ID = ProtocolID.M2A_SendChat;
    }

    public static M2A_SendChat Load(byte[] UnpackData)
    {
        var _p = new M2A_SendChat();
        _p.Unpack(UnpackData);
        return _p;
    }

    public static M2A_SendChat Load(string p)
    {
        var _p = new M2A_SendChat();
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
        // login_id comes first and the other five fields follow the C2M_SendChat layout;
        // UnpackMembers must read them in this same sequence.
        packer.Pack_int64(login_id); packer.Pack_byte(cType); packer.Pack_string(pRCName);packer.Pack_string(pMessage);packer.Pack_boolean(bExpression);packer.Pack_uint32(uExpressionXID);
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
        // Each read overwrites its field, so a reused instance keeps none of these six values from
        // a previous message.
        login_id = Unpacker.Get_int64(); cType = Unpacker.Get_byte(); pRCName = Unpacker.Get_string();pMessage = Unpacker.Get_string();bExpression = Unpacker.Get_boolean();uExpressionXID = Unpacker.Get_uint32();
    }

    public override string DefaultToString()
    {
        var p = base.DefaultToString();
        if (p != string.Empty)
            p = "{" + p + "},";

        p = p + login_id.ToString("x") + ",";

        // cType is a byte printed in hex: channel value 2 becomes "2,", and values above 9 switch
        // to letters, so 10 becomes "a,".
        p = p + cType.ToString("x") + ",";

        p = p + pRCName + ",";

        p = p + pMessage + ",";

        // bool bExpression
        p = p + (bExpression ? "1" : "0") + ",";
        // Sample output with no base fields: login_id 1, cType 0, name "A", message "hi",
        // bExpression false and uExpressionXID 0 give "1,0,A,hi,0,0,".
        p = p + uExpressionXID.ToString("x") + ",";
        return p;
    }

    public override bool DefaultParse(ref string p)
    {
        // Empty input succeeds and leaves all six fields unchanged.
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

        // Parsing stops at the first field that fails and returns false, leaving the remaining
        // fields at their previous values.
        if (!ParseLong(ref p, ref login_id)) return false;
        if (!ParseByte(ref p, ref cType)) return false;
        if (!ParseString(ref p, ref pRCName)) return false;
        if (!ParseString(ref p, ref pMessage)) return false;
        if (!ParseBool(ref p, ref bExpression)) return false;
        if (!ParseUInt(ref p, ref uExpressionXID)) return false;
        return true;
    }
}
}
