/*
 * Message types that share one serialization scheme, derived from ProtocolBase or
 * ProtocolToClient. Each constructor sets ID, and the two static Load overloads build an instance
 * from bytes through Unpack or from text through Parse. DefaultPack writes an optional U32 ID and
 * then PackMembers, and DefaultUnpack mirrors it, recording how far it read. DefaultToString
 * writes comma-terminated fields with integers in hex and the base part wrapped in braces, and
 * DefaultParse consumes that same text. Within each class, PackMembers, UnpackMembers,
 * DefaultToString and DefaultParse must list fields in one identical order. The two wrapper
 * messages embed the pay-order request or result without its own ID.
 */
using System;
using System.Collections.Generic;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries an array of DB_PVP_DATA, one separate DB_PVP_DATA and an int; the field defaults
    /// make the array empty and the entry a fresh object, so none of them is null before data is
    /// loaded.
    /// </summary>
    public class M2C_GetPVPRank : ProtocolBase
    {
        public int PlayerIndex = (int)0;
        public DB_PVP_DATA[] aDBPVPData = new DB_PVP_DATA[0];
        public DB_PVP_DATA PlayerPVP = new DB_PVP_DATA();
        public M2C_GetPVPRank()
        {
            // ID set here is what DefaultPack writes when packID is true; DefaultUnpack overwrites
            // it when unpackID is true.
            ID = ProtocolID.M2C_GetPVPRank;
            return;
        }

        /// <summary>
        /// Creates a fresh instance and fills it through the inherited Unpack; the string overload
        /// below does the same through Parse.
        /// </summary>
        static public M2C_GetPVPRank Load(Byte[] UnpackData)
        {
            M2C_GetPVPRank retProtocol = new M2C_GetPVPRank();
            retProtocol.Unpack(UnpackData);

            return retProtocol;
        }

        static public M2C_GetPVPRank Load(string p)
        {
            M2C_GetPVPRank retProtocol = new M2C_GetPVPRank();
            retProtocol.Parse(p);

            return retProtocol;
        }

        /// <summary>
        /// With packID true the ID goes first as a 4-byte U32, then the members; nested messages in
        /// this file are packed with false, so only the outer message carries an ID. The finished
        /// buffer replaces Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID == true)
            {
                Packer.PackU32((UInt32)ID);
            }

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
            return;
        }
        /// <summary>
        /// Wire order is base members, the array, PlayerPVP without its ID, then PlayerIndex, which
        /// is not declaration order; UnpackMembers, DefaultToString and DefaultParse follow this
        /// same order, so a change here must be made in all four.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.PackArray(aDBPVPData);
            packer.PackProtocolBase(PlayerPVP, false);
            packer.Pack_int32(PlayerIndex);

            return;
        }

        /// <summary>
        /// Reads the ID only when unpackID says the buffer starts with one; UnpackedIndex keeps the
        /// unpacker's position after the last field.
        /// </summary>
        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
            return;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Both reads replace the default objects; PlayerPVP is read with false to match its
            // ID-less packing.
            aDBPVPData = Unpacker.GetArray_ProtocolBase<DB_PVP_DATA>();
            PlayerPVP = Unpacker.GetProtocolBase<DB_PVP_DATA>(false);
            PlayerIndex = Unpacker.Get_int32();

            return;
        }
        /// <summary>
        /// Base output, when non-empty, comes first as {...},; each field then ends with a comma
        /// and integers print in hex, so PlayerIndex 26 prints as "1a,".
        /// </summary>
        public override string DefaultToString()
        {
            string retString = base.DefaultToString();
            if (retString != string.Empty)
            {
                retString = "{" + retString + "}" + ",";
            }

            retString += ProtocolBase.ArrayToString(aDBPVPData) + ",";
            retString += "{" + PlayerPVP.ToString() + "}" + ",";
            retString += PlayerIndex.ToString("x") + ",";
            return retString;
        }
        /// <summary>
        /// An empty p succeeds and leaves every field as it was. A leading brace marks the base
        /// section: base.DefaultParse works on a copy without that brace, and p is advanced only
        /// when that parse succeeds and "}," is found; otherwise p still begins with the brace when
        /// the field parsers run.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                string ToolString = p.Substring(1);

                if (base.DefaultParse(ref ToolString) == true)
                {
                    int targetIndex = ToolString.IndexOf("},");
                    if (targetIndex >= 0)
                    {
                        // Adding 2 skips both characters of "},": for p "{5,},1a," ToolString is
                        // "5,},1a,", the marker sits at 2, and p becomes "1a,".
                        p = ToolString.Substring(targetIndex + 2);
                    }
                }
            }

            // Each helper consumes its field from the front of p; parsing stops and returns false
            // at the first field that fails, so later fields are left unparsed.
            if (ProtocolBase.ParseArray<DB_PVP_DATA>(ref p, out aDBPVPData) == false)
            {
                return false;
            }

            if (ProtocolBase.ParseProtocol<DB_PVP_DATA>(ref p, out PlayerPVP) == false)
            {
                return false;
            }
            if (ProtocolBase.ParseInt(ref p, ref PlayerIndex) == false)
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Carries one Int64 after whatever the base class contributes.
    /// </summary>
    public class A2M_ClosePVPRoom : ProtocolBase
    {
        public Int64 LoginID = (Int64)0;
        public A2M_ClosePVPRoom()
        {
            ID = ProtocolID.A2M_ClosePVPRoom;
            return;
        }

        static public A2M_ClosePVPRoom Load(Byte[] UnpackData)
        {
            A2M_ClosePVPRoom retProtocol = new A2M_ClosePVPRoom();
            retProtocol.Unpack(UnpackData);

            return retProtocol;
        }

        static public A2M_ClosePVPRoom Load(string p)
        {
            A2M_ClosePVPRoom retProtocol = new A2M_ClosePVPRoom();
            retProtocol.Parse(p);

            return retProtocol;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID == true)
            {
                Packer.PackU32((UInt32)ID);
            }

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
            return;
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(LoginID);

            return;
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
            return;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            LoginID = Unpacker.Get_int64();

            return;
        }
        public override string DefaultToString()
        {
            string retString = base.DefaultToString();
            if (retString != string.Empty)
            {
                retString = "{" + retString + "}" + ",";
            }

            // Hex printing of a signed 64-bit value uses its two's complement form: 255 prints as
            // "ff", but -1 prints as "ffffffffffffffff".
            retString += LoginID.ToString("x") + ",";
            return retString;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                string ToolString = p.Substring(1);

                if (base.DefaultParse(ref ToolString) == true)
                {
                    int targetIndex = ToolString.IndexOf("},");
                    if (targetIndex >= 0)
                    {
                        p = ToolString.Substring(targetIndex + 2);
                    }
                }
            }

            if (ProtocolBase.ParseLong(ref p, ref LoginID) == false)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Holds nine scalar fields and two arrays that are packed, printed and parsed; the nested
    /// enums and MineralWarParty are declarations only and are not written by the methods of this
    /// class.
    /// </summary>
    public class DB_MINERAL_WAR_DATA : ProtocolBase
    {
        public const int nPrimaryIndexGap = 5;
        public const int nIntermediateIndexGap = 10;
        public const int nAdvancedIndexGap = 15;
        public const int nSpecialIndexGap = 20;

        public Int64 lAccountID = (Int64)0;
        public UInt32 unActivityID = (UInt32)0;
        public int nRank = (int)0;
        public String stPlayerName = string.Empty;
        public String stInviteId = string.Empty;
        /// <summary>
        /// Starts as 5 zeroed slots from nPrimaryIndexGap, but UnpackMembers and DefaultParse
        /// replace it with whatever length arrives, so loaded data need not have 5 entries.
        /// </summary>
        public Int64[] lHeroUniqueIDs = new Int64[nPrimaryIndexGap];
        /// <summary>
        /// Stored as a raw byte; CityType also has a byte underlying type, with None = 0, Wodu = 1,
        /// Hengcheng = 2 and Huadu = 3, and any other byte value is kept as is.
        /// </summary>
        public byte bCityType = (byte)0;
        public int nMineral = (int)0;
        public int nContribution = (int)0;
        public UInt32[] unReceivedContributionRewardIDs = new UInt32[0];
        public byte bDiaryEnterCount = (byte)0;

        public enum CityType : byte
        {
            None = 0,
            Wodu,
            Hengcheng,
            Huadu,
        }

        /// <summary>
        /// Byte-based like CityType, numbered None = 0 through Special = 4; no field of this class
        /// is typed with it.
        /// </summary>
        public enum MiningAreaType : byte
        {
            None = 0,
            Primary,
            Intermediate,
            Advanced,
            Special,
        }

        /// <summary>
        /// A plain container of two lists, not a ProtocolBase, so it has no pack or parse methods
        /// of its own.
        /// </summary>
        public class MineralWarParty
        {
            public List<DB_HERO_DATA> mineralWarPartyHeroList = new List<DB_HERO_DATA>();
            public List<DB_EQUIP_DATA> mineralWarPartyEquipList = new List<DB_EQUIP_DATA>();
        }

        #region Common Methods

        public DB_MINERAL_WAR_DATA()
        {
            ID = ProtocolID.DB_MINERAL_WAR_DATA;
            return;
        }

        static public DB_MINERAL_WAR_DATA Load(Byte[] UnpackData)
        {
            DB_MINERAL_WAR_DATA retProtocol = new DB_MINERAL_WAR_DATA();
            retProtocol.Unpack(UnpackData);

            return retProtocol;
        }

        static public DB_MINERAL_WAR_DATA Load(string p)
        {
            DB_MINERAL_WAR_DATA retProtocol = new DB_MINERAL_WAR_DATA();
            retProtocol.Parse(p);

            return retProtocol;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID == true)
            {
                Packer.PackU32((UInt32)ID);
            }

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
            return;
        }
        /// <summary>
        /// Wire order differs from declaration order: bDiaryEnterCount follows nContribution, and
        /// both arrays come after every scalar, with lHeroUniqueIDs before
        /// unReceivedContributionRewardIDs. UnpackMembers, DefaultToString and DefaultParse repeat
        /// exactly this order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(lAccountID);
            packer.Pack_uint32(unActivityID);
            packer.Pack_int32(nRank);
            packer.Pack_string(stPlayerName);
            packer.Pack_string(stInviteId);
            packer.Pack_byte(bCityType);
            packer.Pack_int32(nMineral);
            packer.Pack_int32(nContribution);
            packer.Pack_byte(bDiaryEnterCount);

            packer.PackArray(lHeroUniqueIDs);
            packer.PackArray(unReceivedContributionRewardIDs);

            return;
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
            return;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Reads follow PackMembers field for field; moving one read would shift every later
            // value onto the wrong field.
            lAccountID = Unpacker.Get_int64();
            unActivityID = Unpacker.Get_uint32();
            nRank = Unpacker.Get_int32();
            stPlayerName = Unpacker.Get_string();
            stInviteId = Unpacker.Get_string();
            bCityType = Unpacker.Get_byte();
            nMineral = Unpacker.Get_int32();
            nContribution = Unpacker.Get_int32();
            bDiaryEnterCount = Unpacker.Get_byte();

            lHeroUniqueIDs = Unpacker.GetArray_int64();
            unReceivedContributionRewardIDs = Unpacker.GetArray_uint32();

            return;
        }
        public override string DefaultToString()
        {
            string retString = base.DefaultToString();
            if (retString != string.Empty)
            {
                retString = "{" + retString + "}" + ",";
            }

            retString += lAccountID.ToString("x") + ",";
            retString += unActivityID.ToString("x") + ",";
            retString += nRank.ToString("x") + ",";
            // Strings are appended as they are, with no quoting, between the hex numbers around
            // them.
            retString += stPlayerName + ",";
            retString += stInviteId + ",";
            retString += bCityType.ToString("x") + ",";
            retString += nMineral.ToString("x") + ",";
            retString += nContribution.ToString("x") + ",";
            // A byte prints in hex without padding, so a count of 12 gives "c,".
            retString += bDiaryEnterCount.ToString("x") + ",";

            retString += ProtocolBase.ArrayToString(lHeroUniqueIDs) + ",";
            retString += ProtocolBase.ArrayToString(unReceivedContributionRewardIDs) + ",";

            return retString;
        }
        /// <summary>
        /// Same base-section handling as the other messages, followed by eleven field parsers in
        /// wire order.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                string ToolString = p.Substring(1);

                if (base.DefaultParse(ref ToolString) == true)
                {
                    int targetIndex = ToolString.IndexOf("},");
                    if (targetIndex >= 0)
                    {
                        p = ToolString.Substring(targetIndex + 2);
                    }
                }
            }

            if (ProtocolBase.ParseLong(ref p, ref lAccountID) == false)
            {
                return false;
            }
            if (ProtocolBase.ParseUInt(ref p, ref unActivityID) == false)
            {
                return false;
            }
            if (ProtocolBase.ParseInt(ref p, ref nRank) == false)
            {
                return false;
            }
            if (ProtocolBase.ParseString(ref p, ref stPlayerName) == false)
            {
                return false;
            }
            if (ProtocolBase.ParseString(ref p, ref stInviteId) == false)
            {
                return false;
            }
            if (ProtocolBase.ParseByte(ref p, ref bCityType) == false)
            {
                return false;
            }
            if (ProtocolBase.ParseInt(ref p, ref nMineral) == false)
            {
                return false;
            }
            if (ProtocolBase.ParseInt(ref p, ref nContribution) == false)
            {
                return false;
            }
            if (ProtocolBase.ParseByte(ref p, ref bDiaryEnterCount) == false)
            {
                return false;
            }

            // An out argument is always assigned before a normal return, so even a failing call
            // here replaces lHeroUniqueIDs before false is returned.
            if (ProtocolBase.ParseArray(ref p, out lHeroUniqueIDs) == false)
            {
                return false;
            }
            if (ProtocolBase.ParseArray(ref p, out unReceivedContributionRewardIDs) == false)
            {
                return false;
            }

            return true;
        }
        #endregion Common Methods
    }

    /// <summary>
    /// Three scalars, handled in declaration order; lAccountID 4096, unActivityID 7 and nUsageCount
    /// 3 print as "1000,7,3," after any base prefix.
    /// </summary>
    public class DB_DRAW_ACTIVITY_DATA : ProtocolBase
    {
        public Int64 lAccountID = (Int64)0;
        public UInt32 unActivityID = (UInt32)0;
        public int nUsageCount = (int)0;

        #region Common Methods
        public DB_DRAW_ACTIVITY_DATA()
        {
            ID = ProtocolID.DB_DRAW_ACTIVITY_DATA;
            return;
        }

        static public DB_DRAW_ACTIVITY_DATA Load(Byte[] UnpackData)
        {
            DB_DRAW_ACTIVITY_DATA retProtocol = new DB_DRAW_ACTIVITY_DATA();
            retProtocol.Unpack(UnpackData);

            return retProtocol;
        }

        static public DB_DRAW_ACTIVITY_DATA Load(string p)
        {
            DB_DRAW_ACTIVITY_DATA retProtocol = new DB_DRAW_ACTIVITY_DATA();
            retProtocol.Parse(p);

            return retProtocol;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID == true)
            {
                Packer.PackU32((UInt32)ID);
            }

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
            return;
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(lAccountID);
            packer.Pack_uint32(unActivityID);
            packer.Pack_int32(nUsageCount);

            return;
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
            return;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            // The base part is read first because PackMembers writes it first.
            base.UnpackMembers(ref Unpacker);

            lAccountID = Unpacker.Get_int64();
            unActivityID = Unpacker.Get_uint32();
            nUsageCount = Unpacker.Get_int32();

            return;
        }
        public override string DefaultToString()
        {
            string retString = base.DefaultToString();
            if (retString != string.Empty)
            {
                retString = "{" + retString + "}" + ",";
            }

            retString += lAccountID.ToString("x") + ",";
            retString += unActivityID.ToString("x") + ",";
            retString += nUsageCount.ToString("x") + ",";
            return retString;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                string ToolString = p.Substring(1);

                if (base.DefaultParse(ref ToolString) == true)
                {
                    int targetIndex = ToolString.IndexOf("},");
                    if (targetIndex >= 0)
                    {
                        p = ToolString.Substring(targetIndex + 2);
                    }
                }
            }

            if (ProtocolBase.ParseLong(ref p, ref lAccountID) == false)
            {
                return false;
            }
            if (ProtocolBase.ParseUInt(ref p, ref unActivityID) == false)
            {
                return false;
            }
            if (ProtocolBase.ParseInt(ref p, ref nUsageCount) == false)
            {
                return false;
            }
            return true;
        }
        #endregion Common Methods
    }

    /// <summary>
    /// payIdentity has no initializer, so it is null until set or loaded; DefaultToString then
    /// contributes only "," for it.
    /// </summary>
    public class C2M_GetPayOrderNo : ProtocolBase
    {
        public String payIdentity;

        #region Common Methods

        public C2M_GetPayOrderNo()
        {
            ID = ProtocolID.C2M_GetPayOrderNo;
            return;
        }

        static public C2M_GetPayOrderNo Load(Byte[] UnpackData)
        {
            C2M_GetPayOrderNo retProtocol = new C2M_GetPayOrderNo();
            retProtocol.Unpack(UnpackData);

            return retProtocol;
        }

        static public C2M_GetPayOrderNo Load(string p)
        {
            C2M_GetPayOrderNo retProtocol = new C2M_GetPayOrderNo();
            retProtocol.Parse(p);

            return retProtocol;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID == true)
            {
                Packer.PackU32((UInt32)ID);
            }

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
            return;
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_string(payIdentity);

            return;
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
            return;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            payIdentity = Unpacker.Get_string();

            return;
        }
        public override string DefaultToString()
        {
            string retString = base.DefaultToString();
            if (retString != string.Empty)
            {
                retString = "{" + retString + "}" + ",";
            }

            retString += payIdentity + ",";
            return retString;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                string ToolString = p.Substring(1);

                if (base.DefaultParse(ref ToolString) == true)
                {
                    int targetIndex = ToolString.IndexOf("},");
                    if (targetIndex >= 0)
                    {
                        p = ToolString.Substring(targetIndex + 2);
                    }
                }
            }

            if (ProtocolBase.ParseString(ref p, ref payIdentity) == false)
            {
                return false;
            }
            return true;
        }
        #endregion Common Methods
    }

    /// <summary>
    /// amount is a float. It is packed with Pack_single and printed with the invariant culture, not
    /// in hex like the integer fields.
    /// </summary>
    public class M2C_GetPayOrderNoResult : ProtocolBase
    {
        /// <summary>
        /// payIdentity and orderNo start null, as in C2M_GetPayOrderNo; amount starts at 0.
        /// </summary>
        public String payIdentity;
        public String orderNo;
        public float amount = (float)0;

        #region Common Methods

        public M2C_GetPayOrderNoResult()
        {
            ID = ProtocolID.M2C_GetPayOrderNoResult;
            return;
        }

        static public M2C_GetPayOrderNoResult Load(Byte[] UnpackData)
        {
            M2C_GetPayOrderNoResult retProtocol = new M2C_GetPayOrderNoResult();
            retProtocol.Unpack(UnpackData);

            return retProtocol;
        }

        static public M2C_GetPayOrderNoResult Load(string p)
        {
            M2C_GetPayOrderNoResult retProtocol = new M2C_GetPayOrderNoResult();
            retProtocol.Parse(p);

            return retProtocol;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID == true)
            {
                Packer.PackU32((UInt32)ID);
            }

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
            return;
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_string(payIdentity);
            packer.Pack_string(orderNo);
            packer.Pack_single(amount);

            return;
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
            return;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            payIdentity = Unpacker.Get_string();
            orderNo = Unpacker.Get_string();
            // Get_single reads back the value written by Pack_single; these are the only float
            // pack and unpack calls in this namespace block.
            amount = Unpacker.Get_single();

            return;
        }
        public override string DefaultToString()
        {
            string retString = base.DefaultToString();
            if (retString != string.Empty)
            {
                retString = "{" + retString + "}" + ",";
            }

            retString += payIdentity + ",";
            retString += orderNo + ",";
            // The invariant culture keeps '.' as the decimal mark whatever the device locale, so
            // 12.5 prints as "12.5" and no comma enters the comma-separated text.
            retString += amount.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            return retString;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                string ToolString = p.Substring(1);

                if (base.DefaultParse(ref ToolString) == true)
                {
                    int targetIndex = ToolString.IndexOf("},");
                    if (targetIndex >= 0)
                    {
                        p = ToolString.Substring(targetIndex + 2);
                    }
                }
            }

            if (ProtocolBase.ParseString(ref p, ref payIdentity) == false)
            {
                return false;
            }
            if (ProtocolBase.ParseString(ref p, ref orderNo) == false)
            {
                return false;
            }
            // The float is parsed in the same slot it is printed in, after the two strings.
            if (ProtocolBase.ParseFloat(ref p, ref amount) == false)
            {
                return false;
            }
            return true;
        }
        #endregion Common Methods
    }

    /// <summary>
    /// Derives from ProtocolToClient, so base.PackMembers and base.UnpackMembers handle that
    /// class's members before the nested response.
    /// </summary>
    public class A2M_GetPayOrderNoResult : ProtocolToClient
    {
        public M2C_GetPayOrderNoResult response = new M2C_GetPayOrderNoResult();

        #region Common Methods

        public A2M_GetPayOrderNoResult()
        {
            ID = ProtocolID.A2M_GetPayOrderNoResult;
            return;
        }

        static public A2M_GetPayOrderNoResult Load(Byte[] UnpackData)
        {
            A2M_GetPayOrderNoResult retProtocol = new A2M_GetPayOrderNoResult();
            retProtocol.Unpack(UnpackData);

            return retProtocol;
        }

        static public A2M_GetPayOrderNoResult Load(string p)
        {
            A2M_GetPayOrderNoResult retProtocol = new A2M_GetPayOrderNoResult();
            retProtocol.Parse(p);

            return retProtocol;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID == true)
            {
                Packer.PackU32((UInt32)ID);
            }

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
            return;
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The response is packed without its own ID, so the reader must already know its type;
            // UnpackMembers reads it back with GetProtocolBase<M2C_GetPayOrderNoResult>(false).
            packer.PackProtocolBase(response, false);

            return;
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
            return;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            response = Unpacker.GetProtocolBase<M2C_GetPayOrderNoResult>(false);

            return;
        }
        public override string DefaultToString()
        {
            string retString = base.DefaultToString();
            if (retString != string.Empty)
            {
                retString = "{" + retString + "}" + ",";
            }

            // The nested message's ToString output is wrapped in braces, and DefaultParse hands
            // that braced section to ParseProtocol.
            retString += "{" + response.ToString() + "}" + ",";
            return retString;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                string ToolString = p.Substring(1);

                if (base.DefaultParse(ref ToolString) == true)
                {
                    int targetIndex = ToolString.IndexOf("},");
                    if (targetIndex >= 0)
                    {
                        p = ToolString.Substring(targetIndex + 2);
                    }
                }
            }

            if (ProtocolBase.ParseProtocol<M2C_GetPayOrderNoResult>(ref p, out response) == false)
            {
                return false;
            }

            return true;
        }
        #endregion Common Methods

    }
    /// <summary>
    /// Pairs an accountId string with an embedded C2M_GetPayOrderNo; both travel in this one
    /// message.
    /// </summary>
    public class M2A_GetPayOrderNo : ProtocolToClient
    {
        public String accountId;
        public C2M_GetPayOrderNo request = new C2M_GetPayOrderNo();

        #region Common Methods

        public M2A_GetPayOrderNo()
        {
            ID = ProtocolID.M2A_GetPayOrderNo;
            return;
        }

        static public M2A_GetPayOrderNo Load(Byte[] UnpackData)
        {
            M2A_GetPayOrderNo retProtocol = new M2A_GetPayOrderNo();
            retProtocol.Unpack(UnpackData);

            return retProtocol;
        }

        static public M2A_GetPayOrderNo Load(string p)
        {
            M2A_GetPayOrderNo retProtocol = new M2A_GetPayOrderNo();
            retProtocol.Parse(p);

            return retProtocol;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID == true)
            {
                Packer.PackU32((UInt32)ID);
            }

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
            return;
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The request goes first and accountId second, although accountId is declared first;
            // UnpackMembers, DefaultToString and DefaultParse keep the same request-then-accountId
            // order.
            packer.PackProtocolBase(request, false);
            packer.Pack_string(accountId);

            return;
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
            return;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Read with false to match the ID-less packing of the request.
            request = Unpacker.GetProtocolBase<C2M_GetPayOrderNo>(false);
            accountId = Unpacker.Get_string();

            return;
        }
        public override string DefaultToString()
        {
            string retString = base.DefaultToString();
            if (retString != string.Empty)
            {
                retString = "{" + retString + "}" + ",";
            }

            retString += "{" + request.ToString() + "}" + ",";
            retString += accountId + ",";
            return retString;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                string ToolString = p.Substring(1);

                if (base.DefaultParse(ref ToolString) == true)
                {
                    int targetIndex = ToolString.IndexOf("},");
                    if (targetIndex >= 0)
                    {
                        p = ToolString.Substring(targetIndex + 2);
                    }
                }
            }

            // If the request section fails to parse, false is returned and accountId is not
            // parsed.
            if (ProtocolBase.ParseProtocol<C2M_GetPayOrderNo>(ref p, out request) == false)
            {
                return false;
            }
            if (ProtocolBase.ParseString(ref p, ref accountId) == false)
            {
                return false;
            }
            return true;
        }
        #endregion Common Methods
    }
}
