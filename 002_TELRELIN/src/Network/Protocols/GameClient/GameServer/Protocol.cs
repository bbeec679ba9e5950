/*
 * Defines network and log messages that each convert their fields to a binary buffer through
 * BinaryPacker and BinaryUnpacker, and to and from a comma-separated text line through
 * DefaultToString and DefaultParse. Every class follows one pattern. The constructor sets ID, and
 * a static Load pair builds an instance from bytes or text. DefaultPack optionally writes the ID
 * and then calls PackMembers, while DefaultUnpack mirrors it. M2C_Reload and M2C_Reconnect extend
 * M2C_ReloadBase, and CHAT_DATA extends DB_CHAT; each subclass calls the base first, so its own
 * fields come after the base's in both forms. In the text form the base part is wrapped in braces.
 * Pack, unpack, text output and parse must all list fields in the same order.
 */
using System;
using TELRELIN.Protocol;
using Ionic.Zlib;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/*---------------------------------------- M2C_ReloadBase ------------------------------------*/
	// 当M2C_Reconnect协议和M2C_Reload协议重叠时，将会合并到M2C_ReloadBase协议中
	// 只有M2C_Reconnect协议或者M2C_Reload协议才具有CRC校验和服务器时间校准功能
	public class M2C_ReloadBase : ProtocolBase
	{
		/// <summary>
		/// Each list starts as an empty array rather than null, so a freshly built message can be
		/// packed or printed before any list is filled; UnpackMembers and DefaultParse replace
		/// these arrays wholesale rather than adding to them.
		/// </summary>
		public M2C_DB_FRIEND_DATA[] new_friends = new M2C_DB_FRIEND_DATA[0];
		public M2C_DB_CHECKFRIEND_DATA[] new_check_friends = new M2C_DB_CHECKFRIEND_DATA[0];
		public string[] del_friends = new string[0];
		public M2C_DB_MAIL_DATA[] new_mails = new M2C_DB_MAIL_DATA[0];
		public DB_GOVERNMENT_DATA[] new_governments = new DB_GOVERNMENT_DATA[0];
		public DB_ACTIVITY_DATA[] new_activities = new DB_ACTIVITY_DATA[0];

		/// <summary>
		/// Base constructors run before derived ones, so M2C_Reload and M2C_Reconnect pass through
		/// this assignment and then overwrite ID with their own value; an instance ends up tagged
		/// with its most derived type.
		/// </summary>
		public M2C_ReloadBase()
			: base()
		{
			ID = ProtocolID.M2C_ReloadBase;
		}

		/// <summary>
		/// Byte factory: creates a fresh instance and hands the data to the inherited Unpack; the
		/// instance is returned however that call fared, so callers get no failure signal from
		/// Load.
		/// </summary>
		public static M2C_ReloadBase Load(byte[] UnpackData)
		{
			M2C_ReloadBase protocol = new M2C_ReloadBase();
			
			protocol.Unpack(UnpackData);

			return protocol;
		}
		
		/// <summary>
		/// Text factory: same pattern through the inherited Parse, for a line in the
		/// DefaultToString format.
		/// </summary>
		public static M2C_ReloadBase Load(string p)
		{
			M2C_ReloadBase protocol = new M2C_ReloadBase();
			
			protocol.Parse(p);

			return protocol;
		}
		
		/// <summary>
		/// GetBuffer产生打包数据
		/// </summary>
		/// <param name="packID">是否打包协议ID</param>
		public override void DefaultPack(bool packID)
		{
			// A new packer is made on every call, so Data is replaced rather than appended to. The
			// ID goes first as an unsigned 32-bit value only when packID is true; DefaultUnpack
			// reads it only when unpackID is true, and the two flags must agree or every later
			// field is read from the wrong offset.
			BinaryPacker packer = new BinaryPacker();

			if(packID)
			{
				packer.PackU32((UInt32)ID);
			}

			PackMembers(ref packer);

			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			// The parent's members go first; the six arrays follow in this exact order, which
			// UnpackMembers, DefaultToString and DefaultParse repeat. Reordering one without the
			// others breaks decoding of these arrays and of every subclass field written after
			// them.
			base.PackMembers(ref packer);

			packer.PackArray(new_friends);
			packer.PackArray(new_check_friends);
			packer.PackArray(del_friends);
			packer.PackArray(new_mails);
			packer.PackArray(new_governments);
			packer.PackArray(new_activities);
		}
		
		/// <summary>
		/// DefaultUnpackFromBytes解析打包数据
		/// </summary>
		/// <param name="UnpackData">打包数据</param>
		/// <param name="unpackID">打包数据中是否解包协议ID</param>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{			
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				// Reading the ID here overwrites the value the constructor set, so the instance
				// carries whatever ID the bytes hold.
				ID = (ProtocolID)Unpacker.GetU32();
			}

			UnpackMembers(ref Unpacker);

			// UnpackedIndex keeps the reader position after the last field, which is how many
			// bytes of UnpackData this message consumed; any bytes beyond that are left for the
			// caller.
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

			// Reads mirror PackMembers one for one; each array is rebuilt from the stream with the
			// length found there, not the length the field had before.
			new_friends = Unpacker.GetArray_ProtocolBase<M2C_DB_FRIEND_DATA>();
			new_check_friends = Unpacker.GetArray_ProtocolBase<M2C_DB_CHECKFRIEND_DATA>();
			del_friends = Unpacker.GetArray_string();
			new_mails = Unpacker.GetArray_ProtocolBase<M2C_DB_MAIL_DATA>();
			new_governments = Unpacker.GetArray_ProtocolBase<DB_GOVERNMENT_DATA>();
			new_activities = Unpacker.GetArray_ProtocolBase<DB_ACTIVITY_DATA>();
		}

		// 把协议各成员组合成一个文本字符串（各个成员之间用逗号隔开）
		// 这个函数主要用于日志协议的服务端处理中，通过解析T_LOG表中About_AM_String字段的值把它转换成具体协议成员，从而完成一些数据统计和分析的功能
		public override string DefaultToString()
		{
			// The parent's text is nested only when it is non-empty; if it comes back empty, the
			// line is just the six array texts, each followed by a comma.
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "},";
			}
			
			// Every member text ends with a comma, including the last, which is what lets the
			// parse helpers split member by member.
			s += ProtocolBase.ArrayToString(new_friends) + ",";
			s += ProtocolBase.ArrayToString(new_check_friends) + ",";
			s += ProtocolBase.ArrayToString(del_friends) + ",";
			s += ProtocolBase.ArrayToString(new_mails) + ",";
			s += ProtocolBase.ArrayToString(new_governments) + ",";
			s += ProtocolBase.ArrayToString(new_activities) + ",";
			return s;
		}
		
		/// <summary>
		/// 把一个按照DefaultToString格式组合的，用逗号分割的字符串进行分解，返回分解是否成功
		/// 这个函数主要用于日志协议在数据入库前的检查
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			// Empty input counts as success and leaves every field at its current value.
			if (p == string.Empty)
				return true;
			
			// A leading brace marks text written with a non-empty parent part, so that part is
			// peeled off and handed to the parent's parser before this class reads its own
			// members.
			if (p[0] == '{')
			{
				string tmp = p.Substring(1);
				
				if (base.DefaultParse(ref tmp))
				{
					// The parent's parser updates tmp through ref; the text after the first "},"
					// left in tmp becomes p. Example: for p = "{A,},x,", tmp starts as "A,},x,",
					// and if the parent consumes "A," then tmp is "},x,", i is 0 and p becomes
					// "x,".
					int i = tmp.IndexOf("},");
					if (i >= 0)
					{
						// { "},"
						p = tmp.Substring(i + 2);
					}
				}
			}
	
			// ParseArray uses an out parameter, so the field is assigned even when it returns
			// false; a failure partway leaves earlier members already replaced and later ones
			// untouched.
			if (!ParseArray(ref p, out new_friends))
				return false;

			if (!ParseArray(ref p, out new_check_friends))
				return false;

			if (!ParseArray(ref p, out del_friends))
				return false;

			if (!ParseArray(ref p, out new_mails))
				return false;

			if (!ParseArray(ref p, out new_governments))
				return false;

			if (!ParseArray(ref p, out new_activities))
				return false;

			return true;
		}
	}
	
	
	/*---------------------------------------- M2C_Reload ------------------------------------*/	
	public class M2C_Reload : M2C_ReloadBase
	{
		/// <summary>
		/// The two CRC values are appended after all six inherited arrays on the wire and are
		/// written in hex in the text form.
		/// </summary>
		public ulong android_crc;
		public ulong iphone_crc;

		public M2C_Reload()
			: base()
		{
			ID = ProtocolID.M2C_Reload;
		}

		public static M2C_Reload Load(byte[] UnpackData)
		{
			M2C_Reload protocol = new M2C_Reload();
			
			protocol.Unpack(UnpackData);

			return protocol;
		}
		
		public static M2C_Reload Load(string p)
		{
			M2C_Reload protocol = new M2C_Reload();
			
			protocol.Parse(p);

			return protocol;
		}
		
		/// <summary>
		/// GetBuffer产生打包数据
		/// </summary>
		/// <param name="packID">是否打包协议ID</param>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if(packID)
			{
				packer.PackU32((UInt32)ID);
			}

			PackMembers(ref packer);

			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

			// The binary layout is therefore the M2C_ReloadBase layout followed by two 64-bit
			// values; a reader of M2C_ReloadBase alone would stop before them.
			packer.Pack_uint64(android_crc);
			packer.Pack_uint64(iphone_crc);
		}
		
		/// <summary>
		/// DefaultUnpackFromBytes解析打包数据
		/// </summary>
		/// <param name="UnpackData">打包数据</param>
		/// <param name="unpackID">打包数据中是否解包协议ID</param>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{			
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}

			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			
			// Same order as PackMembers: android_crc first, then iphone_crc.
			android_crc	= Unpacker.Get_uint64();
			iphone_crc	= Unpacker.Get_uint64();
		}

		// 把协议各成员组合成一个文本字符串（各个成员之间用逗号隔开）
		// 这个函数主要用于日志协议的服务端处理中，通过解析T_LOG表中About_AM_String字段的值把它转换成具体协议成员，从而完成一些数据统计和分析的功能
		public override string DefaultToString()
		{
			// M2C_ReloadBase.DefaultToString always ends with at least six commas, so s is never
			// empty here and the inherited part is always wrapped. For example, with crc values
			// 0x1f and 0xa0 the line ends "},1f,a0,".
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "},";
			}
			
			s += android_crc.ToString("x") + ",";
			s += iphone_crc.ToString("x") + ",";
			return s;
		}
		
		/// <summary>
		/// 把一个按照DefaultToString格式组合的，用逗号分割的字符串进行分解，返回分解是否成功
		/// 这个函数主要用于日志协议在数据入库前的检查
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			
			if (p[0] == '{')
			{
				string tmp = p.Substring(1);
				
				if (base.DefaultParse(ref tmp))
				{
					int i = tmp.IndexOf("},");
					if (i >= 0)
					{
						// { "},"
						p = tmp.Substring(i + 2);
					}
				}
			}
	
			// DefaultToString writes these in hex, so the parse helpers must read hex for the text
			// to round-trip.
			if (!ParseULong(ref p, ref android_crc))
				return false;
			if (!ParseULong(ref p, ref iphone_crc))
				return false;

			return true;
		}
	}
	
	
	/*---------------------------------------- M2C_Reconnect ------------------------------------*/	
	public class M2C_Reconnect : M2C_ReloadBase
	{
		/// <summary>
		/// The success flag, crc and server_time are appended after the inherited arrays;
		/// server_time starts at DateTime.MinValue until UnpackMembers or DefaultParse fills it.
		/// </summary>
		public bool success;
		public ulong crc;
		public DateTime server_time	= DateTime.MinValue;
		
		public M2C_Reconnect()
			: base()
		{
			ID = ProtocolID.M2C_Reconnect;
		}

		public static M2C_Reconnect Load(byte[] UnpackData)
		{
			M2C_Reconnect protocol = new M2C_Reconnect();
			
			protocol.Unpack(UnpackData);

			return protocol;
		}
		
		public static M2C_Reconnect Load(string p)
		{
			M2C_Reconnect protocol = new M2C_Reconnect();
			
			protocol.Parse(p);

			return protocol;
		}
		
		/// <summary>
		/// GetBuffer产生打包数据
		/// </summary>
		/// <param name="packID">是否打包协议ID</param>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if(packID)
			{
				packer.PackU32((UInt32)ID);
			}

			PackMembers(ref packer);

			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

			// Written as a boolean, a 64-bit value and a datetime in that order; UnpackMembers
			// reads them back in the same sequence.
			packer.Pack_boolean(success);
			packer.Pack_uint64(crc);
			packer.Pack_datetime(server_time);
		}
		
		/// <summary>
		/// DefaultUnpackFromBytes解析打包数据
		/// </summary>
		/// <param name="UnpackData">打包数据</param>
		/// <param name="unpackID">打包数据中是否解包协议ID</param>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{			
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}

			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

			success		= Unpacker.Get_boolean();
			crc			= Unpacker.Get_uint64();
			server_time	= Unpacker.Get_datetime();
		}

		// 把协议各成员组合成一个文本字符串（各个成员之间用逗号隔开）
		// 这个函数主要用于日志协议的服务端处理中，通过解析T_LOG表中About_AM_String字段的值把它转换成具体协议成员，从而完成一些数据统计和分析的功能
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "},";
			}
			
			// The boolean becomes "1" or "0", and ParseBool below must accept that form.
			s += (success ? "1," : "0,");
			s += crc.ToString("x") + ",";
			// This format drops milliseconds and the DateTime kind, so a text round-trip loses
			// sub-second precision. In .NET custom formats, '/' and ':' are replaced by the
			// current culture's separators.
			s += (server_time.ToString("yyyy/MM/dd HH:mm:ss")) + ",";
			return s;
		}
		
		/// <summary>
		/// 把一个按照DefaultToString格式组合的，用逗号分割的字符串进行分解，返回分解是否成功
		/// 这个函数主要用于日志协议在数据入库前的检查
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			
			if (p[0] == '{')
			{
				string tmp = p.Substring(1);
				
				if (base.DefaultParse(ref tmp))
				{
					int i = tmp.IndexOf("},");
					if (i >= 0)
					{
						// { "},"
						p = tmp.Substring(i + 2);
					}
				}
			}
	
			// Parsed in output order; ParseTime must accept the date format produced by
			// DefaultToString.
			if (!ParseBool(ref p, ref success))
				return false;
			if (!ParseULong(ref p, ref crc))
				return false;
			if (!ParseTime(ref p, ref server_time))
				return false;

			return true;
		}
	}
	
	
	
	/// <summary>
	/// Holds fourteen fields that go on the wire in declaration order; CHAT_DATA derives from it
	/// and appends one more.
	/// </summary>
	public class DB_CHAT : ProtocolBase
	{
		public UInt32 uServer;
		public byte cType;
		public long lSID;
		/// <summary>
		/// The three string fields start as empty strings rather than null, so a default instance
		/// packs and prints without null strings.
		/// </summary>
		public string pSName = string.Empty;
		public UInt32 nSChatPicXid;
		public long lRID;
		public string pRName = string.Empty;
		public UInt32 nRChatPicXid;
		public long lGID;
		public long lFID;
		public string pContent = string.Empty;
		public long lTime;
		public bool bExpression;
		public UInt32 uExpressionXID;

		public DB_CHAT()
			: base()
		{
			ID = ProtocolID.DB_CHAT;
		}

		/// <summary>
		/// This field-by-field constructor is what CHAT_DATA's copy constructor chains to; only the
		/// order of assignment differs from the parameter order, which has no effect.
		/// </summary>
		public DB_CHAT(
					UInt32 server, byte type, long sid, string sname, UInt32 schatpic, long rid, string rname, 
					UInt32 rchatpic, long gid, long fid, string content, long time, bool bexpression, UInt32 expressionxid)
			: base()
		{
			uServer = server;
			cType = type;
			lSID = sid;
			pSName = sname;
			nSChatPicXid = schatpic;
			lRID = rid;
			pRName = rname;
			nRChatPicXid = rchatpic;
			lGID = gid;
			lFID = fid;
			pContent = content;
			bExpression = bexpression;
			uExpressionXID = expressionxid;
			lTime = time;
		}


		public static DB_CHAT Load(byte[] UnpackData)
		{
			DB_CHAT protocol = new DB_CHAT();
			
			protocol.Unpack(UnpackData);

			return protocol;
		}
		
		public static DB_CHAT Load(string p)
		{
			DB_CHAT protocol = new DB_CHAT();
			
			protocol.Parse(p);

			return protocol;
		}
		
		/// <summary>
		/// GetBuffer产生打包数据
		/// </summary>
		/// <param name="packID">是否打包协议ID</param>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if(packID)
			{
				packer.PackU32((UInt32)ID);
			}

			PackMembers(ref packer);

			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

			// The byte layout is exactly this sequence. Get_* calls in UnpackMembers and the
			// Parse* calls in DefaultParse must stay in the same order and use matching widths.
			packer.Pack_uint32(uServer);
			packer.Pack_byte(cType);
			packer.Pack_int64(lSID);
			packer.Pack_string(pSName);
			packer.Pack_uint32(nSChatPicXid);
			packer.Pack_int64(lRID);
			packer.Pack_string(pRName);
			packer.Pack_uint32(nRChatPicXid);
			packer.Pack_int64(lGID);
			packer.Pack_int64(lFID);
			packer.Pack_string(pContent);
			packer.Pack_int64(lTime);
			packer.Pack_boolean(bExpression);
			packer.Pack_uint32(uExpressionXID);
		}
		
		/// <summary>
		/// DefaultUnpackFromBytes解析打包数据
		/// </summary>
		/// <param name="UnpackData">打包数据</param>
		/// <param name="unpackID">打包数据中是否解包协议ID</param>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{			
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}

			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

			// Each read must use the same width as the corresponding Pack_* call, or every later
			// field shifts.
			uServer	= Unpacker.Get_uint32();
			cType	= Unpacker.Get_byte();
			lSID	= Unpacker.Get_int64();
			pSName	= Unpacker.Get_string();
			nSChatPicXid	= Unpacker.Get_uint32();
			lRID	= Unpacker.Get_int64();
			pRName	= Unpacker.Get_string();
			nRChatPicXid	= Unpacker.Get_uint32();
			lGID	= Unpacker.Get_int64();
			lFID	= Unpacker.Get_int64();
			pContent	= Unpacker.Get_string();
			lTime	= Unpacker.Get_int64();
			bExpression		= Unpacker.Get_boolean();
			uExpressionXID	= Unpacker.Get_uint32();
		}

		// 把协议各成员组合成一个文本字符串（各个成员之间用逗号隔开）
		// 这个函数主要用于日志协议的服务端处理中，通过解析T_LOG表中About_AM_String字段的值把它转换成具体协议成员，从而完成一些数据统计和分析的功能
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "},";
			}
			
			// Numbers are written as lowercase hex, so uServer = 300 becomes "12c" and cType = 10
			// becomes "a". The strings are written raw, so the line splits correctly only when
			// they contain no commas.
			s += uServer.ToString("x") + ",";
			s += cType.ToString("x") + ",";
			s += lSID.ToString("x") + ",";
			s += pSName + ",";
			s += nSChatPicXid.ToString("x") + ",";
			s += lRID.ToString("x") + ",";
			s += pRName + ",";
			s += nRChatPicXid.ToString("x") + ",";
			s += lGID.ToString("x") + ",";
			s += lFID.ToString("x") + ",";
			s += pContent + ",";
			s += lTime.ToString("x") + ",";
			s += (bExpression ? "1," : "0,");
			s += uExpressionXID.ToString("x") + ",";
			return s;
		}
		
		/// <summary>
		/// 把一个按照DefaultToString格式组合的，用逗号分割的字符串进行分解，返回分解是否成功
		/// 这个函数主要用于日志协议在数据入库前的检查
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			
			if (p[0] == '{')
			{
				string tmp = p.Substring(1);
				
				if (base.DefaultParse(ref tmp))
				{
					int i = tmp.IndexOf("},");
					if (i >= 0)
					{
						// { "},"
						p = tmp.Substring(i + 2);
					}
				}
			}
	
			// Each helper reads one comma-terminated member from the front of p, in the order
			// DefaultToString wrote them; the first failure stops parsing.
			if (!ParseUInt(ref p, ref uServer))
				return false;
			if (!ParseByte(ref p, ref cType))
				return false;
			if (!ParseLong(ref p, ref lSID))
				return false;
			if (!ParseString(ref p, ref pSName))
				return false;
			if (!ParseUInt(ref p, ref nSChatPicXid))
				return false;
			if (!ParseLong(ref p, ref lRID))
				return false;
			if (!ParseString(ref p, ref pRName))
				return false;
			if (!ParseUInt(ref p, ref nRChatPicXid))
				return false;
			if (!ParseLong(ref p, ref lGID))
				return false;
			if (!ParseLong(ref p, ref lFID))
				return false;
			if (!ParseString(ref p, ref pContent))
				return false;

			if (!ParseLong(ref p, ref lTime))
				return false;               
			if (!ParseBool(ref p, ref bExpression))
				return false;
			if (!ParseUInt(ref p, ref uExpressionXID))
				return false;

			return true;
		}
	}



	/*--------------------------------------CHAT_DATA----------------------------------------*/
	public class CHAT_DATA : DB_CHAT
	{
		/// <summary>
		/// Appended after all fourteen DB_CHAT fields in the byte stream and after the wrapped
		/// DB_CHAT text in the text form.
		/// </summary>
		public long lID;

		public CHAT_DATA()
			: base()
		{
			ID = ProtocolID.CHAT_DATA;
		}

		/// <summary>
		/// Copies every DB_CHAT field from aDBChat by value or reference; lID stays 0 until
		/// assigned.
		/// </summary>
		public CHAT_DATA(DB_CHAT aDBChat)
			: base(aDBChat.uServer, aDBChat.cType, aDBChat.lSID, aDBChat.pSName, aDBChat.nSChatPicXid, aDBChat.lRID, aDBChat.pRName,
					aDBChat.nRChatPicXid, aDBChat.lGID, aDBChat.lFID, aDBChat.pContent, aDBChat.lTime, aDBChat.bExpression, aDBChat.uExpressionXID)
		{
		}

		public static CHAT_DATA Load(byte[] UnpackData)
		{
			CHAT_DATA protocol = new CHAT_DATA();
			
			protocol.Unpack(UnpackData);

			return protocol;
		}
		
		public static CHAT_DATA Load(string p)
		{
			CHAT_DATA protocol = new CHAT_DATA();
			
			protocol.Parse(p);

			return protocol;
		}
		
		/// <summary>
		/// GetBuffer产生打包数据
		/// </summary>
		/// <param name="packID">是否打包协议ID</param>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if(packID)
			{
				packer.PackU32((UInt32)ID);
			}

			PackMembers(ref packer);

			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

			// The layout is DB_CHAT's fourteen fields followed by one 64-bit value.
			packer.Pack_int64(lID);
		}
		
		/// <summary>
		/// DefaultUnpackFromBytes解析打包数据
		/// </summary>
		/// <param name="UnpackData">打包数据</param>
		/// <param name="unpackID">打包数据中是否解包协议ID</param>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{			
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}

			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

			lID = Unpacker.Get_int64();
		}

		// 把协议各成员组合成一个文本字符串（各个成员之间用逗号隔开）
		// 这个函数主要用于日志协议的服务端处理中，通过解析T_LOG表中About_AM_String字段的值把它转换成具体协议成员，从而完成一些数据统计和分析的功能
		public override string DefaultToString()
		{
			// The base here is DB_CHAT.DefaultToString, which always produces fourteen
			// comma-terminated members, so the result always has the form "{...},<lID hex>,"; for
			// example, lID = 26 ends the line with "},1a,".
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "},";
			}
			
			s += lID.ToString("x") + ",";
			return s;
		}
		
		/// <summary>
		/// 把一个按照DefaultToString格式组合的，用逗号分割的字符串进行分解，返回分解是否成功
		/// 这个函数主要用于日志协议在数据入库前的检查
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			
			if (p[0] == '{')
			{
				string tmp = p.Substring(1);
				
				// The base here is DB_CHAT.DefaultParse, which performs its own brace check on tmp
				// before reading its fourteen members.
				if (base.DefaultParse(ref tmp))
				{
					int i = tmp.IndexOf("},");
					if (i >= 0)
					{
						// { "},"
						p = tmp.Substring(i + 2);
					}
				}
			}
	
			if (!ParseLong(ref p, ref lID))
				return false;

			return true;
		}
	}


	/*---------------------------------------- LOGCMD_ITEM(记录物品信息) ------------------------------------*/
	public class LOGCMD_ITEM : ProtocolBase
	{
		/// <summary>
		/// Fifteen fields are written in declaration order. The two string fields have no
		/// initializer, so they stay null until assigned, and concatenating null in DefaultToString
		/// yields an empty member.
		/// </summary>
		public long lFromID;
		public long lLogTime;
		public byte cActionType;
		public byte cFromStorage;
		public string pFromOwnerName;
		public long lToID;
		public byte cToStorage;
		public string pToOwnerName;
		public long lItemUniqulID;
		public long lCreateTime;
		public byte cItemType;
		public UInt32 uItemID;
		public UInt32 uItemCount;
        public Int32 nVariableValue;
		public byte cServer;

		public LOGCMD_ITEM()
			: base()
		{
			ID = ProtocolID.LOGCMD_ITEM;
		}
		
		public static LOGCMD_ITEM Load(byte[] UnpackData)
		{
			LOGCMD_ITEM protocol = new LOGCMD_ITEM();
			
			protocol.Unpack(UnpackData);

			return protocol;
		}
		
		public static LOGCMD_ITEM Load(string p)
		{
			LOGCMD_ITEM protocol = new LOGCMD_ITEM();
			
			protocol.Parse(p);

			return protocol;
		}
		
		/// <summary>
		/// GetBuffer产生打包数据
		/// </summary>
		/// <param name="packID">是否打包协议ID</param>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if(packID)
			{
				packer.PackU32((UInt32)ID);
			}

			PackMembers(ref packer);

			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

			// The wire order matches the field declarations; nVariableValue is the only signed
			// 32-bit value, and the rest are 64-bit, byte, string and unsigned 32-bit values as
			// declared.
			packer.Pack_int64(lFromID);
			packer.Pack_int64(lLogTime);
			packer.Pack_byte(cActionType);
			packer.Pack_byte(cFromStorage);
			packer.Pack_string(pFromOwnerName);
			packer.Pack_int64(lToID);
			packer.Pack_byte(cToStorage);
			packer.Pack_string(pToOwnerName);
			packer.Pack_int64(lItemUniqulID);
			packer.Pack_int64(lCreateTime);
			packer.Pack_byte(cItemType);
			packer.Pack_uint32(uItemID);
			packer.Pack_uint32(uItemCount);
            packer.Pack_int32(nVariableValue);
			packer.Pack_byte(cServer);
		}
		
		/// <summary>
		/// DefaultUnpackFromBytes解析打包数据
		/// </summary>
		/// <param name="UnpackData">打包数据</param>
		/// <param name="unpackID">打包数据中是否解包协议ID</param>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{			
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}

			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

			lFromID				= Unpacker.Get_int64();
			lLogTime			= Unpacker.Get_int64();
			cActionType			= Unpacker.Get_byte();
			cFromStorage		= Unpacker.Get_byte();
			pFromOwnerName		= Unpacker.Get_string();
			lToID				= Unpacker.Get_int64();
			cToStorage			= Unpacker.Get_byte();
			pToOwnerName		= Unpacker.Get_string();
			lItemUniqulID		= Unpacker.Get_int64();
			lCreateTime			= Unpacker.Get_int64();
			cItemType			= Unpacker.Get_byte();
			uItemID				= Unpacker.Get_uint32();
			uItemCount			= Unpacker.Get_uint32();
            nVariableValue		= Unpacker.Get_int32();
			cServer				= Unpacker.Get_byte();
		}

		// 把协议各成员组合成一个文本字符串（各个成员之间用逗号隔开）
		// 这个函数主要用于日志协议的服务端处理中，通过解析T_LOG表中About_AM_String字段的值把它转换成具体协议成员，从而完成一些数据统计和分析的功能
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "},";
			}
			
			s += lFromID.ToString("x") + ",";
			s += lLogTime.ToString("x") + ",";
			s += cActionType.ToString("x") + ",";
			s += cFromStorage.ToString("x") + ",";
			s += pFromOwnerName + ",";
			s += lToID.ToString("x") + ",";
			s += cToStorage.ToString("x") + ",";
			s += pToOwnerName + ",";
			s += lItemUniqulID.ToString("x") + ",";
			s += lCreateTime.ToString("x") + ",";
			s += cItemType.ToString("x") + ",";
			s += uItemID.ToString("x") + ",";
			s += uItemCount.ToString("x") + ",";
			// Hex output of a negative signed value is two's complement; for example,
			// nVariableValue = -1 prints "ffffffff", and ParseInt must read that back as -1.
			s += nVariableValue.ToString("x") + ",";
			s += cServer.ToString("x") + ",";
			return s;
		}
		
		/// <summary>
		/// 把一个按照DefaultToString格式组合的，用逗号分割的字符串进行分解，返回分解是否成功
		/// 这个函数主要用于日志协议在数据入库前的检查
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			
			if (p[0] == '{')
			{
				string tmp = p.Substring(1);
				
				if (base.DefaultParse(ref tmp))
				{
					int i = tmp.IndexOf("},");
					if (i >= 0)
					{
						// { "},"
						p = tmp.Substring(i + 2);
					}
				}
			}
            
			// Parses the fifteen members in output order; each helper advances p and the first
			// failure aborts.
			if (!ParseLong(ref p, ref lFromID))
				return false;
			if (!ParseLong(ref p, ref lLogTime))
				return false;
			if (!ParseByte(ref p, ref cActionType))
				return false;
			if (!ParseByte(ref p, ref cFromStorage))
				return false;
			if (!ParseString(ref p, ref pFromOwnerName))
				return false;
			if (!ParseLong(ref p, ref lToID))
				return false;
			if (!ParseByte(ref p, ref cToStorage))
				return false;
			if (!ParseString(ref p, ref pToOwnerName))
				return false;
			if (!ParseLong(ref p, ref lItemUniqulID))
				return false;
			if (!ParseLong(ref p, ref lCreateTime))
				return false;
			if (!ParseByte(ref p, ref cItemType))
				return false;
			if (!ParseUInt(ref p, ref uItemID))
				return false;
			if (!ParseUInt(ref p, ref uItemCount))
				return false;
			if (!ParseInt(ref p, ref nVariableValue))
				return false;
			if (!ParseByte(ref p, ref cServer))
				return false;

			return true;
		}
	}
	

	/*---------------------------------------- LOGCMD_ACTION(记录脚本动作) ------------------------------------*/		
	public class LOGCMD_ACTION : ProtocolBase
	{
		/// <summary>
		/// Sizes only the initial lParam array; UnpackMembers and DefaultParse replace it with
		/// whatever length the input carries.
		/// </summary>
		public const byte MAX_DB_SIZE = 3;
		
		public long login_id;
		public long lLogTime;
		public Int16 cActionType;
		public string pPlayerName;
		/// <summary>
		/// A fresh instance therefore packs and prints three zero parameters.
		/// </summary>
		public Int64[] lParam = new Int64[LOGCMD_ACTION.MAX_DB_SIZE];
		public string pArg;
		public byte cServer;

		public LOGCMD_ACTION() : base()
		{
			ID = ProtocolID.LOGCMD_ACTION;
		}
		
		public static LOGCMD_ACTION Load(byte[] UnpackData)
		{
			LOGCMD_ACTION protocol = new LOGCMD_ACTION();
			
			protocol.Unpack(UnpackData);

			return protocol;
		}
		
		public static LOGCMD_ACTION Load(string p)
		{
			LOGCMD_ACTION protocol = new LOGCMD_ACTION();
			
			protocol.Parse(p);

			return protocol;
		}
		
		/// <summary>
		/// GetBuffer产生打包数据
		/// </summary>
		/// <param name="packID">是否打包协议ID</param>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if(packID)
			{
				packer.PackU32((UInt32)ID);
			}

			PackMembers(ref packer);

			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

			packer.Pack_int64(login_id);
			packer.Pack_int64(lLogTime);
			// cActionType is an Int16 and is written as 16 bits; UnpackMembers and DefaultParse
			// read it with Get_int16 and ParseShort.
			packer.Pack_int16(cActionType);
			packer.Pack_string(pPlayerName);
			packer.PackArray(lParam);
			packer.Pack_string(pArg);
			packer.Pack_byte(cServer);
		}
		
		/// <summary>
		/// DefaultUnpackFromBytes解析打包数据
		/// </summary>
		/// <param name="UnpackData">打包数据</param>
		/// <param name="unpackID">打包数据中是否解包协议ID</param>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{			
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}

			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

			login_id		= Unpacker.Get_int64();
			lLogTime			= Unpacker.Get_int64();
			cActionType		= Unpacker.Get_int16();
			pPlayerName		= Unpacker.Get_string();
			// Replaces lParam with an array whose length comes from the data, not from
			// MAX_DB_SIZE.
			lParam			= Unpacker.GetArray_int64();
			pArg			= Unpacker.Get_string();
			cServer			= Unpacker.Get_byte();
		}

		// 把协议各成员组合成一个文本字符串（各个成员之间用逗号隔开）
		// 这个函数主要用于日志协议的服务端处理中，通过解析T_LOG表中About_AM_String字段的值把它转换成具体协议成员，从而完成一些数据统计和分析的功能
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "},";
			}
			
			s += login_id.ToString("x") + ",";
			s += lLogTime.ToString("x") + ",";
			// An Int16 in hex is at most four digits, and negative values print in two's
			// complement; for example, -2 becomes "fffe".
			s += cActionType.ToString("x") + ",";
			s += pPlayerName + ",";
			s += ProtocolBase.ArrayToString(lParam) + ",";
			s += pArg + ",";
			s += cServer.ToString("x") + ",";
			return s;
		}
		
		/// <summary>
		/// 把一个按照DefaultToString格式组合的，用逗号分割的字符串进行分解，返回分解是否成功
		/// 这个函数主要用于日志协议在数据入库前的检查
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			
			if (p[0] == '{')
			{
				string tmp = p.Substring(1);
				
				if (base.DefaultParse(ref tmp))
				{
					int i = tmp.IndexOf("},");
					if (i >= 0)
					{
						// { "},"
						p = tmp.Substring(i + 2);
					}
				}
			}
            
			if (!ParseLong(ref p, ref login_id))
				return false;
			if (!ParseLong(ref p, ref lLogTime))
				return false;
			if (!ParseShort(ref p, ref cActionType))
				return false;
			if (!ParseString(ref p, ref pPlayerName))
				return false;
			// ParseArray assigns lParam through out, so a failed parse still replaces the array.
			if (!ParseArray(ref p, out lParam))
				return false;
			if (!ParseString(ref p, ref pArg))
				return false;
			if (!ParseByte(ref p, ref cServer))
				return false;

			return true;
		}
	}
	
	/*---------------------------------------- LOGCMD_SYSMSG(记录系统消息通知) ------------------------------------*/
	public class LOGCMD_SYSMSG : ProtocolBase
	{
		/// <summary>
		/// The byte field cSystemMsgType carries one of these values, so the numeric values are
		/// what travel on the wire and in the text form.
		/// </summary>
		public enum SYSTEMMSGTYPE
		{
			SYS_ALL			= 0,	// 以聊天形式通知本游戏服务器上的所有在线玩家	
			SYS_BORADCAST	= 1,	// 以公告形式通知本游戏服务器上的所有在线玩家
			SYS_AREA		= 2,	// 以聊天形式通知本Area上的所有在线玩家	
			SYS_ITEM		= 3,
			SYS_EXP			= 4,
			SYS_JOBEXP		= 5,
		}

		public long lLogTime;
		/// <summary>
		/// This message appends five fields in declaration order after the parent's members.
		/// </summary>
		public byte cServerSender;			// 此系统消息通知的发起服务器编号
		public byte cSystemMsgType;			// 系统消息通知的类型： SYSTEMMSGTYPE
		public string pContent;				// 通知的纯文本
		public byte cServer;

		public LOGCMD_SYSMSG()
			: base()
		{
			ID = ProtocolID.LOGCMD_SYSMSG;
		}
		
		public static LOGCMD_SYSMSG Load(byte[] UnpackData)
		{
			LOGCMD_SYSMSG protocol = new LOGCMD_SYSMSG();
			
			protocol.Unpack(UnpackData);

			return protocol;
		}
		
		public static LOGCMD_SYSMSG Load(string p)
		{
			LOGCMD_SYSMSG protocol = new LOGCMD_SYSMSG();
			
			protocol.Parse(p);

			return protocol;
		}
		
		/// <summary>
		/// GetBuffer产生打包数据
		/// </summary>
		/// <param name="packID">是否打包协议ID</param>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if(packID)
			{
				packer.PackU32((UInt32)ID);
			}

			PackMembers(ref packer);

			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

			// Written in declaration order; UnpackMembers and DefaultParse follow the same
			// sequence.
			packer.Pack_int64(lLogTime);
			packer.Pack_byte(cServerSender);
			packer.Pack_byte(cSystemMsgType);
			packer.Pack_string(pContent);
			packer.Pack_byte(cServer);
		}
		
		/// <summary>
		/// DefaultUnpackFromBytes解析打包数据
		/// </summary>
		/// <param name="UnpackData">打包数据</param>
		/// <param name="unpackID">打包数据中是否解包协议ID</param>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{			
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}

			UnpackMembers(ref Unpacker);

			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

			lLogTime		= Unpacker.Get_int64();
			cServerSender	= Unpacker.Get_byte();
			cSystemMsgType	= Unpacker.Get_byte();
			pContent		= Unpacker.Get_string();
			cServer			= Unpacker.Get_byte();
		}

		// 把协议各成员组合成一个文本字符串（各个成员之间用逗号隔开）
		// 这个函数主要用于日志协议的服务端处理中，通过解析T_LOG表中About_AM_String字段的值把它转换成具体协议成员，从而完成一些数据统计和分析的功能
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			
			if (s != string.Empty)
			{
				s = "{" + s + "},";
			}
			
			// pContent is written raw between commas, so the text form splits correctly only when
			// the content contains no commas.
			s += lLogTime.ToString("x") + ",";
			s += cServerSender.ToString("x") + ",";
			s += cSystemMsgType.ToString("x") + ",";
			s += pContent + ",";
			s += cServer.ToString("x") + ",";
			return s;
		}
		
		/// <summary>
		/// 把一个按照DefaultToString格式组合的，用逗号分割的字符串进行分解，返回分解是否成功
		/// 这个函数主要用于日志协议在数据入库前的检查
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			
			if (p[0] == '{')
			{
				string tmp = p.Substring(1);
				
				if (base.DefaultParse(ref tmp))
				{
					int i = tmp.IndexOf("},");
					if (i >= 0)
					{
						// { "},"
						p = tmp.Substring(i + 2);
					}
				}
			}

			// Reads back the five members in output order; the bytes come back from hex text, and
			// parsing stops at the first member that fails.
			if (!ParseLong(ref p, ref lLogTime))
				return false;
			if (!ParseByte(ref p, ref cServerSender))
				return false;
			if (!ParseByte(ref p, ref cSystemMsgType))
				return false;
			if (!ParseString(ref p, ref pContent))
				return false;
			if (!ParseByte(ref p, ref cServer))
				return false;

			return true;
		}
	}
}
