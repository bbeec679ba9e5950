/*
 * Carries an array of 64-bit values, lUniqueIDS, as a message that can be packed to bytes or
 * printed as text and read back. The Load overloads build an instance from either form. The base
 * class members come first in both forms, followed by the array. The array field starts as an
 * empty array and is replaced by each unpack or parse.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ReadMailList : ProtocolBase
    {
        /// <summary>
        /// Starting with an empty array means a new instance can be packed or printed without the
        /// array being null.
        /// </summary>
        public long[] lUniqueIDS = new long[0];

        public C2M_ReadMailList()
        {
            ID = ProtocolID.C2M_ReadMailList;
        }

        // for memory protocol
        public static C2M_ReadMailList Load(byte[] UnpackData)
        {
            C2M_ReadMailList protocol = new C2M_ReadMailList();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        // for debug protocol
        public static C2M_ReadMailList Load(string p)
        {
            C2M_ReadMailList protocol = new C2M_ReadMailList();
            protocol.Parse(p);
            return protocol;
        }

        // Pack members.
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        // Pack members.
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The whole array is handed to PackArray in one call. UnpackMembers reads it back with
            // GetArray_int64.
            packer.PackArray(lUniqueIDS);
        }

        // Unpack members.
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }

            UnpackMembers(ref unpacker);

            UnpackedIndex = unpacker.Index;
        }

        // Unpack members.
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The field is replaced by the array that was read, not filled in place.
            lUniqueIDS = Unpacker.GetArray_int64();
        }

        public override String DefaultToString()
        {
            string Content = base.DefaultToString();
            if (Content != String.Empty) Content = "{" + Content + "},";
            // ArrayToString produces the text form of the array. ParseArray in DefaultParse reads
            // that form back.
            Content += ArrayToString(lUniqueIDS) + ",";
            return Content;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty text returns true and keeps the current array.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                string strTmp = p.Substring(1);
                if (base.DefaultParse(ref strTmp))
                {
                    int index = strTmp.IndexOf("},");
                    if (index >= 0)
                    {
                        p = strTmp.Substring(index + 2);
                    }
                }
            }
            // Because the argument is out, lUniqueIDS is always reassigned here, even when the
            // parse returns false.
            if (!ParseArray(ref p, out lUniqueIDS)) return false;
            return true;
        }
    }
}
