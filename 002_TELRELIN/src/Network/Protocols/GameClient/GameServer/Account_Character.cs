/*
 * Defines the stored records for a player, a short player summary, a guild, a guild member, a
 * guild application and a guild invitation, each derived from ProtocolBase. Every record has two
 * encodings. In the binary one, PackMembers writes through a BinaryPacker and UnpackMembers reads
 * back through a BinaryUnpacker. In the text one, DefaultToString builds comma-separated text and
 * DefaultParse reads it back. Each writer and reader hands off to the base class first and then
 * handles the record's own fields in one fixed order, so every writer/reader pair must list the
 * same fields, at the same widths, in the same sequence. The static Load overloads create a record
 * and fill it from bytes through Unpack or from text through Parse.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries one player's stored state: currency counters, level and experience, action-point
    /// timing, three timestamps, social fields and two nested DB_WORLDBOSS_DATA records. Both
    /// encodings include all of these, in the order the pack and print methods list them.
    /// </summary>
    public class PlayerDBData : ProtocolBase
    {
        /// <summary>
        /// Like the other string fields, starts as string.Empty, so a freshly built record packs
        /// and prints empty text rather than starting from null.
        /// </summary>
        public string sAccount = string.Empty; // account
        /// <summary>
        /// Declared after sAccount but packed, printed and parsed before it; the wire order comes
        /// from the methods below, not from declaration order.
        /// </summary>
        public long login_id; // account

        /// <summary>
        /// These six counters are each 32-bit and travel in this order in every encoding, 24 bytes
        /// together in the binary form.
        /// </summary>
        public int iPoints;
        public int iFreePoints;
        public int iTotalPoints;
        public int iTotalFreePoints;
        public int iFriendPoint;
        public int iMoney;

        public int iLevel;
        /// <summary>
        /// Experience is 64-bit, unlike the 32-bit level, so it takes eight bytes in the binary
        /// form.
        /// </summary>
        public long lExp;
        public string pName = string.Empty;

        /// <summary>
        /// nAP is a 32-bit count and lLastAPTime a 64-bit value; every method here writes or reads
        /// them next to each other.
        /// </summary>
        public int nAP;
        public long lLastAPTime;

        /// <summary>
        /// All three times start at DateTime.MinValue, so until real values are set the text form
        /// prints them as year 0001 at midnight.
        /// </summary>
        public DateTime dtLogin = DateTime.MinValue;
        public DateTime dtLogout = DateTime.MinValue;
        public DateTime dtLeaveGuild = DateTime.MinValue;

        public string sBattleID = string.Empty;
        public string pIPAddress = string.Empty; // account

        /// <summary>
        /// Packed and parsed as a 64-bit value, between the IP address and the invite ID.
        /// </summary>
        public long lLeader;
        public string pInviteId = string.Empty;

        // Chat Pictrue
        public uint nChatPicXid;
        
        // intro
        public string pIntro = string.Empty;
        
        /// <summary>
        /// 32-bit, and written directly after pIntro in both encodings.
        /// </summary>
        public int nLastUseParty;
        
        // Tut
        public long lTutorFlag;
        
        // HeroExpand
        public int iHeroExpand;
        public int iEquipExpand;

		// WorldBoss 
		public DB_WORLDBOSS_DATA WorldBoss = new DB_WORLDBOSS_DATA();
        
        //altro score
        public DB_WORLDBOSS_DATA ActivityWorldBoss = new DB_WORLDBOSS_DATA();

        /// <summary>
        /// Stamps the record with its protocol ID; DefaultPack writes this value as a 32-bit prefix
        /// when asked to.
        /// </summary>
        public PlayerDBData()
        {
            this.ID = ProtocolID.PlayerDBData;
        }

        /// <summary>
        /// Binary factory: the new record already has its ID, and the buffer is handed to the base
        /// Unpack.
        /// </summary>
        public static PlayerDBData Load( byte[] UnpackData )
        {
            PlayerDBData protocol = new PlayerDBData();
            protocol.Unpack( UnpackData );
            return protocol;
        }

        /// <summary>
        /// Text factory: same pattern, but the string goes to the base Parse and the record is
        /// returned without looking at what Parse reports.
        /// </summary>
        public static PlayerDBData Load( string p )
        {
            PlayerDBData protocol = new PlayerDBData();
            protocol.Parse( p );
            return protocol;
        }


        #region packing
        /// <summary>
        /// Packs into a new BinaryPacker and stores the finished buffer in Data. With packID true
        /// the buffer starts with the ID as an unsigned 32-bit value, so the reader must call
        /// DefaultUnpack with unpackID set the same way or every field shifts by four bytes.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();

        }

        /// <summary>
        /// Writes the base class's fields first, then this record's. UnpackMembers reads them back
        /// in exactly this order and at these widths, so adding, removing or reordering a field
        /// here needs the same change there, or every later field is read from the wrong offset.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The account key goes before the account name on the wire.
            packer.Pack_int64(login_id);
            packer.Pack_string(sAccount);
            
            packer.Pack_int32(iPoints);
            packer.Pack_int32(iFreePoints);
            packer.Pack_int32(iTotalPoints);
            packer.Pack_int32(iTotalFreePoints);
            packer.Pack_int32(iFriendPoint);
            packer.Pack_int32(iMoney);
            
            packer.Pack_int32(iLevel);
            packer.Pack_int64(lExp);
            packer.Pack_string(pName);

            packer.Pack_int32(nAP);
            packer.Pack_int64(lLastAPTime);
            
            // Three timestamps in login, logout, guild-leave order; the reader expects the same
            // order.
            packer.Pack_datetime(dtLogin);
            packer.Pack_datetime(dtLogout);
            packer.Pack_datetime(dtLeaveGuild);

            packer.Pack_string(sBattleID);
            packer.Pack_string(pIPAddress);
            packer.Pack_int64(lLeader);
            packer.Pack_string(pInviteId);

            // ChatPic
            packer.Pack_uint32(nChatPicXid);

            // The intro text follows the 32-bit nChatPicXid, the one unsigned field in this
            // record.
            packer.Pack_string(pIntro);
            packer.Pack_int32(nLastUseParty);

            // Tut
            packer.Pack_int64(lTutorFlag);
            
            // HeroExpand
            packer.Pack_int32(iHeroExpand);
            // After the two expansion counts, the two DB_WORLDBOSS_DATA records follow as nested
            // protocols, each packed with the false flag that GetProtocolBase mirrors when
            // reading.
            packer.Pack_int32(iEquipExpand);

            // WorldBoss 
			packer.PackProtocolBase(WorldBoss,false);
            
            //altro score
            packer.PackProtocolBase(ActivityWorldBoss, false);
           
        }

        /// <summary>
        /// Mirror of DefaultPack: optionally reads the 32-bit ID into this.ID, then the members,
        /// and finally stores in UnpackedIndex how far the unpacker has advanced through the
        /// buffer.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                // A C# enum cast does not check its range, so whatever number the buffer holds
                // becomes this.ID.
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads the base fields and then each field in the order PackMembers wrote them. Every
        /// assignment replaces the current value, including the two nested world-boss records,
        /// which become the instances GetProtocolBase returns.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            login_id = Unpacker.Get_int64();
            sAccount = Unpacker.Get_string();

            iPoints = Unpacker.Get_int32();
            iFreePoints = Unpacker.Get_int32();
            iTotalPoints = Unpacker.Get_int32();
            iTotalFreePoints = Unpacker.Get_int32();
            iFriendPoint = Unpacker.Get_int32();
            iMoney = Unpacker.Get_int32();
            
            iLevel = Unpacker.Get_int32();
            lExp = Unpacker.Get_int64();
            pName = Unpacker.Get_string();
            nAP = Unpacker.Get_int32();
            lLastAPTime = Unpacker.Get_int64();

            // The three timestamps come back in the same login, logout, guild-leave order they
            // were packed.
            dtLogin = Unpacker.Get_datetime();
            dtLogout = Unpacker.Get_datetime();
            dtLeaveGuild = Unpacker.Get_datetime();

            sBattleID = Unpacker.Get_string();
            pIPAddress = Unpacker.Get_string();
            lLeader = Unpacker.Get_int64();
            pInviteId = Unpacker.Get_string();

            // ChatPic
            nChatPicXid = Unpacker.Get_uint32();

            // Read after the unsigned nChatPicXid, matching the pack order.
            pIntro = Unpacker.Get_string();
            nLastUseParty = Unpacker.Get_int32();

          // Tut
            lTutorFlag = Unpacker.Get_int64();
            
            // HeroExapnd
            iHeroExpand = Unpacker.Get_int32();
            // Last scalar before the two nested records; a field inserted here must also be
            // inserted at the same spot in PackMembers.
            iEquipExpand = Unpacker.Get_int32();

            // WorldBoss
			WorldBoss = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>(false);
            
          	//altro score
            ActivityWorldBoss = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>(false);
            
        }


        #endregion

        #region stringify

        /// <summary>
        /// Builds the text form as one comma-terminated token per field. When the base class's text
        /// is not empty, it comes first, wrapped as {base},. Integers are written in lowercase
        /// hexadecimal with no prefix: iMoney 255 gives "ff," and iLevel -1 gives "ffffffff,".
        /// Times use the yyyy/MM/dd HH:mm:ss pattern.
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                // The "}," closing the base text is the marker DefaultParse searches for to find
                // where the base part stops.
                p = "{" + p + "},";
            }

            // A login_id of 4096 is printed as "1000,", since the value is hex.
            p = p + login_id.ToString("x") + ",";
            p = p + sAccount + ",";
            
            p = p + iPoints.ToString("x") + ",";
            p = p + iFreePoints.ToString("x") + ",";
            p = p + iTotalPoints.ToString("x") + ",";
            p = p + iTotalFreePoints.ToString("x") + ",";
            p = p + iFriendPoint.ToString("x") + ",";
            p = p + iMoney.ToString("x") + ",";
            
            p = p + iLevel.ToString("x") + ",";
            p = p + lExp.ToString("x") + ",";
            p = p + pName + ",";
            p = p + nAP.ToString("x") + ",";
            p = p + lLastAPTime.ToString("x") + ",";

            // This pattern carries no fraction of a second, so the text form keeps times only to
            // whole seconds.
            p = p + dtLogin.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            p = p + dtLogout.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            p = p + dtLeaveGuild.ToString("yyyy/MM/dd HH:mm:ss") + ",";
           
            p = p + sBattleID + ",";
            p = p + pIPAddress + ",";
            p = p + lLeader.ToString("x") + ",";
            p = p + pInviteId + ",";

            // ChatPic
            p = p + nChatPicXid.ToString("x") + ",";

            p = p + pIntro + ",";
            p = p + nLastUseParty.ToString("x") + ",";

             		   // Tut
            p = p + lTutorFlag.ToString("x") + ",";

            // HeroExpand
            p = p + iHeroExpand.ToString("x") + ",";
            // Each nested world-boss record follows, printed through its own ToString and wrapped
            // in braces with a trailing comma.
            p = p + iEquipExpand.ToString("x") + ",";

            // WorldBoss
            p = p + "{" + WorldBoss.ToString() + "},";
            
            //altro score
            p = p + "{" + ActivityWorldBoss.ToString() + "},";

            // The result ends with the comma after the second brace group.
            return p;
        }

        /// <summary>
        /// Reads fields back in DefaultToString's order, passing p by ref to each Parse helper. It
        /// stops at the first helper that returns false, so fields before that point already hold
        /// parsed values while later ones keep what they had.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // Tested before p[0] is read, which would throw on an empty string; an empty string
            // counts as success and changes no field.
            if (p == string.Empty)
            {
                return true;
            }

            // A leading brace marks base-class text. The base parses what follows the brace, and
            // only if it succeeds and "}," is found does p move past that marker; otherwise p
            // still starts with the brace when the first field is read.
            if (p[0] == '{')
            {
                string p1 = p.Substring(1);
                if (base.DefaultParse(ref p1))
                {
                    // For example, if p1 still reads "7},1f,..." after the base parse, the marker
                    // is at index 1 and p becomes "1f,...".
                    int offset = p1.IndexOf("},");
                    if (offset >= 0)
                    {
                        p = p1.Substring(offset + 2);
                    }
                }
            }

            //get form stirng
            if (!ParseLong(ref p, ref this.login_id))
            {
                return false;
            }
            // Each step below follows the same pattern: the helper reads the next token of p into
            // the named field, and a false result ends the parse at once.
            if (!ParseString(ref p, ref this.sAccount))
            {
                return false;
            }

            // The six 32-bit counters are read in the order they were printed, each with ParseInt.
            if (!ParseInt(ref p, ref this.iPoints))
            {
                return false;
            }

            if (!ParseInt(ref p, ref this.iFreePoints))
            {
                return false;
            }

            if (!ParseInt(ref p, ref this.iTotalPoints))
            {
                return false;
            }

            if (!ParseInt(ref p, ref this.iTotalFreePoints))
            {
                return false;
            }

            if (!ParseInt(ref p, ref this.iFriendPoint))
            {
                return false;
            }

            if (!ParseInt(ref p, ref this.iMoney))
            {
                return false;
            }

            if (!ParseInt(ref p, ref this.iLevel))
            {
                return false;
            }

            // Experience uses ParseLong to match its 64-bit type.
            if (!ParseLong(ref p, ref this.lExp))
            {
                return false;
            }

            if (!ParseString(ref p, ref this.pName))
            {
                return false;
            }

            if (!ParseInt(ref p, ref this.nAP))
            {
                return false;
            }

            if (!ParseLong(ref p, ref this.lLastAPTime))
            {
                return false;
            }


            // The three times are read in the same login, logout, guild-leave order they are
            // printed.
            if (!ParseTime(ref p, ref this.dtLogin))
            {
                return false;
            }

            if (!ParseTime(ref p, ref this.dtLogout))
            {
                return false;
            }

            if (!ParseTime(ref p, ref this.dtLeaveGuild))
            {
                return false;
            }

            if (!ParseString(ref p, ref this.sBattleID))
            {
                return false;
            }

            if (!ParseString(ref p, ref this.pIPAddress))
            {
                return false;
            }

            // lLeader is the one 64-bit value among the social fields and is read with ParseLong.
            if (!ParseLong(ref p, ref this.lLeader))
            {
                return false;
            }

            if (!ParseString(ref p, ref this.pInviteId))
            {
                return false;
            }

            // Chat Pic
            if (!ParseUInt(ref p, ref this.nChatPicXid))
            {
                return false;
            }

            // Read after nChatPicXid, which uses ParseUInt to match its uint type.
            if (!ParseString(ref p, ref this.pIntro))
            {
                return false;
            }

            if (!ParseInt(ref p, ref this.nLastUseParty))
            {
                return false;
            }

            // lTutorFlag is read as a 64-bit value, matching the Pack_int64 used for it in the
            // binary form.
            if (!ParseLong(ref p, ref this.lTutorFlag))
            {
                return false;
            }

            // Hero Expand
            if (!ParseInt(ref p, ref this.iHeroExpand))
            {
                return false;
            }

            if (!ParseInt(ref p, ref this.iEquipExpand))
            {
                return false;
            }

            // WorldBoss 
			if (!ParseProtocol<DB_WORLDBOSS_DATA>(ref p, out this.WorldBoss))
            {
                // Because ParseProtocol takes the field as out, WorldBoss and ActivityWorldBoss
                // are each reassigned by that call before it returns, whatever it reports.
                return false;
            }
            //altro score
            if (!ParseProtocol<DB_WORLDBOSS_DATA>(ref p, out this.ActivityWorldBoss))
            {
                return false;
            }


            // Reaching here means every field, including both nested records, parsed; since p is
            // passed by ref, any text left after the last field stays in it for the caller.
            return true;

        }
        #endregion

    }

    /// <summary>
    /// A reduced player record: account key, invite ID, level, name, and login and logout times. It
    /// is encoded the same way as PlayerDBData under its own protocol ID.
    /// </summary>
    public class SamplePlayerData : ProtocolBase
    {
        public long login_id; // account
        public string pInviteId = string.Empty;

        /// <summary>
        /// The level is a single byte here, so it holds 0 to 255, whereas PlayerDBData keeps it as
        /// a 32-bit int.
        /// </summary>
        public byte cLevel;
        public string pName = string.Empty;
        public DateTime dtLogin = DateTime.MinValue;
        public DateTime dtLogout = DateTime.MinValue;

        /// <summary>
        /// Sets the protocol ID that DefaultPack can prefix.
        /// </summary>
        public SamplePlayerData()
        {
            this.ID = ProtocolID.SamplePlayerData;
        }

        /// <summary>
        /// Creates the record and fills it from bytes through the base Unpack.
        /// </summary>
        public static SamplePlayerData Load( byte[] UnpackData )
        {
            SamplePlayerData protocol = new SamplePlayerData();
            protocol.Unpack( UnpackData );
            return protocol;
        }

        /// <summary>
        /// Creates the record and fills it from text through the base Parse; the Parse result is
        /// not passed back.
        /// </summary>
        public static SamplePlayerData Load(  string p )
        {
            SamplePlayerData protocol = new SamplePlayerData();
            protocol.Parse( p );
            return protocol;
        }


        #region packing
        /// <summary>
        /// Same scheme as the other records: an optional 32-bit ID, then the members, with the
        /// buffer kept in Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();

        }

        /// <summary>
        /// Wire order after the base fields: login_id, pInviteId, cLevel, pName, then the two
        /// times; UnpackMembers and DefaultParse follow this same order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(login_id);
            packer.Pack_string(pInviteId);
            
            // Takes one byte on the wire, so a reader using a wider getter would misalign
            // everything after it.
            packer.Pack_byte(cLevel);
            packer.Pack_string(pName);
            packer.Pack_datetime(dtLogin);
            packer.Pack_datetime(dtLogout);
        }

        /// <summary>
        /// Reads the optional ID, then the members, and records the unpacker position in
        /// UnpackedIndex.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads back in PackMembers' order with matching widths: 8 bytes, string, 1 byte, string,
        /// two datetimes.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            login_id = Unpacker.Get_int64();
            pInviteId = Unpacker.Get_string();
            
            cLevel = Unpacker.Get_byte();
            pName = Unpacker.Get_string();
            dtLogin = Unpacker.Get_datetime();
            dtLogout = Unpacker.Get_datetime();
        }


        #endregion

        #region stringify

        /// <summary>
        /// Same text layout as the other records: optional {base}, prefix, hex numbers, formatted
        /// times, a comma after every field.
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }

            p = p + login_id.ToString("x") + ",";
            p = p + pInviteId + ",";
            
            // A level of 20 prints as "14,".
            p = p + cLevel.ToString("x") + ",";
            p = p + pName + ",";
            p = p + dtLogin.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            p = p + dtLogout.ToString("yyyy/MM/dd HH:mm:ss") + ",";

            return p;
        }

        /// <summary>
        /// Parses the six fields in print order and stops on the first failure; empty input returns
        /// true with nothing changed.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            // Base text in braces is parsed by the base class, and p moves past the first "},"
            // only when that succeeds.
            if (p[0] == '{')
            {
                string p1 = p.Substring(1);
                if (base.DefaultParse(ref p1))
                {
                    int offset = p1.IndexOf("},");
                    if (offset >= 0)
                    {
                        p = p1.Substring(offset + 2);
                    }
                }
            }

            //get form stirng
            if (!ParseLong(ref p, ref this.login_id))
            {
                return false;
            }
            if (!ParseString(ref p, ref this.pInviteId))
            {
                return false;
            }

            // The level is read with ParseByte to match its one-byte type.
            if (!ParseByte(ref p, ref this.cLevel))
            {
                return false;
            }

            if (!ParseString(ref p, ref this.pName))
            {
                return false;
            }

            if (!ParseTime(ref p, ref this.dtLogin))
            {
                return false;
            }

            if (!ParseTime(ref p, ref this.dtLogout))
            {
                return false;
            }

            // All six fields parsed; any text left after them remains in p.
            return true;

        }
        #endregion

    }

    /// <summary>
    /// Row for one guild: unique ID, name and bulletin text, class and level bytes, creation time,
    /// master account and two 32-bit totals.
    /// </summary>
    public class DB_GUILD_DATA : ProtocolBase
    {
        public long lUniqueID;
        public string stName;
        public string stBulletin;
        public byte bClass;
        public byte bLevel;
        public DateTime dtCreate;
        public long lMasterAccountID;
        public int nTotalContribution;
        public int nTotalDonation;
        #region Init
        /// <summary>
        /// Sets every field explicitly, so both strings start as empty text rather than null.
        /// </summary>
        public DB_GUILD_DATA()
        {
            this.ID = ProtocolID.DB_GUILD_DATA;
            this.lUniqueID = 0;
            this.stName = "";
            this.stBulletin = "";
            this.bClass = 0;
            this.bLevel = 0;
            this.dtCreate = DateTime.MinValue;
            this.lMasterAccountID = 0;
            this.nTotalContribution = 0;
            this.nTotalDonation = 0;
        }
        #endregion
        #region packing

        /// <summary>
        /// Creates the record and fills it from bytes through the base Unpack.
        /// </summary>
        public static DB_GUILD_DATA Load(byte[] UnpackData)
        {
            DB_GUILD_DATA protocol = new DB_GUILD_DATA();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Creates the record and fills it from text through the base Parse without checking its
        /// result.
        /// </summary>
        public static DB_GUILD_DATA Load(string p)
        {
            DB_GUILD_DATA protocol = new DB_GUILD_DATA();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Optional 32-bit ID prefix, then the members; the buffer is kept in Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }


        /// <summary>
        /// Wire order after the base fields: 8-byte ID, two strings, two single bytes, a datetime,
        /// an 8-byte account ID, then two 32-bit totals. UnpackMembers must match it.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lUniqueID);
            packer.Pack_string(stName);
            packer.Pack_string(stBulletin);
            packer.Pack_byte(bClass);
            packer.Pack_byte(bLevel);
            packer.Pack_datetime(dtCreate);
            packer.Pack_int64(lMasterAccountID);
            packer.Pack_int32(nTotalContribution);
            packer.Pack_int32(nTotalDonation);
        }

        /// <summary>
        /// Reads the optional ID, then the members, and stores the final unpacker position in
        /// UnpackedIndex.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads each field back at the width PackMembers used; bClass and bLevel are one byte
        /// each.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lUniqueID = Unpacker.Get_int64();
            stName = Unpacker.Get_string();
            stBulletin = Unpacker.Get_string();
            bClass = Unpacker.Get_byte();
            bLevel = Unpacker.Get_byte();
            dtCreate = Unpacker.Get_datetime();
            lMasterAccountID = Unpacker.Get_int64();
            nTotalContribution = Unpacker.Get_int32();
            nTotalDonation = Unpacker.Get_int32();
        }
        #endregion

        #region stringify

        /// <summary>
        /// Builds the comma-separated text in pack order. With bClass 3 and bLevel 10, for example,
        /// the text holds "3,a," for those two fields.
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }

            p = p + lUniqueID.ToString("x") + ",";
            p = p + stName + ",";
            p = p + stBulletin + ",";
            p = p + bClass.ToString("x") + ",";
            p = p + bLevel.ToString("x") + ",";
            p = p + dtCreate.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            p = p + lMasterAccountID.ToString("x") + ",";
            p = p + nTotalContribution.ToString("x") + ",";
            p = p + nTotalDonation.ToString("x") + ",";


            return p;
        }

        /// <summary>
        /// Reads the nine fields in print order and returns false at the first one that fails;
        /// earlier fields keep their new values.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            // If the base part cannot be parsed, or no "}," follows it, p still begins with the
            // brace when lUniqueID is read.
            if (p[0] == '{')
            {
                string p1 = p.Substring(1);
                if (base.DefaultParse(ref p1))
                {
                    int offset = p1.IndexOf("},");
                    if (offset >= 0)
                    {
                        p = p1.Substring(offset + 2);
                    }
                }
            }

            //get form stirng
            if (!ParseLong(ref p, ref this.lUniqueID)) { return false; };
            if (!ParseString(ref p, ref this.stName)) { return false; };
            if (!ParseString(ref p, ref this.stBulletin)) { return false; };
            if (!ParseByte(ref p, ref this.bClass)) { return false; };
            if (!ParseByte(ref p, ref this.bLevel)) { return false; };
            if (!ParseTime(ref p, ref this.dtCreate)) { return false; }
            if (!ParseLong(ref p, ref this.lMasterAccountID)) { return false; };
            if (!ParseInt(ref p, ref this.nTotalContribution)) { return false; };
            if (!ParseInt(ref p, ref this.nTotalDonation)) { return false; };

            // Any text after nTotalDonation stays in p for the caller.
            return true;

        }
        #endregion
    }

    /// <summary>
    /// Row linking one account to a guild, with the member's name, level, rank byte, five
    /// timestamps, mission count and two running totals.
    /// </summary>
    public class DB_GUILD_MEMBER_DATA : ProtocolBase
    {
        /// <summary>
        /// Ranks as byte values 0 to 4. The second set of names are aliases with the same numbers,
        /// so Type.Leader == Type.President and (Type)2 equals both MainMember and Elite.
        /// </summary>
        public enum Type : byte
        {
            None = 0,
            SemiMember = 1,
            MainMember = 2,
            VicePresident = 3,
            President = 4,
            // Names that Member uses.
            Common = SemiMember, Elite = MainMember, ViceLeader = VicePresident, Leader = President,
        }

        public long lAccountID;
        public string stName;
        public int nLevel;
        /// <summary>
        /// Kept as a raw byte rather than as Type, so any value from 0 to 255 passes through
        /// packing, printing and parsing unchanged; only 0 to 4 match a named rank when cast to
        /// Type.
        /// </summary>
        public byte bType;
        public long lGuildID;
        public DateTime dtJoin;
        public DateTime dtRegister;
        public DateTime dtLogin;
        public DateTime dtLogout;
        public DateTime dtMission;
        public int nMissionCount;
        public int nContribution;
        public int nDonation;
        /// <summary>
        /// Sets each field explicitly, so stName starts as empty text and all five times start at
        /// DateTime.MinValue.
        /// </summary>
        public DB_GUILD_MEMBER_DATA()
        {
            this.ID = ProtocolID.DB_GUILD_MEMBER_DATA;
            this.lAccountID = 0;
            this.stName = "";
            this.nLevel = 0;
            this.bType = 0;
            this.lGuildID = 0;
            this.dtJoin = DateTime.MinValue;
            this.dtRegister = DateTime.MinValue;
            this.dtLogin = DateTime.MinValue;
            this.dtLogout = DateTime.MinValue;
            this.dtMission = DateTime.MinValue;
            this.nMissionCount = 0;
            this.nContribution = 0;
            this.nDonation = 0;
        }

        #region packing

        /// <summary>
        /// Creates the record and fills it from bytes through the base Unpack.
        /// </summary>
        public static DB_GUILD_MEMBER_DATA Load(byte[] UnpackData)
        {
            DB_GUILD_MEMBER_DATA protocol = new DB_GUILD_MEMBER_DATA();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Creates the record and fills it from text through the base Parse without checking its
        /// result.
        /// </summary>
        public static DB_GUILD_MEMBER_DATA Load(string p)
        {
            DB_GUILD_MEMBER_DATA protocol = new DB_GUILD_MEMBER_DATA();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Optional 32-bit ID prefix, then the members; the buffer is kept in Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();

        }

        /// <summary>
        /// After the base fields: account ID, name, 32-bit level, one-byte rank, guild ID, then the
        /// five times in join, register, login, logout, mission order, then three 32-bit counts.
        /// UnpackMembers and DefaultParse repeat this order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAccountID);
            packer.Pack_string(stName);
            packer.Pack_int32(nLevel);
            packer.Pack_byte(bType);
            packer.Pack_int64(lGuildID);
            packer.Pack_datetime(dtJoin);
            packer.Pack_datetime(dtRegister);
            packer.Pack_datetime(dtLogin);
            packer.Pack_datetime(dtLogout);
            packer.Pack_datetime(dtMission);
            packer.Pack_int32(nMissionCount);
            packer.Pack_int32(nContribution);
            packer.Pack_int32(nDonation);
        }

        /// <summary>
        /// Reads the optional ID, then the members, and stores the unpacker position in
        /// UnpackedIndex.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Each getter matches the width used in PackMembers, including the single byte for bType.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAccountID = Unpacker.Get_int64();
            stName = Unpacker.Get_string();
            nLevel = Unpacker.Get_int32();
            bType = Unpacker.Get_byte();
            lGuildID = Unpacker.Get_int64();
            dtJoin = Unpacker.Get_datetime();
            dtRegister = Unpacker.Get_datetime();
            dtLogin = Unpacker.Get_datetime();
            dtLogout = Unpacker.Get_datetime();
            dtMission = Unpacker.Get_datetime();
            nMissionCount = Unpacker.Get_int32();
            nContribution = Unpacker.Get_int32();
            nDonation = Unpacker.Get_int32();
        }

        #endregion

        #region stringify

        /// <summary>
        /// Same text layout as the other records; for example, rank 4 prints as "4," and a donation
        /// of 1000 as "3e8,".
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }

            p = p + lAccountID.ToString("x") + ",";
            p = p + stName + ",";
            p = p + nLevel.ToString("x") + ",";
            p = p + bType.ToString("x") + ",";
            p = p + lGuildID.ToString("x") + ",";
            p = p + dtJoin.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            p = p + dtRegister.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            p = p + dtLogin.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            p = p + dtLogout.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            p = p + dtMission.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            p = p + nMissionCount.ToString("x") + ",";
            p = p + nContribution.ToString("x") + ",";
            p = p + nDonation.ToString("x") + ",";
            return p;
        }

        /// <summary>
        /// Reads the thirteen fields in print order and stops at the first helper that returns
        /// false.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            // Base-class text in braces is parsed first; p moves past the first "}," only when
            // that parse succeeds.
            if (p[0] == '{')
            {
                string p1 = p.Substring(1);
                if (base.DefaultParse(ref p1))
                {
                    int offset = p1.IndexOf("},");
                    if (offset >= 0)
                    {
                        p = p1.Substring(offset + 2);
                    }
                }
            }

            //get form stirng
            if (!ParseLong(ref p, ref this.lAccountID)) { return false; };
            if (!ParseString(ref p, ref this.stName)) { return false; };
            if (!ParseInt(ref p, ref this.nLevel)) { return false; };
            if (!ParseByte(ref p, ref this.bType)) { return false; };
            if (!ParseLong(ref p, ref this.lGuildID)) { return false; };
            if (!ParseTime(ref p, ref this.dtJoin)) { return false; }
            if (!ParseTime(ref p, ref this.dtRegister)) { return false; }
            if (!ParseTime(ref p, ref this.dtLogin)) { return false; }
            if (!ParseTime(ref p, ref this.dtLogout)) { return false; }
            if (!ParseTime(ref p, ref this.dtMission)) { return false; }
            if (!ParseInt(ref p, ref this.nMissionCount)) { return false; };
            if (!ParseInt(ref p, ref this.nContribution)) { return false; };
            if (!ParseInt(ref p, ref this.nDonation)) { return false; };

            // Every field parsed; leftover text stays in p.
            return true;

        }

        #endregion
    }

    /// <summary>
    /// Row for one account's application to join a guild: account and guild IDs, application time,
    /// and the applicant's name and level.
    /// </summary>
    public class DB_GUILD_APPLY_DATA : ProtocolBase
    {
        public long lAccountID;
        public long lGuildID;
        public DateTime dtApply;
        public string stName;
        public int nLevel;
        /// <summary>
        /// dtApply is not set here, so it keeps default(DateTime), which is the same value as
        /// DateTime.MinValue.
        /// </summary>
        public DB_GUILD_APPLY_DATA()
        {
            this.ID = ProtocolID.DB_GUILD_APPLY_DATA;
            this.lAccountID = 0;
            this.lGuildID = 0;
            this.stName = "";
            this.nLevel = 0;
        }

        #region packing

        /// <summary>
        /// Creates the record and fills it from bytes through the base Unpack.
        /// </summary>
        public static DB_GUILD_APPLY_DATA Load(byte[] UnpackData)
        {
            DB_GUILD_APPLY_DATA protocol = new DB_GUILD_APPLY_DATA();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Creates the record and fills it from text through the base Parse without checking its
        /// result.
        /// </summary>
        public static DB_GUILD_APPLY_DATA Load(string p)
        {
            DB_GUILD_APPLY_DATA protocol = new DB_GUILD_APPLY_DATA();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Optional 32-bit ID prefix, then the members; the buffer is kept in Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();

        }

        /// <summary>
        /// Order after the base fields: account ID, guild ID, application time, name, level. Here
        /// the name comes after the time, unlike DB_GUILD_MEMBER_DATA, where it follows the account
        /// ID.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAccountID);
            packer.Pack_int64(lGuildID);
            packer.Pack_datetime(dtApply);
            packer.Pack_string(stName);
            packer.Pack_int32(nLevel);
        }

        /// <summary>
        /// Reads the optional ID, then the members, and stores the unpacker position in
        /// UnpackedIndex.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads the five fields in PackMembers' order: two 8-byte IDs, a datetime, a string and a
        /// 32-bit level.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAccountID = Unpacker.Get_int64();
            lGuildID = Unpacker.Get_int64();
            dtApply = Unpacker.Get_datetime();
            stName = Unpacker.Get_string();
            nLevel = Unpacker.Get_int32();
        }

        #endregion

        #region stringify

        /// <summary>
        /// Prints the five fields as comma-terminated tokens after any {base}, prefix; a level of
        /// 30 prints as "1e,".
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }

            p = p + lAccountID.ToString("x") + ",";
            p = p + lGuildID.ToString("x") + ",";
            p = p + dtApply.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            p = p + stName + ",";
            p = p + nLevel.ToString("x") + ",";
            return p;
        }

        /// <summary>
        /// Reads the five fields in print order and returns false at the first failure, leaving the
        /// remaining fields unchanged.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                string p1 = p.Substring(1);
                if (base.DefaultParse(ref p1))
                {
                    int offset = p1.IndexOf("},");
                    if (offset >= 0)
                    {
                        p = p1.Substring(offset + 2);
                    }
                }
            }

            //get form stirng
            if (!ParseLong(ref p, ref this.lAccountID)) { return false; };
            if (!ParseLong(ref p, ref this.lGuildID)) { return false; };
            if (!ParseTime(ref p, ref this.dtApply)) { return false; }
            if (!ParseString(ref p, ref this.stName)) { return false; };
            if (!ParseInt(ref p, ref this.nLevel)) { return false; };

            // All five fields parsed; any text after the level stays in p.
            return true;

        }

        #endregion
    }

    /// <summary>
    /// Same five-field layout as DB_GUILD_APPLY_DATA (account, guild, time, name, level) under its
    /// own protocol ID, recording an invitation rather than an application.
    /// </summary>
    public class DB_GUILD_INVITE_DATA : ProtocolBase
    {

        public long lAccountID;
        public long lGuildID;
        public DateTime dtInvite;
        public string stName;
        public int nLevel;
        /// <summary>
        /// Unlike DB_GUILD_APPLY_DATA, sets its time field explicitly to DateTime.MinValue.
        /// </summary>
        public DB_GUILD_INVITE_DATA()
        {
            this.ID = ProtocolID.DB_GUILD_INVITE_DATA;
            this.lAccountID = 0;
            this.lGuildID = 0;
            this.stName = "";
            this.nLevel = 0;
            this.dtInvite = DateTime.MinValue;
        }

        #region packing

        /// <summary>
        /// Creates the record and fills it from bytes through the base Unpack.
        /// </summary>
        public static DB_GUILD_INVITE_DATA Load(byte[] UnpackData)
        {
            DB_GUILD_INVITE_DATA protocol = new DB_GUILD_INVITE_DATA();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Creates the record and fills it from text through the base Parse without checking its
        /// result.
        /// </summary>
        public static DB_GUILD_INVITE_DATA Load(string p)
        {
            DB_GUILD_INVITE_DATA protocol = new DB_GUILD_INVITE_DATA();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Optional 32-bit ID prefix, then the members; the buffer is kept in Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)this.ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();

        }

        /// <summary>
        /// Wire order matches DB_GUILD_APPLY_DATA: two 8-byte IDs, the invite time, the name, then
        /// a 32-bit level.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAccountID);
            packer.Pack_int64(lGuildID);
            packer.Pack_datetime(dtInvite);
            packer.Pack_string(stName);
            packer.Pack_int32(nLevel);
        }

        /// <summary>
        /// Reads the optional ID, then the members, and stores the unpacker position in
        /// UnpackedIndex.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads back at the same widths and in the same order PackMembers wrote.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAccountID = Unpacker.Get_int64();
            lGuildID = Unpacker.Get_int64();
            dtInvite = Unpacker.Get_datetime();
            stName = Unpacker.Get_string();
            nLevel = Unpacker.Get_int32();
        }

        #endregion

        #region stringify

        /// <summary>
        /// Prints the five fields as comma-terminated tokens after any {base}, prefix, with numbers
        /// in hex and the time as yyyy/MM/dd HH:mm:ss.
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
            {
                p = "{" + p + "},";
            }

            p = p + lAccountID.ToString("x") + ",";
            p = p + lGuildID.ToString("x") + ",";
            p = p + dtInvite.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            p = p + stName + ",";
            p = p + nLevel.ToString("x") + ",";
            return p;
        }

        /// <summary>
        /// Reads the five fields in print order and stops at the first helper that returns false.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            // A leading brace means base-class text; p moves past the first "}," only when the
            // base parse succeeds.
            if (p[0] == '{')
            {
                string p1 = p.Substring(1);
                if (base.DefaultParse(ref p1))
                {
                    int offset = p1.IndexOf("},");
                    if (offset >= 0)
                    {
                        p = p1.Substring(offset + 2);
                    }
                }
            }

            //get form stirng
            if (!ParseLong(ref p, ref this.lAccountID)) { return false; };
            if (!ParseLong(ref p, ref this.lGuildID)) { return false; };
            if (!ParseTime(ref p, ref this.dtInvite)) { return false; }
            if (!ParseString(ref p, ref this.stName)) { return false; };
            if (!ParseInt(ref p, ref this.nLevel)) { return false; };

            // All five fields parsed; any remaining text stays in p for the caller.
            return true;

        }

        #endregion
    }
}
