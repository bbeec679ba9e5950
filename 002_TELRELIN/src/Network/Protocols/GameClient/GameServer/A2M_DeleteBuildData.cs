/*
 * Carries an array of DB_BUILD_DATA records in a message derived from ProtocolToClient, so every
 * encoding also holds that base's login_id ahead of the array. Packing and unpacking share one
 * order: an optional 32-bit ID, the base members, then the array. The text form wraps the base's
 * string in braces before the array, and DefaultParse strips that group before reading the array.
 */
using System;
using System.Xml.Serialization;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_DeleteBuildData : ProtocolToClient
    {
        public DB_BUILD_DATA[] dbBuildData = new DB_BUILD_DATA[0];
        public A2M_DeleteBuildData()
        {
            ID = ProtocolID.A2M_DeleteBuildData;
        }
        /// <summary>
        /// Declared with new to hide ProtocolToClient.Load, so calling it through this type returns
        /// an A2M_DeleteBuildData.
        /// </summary>
        public static new A2M_DeleteBuildData Load(byte[] UnpackData)
        {
            A2M_DeleteBuildData protocol = new A2M_DeleteBuildData();
            protocol.Unpack(UnpackData);
            return protocol;
        }
        public static new A2M_DeleteBuildData Load(string p)
        {
            A2M_DeleteBuildData protocol = new A2M_DeleteBuildData();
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
            // The base writes login_id before the array, and UnpackMembers reads in the same
            // order; reordering either side shifts every later field.
            base.PackMembers(ref packer);
            packer.PackArray(dbBuildData);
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
            dbBuildData = Unpacker.GetArray_ProtocolBase<DB_BUILD_DATA>();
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
                // With login_id 255 and an empty ProtocolBase string the base returns "ff,", which
                // this line turns into "{ff,},".
                str = "{" + str + "},";
            }
            str += ArrayToString(dbBuildData) + ",";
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
            // Empty input is a successful parse that leaves dbBuildData unchanged.
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                string str = p.Substring(1);

                if (base.DefaultParse(ref str))
                {
                    // The first "}," left in str closes the braced group, so p moves past it; if
                    // the base parse fails or none is found, p keeps its leading brace.
                    int end = str.IndexOf("},");
                    if (end >= 0)
                    {
                        p = str.Substring(end + 2);
                    }
                }
            }
            #region 解析


            if (!ParseArray<DB_BUILD_DATA>(ref p, out dbBuildData))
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
