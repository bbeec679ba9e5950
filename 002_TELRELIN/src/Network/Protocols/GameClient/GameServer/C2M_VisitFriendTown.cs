/*
 * Message classes that turn a few fields into a binary buffer and into a comma-separated text
 * form, and read them back. Each constructor sets its ProtocolID, and the two Load overloads build
 * an instance from bytes or from text. DefaultPack writes the ID as a 32-bit value when asked,
 * then PackMembers writes the base members and this class's fields; DefaultUnpack and
 * UnpackMembers read them back in the same order and record how far they got in UnpackedIndex.
 * DefaultToString and DefaultParse do the same for text: base text in braces, then one comma-ended
 * entry per field, with numbers in lowercase hex. Within a class, the field order in pack, unpack,
 * text and parse must stay the same, or every later field is read from the wrong place.
 */
using System;
using TELRELIN.Network.MFCProtocol;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Request with a single string field. The body follows the same pack, unpack, text and parse
	/// pattern as every other class here.
	/// </summary>
	public class C2M_VisitFriendTown : ProtocolBase
	{
		public string pFriendID = string.Empty;
		public C2M_VisitFriendTown()
		{ ID = ProtocolID.C2M_VisitFriendTown; }
		/// <summary>
		/// The constructor runs first, so ID already holds this class's ProtocolID before the
		/// inherited Unpack is given the bytes.
		/// </summary>
		public static C2M_VisitFriendTown Load(byte[] UnpackData)
		{
			C2M_VisitFriendTown ins = new C2M_VisitFriendTown();
			ins.Unpack(UnpackData);
			return ins;
		}
		public static C2M_VisitFriendTown Load(string p)
		{
			C2M_VisitFriendTown ins = new C2M_VisitFriendTown();
			ins.Parse(p);
			return ins;
		}
		/// <summary>
		/// The ID goes in front only when packID is true, so whoever reads the buffer must pass the
		/// matching unpackID to DefaultUnpack. Data is replaced by the packer's buffer rather than
		/// appended to.
		/// </summary>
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
		/// Base members are written first, so this class's fields always follow its parent's.
		/// UnpackMembers must read pFriendID at exactly this point.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pFriendID);
		}
		/// <summary>
		/// Mirror of DefaultPack. UnpackedIndex is the reader's position after the last field,
		/// which shows how far into UnpackData this message reached.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			// Set after UnpackMembers, so it counts the ID, the base members and pFriendID.
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pFriendID = Unpacker.Get_string();
		}
		/// <summary>
		/// Example: with empty base text and pFriendID "abc", the result is "abc,". With base text
		/// "x", it is "{x},abc,". Every field ends with a comma, the last one included.
		/// </summary>
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += pFriendID + ",";
			return p;
		}
		/// <summary>
		/// Empty input counts as success and leaves pFriendID unchanged. A leading brace marks base
		/// text. The brace is dropped, the base parses the rest, and p is moved past the first "},"
		/// in t. Example: "{x},abc," becomes "abc," before ParseString runs.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string t = p.Substring(1);
				if (base.DefaultParse(ref t))
				{
					// The search runs on whatever t holds after the base call. If the base returns
					// false or no "}," is found, p keeps its leading brace and field parsing
					// starts from there.
					int Index = t.IndexOf("},");
					if (Index >= 0)
					{
						p = t.Substring(Index + 2);
					}
				}
			}
			// ParseString takes pFriendID from the front of p, and a false result ends the parse
			// with failure.
			if (!ParseString(ref p, ref pFriendID))
			{
				return false;
			}
			return true;
		}
	}


    /// <summary>
    /// Reply carrying two strings and an array of DB_BUILD_DATA records.
    /// </summary>
    public class M2C_VisitFriendTown : ProtocolBase
	{
		public string pFriendID = string.Empty;
		public string pFriendName = string.Empty;
		/// <summary>
		/// Starts as an empty array rather than null, so a freshly built instance already has an
		/// array to pack or print.
		/// </summary>
		public DB_BUILD_DATA[] dbBuildDataS = new DB_BUILD_DATA[0];
		public M2C_VisitFriendTown()
		{ ID = ProtocolID.M2C_VisitFriendTown; }
		public static M2C_VisitFriendTown Load(byte[] UnpackData)
		{
			M2C_VisitFriendTown ins = new M2C_VisitFriendTown();
			ins.Unpack(UnpackData);
			return ins;
		}
		public static M2C_VisitFriendTown Load(string p)
		{
			M2C_VisitFriendTown ins = new M2C_VisitFriendTown();
			ins.Parse(p);
			return ins;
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
		/// Wire order is base members, pFriendID, pFriendName, then the array. UnpackMembers and
		/// DefaultParse follow the same sequence.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pFriendID);
			packer.Pack_string(pFriendName);
			// The cast to ProtocolBase[] is an array reference conversion. No elements are copied,
			// so PackArray sees the same DB_BUILD_DATA objects.
			packer.PackArray((ProtocolBase[])dbBuildDataS);
		}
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
			pFriendID = Unpacker.Get_string();
			pFriendName = Unpacker.Get_string();
			// The whole array is replaced by the one GetArray_ProtocolBase returns. Nothing from
			// the old array is kept.
			dbBuildDataS = Unpacker.GetArray_ProtocolBase<DB_BUILD_DATA>();
		}
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += pFriendID + ",";
			p += pFriendName + ",";
			// ArrayToString supplies the array's own text, and the trailing comma separates it
			// from anything after it.
			p += ArrayToString(dbBuildDataS) + ",";
			return p;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string t = p.Substring(1);
				if (base.DefaultParse(ref t))
				{
					int Index = t.IndexOf("},");
					if (Index >= 0)
					{
						p = t.Substring(Index + 2);
					}
				}
			}
			// Each step returns false at the first failure, so fields after the failing one are
			// never passed to a parser.
			if (!ParseString(ref p, ref pFriendID))
			{
				return false;
			}
			if (!ParseString(ref p, ref pFriendName))
			{
				return false;
			}
			// Because this is an out argument, ParseArray assigns dbBuildDataS on every normal
			// return, a false one included, so the earlier array is replaced either way.
			if (!ParseArray<DB_BUILD_DATA>(ref p, out dbBuildDataS))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Request carrying one signed 64-bit value.
	/// </summary>
	public class C2M_GetOtherChatDetailData : ProtocolBase
	{
		public long lOtherLoginID;
		public C2M_GetOtherChatDetailData()
		{ ID = ProtocolID.C2M_GetOtherChatDetailData; }
		public static C2M_GetOtherChatDetailData Load(byte[] UnpackData)
		{
			C2M_GetOtherChatDetailData ins = new C2M_GetOtherChatDetailData();
			ins.Unpack(UnpackData);
			return ins;
		}
		public static C2M_GetOtherChatDetailData Load(string p)
		{
			C2M_GetOtherChatDetailData ins = new C2M_GetOtherChatDetailData();
			ins.Parse(p);
			return ins;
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
			// Written as a 64-bit signed value. UnpackMembers reads it with Get_int64 at the same
			// position.
			packer.Pack_int64(lOtherLoginID);
		}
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
			lOtherLoginID = Unpacker.Get_int64();
		}
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// Printed in hex: 255 becomes "ff,". A negative value prints its two's complement, so
			// -1 becomes "ffffffffffffffff,".
			p += lOtherLoginID.ToString("x") + ",";
			return p;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string t = p.Substring(1);
				if (base.DefaultParse(ref t))
				{
					int Index = t.IndexOf("},");
					if (Index >= 0)
					{
						p = t.Substring(Index + 2);
					}
				}
			}
			// ParseLong has to accept the hex form DefaultToString writes, or the text round trip
			// for lOtherLoginID breaks.
			if (!ParseLong(ref p, ref lOtherLoginID))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Reply with six scalar fields and two record arrays.
	/// </summary>
	public class M2C_GetOtherChatDetailData : ProtocolBase
	{
		/// <summary>
		/// Declared before pOtherName, but packed, unpacked, printed and parsed after it. The order
		/// that matters is the one in PackMembers, not the order of these declarations.
		/// </summary>
		public uint nLevel;
		public string pOtherName = string.Empty;
		public string pGuildName = string.Empty;
		public uint nLeaderHero;
		public string pIntro = string.Empty;
		public string pInvite = string.Empty;
		public DB_HERO_DATA[] dbHeroDatas = new DB_HERO_DATA[0];
		public DB_EQUIP_DATA[] dbEquipDatas = new DB_EQUIP_DATA[0];
		public M2C_GetOtherChatDetailData()
		{ ID = ProtocolID.M2C_GetOtherChatDetailData; }
		public static M2C_GetOtherChatDetailData Load(byte[] UnpackData)
		{
			M2C_GetOtherChatDetailData ins = new M2C_GetOtherChatDetailData();
			ins.Unpack(UnpackData);
			return ins;
		}
		public static M2C_GetOtherChatDetailData Load(string p)
		{
			M2C_GetOtherChatDetailData ins = new M2C_GetOtherChatDetailData();
			ins.Parse(p);
			return ins;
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
		/// Sequence: name, level, guild name, leader hero, intro, invite, hero array, equip array.
		/// Reordering any line here without the same change in UnpackMembers, DefaultToString and
		/// DefaultParse would read strings as numbers and the reverse.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pOtherName);
			// Unsigned 32-bit. UnpackMembers reads it back with Get_uint32 right after pOtherName.
			packer.Pack_uint32(nLevel);
			packer.Pack_string(pGuildName);
			packer.Pack_uint32(nLeaderHero);
			packer.Pack_string(pIntro);
			packer.Pack_string(pInvite);
			packer.PackArray((ProtocolBase[])dbHeroDatas);
			packer.PackArray((ProtocolBase[])dbEquipDatas);
		}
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
			pOtherName = Unpacker.Get_string();
			// Read between the two strings, matching the position PackMembers gives it.
			nLevel = Unpacker.Get_uint32();
			pGuildName = Unpacker.Get_string();
			nLeaderHero = Unpacker.Get_uint32();
			pIntro = Unpacker.Get_string();
			pInvite = Unpacker.Get_string();
			dbHeroDatas = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			dbEquipDatas = Unpacker.GetArray_ProtocolBase<DB_EQUIP_DATA>();
		}
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += pOtherName + ",";
			// Levels print in hex: level 26 appears as "1a,". ParseUInt reads this entry back.
			p += nLevel.ToString("x") + ",";
			p += pGuildName + ",";
			// Same hex form as nLevel. For example, 300 prints as "12c,".
			p += nLeaderHero.ToString("x") + ",";
			p += pIntro + ",";
			p += pInvite + ",";
			p += ArrayToString(dbHeroDatas) + ",";
			p += ArrayToString(dbEquipDatas) + ",";
			return p;
		}
		/// <summary>
		/// Same brace handling as the other classes. After that, the fields are consumed from the
		/// front of p in the order PackMembers writes them.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string t = p.Substring(1);
				if (base.DefaultParse(ref t))
				{
					int Index = t.IndexOf("},");
					if (Index >= 0)
					{
						p = t.Substring(Index + 2);
					}
				}
			}
			if (!ParseString(ref p, ref pOtherName))
			{
				return false;
			}
			if (!ParseUInt(ref p, ref nLevel))
			{
				return false;
			}
			if (!ParseString(ref p, ref pGuildName))
			{
				return false;
			}
			if (!ParseUInt(ref p, ref nLeaderHero))
			{
				return false;
			}
			if (!ParseString(ref p, ref pIntro))
			{
				return false;
			}
			if (!ParseString(ref p, ref pInvite))
			{
				return false;
			}
			// The out call replaces dbHeroDatas even when it fails. A failure here leaves
			// dbEquipDatas as it was but dbHeroDatas already reassigned.
			if (!ParseArray<DB_HERO_DATA>(ref p, out dbHeroDatas))
			{
				return false;
			}
			if (!ParseArray<DB_EQUIP_DATA>(ref p, out dbEquipDatas))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Request with one string. Its layout is the same as M2C_SetIntroMessage, so only the ID tells
	/// the two apart.
	/// </summary>
	public class C2M_SetIntroMessage : ProtocolBase
	{
		public string pIntroMessage = string.Empty;
		public C2M_SetIntroMessage()
		{ ID = ProtocolID.C2M_SetIntroMessage; }
		public static C2M_SetIntroMessage Load(byte[] UnpackData)
		{
			C2M_SetIntroMessage ins = new C2M_SetIntroMessage();
			ins.Unpack(UnpackData);
			return ins;
		}
		public static C2M_SetIntroMessage Load(string p)
		{
			C2M_SetIntroMessage ins = new C2M_SetIntroMessage();
			ins.Parse(p);
			return ins;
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
			// The only member after the base ones. UnpackMembers reads it back at the same point.
			packer.Pack_string(pIntroMessage);
		}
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
			pIntroMessage = Unpacker.Get_string();
		}
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// The message text is appended exactly as stored, followed by the closing comma.
			p += pIntroMessage + ",";
			return p;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string t = p.Substring(1);
				if (base.DefaultParse(ref t))
				{
					int Index = t.IndexOf("},");
					if (Index >= 0)
					{
						p = t.Substring(Index + 2);
					}
				}
			}
			// The single field is taken from the front of p after any base text has been skipped.
			if (!ParseString(ref p, ref pIntroMessage))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Reply with the same single string field and text form as C2M_SetIntroMessage.
	/// </summary>
	public class M2C_SetIntroMessage : ProtocolBase
	{
		public string pIntroMessage = string.Empty;
		public M2C_SetIntroMessage()
		{ ID = ProtocolID.M2C_SetIntroMessage; }
		public static M2C_SetIntroMessage Load(byte[] UnpackData)
		{
			M2C_SetIntroMessage ins = new M2C_SetIntroMessage();
			ins.Unpack(UnpackData);
			return ins;
		}
		public static M2C_SetIntroMessage Load(string p)
		{
			M2C_SetIntroMessage ins = new M2C_SetIntroMessage();
			ins.Parse(p);
			return ins;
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
			// Written after the base members, and read back at that same point by UnpackMembers.
			packer.Pack_string(pIntroMessage);
		}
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
			pIntroMessage = Unpacker.Get_string();
		}
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// With empty base text and message "hi", the output is "hi,".
			p += pIntroMessage + ",";
			return p;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string t = p.Substring(1);
				if (base.DefaultParse(ref t))
				{
					int Index = t.IndexOf("},");
					if (Index >= 0)
					{
						p = t.Substring(Index + 2);
					}
				}
			}
			// On failure, false is returned. On success, whatever follows the field stays in p.
			if (!ParseString(ref p, ref pIntroMessage))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Request carrying one signed 64-bit value, lBID.
	/// </summary>
	public class C2M_BuildSpeedUp : ProtocolBase
	{
		public long lBID;
		public C2M_BuildSpeedUp()
		{ ID = ProtocolID.C2M_BuildSpeedUp; }
		public static C2M_BuildSpeedUp Load(byte[] UnpackData)
		{
			C2M_BuildSpeedUp ins = new C2M_BuildSpeedUp();
			ins.Unpack(UnpackData);
			return ins;
		}
		public static C2M_BuildSpeedUp Load(string p)
		{
			C2M_BuildSpeedUp ins = new C2M_BuildSpeedUp();
			ins.Parse(p);
			return ins;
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
			// Written after the base members as a signed 64-bit value and read back with
			// Get_int64.
			packer.Pack_int64(lBID);
		}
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
			lBID = Unpacker.Get_int64();
		}
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// Hex again: lBID 4096 prints as "1000,".
			p += lBID.ToString("x") + ",";
			return p;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string t = p.Substring(1);
				if (base.DefaultParse(ref t))
				{
					int Index = t.IndexOf("},");
					if (Index >= 0)
					{
						p = t.Substring(Index + 2);
					}
				}
			}
			// ParseLong has to read the same hex text DefaultToString produces.
			if (!ParseLong(ref p, ref lBID))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Message whose only field is an array of DB_BUILD_DATA.
	/// </summary>
	public class A2M_LoadBuildData : ProtocolBase
    {
	    public DB_BUILD_DATA[] BuildDataS = new DB_BUILD_DATA[0];
	    public A2M_LoadBuildData()
		{ ID = ProtocolID.A2M_LoadBuildData; }
		public static A2M_LoadBuildData Load(byte[] UnpackData)
	    {
		    A2M_LoadBuildData ins = new A2M_LoadBuildData();
		    ins.Unpack(UnpackData);
		    return ins;
	    }
	    public static A2M_LoadBuildData Load(string p)
	    {
		    A2M_LoadBuildData ins = new A2M_LoadBuildData();
		    ins.Parse(p);
		    return ins;
	    }
		public override void DefaultPack(bool packID)
	    {
		    BinaryPacker packer = new BinaryPacker();
		    if(packID)
		    {
		        packer.PackU32((uint)ID);
		    }
		    PackMembers(ref packer);
			Data = packer.GetBuffer();
	    }
	    public override void PackMembers(ref BinaryPacker packer)
	    {
            base.PackMembers(ref packer);
		    // Same no-copy array cast as in M2C_VisitFriendTown.
		    packer.PackArray((ProtocolBase[])BuildDataS);
	    }
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
		    BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
	    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	    {
            base.UnpackMembers(ref Unpacker);
			// The unpacked array replaces BuildDataS entirely.
			BuildDataS = Unpacker.GetArray_ProtocolBase<DB_BUILD_DATA>();
		}
	    public override string DefaultToString()
	    {
		    string p = base.DefaultToString();
		    if(p != string.Empty)
		    {
				p = "{" + p + "},";
		    }
			// An empty array still goes through ArrayToString and still ends with a comma.
			p += ArrayToString(BuildDataS) + ",";
		    return p;
	    }
	    public override bool DefaultParse(ref string p)
	    {
			if(p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
				string t = p.Substring(1);
				if(base.DefaultParse(ref t))
				{
					int Index = t.IndexOf("},");
					if(Index >= 0)
					{
						p = t.Substring(Index + 2);
					}
				}
			}
			// The out argument means BuildDataS is reassigned whenever ParseArray returns,
			// successful or not.
			if(!ParseArray<DB_BUILD_DATA>(ref p,out BuildDataS))
			{
	            return false;
			}
		    return true;
        }
    }
	/// <summary>
	/// Same field and layout as A2M_LoadBuildData, with a different ID in the constructor.
	/// </summary>
	public class M2C_LoadBuildData : ProtocolBase
	{
		public DB_BUILD_DATA[] BuildDataS = new DB_BUILD_DATA[0];
		public M2C_LoadBuildData()
		{ ID = ProtocolID.M2C_LoadBuildData; }
		public static M2C_LoadBuildData Load(byte[] UnpackData)
		{
			M2C_LoadBuildData ins = new M2C_LoadBuildData();
			ins.Unpack(UnpackData);
			return ins;
		}
		public static M2C_LoadBuildData Load(string p)
		{
			M2C_LoadBuildData ins = new M2C_LoadBuildData();
			ins.Parse(p);
			return ins;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Only the array follows the base members.
			packer.PackArray((ProtocolBase[])BuildDataS);
		}
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// The unpacked array replaces BuildDataS entirely.
			BuildDataS = Unpacker.GetArray_ProtocolBase<DB_BUILD_DATA>();
		}
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// Same text form as A2M_LoadBuildData: the array's text plus a comma.
			p += ArrayToString(BuildDataS) + ",";
			return p;
		}
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
				string t = p.Substring(1);
				if(base.DefaultParse(ref t))
				{
					int Index = t.IndexOf("},");
					if(Index >= 0)
					{
						p = t.Substring(Index + 2);
					}
				}
			}
			// The out argument means BuildDataS is reassigned whenever ParseArray returns.
			if(!ParseArray<DB_BUILD_DATA>(ref p,out BuildDataS))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Message carrying one embedded DB_BUILD_DATA record followed by a 64-bit value.
	/// </summary>
	public class M2A_UpdateBuildData : ProtocolBase
	{
		public long lAid;
		/// <summary>
		/// Starts as a new record rather than null, so DefaultToString can call ToString on a fresh
		/// instance.
		/// </summary>
		public DB_BUILD_DATA dbBuildData = new DB_BUILD_DATA();
		public M2A_UpdateBuildData()
		{ ID = ProtocolID.M2A_UpdateBuildData; }
		public static M2A_UpdateBuildData Load(byte[] UnpackData)
		{
			M2A_UpdateBuildData ins = new M2A_UpdateBuildData();
			ins.Unpack(UnpackData);
			return ins;
		}
		public static M2A_UpdateBuildData Load(string p)
		{
			M2A_UpdateBuildData ins = new M2A_UpdateBuildData();
			ins.Parse(p);
			return ins;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The record is packed inline with a false flag. UnpackMembers passes the same false
			// to GetProtocolBase, so both sides agree on the record's layout before lAid.
			packer.PackProtocolBase(dbBuildData,false);
			packer.Pack_int64(lAid);
		}
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// The record is read before lAid, matching PackMembers. It is the reverse of
			// M2A_SaveBuildData's order.
			dbBuildData = Unpacker.GetProtocolBase<DB_BUILD_DATA>(false);
			lAid = Unpacker.Get_int64();
		}
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// The record's own text is wrapped in braces and followed by a comma, then lAid
			// follows in hex.
			p += "{"+dbBuildData.ToString()+ "},";
			p += lAid.ToString("x") + ",";
			return p;
		}
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
				string t = p.Substring(1);
				if(base.DefaultParse(ref t))
				{
					int Index = t.IndexOf("},");
					if(Index >= 0)
					{
						p = t.Substring(Index + 2);
					}
				}
			}
			// The out argument means dbBuildData is reassigned by ParseProtocol on every normal
			// return, failures included.
			if(!ParseProtocol<DB_BUILD_DATA>(ref p,out dbBuildData))
			{
				return false;
			}
			// Read only after the record's text has been consumed from p.
			if(!ParseLong(ref p,ref lAid))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Message with the same layout as M2A_UpdateBuildData: the record first, then a 64-bit value
	/// named lBid.
	/// </summary>
	public class M2C_SaveBuildData : ProtocolBase
    {
	    public long lBid;
		public DB_BUILD_DATA dbBuildData = new DB_BUILD_DATA();
	    public M2C_SaveBuildData()
		{ ID = ProtocolID.M2C_SaveBuildData; }
		public static M2C_SaveBuildData Load(byte[] UnpackData)
	    {
		    M2C_SaveBuildData ins = new M2C_SaveBuildData();
		    ins.Unpack(UnpackData);
		    return ins;
	    }
	    public static M2C_SaveBuildData Load(string p)
	    {
		    M2C_SaveBuildData ins = new M2C_SaveBuildData();
		    ins.Parse(p);
		    return ins;
	    }
		public override void DefaultPack(bool packID)
	    {
		    BinaryPacker packer = new BinaryPacker();
		    if(packID)
		    {
		        packer.PackU32((uint)ID);
		    }
		    PackMembers(ref packer);
			Data = packer.GetBuffer();
	    }
	    public override void PackMembers(ref BinaryPacker packer)
	    {
            base.PackMembers(ref packer);
		    // Record first, then lBid, the same order M2A_UpdateBuildData uses.
		    packer.PackProtocolBase(dbBuildData,false);
		    packer.Pack_int64(lBid);
	    }
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
		    BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
	    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	    {
            base.UnpackMembers(ref Unpacker);
		    // Reads in the same order PackMembers wrote, with the same false flag.
		    dbBuildData = Unpacker.GetProtocolBase<DB_BUILD_DATA>(false);
		    lBid = Unpacker.Get_int64();
		}
	    public override string DefaultToString()
	    {
		    string p = base.DefaultToString();
		    if(p != string.Empty)
		    {
				p = "{" + p + "},";
		    }
		    // The record's text is in braces, then lBid in hex. For example, lBid 16 adds "10,".
		    p += "{"+dbBuildData.ToString()+ "},";
		    p += lBid.ToString("x") + ",";
		    return p;
	    }
	    public override bool DefaultParse(ref string p)
	    {
			if(p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
				string t = p.Substring(1);
				if(base.DefaultParse(ref t))
				{
					int Index = t.IndexOf("},");
					if(Index >= 0)
					{
						p = t.Substring(Index + 2);
					}
				}
			}
			// The out argument means dbBuildData is replaced on every normal return from
			// ParseProtocol.
			if(!ParseProtocol<DB_BUILD_DATA>(ref p,out dbBuildData))
			{
	            return false;
			}
		    if(!ParseLong(ref p,ref lBid))
		    {
		        return false;
		    }
		    return true;
        }
    }
	/// <summary>
	/// Message with the same two fields as M2A_UpdateBuildData but the opposite order: lAid comes
	/// first, then the record. Unpack code from one cannot be used for the other.
	/// </summary>
	public class M2A_SaveBuildData : ProtocolBase
    {
	    public long lAid;
		public DB_BUILD_DATA dbBuildData = new DB_BUILD_DATA();
	    public M2A_SaveBuildData()
		{ ID = ProtocolID.M2A_SaveBuildData; }
		public static M2A_SaveBuildData Load(byte[] UnpackData)
	    {
		    M2A_SaveBuildData ins = new M2A_SaveBuildData();
		    ins.Unpack(UnpackData);
		    return ins;
	    }
	    public static M2A_SaveBuildData Load(string p)
	    {
		    M2A_SaveBuildData ins = new M2A_SaveBuildData();
		    ins.Parse(p);
		    return ins;
	    }
		public override void DefaultPack(bool packID)
	    {
		    BinaryPacker packer = new BinaryPacker();
		    if(packID)
		    {
		        packer.PackU32((uint)ID);
		    }
		    PackMembers(ref packer);
			Data = packer.GetBuffer();
	    }
	    public override void PackMembers(ref BinaryPacker packer)
	    {
            base.PackMembers(ref packer);
		    // lAid goes ahead of the record here, unlike M2A_UpdateBuildData. UnpackMembers,
		    // DefaultToString and DefaultParse all keep this order.
		    packer.Pack_int64(lAid);
			packer.PackProtocolBase(dbBuildData,false);

        }
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
		    BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
	    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	    {
            base.UnpackMembers(ref Unpacker);
		    // Reads lAid first to match PackMembers, then the record with the same false flag.
		    lAid = Unpacker.Get_int64();
			dbBuildData = Unpacker.GetProtocolBase<DB_BUILD_DATA>(false);
		}
	    public override string DefaultToString()
	    {
		    string p = base.DefaultToString();
		    if(p != string.Empty)
		    {
				p = "{" + p + "},";
		    }
		    // Text order follows the wire order: lAid in hex, then the record's text in braces.
		    p += lAid.ToString("x") + ",";
			p += "{"+dbBuildData.ToString()+ "},";
		    return p;
	    }
	    public override bool DefaultParse(ref string p)
	    {
			if(p == string.Empty)
			{
				return true;
			}
			if(p[0] == '{')
			{
				string t = p.Substring(1);
				if(base.DefaultParse(ref t))
				{
					int Index = t.IndexOf("},");
					if(Index >= 0)
					{
						p = t.Substring(Index + 2);
					}
				}
			}
		    // lAid is parsed before the record, so the record's braces are only reached after the
		    // hex value and its comma.
		    if(!ParseLong(ref p,ref lAid))
		    {
		        return false;
		    }
			// The out argument means dbBuildData is replaced on every normal return from
			// ParseProtocol.
			if(!ParseProtocol<DB_BUILD_DATA>(ref p,out dbBuildData))
			{
	            return false;
			}
		    return true;
        }
    }
}
