/*
 * Sends a character id, lAid, together with one DB_BUILD_DATA record, in a message built directly
 * on ProtocolBase. The binary layout is an optional 32-bit ID, ProtocolBase's members, the 64-bit
 * lAid, then the record, and UnpackMembers reads them back in exactly that order. DefaultToString
 * and DefaultParse use the same field order in text. Both Load overloads create the instance
 * first, so the constructor has set ID before decoding.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_SaveBuildData : ProtocolBase
    {
        //!角色id
        public long lAid;
        //! 若dbBuildData的eType为END则是从背包拿出(plot为sourceidx)， 否则为修改缓冲区中的建筑数据
        public DB_BUILD_DATA dbBuildData = new DB_BUILD_DATA();
        public A2M_SaveBuildData()
        {
            ID = ProtocolID.A2M_SaveBuildData;
        }
        public static A2M_SaveBuildData Load(byte[] UnpackData)
        {
            A2M_SaveBuildData protocol = new A2M_SaveBuildData();
            protocol.Unpack(UnpackData);
            return protocol;
        }
        public static A2M_SaveBuildData Load(string p)
        {
            A2M_SaveBuildData protocol = new A2M_SaveBuildData();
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
            // Data receives the finished buffer; no sending happens here, so callers read Data
            // after this call.
            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // lAid must stay ahead of the record because UnpackMembers calls Get_int64 before
            // GetProtocolBase.
            packer.Pack_int64(lAid);
            packer.PackProtocolBase(dbBuildData);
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
                // When unpackID is true the value read from the stream replaces the ID the
                // constructor set, cast to ProtocolID as read.
                ID = (ProtocolID)u.GetU32();
            }

            UnpackMembers(ref u);

            // Records where the unpacker stopped, which is how many bytes this message consumed.
            UnpackedIndex = u.Index;
        }

        #region Unpack之后,将封装在字节流中的数据取出赋到成员变量中.
        //由于C#中的结构是传值的,所以为防止因结构过大而带来的性能损失,采用在系统自动生成的命令中封装传递函数获得成员变量的值.

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            lAid = Unpacker.Get_int64();
            dbBuildData = Unpacker.GetProtocolBase<DB_BUILD_DATA>();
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

            // lAid prints in hex, so 4096 becomes "1000,"; the record follows inside its own
            // braces.
            str += lAid.ToString("x") + ",";
            str += "{" + dbBuildData.ToString() + "},";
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


            // Parsing stops at the first field that fails, so a bad lAid leaves dbBuildData
            // unparsed.
            if (!ParseLong(ref p, ref lAid))
            {
                return false;
            }
            if (!ParseProtocol<DB_BUILD_DATA>(ref p, out dbBuildData))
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
