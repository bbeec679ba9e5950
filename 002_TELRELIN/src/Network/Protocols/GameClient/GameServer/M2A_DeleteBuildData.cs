/*
 * Sends a character id, lAid, and one DB_BUILD_DATA record in a ProtocolBase message. Packing
 * writes an optional 32-bit ID, then ProtocolBase's members, then lAid as a 64-bit value and the
 * record last; unpacking reads the same sequence back. The debug text form lists the same fields
 * in the same order, hex for lAid and braces around the record, and DefaultParse consumes them one
 * by one from the front of the string.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_DeleteBuildData : ProtocolBase
    {
        //!角色id
        public long lAid;
        /// <summary>
        /// Created up front, so the field holds a record even before one is assigned or unpacked.
        /// </summary>
        public DB_BUILD_DATA dbBuildData = new DB_BUILD_DATA();
        public M2A_DeleteBuildData()
        {
            ID = ProtocolID.M2A_DeleteBuildData;
        }
        /// <summary>
        /// Static factory: the constructor sets ID, then the buffer is passed to Unpack on the new
        /// object.
        /// </summary>
        public static M2A_DeleteBuildData Load(byte[] UnpackData)
        {
            M2A_DeleteBuildData protocol = new M2A_DeleteBuildData();
            protocol.Unpack(UnpackData);
            return protocol;
        }
        public static M2A_DeleteBuildData Load(string p)
        {
            M2A_DeleteBuildData protocol = new M2A_DeleteBuildData();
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

            // The 64-bit lAid precedes the record here and in UnpackMembers; changing one order
            // without the other misreads both fields.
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

            lAid = Unpacker.Get_int64();
            // The record returned by GetProtocolBase replaces the one the field initialiser
            // created.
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

            // A character id of 255 prints as "ff,"; a negative id prints as its two's-complement
            // hex, so -1 becomes "ffffffffffffffff,".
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


            // lAid is read before the record, matching the order DefaultToString writes; a failure
            // in either returns false at once.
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
