/*
 * Defines a message tagged ProtocolID.M2A_GetPVPRank that carries one 64-bit player ID after the
 * base class's fields. Load(byte[]) turns bytes into an instance through Unpack, and Load(string)
 * turns text into one through Parse. DefaultPack, DefaultUnpack, DefaultToString and DefaultParse
 * each handle the ID in the same single slot.
 */
using TELRELIN.Network.Structs;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_GetPVPRank : ProtocolBase
	{
        public long LoginID;   // Player ID

        public M2A_GetPVPRank()
        {
            ID = ProtocolID.M2A_GetPVPRank;
        }

        public static M2A_GetPVPRank Load(byte[] UnpackData)
        {
            M2A_GetPVPRank protocol = new M2A_GetPVPRank();
            protocol.Unpack(UnpackData);

            return protocol;
        }

        public static M2A_GetPVPRank Load(string p)
        {
            M2A_GetPVPRank protocol = new M2A_GetPVPRank();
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
            // Data is replaced by the new buffer on each call, since a fresh packer is made every
            // time.
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(LoginID);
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

            LoginID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";

            // A player ID of 255 prints as "ff,"; a negative ID prints as its 16-digit
            // two's-complement hex.
            str += LoginID.ToString("x") + ",";

            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            // Only a leading '{' means a base-class part is present; otherwise p is parsed
            // directly as this class's fields.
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

            // Returns false if the ID can't be read. An empty p has already returned true above
            // and leaves LoginID unchanged.
            if (!ParseLong(ref p, ref LoginID))
                return false;

            return true;
        }

	}//end class M2A_GetPVPRank : ProtocolBase
}
