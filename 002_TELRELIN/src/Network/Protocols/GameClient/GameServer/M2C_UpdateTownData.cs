/*
 * Defines a message tagged ProtocolID.M2C_UpdateTownData whose only content of its own is a nested
 * DB_TOWN_DATA record. In binary form the record is written through PackProtocolBase with false
 * after the base fields and read with GetProtocolBase<DB_TOWN_DATA>(false). In text form its
 * ToString output is wrapped in braces and read back with ParseProtocol.
 */
using TELRELIN.Network.Structs;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UpdateTownData : ProtocolBase
	{

        /// <summary>
        /// Starts as an empty record rather than null; unpacking and parsing assign another object.
        /// </summary>
        public DB_TOWN_DATA dbTownData = new DB_TOWN_DATA(); //城镇数据；

        public M2C_UpdateTownData()
        {
            ID = ProtocolID.M2C_UpdateTownData;
        }

        public static M2C_UpdateTownData Load(byte[] UnpackData)
        {
            M2C_UpdateTownData protocol = new M2C_UpdateTownData();
            protocol.Unpack(UnpackData);

            return protocol;
        }

        public static M2C_UpdateTownData Load(string p)
        {
            M2C_UpdateTownData protocol = new M2C_UpdateTownData();
            protocol.Parse(p);

            return protocol;
        }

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
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // Pack and unpack both pass false, and keeping them equal keeps the record's bytes
            // readable after the base fields.
            packer.PackProtocolBase(dbTownData, false);
        }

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
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // The record is read right after the base fields, with no other values between them.
            dbTownData = Unpacker.GetProtocolBase<DB_TOWN_DATA>(false);
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";

            // Braces around the record's text and a trailing comma give the form "{...},".
            str += "{" + dbTownData.ToString() + "},";

            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string sub = p.Substring(1);
                do
                {
                    if (!base.DefaultParse(ref sub))
                        break;

                    int EndIndex = sub.IndexOf("},");
                    if (EndIndex < 0)
                        break;

                    p = sub.Substring(EndIndex + 2);
                }
                while (false);
            }

            // With no fields before it, the record's text starts right after any braced base part,
            // and a false from ParseProtocol is passed straight back.
            if (!ParseProtocol<DB_TOWN_DATA>(ref p, out dbTownData))
                return false;


            return true;
        }


    }//end class M2C_UpdateTownData : ProtocolBase
}
