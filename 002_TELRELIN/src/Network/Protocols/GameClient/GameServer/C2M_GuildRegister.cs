/*
 * Message classes for guild registration, member updates, disconnects and PVP fights, each
 * deriving from ProtocolBase and following one template. The constructor stamps the class's
 * ProtocolID, and the two static Load helpers build an instance from bytes or from text.
 * DefaultPack optionally writes that ID and then PackMembers, which writes the base members before
 * the class's own fields in a fixed order. UnpackMembers must read the fields in exactly that
 * order. The text form follows the same order: the base section is wrapped as "{...},", then each
 * field is written as lowercase hex or raw text with a trailing comma, and DefaultParse consumes
 * them in sequence.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 公会注册
	/// </summary>
	public class C2M_GuildRegister : ProtocolBase
	{
		/// <summary>
		/// Setting ID here is what DefaultPack writes as the leading tag when packID is true.
		/// </summary>
		public C2M_GuildRegister()
		{
			ID = ProtocolID.C2M_GuildRegister;
		}

		/// <summary>
		/// Builds a fresh instance and hands the bytes to the inherited Unpack, so nothing from an
		/// earlier message carries over.
		/// </summary>
		public static C2M_GuildRegister Load(byte[] UnpackData)
		{
			C2M_GuildRegister p = new C2M_GuildRegister();
			p.Unpack(UnpackData);
			return p;
		}

		/// <summary>
		/// The outcome of Parse is not checked here; the instance is returned either way, and any
		/// field the parse did not reach keeps its initial value.
		/// </summary>
		public static C2M_GuildRegister Load(string p)
		{
			C2M_GuildRegister _P = new C2M_GuildRegister();
			_P.Parse(p);
			return _P;
		}
		
		/// <summary>
		/// A new packer is used on each call, so repeated packing replaces Data rather than
		/// appending to it. With packID false only the members are written, leaving out the 32-bit
		/// ID that a receiver would read first.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID) packer.PackU32((UInt32)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// This message adds no fields of its own, so its body is exactly what the base class
		/// writes.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		/// <summary>
		/// unpackID must match the packID used when the bytes were produced; otherwise the ID's
		/// four bytes are read as member data. UnpackedIndex keeps the reader position after the
		/// members, which tells the caller how far into the buffer this message reached.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		/// <summary>
		/// An empty base string adds nothing, so a message with no base text and no fields prints
		/// as an empty string.
		/// </summary>
		public override string DefaultToString()
		{
			var ret = base.DefaultToString();
			if (ret != string.Empty) ret = (("{" + ret) + "},");
			return ret;
		}

		/// <summary>
		/// An empty string counts as success. A leading '{' marks the base section: the text after
		/// the brace goes to the base parser, and p then skips past the first "}," that IndexOf
		/// finds in p1 as the base left it. For example, if p1 is still "abc},5," the match is at 3
		/// and p becomes "5,". If the base parse fails or no "}," is found, p is left as it was,
		/// brace included.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string p1 = p.Substring(1);
				if (base.DefaultParse(ref p1))
				{
					int index = p1.IndexOf("},");
					if (index >= 0)
						p = p1.Substring(index + 2);
				}
			}

			return true;
		}
	}

	/// <summary>
	/// 公会注册
	/// </summary>
	public class M2A_GuildRegister : ProtocolBase
	{
		/// <summary>
		/// Written as a signed 64-bit value after the base members and printed in lowercase hex.
		/// </summary>
		public long lAccountID;
		public M2A_GuildRegister()
		{
			ID = ProtocolID.M2A_GuildRegister;
		}

		public static M2A_GuildRegister Load(byte[] UnpackData)
		{
			M2A_GuildRegister p = new M2A_GuildRegister();
			p.Unpack(UnpackData);
			return p;
		}

		public static M2A_GuildRegister Load(string p)
		{
			M2A_GuildRegister _P = new M2A_GuildRegister();
			_P.Parse(p);
			return _P;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID) packer.PackU32((UInt32)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// Must stay in step with UnpackMembers: base first, then the account ID.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64( lAccountID );
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			 lAccountID = Unpacker.Get_int64(); 
		}

		/// <summary>
		/// With an empty base section and lAccountID 255, this returns "ff,".
		/// </summary>
		public override string DefaultToString()
		{
			var ret = base.DefaultToString();
			if (ret != string.Empty) ret = (("{" + ret) + "},");
			ret += lAccountID.ToString("x") + ",";
			return ret;
		}

		/// <summary>
		/// Once the optional base section is skipped, a false from ParseLong is passed straight up
		/// as the result.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string p1 = p.Substring(1);
				if (base.DefaultParse(ref p1))
				{
					int index = p1.IndexOf("},");
					if (index >= 0)
						p = p1.Substring(index + 2);
				}
			}

			if (!ParseLong( ref p, ref lAccountID )) return false;
			return true;
		}
	}

	/// <summary>
	/// 公会注册
	/// </summary>
	public class A2M_GuildRegister : ProtocolBase
	{
		public long lAccountID;
		public int nRegisterMoney;
		/// <summary>
		/// Defaults to DateTime.MinValue, so an unassigned time still packs and prints as a defined
		/// value.
		/// </summary>
		public System.DateTime dtRegister = System.DateTime.MinValue;
		public A2M_GuildRegister()
		{
			ID = ProtocolID.A2M_GuildRegister;
		}

		public static A2M_GuildRegister Load(byte[] UnpackData)
		{
			A2M_GuildRegister p = new A2M_GuildRegister();
			p.Unpack(UnpackData);
			return p;
		}

		public static A2M_GuildRegister Load(string p)
		{
			A2M_GuildRegister _P = new A2M_GuildRegister();
			_P.Parse(p);
			return _P;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID) packer.PackU32((UInt32)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// Wire order is account ID, money, then time; UnpackMembers, DefaultToString and
		/// DefaultParse all use this same order.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64( lAccountID );
			packer.Pack_int32( nRegisterMoney );
			packer.Pack_datetime( dtRegister );
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			 lAccountID = Unpacker.Get_int64(); 
			 nRegisterMoney = Unpacker.Get_int32(); 
			 dtRegister = Unpacker.Get_datetime(); 
		}

		/// <summary>
		/// Integers are printed in hex with no sign, e.g. nRegisterMoney 1000 gives "3e8," and -1
		/// gives "ffffffff,". The time format has no fraction of a second, so milliseconds are lost
		/// in text, and "/" in a .NET custom format becomes the current culture's date separator.
		/// </summary>
		public override string DefaultToString()
		{
			var ret = base.DefaultToString();
			if (ret != string.Empty) ret = (("{" + ret) + "},");
			ret += lAccountID.ToString("x") + ",";
			ret += nRegisterMoney.ToString("x") + ",";
			ret += dtRegister.ToString("yyyy/MM/dd HH:mm:ss") + ",";
			return ret;
		}

		/// <summary>
		/// Parsing stops at the first field that fails, so later fields keep their earlier values.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string p1 = p.Substring(1);
				if (base.DefaultParse(ref p1))
				{
					int index = p1.IndexOf("},");
					if (index >= 0)
						p = p1.Substring(index + 2);
				}
			}

			if (!ParseLong( ref p, ref lAccountID )) return false;
			if (!ParseInt( ref p, ref nRegisterMoney )) return false;
			if (!ParseTime( ref p, ref dtRegister )) return false;
			return true;
		}
	}

	/// <summary>
	/// 公会注册
	/// </summary>
	public class M2C_GuildRegister : ProtocolBase
	{
		/// <summary>
		/// Only the time travels in this message, after whatever the base writes.
		/// </summary>
		public System.DateTime dtRegister = System.DateTime.MinValue;
		public M2C_GuildRegister()
		{
			ID = ProtocolID.M2C_GuildRegister;
		}

		public static M2C_GuildRegister Load(byte[] UnpackData)
		{
			M2C_GuildRegister p = new M2C_GuildRegister();
			p.Unpack(UnpackData);
			return p;
		}

		public static M2C_GuildRegister Load(string p)
		{
			M2C_GuildRegister _P = new M2C_GuildRegister();
			_P.Parse(p);
			return _P;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID) packer.PackU32((UInt32)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_datetime( dtRegister );
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			 dtRegister = Unpacker.Get_datetime(); 
		}

		/// <summary>
		/// Same time format as A2M_GuildRegister, so the text written there can be read back here
		/// by ParseTime.
		/// </summary>
		public override string DefaultToString()
		{
			var ret = base.DefaultToString();
			if (ret != string.Empty) ret = (("{" + ret) + "},");
			ret += dtRegister.ToString("yyyy/MM/dd HH:mm:ss") + ",";
			return ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string p1 = p.Substring(1);
				if (base.DefaultParse(ref p1))
				{
					int index = p1.IndexOf("},");
					if (index >= 0)
						p = p1.Substring(index + 2);
				}
			}

			if (!ParseTime( ref p, ref dtRegister )) return false;
			return true;
		}
	}

	/// <summary>
	/// 更新成员信息
	/// </summary>
	public class M2A_UpdateMemberData : ProtocolBase
	{
		/// <summary>
		/// Unlike the PVP messages, this nested object starts as null. Player.ToString() in
		/// DefaultToString throws NullReferenceException if it is still null.
		/// </summary>
		public PlayerDBData Player;
		public M2A_UpdateMemberData()
		{
			ID = ProtocolID.M2A_UpdateMemberData;
		}

		public static M2A_UpdateMemberData Load(byte[] UnpackData)
		{
			M2A_UpdateMemberData p = new M2A_UpdateMemberData();
			p.Unpack(UnpackData);
			return p;
		}

		public static M2A_UpdateMemberData Load(string p)
		{
			M2A_UpdateMemberData _P = new M2A_UpdateMemberData();
			_P.Parse(p);
			return _P;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID) packer.PackU32((UInt32)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// The whole nested PlayerDBData is written inline through PackProtocolBase after the base
		/// members.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			 packer.PackProtocolBase( Player ); 
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			 // Player is replaced with the object returned by the unpacker, never filled in place.
			 Player = Unpacker.GetProtocolBase<PlayerDBData>(); 
		}

		public override string DefaultToString()
		{
			var ret = base.DefaultToString();
			if (ret != string.Empty) ret = (("{" + ret) + "},");
			// The nested object's text is wrapped in "{" and "}," in the same way as the base
			// section.
			ret += ("{" + Player.ToString()) + "},";
			return ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string p1 = p.Substring(1);
				if (base.DefaultParse(ref p1))
				{
					int index = p1.IndexOf("},");
					if (index >= 0)
						p = p1.Substring(index + 2);
				}
			}

			// Because Player is passed as out, the callee must assign it, so the field is
			// overwritten whenever this line runs.
			if (!ParseProtocol<PlayerDBData>( ref p, out Player )) return false;
			return true;
		}
	}

	/// <summary>
	/// AccountServer的掉线信息
	/// </summary>
	public class Disconnect : ProtocolBase
	{
		/// <summary>
		/// The sole payload: a signed 64-bit account ID sent after the base members.
		/// </summary>
		public long lAccountID;
		public Disconnect()
		{
			ID = ProtocolID.Disconnect;
		}

		public static Disconnect Load(byte[] UnpackData)
		{
			Disconnect p = new Disconnect();
			p.Unpack(UnpackData);
			return p;
		}

		public static Disconnect Load(string p)
		{
			Disconnect _P = new Disconnect();
			_P.Parse(p);
			return _P;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID) packer.PackU32((UInt32)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// The only field, written after the base members; UnpackMembers reads it back in the same
		/// position.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64( lAccountID );
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			lAccountID = Unpacker.Get_int64();	
		}

		/// <summary>
		/// For example, lAccountID 4096 with no base text prints as "1000,".
		/// </summary>
		public override string DefaultToString()
		{
			var ret = base.DefaultToString();
			if (ret != string.Empty) ret = (("{" + ret) + "},");
			ret += lAccountID.ToString("x") + ",";
			return ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string p1 = p.Substring(1);
				if (base.DefaultParse(ref p1))
				{
					int index = p1.IndexOf("},");
					if (index >= 0)
						p = p1.Substring(index + 2);
				}
			}

			if (!ParseLong( ref p, ref lAccountID )) return false;
			return true;
		}
	}

	/// <summary>
	/// Account开启PVP战斗服
	/// </summary>
	public class A2M_StartPVPFight : ProtocolBase
	{
		/// <summary>
		/// In the wire and text forms this comes second, after RivalFlag, even though RivalFlag is
		/// declared later.
		/// </summary>
		public long LoginID;
		public string sRoomName = string.Empty;
		public uint uMapXID;
		public byte cMapDifficulty;
		public long lHeroID;
		/// <summary>
		/// Sent as a string; wPort is sent separately as an unsigned 16-bit value.
		/// </summary>
		public string pIP = string.Empty;
		public ushort wPort;
		public byte cResult;
		/// <summary>
		/// true为挑战，false为反击
		/// </summary>
		public bool RivalFlag = true;
		/// <summary>
		/// Created up front so that PackMembers and DefaultToString have an object to work with
		/// even if the sender never assigns one.
		/// </summary>
		public DB_PVP_DATA PlayerPVPData = new DB_PVP_DATA();
		public A2M_StartPVPFight()
		{
			ID = ProtocolID.A2M_StartPVPFight;
		}

		public static A2M_StartPVPFight Load(byte[] UnpackData)
		{
			A2M_StartPVPFight p = new A2M_StartPVPFight();
			p.Unpack(UnpackData);
			return p;
		}

		public static A2M_StartPVPFight Load(string p)
		{
			A2M_StartPVPFight _P = new A2M_StartPVPFight();
			_P.Parse(p);
			return _P;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID) packer.PackU32((UInt32)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// RivalFlag goes first, ahead of LoginID. Packing, unpacking, printing and parsing all
		/// share this order, so a new field must go in the same position in all four places.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_boolean( RivalFlag );
			packer.Pack_int64( LoginID );
			packer.Pack_string( sRoomName );
			packer.Pack_uint32( uMapXID );
			packer.Pack_byte( cMapDifficulty );
			packer.Pack_int64( lHeroID );
			packer.Pack_string( pIP );
			packer.Pack_uint16( wPort );
			packer.Pack_byte( cResult );
			packer.PackProtocolBase( PlayerPVPData ); 
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		/// <summary>
		/// Each read replaces the matching field, including PlayerPVPData, which is swapped for a
		/// newly returned object.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			RivalFlag = Unpacker.Get_boolean();	
			LoginID = Unpacker.Get_int64();	
			 sRoomName = Unpacker.Get_string(); 
			 uMapXID = Unpacker.Get_uint32(); 
			 cMapDifficulty = Unpacker.Get_byte(); 
			 lHeroID = Unpacker.Get_int64(); 
			 pIP = Unpacker.Get_string(); 
			 wPort = Unpacker.Get_uint16(); 
			 cResult = Unpacker.Get_byte(); 
			 PlayerPVPData = Unpacker.GetProtocolBase<DB_PVP_DATA>(); 

		}

		/// <summary>
		/// RivalFlag prints as "1," or "0,". Strings are written as is, without hex or escaping,
		/// and numbers in hex: wPort 8080 gives "1f90," and cMapDifficulty 10 gives "a,".
		/// </summary>
		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if (ret != string.Empty) ret = (("{" + ret) + "},");
			 ret += RivalFlag ? "1," : "0,";
			 ret += LoginID.ToString("x") + ",";
			 ret += sRoomName + ",";
			 ret += uMapXID.ToString("x") + ",";
			 ret += cMapDifficulty.ToString("x") + ",";
			 ret += lHeroID.ToString("x") + ",";
			 ret += pIP + ",";
			 ret += wPort.ToString("x") + ",";
			 ret += cResult.ToString("x") + ",";
			 ret += ("{" + PlayerPVPData.ToString()) + "},";
			return ret;
		}

		/// <summary>
		/// The ten fields are parsed in the wire order, starting with RivalFlag. Parsing ends at
		/// the first failure, leaving later fields unchanged.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string p1 = p.Substring(1);
				if (base.DefaultParse(ref p1))
				{
					int index = p1.IndexOf("},");
					if (index >= 0)
						p = p1.Substring(index + 2);
				}
			}

			if (!ParseBool( ref p, ref RivalFlag )) return false; 
			if (!ParseLong( ref p, ref LoginID )) return false;
			if (!ParseString( ref p, ref sRoomName )) return false;
			if (!ParseUInt( ref p, ref uMapXID )) return false;
			if (!ParseByte( ref p, ref cMapDifficulty )) return false;
			if (!ParseLong( ref p, ref lHeroID )) return false;
			if (!ParseString( ref p, ref pIP )) return false;
			if (!ParseUShort( ref p, ref wPort )) return false;
			if (!ParseByte( ref p, ref cResult )) return false;
			if (!ParseProtocol<DB_PVP_DATA>( ref p, out PlayerPVPData )) return false; 
			return true;
		}
	}

	/// <summary>
	/// MapServer给Account发送PVP结果
	/// </summary>
	public class M2A_PVPFightResult : ProtocolBase
	{
		/// <summary>
		/// The two sides are packed as nested objects in left-then-right order, ahead of the two
		/// 64-bit values.
		/// </summary>
		public DB_PVP_DATA PlayerLeft = new DB_PVP_DATA();
		public DB_PVP_DATA PlayerRight = new DB_PVP_DATA();
		/// <summary>
		/// Packed and printed as a plain 64-bit integer after both player records.
		/// </summary>
		public long lConnected;
		public long lWinPlayerAID;
		public M2A_PVPFightResult()
		{
			ID = ProtocolID.M2A_PVPFightResult;
		}

		public static M2A_PVPFightResult Load(byte[] UnpackData)
		{
			M2A_PVPFightResult p = new M2A_PVPFightResult();
			p.Unpack(UnpackData);
			return p;
		}

		public static M2A_PVPFightResult Load(string p)
		{
			M2A_PVPFightResult _P = new M2A_PVPFightResult();
			_P.Parse(p);
			return _P;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID) packer.PackU32((UInt32)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// Both nested records go before the two longs, and UnpackMembers reads them in that order.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase( PlayerLeft ); 
			packer.PackProtocolBase( PlayerRight ); 
			packer.Pack_int64( lConnected );
			packer.Pack_int64( lWinPlayerAID );
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			 PlayerLeft = Unpacker.GetProtocolBase<DB_PVP_DATA>(); 
			 PlayerRight = Unpacker.GetProtocolBase<DB_PVP_DATA>(); 
			lConnected = Unpacker.Get_int64();	
			lWinPlayerAID = Unpacker.Get_int64();	
		}

		/// <summary>
		/// Each nested record is wrapped as "{...},", while the two longs are printed in hex, e.g.
		/// lWinPlayerAID 26 gives "1a,".
		/// </summary>
		public override string DefaultToString()
		{
			var ret = base.DefaultToString();
			if (ret != string.Empty) ret = (("{" + ret) + "},");
			ret += ("{" + PlayerLeft.ToString()) + "},";
			ret += ("{" + PlayerRight.ToString()) + "},";
			ret += lConnected.ToString("x") + ",";
			ret += lWinPlayerAID.ToString("x") + ",";
			return ret;
		}

		/// <summary>
		/// PlayerLeft and PlayerRight are out arguments, so both are reassigned once their parse
		/// calls are reached.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string p1 = p.Substring(1);
				if (base.DefaultParse(ref p1))
				{
					int index = p1.IndexOf("},");
					if (index >= 0)
						p = p1.Substring(index + 2);
				}
			}

			if (!ParseProtocol<DB_PVP_DATA>( ref p, out PlayerLeft )) return false; 
			if (!ParseProtocol<DB_PVP_DATA>( ref p, out PlayerRight )) return false; 
			if (!ParseLong( ref p, ref lConnected )) return false;
			if (!ParseLong( ref p, ref lWinPlayerAID )) return false;
			return true;
		}
	}

	/// <summary>
	/// MapServer给Account发送PVP结果
	/// </summary>
	public class A2M_PVPFightResult : ProtocolBase
	{
		public long LoginID;
		/// <summary>
		/// Starts as an empty array rather than null, so packing and ArrayToString receive an array
		/// even when no entries were added.
		/// </summary>
		public DB_PVP_DATA[] PVPDataRank100 = new DB_PVP_DATA[0];
		public DB_PVP_DATA DBPVPData = new DB_PVP_DATA();
		public long lWinPlayerAID;
		public int PlayerRank;
		public A2M_PVPFightResult()
		{
			ID = ProtocolID.A2M_PVPFightResult;
		}

		public static A2M_PVPFightResult Load(byte[] UnpackData)
		{
			A2M_PVPFightResult p = new A2M_PVPFightResult();
			p.Unpack(UnpackData);
			return p;
		}

		public static A2M_PVPFightResult Load(string p)
		{
			A2M_PVPFightResult _P = new A2M_PVPFightResult();
			_P.Parse(p);
			return _P;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID) packer.PackU32((UInt32)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// The order is login ID, the array, the single record, the winner ID and then the rank.
		/// The array goes through PackArray rather than element by element here.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64( LoginID );
			packer.PackArray(PVPDataRank100); 
			packer.PackProtocolBase( DBPVPData ); 
			packer.Pack_int64( lWinPlayerAID );
			packer.Pack_int32( PlayerRank );
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		/// <summary>
		/// GetArray_ProtocolBase returns a new array that replaces the field, so its length comes
		/// from the data rather than from the initial empty array.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			LoginID = Unpacker.Get_int64();	
			 PVPDataRank100 = Unpacker.GetArray_ProtocolBase<DB_PVP_DATA>(); 
			 DBPVPData = Unpacker.GetProtocolBase<DB_PVP_DATA>(); 
			lWinPlayerAID = Unpacker.Get_int64();	
			 PlayerRank = Unpacker.Get_int32(); 
		}

		/// <summary>
		/// ArrayToString gives the array's own text form and a comma is added after it; PlayerRank
		/// 100 would appear as "64,".
		/// </summary>
		public override string DefaultToString()
		{
			var ret = base.DefaultToString();
			if (ret != string.Empty) ret = (("{" + ret) + "},");
			ret += LoginID.ToString("x") + ",";
			ret += ArrayToString( PVPDataRank100 ) + ",";
			ret += ("{" + DBPVPData.ToString()) + "},";
			ret += lWinPlayerAID.ToString("x") + ",";
			ret += PlayerRank.ToString("x") + ",";
			return ret;
		}

		/// <summary>
		/// The array is parsed through ParseArray with out, so PVPDataRank100 is replaced as soon
		/// as that step runs, even if a later field fails.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string p1 = p.Substring(1);
				if (base.DefaultParse(ref p1))
				{
					int index = p1.IndexOf("},");
					if (index >= 0)
						p = p1.Substring(index + 2);
				}
			}

			if (!ParseLong( ref p, ref LoginID )) return false; 
			if (!ParseArray<DB_PVP_DATA>( ref p, out PVPDataRank100 )) return false; 
			if (!ParseProtocol<DB_PVP_DATA>( ref p, out DBPVPData )) return false; 
			if (!ParseLong( ref p, ref lWinPlayerAID )) return false;
			if (!ParseInt( ref p, ref PlayerRank )) return false;
			return true;
		}
	}

	/// <summary>
	/// Account给Client发送KOP结果
	/// </summary>
	public class M2C_PVPFightResult : ProtocolBase
	{
		/// <summary>
		/// Same array type and default as in A2M_PVPFightResult, but this message has no login or
		/// winner ID fields.
		/// </summary>
		public DB_PVP_DATA[] PVPDataRank100 = new DB_PVP_DATA[0];
		public DB_PVP_DATA DBPVPData = new DB_PVP_DATA();
		/// <summary>
		/// A 32-bit integer, packed after the single record and printed in hex like the other
		/// integers.
		/// </summary>
		public int WinFlag;
		public int PlayerRank;
		public M2C_PVPFightResult()
		{
			ID = ProtocolID.M2C_PVPFightResult;
		}

		public static M2C_PVPFightResult Load(byte[] UnpackData)
		{
			M2C_PVPFightResult p = new M2C_PVPFightResult();
			p.Unpack(UnpackData);
			return p;
		}

		public static M2C_PVPFightResult Load(string p)
		{
			M2C_PVPFightResult _P = new M2C_PVPFightResult();
			_P.Parse(p);
			return _P;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID) packer.PackU32((UInt32)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// Array, single record, WinFlag, then rank; the reader must follow the same sequence.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(PVPDataRank100); 
			packer.PackProtocolBase( DBPVPData ); 
			packer.Pack_int32( WinFlag );
			packer.Pack_int32( PlayerRank );
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			 PVPDataRank100 = Unpacker.GetArray_ProtocolBase<DB_PVP_DATA>(); 
			 DBPVPData = Unpacker.GetProtocolBase<DB_PVP_DATA>(); 
			WinFlag = Unpacker.Get_int32();	
			 PlayerRank = Unpacker.Get_int32(); 
		}

		/// <summary>
		/// WinFlag 1 prints as "1," and PlayerRank 255 prints as "ff,".
		/// </summary>
		public override string DefaultToString()
		{
			var ret = base.DefaultToString();
			if (ret != string.Empty) ret = (("{" + ret) + "},");
			ret += ArrayToString( PVPDataRank100 ) + ",";
			ret += ("{" + DBPVPData.ToString()) + "},";
			ret += WinFlag.ToString("x") + ",";
			ret += PlayerRank.ToString("x") + ",";
			return ret;
		}

		/// <summary>
		/// There is no leading login ID here, so parsing moves straight from the base section to
		/// the array.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string p1 = p.Substring(1);
				if (base.DefaultParse(ref p1))
				{
					int index = p1.IndexOf("},");
					if (index >= 0)
						p = p1.Substring(index + 2);
				}
			}

			if (!ParseArray<DB_PVP_DATA>( ref p, out PVPDataRank100 )) return false; 
			if (!ParseProtocol<DB_PVP_DATA>( ref p, out DBPVPData )) return false; 
			if (!ParseInt( ref p, ref WinFlag )) return false;
			if (!ParseInt( ref p, ref PlayerRank )) return false;
			return true;
		}
	}

	/// <summary>
	/// Account取得PVP排名
	/// </summary>
	public class A2M_GetPVPRank : ProtocolBase
	{
		public long LoginID;
		/// <summary>
		/// Like the other arrays, it starts empty, and unpacking or parsing replaces it with a new
		/// array.
		/// </summary>
		public DB_PVP_DATA[] aDBPVPData = new DB_PVP_DATA[0];
		public DB_PVP_DATA PlayerPVP = new DB_PVP_DATA();
		/// <summary>
		/// A 32-bit integer sent last and printed in hex.
		/// </summary>
		public int PlayerIndex;
		public A2M_GetPVPRank()
		{
			ID = ProtocolID.A2M_GetPVPRank;
		}

		public static A2M_GetPVPRank Load(byte[] UnpackData)
		{
			A2M_GetPVPRank p = new A2M_GetPVPRank();
			p.Unpack(UnpackData);
			return p;
		}

		public static A2M_GetPVPRank Load(string p)
		{
			A2M_GetPVPRank _P = new A2M_GetPVPRank();
			_P.Parse(p);
			return _P;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID) packer.PackU32((UInt32)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// Login ID, array, the player's own record, then PlayerIndex; UnpackMembers reads them in
		/// that order.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64( LoginID );
			packer.PackArray(aDBPVPData); 
			packer.PackProtocolBase( PlayerPVP ); 
			packer.Pack_int32( PlayerIndex );
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			LoginID = Unpacker.Get_int64();	
			 aDBPVPData = Unpacker.GetArray_ProtocolBase<DB_PVP_DATA>(); 
			 PlayerPVP = Unpacker.GetProtocolBase<DB_PVP_DATA>(); 
			PlayerIndex = Unpacker.Get_int32();	
		}

		/// <summary>
		/// The text form follows the wire order, with the nested record in braces and PlayerIndex
		/// in hex, e.g. 12 gives "c,".
		/// </summary>
		public override string DefaultToString()
		{
			var ret = base.DefaultToString();
			if (ret != string.Empty) ret = (("{" + ret) + "},");
			ret += LoginID.ToString("x") + ",";
			ret += ArrayToString( aDBPVPData ) + ",";
			ret += ("{" + PlayerPVP.ToString()) + "},";
			ret += PlayerIndex.ToString("x") + ",";
			return ret;
		}

		/// <summary>
		/// Each step consumes its part of p and hands the rest to the next; a false at any step
		/// ends parsing and is returned.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string p1 = p.Substring(1);
				if (base.DefaultParse(ref p1))
				{
					int index = p1.IndexOf("},");
					if (index >= 0)
						p = p1.Substring(index + 2);
				}
			}

			if (!ParseLong( ref p, ref LoginID )) return false; 
			if (!ParseArray<DB_PVP_DATA>( ref p, out aDBPVPData )) return false; 
			if (!ParseProtocol<DB_PVP_DATA>( ref p, out PlayerPVP )) return false; 
			if (!ParseInt( ref p, ref PlayerIndex )) return false;
			return true;
		}
	}
}
