/*
 * Forwards a player authentication request with a login session id, the client endpoint id and the
 * account name. On the wire the order is login_id, account, EndPointID, which is not the
 * declaration order, and every serializer method in the class follows the wire order. DefaultPack
 * can write the ID first and keeps the bytes in Data. DefaultUnpack reads the same fields back and
 * records the reader position.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_PlayerAuth : ProtocolBase
    {
        public long login_id;               // 玩家登录session ID
        public UInt64 EndPointID;           // 服务端指定某个客户端的管道ID
        public string account = string.Empty;           // 玩家账户

    public M2A_PlayerAuth()
    {
        ID = ProtocolID.M2A_PlayerAuth;
    }

    public static M2A_PlayerAuth Load(byte[] UnpackData)
    {
        var _p = new M2A_PlayerAuth();
        _p.Unpack(UnpackData);
        return _p;
    }

    public static M2A_PlayerAuth Load(string p)
    {
        var _p = new M2A_PlayerAuth();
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
        // account sits between the two 64-bit ids; moving it here without moving it in
        // UnpackMembers would make the string read start at the wrong byte.
        packer.Pack_int64(login_id); packer.Pack_string(account); packer.Pack_uint64(EndPointID);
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
        login_id = Unpacker.Get_int64(); account = Unpacker.Get_string(); EndPointID = Unpacker.Get_uint64();
    }

    public override string DefaultToString()
    {
        var p = base.DefaultToString();
        if (p != string.Empty)
            p = "{" + p + "},";

        p = p + login_id.ToString("x") + ",";

        // The account is written without hex formatting or escaping, unlike the numeric fields
        // around it.
        p = p + account + ",";

        // For example, login_id 16, account "abc" and EndPointID 255 with no base fields give
        // "10,abc,ff,".
        p = p + EndPointID.ToString("x") + ",";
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

        // The parse order matches the text order above; a failed step returns false and leaves the
        // later fields as they were.
        if (!ParseLong(ref p, ref login_id)) return false;
        if (!ParseString(ref p, ref account)) return false;
        if (!ParseULong(ref p, ref EndPointID)) return false;
        return true;
    }
}
}
