/*
 * Serializes a set of battle messages, each a ProtocolBase subclass that repeats one pattern. The
 * constructor stamps the message ID. DefaultPack optionally writes that ID as a 32-bit value and
 * then calls PackMembers, which writes the base members before this class's own fields;
 * DefaultUnpack reads them back in the same order and records how far the reader got.
 * DefaultToString renders the same fields as comma-terminated text, and DefaultParse consumes that
 * text field by field. Neither format carries field names, so within each class the order in all
 * four methods must stay identical.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 游戏中 GameServer 协议 , 包含与GameClient的交互
	/// </summary>
	public class M2C_JoinBattle : ProtocolBase
	{
		/// <summary>
		/// First field on the wire and in text; packed as a single byte and printed in lowercase
		/// hex.
		/// </summary>
		public byte cResult;
		/// <summary>
		/// Defaults to an empty string; unpacking replaces it with whatever Get_string returns.
		/// </summary>
		public string pIP = string.Empty;
		/// <summary>
		/// Packed as an unsigned 16-bit value, so any port from 0 to 65535 fits.
		/// </summary>
		public ushort wPort;
		public string sRoomName = string.Empty;
		public long lHeroID;


		/// <summary>
		/// Sets ID so that DefaultPack(true) writes this message's tag in front of the body.
		/// </summary>
		public M2C_JoinBattle()
		{
			ID = ProtocolID.M2C_JoinBattle;
		}
		/// <summary>
		/// Builds a fresh instance and fills it from bytes through the inherited Unpack, so callers
		/// can decode in one step.
		/// </summary>
		public static M2C_JoinBattle Load(byte[] UnpackData)
		{
			M2C_JoinBattle p = new M2C_JoinBattle();
			p.Unpack(UnpackData);
			return p;
		}
		/// <summary>
		/// Text counterpart of the byte loader: creates an instance and fills it through the
		/// inherited Parse before returning it.
		/// </summary>
		public static M2C_JoinBattle Load(string p)
		{
			M2C_JoinBattle r = new M2C_JoinBattle();
			r.Parse(p);
			return r;
		}

		/// <summary>
		/// With packID false, Data holds only the member bytes; the reader must then call
		/// DefaultUnpack with unpackID false, or it will read the first member bytes as an ID.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				// The enum ID is cast to uint so that it always takes a fixed 32-bit slot ahead of
				// the members.
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			// Data is replaced with a new buffer on each call, so packing twice gives independent
			// results.
			Data = packer.GetBuffer();
		}
		
		/// <summary>
		/// The write order here is the wire format; UnpackMembers must read the same types in the
		/// same order or every later field shifts.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Base members come first so that a reader calling base.UnpackMembers first stays
			// aligned.
			base.PackMembers(ref packer);
			packer.Pack_byte(cResult );
			packer.Pack_string(pIP );
			packer.Pack_uint16(wPort );
			packer.Pack_string(sRoomName );
			packer.Pack_int64(lHeroID );
		}

		/// <summary>
		/// unpackID must match the packID used when the bytes were written.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				// Overwrites the ID the constructor set with whatever tag the bytes carry.
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// Saves the reader position after the last field, which is the number of bytes
			// consumed including the ID when present.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			// Mirrors PackMembers exactly: base first, then byte, string, uint16, string, int64.
			base.UnpackMembers(ref Unpacker);
			cResult = Unpacker.Get_byte();
			pIP = Unpacker.Get_string();
			wPort = Unpacker.Get_uint16();
			sRoomName = Unpacker.Get_string();
			lHeroID = Unpacker.Get_int64();
		}

		/// <summary>
		/// Example with empty base text: cResult 1, pIP "h", wPort 8080, sRoomName "r", lHeroID 255
		/// gives "1,h,1f90,r,ff,", with a comma after every field including the last.
		/// </summary>
		public override string DefaultToString()
		{
			string rc = base.DefaultToString();
			// Base text appears only when non-empty, wrapped as "{...}," so that DefaultParse can
			// tell it apart from the first field.
			if (rc != string.Empty)
			{
				rc = "{" + rc + "},";
			}
			// Numbers use the "x" format, so they are lowercase hex with no prefix; the Parse
			// helpers read this text back.
			rc += cResult.ToString("x") + ",";
			// Strings are appended as they are, with no quoting.
			rc += pIP + ",";
			rc += wPort.ToString("x") + ",";
			rc += sRoomName + ",";
			rc += lHeroID.ToString("x") + ",";
			return rc;
		}

		/// <summary>
		/// Reads text in the DefaultToString layout, advancing p past each consumed field through
		/// the ref parameter.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves every field at its current value.
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				// Drops the opening brace and lets the base class consume its own fields from the
				// copy.
				string header = p.Substring(1);
				if (base.DefaultParse(ref header))
				{
					// p is advanced past the "}," only when the base parse succeeds and the marker
					// is found; otherwise p keeps its leading brace and field parsing starts
					// there.
					int index = header.IndexOf("},");
					if (index >= 0)
					{
						p = header.Substring(index + 2);
					}
				}
			}
			// Fields are read in the DefaultToString order, and the first helper that fails makes
			// the method return false; fields parsed before that point keep their new values.
			if (!ParseByte(ref p, ref cResult))
			{return false;
			}
			if (!ParseString(ref p, ref pIP))
			{return false;
			}
			if (!ParseUShort(ref p, ref wPort))
			{return false;
			}
			if (!ParseString(ref p, ref sRoomName))
			{return false;
			}
			if (!ParseLong(ref p, ref lHeroID))
			{return false;
			}

			return true;
		}
	}

	public class C2M_ChangeMapJoinBattle : ProtocolBase
	{
		/// <summary>
		/// Same room-name and hero-id pair as the tail of M2C_JoinBattle, packed as string then
		/// int64.
		/// </summary>
		public string sRoomName = string.Empty;
		public long lHeroID;


		public C2M_ChangeMapJoinBattle()
		{
			ID = ProtocolID.C2M_ChangeMapJoinBattle;
		}
		public static C2M_ChangeMapJoinBattle Load(byte[] UnpackData)
		{
			C2M_ChangeMapJoinBattle p = new C2M_ChangeMapJoinBattle();
			p.Unpack(UnpackData);
			return p;
		}
		public static C2M_ChangeMapJoinBattle Load(string p)
		{
			C2M_ChangeMapJoinBattle r = new C2M_ChangeMapJoinBattle();
			r.Parse(p);
			return r;
		}

		/// <summary>
		/// Packing follows the same optional ID-then-members layout as the other messages in this
		/// namespace.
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
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Two fields only; the unpacker must read a string and then an int64.
			packer.Pack_string(sRoomName );
			packer.Pack_int64(lHeroID );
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
			sRoomName = Unpacker.Get_string();
			lHeroID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string rc = base.DefaultToString();
			if (rc != string.Empty)
			{
				rc = "{" + rc + "},";
			}
			rc += sRoomName + ",";
			// Example: lHeroID 4096 with an empty base and room "r" renders as "r,1000,".
			rc += lHeroID.ToString("x") + ",";
			return rc;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string header = p.Substring(1);
				if (base.DefaultParse(ref header))
				{
					int index = header.IndexOf("},");
					if (index >= 0)
					{
						p = header.Substring(index + 2);
					}
				}
			}
			// The string is parsed before the long, matching DefaultToString.
			if (!ParseString(ref p, ref sRoomName))
			{return false;
			}
			if (!ParseLong(ref p, ref lHeroID))
			{return false;
			}

			return true;
		}
	}

	public class M2A_JoinBattleError : ProtocolBase
	{
		/// <summary>
		/// The message's only field, so its body is the base members followed by one string.
		/// </summary>
		public string sRoomName = string.Empty;


		public M2A_JoinBattleError()
		{
			ID = ProtocolID.M2A_JoinBattleError;
		}
		public static M2A_JoinBattleError Load(byte[] UnpackData)
		{
			M2A_JoinBattleError p = new M2A_JoinBattleError();
			p.Unpack(UnpackData);
			return p;
		}
		public static M2A_JoinBattleError Load(string p)
		{
			M2A_JoinBattleError r = new M2A_JoinBattleError();
			r.Parse(p);
			return r;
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
			// Nothing follows the string, so UnpackedIndex ends just past it.
			packer.Pack_string(sRoomName );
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
			sRoomName = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string rc = base.DefaultToString();
			if (rc != string.Empty)
			{
				rc = "{" + rc + "},";
			}
			// Produces just the room name and a trailing comma when the base text is empty.
			rc += sRoomName + ",";
			return rc;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string header = p.Substring(1);
				if (base.DefaultParse(ref header))
				{
					int index = header.IndexOf("},");
					if (index >= 0)
					{
						p = header.Substring(index + 2);
					}
				}
			}
			// One field to parse; failure here returns false with p positioned wherever
			// ParseString left it.
			if (!ParseString(ref p, ref sRoomName))
			{return false;
			}

			return true;
		}
	}

	public class M2A_CreateBattle : ProtocolBase
	{
		/// <summary>
		/// Although declared first among several, field order in the formats comes from
		/// PackMembers, not from this declaration list.
		/// </summary>
		public long login_id;
		public byte cBattleType;
		public long lMapUID;
		public uint uMapID;
		public byte cMapDifficulty;
		public int cParty;
		public string sPlayerName = string.Empty;
		/// <summary>
		/// Starts as a zero-length array, so packing a fresh instance writes an empty array.
		/// </summary>
		public long[] aHeroUIDs = new long[0];
		public bool bIsPrivate;
		public string sRoomName = string.Empty;
		/// <summary>
		/// Packed as a signed 32-bit value and printed in hex.
		/// </summary>
		public int iMaxPeople;


		public M2A_CreateBattle()
		{
			ID = ProtocolID.M2A_CreateBattle;
		}
		public static M2A_CreateBattle Load(byte[] UnpackData)
		{
			M2A_CreateBattle p = new M2A_CreateBattle();
			p.Unpack(UnpackData);
			return p;
		}
		public static M2A_CreateBattle Load(string p)
		{
			M2A_CreateBattle r = new M2A_CreateBattle();
			r.Parse(p);
			return r;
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
		/// Note that sPlayerName is written second, right after login_id, unlike its place in the
		/// declarations; the unpacker, DefaultToString and DefaultParse all use this same order.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id );
			packer.Pack_string(sPlayerName );
			packer.Pack_byte(cBattleType );
			packer.Pack_int64(lMapUID );
			packer.Pack_uint32(uMapID );
			packer.Pack_byte(cMapDifficulty );
			packer.Pack_int32(cParty );
			// The array goes through PackArray, and UnpackMembers reads it back with
			// GetArray_int64, so the element type must stay long.
			packer.PackArray(aHeroUIDs );
			// A boolean slot; its text form is "1" or "0".
			packer.Pack_boolean(bIsPrivate );
			packer.Pack_string(sRoomName );
			packer.Pack_int32(iMaxPeople );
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
			sPlayerName = Unpacker.Get_string();
			cBattleType = Unpacker.Get_byte();
			lMapUID = Unpacker.Get_int64();
			uMapID = Unpacker.Get_uint32();
			cMapDifficulty = Unpacker.Get_byte();
			cParty = Unpacker.Get_int32();
			// Replaces the whole array rather than filling the existing one.
			aHeroUIDs = Unpacker.GetArray_int64();
			bIsPrivate = Unpacker.Get_boolean();
			sRoomName = Unpacker.Get_string();
			iMaxPeople = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string rc = base.DefaultToString();
			if (rc != string.Empty)
			{
				rc = "{" + rc + "},";
			}
			rc += login_id.ToString("x") + ",";
			rc += sPlayerName + ",";
			rc += cBattleType.ToString("x") + ",";
			rc += lMapUID.ToString("x") + ",";
			rc += uMapID.ToString("x") + ",";
			rc += cMapDifficulty.ToString("x") + ",";
			rc += cParty.ToString("x") + ",";
			// Array text comes from ProtocolBase.ArrayToString, and ParseArray is what reads it
			// back.
			rc += ProtocolBase.ArrayToString(aHeroUIDs) + ",";
			// Printed as a digit rather than "True"/"False"; the text must match what ParseBool
			// reads.
			rc += bIsPrivate ? "1," : "0,";
			rc += sRoomName + ",";
			rc += iMaxPeople.ToString("x") + ",";
			return rc;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string header = p.Substring(1);
				if (base.DefaultParse(ref header))
				{
					int index = header.IndexOf("},");
					if (index >= 0)
					{
						p = header.Substring(index + 2);
					}
				}
			}
			if (!ParseLong(ref p, ref login_id))
			{return false;
			}
			if (!ParseString(ref p, ref sPlayerName))
			{return false;
			}
			if (!ParseByte(ref p, ref cBattleType))
			{return false;
			}
			if (!ParseLong(ref p, ref lMapUID))
			{return false;
			}
			if (!ParseUInt(ref p, ref uMapID))
			{return false;
			}
			if (!ParseByte(ref p, ref cMapDifficulty))
			{return false;
			}
			if (!ParseInt(ref p, ref cParty))
			{return false;
			}
			// Passed with out, so aHeroUIDs is reassigned by the helper instead of being updated
			// in place.
			if (!ParseArray(ref p, out aHeroUIDs))
			{return false;
			}
			if (!ParseBool(ref p, ref bIsPrivate))
			{return false;
			}
			if (!ParseString(ref p, ref sRoomName))
			{return false;
			}
			if (!ParseInt(ref p, ref iMaxPeople))
			{return false;
			}

			return true;
		}
	}

	public class A2M_CreateBattle : ProtocolBase
	{
		public long login_id;
		public byte cBattleType;
		public long lMapUID;
		public uint uMapID;
		public byte cMapDifficulty;
		public int cParty;
		public long[] aHeroUIDs = new long[0];
		/// <summary>
		/// A byte field packed with Pack_byte and parsed with ParseByte, like the other single-byte
		/// fields.
		/// </summary>
		public byte bGuildLevel;
		public byte cResult;


		public A2M_CreateBattle()
		{
			ID = ProtocolID.A2M_CreateBattle;
		}
		public static A2M_CreateBattle Load(byte[] UnpackData)
		{
			A2M_CreateBattle p = new A2M_CreateBattle();
			p.Unpack(UnpackData);
			return p;
		}
		public static A2M_CreateBattle Load(string p)
		{
			A2M_CreateBattle r = new A2M_CreateBattle();
			r.Parse(p);
			return r;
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
		/// Shares its first seven fields and their order with M2A_CreateBattle minus the player
		/// name; then come two bytes.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id );
			packer.Pack_byte(cBattleType );
			packer.Pack_int64(lMapUID );
			packer.Pack_uint32(uMapID );
			packer.Pack_byte(cMapDifficulty );
			packer.Pack_int32(cParty );
			packer.PackArray(aHeroUIDs );
			packer.Pack_byte(bGuildLevel );
			// cResult is the last byte, so UnpackedIndex ends just after it.
			packer.Pack_byte(cResult );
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
			cBattleType = Unpacker.Get_byte();
			lMapUID = Unpacker.Get_int64();
			uMapID = Unpacker.Get_uint32();
			cMapDifficulty = Unpacker.Get_byte();
			cParty = Unpacker.Get_int32();
			aHeroUIDs = Unpacker.GetArray_int64();
			bGuildLevel = Unpacker.Get_byte();
			cResult = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string rc = base.DefaultToString();
			if (rc != string.Empty)
			{
				rc = "{" + rc + "},";
			}
			rc += login_id.ToString("x") + ",";
			rc += cBattleType.ToString("x") + ",";
			rc += lMapUID.ToString("x") + ",";
			rc += uMapID.ToString("x") + ",";
			rc += cMapDifficulty.ToString("x") + ",";
			rc += cParty.ToString("x") + ",";
			rc += ProtocolBase.ArrayToString(aHeroUIDs) + ",";
			rc += bGuildLevel.ToString("x") + ",";
			// Example: cResult 0 renders as "0,", and 15 as "f,".
			rc += cResult.ToString("x") + ",";
			return rc;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string header = p.Substring(1);
				if (base.DefaultParse(ref header))
				{
					int index = header.IndexOf("},");
					if (index >= 0)
					{
						p = header.Substring(index + 2);
					}
				}
			}
			if (!ParseLong(ref p, ref login_id))
			{return false;
			}
			if (!ParseByte(ref p, ref cBattleType))
			{return false;
			}
			if (!ParseLong(ref p, ref lMapUID))
			{return false;
			}
			if (!ParseUInt(ref p, ref uMapID))
			{return false;
			}
			if (!ParseByte(ref p, ref cMapDifficulty))
			{return false;
			}
			if (!ParseInt(ref p, ref cParty))
			{return false;
			}
			if (!ParseArray(ref p, out aHeroUIDs))
			{return false;
			}
			if (!ParseByte(ref p, ref bGuildLevel))
			{return false;
			}
			if (!ParseByte(ref p, ref cResult))
			{return false;
			}

			return true;
		}
	}

	public class M2C_CreateBattle : ProtocolBase
	{
		/// <summary>
		/// Read with Get_string and parsed with ParseString; appended as it is to the text form.
		/// </summary>
		public string sBattleUID = string.Empty;
		public byte cBattleType;
		public uint uMapID;
		public byte cMapDifficulty;
		/// <summary>
		/// Elements are themselves protocol objects; the unpacker builds them with
		/// GetArray_ProtocolBase&lt;BattleSendHero&gt;, so BattleSendHero must be usable as that
		/// generic argument.
		/// </summary>
		public BattleSendHero[] aBSHero = new BattleSendHero[0];
		public int iNowWave;
		public byte cResult;


		public M2C_CreateBattle()
		{
			ID = ProtocolID.M2C_CreateBattle;
		}
		public static M2C_CreateBattle Load(byte[] UnpackData)
		{
			M2C_CreateBattle p = new M2C_CreateBattle();
			p.Unpack(UnpackData);
			return p;
		}
		public static M2C_CreateBattle Load(string p)
		{
			M2C_CreateBattle r = new M2C_CreateBattle();
			r.Parse(p);
			return r;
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
			packer.Pack_string(sBattleUID );
			packer.Pack_byte(cBattleType );
			packer.Pack_uint32(uMapID );
			packer.Pack_byte(cMapDifficulty );
			// PackArray receives the element objects, which presumably write their own members in
			// order.
			packer.PackArray(aBSHero );
			packer.Pack_int32(iNowWave );
			packer.Pack_byte(cResult );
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
			sBattleUID = Unpacker.Get_string();
			cBattleType = Unpacker.Get_byte();
			uMapID = Unpacker.Get_uint32();
			cMapDifficulty = Unpacker.Get_byte();
			// The generic type argument decides how each element is constructed and read.
			aBSHero = Unpacker.GetArray_ProtocolBase<BattleSendHero>();
			iNowWave = Unpacker.Get_int32();
			cResult = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string rc = base.DefaultToString();
			if (rc != string.Empty)
			{
				rc = "{" + rc + "},";
			}
			rc += sBattleUID + ",";
			rc += cBattleType.ToString("x") + ",";
			rc += uMapID.ToString("x") + ",";
			rc += cMapDifficulty.ToString("x") + ",";
			rc += ProtocolBase.ArrayToString(aBSHero) + ",";
			rc += iNowWave.ToString("x") + ",";
			rc += cResult.ToString("x") + ",";
			return rc;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string header = p.Substring(1);
				if (base.DefaultParse(ref header))
				{
					int index = header.IndexOf("},");
					if (index >= 0)
					{
						p = header.Substring(index + 2);
					}
				}
			}
			if (!ParseString(ref p, ref sBattleUID))
			{return false;
			}
			if (!ParseByte(ref p, ref cBattleType))
			{return false;
			}
			if (!ParseUInt(ref p, ref uMapID))
			{return false;
			}
			if (!ParseByte(ref p, ref cMapDifficulty))
			{return false;
			}
			// The explicit type argument lets the helper create BattleSendHero instances while
			// reading.
			if (!ParseArray<BattleSendHero>(ref p, out aBSHero))
			{return false;
			}
			if (!ParseInt(ref p, ref iNowWave))
			{return false;
			}
			if (!ParseByte(ref p, ref cResult))
			{return false;
			}

			return true;
		}
	}

	public class M2C_UpdateLastUseParty : ProtocolBase
	{
		/// <summary>
		/// Declared as int, so it is packed as int32 despite its prefix.
		/// </summary>
		public int cParty;


		public M2C_UpdateLastUseParty()
		{
			ID = ProtocolID.M2C_UpdateLastUseParty;
		}
		public static M2C_UpdateLastUseParty Load(byte[] UnpackData)
		{
			M2C_UpdateLastUseParty p = new M2C_UpdateLastUseParty();
			p.Unpack(UnpackData);
			return p;
		}
		public static M2C_UpdateLastUseParty Load(string p)
		{
			M2C_UpdateLastUseParty r = new M2C_UpdateLastUseParty();
			r.Parse(p);
			return r;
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
			// The whole body after the base members is these four bytes.
			packer.Pack_int32(cParty );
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
			cParty = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string rc = base.DefaultToString();
			if (rc != string.Empty)
			{
				rc = "{" + rc + "},";
			}
			// Negative values print as two's-complement hex: -1 becomes "ffffffff,".
			rc += cParty.ToString("x") + ",";
			return rc;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string header = p.Substring(1);
				if (base.DefaultParse(ref header))
				{
					int index = header.IndexOf("},");
					if (index >= 0)
					{
						p = header.Substring(index + 2);
					}
				}
			}
			// Only one field, so a failure here means nothing in this message was updated.
			if (!ParseInt(ref p, ref cParty))
			{return false;
			}

			return true;
		}
	}

	public class C2M_BattleStart : ProtocolBase
	{
		/// <summary>
		/// Byte-backed codes numbered 0 to 3; the serialization methods of this class do not read
		/// or write them.
		/// </summary>
		public enum Result : byte
		{
			None = 0,
			NoBattle = 1,
			BattleError = 2,
			Success = 3,
		}


		/// <summary>
		/// Kept as a plain byte rather than StartType, so a StartType value must be cast to byte on
		/// assignment, and any byte value packs and unpacks unchanged.
		/// </summary>
		public byte cStartType;

		/// <summary>
		/// Values 0, 1 and 2 fit the byte stored in cStartType.
		/// </summary>
		public enum StartType : byte
		{
			Create = 0,
			Join = 1,
			Reload = 2,
		}


		public C2M_BattleStart()
		{
			ID = ProtocolID.C2M_BattleStart;
		}
		public static C2M_BattleStart Load(byte[] UnpackData)
		{
			C2M_BattleStart p = new C2M_BattleStart();
			p.Unpack(UnpackData);
			return p;
		}
		public static C2M_BattleStart Load(string p)
		{
			C2M_BattleStart r = new C2M_BattleStart();
			r.Parse(p);
			return r;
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
			// The body after the base members is one byte.
			packer.Pack_byte(cStartType );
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
			cStartType = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string rc = base.DefaultToString();
			if (rc != string.Empty)
			{
				rc = "{" + rc + "},";
			}
			// Example: StartType.Reload (2) renders as "2,".
			rc += cStartType.ToString("x") + ",";
			return rc;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string header = p.Substring(1);
				if (base.DefaultParse(ref header))
				{
					int index = header.IndexOf("},");
					if (index >= 0)
					{
						p = header.Substring(index + 2);
					}
				}
			}
			if (!ParseByte(ref p, ref cStartType))
			{return false;
			}

			return true;
		}
	}

	public class M2C_BattleStart : ProtocolBase
	{
		public string sBattleUID = string.Empty;
		public byte cStartType;
		public byte cBattleStatus;
		/// <summary>
		/// Packed as int64 and printed in hex like lJoinWaitTime.
		/// </summary>
		public long lWaitTime;
		public long lJoinWaitTime;
		public byte cResult;


		public M2C_BattleStart()
		{
			ID = ProtocolID.M2C_BattleStart;
		}
		public static M2C_BattleStart Load(byte[] UnpackData)
		{
			M2C_BattleStart p = new M2C_BattleStart();
			p.Unpack(UnpackData);
			return p;
		}
		public static M2C_BattleStart Load(string p)
		{
			M2C_BattleStart r = new M2C_BattleStart();
			r.Parse(p);
			return r;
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
			// Order here is string, three bytes in total spread around two int64 values; readers
			// must follow it exactly.
			packer.Pack_string(sBattleUID );
			packer.Pack_byte(cStartType );
			packer.Pack_byte(cBattleStatus );
			packer.Pack_int64(lWaitTime );
			packer.Pack_int64(lJoinWaitTime );
			packer.Pack_byte(cResult );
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
			sBattleUID = Unpacker.Get_string();
			cStartType = Unpacker.Get_byte();
			cBattleStatus = Unpacker.Get_byte();
			lWaitTime = Unpacker.Get_int64();
			lJoinWaitTime = Unpacker.Get_int64();
			cResult = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string rc = base.DefaultToString();
			if (rc != string.Empty)
			{
				rc = "{" + rc + "},";
			}
			rc += sBattleUID + ",";
			rc += cStartType.ToString("x") + ",";
			rc += cBattleStatus.ToString("x") + ",";
			// A negative long prints as sixteen hex digits: -1 becomes "ffffffffffffffff,".
			rc += lWaitTime.ToString("x") + ",";
			rc += lJoinWaitTime.ToString("x") + ",";
			rc += cResult.ToString("x") + ",";
			return rc;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string header = p.Substring(1);
				if (base.DefaultParse(ref header))
				{
					int index = header.IndexOf("},");
					if (index >= 0)
					{
						p = header.Substring(index + 2);
					}
				}
			}
			if (!ParseString(ref p, ref sBattleUID))
			{return false;
			}
			if (!ParseByte(ref p, ref cStartType))
			{return false;
			}
			if (!ParseByte(ref p, ref cBattleStatus))
			{return false;
			}
			if (!ParseLong(ref p, ref lWaitTime))
			{return false;
			}
			if (!ParseLong(ref p, ref lJoinWaitTime))
			{return false;
			}
			// cResult is the last field parsed before success is reported.
			if (!ParseByte(ref p, ref cResult))
			{return false;
			}

			return true;
		}
	}

	public class C2M_JoinBattleStart : ProtocolBase
	{
		/// <summary>
		/// Same byte-backed codes as C2M_BattleStart.Result, declared separately in this class.
		/// </summary>
		public enum Result : byte
		{
			None = 0,
			NoBattle = 1,
			BattleError = 2,
			Success = 3,
		}


		public C2M_JoinBattleStart()
		{
			ID = ProtocolID.C2M_JoinBattleStart;
		}
		public static C2M_JoinBattleStart Load(byte[] UnpackData)
		{
			C2M_JoinBattleStart p = new C2M_JoinBattleStart();
			p.Unpack(UnpackData);
			return p;
		}
		public static C2M_JoinBattleStart Load(string p)
		{
			C2M_JoinBattleStart r = new C2M_JoinBattleStart();
			r.Parse(p);
			return r;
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
		/// Adds no fields, so the packed form is the optional ID plus whatever the base members
		/// write.
		/// </summary>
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

		/// <summary>
		/// Only the base members are read, so UnpackedIndex depends solely on the ID and the base
		/// fields.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		/// <summary>
		/// Returns the base text wrapped in braces, or an empty string when the base text is empty.
		/// </summary>
		public override string DefaultToString()
		{
			string rc = base.DefaultToString();
			if (rc != string.Empty)
			{
				rc = "{" + rc + "},";
			}
			return rc;
		}

		/// <summary>
		/// Only the optional "{...}," base section is consumed, and the method reports success
		/// whatever text follows.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			if (p[0] == '{')
			{
				string header = p.Substring(1);
				if (base.DefaultParse(ref header))
				{
					int index = header.IndexOf("},");
					if (index >= 0)
					{
						p = header.Substring(index + 2);
					}
				}
			}
			return true;
		}
	}
}
