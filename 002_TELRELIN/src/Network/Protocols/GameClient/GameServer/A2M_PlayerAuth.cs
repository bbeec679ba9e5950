/*
 * Reports the result of a player authentication: a success flag, the login id, the 64-bit endpoint
 * id naming the client connection, and the player's stored data as a nested PlayerDBData message.
 * Packing writes these after the base fields in exactly that order, and unpacking reads them in
 * the same order, so the two member methods must change together. The text form prints the flag as
 * 1 or 0, the ids as hex and the nested record inside braces.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_PlayerAuth : ProtocolBase
    {
        public bool is_succeeded;           // 操作是否成功
        public long login_id;               // 玩家登录ID
        public UInt64 EndPointID;           // 服务端指定某个客户端的管道ID
        public PlayerDBData  playerDBData;        // 玩家的DB数据
        public A2M_PlayerAuth()
        {
            ID = ProtocolID.A2M_PlayerAuth;
        }

        public static A2M_PlayerAuth Load(byte[] UnpackData)
        {
            var _p = new A2M_PlayerAuth();
            _p.Unpack(UnpackData);
            return _p;
        }

        public static A2M_PlayerAuth Load(string p)
        {
            var _p = new A2M_PlayerAuth();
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
            // playerDBData goes last. Packing here and reading in UnpackMembers both pass false to
            // the nested-message calls, and the two flags have to agree for the bytes to line up.
            packer.Pack_boolean(is_succeeded); packer.Pack_int64(login_id); packer.Pack_uint64(EndPointID); packer.PackProtocolBase(playerDBData, false);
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
            // The value from GetProtocolBase<PlayerDBData> replaces whatever reference
            // playerDBData held before.
            is_succeeded = Unpacker.Get_boolean(); login_id = Unpacker.Get_int64(); EndPointID = Unpacker.Get_uint64(); playerDBData = Unpacker.GetProtocolBase<PlayerDBData>(false);
        }

        public override string DefaultToString()
        {
            var p = base.DefaultToString();
            if (p != string.Empty)
                p = "{" + p + "},";

            // bool is_succeeded
            p = p + (is_succeeded ? "1" : "0") + ",";

            p = p + login_id.ToString("x") + ",";

            // EndPointID is unsigned, so its hex text never carries a sign: 4096 becomes "1000,".
            p = p + EndPointID.ToString("x") + ",";

            // String concatenation turns a null playerDBData into an empty string, which gives
            // "{}," rather than an exception.
            p = p + "{" + playerDBData + "},";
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

            // Fields are parsed in the order DefaultToString wrote them; the first failure returns
            // false and leaves the later fields untouched.
            if (!ParseBool(ref p, ref is_succeeded)) return false;
            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseULong(ref p, ref EndPointID)) return false;
            if (!ParseProtocol<PlayerDBData>(ref p, out playerDBData)) return false;
            return true;
        }
    }
}
