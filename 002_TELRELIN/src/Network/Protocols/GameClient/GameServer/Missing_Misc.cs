/*
 * Defines the remaining ProtocolBase messages for equip elements, item and equip expansion,
 * tutorials, adventurer books, awards, point records and Iab limits. Each constructor sets the
 * message's ProtocolID. Classes that carry data override packing, unpacking, text output and
 * parsing so that all four walk the base members first and then the same fields in declared order.
 * Nested records pass through PackProtocolBase and GetProtocolBase with false on both sides, and
 * arrays through PackArray and GetArray_ProtocolBase. A reply such as M2C_FinishTutorial is
 * therefore a fixed sequence of arrays around one nested record.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

	// The other map-server messages that the factory creates but no file held. A message whose fields no
	// code reads or writes holds only its ID.

	public class A2M_SendNoteToClient : ProtocolBase
	{
		/// <summary>
		/// This class overrides nothing, so all packing and parsing runs ProtocolBase's own
		/// methods, as for every constructor-only class in this file.
		/// </summary>
		public A2M_SendNoteToClient()
		{
			ID = ProtocolID.A2M_SendNoteToClient;
		}
	}

	public class C2M_AwardRecord : ProtocolBase
	{
		public C2M_AwardRecord()
		{
			ID = ProtocolID.C2M_AwardRecord;
		}
	}

	public class C2M_EquipElementAgain : ProtocolBase
	{
		/// <summary>
		/// Packed with Pack_int64 and read back with Get_int64. A fresh message sends 0.
		/// </summary>
		public long lEquipID = 0;

		public C2M_EquipElementAgain()
		{
			ID = ProtocolID.C2M_EquipElementAgain;
		}

		/// <summary>
		/// packID must match the unpackID given to DefaultUnpack on the other side. When present,
		/// the ID precedes lEquipID, and a mismatch shifts the read.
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
			packer.Pack_int64(lEquipID);
		}

		/// <summary>
		/// UnpackedIndex is left at the unpacker's position after lEquipID, so the caller can tell
		/// how much of UnpackData was used.
		/// </summary>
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

		/// <summary>
		/// Must read exactly what PackMembers wrote, in the same order: the base members, then
		/// lEquipID.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			lEquipID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// Example: lEquipID 255 is written as "ff,". A negative ID prints its 64-bit two's
			// complement, so -1 gives sixteen f's.
			p += lEquipID.ToString("x") + ",";
			return p;
		}

		/// <summary>
		/// An empty p returns true and keeps lEquipID as it is. A leading '{' is taken as the base
		/// part, and p moves past the first "}," only when base.DefaultParse succeeds and that
		/// marker is found.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string substr = p.Substring(1);
				if (base.DefaultParse(ref substr))
				{
					int sp_pos = substr.IndexOf("},");
					if (sp_pos >= 0)
					{
						p = substr.Substring(sp_pos + 2);
					}
				}
			}
			// ParseLong takes p and the field by ref, so the value lands directly in lEquipID.
			if (!ParseLong(ref p, ref lEquipID)) return false;
			return true;
		}
	}

	public class C2M_FinishTutorial : ProtocolBase
	{
		public C2M_FinishTutorial()
		{
			ID = ProtocolID.C2M_FinishTutorial;
		}
	}

	public class C2M_GetAward : ProtocolBase
	{
		public C2M_GetAward()
		{
			ID = ProtocolID.C2M_GetAward;
		}
	}

	public class C2M_ItemExpand : ProtocolBase
	{
		public C2M_ItemExpand()
		{
			ID = ProtocolID.C2M_ItemExpand;
		}
	}

	public class C2M_MyPlatform : ProtocolBase
	{
		public C2M_MyPlatform()
		{
			ID = ProtocolID.C2M_MyPlatform;
		}
	}

	public class C2M_NothingToDo : ProtocolBase
	{
		public C2M_NothingToDo()
		{
			ID = ProtocolID.C2M_NothingToDo;
		}
	}

	public class C2M_PointRecord : ProtocolBase
	{
		public C2M_PointRecord()
		{
			ID = ProtocolID.C2M_PointRecord;
		}
	}

	public class C2M_RequestInitAdventurerBook : ProtocolBase
	{
		public C2M_RequestInitAdventurerBook()
		{
			ID = ProtocolID.C2M_RequestInitAdventurerBook;
		}
	}

	public class C2M_SetIabLimit : ProtocolBase
	{
		public C2M_SetIabLimit()
		{
			ID = ProtocolID.C2M_SetIabLimit;
		}
	}

	public class M2A_DecPointsLog : ProtocolBase
	{
		public M2A_DecPointsLog()
		{
			ID = ProtocolID.M2A_DecPointsLog;
		}
	}

	public class M2A_Team : ProtocolBase
	{
		public M2A_Team()
		{
			ID = ProtocolID.M2A_Team;
		}
	}

	public class M2C_AwardReocrd : ProtocolBase
	{
		public M2C_AwardReocrd()
		{
			ID = ProtocolID.M2C_AwardReocrd;
		}
	}

	public class M2C_EquipExpand : ProtocolBase
	{
		/// <summary>
		/// Packed as a signed 32-bit integer. A fresh message sends 0.
		/// </summary>
		public int nLimitAdd = 0;

		public M2C_EquipExpand()
		{
			ID = ProtocolID.M2C_EquipExpand;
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
			// Written after the base members and read back by Get_int32 in UnpackMembers at the
			// same position.
			packer.Pack_int32(nLimitAdd);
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
			nLimitAdd = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// Example: nLimitAdd 20 gives "14,", and -1 gives "ffffffff,".
			p += nLimitAdd.ToString("x") + ",";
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
				string substr = p.Substring(1);
				if (base.DefaultParse(ref substr))
				{
					int sp_pos = substr.IndexOf("},");
					if (sp_pos >= 0)
					{
						p = substr.Substring(sp_pos + 2);
					}
				}
			}
			if (!ParseInt(ref p, ref nLimitAdd)) return false;
			return true;
		}
	}

	public class M2C_FinishTutorial : ProtocolBase
	{
		/// <summary>
		/// The five parts are packed, read, printed and parsed in this declared order. Each array
		/// starts empty, so an unfilled reply still packs. resources is a whole M2C_Resources
		/// message nested as a record.
		/// </summary>
		public DB_HERO_DATA[] heros = new DB_HERO_DATA[0];
		public M2C_Resources resources = new M2C_Resources();
		public DB_MAP_DATA[] map = new DB_MAP_DATA[0];
		public DB_POINT_RECORD[] point_record = new DB_POINT_RECORD[0];
		public DB_HEROBOOK_DATA[] herobooks = new DB_HEROBOOK_DATA[0];

		public M2C_FinishTutorial()
		{
			ID = ProtocolID.M2C_FinishTutorial;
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
			// Order on the wire is base members, heros, resources, map, point_record, herobooks.
			// UnpackMembers reads them in exactly this sequence, so inserting a field means
			// changing both at the same position.
			base.PackMembers(ref packer);
			packer.PackArray(heros);
			// The false flag matches GetProtocolBase<M2C_Resources>(false) in UnpackMembers.
			// Changing one side alone would desynchronise every array after it.
			packer.PackProtocolBase(resources, false);
			packer.PackArray(map);
			packer.PackArray(point_record);
			packer.PackArray(herobooks);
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

		/// <summary>
		/// Each assignment replaces the field with what the stream produced, discarding the
		/// defaults set at construction.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
			map = Unpacker.GetArray_ProtocolBase<DB_MAP_DATA>();
			point_record = Unpacker.GetArray_ProtocolBase<DB_POINT_RECORD>();
			herobooks = Unpacker.GetArray_ProtocolBase<DB_HEROBOOK_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += ArrayToString(heros) + ",";
			// resources is the only part wrapped in braces here. The arrays go in as ArrayToString
			// returns them.
			p += "{" + resources.ToString() + "},";
			p += ArrayToString(map) + ",";
			p += ArrayToString(point_record) + ",";
			p += ArrayToString(herobooks) + ",";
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
				string substr = p.Substring(1);
				if (base.DefaultParse(ref substr))
				{
					int sp_pos = substr.IndexOf("},");
					if (sp_pos >= 0)
					{
						p = substr.Substring(sp_pos + 2);
					}
				}
			}
			// Parsing stops at the first part that fails. That part and the ones before it have
			// been assigned, while later parts keep their previous values.
			if (!ParseArray<DB_HERO_DATA>(ref p, out heros)) return false;
			if (!ParseProtocol<M2C_Resources>(ref p, out resources)) return false;
			if (!ParseArray<DB_MAP_DATA>(ref p, out map)) return false;
			if (!ParseArray<DB_POINT_RECORD>(ref p, out point_record)) return false;
			if (!ParseArray<DB_HEROBOOK_DATA>(ref p, out herobooks)) return false;
			return true;
		}
	}

	public class M2C_GettAdventurerBookBonus : ProtocolBase
	{
		/// <summary>
		/// Both records start as fresh instances, so packing works before either is set.
		/// </summary>
		public DB_HEROBOOK_DATA dbBookData = new DB_HEROBOOK_DATA();
		public DB_ACTIVITY_DATA bonusData = new DB_ACTIVITY_DATA();

		public M2C_GettAdventurerBookBonus()
		{
			ID = ProtocolID.M2C_GettAdventurerBookBonus;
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
			// The book record goes before the bonus record, each with the false flag that
			// UnpackMembers repeats.
			packer.PackProtocolBase(dbBookData, false);
			packer.PackProtocolBase(bonusData, false);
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
			dbBookData = Unpacker.GetProtocolBase<DB_HEROBOOK_DATA>(false);
			bonusData = Unpacker.GetProtocolBase<DB_ACTIVITY_DATA>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// Each record's text is put in its own braces so that DefaultParse can hand it to
			// ParseProtocol as one field.
			p += "{" + dbBookData.ToString() + "},";
			p += "{" + bonusData.ToString() + "},";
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
				string substr = p.Substring(1);
				if (base.DefaultParse(ref substr))
				{
					int sp_pos = substr.IndexOf("},");
					if (sp_pos >= 0)
					{
						p = substr.Substring(sp_pos + 2);
					}
				}
			}
			// The book record is parsed first, matching the order DefaultToString wrote.
			if (!ParseProtocol<DB_HEROBOOK_DATA>(ref p, out dbBookData)) return false;
			if (!ParseProtocol<DB_ACTIVITY_DATA>(ref p, out bonusData)) return false;
			return true;
		}
	}

	public class M2C_ItemExpand : ProtocolBase
	{
		public M2C_ItemExpand()
		{
			ID = ProtocolID.M2C_ItemExpand;
		}
	}

	public class M2C_NothingToDo : ProtocolBase
	{
		public M2C_NothingToDo()
		{
			ID = ProtocolID.M2C_NothingToDo;
		}
	}

	public class M2C_PointRecord : ProtocolBase
	{
		/// <summary>
		/// Starts empty, and an empty array is passed to PackArray if nothing is assigned.
		/// </summary>
		public DB_POINT_RECORD[] point_records = new DB_POINT_RECORD[0];

		public M2C_PointRecord()
		{
			ID = ProtocolID.M2C_PointRecord;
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
			packer.PackArray(point_records);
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
			// Replaces point_records with a new array read from the stream.
			point_records = Unpacker.GetArray_ProtocolBase<DB_POINT_RECORD>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += ArrayToString(point_records) + ",";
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
				string substr = p.Substring(1);
				if (base.DefaultParse(ref substr))
				{
					int sp_pos = substr.IndexOf("},");
					if (sp_pos >= 0)
					{
						p = substr.Substring(sp_pos + 2);
					}
				}
			}
			// ParseArray assigns point_records through out even when it returns false.
			if (!ParseArray<DB_POINT_RECORD>(ref p, out point_records)) return false;
			return true;
		}
	}

	public class M2C_SetIabLimit : ProtocolBase
	{
		/// <summary>
		/// cResult is packed as one byte ahead of cIabLimitData. The record is packed whatever
		/// cResult holds.
		/// </summary>
		public byte cResult = 0;
		public DB_IABLIMIT_DATA cIabLimitData = new DB_IABLIMIT_DATA();

		public M2C_SetIabLimit()
		{
			ID = ProtocolID.M2C_SetIabLimit;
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
			packer.Pack_byte(cResult);
			// Uses the same false flag as GetProtocolBase<DB_IABLIMIT_DATA> in UnpackMembers.
			packer.PackProtocolBase(cIabLimitData, false);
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
			cResult = Unpacker.Get_byte();
			cIabLimitData = Unpacker.GetProtocolBase<DB_IABLIMIT_DATA>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// Example: cResult 1 starts the text as "1,", followed by the record's own text in
			// braces and a comma.
			p += cResult.ToString("x") + ",";
			p += "{" + cIabLimitData.ToString() + "},";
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
				string substr = p.Substring(1);
				if (base.DefaultParse(ref substr))
				{
					int sp_pos = substr.IndexOf("},");
					if (sp_pos >= 0)
					{
						p = substr.Substring(sp_pos + 2);
					}
				}
			}
			// A failed byte parse returns before cIabLimitData is touched.
			if (!ParseByte(ref p, ref cResult)) return false;
			if (!ParseProtocol<DB_IABLIMIT_DATA>(ref p, out cIabLimitData)) return false;
			return true;
		}
	}

	public class M2C_UpdateAdventurerBook : ProtocolBase
	{
		/// <summary>
		/// Holds the book entries as a single array that starts empty. It shares its name with the
		/// single record of the same name in M2C_GettAdventurerBookBonus.
		/// </summary>
		public DB_HEROBOOK_DATA[] dbBookData = new DB_HEROBOOK_DATA[0];

		public M2C_UpdateAdventurerBook()
		{
			ID = ProtocolID.M2C_UpdateAdventurerBook;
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
			// Packed with PackArray and read back by GetArray_ProtocolBase<DB_HEROBOOK_DATA> in
			// the same position after the base members.
			packer.PackArray(dbBookData);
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
			dbBookData = Unpacker.GetArray_ProtocolBase<DB_HEROBOOK_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += ArrayToString(dbBookData) + ",";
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
				string substr = p.Substring(1);
				if (base.DefaultParse(ref substr))
				{
					int sp_pos = substr.IndexOf("},");
					if (sp_pos >= 0)
					{
						p = substr.Substring(sp_pos + 2);
					}
				}
			}
			// This is the only field to parse, so the result of ParseArray decides the method's
			// return.
			if (!ParseArray<DB_HEROBOOK_DATA>(ref p, out dbBookData)) return false;
			return true;
		}
	}

}
