/*
 * Defines a base message that adds a 64-bit login_id to ProtocolBase's members;
 * A2M_DeleteBuildData in this namespace derives from it, so login_id is written ahead of that
 * class's own array. Packing writes the optional 32-bit ID, ProtocolBase's members and then
 * login_id, and unpacking reads the same sequence. In text form login_id is printed in hex after
 * any braced base group, and DefaultParse reads it back with ParseLong.
 */
using System;
using System.Xml.Serialization;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 用于往指定客户端发送信息的命令的基类.
    /// </summary>
    public class ProtocolToClient : ProtocolBase
    {
        /// <summary>
        /// 消息发送目标
        /// </summary>
        public long login_id;

        /// <summary>
        /// Sets ID for plain ProtocolToClient instances; A2M_DeleteBuildData's constructor assigns
        /// its own ID afterwards, since a base constructor runs before the derived one.
        /// </summary>
        public ProtocolToClient()
        {
            ID = ProtocolID.ProtocolToClient;
        }
        /// <summary>
        /// Static, so it cannot be overridden: a derived type gets its own Load only by declaring a
        /// static method hidden with new, as A2M_DeleteBuildData does.
        /// </summary>
        public static ProtocolToClient Load(byte[] UnpackData)
        {
            ProtocolToClient protocol = new ProtocolToClient();
            protocol.Unpack(UnpackData);
            return protocol;
        }
        public static ProtocolToClient Load(string p)
        {
            ProtocolToClient protocol = new ProtocolToClient();
            protocol.Parse(p);
            return protocol;
        }


        #region Default functions:

        /// <summary>
        /// 系统自动生成的打包函数.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if (packID)
            {
                p.PackU32((uint)ID);
            }
            PackMembers(ref p);
            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // login_id is the last field this class writes, so derived members such as
            // A2M_DeleteBuildData's array start right after it.
            packer.Pack_int64(login_id);
        }

        /// <summary>
        /// 系统自动生成的解包函数.
        /// </summary>
        /// <param name="UnpackData">要解包的字节流</param>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)u.GetU32();
            }

            UnpackMembers(ref u);

            UnpackedIndex = u.Index;
        }

        #region Unpack之后,将封装在字节流中的数据取出赋到成员变量中.
        //由于C#中的结构是传值的,所以为防止因结构过大而带来的性能损失,采用在系统自动生成的命令中封装传递函数获得成员变量的值.

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
        }


        #endregion

        #region 系统自动生成的将命令转换成字符串的函数(DebugUse).
        /// <summary>
        /// 系统自动生成的将命令转换成字符串的函数.
        /// </summary>
        public override string DefaultToString()
        {
            string str = base.DefaultToString();

            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }

            // 255 prints as "ff,"; a derived class then wraps this text as "{ff,}," ahead of its
            // own fields.
            str += login_id.ToString("x") + ",";
            return str;
        }
        #endregion

        #region 系统自动生成的将字符串转换成命令的函数

        /// <summary>
        /// 系统自动生成的将字符串转换成命令的函数.
        /// </summary>
        /// <param name="p">字符串</param>
        /// <returns>是否转换成功</returns>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                string str = p.Substring(1);

                if (base.DefaultParse(ref str))
                {
                    int end = str.IndexOf("},");
                    if (end >= 0)
                    {
                        p = str.Substring(end + 2);
                    }
                }
            }
            #region 解析


            // login_id is the only field parsed here; a derived DefaultParse calls this on the
            // text after its opening brace and then skips to the first "}," that follows.
            if (!ParseLong(ref p, ref login_id))
            {
                return false;
            }

            #endregion

            return true;
        }

        #endregion

        #endregion

    }


}
