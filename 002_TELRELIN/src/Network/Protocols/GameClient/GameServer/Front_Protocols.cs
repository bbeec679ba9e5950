/*
 * Defines records and messages exchanged with the game server, each derived from ProtocolBase and
 * able to move between three forms: typed fields, a binary buffer and a comma-separated text line.
 * DefaultPack optionally writes the 32-bit ProtocolID, then PackMembers writes the base members
 * followed by the class's own fields, and the result is stored in Data. DefaultUnpack mirrors
 * that, reading the ID only when asked and recording in UnpackedIndex how far it read.
 * DefaultToString and DefaultParse do the same for text, putting any base-class text in braces
 * ahead of the class's own fields. Records such as DB_EVENTBOOK_DATA and DB_BUILD_DATA are nested
 * inside reply messages, so changing a record's field order changes every message that carries it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using TELRELIN;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Record holding two 64-bit values and one 32-bit value; every form (binary and text) uses the
    /// order lEID, lAID, uXID.
    /// </summary>
    public class DB_EVENTBOOK_DATA : ProtocolBase
    {
        public long lEID;
        public long lAID;

        public uint uXID;

        /// <summary>
        /// Setting ID here lets DefaultPack write the correct type tag when packID is true, and
        /// gives Load-created instances a tag before any unpacking.
        /// </summary>
        public DB_EVENTBOOK_DATA()
        {
            ID = ProtocolID.DB_EVENTBOOK_DATA;
        }

        /// <summary>
        /// Creates a fresh instance and fills it through Unpack. The instance is returned with no
        /// separate success flag.
        /// </summary>
        public static DB_EVENTBOOK_DATA Load(byte[] UnpackData)
        {
            DB_EVENTBOOK_DATA p = new DB_EVENTBOOK_DATA();
            p.Unpack(UnpackData);
            return p;
        }

        /// <summary>
        /// Creates a fresh instance and fills it through Parse. No result of Parse is examined
        /// here, so the caller always gets an instance back.
        /// </summary>
        public static DB_EVENTBOOK_DATA Load(string p)
        {
            DB_EVENTBOOK_DATA pnp = new DB_EVENTBOOK_DATA();
            pnp.Parse(p);
            return pnp;
        }

        /// <summary>
        /// With packID true the buffer starts with the 4-byte type tag. With false only the members
        /// are written, and the reader must then call DefaultUnpack with unpackID false so the
        /// offsets line up.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            // Data is replaced by a new buffer on each call, so repacking after a field change
            // picks up the new value.
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Base members go first, then this class's fields. UnpackMembers must read the same types
        /// in the same order. Both longs are the same width, so swapping lEID and lAID on only one
        /// side would exchange the two values without any error.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lEID);
            packer.Pack_int64(lAID);

            packer.Pack_uint32(uXID);


        }

        /// <summary>
        /// Reads from the start of UnpackData. The tag is consumed only when unpackID is true,
        /// which must match the packID used when the buffer was made.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            // UnpackedIndex keeps the reader position after the last field, telling a caller with
            // a larger buffer where this record ended.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lEID = Unpacker.Get_int64();
            lAID = Unpacker.Get_int64();
            uXID = Unpacker.Get_uint32();

        }

        /// <summary>
        /// Writes each field as lowercase hexadecimal followed by a comma. For example, lEID = 255,
        /// lAID = 16 and uXID = 10 with no base text give "ff,10,a,". A negative long such as -1
        /// prints as sixteen f's.
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();

            // Base text is wrapped as "{...}," only when it is non-empty. Without base text the
            // line starts directly with the own fields, and DefaultParse relies on that shape when
            // the first character is not '{'.
            if (p != string.Empty)
                p = "{" + p + "},";

            p += (lEID.ToString("x") + ",");
            p += (lAID.ToString("x") + ",");
            p += (uXID.ToString("x") + ",");

            return p;
        }

        /// <summary>
        /// Consumes p from the front. An empty string returns true and leaves every field at its
        /// current value.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            // For a leading brace, the base section is parsed from the text after '{'. The first
            // "}," left in cp after base parsing marks where the own fields begin. For example, if
            // base parsing leaves "},ff,10,a," then p becomes "ff,10,a,". If base parsing fails or
            // no "}," remains, p keeps its leading brace.
            if (p[0] == '{')
            {
                string cp = p.Substring(1);

                if (base.DefaultParse(ref cp))
                {
                    int nIndex = cp.IndexOf("},");

                    if (nIndex >= 0)
                        p = cp.Substring(nIndex + 2);
                }
            }

            // Each helper reads the next value from p into its field. The first failure returns
            // false, so earlier fields have already been assigned and later ones keep their
            // previous values.
            if (!ParseLong(ref p, ref this.lEID)) {
				return false;
			}
			if (!ParseLong(ref p, ref this.lAID)) {
				return false;
			}

			if (!ParseUInt(ref p, ref this.uXID)) {
				return false;
			}


            return true;
        }


    }

    /// <summary>
    /// Record of equipment collection state. The open ranks are held twice: as text in sHaveRank
    /// and as bytes in cHaveRankS. Both are serialized independently. StrTransHaveRank and
    /// BytTransHaveRank copy one form into the other, but only when called.
    /// </summary>
    public class DB_COLLECT_EQUIP_DATA : ProtocolBase
    {
        public long lCEID; // 数据ID
        public long lAID; // 账号ID
        public uint uEquipID; // 装备ID
        public string sHaveRank = string.Empty; //已开放的品阶,“/”分割
        /// <summary>
        /// Starts as an empty array rather than null, so packing and ArrayToString have an array to
        /// work on before any conversion runs.
        /// </summary>
        public byte[] cHaveRankS = new byte[0]; //已开放的品阶(status,now,max,0/1/2...)

        public DB_COLLECT_EQUIP_DATA()
        {
            ID = ProtocolID.DB_COLLECT_EQUIP_DATA;
        }

        public static DB_COLLECT_EQUIP_DATA Load(byte[] UnpackData)
        {
            DB_COLLECT_EQUIP_DATA p = new DB_COLLECT_EQUIP_DATA();
            p.Unpack(UnpackData);
            return p;
        }

        public static DB_COLLECT_EQUIP_DATA Load(string p)
        {
            DB_COLLECT_EQUIP_DATA pnp = new DB_COLLECT_EQUIP_DATA();
            pnp.Parse(p);
            return pnp;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Order is long, long, uint, string, byte array. Because both rank forms are sent, a
        /// caller that changes one and needs them to agree must convert before packing.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lCEID);
            packer.Pack_int64(lAID);
            packer.Pack_uint32(uEquipID);
            packer.Pack_string(sHaveRank);
            packer.PackArray(cHaveRankS);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lCEID = Unpacker.Get_int64();
            lAID = Unpacker.Get_int64();
            uEquipID = Unpacker.Get_uint32();
            sHaveRank = Unpacker.Get_string();
            // GetArray_byte supplies a new array that replaces the previous instance, so
            // references held to the old array no longer see updates.
            cHaveRankS = Unpacker.GetArray_byte();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();

            if (p != string.Empty)
                p = "{" + p + "},";

            p += (lCEID.ToString("x") + ",");
            p += (lAID.ToString("x") + ",");
            p += (uEquipID.ToString("x") + ",");
            // The string is written unescaped. Text produced by BytTransHaveRank contains only
            // digits and '/', so it does not collide with the comma separators.
            p += (sHaveRank + ",");
            p += (ProtocolBase.ArrayToString(cHaveRankS) + ",");

            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string cp = p.Substring(1);

                if (base.DefaultParse(ref cp))
                {
                    int nIndex = cp.IndexOf("},");

                    if (nIndex >= 0)
                        p = cp.Substring(nIndex + 2);
                }
            }

            if (!ParseLong(ref p, ref this.lCEID)) {
				return false;
			}
			if (!ParseLong(ref p, ref this.lAID)) {
				return false;
			}
			if (!ParseUInt(ref p, ref this.uEquipID)) {
				return false;
			}
			if (!ParseString(ref p, ref this.sHaveRank)) {
				return false;
			}
			// Because the argument is out, ParseArray assigns cHaveRankS before returning even
			// when it returns false, so a failed parse still replaces the previous array.
			if (!ParseArray(ref p, out this.cHaveRankS)) {
				return false;
			}

            return true;
        }

        /// <summary>
        /// Converts "/"-separated decimal text into bytes. For example, "1/2//x/300" splits into
        /// "1", "2", "x", "300" (the empty entry is dropped) and yields [1, 2]: "x" and "300" do
        /// not fit a byte and are skipped.
        /// </summary>
        public void StrTransHaveRank(string HaveRankStr)
        {
            string[] aRankStatus = new string[0];
            // Null or empty input leaves aRankStatus empty, and the method then changes nothing.
            if (!string.IsNullOrEmpty(HaveRankStr))
            {
                aRankStatus = HaveRankStr.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            }
            List<byte> aByt = new List<byte>();
            if (aRankStatus.Length != 0)
            {
                foreach (string s in aRankStatus)
                {
                    byte t;
                    // byte.TryParse accepts only whole numbers 0–255, so "-1", "256" or letters
                    // are skipped silently instead of raising an error.
                    if (byte.TryParse(s, out t))
                    {
                        aByt.Add(t);
                    }
                }
            }
            // When no token parses, cHaveRankS keeps its previous contents rather than being
            // cleared. For example, "" or "a/b" leaves an earlier [1, 2] in place.
            if (aByt.Count() != 0)
            {
                cHaveRankS = aByt.ToArray();
            }
        }

        /// <summary>
        /// Joins the bytes as decimal text separated by '/'. For example, [3, 0, 5] becomes
        /// "3/0/5". This is the inverse of StrTransHaveRank for values it produces. A null argument
        /// throws NullReferenceException in the foreach.
        /// </summary>
        public void BytTransHaveRank(byte[] HaveRankByt)
        {
            string p = string.Empty;
            foreach (byte b in HaveRankByt)
            {
                // Adding a byte to a string appends its decimal digits. Each byte adds at least
                // one digit, so p is empty only before the first element, which is therefore
                // written without a leading slash.
                if (p == string.Empty)
                {
                    p += b;
                }
                else
                {
                    p += ("/" + b);
                }
            }
            // An empty array produces no text, and sHaveRank then keeps its previous value instead
            // of becoming empty.
            if (!string.IsNullOrEmpty(p))
            {
                sHaveRank = p;
            }
        }
    }

    /// <summary>
    /// Record keyed by a 64-bit account value, with a type byte, a signed 32-bit purchase count and
    /// a creation DateTime, serialized in that order.
    /// </summary>
    public class DB_IABLIMIT_DATA : ProtocolBase
    {
        public long lAID; // 账号ID
        public byte cType; // 1.礼包 2.神秘商人
        public int iTotleBuy; // 礼包已经购买次数/神秘商人总购买次数
        /// <summary>
        /// DateTime.MinValue as the default means an unset record packs and prints as year 1
        /// instead of failing on a missing time.
        /// </summary>
        public DateTime lCreateTime = DateTime.MinValue; //  唯一性--创建创建时间

        public DB_IABLIMIT_DATA()
        {
            ID = ProtocolID.DB_IABLIMIT_DATA;
        }

        public static DB_IABLIMIT_DATA Load(byte[] UnpackData)
        {
            DB_IABLIMIT_DATA p = new DB_IABLIMIT_DATA();
            p.Unpack(UnpackData);
            return p;
        }

        public static DB_IABLIMIT_DATA Load(string p)
        {
            DB_IABLIMIT_DATA pnp = new DB_IABLIMIT_DATA();
            pnp.Parse(p);
            return pnp;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAID);
            packer.Pack_byte(cType);
            packer.Pack_int32(iTotleBuy);
            // The DateTime encoding is whatever Pack_datetime writes. Get_datetime in
            // UnpackMembers must remain its counterpart at the same position.
            packer.Pack_datetime(lCreateTime);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAID = Unpacker.Get_int64();
            cType = Unpacker.Get_byte();
            iTotleBuy = Unpacker.Get_int32();
            lCreateTime = Unpacker.Get_datetime();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();

            if (p != string.Empty)
                p = "{" + p + "},";

            p += (lAID.ToString("x") + ",");
            p += (cType.ToString("x") + ",");
            p += (iTotleBuy.ToString("x") + ",");
            // The text form keeps only whole seconds, so a time of 12:00:00.750 prints as 12:00:00
            // and the 750 ms cannot come back from the text. In .NET custom formats '/' and ':'
            // are culture separators, so the exact characters follow the current culture.
            p += (lCreateTime.ToString("yyyy/MM/dd HH:mm:ss") + ",");

            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string cp = p.Substring(1);

                if (base.DefaultParse(ref cp))
                {
                    int nIndex = cp.IndexOf("},");

                    if (nIndex >= 0)
                        p = cp.Substring(nIndex + 2);
                }
            }

            if (!ParseLong(ref p, ref this.lAID)) {
				return false;
			}
			if (!ParseByte(ref p, ref this.cType)) {
				return false;
			}
			// iTotleBuy is signed. In text a negative count appears as eight hex digits in two's
			// complement, for example -1 prints as "ffffffff".
			if (!ParseInt(ref p, ref this.iTotleBuy)) {
				return false;
			}
			if (!ParseTime(ref p, ref this.lCreateTime)) {
				return false;
			}

            return true;
        }
    }

    /// <summary>
    /// Room description carrying the leader, room name, map choice, capacity and privacy. The
    /// binary and text orders are fixed by the member methods below, not by the order the fields
    /// are declared.
    /// </summary>
    public class RoomObj : ProtocolBase
    {
        /// <summary>
        /// Stored as byte with default numbering PVE = 0 and PVP = 1. eRoomObjType itself is a
        /// plain byte, so values outside this enum can still be carried, and comparisons need a
        /// cast.
        /// </summary>
        public enum RoomObjType : byte
        {
            PVE,
            PVP,
        }
        public byte eRoomObjType;
        public int nPVPScore;
        public long lLeaderLoginID;
        public string sLeaderName = string.Empty;
        public byte cSubset	;
        public string sRoomName = string.Empty;
        public uint uMapXID;
        public byte cMapDifficulty;
        public int iMaxPeople;
        /// <summary>
        /// Starts at 1 so a freshly built room already counts one player before any unpacking or
        /// update.
        /// </summary>
        public int iBattlePlayerNum = 1;
        public bool bIsPrivate;
        /// <summary>
        /// Derived and never serialized. The room counts as full once the player count reaches the
        /// maximum. For example, max 4 with 4 players gives true and with 3 gives false. The
        /// default iMaxPeople of 0 with the initial count of 1 gives true until SetRoomObj sets a
        /// capacity.
        /// </summary>
        public bool bRoomFull {
            get { return iMaxPeople <= iBattlePlayerNum; }
        }

		/// <summary>
		/// Sets the eight descriptive fields in one call. eRoomObjType, nPVPScore and
		/// iBattlePlayerNum are left as they were.
		/// </summary>
		public void SetRoomObj(long leaderLoginID, string leaderName, byte subset, string roomName, uint mapXID, byte mapDifficulty, int maxPeople, bool isPrivate)
		{
			this.lLeaderLoginID = leaderLoginID;
			this.sLeaderName = leaderName;
			this.cSubset = subset;
			this.sRoomName = roomName;
			this.uMapXID = mapXID;
			this.cMapDifficulty = mapDifficulty;
			this.iMaxPeople = maxPeople;
			this.bIsPrivate = isPrivate;
		}

        public RoomObj()
        {
            ID = ProtocolID.RoomObj;
        }

        public static RoomObj Load(byte[] UnpackData)
        {
            RoomObj p = new RoomObj();
            p.Unpack(UnpackData);
            return p;
        }

        public static RoomObj Load(string p)
        {
            RoomObj pnp = new RoomObj();
            pnp.Parse(p);
            return pnp;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Fields are written with bIsPrivate before iBattlePlayerNum, unlike their declaration
        /// order. UnpackMembers, DefaultToString and DefaultParse all follow this same order, and
        /// any reordering must change all four together.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(eRoomObjType);
            packer.Pack_int32(nPVPScore);
            packer.Pack_int64(lLeaderLoginID);
            packer.Pack_string(sLeaderName);
            packer.Pack_byte(cSubset);
            packer.Pack_string(sRoomName);
            packer.Pack_uint32(uMapXID);
            packer.Pack_byte(cMapDifficulty);
            packer.Pack_int32(iMaxPeople);
            packer.Pack_boolean(bIsPrivate);
            packer.Pack_int32(iBattlePlayerNum);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            eRoomObjType = Unpacker.Get_byte();
            nPVPScore = Unpacker.Get_int32();
            lLeaderLoginID = Unpacker.Get_int64();
            sLeaderName = Unpacker.Get_string();
            cSubset = Unpacker.Get_byte();
            sRoomName = Unpacker.Get_string();
            uMapXID = Unpacker.Get_uint32();
            cMapDifficulty = Unpacker.Get_byte();
            iMaxPeople = Unpacker.Get_int32();
            bIsPrivate = Unpacker.Get_boolean();
            iBattlePlayerNum = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();

            if (p != string.Empty)
                p = "{" + p + "},";

            p += (eRoomObjType.ToString("x") + ",");
            p += (nPVPScore.ToString("x") + ",");
            p += (lLeaderLoginID.ToString("x") + ",");
            p += (sLeaderName + ",");
            p += (cSubset.ToString("x") + ",");
            p += (sRoomName + ",");
            p += (uMapXID.ToString("x") + ",");
            p += (cMapDifficulty.ToString("x") + ",");
            p += (iMaxPeople.ToString("x") + ",");
            // The flag is written as "1" or "0" rather than in hex or as True/False, so the text
            // reader for bIsPrivate sees one of these two characters.
            p += ((bIsPrivate ? "1," : "0,"));
            p += (iBattlePlayerNum.ToString("x") + ",");

            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string cp = p.Substring(1);

                if (base.DefaultParse(ref cp))
                {
                    int nIndex = cp.IndexOf("},");

                    if (nIndex >= 0)
                        p = cp.Substring(nIndex + 2);
                }
            }

            if (!ParseByte(ref p, ref this.eRoomObjType)) {
				return false;
			}
			if (!ParseInt(ref p, ref this.nPVPScore)) {
				return false;
			}
			if (!ParseLong(ref p, ref this.lLeaderLoginID)) {
				return false;
			}
			if (!ParseString(ref p, ref this.sLeaderName)) {
				return false;
			}
			if (!ParseByte(ref p, ref this.cSubset)) {
				return false;
			}
			if (!ParseString(ref p, ref this.sRoomName)) {
				return false;
			}
			if (!ParseUInt(ref p, ref this.uMapXID)) {
				return false;
			}
			if (!ParseByte(ref p, ref this.cMapDifficulty)) {
				return false;
			}
			if (!ParseInt(ref p, ref this.iMaxPeople)) {
				return false;
			}
			if (!ParseBool(ref p, ref this.bIsPrivate)) {
				return false;
			}
			if (!ParseInt(ref p, ref this.iBattlePlayerNum)) {
				return false;
			}

            return true;
        }
    }

    /// <summary>
    /// Request carrying a single 32-bit uEventBookID. Its binary body after the optional tag is the
    /// base members plus these four bytes.
    /// </summary>
    public class C2M_SaveEventBook : ProtocolBase
    {
        public uint uEventBookID;

        public C2M_SaveEventBook()
        {
            ID = ProtocolID.C2M_SaveEventBook;
        }

        public static C2M_SaveEventBook Load(byte[] UnpackData)
        {
            C2M_SaveEventBook p = new C2M_SaveEventBook();
            p.Unpack(UnpackData);
            return p;
        }

        public static C2M_SaveEventBook Load(string p)
        {
            C2M_SaveEventBook pnp = new C2M_SaveEventBook();
            pnp.Parse(p);
            return pnp;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32(uEventBookID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uEventBookID = Unpacker.Get_uint32();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();

            if (p != string.Empty)
                p = "{" + p + "},";

            p += (uEventBookID.ToString("x") + ",");

            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string cp = p.Substring(1);

                if (base.DefaultParse(ref cp))
                {
                    int nIndex = cp.IndexOf("},");

                    if (nIndex >= 0)
                        p = cp.Substring(nIndex + 2);
                }
            }

            // The only own field. A failure here returns false and leaves uEventBookID at its
            // previous value.
            if (!ParseUInt(ref p, ref this.uEventBookID)) {
				return false;
			}


            return true;
        }
    }

    /// <summary>
    /// Reply carrying a list of DB_EVENTBOOK_DATA records. The list defaults to an empty array so
    /// packing and printing work before it is filled.
    /// </summary>
    public class M2C_SaveEventBook : ProtocolBase
    {
        //以下顺序与构造函数生成顺序一致，手改不宜
        public DB_EVENTBOOK_DATA[] dbEventBookData = new DB_EVENTBOOK_DATA[0];

        public M2C_SaveEventBook()
        {
            ID = ProtocolID.M2C_SaveEventBook;
        }

        public static M2C_SaveEventBook Load(byte[] UnpackData)
        {
            M2C_SaveEventBook p = new M2C_SaveEventBook();
            p.Unpack(UnpackData);
            return p;
        }

        public static M2C_SaveEventBook Load(string p)
        {
            M2C_SaveEventBook pnp = new M2C_SaveEventBook();
            pnp.Parse(p);
            return pnp;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Each element is written through the record's own member layout. Reading must use
            // GetArray_ProtocolBase with the same element type so the offsets match.
            packer.PackArray(dbEventBookData);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            dbEventBookData = Unpacker.GetArray_ProtocolBase<DB_EVENTBOOK_DATA>();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();

            if (p != string.Empty)
                p = "{" + p + "},";

            // ArrayToString renders the whole list as one value followed by a single comma, so the
            // nested records' commas sit inside that one value.
            p += (ArrayToString(dbEventBookData) + ",");

            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string cp = p.Substring(1);

                if (base.DefaultParse(ref cp))
                {
                    int nIndex = cp.IndexOf("},");

                    if (nIndex >= 0)
                        p = cp.Substring(nIndex + 2);
                }
            }

            // As an out argument, dbEventBookData is reassigned even when parsing fails, so the
            // previous list is not kept on failure.
            if (!ParseArray<DB_EVENTBOOK_DATA>(ref p, out dbEventBookData)) {
				return false;
			}


            return true;
        }
    }

    /// <summary>
    /// Request carrying one byte cPos, so only positions 0–255 can be expressed.
    /// </summary>
    public class C2M_DeleteBuildData : ProtocolBase
    {
        public byte cPos; // 地块序号
        public C2M_DeleteBuildData()
        {
            ID = ProtocolID.C2M_DeleteBuildData;
        }

        public static C2M_DeleteBuildData Load(byte[] UnpackData)
        {
            C2M_DeleteBuildData p = new C2M_DeleteBuildData();
            p.Unpack(UnpackData);
            return p;
        }

        public static C2M_DeleteBuildData Load(string p)
        {
            C2M_DeleteBuildData pnp = new C2M_DeleteBuildData();
            pnp.Parse(p);
            return pnp;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(cPos);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cPos = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();

            if (p != string.Empty)
                p = "{" + p + "},";

            p += (cPos.ToString("x") + ",");

            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string cp = p.Substring(1);

                if (base.DefaultParse(ref cp))
                {
                    int nIndex = cp.IndexOf("},");

                    if (nIndex >= 0)
                        p = cp.Substring(nIndex + 2);
                }
            }

            if (!ParseByte(ref p, ref this.cPos)) {
				return false;
			}


            return true;
        }
    }

    /// <summary>
    /// Request carrying one signed 64-bit lBID, packed after the base members.
    /// </summary>
    public class C2M_UpgradeBuildData : ProtocolBase
    {
        public long lBID; //玩家Build数据ID
        public C2M_UpgradeBuildData()
        {
            ID = ProtocolID.C2M_UpgradeBuildData;
        }

        public static C2M_UpgradeBuildData Load(byte[] UnpackData)
        {
            C2M_UpgradeBuildData p = new C2M_UpgradeBuildData();
            p.Unpack(UnpackData);
            return p;
        }

        public static C2M_UpgradeBuildData Load(string p)
        {
            C2M_UpgradeBuildData pnp = new C2M_UpgradeBuildData();
            pnp.Parse(p);
            return pnp;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lBID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lBID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();

            if (p != string.Empty)
                p = "{" + p + "},";

            p += (lBID.ToString("x") + ",");

            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string cp = p.Substring(1);

                if (base.DefaultParse(ref cp))
                {
                    int nIndex = cp.IndexOf("},");

                    if (nIndex >= 0)
                        p = cp.Substring(nIndex + 2);
                }
            }

            if (!ParseLong(ref p, ref this.lBID)) {
				return false;
			}


            return true;
        }
    }

    /// <summary>
    /// Request with no fields of its own. Its binary form is only the optional tag plus the base
    /// members, and its text form is empty or just the braced base section.
    /// </summary>
    public class C2M_TutorialSaveBuildData : ProtocolBase
    {
        public C2M_TutorialSaveBuildData()
        {
            ID = ProtocolID.C2M_TutorialSaveBuildData;
        }

        public static C2M_TutorialSaveBuildData Load(byte[] UnpackData)
        {
            C2M_TutorialSaveBuildData p = new C2M_TutorialSaveBuildData();
            p.Unpack(UnpackData);
            return p;
        }

        public static C2M_TutorialSaveBuildData Load(string p)
        {
            C2M_TutorialSaveBuildData pnp = new C2M_TutorialSaveBuildData();
            pnp.Parse(p);
            return pnp;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();

            if (p != string.Empty)
                p = "{" + p + "},";


            // With no own fields the result is either "" or "{...},", depending on whether the
            // base class produced text.
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string cp = p.Substring(1);

                if (base.DefaultParse(ref cp))
                {
                    int nIndex = cp.IndexOf("},");

                    if (nIndex >= 0)
                        p = cp.Substring(nIndex + 2);
                }
            }


            // Every path returns true, so text for this message never causes a parse failure here.
            return true;
        }
    }

    /// <summary>
    /// Reply that carries a nested DB_BUILD_DATA record followed by the 64-bit lTFlag.
    /// </summary>
    public class M2C_TutorialSaveBuildData : ProtocolBase
    {
        //以下顺序与构造函数生成顺序一致，手改不宜
        public DB_BUILD_DATA dbBuildData;
        public long lTFlag;

        /// <summary>
        /// dbBuildData has no initializer and stays null until it is assigned or unpacked.
        /// DefaultToString needs it non-null.
        /// </summary>
        public M2C_TutorialSaveBuildData()
        {
            ID = ProtocolID.M2C_TutorialSaveBuildData;
        }

        public static M2C_TutorialSaveBuildData Load(byte[] UnpackData)
        {
            M2C_TutorialSaveBuildData p = new M2C_TutorialSaveBuildData();
            p.Unpack(UnpackData);
            return p;
        }

        public static M2C_TutorialSaveBuildData Load(string p)
        {
            M2C_TutorialSaveBuildData pnp = new M2C_TutorialSaveBuildData();
            pnp.Parse(p);
            return pnp;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The nested record is written with the same false flag that GetProtocolBase receives
            // when reading, so both sides agree on its layout. lTFlag follows it, so lTFlag's
            // offset depends on how many bytes the record takes.
            packer.PackProtocolBase(dbBuildData, false);
            packer.Pack_int64(lTFlag);

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // GetProtocolBase creates the nested record from the current reader position and
            // advances past it before lTFlag is read.
            dbBuildData = Unpacker.GetProtocolBase<DB_BUILD_DATA>(false);
            lTFlag = Unpacker.Get_int64();

        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();

            if (p != string.Empty)
                p = "{" + p + "},";

            // The nested record's text is wrapped in braces so its inner commas stay grouped. This
            // line throws NullReferenceException when dbBuildData is null.
            p += "{" + dbBuildData.ToString() + "},";
            p += (lTFlag.ToString("x") + ",");


            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string cp = p.Substring(1);

                if (base.DefaultParse(ref cp))
                {
                    int nIndex = cp.IndexOf("},");

                    if (nIndex >= 0)
                        p = cp.Substring(nIndex + 2);
                }
            }

            // As an out argument, dbBuildData is reassigned even when ParseProtocol returns false,
            // and lTFlag is then left at its previous value.
            if (!ParseProtocol<DB_BUILD_DATA>(ref p, out dbBuildData)) {
				return false;
			}

			if (!ParseLong(ref p, ref this.lTFlag)) {
				return false;
			}


            return true;
        }
    }

    /// <summary>
    /// Request carrying a 32-bit uBuildID and a one-byte cPos.
    /// </summary>
    public class C2M_SaveBuildData : ProtocolBase
    {
        //以下顺序与构造函数生成顺序一致，手改不宜
        public uint uBuildID;	//建筑ID
        public byte cPos;	//地块序号

        public C2M_SaveBuildData()
        {
            ID = ProtocolID.C2M_SaveBuildData;
        }

        public static C2M_SaveBuildData Load(byte[] UnpackData)
        {
            C2M_SaveBuildData p = new C2M_SaveBuildData();
            p.Unpack(UnpackData);
            return p;
        }

        public static C2M_SaveBuildData Load(string p)
        {
            C2M_SaveBuildData pnp = new C2M_SaveBuildData();
            pnp.Parse(p);
            return pnp;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // uBuildID comes first and cPos second in every form. UnpackMembers, DefaultToString
            // and DefaultParse must keep this order.
            packer.Pack_uint32(uBuildID);
            packer.Pack_byte(cPos);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uBuildID = Unpacker.Get_uint32();
            cPos = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();

            if (p != string.Empty)
                p = "{" + p + "},";

            p += (uBuildID.ToString("x") + ",");
            p += (cPos.ToString("x") + ",");

            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string cp = p.Substring(1);

                if (base.DefaultParse(ref cp))
                {
                    int nIndex = cp.IndexOf("},");

                    if (nIndex >= 0)
                        p = cp.Substring(nIndex + 2);
                }
            }

            if (!ParseUInt(ref p, ref this.uBuildID)) {
				return false;
			}

			if (!ParseByte(ref p, ref this.cPos)) {
				return false;
			}


            return true;
        }
    }
}
