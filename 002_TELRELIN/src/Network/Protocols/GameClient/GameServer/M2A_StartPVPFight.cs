/*
 * Defines a message tagged ProtocolID.M2A_StartPVPFight that carries a player ID, hero unique IDs,
 * an invited player's ID and a name as strings, a map ID, and a full DB_PVP_DATA record. The
 * record is nested: PackMembers writes it through PackProtocolBase and UnpackMembers reads it with
 * GetProtocolBase, both with false. In text the record is wrapped in braces and read back with
 * ParseProtocol. The wire order differs from the order of the field declarations, so the pack,
 * unpack, ToString and Parse methods define the format, not the declarations.
 */
using TELRELIN.Network.Structs;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_StartPVPFight : ProtocolBase
	{
        public long LoginID;   // Player ID

        public string pInviteId = string.Empty;  //被邀请的玩家ID
        public string pName = string.Empty;   // 昵称发起者

        public long[] lHeroUIDs = new long[0]; //出战英雄

        public uint MapID; //地图ID

        /// <summary>
        /// Starts as an empty record rather than null; unpacking or parsing puts another instance
        /// in its place.
        /// </summary>
        public DB_PVP_DATA PlayerPVPData = new DB_PVP_DATA();


        public M2A_StartPVPFight()
        {
            ID = ProtocolID.M2A_StartPVPFight;
        }

        public static M2A_StartPVPFight Load(byte[] UnpackData)
        {
            M2A_StartPVPFight protocol = new M2A_StartPVPFight();
            protocol.Unpack(UnpackData);

            return protocol;
        }

        public static M2A_StartPVPFight Load(string p)
        {
            M2A_StartPVPFight protocol = new M2A_StartPVPFight();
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
            // The hero array goes out before the two strings even though it is declared after
            // them, and UnpackMembers and DefaultParse follow this same order.
            packer.PackArray(lHeroUIDs);
            packer.Pack_string(pInviteId);
            packer.Pack_string(pName);
            packer.Pack_uint32(MapID);
            // The nested record is packed with false, matching the false passed to GetProtocolBase
            // in UnpackMembers. The two flags have to stay equal for the record's bytes to be read
            // as they were written.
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
            lHeroUIDs = Unpacker.GetArray_int64();
            pInviteId = Unpacker.Get_string();
            pName = Unpacker.Get_string();
            MapID = Unpacker.Get_uint32();
            PlayerPVPData = Unpacker.GetProtocolBase<DB_PVP_DATA>(false);
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";

            str += LoginID.ToString("x") + ",";
            str += ArrayToString(lHeroUIDs) + ",";
            str += pInviteId + ",";
            str += pName + ",";
            str += MapID.ToString("x") + ",";
            // The nested record's text goes inside braces with a trailing comma, the same wrapping
            // used for the base part above.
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

            if (!ParseArray(ref p, out lHeroUIDs))
                return false;

            if (!ParseString(ref p, ref pInviteId))
                return false;
			if (!ParseString(ref p, ref pName))
                return false;

            if (!ParseUInt(ref p, ref MapID))
                return false;
            // ParseProtocol assigns PlayerPVPData through out, so the old record is replaced
            // whether or not parsing succeeds.
            if (!ParseProtocol<DB_PVP_DATA>(ref p, out PlayerPVPData))
                return false;

            return true;
        }

	}//end class M2A_StartPVPFight : ProtocolBase
}
