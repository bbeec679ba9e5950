/*
 * Carries one room name, converting it between a binary buffer and a text form. DefaultPack builds
 * a fresh BinaryPacker, optionally writes the 32-bit message ID, then lets PackMembers add the
 * base fields and the name. DefaultUnpack reads the ID only when asked, then reads the same fields
 * in the same order.
 */
using System;
using System.Runtime;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_BattleEnd : ProtocolBase
    {

        /// <summary>
        /// Starts empty rather than null, so a fresh message can pack and print without a null
        /// string.
        /// </summary>
        public string sRoomName = string.Empty;

        public M2A_BattleEnd()
        {
            ID = ProtocolID.M2A_BattleEnd;
        }

        public static M2A_BattleEnd Load(byte[] UnpackData)
        {
            M2A_BattleEnd p = new M2A_BattleEnd();
            p.Unpack(UnpackData);
            return p;
        }

        public static M2A_BattleEnd Load(string p)
        {
            M2A_BattleEnd protocol = new M2A_BattleEnd();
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
            packer.Pack_string(sRoomName);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }

            UnpackMembers(ref unpacker);
            // Stores the reader position after the last field, which includes the ID only when
            // unpackID was true.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            sRoomName = Unpacker.Get_string();
        }

		#region override
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
				p = "{"+p+"},";
			
			// The name is appended as it stands and followed by a comma, so a room named R1 with
			// an empty base part prints as R1,.
			p += sRoomName+",";
			return p;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;

			if (p[0] == '{')
			{
				string pInner = p.Substring(1);
				if (base.DefaultParse(ref pInner))
				{
					int n = pInner.IndexOf("},");
					if (n >= 0)
					{
						p = pInner.Substring(n+2);
					}
				}
			}
			
			if (!ParseString(ref p, ref sRoomName))
				return false;

			return true;
		}
		#endregion
    }
}
