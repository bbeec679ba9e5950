/*
 * Defines a message tagged ProtocolID.M2C_StartPVPFight that carries a player ID, a room name, a
 * server IP string, a port, a one-byte result and the player's DB_PVP_DATA record. PackMembers,
 * UnpackMembers, DefaultToString and DefaultParse all use one order: ID, room name, IP, port,
 * result, then the nested record. That order puts pIP before wPort, unlike the field declarations,
 * so a new field has to follow the methods' order.
 */
using TELRELIN.Network.Structs;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_StartPVPFight : ProtocolBase
	{

        public long LoginID;               // Player ID
        public string sRoomName = string.Empty;        // 房间名称
        /// <summary>
        /// Sixteen bits, so values run from 0 to 65535. It is packed with Pack_uint16 after the IP
        /// string.
        /// </summary>
        public ushort wPort = 0;                   // 房间映射端口
        public string pIP = string.Empty;                // 对战服务器IP
        /// <summary>
        /// Defaults to 0 and is packed as one byte after the port.
        /// </summary>
        public byte cResult = 0;

        public DB_PVP_DATA PlayerPVPData = new DB_PVP_DATA();

        public M2C_StartPVPFight()
        {
            ID = ProtocolID.M2C_StartPVPFight;
        }

        public static M2C_StartPVPFight Load(byte[] UnpackData)
        {
            M2C_StartPVPFight protocol = new M2C_StartPVPFight();
            protocol.Unpack(UnpackData);

            return protocol;
        }

        public static M2C_StartPVPFight Load(string p)
        {
            M2C_StartPVPFight protocol = new M2C_StartPVPFight();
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

            packer.Pack_int64(LoginID);
            packer.Pack_string(sRoomName);
            packer.Pack_string(pIP);
            packer.Pack_uint16(wPort);
            packer.Pack_byte(cResult);
            // The nested record is packed with false, matching GetProtocolBase<DB_PVP_DATA>(false)
            // in UnpackMembers, so both calls have to change together.
            packer.PackProtocolBase(PlayerPVPData, false);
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
            sRoomName = Unpacker.Get_string();
            pIP = Unpacker.Get_string();
            wPort = Unpacker.Get_uint16();
            cResult = Unpacker.Get_byte();
            PlayerPVPData = Unpacker.GetProtocolBase<DB_PVP_DATA>(false);
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";

            str += LoginID.ToString("x") + ",";
            str += sRoomName + ",";
            str += pIP + ",";
            // The port prints in hex, so port 8080 appears as "1f90,".
            str += wPort.ToString("x") + ",";
            str += cResult.ToString("x") + ",";
            str += "{" + PlayerPVPData.ToString() + "},";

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

            if (!ParseLong(ref p, ref LoginID))
                return false;
            if (!ParseString(ref p, ref sRoomName))
                return false;
            if (!ParseString(ref p, ref pIP))
                return false;
            // ParseUShort reads the port from the slot where DefaultToString wrote it, after the
            // IP and before the result byte.
            if (!ParseUShort(ref p, ref wPort))
                return false;
            if (!ParseByte(ref p, ref cResult))
                return false;
            // This last step replaces PlayerPVPData through out; if it fails, the earlier fields
            // are already set.
            if (!ParseProtocol<DB_PVP_DATA>(ref p, out PlayerPVPData))
                return false;

            return true;
        }

	}//end class M2C_StartPVPFight : ProtocolBase
}
