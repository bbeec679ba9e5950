/*
 * Defines three messages that turn a fixed list of public fields into a binary buffer or a
 * comma-separated text form, and back again. DefaultPack makes a packer, optionally writes the ID,
 * then calls PackMembers; PackMembers writes the base part first and then every field in one fixed
 * order. DefaultUnpack and UnpackMembers read the same fields in the same order, and
 * DefaultToString and DefaultParse do the same for text, so any field added or moved must change
 * all four methods together. The player-state message nests mail records and other messages, and
 * the mail record keeps its status bits in one flag word. Warning CS0219, for locals that are
 * assigned but never read, is turned off for the whole file.
 */
#pragma warning disable 0219
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// One mail record: sender and receiver names and ids, title, body, two int arrays, a status
	/// flag word, a hero id and a send time.
	/// </summary>
	public class M2C_DB_MAIL_DATA : ProtocolBase
	{
		/// <summary>
		/// Setting ID here means DefaultPack with packID true writes the right ID without any
		/// further setup.
		/// </summary>
		public M2C_DB_MAIL_DATA() { ID = ProtocolID.M2C_DB_MAIL_DATA; }

		/// <summary>
		/// 从一个二进制串中加载一个M2C_DB_MAIL_DATA.
		/// </summary>
		/// <param name="UnpackData">协议的二进制数据, 含协议头.</param>
		public static M2C_DB_MAIL_DATA Load(byte[] UnpackData)
		{
			// The constructor runs before Unpack, so ID already holds this type's value when the
			// buffer is read.
			M2C_DB_MAIL_DATA protocol = new M2C_DB_MAIL_DATA();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		/// <summary>
		/// 从一个字符串中加载一个M2C_DB_MAIL_DATA.
		/// </summary>
		/// <param name="p">所要加载调协议的字符串表示种.</param>
		public static M2C_DB_MAIL_DATA Load(string p)
		{
			// Parse fills the fields from the text form; a parse failure still returns the
			// instance, holding the fields that were read before the failure.
			M2C_DB_MAIL_DATA protocol = new M2C_DB_MAIL_DATA();
			protocol.Parse(p);
			return protocol;
		}
		/// <summary>
		/// 打包当成员变量.
		/// </summary>
		/// <param name="packID">打包的数据是否包含协议ID.</param>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// The reading side must pass the same flag to DefaultUnpack, so that the ID is read
			// back before the members and not taken as the first field.
			if (packID) packer.PackU32((uint)ID);
			PackMembers(ref packer);
			// Data is replaced by the new buffer each time this runs.
			Data = packer.GetBuffer();
		}
		/// <summary>
		/// 打包所有成员变量.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			// The base part goes first, and UnpackMembers reads it first as well.
			base.PackMembers(ref packer);
			packer.Pack_int64(lUniqueID);
			packer.Pack_byte(Type);
			packer.Pack_string(SenderID);
			packer.Pack_string(Sender);
			packer.Pack_string(ReceiverID);
			packer.Pack_string(Receiver);
			packer.Pack_string(Title);
			packer.Pack_string(Content);
			// Each array is written at whatever length it has at the time, not at the three slots
			// it starts with.
			packer.PackArray(get1);
			packer.PackArray(get2);
			packer.Pack_uint32(flag);
			packer.Pack_uint32(MailHeroId);
			// SendTime is the last field; UnpackMembers must read it last too.
			packer.Pack_datetime(SendTime);
		}
		/// <summary>
		/// 解包成员变量.
		/// </summary>
		/// <param name="UnpackData">存有协议二进制数据的数组.</param>
		/// <param name="unpackID">二进制数据中是否包含协议ID.</param>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			// Keeps the unpacker's position after the last member, so the caller can see how many
			// bytes this message used.
			UnpackedIndex = unpacker.Index;
		}
		/// <summary>
		/// 解包所有成员变量.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			lUniqueID = Unpacker.Get_int64();
			Type = Unpacker.Get_byte();
			SenderID = Unpacker.Get_string();
			Sender = Unpacker.Get_string();
			ReceiverID = Unpacker.Get_string();
			Receiver = Unpacker.Get_string();
			Title = Unpacker.Get_string();
			Content = Unpacker.Get_string();
			get1 = Unpacker.GetArray_int32();
			get2 = Unpacker.GetArray_int32();
			flag = Unpacker.Get_uint32();
			MailHeroId = Unpacker.Get_uint32();
			SendTime = Unpacker.Get_datetime();
		}
		/// <summary>
		/// 以协议约定的方式打印成员变量.
		/// </summary>
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			// The base text is wrapped as "{...}," only when it is not empty; DefaultParse looks
			// for that leading brace to skip it.
			if (p != string.Empty) p = "{" + p + "},";
			// Numbers are written as hex with no prefix; for example, lUniqueID 255 becomes "ff,".
			p += lUniqueID.ToString("x") + ",";
			p += Type.ToString("x") + ",";
			// Strings are written as they are, each followed by a comma.
			p += SenderID + ",";
			p += Sender + ",";
			p += ReceiverID + ",";
			p += Receiver + ",";
			p += Title + ",";
			p += Content + ",";
			p += ProtocolBase.ArrayToString(get1) + ",";
			p += ProtocolBase.ArrayToString(get2) + ",";
			p += flag.ToString("x") + ",";
			p += MailHeroId.ToString("x") + ",";
			// The time is written to the second, so any fraction of a second is not kept in the
			// text form.
			p += SendTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
			return p;
		}
		/// <summary>
		/// 以协议约定的方式解析协议.
		/// </summary>
		/// <param name="p">输入:字符串;输出:被截取掉协议的字符串剩余部分.</param>
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves every field as it was.
			if (p == string.Empty) return true;
			// For "{abc},ff,..." q becomes "abc},ff,...". If the base parse succeeds, p moves past
			// the first "}," found in what is left of q, giving "ff,...". If the base parse fails,
			// or no "}," is found, p still starts with the brace.
			if (p[0] == '{')
			{
				string q = p.Substring(1);
				if (base.DefaultParse(ref q))
				{
					int index = q.IndexOf("},");
					if (index >= 0) p = q.Substring(index + 2);
				}
			}
			// Each call takes one field off the front of p. The first failure returns false, and
			// the fields already parsed keep their new values.
			if (!ProtocolBase.ParseLong(ref p, ref lUniqueID)) return false;
			if (!ProtocolBase.ParseByte(ref p, ref Type)) return false;
			if (!ProtocolBase.ParseString(ref p, ref SenderID)) return false;
			if (!ProtocolBase.ParseString(ref p, ref Sender)) return false;
			if (!ProtocolBase.ParseString(ref p, ref ReceiverID)) return false;
			if (!ProtocolBase.ParseString(ref p, ref Receiver)) return false;
			if (!ProtocolBase.ParseString(ref p, ref Title)) return false;
			if (!ProtocolBase.ParseString(ref p, ref Content)) return false;
			// The out parameter replaces the whole array, so its length comes from the text.
			if (!ProtocolBase.ParseArray(ref p, out get1)) return false;
			if (!ProtocolBase.ParseArray(ref p, out get2)) return false;
			if (!ProtocolBase.ParseUInt(ref p, ref flag)) return false;
			if (!ProtocolBase.ParseUInt(ref p, ref MailHeroId)) return false;
			if (!ProtocolBase.ParseTime(ref p, ref SendTime)) return false;
			return true;
		}

		/// <summary>
		/// Byte-backed codes numbered from HERO = 1 up to EQUIP = 7, each one higher than the last.
		/// </summary>
		public enum GET_TYPE : byte
		{
			HERO = 1,
			ITEM,
			REPUTATION,
			MONEY,
			POINT,
			AP,
			EQUIP,
		}

		/// <summary>
		/// Byte-backed codes: GOVERNMENT = 0, PLAYER = 1.
		/// </summary>
		public enum MAIL_TYPE : byte
		{
			GOVERNMENT = 0,
			PLAYER,
		}

		public long lUniqueID;
		public byte Type;
		public string SenderID = string.Empty;
		public string Sender = string.Empty;
		public string ReceiverID = string.Empty;
		public string Receiver = string.Empty;
		public string Title = string.Empty;
		public string Content = string.Empty;
		/// <summary>
		/// Both start as three zeros; unpacking or parsing swaps in an array of whatever length the
		/// data holds.
		/// </summary>
		public int[] get1 = new int[3];
		public int[] get2 = new int[3];
		/// <summary>
		/// Bit layout used by the methods below: bit 31 lock, bit 30 read, 0x4 award taken, 0x1
		/// system mail, and 0x10, 0x20, 0x40 and 0x80 pick the value GetHeroFlagId returns.
		/// </summary>
		public uint flag = 0;
		public System.DateTime SendTime = System.DateTime.MinValue;
		public uint MailHeroId = 0;

		/// <summary>
		/// Tests only the top bit, so the other bits do not change the answer.
		/// </summary>
		public bool IsLock() { return ((flag & (uint)0x80000000) != 0); }
		public void SetLock(bool Lock)
		{
			// Setting ORs in bit 31, and clearing ANDs with 0x7fffffff; for example, 0xC0000004
			// unlocked becomes 0x40000004, and the read and award bits stay set.
			if (Lock)
				flag |= 0x80000000;
			else
				flag &= 0x7fffffff;
		}

		public bool IsRead() { return ((flag & (uint)0x40000000) != 0); }
		public void SetRead(bool read)
		{
			// 0xbfffffff has every bit set except bit 30, so only the read bit is cleared.
			if (read)
				flag |= 0x40000000;
			else
				flag &= 0xbfffffff;
		}

		/// <summary>
		/// This only sets bit 0x4; nothing in this class clears it again.
		/// </summary>
		public void SetGetAward()
		{
			flag |= (uint)0x00000004;
		}
		public bool IsGetAward()
		{
			return (((uint)flag & (uint)0x00000004) != 0);
		}

		/// <summary>
		/// Sets bit 0x1 only; as with the award bit, this class has no method to clear it.
		/// </summary>
		public void SetSystemMail()
		{
			flag |= (uint)0x00000001;
		}
		public bool IsSystemMail()
		{
			return (((uint)flag & (uint)0x00000001) != 0);
		}

		/// <summary>
		/// A BossId of 0 sets the 0x80 bit but keeps the old MailHeroId, so GetHeroFlagId returns
		/// 1001 if that id is still zero.
		/// </summary>
		public void SetBossFlagAndId(uint BossId)
		{
			flag |= (uint)0x00000080;
			if (BossId != 0) MailHeroId = BossId;
		}

		/// <summary>
		/// The bits are checked from 0x10 up to 0x80, and the first one set decides the result; for
		/// example, flag 0x90 returns 2035 even though 0x80 is also set.
		/// </summary>
		public uint GetHeroFlagId()
		{
			if ((flag & 0x00000010) != 0)
				return 2035;
			if ((flag & 0x00000020) != 0)
				return 2033;
			if ((flag & 0x00000040) != 0)
				return 4031;
			// With 0x80 set and MailHeroId 7, the result is 7; with MailHeroId 0 it is 1001.
			if ((flag & 0x00000080) != 0)
				return MailHeroId == 0 ? (uint)1001 : MailHeroId;
			return 1001;
		}
	}

	/// <summary>
	/// The player's own state: point counters, name, flags, map lists, limits, friend and mail
	/// lists, and several nested messages.
	/// </summary>
	public class M2C_SelfData : ProtocolBase
	{
		public M2C_SelfData() { ID = ProtocolID.M2C_SelfData; }

		/// <summary>
		/// 从一个二进制串中加载一个M2C_SelfData.
		/// </summary>
		/// <param name="UnpackData">协议的二进制数据, 含协议头.</param>
		public static M2C_SelfData Load(byte[] UnpackData)
		{
			// Same load path as the mail record: a new instance, then Unpack on the full buffer.
			M2C_SelfData protocol = new M2C_SelfData();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		/// <summary>
		/// 从一个字符串中加载一个M2C_SelfData.
		/// </summary>
		/// <param name="p">所要加载调协议的字符串表示种.</param>
		public static M2C_SelfData Load(string p)
		{
			M2C_SelfData protocol = new M2C_SelfData();
			protocol.Parse(p);
			return protocol;
		}
		/// <summary>
		/// 打包当成员变量.
		/// </summary>
		/// <param name="packID">打包的数据是否包含协议ID.</param>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// The ID is written only when packID is set, and DefaultUnpack must be given the same
			// choice.
			if (packID) packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		/// <summary>
		/// 打包所有成员变量.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			// The base part comes first; the order of everything after it must match UnpackMembers
			// line for line.
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_int64(lPoints);
			packer.Pack_int64(lFreePoints);
			packer.Pack_int64(lTotalPoints);
			packer.Pack_int64(lTotalFreePoints);
			packer.Pack_string(pName);
			packer.Pack_uint32(uFlag);
			packer.Pack_byte(cType);
			packer.Pack_byte(cServant);
			packer.PackArray(Map);
			packer.PackArray(MapN);
			packer.PackArray(MapH);
			// Nested messages are written through PackProtocolBase with false, and GetProtocolBase
			// reads them back with the same false.
			packer.PackProtocolBase((ProtocolBase)ResourcesData, false);
			packer.Pack_int64(MomoHead);
			packer.PackArray(DailyActivity);
			packer.Pack_string(pIntro);
			packer.Pack_int32(nLastUseParty);
			packer.Pack_int64(lgovernment);
			packer.Pack_string(pInviteId);
			packer.Pack_uint32(nChatPicXid);
			packer.Pack_int64(lFriendNumber);
			packer.Pack_int32(HeroLimit);
			packer.Pack_int32(ItemLimit);
			packer.Pack_int32(FriendLimitEx);
			packer.Pack_int64(lLeader);
			packer.Pack_uint32(uBuyEnergyTimes);
			packer.Pack_int64(lBuyEnergyTimesDate);
			packer.Pack_uint32(InviteNumber);
			packer.Pack_boolean(IsInvite);
			packer.Pack_int64(lCostOnPoint);
			packer.Pack_int64(lLoginTime);
			packer.Pack_datetime(lBirth_Date);
			// Arrays of nested messages are written at their current length; the reading side
			// names each element type in GetArray_ProtocolBase.
			packer.PackArray(FriendList);
			packer.PackArray(CheckCFriendList);
			packer.PackArray(CheckAddFriendList);
			packer.PackArray(ActivityLogData);
			packer.PackArray(HeroBook);
			packer.PackArray(MailData);
			packer.PackArray(ExploreMaps);
			packer.PackArray(LimitDataList);
			packer.PackArray(IabDataList);
			packer.Pack_string(sBattleUID);
			packer.Pack_int64(lTutorFlag);
			packer.Pack_int32(iHeroExpand);
			packer.Pack_int32(iEquipExpand);
			// The three nested messages at the end start as new instances, so they are not null
			// unless someone sets them to null.
			packer.PackProtocolBase((ProtocolBase)WorldBoss, false);
			packer.PackProtocolBase((ProtocolBase)ActivityWorldBoss, false);
			packer.PackProtocolBase((ProtocolBase)EncounterBattle, false);
		}
		/// <summary>
		/// 解包成员变量.
		/// </summary>
		/// <param name="UnpackData">存有协议二进制数据的数组.</param>
		/// <param name="unpackID">二进制数据中是否包含协议ID.</param>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			// Keeps the reader's position after the last nested message.
			UnpackedIndex = unpacker.Index;
		}
		/// <summary>
		/// 解包所有成员变量.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			// Must read the fields in the order PackMembers wrote them; swapping two fields of the
			// same type would not fail, but would put values in the wrong fields.
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			lPoints = Unpacker.Get_int64();
			lFreePoints = Unpacker.Get_int64();
			lTotalPoints = Unpacker.Get_int64();
			lTotalFreePoints = Unpacker.Get_int64();
			pName = Unpacker.Get_string();
			uFlag = Unpacker.Get_uint32();
			cType = Unpacker.Get_byte();
			cServant = Unpacker.Get_byte();
			Map = Unpacker.GetArray_uint32();
			MapN = Unpacker.GetArray_uint32();
			MapH = Unpacker.GetArray_uint32();
			// The type argument decides which class is built for the nested message; it must match
			// the declared field type.
			ResourcesData = Unpacker.GetProtocolBase<M2C_Resources>(false);
			MomoHead = Unpacker.Get_int64();
			DailyActivity = Unpacker.GetArray_int32();
			pIntro = Unpacker.Get_string();
			nLastUseParty = Unpacker.Get_int32();
			lgovernment = Unpacker.Get_int64();
			pInviteId = Unpacker.Get_string();
			nChatPicXid = Unpacker.Get_uint32();
			lFriendNumber = Unpacker.Get_int64();
			HeroLimit = Unpacker.Get_int32();
			ItemLimit = Unpacker.Get_int32();
			FriendLimitEx = Unpacker.Get_int32();
			lLeader = Unpacker.Get_int64();
			uBuyEnergyTimes = Unpacker.Get_uint32();
			lBuyEnergyTimesDate = Unpacker.Get_int64();
			InviteNumber = Unpacker.Get_uint32();
			IsInvite = Unpacker.Get_boolean();
			lCostOnPoint = Unpacker.Get_int64();
			lLoginTime = Unpacker.Get_int64();
			lBirth_Date = Unpacker.Get_datetime();
			// Both friend-check lists use the same element type, so only their order tells them
			// apart.
			FriendList = Unpacker.GetArray_ProtocolBase<M2C_DB_FRIEND_DATA>();
			CheckCFriendList = Unpacker.GetArray_ProtocolBase<M2C_DB_CHECKFRIEND_DATA>();
			CheckAddFriendList = Unpacker.GetArray_ProtocolBase<M2C_DB_CHECKFRIEND_DATA>();
			ActivityLogData = Unpacker.GetArray_ProtocolBase<M2C_ACTIVITYLOG_DATA>();
			HeroBook = Unpacker.GetArray_ProtocolBase<DB_HEROBOOK_DATA>();
			MailData = Unpacker.GetArray_ProtocolBase<M2C_DB_MAIL_DATA>();
			ExploreMaps = Unpacker.GetArray_ProtocolBase<DB_EXPLOREMAP_DATA>();
			LimitDataList = Unpacker.GetArray_ProtocolBase<DB_LIMITPOINT_DATA>();
			IabDataList = Unpacker.GetArray_ProtocolBase<DB_IAB_DATA>();
			sBattleUID = Unpacker.Get_string();
			lTutorFlag = Unpacker.Get_int64();
			iHeroExpand = Unpacker.Get_int32();
			iEquipExpand = Unpacker.Get_int32();
			// WorldBoss and ActivityWorldBoss share a type too, so their order here must match
			// PackMembers.
			WorldBoss = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>(false);
			ActivityWorldBoss = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>(false);
			EncounterBattle = Unpacker.GetProtocolBase<DB_ENCOUNTERBATTLE_DATA>(false);
		}
		/// <summary>
		/// 以协议约定的方式打印成员变量.
		/// </summary>
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			// The base text gets the same brace wrapping as in the mail record, and DefaultParse
			// undoes it in the same way.
			if (p != string.Empty) p = "{" + p + "},";
			p += login_id.ToString("x") + ",";
			p += lPoints.ToString("x") + ",";
			p += lFreePoints.ToString("x") + ",";
			p += lTotalPoints.ToString("x") + ",";
			p += lTotalFreePoints.ToString("x") + ",";
			p += pName + ",";
			p += uFlag.ToString("x") + ",";
			p += cType.ToString("x") + ",";
			p += cServant.ToString("x") + ",";
			p += ProtocolBase.ArrayToString(Map) + ",";
			p += ProtocolBase.ArrayToString(MapN) + ",";
			p += ProtocolBase.ArrayToString(MapH) + ",";
			// ResourcesData has no default instance, so it must be set by unpacking, parsing or
			// assignment before this method calls its ToString.
			p += "{" + ResourcesData.ToString() + "},";
			p += MomoHead.ToString("x") + ",";
			p += ProtocolBase.ArrayToString(DailyActivity) + ",";
			// pName and pInviteId start as null; joining null to a string adds no text.
			p += pIntro + ",";
			p += nLastUseParty.ToString("x") + ",";
			p += lgovernment.ToString("x") + ",";
			p += pInviteId + ",";
			p += nChatPicXid.ToString("x") + ",";
			p += lFriendNumber.ToString("x") + ",";
			p += HeroLimit.ToString("x") + ",";
			p += ItemLimit.ToString("x") + ",";
			p += FriendLimitEx.ToString("x") + ",";
			p += lLeader.ToString("x") + ",";
			p += uBuyEnergyTimes.ToString("x") + ",";
			p += lBuyEnergyTimesDate.ToString("x") + ",";
			p += InviteNumber.ToString("x") + ",";
			// The flag is written as "1," or "0," and ParseBool reads it back.
			p += IsInvite ? "1," : "0,";
			p += lCostOnPoint.ToString("x") + ",";
			p += lLoginTime.ToString("x") + ",";
			// Same to-the-second time format as the mail record.
			p += lBirth_Date.ToString("yyyy/MM/dd HH:mm:ss") + ",";
			// Each list is written through ArrayToString and read back by the typed ParseArray
			// calls below.
			p += ProtocolBase.ArrayToString(FriendList) + ",";
			p += ProtocolBase.ArrayToString(CheckCFriendList) + ",";
			p += ProtocolBase.ArrayToString(CheckAddFriendList) + ",";
			p += ProtocolBase.ArrayToString(ActivityLogData) + ",";
			p += ProtocolBase.ArrayToString(HeroBook) + ",";
			p += ProtocolBase.ArrayToString(MailData) + ",";
			p += ProtocolBase.ArrayToString(ExploreMaps) + ",";
			p += ProtocolBase.ArrayToString(LimitDataList) + ",";
			p += ProtocolBase.ArrayToString(IabDataList) + ",";
			p += sBattleUID + ",";
			p += lTutorFlag.ToString("x") + ",";
			p += iHeroExpand.ToString("x") + ",";
			p += iEquipExpand.ToString("x") + ",";
			// Each nested message gets its own "{...}," wrapper, which ParseProtocol reads back.
			p += "{" + WorldBoss.ToString() + "},";
			p += "{" + ActivityWorldBoss.ToString() + "},";
			p += "{" + EncounterBattle.ToString() + "},";
			return p;
		}
		/// <summary>
		/// 以协议约定的方式解析协议.
		/// </summary>
		/// <param name="p">输入:字符串;输出:被截取掉协议的字符串剩余部分.</param>
		public override bool DefaultParse(ref string p)
		{
			// An empty string leaves every field as it was and counts as success.
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string q = p.Substring(1);
				if (base.DefaultParse(ref q))
				{
					int index = q.IndexOf("},");
					if (index >= 0) p = q.Substring(index + 2);
				}
			}
			// Parsing stops at the first field that fails; the fields parsed before it keep their
			// new values.
			if (!ProtocolBase.ParseLong(ref p, ref login_id)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref lPoints)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref lFreePoints)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref lTotalPoints)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref lTotalFreePoints)) return false;
			if (!ProtocolBase.ParseString(ref p, ref pName)) return false;
			if (!ProtocolBase.ParseUInt(ref p, ref uFlag)) return false;
			if (!ProtocolBase.ParseByte(ref p, ref cType)) return false;
			if (!ProtocolBase.ParseByte(ref p, ref cServant)) return false;
			if (!ProtocolBase.ParseArray(ref p, out Map)) return false;
			if (!ProtocolBase.ParseArray(ref p, out MapN)) return false;
			if (!ProtocolBase.ParseArray(ref p, out MapH)) return false;
			// The out parameter replaces ResourcesData with the parsed instance.
			if (!ProtocolBase.ParseProtocol<M2C_Resources>(ref p, out ResourcesData)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref MomoHead)) return false;
			if (!ProtocolBase.ParseArray(ref p, out DailyActivity)) return false;
			if (!ProtocolBase.ParseString(ref p, ref pIntro)) return false;
			if (!ProtocolBase.ParseInt(ref p, ref nLastUseParty)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref lgovernment)) return false;
			if (!ProtocolBase.ParseString(ref p, ref pInviteId)) return false;
			if (!ProtocolBase.ParseUInt(ref p, ref nChatPicXid)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref lFriendNumber)) return false;
			if (!ProtocolBase.ParseInt(ref p, ref HeroLimit)) return false;
			if (!ProtocolBase.ParseInt(ref p, ref ItemLimit)) return false;
			if (!ProtocolBase.ParseInt(ref p, ref FriendLimitEx)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref lLeader)) return false;
			if (!ProtocolBase.ParseUInt(ref p, ref uBuyEnergyTimes)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref lBuyEnergyTimesDate)) return false;
			if (!ProtocolBase.ParseUInt(ref p, ref InviteNumber)) return false;
			if (!ProtocolBase.ParseBool(ref p, ref IsInvite)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref lCostOnPoint)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref lLoginTime)) return false;
			if (!ProtocolBase.ParseTime(ref p, ref lBirth_Date)) return false;
			// Each typed ParseArray builds elements of the named class and replaces the whole
			// list.
			if (!ProtocolBase.ParseArray<M2C_DB_FRIEND_DATA>(ref p, out FriendList)) return false;
			if (!ProtocolBase.ParseArray<M2C_DB_CHECKFRIEND_DATA>(ref p, out CheckCFriendList)) return false;
			if (!ProtocolBase.ParseArray<M2C_DB_CHECKFRIEND_DATA>(ref p, out CheckAddFriendList)) return false;
			if (!ProtocolBase.ParseArray<M2C_ACTIVITYLOG_DATA>(ref p, out ActivityLogData)) return false;
			if (!ProtocolBase.ParseArray<DB_HEROBOOK_DATA>(ref p, out HeroBook)) return false;
			if (!ProtocolBase.ParseArray<M2C_DB_MAIL_DATA>(ref p, out MailData)) return false;
			if (!ProtocolBase.ParseArray<DB_EXPLOREMAP_DATA>(ref p, out ExploreMaps)) return false;
			if (!ProtocolBase.ParseArray<DB_LIMITPOINT_DATA>(ref p, out LimitDataList)) return false;
			if (!ProtocolBase.ParseArray<DB_IAB_DATA>(ref p, out IabDataList)) return false;
			if (!ProtocolBase.ParseString(ref p, ref sBattleUID)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref lTutorFlag)) return false;
			if (!ProtocolBase.ParseInt(ref p, ref iHeroExpand)) return false;
			if (!ProtocolBase.ParseInt(ref p, ref iEquipExpand)) return false;
			if (!ProtocolBase.ParseProtocol<DB_WORLDBOSS_DATA>(ref p, out WorldBoss)) return false;
			if (!ProtocolBase.ParseProtocol<DB_WORLDBOSS_DATA>(ref p, out ActivityWorldBoss)) return false;
			// The last field; success here means every field was read.
			if (!ProtocolBase.ParseProtocol<DB_ENCOUNTERBATTLE_DATA>(ref p, out EncounterBattle)) return false;
			return true;
		}

		public long login_id = 0;
		public long lPoints = 0;
		public long lFreePoints = 0;
		public long lTotalPoints = 0;
		public long lTotalFreePoints = 0;
		/// <summary>
		/// No initializer, so this is null until it is unpacked, parsed or assigned.
		/// </summary>
		public string pName;
		public uint uFlag = 0;
		public byte cType = 0;
		public byte cServant = 0;
		/// <summary>
		/// The three map lists start empty rather than null.
		/// </summary>
		public uint[] Map = new uint[0];
		public uint[] MapN = new uint[0];
		public uint[] MapH = new uint[0];
		/// <summary>
		/// Null by default, unlike the nested messages at the end of the class.
		/// </summary>
		public M2C_Resources ResourcesData;
		public long MomoHead = 0;
		/// <summary>
		/// Starts as eleven zeros; unpacking or parsing replaces it with an array of the length
		/// found in the data.
		/// </summary>
		public int[] DailyActivity = new int[11];
		public string pIntro = string.Empty;
		public int nLastUseParty = 0;
		public long lgovernment = 0;
		public string pInviteId;
		public uint nChatPicXid = 0;
		public long lFriendNumber = 0;
		public int HeroLimit = 0;
		public int ItemLimit = 0;
		public int FriendLimitEx = 0;
		public long lLeader = 0;
		public uint uBuyEnergyTimes = 0;
		public long lBuyEnergyTimesDate = 0;
		public uint InviteNumber = 0;
		public bool IsInvite = false;
		public long lCostOnPoint = 0;
		public long lLoginTime = 0;
		public System.DateTime lBirth_Date = System.DateTime.MinValue;
		/// <summary>
		/// Every list starts as an empty array, so code that loops over a new instance finds no
		/// items and needs no null check.
		/// </summary>
		public M2C_DB_FRIEND_DATA[] FriendList = new M2C_DB_FRIEND_DATA[0];
		public M2C_DB_CHECKFRIEND_DATA[] CheckCFriendList = new M2C_DB_CHECKFRIEND_DATA[0];
		public M2C_DB_CHECKFRIEND_DATA[] CheckAddFriendList = new M2C_DB_CHECKFRIEND_DATA[0];
		public M2C_ACTIVITYLOG_DATA[] ActivityLogData = new M2C_ACTIVITYLOG_DATA[0];
		public DB_HEROBOOK_DATA[] HeroBook = new DB_HEROBOOK_DATA[0];
		public M2C_DB_MAIL_DATA[] MailData = new M2C_DB_MAIL_DATA[0];
		public DB_EXPLOREMAP_DATA[] ExploreMaps = new DB_EXPLOREMAP_DATA[0];
		public DB_LIMITPOINT_DATA[] LimitDataList = new DB_LIMITPOINT_DATA[0];
		public DB_IAB_DATA[] IabDataList = new DB_IAB_DATA[0];
		public string sBattleUID = string.Empty;
		public long lTutorFlag = 0;
		public int iHeroExpand = 0;
		public int iEquipExpand = 0;
		public DB_WORLDBOSS_DATA WorldBoss = new DB_WORLDBOSS_DATA();
		public DB_WORLDBOSS_DATA ActivityWorldBoss = new DB_WORLDBOSS_DATA();
		public DB_ENCOUNTERBATTLE_DATA EncounterBattle = new DB_ENCOUNTERBATTLE_DATA();
	}

	/// <summary>
	/// Three fields: a login id, an account string and a one-byte patch type.
	/// </summary>
	public class C2M_Reconnect : ProtocolBase
	{
		/// <summary>
		/// Sets ID so a packed buffer carries this type when packID is true.
		/// </summary>
		public C2M_Reconnect() { ID = ProtocolID.C2M_Reconnect; }

		/// <summary>
		/// 从一个二进制串中加载一个C2M_Reconnect.
		/// </summary>
		/// <param name="UnpackData">协议的二进制数据, 含协议头.</param>
		public static C2M_Reconnect Load(byte[] UnpackData)
		{
			// A new instance filled from the binary buffer through Unpack.
			C2M_Reconnect protocol = new C2M_Reconnect();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		/// <summary>
		/// 从一个字符串中加载一个C2M_Reconnect.
		/// </summary>
		/// <param name="p">所要加载调协议的字符串表示种.</param>
		public static C2M_Reconnect Load(string p)
		{
			C2M_Reconnect protocol = new C2M_Reconnect();
			protocol.Parse(p);
			return protocol;
		}
		/// <summary>
		/// 打包当成员变量.
		/// </summary>
		/// <param name="packID">打包的数据是否包含协议ID.</param>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// The ID is written before the members only when packID is true.
			if (packID) packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		/// <summary>
		/// 打包所有成员变量.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Order is login_id, then sAccount, then patch_type; UnpackMembers and DefaultParse
			// follow the same order.
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_string(sAccount);
			packer.Pack_byte(patch_type);
		}
		/// <summary>
		/// 解包成员变量.
		/// </summary>
		/// <param name="UnpackData">存有协议二进制数据的数组.</param>
		/// <param name="unpackID">二进制数据中是否包含协议ID.</param>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			// Keeps how far the reader got after patch_type.
			UnpackedIndex = unpacker.Index;
		}
		/// <summary>
		/// 解包所有成员变量.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			// Reads the base part first, then the three fields in packing order.
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			sAccount = Unpacker.Get_string();
			patch_type = Unpacker.Get_byte();
		}
		/// <summary>
		/// 以协议约定的方式打印成员变量.
		/// </summary>
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			// The base text is wrapped in braces only when there is any.
			if (p != string.Empty) p = "{" + p + "},";
			p += login_id.ToString("x") + ",";
			p += sAccount + ",";
			// The byte is written as hex; for example, 10 becomes "a,".
			p += patch_type.ToString("x") + ",";
			return p;
		}
		/// <summary>
		/// 以协议约定的方式解析协议.
		/// </summary>
		/// <param name="p">输入:字符串;输出:被截取掉协议的字符串剩余部分.</param>
		public override bool DefaultParse(ref string p)
		{
			// Empty text is accepted and leaves all three fields as they were.
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string q = p.Substring(1);
				if (base.DefaultParse(ref q))
				{
					int index = q.IndexOf("},");
					if (index >= 0) p = q.Substring(index + 2);
				}
			}
			// The first field that fails to parse returns false; any field parsed before it keeps
			// its new value.
			if (!ProtocolBase.ParseLong(ref p, ref login_id)) return false;
			if (!ProtocolBase.ParseString(ref p, ref sAccount)) return false;
			if (!ProtocolBase.ParseByte(ref p, ref patch_type)) return false;
			return true;
		}

		public long login_id = 0;
		/// <summary>
		/// Starts as null until it is unpacked, parsed or assigned.
		/// </summary>
		public string sAccount;
		public byte patch_type = 0;
	}
}
