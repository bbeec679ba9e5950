/*
 * Carries a client-to-server request holding two 64-bit ids, lEaterID and lSacrificeID, after the
 * base class's members. Binary packing writes them in that order and unpacking reads them back in
 * the same order, so swapping either pair of lines silently exchanges the two ids. The text form
 * from DefaultToString lists both in lowercase hex, each followed by a comma, and DefaultParse
 * reads them back in that order.
 */
using System.Text;
using TELRELIN.Common;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 特性转移
    /// </summary>
	public class C2M_PeculiarityChange : ProtocolBase
	{
        public C2M_PeculiarityChange()
        {
            ID = ProtocolID.C2M_PeculiarityChange;
        }
        
        public static C2M_PeculiarityChange Load(byte[] UnpackData)
        {
            C2M_PeculiarityChange p = new C2M_PeculiarityChange();
            p.Unpack(UnpackData);
            return p;
        }

        public static C2M_PeculiarityChange Load(string p)
        {
            C2M_PeculiarityChange ret = new C2M_PeculiarityChange();
            ret.Parse(p);
            return ret;
        }


#region 私有方法
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The optional 32-bit ID goes before any member. The unpacking side reads it only
                // when unpackID is true, so both flags must agree.
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);
            
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// lEaterID
        /// </summary>
        public long lEaterID;
        /// <summary>
        /// lSacrificeID
        /// </summary>
        public long lSacrificeID;
        
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lEaterID);
            // lSacrificeID must stay second here and in UnpackMembers, because the binary form
            // carries no field names.
            packer.Pack_int64(lSacrificeID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Storing the unpacker's Index after the last read records how far into the buffer
            // this message's fields reached.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lEaterID = Unpacker.Get_int64();
            lSacrificeID = Unpacker.Get_int64();
        }
        
        public override string DefaultToString()
        {
            StringBuilder result = new StringBuilder(base.DefaultToString());
            if (result.Length > 0)
            {
                result.Insert(0, "{").Append("},");
            }

            result.Append(lEaterID.ToString("x")).Append(",");
            // Ids 10 and 11 print as "a,b,", after the base part if there is one.
            result.Append(lSacrificeID.ToString("x")).Append(",");
            return result.ToString();
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
           
            // A leading '{' signals the wrapped base part. The base parses what follows the brace,
            // then parsing continues after the first "}," in the remaining text.
            if (p[0] == '{')
            {
                string tmp = p.Substring(1);
                if(base.DefaultParse(ref tmp))
                {
                    int length = tmp.IndexOf("},");
                    if(length >= 0)
                    {
                        p = tmp.Substring(length + 2);
                    }
                }
            }
            
            if (!ParseLong(ref p, ref lEaterID))
            {
                return false;
            }
            // Reached only when lEaterID parsed successfully. A failure here still leaves the new
            // lEaterID in place.
            if (!ParseLong(ref p, ref lSacrificeID))
            {
                return false;
            }
            return true;
        }
#endregion 私有方法
	}
}
