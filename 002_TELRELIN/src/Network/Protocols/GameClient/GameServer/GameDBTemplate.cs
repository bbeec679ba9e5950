/*
 * Declares request (C2M) and reply (M2C) messages as ProtocolBase subclasses. Each class sets its
 * ProtocolID in its constructor and converts its public fields to and from two forms: a binary
 * buffer built with BinaryPacker and read with BinaryUnpacker, and a comma-separated text form
 * with numbers in hexadecimal. In every class the base members come first, then the class's own
 * fields in one fixed order. That order is shared by PackMembers, UnpackMembers, DefaultToString
 * and DefaultParse, so a field added or moved in one of them must be changed the same way in the
 * other three.
 */
using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/******************************************************************************************/
	// 当前协议是 获得奖励的回馈。
	/******************************************************************************************/
	public class M2C_GetAward : ProtocolBase
	{
		/// <summary>
		/// Both arrays start as null, while the reward arrays in the other replies here start
		/// empty, so a default instance reaches PackArray and ArrayToString with null references.
		/// </summary>
		public M2C_DB_AWARD_DATA[] Award;
		public DB_ACTIVITYAWARD_DATA[] ActivityAward;
		/// <summary>
		/// Packed after both arrays, so on the wire the count of invited players is the last value,
		/// as a 32-bit unsigned integer.
		/// </summary>
		public uint uInviteNumber = 0; //  邀请码界面上 已邀请的人数

		// 构架函数。
		public M2C_GetAward()
		{
			// The constructor fixes the ID, so DefaultPack with packID set writes the right
			// protocol number without further setup.
			ID = ProtocolID.M2C_GetAward;
		}

		// 使用 二进制数据材料 加载。
		public static M2C_GetAward Load(byte[] UnpackData)
		{
			// Each call builds a new instance, so a loaded message never keeps values from an
			// earlier one.
			M2C_GetAward p = new M2C_GetAward();
			p.Unpack(UnpackData);
			return p;
		}

		// 将文本 解析为协议。
		public static M2C_GetAward Load(string p)
		{
			// The object is returned whatever Parse made of the text; members that could not be
			// read keep their constructor defaults.
			M2C_GetAward protocol = new M2C_GetAward();
			protocol.Parse(p);
			return protocol;
		}

		// 打包。
		public override void DefaultPack(bool packID)
		{
			// A fresh packer on every call means Data is replaced, not appended to, when a message
			// is packed twice.
			BinaryPacker packer = new BinaryPacker(); // 将协议 打包成 二进制数据。

			// With packID false the ID is left out, and the bytes then carry only the members; the
			// reader must pass the same choice as unpackID.
			if(packID) packer.PackU32((UInt32)this.ID);	// 打包 协议 ID。
			PackMembers(ref packer);				// 将协议本身 打包成 二进制。

			// The finished buffer lands in the inherited Data field; nothing is written there
			// until every member has been packed.
			Data = packer.GetBuffer();
		}

		// 打包协议本身。
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Base members go first, and UnpackMembers reads them first, so the two methods stay
			// aligned byte for byte.
			base.PackMembers(ref packer);
			packer.PackArray(Award);	
			packer.PackArray(ActivityAward);
			packer.Pack_uint32(uInviteNumber);
		}
		
		// 解包。
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData); // 使用二进制包 创建 解包对象。

			// If the bytes were packed without an ID but unpackID is true, the first 32 bits of
			// the members are taken as the ID and every later field shifts.
			if(unpackID) this.ID = (ProtocolID)unpack.GetU32();	// 将 协议 ID 解包。
			UnpackMembers(ref unpack);						// 将二进制 解包 成协议本身。

			// Records where the unpacker stopped after the last member, the end of this message
			// inside UnpackData.
			UnpackedIndex = unpack.Index;
		}

		// 解包协议本身。
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Same order as PackMembers: Award, then ActivityAward, then uInviteNumber.
			Award = Unpacker.GetArray_ProtocolBase<M2C_DB_AWARD_DATA>();
			ActivityAward = Unpacker.GetArray_ProtocolBase<DB_ACTIVITYAWARD_DATA>();
			uInviteNumber = Unpacker.Get_uint32();
		}

		// 打包到文本。
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			// Base text, when there is any, is wrapped as a group; a base string "x" gives "{x},"
			// ahead of this class's own fields.
			if(str.CompareTo(string.Empty) != 0) str = "{" + str + "},";
			str += ArrayToString(Award) + ",";
			str += ArrayToString(ActivityAward) + ",";
			// Hex without prefix: 12 invited players is written "c,".
			str += uInviteNumber.ToString("x") + ",";
			return str;
		}

		// 从文本解包。
		public override bool DefaultParse(ref string p)
		{	
			// 解析时 要去掉字符 ( '{', '}' )。
			if(p.CompareTo(string.Empty) == 0) return true;
			// A leading brace marks the base group: base members are parsed from the text after
			// the brace, and p skips to just past the first "}," only when base parsing succeeds
			// and that marker is found; otherwise p is left as it was.
			if(p[0] == '{')
			{
				string s = p.Substring(1);	
				if(base.DefaultParse(ref s))
				{
					int index = s.IndexOf("},"); 
					if(index >= 0) p = s.Substring(index + 2);
				}
			}

			// 解析成员。
			if(!ParseArray<M2C_DB_AWARD_DATA>(ref p, out Award)) return false;
			if(!ParseArray<DB_ACTIVITYAWARD_DATA>(ref p, out ActivityAward)) return false;
			if(!ParseUInt(ref p, ref uInviteNumber)) return false;
			return true;
		}

	} // M2C_GetAward

	/******************************************************************************************/
	// 当前协议是 申请领取任务奖励。
	/******************************************************************************************/
	public class C2M_SaveAward : ProtocolBase
	{
		/// <summary>
		/// The award ID goes on the wire as a 32-bit unsigned integer, before the one-byte cType.
		/// </summary>
		public uint uAwardID = 0;	// 领取的奖励的ID
		public byte cType = 0;

		// 构架函数。
		public C2M_SaveAward()
		{
			ID = ProtocolID.C2M_SaveAward;
		}

		// 使用 二进制数据材料 加载。
		public static C2M_SaveAward Load(byte[] UnpackData)
		{
			C2M_SaveAward p = new C2M_SaveAward();
			p.Unpack(UnpackData);
			return p;
		}

		// 将文本 解析为协议。
		public static C2M_SaveAward Load(string p)
		{
			C2M_SaveAward protocol = new C2M_SaveAward();
			protocol.Parse(p);
			return protocol;
		}

		// 打包。
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker(); // 将协议 打包成 二进制数据。

			if(packID) packer.PackU32((UInt32)this.ID);	// 打包 协议 ID。
			PackMembers(ref packer);				// 将协议本身 打包成 二进制。

			Data = packer.GetBuffer();
		}

		// 打包协议本身。
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(uAwardID);
			// cType takes a single byte, so values above 255 cannot be sent.
			packer.Pack_byte(cType);
		}
		
		// 解包。
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData); // 使用二进制包 创建 解包对象。

			if(unpackID) this.ID = (ProtocolID)unpack.GetU32();	// 将 协议 ID 解包。
			UnpackMembers(ref unpack);						// 将二进制 解包 成协议本身。

			UnpackedIndex = unpack.Index;
		}

		// 解包协议本身。
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			uAwardID = Unpacker.Get_uint32();
			cType = Unpacker.Get_byte();
		}

		// 打包到文本。
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if(str.CompareTo(string.Empty) != 0) str = "{" + str + "},";
			str += uAwardID.ToString("x") + ",";
			// With uAwardID 26 and cType 10 and empty base text, this method yields "1a,a,".
			str += cType.ToString("x") + ",";
			return str;
		}

		// 从文本解包。
		public override bool DefaultParse(ref string p)
		{	
			// 解析时 要去掉字符 ( '{', '}' )。
			if(p.CompareTo(string.Empty) == 0) return true;
			if(p[0] == '{')
			{
				string s = p.Substring(1);	
				if(base.DefaultParse(ref s))
				{
					int index = s.IndexOf("},"); 
					if(index >= 0) p = s.Substring(index + 2);
				}
			}

			// 解析成员。
			if(!ParseUInt(ref p, ref uAwardID)) return false;
			if(!ParseByte(ref p, ref cType)) return false;
			return true;
		}

	} // C2M_SaveAward
  
	  
	  
	  
	
	
	/******************************************************************************************/
	// 当前协议是 领取任务奖励的回馈。
	/******************************************************************************************/
	public class M2C_SaveAward : ProtocolBase
	{
		public uint uAwardID = 0;	// 领取的奖励的ID
		public byte cType = 0;
		/// <summary>
		/// The five amounts are signed 64-bit values, packed and printed in this fixed order:
		/// Reputation, Money, FreePoint, AP, Exp.
		/// </summary>
		public long Reputation = 0;	// 增加的 威望。
		public long Money = 0;		// 增加的 金钱。
		public long FreePoint = 0;  // 增加的 免费钻石
		public long AP = 0;			// 增加的 AP。
		public long Exp = 0;	    // 增加的 经验根据下面的字段 增加的 英雄经验、玩家经验。

		/// <summary>
		/// These start as empty arrays rather than null, so a reply with no items, heroes or
		/// equipment can be packed without assigning them.
		/// </summary>
		public DB_ITEM_DATA[] Item = new DB_ITEM_DATA[0];	// 获得的 道具。
		public DB_HERO_DATA[] Hero = new DB_HERO_DATA[0];   // 新获得的 英雄。
		public DB_EQUIP_DATA[] Equip = new DB_EQUIP_DATA[0];	// 获得的 装备。

		// 构架函数。
		public M2C_SaveAward()
		{
			ID = ProtocolID.M2C_SaveAward;
		}

		// 使用 二进制数据材料 加载。
		public static M2C_SaveAward Load(byte[] UnpackData)
		{
			M2C_SaveAward p = new M2C_SaveAward();
			p.Unpack(UnpackData);
			return p;
		}

		// 将文本 解析为协议。
		public static M2C_SaveAward Load(string p)
		{
			M2C_SaveAward protocol = new M2C_SaveAward();
			protocol.Parse(p);
			return protocol;
		}

		// 打包。
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker(); // 将协议 打包成 二进制数据。

			if(packID) packer.PackU32((UInt32)this.ID);	// 打包 协议 ID。
			PackMembers(ref packer);				// 将协议本身 打包成 二进制。

			Data = packer.GetBuffer();
		}

		// 打包协议本身。
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(uAwardID);
			packer.Pack_byte(cType);
			// All scalars come before the three arrays on the wire, and UnpackMembers reads them
			// in the same sequence.
			packer.Pack_int64(Reputation);
			packer.Pack_int64(Money);
			packer.Pack_int64(FreePoint);
			packer.Pack_int64(AP);
			packer.Pack_int64(Exp);
			packer.PackArray(Item);
			packer.PackArray(Hero);
			packer.PackArray(Equip);
		}
		
		// 解包。
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData); // 使用二进制包 创建 解包对象。

			if(unpackID) this.ID = (ProtocolID)unpack.GetU32();	// 将 协议 ID 解包。
			UnpackMembers(ref unpack);						// 将二进制 解包 成协议本身。

			UnpackedIndex = unpack.Index;
		}

		// 解包协议本身。
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			uAwardID = Unpacker.Get_uint32();
			cType = Unpacker.Get_byte();
			Reputation = Unpacker.Get_int64();
			Money = Unpacker.Get_int64();
			FreePoint = Unpacker.Get_int64();
			AP = Unpacker.Get_int64();
			Exp = Unpacker.Get_int64();
			
			// The element type chosen here must match the one packed at the same position;
			// swapping Item and Hero would read one record type as the other.
			Item = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			Hero = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			Equip = Unpacker.GetArray_ProtocolBase<DB_EQUIP_DATA>();
		}

		// 打包到文本。
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if(str.CompareTo(string.Empty) != 0) str = "{" + str + "},";
			str += uAwardID.ToString("x") + ",";
			str += cType.ToString("x") + ",";
			// Signed values print as two's-complement hex, so a Reputation of -1 becomes
			// "ffffffffffffffff,".
			str += Reputation.ToString("x") + ",";
			str += Money.ToString("x") + ",";
			str += FreePoint.ToString("x") + ",";
			str += AP.ToString("x") + ",";
			str += Exp.ToString("x") + ",";
			str += ArrayToString(Item) + ",";
			str += ArrayToString(Hero) + ",";
			str += ArrayToString(Equip) + ",";
			return str;
		}

		// 从文本解包。
		public override bool DefaultParse(ref string p)
		{	
			// 解析时 要去掉字符 ( '{', '}' )。
			if(p.CompareTo(string.Empty) == 0) return true;
			if(p[0] == '{')
			{
				string s = p.Substring(1);	
				if(base.DefaultParse(ref s))
				{
					int index = s.IndexOf("},"); 
					if(index >= 0) p = s.Substring(index + 2);
				}
			}

			// 解析成员。
			if(!ParseUInt(ref p, ref uAwardID)) return false;
			if(!ParseByte(ref p, ref cType)) return false;
			if(!ParseLong(ref p, ref Reputation)) return false;
			if(!ParseLong(ref p, ref Money)) return false;
			if(!ParseLong(ref p, ref FreePoint)) return false;
			if(!ParseLong(ref p, ref AP)) return false;
			if(!ParseLong(ref p, ref Exp)) return false;
			// The arrays follow the five long fields in text just as in binary, so ParseArray
			// starts where ParseLong on Exp left p.
			if(!ParseArray<DB_ITEM_DATA>(ref p, out Item)) return false;
			if(!ParseArray<DB_HERO_DATA>(ref p, out Hero)) return false;
			if(!ParseArray<DB_EQUIP_DATA>(ref p, out Equip)) return false;

			return true;
		}

	} // M2C_SaveAward
	

	/******************************************************************************************/
	// 当前协议是 商城界面上免费道具的一键领取。
	/******************************************************************************************/
	public class C2M_FastGet : ProtocolBase
	{
		/// <summary>
		/// Plain uint arrays, packed with the same PackArray call as the record arrays but read
		/// back with GetArray_uint32.
		/// </summary>
		public uint[] uNormalAward = new uint[0]; // 领取的 每日、每周、每月 奖励的 AwardID。
		public uint[] uActivityAward = new uint[0]; // 领取的 活动奖励的 AwardID。

		// 构架函数。
		public C2M_FastGet()
		{
			ID = ProtocolID.C2M_FastGet;
		}

		// 使用 二进制数据材料 加载。
		public static C2M_FastGet Load(byte[] UnpackData)
		{
			C2M_FastGet p = new C2M_FastGet();
			p.Unpack(UnpackData);
			return p;
		}

		// 将文本 解析为协议。
		public static C2M_FastGet Load(string p)
		{
			C2M_FastGet protocol = new C2M_FastGet();
			protocol.Parse(p);
			return protocol;
		}

		// 打包。
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker(); // 将协议 打包成 二进制数据。

			if(packID) packer.PackU32((UInt32)this.ID);	// 打包 协议 ID。
			PackMembers(ref packer);				// 将协议本身 打包成 二进制。

			Data = packer.GetBuffer();
		}

		// 打包协议本身。
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The normal list goes before the activity list; swapping these calls without swapping
			// the reads would swap the two lists on arrival.
			packer.PackArray(uNormalAward);
			packer.PackArray(uActivityAward);
		}
		
		// 解包。
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData); // 使用二进制包 创建 解包对象。

			if(unpackID) this.ID = (ProtocolID)unpack.GetU32();	// 将 协议 ID 解包。
			UnpackMembers(ref unpack);						// 将二进制 解包 成协议本身。

			UnpackedIndex = unpack.Index;
		}

		// 解包协议本身。
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// GetArray_uint32 is the reader for plain integer arrays, unlike GetArray_ProtocolBase
			// used for record arrays elsewhere in this file.
			uNormalAward = Unpacker.GetArray_uint32();
			uActivityAward = Unpacker.GetArray_uint32();
		}

		// 打包到文本。
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if(str.CompareTo(string.Empty) != 0) str = "{" + str + "},";
			str += ArrayToString(uNormalAward) + ",";
			str += ArrayToString(uActivityAward) + ",";
			return str;
		}

		// 从文本解包。
		public override bool DefaultParse(ref string p)
		{	
			// 解析时 要去掉字符 ( '{', '}' )。
			if(p.CompareTo(string.Empty) == 0) return true;
			if(p[0] == '{')
			{
				string s = p.Substring(1);	
				if(base.DefaultParse(ref s))
				{
					int index = s.IndexOf("},"); 
					if(index >= 0) p = s.Substring(index + 2);
				}
			}

			// 解析成员。
			if(!ParseArray(ref p, out uNormalAward)) return false;
			if(!ParseArray(ref p, out uActivityAward)) return false;
			return true;
		}

	} // C2M_FastGet
	
	
	
	
	
	
	
	
	
	
	/******************************************************************************************/
	// 当前协议是 商城界面上免费道具的一键领取的反馈。
	/******************************************************************************************/
	public class M2C_FastGet : ProtocolBase
	{
		/// <summary>
		/// Declared with the amounts first, but PackMembers, UnpackMembers and both text methods
		/// put the two ID arrays before the amounts; the wire order, not this declaration order, is
		/// the one to keep.
		/// </summary>
		public long Reputation = 0;	// 增加的 威望。
		public long Money = 0;		// 增加的 金钱。
		public long FreePoint = 0;  // 增加的 免费钻石
		public long AP = 0;			// 增加的 AP。
		public long Exp = 0;	    // 增加的 经验根据下面的字段 增加的 英雄经验、玩家经验。
		public uint[] uNormalAward = new uint[0]; // 领取的 每日、每周、每月 奖励的 AwardID。
		public uint[] uActivityAward = new uint[0]; // 领取的 活动奖励的 AwardID。

		public DB_ITEM_DATA[] Item = new DB_ITEM_DATA[0];	// 获得的 道具。
		public DB_HERO_DATA[] Hero = new DB_HERO_DATA[0];   // 新获得的 英雄。
		public DB_EQUIP_DATA[] Equip = new DB_EQUIP_DATA[0];	// 获得的 装备。
		public string pNote = string.Empty; //  多个道具描述的 多个提示。

		// 构架函数。
		public M2C_FastGet()
		{
			ID = ProtocolID.M2C_FastGet;
		}

		// 使用 二进制数据材料 加载。
		public static M2C_FastGet Load(byte[] UnpackData)
		{
			M2C_FastGet p = new M2C_FastGet();
			p.Unpack(UnpackData);
			return p;
		}

		// 将文本 解析为协议。
		public static M2C_FastGet Load(string p)
		{
			M2C_FastGet protocol = new M2C_FastGet();
			protocol.Parse(p);
			return protocol;
		}

		// 打包。
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker(); // 将协议 打包成 二进制数据。

			if(packID) packer.PackU32((UInt32)this.ID);	// 打包 协议 ID。
			PackMembers(ref packer);				// 将协议本身 打包成 二进制。

			Data = packer.GetBuffer();
		}

		// 打包协议本身。
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The echo of the two requested ID lists opens the reply body, ahead of the amounts
			// and received records.
			packer.PackArray(uNormalAward);
			packer.PackArray(uActivityAward);
			packer.Pack_int64(Reputation);
			packer.Pack_int64(Money);
			packer.Pack_int64(FreePoint);
			packer.Pack_int64(AP);
			packer.Pack_int64(Exp);
			packer.PackArray(Item);
			packer.PackArray(Hero);
			packer.PackArray(Equip);
			// pNote is the last field, so it is also the last thing UnpackMembers reads.
			packer.Pack_string(pNote);
		}
		
		// 解包。
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData); // 使用二进制包 创建 解包对象。

			if(unpackID) this.ID = (ProtocolID)unpack.GetU32();	// 将 协议 ID 解包。
			UnpackMembers(ref unpack);						// 将二进制 解包 成协议本身。

			UnpackedIndex = unpack.Index;
		}

		// 解包协议本身。
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			uNormalAward = Unpacker.GetArray_uint32();
			uActivityAward = Unpacker.GetArray_uint32();
			Reputation = Unpacker.Get_int64();
			Money = Unpacker.Get_int64();
			FreePoint = Unpacker.Get_int64();
			AP = Unpacker.Get_int64();
			Exp = Unpacker.Get_int64();
			Item = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			Hero = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			Equip = Unpacker.GetArray_ProtocolBase<DB_EQUIP_DATA>();
			// Reading pNote last mirrors Pack_string at the end of PackMembers.
			pNote = Unpacker.Get_string();
		}

		// 打包到文本。
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if(str.CompareTo(string.Empty) != 0) str = "{" + str + "},";
			str += ArrayToString(uNormalAward) + ",";
			str += ArrayToString(uActivityAward) + ",";
			str += Reputation.ToString("x") + ",";
			str += Money.ToString("x") + ",";
			str += FreePoint.ToString("x") + ",";
			str += AP.ToString("x") + ",";
			str += Exp.ToString("x") + ",";
			str += ArrayToString(Item) + ",";
			str += ArrayToString(Hero) + ",";
			str += ArrayToString(Equip) + ",";
			// The note is appended as is, with no quoting, before the final comma.
			str += pNote + ",";
			return str;
		}

		// 从文本解包。
		public override bool DefaultParse(ref string p)
		{	
			// 解析时 要去掉字符 ( '{', '}' )。
			if(p.CompareTo(string.Empty) == 0) return true;
			if(p[0] == '{')
			{
				string s = p.Substring(1);	
				if(base.DefaultParse(ref s))
				{
					int index = s.IndexOf("},"); 
					if(index >= 0) p = s.Substring(index + 2);
				}
			}

			// 解析成员。
			if(!ParseArray(ref p, out uNormalAward)) return false;
			if(!ParseArray(ref p, out uActivityAward)) return false;
			if(!ParseLong(ref p, ref Reputation)) return false;
			if(!ParseLong(ref p, ref Money)) return false;
			if(!ParseLong(ref p, ref FreePoint)) return false;
			if(!ParseLong(ref p, ref AP)) return false;
			if(!ParseLong(ref p, ref Exp)) return false;
			if(!ParseArray<DB_ITEM_DATA>(ref p, out Item)) return false;
			if(!ParseArray<DB_HERO_DATA>(ref p, out Hero)) return false;
			if(!ParseArray<DB_EQUIP_DATA>(ref p, out Equip)) return false;
			// ParseString is the last step; returning true means every field from uNormalAward to
			// pNote was read in order.
			if(!ParseString(ref p, ref pNote)) return false;

			return true;
		}

	} // M2C_FastGet
	
	
	
	
	
	
	
	
	
	
	/******************************************************************************************/
	// 当前协议是 玩家一键锁定。
	/******************************************************************************************/
	public class C2M_LockHero : ProtocolBase
	{
		/// <summary>
		/// UniqueID is a signed 64-bit value sent first, followed by the IsLock flag.
		/// </summary>
		public long UniqueID = 0;
		public bool IsLock = false;
		
		// 构架函数。
		public C2M_LockHero()
		{
			ID = ProtocolID.C2M_LockHero;
		}

		// 使用 二进制数据材料 加载。
		public static C2M_LockHero Load(byte[] UnpackData)
		{
			C2M_LockHero p = new C2M_LockHero();
			p.Unpack(UnpackData);
			return p;
		}

		// 将文本 解析为协议。
		public static C2M_LockHero Load(string p)
		{
			C2M_LockHero protocol = new C2M_LockHero();
			protocol.Parse(p);
			return protocol;
		}

		// 打包。
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker(); // 将协议 打包成 二进制数据。

			if(packID) packer.PackU32((UInt32)this.ID);	// 打包 协议 ID。
			PackMembers(ref packer);				// 将协议本身 打包成 二进制。

			Data = packer.GetBuffer();
		}

		// 打包协议本身。
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(UniqueID);
			// The flag goes through Pack_boolean and comes back through Get_boolean in
			// UnpackMembers.
			packer.Pack_boolean(IsLock);
		}
		
		// 解包。
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData); // 使用二进制包 创建 解包对象。

			if(unpackID) this.ID = (ProtocolID)unpack.GetU32();	// 将 协议 ID 解包。
			UnpackMembers(ref unpack);						// 将二进制 解包 成协议本身。

			UnpackedIndex = unpack.Index;
		}

		// 解包协议本身。
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			UniqueID = Unpacker.Get_int64();
			IsLock = Unpacker.Get_boolean();
		}

		// 打包到文本。
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if(str.CompareTo(string.Empty) != 0) str = "{" + str + "},";
			str += UniqueID.ToString("x") + ",";
			// The flag is written as "1," or "0,", not as hex like the numeric fields.
			str += IsLock ? "1," : "0,";
			return str;
		}

		// 从文本解包。
		public override bool DefaultParse(ref string p)
		{	
			// 解析时 要去掉字符 ( '{', '}' )。
			if(p.CompareTo(string.Empty) == 0) return true;
			if(p[0] == '{')
			{
				string s = p.Substring(1);	
				if(base.DefaultParse(ref s))
				{
					int index = s.IndexOf("},"); 
					if(index >= 0) p = s.Substring(index + 2);
				}
			}

			// 解析成员。
			if(!ParseLong(ref p, ref UniqueID)) return false;
			// ParseBool reads the flag that DefaultToString wrote as "1" or "0".
			if(!ParseBool(ref p, ref IsLock)) return false;
			return true;
		}

	} // C2M_LockHero

	/******************************************************************************************/
	// 当前协议是 玩家一键锁定的回馈。
	/******************************************************************************************/
	public class M2C_LockHero : ProtocolBase
	{
		/// <summary>
		/// The reply has the same two fields in the same order as C2M_LockHero, so the two layouts
		/// match field for field.
		/// </summary>
		public long UniqueID = 0;
		public bool IsLock = false;

		// 构架函数。
		public M2C_LockHero()
		{
			ID = ProtocolID.M2C_LockHero;
		}

		// 使用 二进制数据材料 加载。
		public static M2C_LockHero Load(byte[] UnpackData)
		{
			M2C_LockHero p = new M2C_LockHero();
			p.Unpack(UnpackData);
			return p;
		}

		// 将文本 解析为协议。
		public static M2C_LockHero Load(string p)
		{
			M2C_LockHero protocol = new M2C_LockHero();
			protocol.Parse(p);
			return protocol;
		}

		// 打包。
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker(); // 将协议 打包成 二进制数据。

			if(packID) packer.PackU32((UInt32)this.ID);	// 打包 协议 ID。
			PackMembers(ref packer);				// 将协议本身 打包成 二进制。

			Data = packer.GetBuffer();
		}

		// 打包协议本身。
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(UniqueID);
			packer.Pack_boolean(IsLock);
		}
		
		// 解包。
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData); // 使用二进制包 创建 解包对象。

			if(unpackID) this.ID = (ProtocolID)unpack.GetU32();	// 将 协议 ID 解包。
			UnpackMembers(ref unpack);						// 将二进制 解包 成协议本身。

			UnpackedIndex = unpack.Index;
		}

		// 解包协议本身。
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			UniqueID = Unpacker.Get_int64();
			IsLock = Unpacker.Get_boolean();
		}

		// 打包到文本。
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if(str.CompareTo(string.Empty) != 0) str = "{" + str + "},";
			str += UniqueID.ToString("x") + ",";
			str += IsLock ? "1," : "0,";
			return str;
		}

		// 从文本解包。
		public override bool DefaultParse(ref string p)
		{	
			// 解析时 要去掉字符 ( '{', '}' )。
			if(p.CompareTo(string.Empty) == 0) return true;
			if(p[0] == '{')
			{
				string s = p.Substring(1);	
				if(base.DefaultParse(ref s))
				{
					int index = s.IndexOf("},"); 
					if(index >= 0) p = s.Substring(index + 2);
				}
			}

			// 解析成员。
			if(!ParseLong(ref p, ref UniqueID)) return false;
			if(!ParseBool(ref p, ref IsLock)) return false;
			return true;
		}

	} // M2C_LockHero
	
	/******************************************************************************************/
	// 当前协议是 英雄装备。
	/******************************************************************************************/
	public class C2M_HeroEquip : ProtocolBase
	{
		/// <summary>
		/// lEquipHero starts as null and is packed as a nested record, unlike the array fields in
		/// the other classes.
		/// </summary>
		public DB_HERO_DATA lEquipHero;
		public long lEquipID = 0;
		
		// 构架函数。
		public C2M_HeroEquip()
		{
			ID = ProtocolID.C2M_HeroEquip;
		}

		// 使用 二进制数据材料 加载。
		public static C2M_HeroEquip Load(byte[] UnpackData)
		{
			C2M_HeroEquip p = new C2M_HeroEquip();
			p.Unpack(UnpackData);
			return p;
		}

		// 将文本 解析为协议。
		public static C2M_HeroEquip Load(string p)
		{
			C2M_HeroEquip protocol = new C2M_HeroEquip();
			protocol.Parse(p);
			return protocol;
		}

		// 打包。
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker(); // 将协议 打包成 二进制数据。

			if(packID) packer.PackU32((UInt32)this.ID);	// 打包 协议 ID。
			PackMembers(ref packer);				// 将协议本身 打包成 二进制。

			Data = packer.GetBuffer();
		}

		// 打包协议本身。
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The false argument here pairs with GetProtocolBase(false) in UnpackMembers; changing
			// one side alone shifts every byte after the hero record.
			packer.PackProtocolBase(lEquipHero,false);
			packer.Pack_int64(lEquipID);
		}
		
		// 解包。
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData); // 使用二进制包 创建 解包对象。

			if(unpackID) this.ID = (ProtocolID)unpack.GetU32();	// 将 协议 ID 解包。
			UnpackMembers(ref unpack);						// 将二进制 解包 成协议本身。

			UnpackedIndex = unpack.Index;
		}

		// 解包协议本身。
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// The hero record is read before lEquipID, mirroring PackMembers.
			lEquipHero = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
			lEquipID = Unpacker.Get_int64();
		}

		// 打包到文本。
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if(str.CompareTo(string.Empty) != 0) str = "{" + str + "},";
			// The hero's own text is wrapped in braces so the nested record stays one group;
			// lEquipHero must be set first, because calling ToString on null throws.
			str += "{" + lEquipHero.ToString() + "},";
			str += lEquipID.ToString("x") + ",";
			return str;
		}

		// 从文本解包。
		public override bool DefaultParse(ref string p)
		{	
			// 解析时 要去掉字符 ( '{', '}' )。
			if(p.CompareTo(string.Empty) == 0) return true;
			if(p[0] == '{')
			{
				string s = p.Substring(1);	
				if(base.DefaultParse(ref s))
				{
					int index = s.IndexOf("},"); 
					if(index >= 0) p = s.Substring(index + 2);
				}
			}

			// 解析成员。
			if(!ParseProtocol<DB_HERO_DATA>(ref p, out lEquipHero)) return false;
			if(!ParseLong(ref p, ref lEquipID)) return false;
			return true;
		}

	} // C2M_HeroEquip
	
	
	
	/******************************************************************************************/
	// 当前协议是 英雄装备的回馈。
	/******************************************************************************************/
	public class M2C_HeroEquip : ProtocolBase
	{
		/// <summary>
		/// Both fields start as null: no empty array and no empty string is assigned by default.
		/// </summary>
		public DB_HERO_DATA[] lEquipHeroS;
		public string pResultMessage;

		// 构架函数。
		public M2C_HeroEquip()
		{
			ID = ProtocolID.M2C_HeroEquip;
		}

		// 使用 二进制数据材料 加载。
		public static M2C_HeroEquip Load(byte[] UnpackData)
		{
			M2C_HeroEquip p = new M2C_HeroEquip();
			p.Unpack(UnpackData);
			return p;
		}

		// 将文本 解析为协议。
		public static M2C_HeroEquip Load(string p)
		{
			M2C_HeroEquip protocol = new M2C_HeroEquip();
			protocol.Parse(p);
			return protocol;
		}

		// 打包。
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker(); // 将协议 打包成 二进制数据。

			if(packID) packer.PackU32((UInt32)this.ID);	// 打包 协议 ID。
			PackMembers(ref packer);				// 将协议本身 打包成 二进制。

			Data = packer.GetBuffer();
		}

		// 打包协议本身。
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(lEquipHeroS);
			// The message string follows the hero array, so it is the last value packed.
			packer.Pack_string(pResultMessage);
		}
		
		// 解包。
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData); // 使用二进制包 创建 解包对象。

			if(unpackID) this.ID = (ProtocolID)unpack.GetU32();	// 将 协议 ID 解包。
			UnpackMembers(ref unpack);						// 将二进制 解包 成协议本身。

			UnpackedIndex = unpack.Index;
		}

		// 解包协议本身。
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			lEquipHeroS = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>(); 
			pResultMessage = Unpacker.Get_string();
		}

		// 打包到文本。
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if(str.CompareTo(string.Empty) != 0) str = "{" + str + "},";
			str += ArrayToString(lEquipHeroS) + ",";
			// pResultMessage is appended as is; a null message adds nothing before the comma,
			// because string concatenation treats null as empty.
			str += pResultMessage + ",";
			return str;
		}

		// 从文本解包。
		public override bool DefaultParse(ref string p)
		{	
			// 解析时 要去掉字符 ( '{', '}' )。
			if(p.CompareTo(string.Empty) == 0) return true;
			if(p[0] == '{')
			{
				string s = p.Substring(1);	
				if(base.DefaultParse(ref s))
				{
					int index = s.IndexOf("},"); 
					if(index >= 0) p = s.Substring(index + 2);
				}
			}

			// 解析成员。
			if(!ParseArray<DB_HERO_DATA>(ref p, out lEquipHeroS)) return false;
			if(!ParseString(ref p, ref pResultMessage)) return false;
			return true;
		}

	} // M2C_HeroEquip	

}
