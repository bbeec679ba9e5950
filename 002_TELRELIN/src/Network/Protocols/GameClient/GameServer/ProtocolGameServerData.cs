/*
 * Defines game-protocol messages on top of ProtocolBase, each of which can be written to and read
 * from a binary buffer and a comma-separated text form. Each class sets its ID in its constructor.
 * DefaultPack can write that ID as a uint32 header, then calls PackMembers, which writes the base
 * members and then the fields in a fixed order; DefaultUnpack reads in the same order and records
 * where reading stopped. DefaultToString and DefaultParse do the same for text: an optional braced
 * base section comes first, then each field followed by a comma, with numbers written in hex.
 * Several messages embed M2C_Resources, M2C_UpdatePoint and arrays of DB_* records, and the nested
 * messages are packed and unpacked without their own ID header.
 */
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	#region Protocols

	/// <summary>
	/// Client request naming several mails by 64-bit ID; after the optional ID header, its binary
	/// body is just the base members followed by the ID array.
	/// </summary>
	public class C2M_GetListMailAward : ProtocolBase
	{
		/// <summary>
		/// Starts as a zero-length array rather than null, so a new instance packs and prints an
		/// empty list.
		/// </summary>
		public long[] lUniqueIDs = new long[0];
		public C2M_GetListMailAward()
		{
			ID = ProtocolID.C2M_GetListMailAward;
		}

		/// <summary>
		/// Creates a fresh instance, so any field missing from the buffer keeps its default, then
		/// fills it through the inherited Unpack.
		/// </summary>
		public static C2M_GetListMailAward Load(byte[] UnpackData)
		{
			C2M_GetListMailAward temp = new C2M_GetListMailAward();
			temp.Unpack(UnpackData);
			return temp;
		}
		/// <summary>
		/// The result of Parse is ignored, so a parse that stops early still returns the instance,
		/// with the fields read before the stop filled and the rest at their defaults.
		/// </summary>
		public static C2M_GetListMailAward Load(string p)
		{
			C2M_GetListMailAward temp = new C2M_GetListMailAward();
			temp.Parse(p);
			return temp;
		}

		/// <summary>
		/// The packID flag must match the unpackID flag used by the reader: if one side writes the
		/// ID header and the other does not expect it, every later field is read from the wrong
		/// position.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			// Data is replaced on every pack and holds only the bytes produced by this call.
			Data = packer.GetBuffer();
		}
		/// <summary>
		/// The base members are written first and the fields after them; UnpackMembers must read
		/// the same types in the same order, so reordering one side breaks the other.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(lUniqueIDs);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// Stores the unpacker position after the last field, so a caller can tell where this
			// message ended in a buffer that holds more data.
			UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			lUniqueIDs = Unpacker.GetArray_int64();
		}

		/// <summary>
		/// Builds the text form. With an empty base string, the result is just the array text plus
		/// ","; with base text B, it is "{B}," followed by the array text and ",".
		/// </summary>
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			// The braces are added only when the base produced text, which is how DefaultParse
			// recognises a base section by its leading '{'.
			if (ret != string.Empty) ret = "{" + ret + "},";
			ret += ArrayToString(lUniqueIDs) + ",";
			return ret;
		}

		/// <summary>
		/// Reads fields back in the order DefaultToString wrote them, advancing p past each one; it
		/// returns false as soon as one field fails.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			// Empty input counts as success and leaves every field as it was.
			if (p == string.Empty) return true;
			// A leading '{' marks a base section. For p = "{B},rest", tok becomes "B},rest"; the
			// base parser may advance tok, then p jumps past the next "}," and becomes "rest".
			if (p[0] == '{')
			{
				string tok = p.Substring(1);
				if (base.DefaultParse(ref tok))
				{
					int index = tok.IndexOf("},");
					// If the base parse fails or no "}," is found, p is left unchanged, brace
					// included, and field parsing starts from the brace.
					if (index >= 0)
					{
						p = tok.Substring(index + 2);
					}
				}
			}
			if (!ProtocolBase.ParseArray(ref p, out lUniqueIDs)) return false;
			return true;
		}
	}
	/// <summary>
	/// Server reply for one claimed mail: the mail ID, the heroes, items and equipment granted as
	/// record arrays, and snapshots of resources and points.
	/// </summary>
	public class M2C_GetMailAward : ProtocolBase
	{
		public long lUniqueID ;	// 邮件唯一ID
		public DB_HERO_DATA[] heros = new DB_HERO_DATA[0];
		public DB_ITEM_DATA[] items = new DB_ITEM_DATA[0];
		public DB_EQUIP_DATA[] equips = new DB_EQUIP_DATA[0];
		/// <summary>
		/// Resources and Points are built up front so printing an unfilled instance works;
		/// unpacking and parsing replace both with new objects.
		/// </summary>
		public M2C_Resources Resources = new M2C_Resources();
		public M2C_UpdatePoint Points = new M2C_UpdatePoint();
		public M2C_GetMailAward()
		{
			ID = ProtocolID.M2C_GetMailAward;
		}

		public static M2C_GetMailAward Load(byte[] UnpackData)
		{
			M2C_GetMailAward temp = new M2C_GetMailAward();
			temp.Unpack(UnpackData);
			return temp;
		}
		public static M2C_GetMailAward Load(string p)
		{
			M2C_GetMailAward temp = new M2C_GetMailAward();
			temp.Parse(p);
			return temp;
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
		/// Field order here is the wire layout: ID, three record arrays, then the two nested
		/// messages. UnpackMembers mirrors it line for line.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(lUniqueID);
			packer.PackArray(heros);
			packer.PackArray(items);
			packer.PackArray(equips);
			// The false argument leaves out the nested message's ID header, so the matching
			// GetProtocolBase calls in UnpackMembers also pass false.
			packer.PackProtocolBase(Resources,false);
			packer.PackProtocolBase(Points,false);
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
			lUniqueID = Unpacker.Get_int64();
			heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			equips = Unpacker.GetArray_ProtocolBase<DB_EQUIP_DATA>();
			Resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
			Points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
		}

		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if (ret!= string.Empty) ret = "{" + ret + "},";
			// The ID is printed in hex, for example 255 becomes "ff,".
			ret += lUniqueID.ToString("x") + ",";
			ret += ArrayToString(heros) + ",";
			ret += ArrayToString(items) + ",";
			ret += ArrayToString(equips) + ",";
			// Nested messages are wrapped as "{...}," so their own comma-separated fields stay
			// grouped inside the outer text.
			ret += "{" + Resources.ToString() + "},";
			ret += "{" + Points.ToString()+ "},";
			return ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string tok = p.Substring(1);
				if (base.DefaultParse(ref tok))
				{
					int index = tok.IndexOf("},");
					if (index >= 0)
					{
						p = tok.Substring(index + 2);
					}
				}
			}
			// The same sequence as DefaultToString: long, three arrays, then the two nested
			// protocols, each consuming its part of p.
			if (!ProtocolBase.ParseLong(ref p, ref lUniqueID)) return false;
			if (!ProtocolBase.ParseArray<DB_HERO_DATA>(ref p,out heros)) return false;
			if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p,out items)) return false;
			if (!ProtocolBase.ParseArray<DB_EQUIP_DATA>(ref p,out equips)) return false;
			if (!ProtocolBase.ParseProtocol<M2C_Resources>(ref p, out Resources)) return false;
			if (!ProtocolBase.ParseProtocol<M2C_UpdatePoint>(ref p, out Points)) return false;
			return true;
		}
	}
	/// <summary>
	/// Server reply for a batch claim: the list of mail IDs handled, the combined granted records
	/// and resource and point snapshots, and a trailing note string.
	/// </summary>
	public class M2C_GetListMailAward : ProtocolBase
	{
		public long[] lUniqueIDs = new long[0];
		public DB_HERO_DATA[] heros = new DB_HERO_DATA[0];
		public DB_ITEM_DATA[] items = new DB_ITEM_DATA[0];
		public DB_EQUIP_DATA[] equips = new DB_EQUIP_DATA[0];
		public M2C_Resources Resources = new M2C_Resources();
		public M2C_UpdatePoint Points = new M2C_UpdatePoint();
		/// <summary>
		/// pNote comes last in both the binary and the text layout, after the two nested messages.
		/// </summary>
		public string pNote = string.Empty;
		public M2C_GetListMailAward()
		{
			ID = ProtocolID.M2C_GetListMailAward;
		}

		public static M2C_GetListMailAward Load(byte[] UnpackData)
		{
			M2C_GetListMailAward temp = new M2C_GetListMailAward();
			temp.Unpack(UnpackData);
			return temp;
		}
		public static M2C_GetListMailAward Load(string p)
		{
			M2C_GetListMailAward temp = new M2C_GetListMailAward();
			temp.Parse(p);
			return temp;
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
			packer.PackArray(lUniqueIDs);
			packer.PackArray(heros);
			packer.PackArray(items);
			packer.PackArray(equips);
			packer.PackProtocolBase(Resources,false);
			packer.PackProtocolBase(Points,false);
			// Appending the note last leaves the byte layout of the earlier fields the same as the
			// matching part of M2C_GetMailAward, apart from the ID field being an array here.
			packer.Pack_string(pNote);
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
			lUniqueIDs = Unpacker.GetArray_int64();
			heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			equips = Unpacker.GetArray_ProtocolBase<DB_EQUIP_DATA>();
			Resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
			Points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
			pNote = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if (ret!= string.Empty) ret = "{" + ret + "},";
			ret += ArrayToString(lUniqueIDs) + ",";
			ret += ArrayToString(heros) + ",";
			ret += ArrayToString(items) + ",";
			ret += ArrayToString(equips) + ",";
			ret += "{" + Resources.ToString() + "},";
			ret += "{" + Points.ToString()+ "},";
			// The note is written as is, with no quoting or escaping added by this method.
			ret += pNote + ",";
			return ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string tok = p.Substring(1);
				if (base.DefaultParse(ref tok))
				{
					int index = tok.IndexOf("},");
					if (index >= 0)
					{
						p = tok.Substring(index + 2);
					}
				}
			}
			if (!ProtocolBase.ParseArray(ref p, out lUniqueIDs)) return false;
			if (!ProtocolBase.ParseArray<DB_HERO_DATA>(ref p,out heros)) return false;
			if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p,out items)) return false;
			if (!ProtocolBase.ParseArray<DB_EQUIP_DATA>(ref p,out equips)) return false;
			if (!ProtocolBase.ParseProtocol<M2C_Resources>(ref p, out Resources)) return false;
			if (!ProtocolBase.ParseProtocol<M2C_UpdatePoint>(ref p, out Points)) return false;
			// The string is parsed last, matching its place in DefaultToString.
			if (!ProtocolBase.ParseString(ref p, ref pNote)) return false;
			return true;
		}
	}
	/// <summary>
	/// Message with no fields of its own, so its ID alone carries the meaning. Packing writes only
	/// the optional ID header and the base members.
	/// </summary>
	public class CMD_Disconnect : ProtocolBase
	{
		public CMD_Disconnect()
		{
			ID = ProtocolID.CMD_Disconnect;
		}

		public static CMD_Disconnect Load(byte[] UnpackData)
		{
			CMD_Disconnect temp = new CMD_Disconnect();
			temp.Unpack(UnpackData);
			return temp;
		}
		public static CMD_Disconnect Load(string p)
		{
			CMD_Disconnect temp = new CMD_Disconnect();
			temp.Parse(p);
			return temp;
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
		}

		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if (ret!= string.Empty) ret = "{" + ret + "},";
			return ret;
		}

		/// <summary>
		/// Only skips an optional braced base section and then reports success, because there are
		/// no fields to read.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string tok = p.Substring(1);
				if (base.DefaultParse(ref tok))
				{
					int index = tok.IndexOf("},");
					if (index >= 0)
					{
						p = tok.Substring(index + 2);
					}
				}
			}
			return true;
		}
	}
	/// <summary>
	/// Client login request carrying an account string and a version number.
	/// </summary>
	public class C2A_Login : ProtocolBase
	{
		/// <summary>
		/// Declared first, but written after pAccount; the wire order follows PackMembers, not the
		/// order of declaration.
		/// </summary>
		public uint uVersion;
		public string pAccount = string.Empty;
		public C2A_Login()
		{
			ID = ProtocolID.C2A_Login;
		}

		public static C2A_Login Load(byte[] UnpackData)
		{
			C2A_Login temp = new C2A_Login();
			temp.Unpack(UnpackData);
			return temp;
		}
		public static C2A_Login Load(string p)
		{
			C2A_Login temp = new C2A_Login();
			temp.Parse(p);
			return temp;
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
			packer.Pack_string(pAccount);
			// The version is packed as uint32 after the account string, and UnpackMembers reads it
			// in the same position.
			packer.Pack_uint32(uVersion);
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
			pAccount= Unpacker.Get_string();
			uVersion = Unpacker.Get_uint32();
		}

		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if (ret!= string.Empty) ret = "{" + ret + "},";
			ret += pAccount + ",";
			// The version is printed in hex, for example 16 becomes "10,".
			ret += uVersion.ToString("x") + ",";
			return ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string tok = p.Substring(1);
				if (base.DefaultParse(ref tok))
				{
					int index = tok.IndexOf("},");
					if (index >= 0)
					{
						p = tok.Substring(index + 2);
					}
				}
			}
			// The account is parsed first, then the version, matching the text layout.
			if (!ProtocolBase.ParseString(ref p, ref pAccount)) return false;
			if (!ProtocolBase.ParseUInt(ref p, ref uVersion)) return false;
			return true;
		}
	}
	/// <summary>
	/// Server reply telling the client where to connect: login ID, three strings, a port and the
	/// server time.
	/// </summary>
	public class A2C_EntryWorld : ProtocolBase
	{
		/// <summary>
		/// A compile-time copy of the ID set in the constructor, so code can name this message type
		/// without creating an instance.
		/// </summary>
		public const ProtocolID Opcode = ProtocolID.A2C_EntryWorld;
		public long login_id;
		public ushort wPort;
		public string pInviteID = string.Empty;
		public string pVerify = string.Empty;
		public string pIP = string.Empty;
		/// <summary>
		/// Keeps DateTime.MinValue until unpacked or parsed, so an unfilled instance prints as
		/// "0001/01/01 00:00:00".
		/// </summary>
		public DateTime server_time =DateTime.MinValue;
		public A2C_EntryWorld()
		{
			ID = ProtocolID.A2C_EntryWorld;
		}

		public static A2C_EntryWorld Load(byte[] UnpackData)
		{
			A2C_EntryWorld temp = new A2C_EntryWorld();
			temp.Unpack(UnpackData);
			return temp;
		}
		public static A2C_EntryWorld Load(string p)
		{
			A2C_EntryWorld temp = new A2C_EntryWorld();
			temp.Parse(p);
			return temp;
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
			packer.Pack_int64(login_id);
			packer.Pack_string(pInviteID);
			packer.Pack_string(pVerify);
			packer.Pack_string(pIP);
			// The port is packed after the three strings even though it is declared before them;
			// Get_uint16 in UnpackMembers sits in the matching position.
			packer.Pack_uint16(wPort);
			packer.Pack_datetime(server_time);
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
			login_id = Unpacker.Get_int64();
			pInviteID = Unpacker.Get_string();
			pVerify = Unpacker.Get_string();
			pIP= Unpacker.Get_string();
			wPort = Unpacker.Get_uint16();
			server_time = Unpacker.Get_datetime();
		}

		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if (ret!= string.Empty) ret = "{" + ret + "},";
			ret += login_id.ToString("x") + ",";
			ret += pInviteID + ",";
			ret += pVerify + ",";
			ret += pIP + ",";
			ret += wPort.ToString("x") + ",";
			// The text format keeps whole seconds only, so any sub-second part of server_time is
			// not carried through ToString and Parse.
			ret += server_time.ToString("yyyy/MM/dd HH:mm:ss") + ",";
			return ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string tok = p.Substring(1);
				if (base.DefaultParse(ref tok))
				{
					int index = tok.IndexOf("},");
					if (index >= 0)
					{
						p = tok.Substring(index + 2);
					}
				}
			}
			if (!ProtocolBase.ParseLong(ref p, ref login_id)) return false;
			if (!ProtocolBase.ParseString(ref p, ref pInviteID)) return false;
			if (!ProtocolBase.ParseString(ref p, ref pVerify)) return false;
			if (!ProtocolBase.ParseString(ref p, ref pIP)) return false;
			// ParseUShort reads the port field between the IP string and the time, as written by
			// DefaultToString.
			if (!ProtocolBase.ParseUShort(ref p, ref wPort)) return false;
			if (!ProtocolBase.ParseTime(ref p, ref server_time)) return false;
			return true;
		}
	}
	/// <summary>
	/// Client request with no fields; the message ID alone asks for the player's own data.
	/// </summary>
	public class C2M_RequestSelfData : ProtocolBase
	{
		public C2M_RequestSelfData()
		{
			ID = ProtocolID.C2M_RequestSelfData;
		}

		public static C2M_RequestSelfData Load(byte[] UnpackData)
		{
			C2M_RequestSelfData temp = new C2M_RequestSelfData();
			temp.Unpack(UnpackData);
			return temp;
		}
		public static C2M_RequestSelfData Load(string p)
		{
			C2M_RequestSelfData temp = new C2M_RequestSelfData();
			temp.Parse(p);
			return temp;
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
		}

		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if (ret!= string.Empty) ret = "{" + ret + "},";
			return ret;
		}

		/// <summary>
		/// Like CMD_Disconnect, parsing only skips an optional base section and always succeeds.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string tok = p.Substring(1);
				if (base.DefaultParse(ref tok))
				{
					int index = tok.IndexOf("},");
					if (index >= 0)
					{
						p = tok.Substring(index + 2);
					}
				}
			}
			return true;
		}
	}
	/// <summary>
	/// Block of player stats, sent as its own message and also embedded, without an ID header, in
	/// the award and note replies.
	/// </summary>
	public class M2C_Resources : ProtocolBase
	{
		public int level;
		public long exp;
		public int iFriendPoint;
		public long money;
		public long reputation;
		public int ap;
		public long lastaptime;
		public M2C_Resources()
		{
			ID = ProtocolID.M2C_Resources;
		}

		public static M2C_Resources Load(byte[] UnpackData)
		{
			M2C_Resources temp = new M2C_Resources();
			temp.Unpack(UnpackData);
			return temp;
		}
		public static M2C_Resources Load(string p)
		{
			M2C_Resources temp = new M2C_Resources();
			temp.Parse(p);
			return temp;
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
			// The widths alternate: level, iFriendPoint and ap are int32, and exp, money,
			// reputation and lastaptime are int64. The Get_ calls in UnpackMembers must use the
			// same widths in the same order.
			packer.Pack_int32(level);
			packer.Pack_int64(exp);
			packer.Pack_int32(iFriendPoint);
			packer.Pack_int64(money);
			packer.Pack_int64(reputation);
			packer.Pack_int32(ap);
			packer.Pack_int64(lastaptime);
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
			level = Unpacker.Get_int32();
			exp = Unpacker.Get_int64();
			iFriendPoint = Unpacker.Get_int32();
			money = Unpacker.Get_int64();
			reputation = Unpacker.Get_int64();
			ap = Unpacker.Get_int32();
			lastaptime = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if (ret!= string.Empty) ret = "{" + ret + "},";
			// Each value is printed in hex, for example level 10 becomes "a,". A negative int
			// prints its two's-complement digits, so -1 becomes "ffffffff,".
			ret += level.ToString("x") + ",";
			ret += exp.ToString("x") + ",";
			ret += iFriendPoint.ToString("x") + ",";
			ret += money.ToString("x") + ",";
			ret += reputation.ToString("x") + ",";
			ret += ap.ToString("x") + ",";
			ret += lastaptime.ToString("x") + ",";
			return ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string tok = p.Substring(1);
				if (base.DefaultParse(ref tok))
				{
					int index = tok.IndexOf("},");
					if (index >= 0)
					{
						p = tok.Substring(index + 2);
					}
				}
			}
			// ParseInt and ParseLong alternate to match the field widths and order written above.
			if (!ProtocolBase.ParseInt(ref p, ref level)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref exp)) return false;
			if (!ProtocolBase.ParseInt(ref p, ref iFriendPoint)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref money)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref reputation)) return false;
			if (!ProtocolBase.ParseInt(ref p, ref ap)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref lastaptime)) return false;
			return true;
		}
	}
	/// <summary>
	/// Message carrying a note ID, its string parameters and a flag for showing a title.
	/// </summary>
	public class M2C_Note : ProtocolBase
	{
		public uint uNoteID;
		/// <summary>
		/// Unlike the other array fields in this file, Params has no initializer, so it is null on
		/// a new instance until it is unpacked, parsed or assigned.
		/// </summary>
		public string[] Params;
		public bool bShowTitle;
		public M2C_Note()
		{
			ID = ProtocolID.M2C_Note;
		}

		public static M2C_Note Load(byte[] UnpackData)
		{
			M2C_Note temp = new M2C_Note();
			temp.Unpack(UnpackData);
			return temp;
		}
		public static M2C_Note Load(string p)
		{
			M2C_Note temp = new M2C_Note();
			temp.Parse(p);
			return temp;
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
			packer.Pack_uint32(uNoteID);
			packer.PackArray(Params);
			// The flag is packed after the parameter array, and UnpackMembers reads it in the same
			// position.
			packer.Pack_boolean(bShowTitle);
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
			uNoteID = Unpacker.Get_uint32();
			Params = Unpacker.GetArray_string();
			bShowTitle = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if (ret!= string.Empty) ret = "{" + ret + "},";
			ret += uNoteID.ToString("x") + ",";
			ret += ArrayToString(Params) + ",";
			// The boolean is written as "1," or "0," in the text form.
			ret += bShowTitle ? "1," : "0,";
			return ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string tok = p.Substring(1);
				if (base.DefaultParse(ref tok))
				{
					int index = tok.IndexOf("},");
					if (index >= 0)
					{
						p = tok.Substring(index + 2);
					}
				}
			}
			if (!ProtocolBase.ParseUInt(ref p, ref uNoteID)) return false;
			if (!ProtocolBase.ParseArray(ref p, out Params)) return false;
			// ParseBool reads the flag that DefaultToString wrote as 1 or 0.
			if (!ProtocolBase.ParseBool(ref p, ref bShowTitle)) return false;
			return true;
		}
	}
	/// <summary>
	/// Note that also carries a purchase result: point and resource snapshots, granted heroes and
	/// items, the note fields and a cost value.
	/// </summary>
	public class M2C_IabNote : ProtocolBase
	{
		public uint uNoteID;
		public bool bShowTitle;
		/// <summary>
		/// Packed and unpacked as int64, not as an unsigned type.
		/// </summary>
		public long uCostPrice;
		public M2C_UpdatePoint Points = new M2C_UpdatePoint();
		public M2C_Resources Resources = new M2C_Resources();
		public DB_HERO_DATA[] heros = new DB_HERO_DATA[0];
		public DB_ITEM_DATA[] items = new DB_ITEM_DATA[0];

		/// <summary>
		/// Unlike M2C_Note, the parameters start as an empty array here.
		/// </summary>
		public string[] Params = new string[0];
		public M2C_IabNote()
		{
			ID = ProtocolID.M2C_IabNote;
		}

		public static M2C_IabNote Load(byte[] UnpackData)
		{
			M2C_IabNote temp = new M2C_IabNote();
			temp.Unpack(UnpackData);
			return temp;
		}
		public static M2C_IabNote Load(string p)
		{
			M2C_IabNote temp = new M2C_IabNote();
			temp.Parse(p);
			return temp;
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
		/// The wire order differs from the declaration order: Points, Resources, heroes, items,
		/// then the note ID, parameters, flag and cost. It also puts Points before Resources, the
		/// reverse of the award messages.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Both nested messages are packed without ID headers, matching the false passed to
			// GetProtocolBase when unpacking.
			packer.PackProtocolBase(Points,false);
			packer.PackProtocolBase(Resources,false);
			packer.PackArray(heros);
			packer.PackArray(items);
			packer.Pack_uint32(uNoteID);
			packer.PackArray(Params);
			packer.Pack_boolean(bShowTitle);
			packer.Pack_int64(uCostPrice);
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
			Points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
			Resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
			heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			items= Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			uNoteID = Unpacker.Get_uint32();
			Params = Unpacker.GetArray_string();
			bShowTitle = Unpacker.Get_boolean();
			uCostPrice = Unpacker.Get_int64();
			
		}

		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if (ret!= string.Empty) ret = "{" + ret + "},";
			// The text layout follows the binary order exactly, so DefaultParse can read the
			// fields back in one pass.
			ret += "{" + Points.ToString()+ "},";
			ret += "{" + Resources.ToString() + "},";
			ret += ArrayToString(heros) + ",";
			ret += ArrayToString(items) + ",";
			ret += uNoteID.ToString("x") + ",";
			ret += ArrayToString(Params) + ",";
			ret += bShowTitle ? "1," : "0,";
			ret += uCostPrice.ToString("x") + ",";
			return ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string tok = p.Substring(1);
				if (base.DefaultParse(ref tok))
				{
					int index = tok.IndexOf("},");
					if (index >= 0)
					{
						p = tok.Substring(index + 2);
					}
				}
			}
			// Each nested message is parsed into a new instance through the out parameter,
			// replacing the objects created by the field initializers.
			if (!ProtocolBase.ParseProtocol<M2C_UpdatePoint>(ref p, out Points)) return false;
			if (!ProtocolBase.ParseProtocol<M2C_Resources>(ref p, out Resources)) return false;
			if (!ProtocolBase.ParseArray<DB_HERO_DATA>(ref p,out heros)) return false;
			if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p,out items)) return false;
			if (!ProtocolBase.ParseUInt(ref p, ref uNoteID)) return false;
			if (!ProtocolBase.ParseArray(ref p, out Params)) return false;
			if (!ProtocolBase.ParseBool(ref p, ref bShowTitle)) return false;
			if (!ProtocolBase.ParseLong(ref p, ref uCostPrice)) return false;
			
			return true;
		}
	}
	#endregion
}
