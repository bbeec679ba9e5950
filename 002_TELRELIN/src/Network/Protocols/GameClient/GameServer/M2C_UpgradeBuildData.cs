/*
 * Sends one DB_BUILD_DATA record followed by a one-byte result code, cResult, in a ProtocolBase
 * message. Packing writes the optional 32-bit ID, ProtocolBase's members, the record, then
 * cResult, and UnpackMembers, DefaultToString and DefaultParse all keep that record-then-byte
 * order. The nested cType enum lists named result values with byte as its underlying type, the
 * same width as cResult.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_UpgradeBuildData : ProtocolBase
    {
        /// <summary>
        /// With default numbering SUCCES is 0, TIMEUP 1, MONEY 2, ERROR 3 and LEVEL 4; a value can
        /// be stored in cResult by casting, so (byte)cType.MONEY gives 2.
        /// </summary>
        public enum cType : byte
        {
            SUCCES, // 有进度条的在客户端.
            TIMEUP,
            MONEY,
            ERROR,
            LEVEL,
        }
        /// <summary>
        /// Created up front so the field holds a record before any decode assigns one.
        /// </summary>
        public DB_BUILD_DATA dbBuildData = new DB_BUILD_DATA();
        // 结果类型 1字节
        public byte cResult; // 有进度条的在客户端.
        public M2C_UpgradeBuildData()
        {
            ID = ProtocolID.M2C_UpgradeBuildData;
        }
        public static M2C_UpgradeBuildData Load(byte[] UnpackData)
        {
            M2C_UpgradeBuildData protocol = new M2C_UpgradeBuildData();
            protocol.Unpack(UnpackData);
            return protocol;
        }
        public static M2C_UpgradeBuildData Load(string p)
        {
            M2C_UpgradeBuildData protocol = new M2C_UpgradeBuildData();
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
            packer.PackProtocolBase(dbBuildData);
            // cResult comes after the record; UnpackMembers calls Get_byte only once the record is
            // read, so the two must stay in this order.
            packer.Pack_byte(cResult);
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

            dbBuildData = Unpacker.GetProtocolBase<DB_BUILD_DATA>();
            // Read last, so UnpackedIndex ends just past this single byte.
            cResult = Unpacker.Get_byte();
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

            str += "{" + dbBuildData.ToString() + "},";
            // Printed in hex: a result of 3 gives "3," and 10 would give "a,".
            str += cResult.ToString("x") + ",";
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


            // Record first, then cResult, matching DefaultToString; failure of either returns
            // false straight away.
            if (!ParseProtocol<DB_BUILD_DATA>(ref p, out dbBuildData))
            {
                return false;
            }
            // ParseByte fills cResult through a ref parameter, so it keeps its old value unless
            // ParseByte assigns it.
            if (!ParseByte(ref p, ref cResult))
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
