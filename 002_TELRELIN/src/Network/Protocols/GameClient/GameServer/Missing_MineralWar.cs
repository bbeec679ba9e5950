/*
 * Defines the mineral war request and reply messages as ProtocolBase subclasses, each of whose
 * constructors stamps its own ProtocolID. A message that carries fields overrides the same set of
 * methods. DefaultPack starts a fresh BinaryPacker, optionally writes the ID as an unsigned 32-bit
 * value and then calls PackMembers, which writes the base members followed by this class's fields.
 * DefaultUnpack mirrors that with a BinaryUnpacker and records in UnpackedIndex how far it read.
 * DefaultToString and DefaultParse give a comma-separated text form, with numbers in hex and base
 * members in braces, that is read back field by field in the same order. Both layouts depend only
 * on field order, so an added field needs the same position in all four methods.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

	// The mineral war messages that the factory creates but no file held. A message whose fields no
	// code reads or writes holds only its ID.

	public class A2M_AddNewMineralWarData : ProtocolBase
	{
		/// <summary>
		/// This class overrides no packing or parsing method, so every such call runs
		/// ProtocolBase's own version. The same holds for each class in this file that has only a
		/// constructor.
		/// </summary>
		public A2M_AddNewMineralWarData()
		{
			ID = ProtocolID.A2M_AddNewMineralWarData;
		}
	}

	public class A2M_GetMineralWarData : ProtocolBase
	{
		public A2M_GetMineralWarData()
		{
			ID = ProtocolID.A2M_GetMineralWarData;
		}
	}

	public class A2M_GetMineralWarRankDatas : ProtocolBase
	{
		public A2M_GetMineralWarRankDatas()
		{
			ID = ProtocolID.A2M_GetMineralWarRankDatas;
		}
	}

	public class A2M_GetOpponentMineralWarParty : ProtocolBase
	{
		public A2M_GetOpponentMineralWarParty()
		{
			ID = ProtocolID.A2M_GetOpponentMineralWarParty;
		}
	}

	public class A2M_MineralWarResult : ProtocolBase
	{
		public A2M_MineralWarResult()
		{
			ID = ProtocolID.A2M_MineralWarResult;
		}
	}

	public class A2M_UpdateMineralWarParty : ProtocolBase
	{
		public A2M_UpdateMineralWarParty()
		{
			ID = ProtocolID.A2M_UpdateMineralWarParty;
		}
	}

	public class C2M_AddNewMineralWarData : ProtocolBase
	{
		/// <summary>
		/// Packed as a single byte. A freshly built message sends 0.
		/// </summary>
		public byte bChooseCityType = 0;

		public C2M_AddNewMineralWarData()
		{
			ID = ProtocolID.C2M_AddNewMineralWarData;
		}

		/// <summary>
		/// packID must agree with the unpackID that the receiver passes to DefaultUnpack. When the
		/// ID is written it comes before every field, so a mismatch misaligns all the reads that
		/// follow. Each call starts a new packer and replaces Data.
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
		/// Base members go first and this message's field follows. UnpackMembers must read exactly
		/// these values in the same order and width.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(bChooseCityType);
		}

		/// <summary>
		/// UnpackedIndex ends at the unpacker's position after the last field, which tells the
		/// caller how much of UnpackData this message consumed.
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

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			bChooseCityType = Unpacker.Get_byte();
		}

		/// <summary>
		/// Example: with an empty base string and bChooseCityType 12, the result is "c,". A
		/// non-empty base string b is emitted first as "{b},".
		/// </summary>
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += bChooseCityType.ToString("x") + ",";
			return p;
		}

		/// <summary>
		/// An empty string returns true and leaves the field unchanged. When p starts with '{', the
		/// base part is parsed from after the brace. Only if that succeeds and "}," is found does p
		/// move past the first "},"; otherwise p stays as it was.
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
			// ParseByte takes p by ref, so it works on whatever text the step above left.
			if (!ParseByte(ref p, ref bChooseCityType)) return false;
			return true;
		}
	}

	public class C2M_GetMineralWarData : ProtocolBase
	{
		public C2M_GetMineralWarData()
		{
			ID = ProtocolID.C2M_GetMineralWarData;
		}
	}

	public class C2M_GetMineralWarRankDatas : ProtocolBase
	{
		public C2M_GetMineralWarRankDatas()
		{
			ID = ProtocolID.C2M_GetMineralWarRankDatas;
		}
	}

	public class C2M_StartMineralWar : ProtocolBase
	{
		/// <summary>
		/// The two bytes are packed back to back in declared order, with bMiningAreaType first.
		/// </summary>
		public byte bMiningAreaType = 0;
		public byte bOpponentCityType = 0;

		public C2M_StartMineralWar()
		{
			ID = ProtocolID.C2M_StartMineralWar;
		}

		/// <summary>
		/// Same rule as the other messages: packID here must match unpackID on the reading side, or
		/// every field is read from the wrong position.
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
			packer.Pack_byte(bMiningAreaType);
			packer.Pack_byte(bOpponentCityType);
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
		/// Reads the two bytes in the order PackMembers wrote them. Swapping these lines would swap
		/// the area and opponent values without any error.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			bMiningAreaType = Unpacker.Get_byte();
			bOpponentCityType = Unpacker.Get_byte();
		}

		/// <summary>
		/// Example: bMiningAreaType 10 and bOpponentCityType 3 with an empty base string give
		/// "a,3,".
		/// </summary>
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += bMiningAreaType.ToString("x") + ",";
			p += bOpponentCityType.ToString("x") + ",";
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
			// If the second parse fails, the method returns false with bMiningAreaType already
			// updated.
			if (!ParseByte(ref p, ref bMiningAreaType)) return false;
			if (!ParseByte(ref p, ref bOpponentCityType)) return false;
			return true;
		}
	}

	public class C2M_UpdateMineralWarParty : ProtocolBase
	{
		/// <summary>
		/// Both arrays start empty rather than null, so a message packed without assignment passes
		/// two empty arrays to PackArray.
		/// </summary>
		public DB_HERO_DATA[] mineralWarPartyHeros = new DB_HERO_DATA[0];
		public DB_EQUIP_DATA[] mineralWarPartyEquips = new DB_EQUIP_DATA[0];

		public C2M_UpdateMineralWarParty()
		{
			ID = ProtocolID.C2M_UpdateMineralWarParty;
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
			// Heroes are packed before equips, each with its own PackArray call. UnpackMembers
			// reads them back with one GetArray_ProtocolBase each, in the same order.
			packer.PackArray(mineralWarPartyHeros);
			packer.PackArray(mineralWarPartyEquips);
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
			// Each read replaces the field with the array returned from the stream rather than
			// filling the existing one.
			mineralWarPartyHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			mineralWarPartyEquips = Unpacker.GetArray_ProtocolBase<DB_EQUIP_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += ArrayToString(mineralWarPartyHeros) + ",";
			p += ArrayToString(mineralWarPartyEquips) + ",";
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
			// ParseArray uses out, so the field is assigned by the call itself. If the heroes fail
			// to parse, the method returns before mineralWarPartyEquips is touched.
			if (!ParseArray<DB_HERO_DATA>(ref p, out mineralWarPartyHeros)) return false;
			if (!ParseArray<DB_EQUIP_DATA>(ref p, out mineralWarPartyEquips)) return false;
			return true;
		}
	}

	public class M2A_AddNewMineralWarData : ProtocolBase
	{
		public M2A_AddNewMineralWarData()
		{
			ID = ProtocolID.M2A_AddNewMineralWarData;
		}
	}

	public class M2A_GetMineralWarData : ProtocolBase
	{
		public M2A_GetMineralWarData()
		{
			ID = ProtocolID.M2A_GetMineralWarData;
		}
	}

	public class M2A_GetMineralWarRankDatas : ProtocolBase
	{
		public M2A_GetMineralWarRankDatas()
		{
			ID = ProtocolID.M2A_GetMineralWarRankDatas;
		}
	}

	public class M2A_GetOpponentMineralWarParty : ProtocolBase
	{
		public M2A_GetOpponentMineralWarParty()
		{
			ID = ProtocolID.M2A_GetOpponentMineralWarParty;
		}
	}

	public class M2A_MineralWarResult : ProtocolBase
	{
		public M2A_MineralWarResult()
		{
			ID = ProtocolID.M2A_MineralWarResult;
		}
	}

	public class M2A_UpdateMineralWarParty : ProtocolBase
	{
		public M2A_UpdateMineralWarParty()
		{
			ID = ProtocolID.M2A_UpdateMineralWarParty;
		}
	}

	public class M2C_AddNewMineralWarData : ProtocolBase
	{
		public M2C_AddNewMineralWarData()
		{
			ID = ProtocolID.M2C_AddNewMineralWarData;
		}
	}

	public class M2C_GetMineralWarData : ProtocolBase
	{
		/// <summary>
		/// Packed as a byte ahead of dbMineralWarData. The record is packed whatever bExist holds,
		/// so the reply always has both parts.
		/// </summary>
		public byte bExist = 0;
		public DB_MINERAL_WAR_DATA dbMineralWarData = new DB_MINERAL_WAR_DATA();

		public M2C_GetMineralWarData()
		{
			ID = ProtocolID.M2C_GetMineralWarData;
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
			packer.Pack_byte(bExist);
			// The false passed here matches the false given to GetProtocolBase in UnpackMembers,
			// so the nested record is written and read the same way.
			packer.PackProtocolBase(dbMineralWarData, false);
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
			bExist = Unpacker.Get_byte();
			// Replaces the instance created at construction with the one built from the stream.
			dbMineralWarData = Unpacker.GetProtocolBase<DB_MINERAL_WAR_DATA>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += bExist.ToString("x") + ",";
			// The nested record's text is wrapped in braces and followed by a comma, the form
			// ParseProtocol reads back in DefaultParse.
			p += "{" + dbMineralWarData.ToString() + "},";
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
			if (!ParseByte(ref p, ref bExist)) return false;
			if (!ParseProtocol<DB_MINERAL_WAR_DATA>(ref p, out dbMineralWarData)) return false;
			return true;
		}
	}

	public class M2C_GetMineralWarRankDatas : ProtocolBase
	{
		/// <summary>
		/// Starts as an empty array and is packed with PackArray as a single unit, keeping the
		/// order in which the sender filled it.
		/// </summary>
		public DB_MINERAL_WAR_DATA[] dbMineralWarDatas = new DB_MINERAL_WAR_DATA[0];

		public M2C_GetMineralWarRankDatas()
		{
			ID = ProtocolID.M2C_GetMineralWarRankDatas;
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
			packer.PackArray(dbMineralWarDatas);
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
			dbMineralWarDatas = Unpacker.GetArray_ProtocolBase<DB_MINERAL_WAR_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// ArrayToString gives the array's text, and a comma follows it as for every other
			// field.
			p += ArrayToString(dbMineralWarDatas) + ",";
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
			if (!ParseArray<DB_MINERAL_WAR_DATA>(ref p, out dbMineralWarDatas)) return false;
			return true;
		}
	}

	public class M2C_MineralWarResult : ProtocolBase
	{
		/// <summary>
		/// Both values are packed as signed 32-bit integers, with nGetMineral first.
		/// </summary>
		public int nGetMineral = 0;
		public int nGetContribution = 0;

		public M2C_MineralWarResult()
		{
			ID = ProtocolID.M2C_MineralWarResult;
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
			packer.Pack_int32(nGetMineral);
			packer.Pack_int32(nGetContribution);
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
			nGetMineral = Unpacker.Get_int32();
			nGetContribution = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// The hex form of a negative int is its two's complement, so -1 is written as
			// "ffffffff".
			p += nGetMineral.ToString("x") + ",";
			p += nGetContribution.ToString("x") + ",";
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
			// Reads the two values in the order DefaultToString wrote them. A failure on the first
			// leaves nGetContribution untouched.
			if (!ParseInt(ref p, ref nGetMineral)) return false;
			if (!ParseInt(ref p, ref nGetContribution)) return false;
			return true;
		}
	}

	public class M2C_UpdateMineralWarParty : ProtocolBase
	{
		/// <summary>
		/// Setting the ID is the only thing that sets this message apart from ProtocolBase.
		/// </summary>
		public M2C_UpdateMineralWarParty()
		{
			ID = ProtocolID.M2C_UpdateMineralWarParty;
		}
	}

}
