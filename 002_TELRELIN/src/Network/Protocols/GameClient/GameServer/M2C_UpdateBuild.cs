/*
 * Sends a batch of DB_BUILD_DATA records, BuildDataS, in a ProtocolBase message with the same
 * layout as A2M_UpdateBuild: optional 32-bit ID, ProtocolBase's members, then the array. The
 * binary and text paths each handle the base part before the array, so the base call in each
 * override must stay first.
 */
using System;
using System.Xml.Serialization;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_UpdateBuild : ProtocolBase
    {
        /// <summary>
        /// Empty rather than null until records are assigned or decoded.
        /// </summary>
        public DB_BUILD_DATA[] BuildDataS = new DB_BUILD_DATA[0];
        public M2C_UpdateBuild()
        {
            ID = ProtocolID.M2C_UpdateBuild;
        }
        public static M2C_UpdateBuild Load(byte[] UnpackData)
        {
            M2C_UpdateBuild protocol = new M2C_UpdateBuild();
            protocol.Unpack(UnpackData);
            return protocol;
        }
        /// <summary>
        /// Creates the message from debug text by passing it to Parse on a fresh instance.
        /// </summary>
        public static M2C_UpdateBuild Load(string p)
        {
            M2C_UpdateBuild protocol = new M2C_UpdateBuild();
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
                // The ID prefix is optional; DefaultUnpack must be given the same choice through
                // unpackID, or the first four bytes are misread.
                p.PackU32((uint)ID);
            }
            PackMembers(ref p);
            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The array is written after ProtocolBase's members, the position UnpackMembers reads
            // it from.
            packer.PackArray(BuildDataS);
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
            // The decoded array replaces BuildDataS; it is not merged with the records already
            // there.
            BuildDataS = Unpacker.GetArray_ProtocolBase<DB_BUILD_DATA>();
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
                // The base text is bracketed so DefaultParse can find where it ends by the first
                // "}," that follows it.
                str = "{" + str + "},";
            }
            str += ArrayToString(BuildDataS) + ",";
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
            // Empty input returns true straight away and leaves BuildDataS as it was.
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


            // ParseArray assigns BuildDataS through its out parameter whether or not it succeeds,
            // so a false result may still leave the field changed.
            if (!ParseArray<DB_BUILD_DATA>(ref p, out BuildDataS))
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
