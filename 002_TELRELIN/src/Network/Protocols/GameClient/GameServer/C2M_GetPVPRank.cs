/*
 * Defines a message tagged ProtocolID.C2M_GetPVPRank that has no fields of its own beyond those of
 * ProtocolBase. Load(byte[]) builds an instance from bytes through Unpack, and Load(string) builds
 * one from text through Parse. DefaultPack and DefaultUnpack are the binary half, DefaultToString
 * and DefaultParse are the text half, and each hands the field work to the base class.
 */
using TELRELIN.Network.Structs;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_GetPVPRank : ProtocolBase
	{

        public C2M_GetPVPRank()
        {
            // The ID is set at construction, so when DefaultPack runs with packID true the buffer
            // opens with this value as a 32-bit unsigned number.
            ID = ProtocolID.C2M_GetPVPRank;
        }

        public static C2M_GetPVPRank Load(byte[] UnpackData)
        {
            C2M_GetPVPRank protocol = new C2M_GetPVPRank();
            protocol.Unpack(UnpackData);

            return protocol;
        }

        public static C2M_GetPVPRank Load(string p)
        {
            C2M_GetPVPRank protocol = new C2M_GetPVPRank();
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
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Records where the reader stopped, which is the byte position just past the last
            // field read.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";

            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            // The do-while(false) is a block that break can leave early. If the base text can't be
            // parsed, or no "}," closes it, p keeps its original value.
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

            return true;
        }

	}//end class C2M_GetPVPRank : ProtocolBase
}
