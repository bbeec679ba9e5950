/*
 * Carries an array of M2C_DB_MAIL_DATA entries as a message with a binary form and a text form.
 * The Load overloads build an instance from bytes or text. In each form the base class members
 * come first and then the array. The array starts empty, and each unpack or parse replaces it with
 * a new array instead of filling the old one.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ReadMailList : ProtocolBase
    {
        /// <summary>
        /// An empty starting array lets a new instance be packed or printed without the array being
        /// null.
        /// </summary>
        public M2C_DB_MAIL_DATA[] mMailS = new M2C_DB_MAIL_DATA[0];

        public M2C_ReadMailList()
        {
            ID = ProtocolID.M2C_ReadMailList;
        }

        // for memory protocol
        public static M2C_ReadMailList Load(byte[] UnpackData)
        {
            M2C_ReadMailList protocol = new M2C_ReadMailList();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        // for debug protocol
        public static M2C_ReadMailList Load(string p)
        {
            M2C_ReadMailList protocol = new M2C_ReadMailList();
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
            // The whole array goes through PackArray. UnpackMembers reads it back with
            // GetArray_ProtocolBase using the same element type.
            packer.PackArray(mMailS);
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

            // Stores the unpacker's Index after every entry in the array has been read.
            UnpackedIndex = unpacker.Index;
        }

        // Unpack members.
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The type argument gives the element type to build for each entry that is read.
            mMailS = Unpacker.GetArray_ProtocolBase<M2C_DB_MAIL_DATA>();
        }

        public override String DefaultToString()
        {
            string Content = base.DefaultToString();
            if (Content != String.Empty) Content = "{" + Content + "},";
            Content += ArrayToString(mMailS) + ",";
            return Content;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string keeps the current array and returns true.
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
            // Because the argument is out, mMailS is always reassigned here, whatever the parse
            // returns.
            if (!ParseArray<M2C_DB_MAIL_DATA>(ref p, out mMailS)) return false;
            return true;
        }
    }
}
