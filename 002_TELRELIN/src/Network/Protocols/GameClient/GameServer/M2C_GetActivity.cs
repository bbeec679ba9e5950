#region Header
/*
 *	File Name:              M2C_GetActivity.cs
 *	Description:            回应获取正在进行的活动
 */
#endregion

#region Using
using System.IO;
using System;
using System.Xml.Serialization;
using TELRELIN.UnityFrame.LocalStore;
#endregion

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    // C2M_GetActivity类
    public class C2M_GetActivity : ProtocolBase
    {
        // 构造函数
        public C2M_GetActivity()
        {
            // C2M_GetActivity has no fields of its own, so its packed form is the optional ID
            // followed by whatever ProtocolBase.PackMembers writes.
            ID = ProtocolID.C2M_GetActivity;
        }

        // 重写的Load和Parse方法
        public static C2M_GetActivity Load(byte[] UnpackData)
        {
            C2M_GetActivity pks = new C2M_GetActivity();

            pks.Unpack(UnpackData);

            return pks;
        }

        public static C2M_GetActivity Load(string p)
        {
            C2M_GetActivity pks = new C2M_GetActivity();

            pks.Parse(p);

            return pks;
        }

        // ProtocolBase类虚成员重载入口
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // The ID is written only when packID is true, and the receiver must unpack with the
            // same setting.
            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            //打包成员到packer中
            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        // ProtocolBase类虚成员重载入口
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Nothing is added after the base members, so UnpackMembers reads only the base part
            // as well.
            base.PackMembers(ref packer);
        }

        // ProtocolBase类虚成员重载入口
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }

            //从unpacker中解包到成员中
            UnpackMembers(ref unpacker);

            // Records where this message's bytes end in the buffer.
            UnpackedIndex = unpacker.Index;
        }

        // ProtocolBase类虚成员重载入口
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        // ProtocolBase类虚成员重载入口
        public override string DefaultToString()
        {
            string str = base.DefaultToString();

            if (str != string.Empty)
                str = "{" + str + "}" + ",";

            // With an empty base part this returns an empty string, which DefaultParse accepts
            // without changing anything.
            return str;
        }

        // ProtocolBase类虚成员重载入口
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            //分离出基类的解析部分
            if (p[0] == '{')
            {
                string rp = p.Substring(1);
                if (base.DefaultParse(ref rp))
                {
                    int n = rp.IndexOf("},");
                    if (n >= 0)
                    {
                        p = rp.Substring(n + 2);
                    }
                }
            }

            // Returns true whether or not a base part was found, since there are no fields of its
            // own to check.
            return true;
        }

    }
    // M2C_GetActivity类
    public class M2C_GetActivity : ProtocolBase
    {
        /// <summary>
        /// Packed as a signed 64-bit value ahead of the activity array and printed in hex.
        /// </summary>
        public long now = 0;

        /// <summary>
        /// Each element is a complete DB_ACTIVITY_DATA record, nested in both the packed and the
        /// text forms. The array starts empty, not null.
        /// </summary>
        public DB_ACTIVITY_DATA[] activityData = new DB_ACTIVITY_DATA[0];

        // 构造函数
        public M2C_GetActivity()
        {
            ID = ProtocolID.M2C_GetActivity;
        }

        // 重写的Load和Parse方法
        public static M2C_GetActivity Load(byte[] UnpackData)
        {
            M2C_GetActivity pks = new M2C_GetActivity();
            
            pks.Unpack(UnpackData);
            
            return pks;
        }
        
        public static M2C_GetActivity Load(string p)
        {
            M2C_GetActivity pks = new M2C_GetActivity();
            
            pks.Parse(p);
            
            return pks;
        }

        // ProtocolBase类虚成员重载入口
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            
            // The optional ID prefix must match the unpackID choice on the reading side.
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            
            //打包成员到packer中
            PackMembers(ref packer);
            
            Data = packer.GetBuffer();
        }

        // ProtocolBase类虚成员重载入口
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // now is written before the array, so a reader must take the 64-bit value first;
            // UnpackMembers does the same.
            packer.Pack_int64(now);
            packer.PackArray(activityData);
        }

        // ProtocolBase类虚成员重载入口
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }

            //从unpacker中解包到成员中
            UnpackMembers(ref unpacker);
            
            // Records where this message's bytes end, after the last nested activity record.
            UnpackedIndex = unpacker.Index;
        }

        // ProtocolBase类虚成员重载入口
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            now = Unpacker.Get_int64();
            // Elements are created as DB_ACTIVITY_DATA through GetArray_ProtocolBase, and the
            // result replaces the previous array.
            activityData = Unpacker.GetArray_ProtocolBase<DB_ACTIVITY_DATA>();
        }

        // ProtocolBase类虚成员重载入口
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            
            if ( str != string.Empty )
                str = "{" + str + "}" + ",";				

            str += now.ToString("x") + ",";
            // The array text comes from ArrayToString and is followed by one comma, placed after
            // now, where DefaultParse reads it back.
            str += ArrayToString(activityData) + ",";
            return str;
        }

        // ProtocolBase类虚成员重载入口
        public override bool DefaultParse(ref string p)
        {
            // Empty text counts as success and leaves now and activityData unchanged.
            if ( p == string.Empty )
                return true;
            
            //分离出基类的解析部分
            if ( p[0] == '{' )
            {
                // Skips past a {base}, prefix when the base parser accepts it.
                string rp = p.Substring(1);
                if( base.DefaultParse(ref rp) )
                {
                    int n = rp.IndexOf("},");
                    if ( n >= 0 )
                    {
                        p = rp.Substring(n+2);
                    }
                }
            }


            if (!ParseLong(ref p, ref now))                                    return false;
            // Because ParseArray takes an out parameter, activityData is always assigned on this
            // call, replacing the previous array.
            if (!ParseArray(ref p, out activityData))                           return false;
            return true;
        }
    }
}
