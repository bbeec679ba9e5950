/*
 * Holds a player's PVP record as a message tagged ProtocolID.DB_PVP_DATA: account ID, name, a chat
 * picture ID, score, starting hero IDs, win and loss counts, a win streak, a status and an update
 * time. Besides the usual binary and text conversion, the record is nested inside
 * M2A_StartPVPFight and M2C_StartPVPFight, which pack it with a false flag. Create builds a fresh
 * record with zeroed counters, status ON and an update time two hours ahead of local now. The
 * class also declares a set of integer constants for PVP scoring and bonuses.
 */
using TELRELIN.Network.Structs;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_PVP_DATA : ProtocolBase
	{
        /// <summary>
        /// Status is stored as an int, not as this enum. With default numbering OFF is 0, ON is 1
        /// and BATTLE is 2, and those ints are what go on the wire and into the text.
        /// </summary>
        public enum StatusType
        {
            OFF,
            ON,
            BATTLE
        }
        // 战场数值参数
        public const int PVP_WIN = 30;       // 赢的时候加的分数
        public const int PVP_LOSE = -30;       // 输的时候加的分数
        public const int PVP_GET_SCORE_MAGNIFICATION = 20; //获得的积分进行放大比例

        public const int WIN_ADD_BUFF_HP = 3;
        public const int WIN_ADD_BUFF_DEF = 5;
        public const int WIN_ADD_BUFF_ATK = 8;
        public const int WIN_SUB_CD_TIME = 10;

        public const int ADD_HP = 200;       // 魔库总 HP
        public const int ADDF_DEF = 20;      // 魔库防御值
        public const int ADD_ATK = 20;       // 魔库攻击值
        public const int SUB_CD_TIME = 5;



        public long lAID;
        public string Name = string.Empty;
        public int nChatPicXid;
        public int nScore;
        /// <summary>
        /// 首发英雄UID
        /// </summary>
        public long[] lHeroUIDs = new long[0];
        public int nWin;
        public int nLose;
        public int nContinuousWinNum;
        public int Status;
        public long lUpDataTime;
        
        public DB_PVP_DATA()
        {
            ID = ProtocolID.DB_PVP_DATA;
        }

        public static DB_PVP_DATA Load(byte[] UnpackData)
        {
            DB_PVP_DATA protocol = new DB_PVP_DATA();
            protocol.Unpack(UnpackData);

            return protocol;
        }

        public static DB_PVP_DATA Load(string p)
        {
            DB_PVP_DATA protocol = new DB_PVP_DATA();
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
        /// <summary>
        /// The order here is the format: UnpackMembers and DefaultParse read these ten fields back
        /// in the same sequence. Name goes in as a packed string, and lHeroUIDs goes in as a packed
        /// array between the scalars.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(lAID);
            packer.Pack_string(Name);
            packer.Pack_int32(nChatPicXid);
            packer.Pack_int32(nScore);
            packer.PackArray(lHeroUIDs);
            packer.Pack_int32(nWin);
            packer.Pack_int32(nLose);
            packer.Pack_int32(nContinuousWinNum);
            packer.Pack_int32(Status);
            packer.Pack_int64(lUpDataTime);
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

            lAID = Unpacker.Get_int64();
            Name = Unpacker.Get_string();
            nChatPicXid = Unpacker.Get_int32();
            nScore = Unpacker.Get_int32();
            lHeroUIDs = Unpacker.GetArray_int64();
            nWin = Unpacker.Get_int32();
            nLose = Unpacker.Get_int32();
            nContinuousWinNum = Unpacker.Get_int32();
            Status = Unpacker.Get_int32();
            lUpDataTime = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";

            str += lAID.ToString("x") + ",";
            // Name is written as it stands, not in hex, and ParseString reads it in this slot.
            str += Name + ",";
            str += nChatPicXid.ToString("x") + ",";
            str += nScore.ToString("x") + ",";
            str += ArrayToString(lHeroUIDs) + ",";
            str += nWin.ToString("x") + ",";
            str += nLose.ToString("x") + ",";
            str += nContinuousWinNum.ToString("x") + ",";
            // Status prints in hex like the counters, so ON appears as "1,".
            str += Status.ToString("x") + ",";
            str += lUpDataTime.ToString("x") + ",";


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

            if (!ParseLong(ref p, ref lAID))
                return false;
            if (!ParseString(ref p, ref Name))
                return false;
            if (!ParseInt(ref p, ref nChatPicXid))
                return false;
            if (!ParseInt(ref p, ref nScore))
                return false;
            // ParseArray's out parameter reassigns lHeroUIDs even when the call returns false.
            if (!ParseArray(ref p, out lHeroUIDs))
                return false;
            if (!ParseInt(ref p, ref nWin))
                return false;
            if (!ParseInt(ref p, ref nLose))
                return false;
            if (!ParseInt(ref p, ref nContinuousWinNum))
                return false;
            if (!ParseInt(ref p, ref Status))
                return false;
            if (!ParseLong(ref p, ref lUpDataTime))
                return false;

            return true;
        }

        /// <summary>
        /// Returns a new record. The given hero array is stored by reference, so later changes the
        /// caller makes to that array show up in the record.
        /// </summary>
        public static DB_PVP_DATA Create(long LoginID,string name,int nChatPicXid, long[] lHeroUIDs)
        {
            DB_PVP_DATA data = new DB_PVP_DATA();
            data.lAID = LoginID;
            data.Name = name;
            data.nChatPicXid = nChatPicXid;
            data.nScore = 0;
            data.lHeroUIDs = lHeroUIDs;
            data.nWin = 0;
            data.nLose = 0;
            data.nContinuousWinNum = 0;
            // New records start as ON (1), not OFF.
            data.Status = (int)StatusType.ON;
            // Ticks are 100-nanosecond units of local time, set two hours after the moment of
            // creation; for example, a record made at 10:00 gets the value for 12:00.
            data.lUpDataTime = DateTime.Now.AddHours(2).Ticks;
   
            return data;
        }

	}//end class DB_PVP_DATA : ProtocolBase
}
