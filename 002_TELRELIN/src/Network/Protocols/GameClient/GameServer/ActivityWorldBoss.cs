/*
 * Defines the message classes for the world boss activity. Each class has a binary form and a
 * comma-separated text form, and can read both back. Each constructor stamps its own ProtocolID.
 * The two static Load overloads build an instance and pass bytes to the inherited Unpack or text
 * to the inherited Parse. DefaultPack writes the optional ID and then PackMembers, and
 * DefaultUnpack reads them back in the same order. DefaultToString and DefaultParse repeat the
 * same field sequence as text. In every class these four members must list fields in one matching
 * order, because each side reads values by position.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Carries a LoginID and an InviteID string after whatever the base class packs.
	/// </summary>
	public class M2A_UpdateActivityWorldBoss : ProtocolBase
	{
		public M2A_UpdateActivityWorldBoss()
		{
			// DefaultPack writes this ID as the leading u32 when packID is true, and DefaultUnpack
			// overwrites it from the stream when unpackID is true.
			ID = ProtocolID.M2A_UpdateActivityWorldBoss;
		}

		/// <summary>
		/// Builds a fresh instance so no field from an earlier message can survive, then fills it
		/// from the raw bytes.
		/// </summary>
		public static M2A_UpdateActivityWorldBoss Load(byte[] UnpackData)
		{
			var ret = new M2A_UpdateActivityWorldBoss();
			ret.Unpack(UnpackData);
			return ret;
		}

		/// <summary>
		/// Fields that parsing does not reach keep the initializer values declared at the bottom of
		/// the class.
		/// </summary>
		public static M2A_UpdateActivityWorldBoss Load(string p)
		{
			var ret = new M2A_UpdateActivityWorldBoss();
			ret.Parse(p);
			return ret;
		}

		/// <summary>
		/// Allocates a new packer on each call, so Data is replaced rather than appended to. The ID
		/// goes first only when packID is set, so the reader must pass the same choice as unpackID.
		/// If the two disagree, every field is read shifted by the width of the ID.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			var packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		/// <summary>
		/// Base members come first and the own fields follow. UnpackMembers must read them in
		/// exactly this order: int64, then string.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(LoginID);
			packer.Pack_string(InviteID);
		}

		/// <summary>
		/// UnpackedIndex records where the unpacker stopped. Callers can compare it with the buffer
		/// length to see how many bytes this message consumed.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		/// <summary>
		/// Mirrors PackMembers step for step. Swapping two reads here without swapping the writes
		/// would silently mix up the values.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			LoginID = Unpacker.Get_int64();
			InviteID = Unpacker.Get_string();
		}

		/// <summary>
		/// Base text is wrapped in braces only when it is non-empty, and every own field is
		/// followed by a comma. For example, with empty base text, LoginID 255 and InviteID "abc",
		/// the result is "ff,abc,". A LoginID of -1 prints as "ffffffffffffffff".
		/// </summary>
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = '{' + s + "},";
			s = s + LoginID.ToString("x") + ",";
			s = s + InviteID + ",";
			return s;
		}

		/// <summary>
		/// Returns true on empty input and leaves every field as it was.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			// A leading brace marks the base section. The brace is stripped, the base parses the
			// rest, and p then moves to the text after the first "}," in what remains. If the base
			// parse returns false or no "}," is found, p keeps its leading brace and field parsing
			// starts from there.
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int pos = s.IndexOf("},");
					if (pos >= 0)
						p = s.Substring(pos + 2);
				}
			}
			// Fields are read in the order DefaultToString writes them. Returning false on the
			// first failure leaves any fields parsed before it already assigned.
			if (false == ParseLong(ref p, ref LoginID))
				return false;
			if (false == ParseString(ref p, ref InviteID))
				return false;
			return true;
		}

		/// <summary>
		/// Declared after the methods but initialized at construction, so the fields hold these
		/// values before any Load call fills them.
		/// </summary>
		public long LoginID = 0;
		public string InviteID = "";
	}

	/// <summary>
	/// Pairs a LoginID with one nested DB_WORLDBOSS_DATA record.
	/// </summary>
	public class A2M_UpdateActivityWorldBoss : ProtocolBase
	{
		public A2M_UpdateActivityWorldBoss()
		{
			ID = ProtocolID.A2M_UpdateActivityWorldBoss;
		}

		public static A2M_UpdateActivityWorldBoss Load(byte[] UnpackData)
		{
			var ret = new A2M_UpdateActivityWorldBoss();
			ret.Unpack(UnpackData);
			return ret;
		}

		public static A2M_UpdateActivityWorldBoss Load(string p)
		{
			var ret = new A2M_UpdateActivityWorldBoss();
			ret.Parse(p);
			return ret;
		}

		public override void DefaultPack(bool packID)
		{
			var packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(LoginID);
			// The nested record is packed with false and read back with GetProtocolBase(false).
			// Both sides must pass the same flag so the nested layout matches.
			packer.PackProtocolBase(WorldBoss, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			LoginID = Unpacker.Get_int64();
			// Assigns a new object to WorldBoss instead of filling the old one. Any reference to
			// the previous WorldBoss object held elsewhere does not see the new values.
			WorldBoss = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>(false);
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = '{' + s + "},";
			s = s + LoginID.ToString("x") + ",";
			// The nested record's own text goes inside braces, followed by a comma, like the base
			// section.
			s = s + '{' + WorldBoss.ToString() + "},";
			return s;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int pos = s.IndexOf("},");
					if (pos >= 0)
						p = s.Substring(pos + 2);
				}
			}
			if (false == ParseLong(ref p, ref LoginID))
				return false;
			// WorldBoss is an out argument, so ParseProtocol must assign it even when it returns
			// false. A failed parse can therefore replace the default instance.
			if (false == ParseProtocol(ref p, out WorldBoss))
				return false;
			return true;
		}

		public long LoginID = 0;
		/// <summary>
		/// Starts non-null so that packing or DefaultToString on a fresh instance can call into
		/// WorldBoss without a null check.
		/// </summary>
		public DB_WORLDBOSS_DATA WorldBoss = new DB_WORLDBOSS_DATA();
	}

	/// <summary>
	/// Sends a world boss record plus an int64 HP value. Here the record comes before the number,
	/// the reverse of the LoginID-first classes.
	/// </summary>
	public class M2C_UpdateActivityWorldBoss : ProtocolBase
	{
		public M2C_UpdateActivityWorldBoss()
		{
			ID = ProtocolID.M2C_UpdateActivityWorldBoss;
		}

		public static M2C_UpdateActivityWorldBoss Load(byte[] UnpackData)
		{
			var ret = new M2C_UpdateActivityWorldBoss();
			ret.Unpack(UnpackData);
			return ret;
		}

		public static M2C_UpdateActivityWorldBoss Load(string p)
		{
			var ret = new M2C_UpdateActivityWorldBoss();
			ret.Parse(p);
			return ret;
		}

		public override void DefaultPack(bool packID)
		{
			var packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(WorldBoss, false);
			// m_ServerVariableHP is written last, so UnpackMembers and DefaultParse must also
			// handle it last.
			packer.Pack_int64(m_ServerVariableHP);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			WorldBoss = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>(false);
			m_ServerVariableHP = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = '{' + s + "},";
			s = s + '{' + WorldBoss.ToString() + "},";
			// The HP prints in hex like every long in this file. For example, 1000 prints as
			// "3e8,".
			s = s + m_ServerVariableHP.ToString("x") + ",";
			return s;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int pos = s.IndexOf("},");
					if (pos >= 0)
						p = s.Substring(pos + 2);
				}
			}
			// The parse order is the record first and HP second, matching DefaultToString.
			if (false == ParseProtocol(ref p, out WorldBoss))
				return false;
			if (false == ParseLong(ref p, ref m_ServerVariableHP))
				return false;
			return true;
		}

		public DB_WORLDBOSS_DATA WorldBoss = new DB_WORLDBOSS_DATA();
        public long m_ServerVariableHP=0;
	}

	/// <summary>
	/// Carries a single bool, IsLast, after the base members.
	/// </summary>
	public class C2M_GetActivityWorldBossRank : ProtocolBase
	{
		public C2M_GetActivityWorldBossRank()
		{
			ID = ProtocolID.C2M_GetActivityWorldBossRank;
		}

		public static C2M_GetActivityWorldBossRank Load(byte[] UnpackData)
		{
			var ret = new C2M_GetActivityWorldBossRank();
			ret.Unpack(UnpackData);
			return ret;
		}

		public static C2M_GetActivityWorldBossRank Load(string p)
		{
			var ret = new C2M_GetActivityWorldBossRank();
			ret.Parse(p);
			return ret;
		}

		public override void DefaultPack(bool packID)
		{
			var packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_boolean(IsLast);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			IsLast = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = '{' + s + "},";
			// A bool prints as "1" or "0" instead of "True" or "False", so the text stays one
			// character per flag.
			s = s + (IsLast ? "1" : "0") + ",";
			return s;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int pos = s.IndexOf("},");
					if (pos >= 0)
						p = s.Substring(pos + 2);
				}
			}
			// A false from ParseBool makes the whole parse return false, and IsLast keeps whatever
			// value ParseBool left in it.
			if (false == ParseBool(ref p, ref IsLast))
				return false;
			return true;
		}

		public bool IsLast = false;
	}

	/// <summary>
	/// Same flag as the client request, preceded by a LoginID.
	/// </summary>
	public class M2A_GetActivityWorldBossRank : ProtocolBase
	{
		public M2A_GetActivityWorldBossRank()
		{
			ID = ProtocolID.M2A_GetActivityWorldBossRank;
		}

		public static M2A_GetActivityWorldBossRank Load(byte[] UnpackData)
		{
			var ret = new M2A_GetActivityWorldBossRank();
			ret.Unpack(UnpackData);
			return ret;
		}

		public static M2A_GetActivityWorldBossRank Load(string p)
		{
			var ret = new M2A_GetActivityWorldBossRank();
			ret.Parse(p);
			return ret;
		}

		public override void DefaultPack(bool packID)
		{
			var packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(LoginID);
			// The LoginID comes before IsLast. UnpackMembers at the lines below reads them in that
			// order.
			packer.Pack_boolean(IsLast);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			LoginID = Unpacker.Get_int64();
			IsLast = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = '{' + s + "},";
			s = s + LoginID.ToString("x") + ",";
			s = s + (IsLast ? "1" : "0") + ",";
			return s;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int pos = s.IndexOf("},");
					if (pos >= 0)
						p = s.Substring(pos + 2);
				}
			}
			if (false == ParseLong(ref p, ref LoginID))
				return false;
			if (false == ParseBool(ref p, ref IsLast))
				return false;
			return true;
		}

		public long LoginID = 0;
		public bool IsLast = false;
	}

	/// <summary>
	/// Returns a LoginID and an array of DB_WORLDBOSS_DATA records.
	/// </summary>
	public class A2M_GetActivityWorldBossRank : ProtocolBase
	{
		public A2M_GetActivityWorldBossRank()
		{
			ID = ProtocolID.A2M_GetActivityWorldBossRank;
		}

		public static A2M_GetActivityWorldBossRank Load(byte[] UnpackData)
		{
			var ret = new A2M_GetActivityWorldBossRank();
			ret.Unpack(UnpackData);
			return ret;
		}

		public static A2M_GetActivityWorldBossRank Load(string p)
		{
			var ret = new A2M_GetActivityWorldBossRank();
			ret.Parse(p);
			return ret;
		}

		public override void DefaultPack(bool packID)
		{
			var packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(LoginID);
			// The whole array is handed to PackArray, and UnpackMembers reads it back with
			// GetArray_ProtocolBase for the same element type.
			packer.PackArray(WorldBosses);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			LoginID = Unpacker.Get_int64();
			// Replaces the array reference with the newly read one. The old array object is not
			// modified.
			WorldBosses = Unpacker.GetArray_ProtocolBase<DB_WORLDBOSS_DATA>();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = '{' + s + "},";
			s = s + LoginID.ToString("x") + ",";
			// ArrayToString renders the array as one field, followed by a comma like the scalar
			// fields.
			s = s + ProtocolBase.ArrayToString(WorldBosses) + ",";
			return s;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int pos = s.IndexOf("},");
					if (pos >= 0)
						p = s.Substring(pos + 2);
				}
			}
			if (false == ParseLong(ref p, ref LoginID))
				return false;
			// An out argument, so WorldBosses is reassigned by ParseArray whether or not it
			// succeeds.
			if (false == ParseArray(ref p, out WorldBosses))
				return false;
			return true;
		}

		public long LoginID = 0;
		/// <summary>
		/// Starts as an empty array, not null, so a fresh instance packs and prints with zero
		/// elements.
		/// </summary>
		public DB_WORLDBOSS_DATA[] WorldBosses = new DB_WORLDBOSS_DATA[0];
	}

	/// <summary>
	/// Same array payload as the A2M rank reply, without the LoginID.
	/// </summary>
	public class M2C_GetActivityWorldBossRank : ProtocolBase
	{
		public M2C_GetActivityWorldBossRank()
		{
			ID = ProtocolID.M2C_GetActivityWorldBossRank;
		}

		public static M2C_GetActivityWorldBossRank Load(byte[] UnpackData)
		{
			var ret = new M2C_GetActivityWorldBossRank();
			ret.Unpack(UnpackData);
			return ret;
		}

		public static M2C_GetActivityWorldBossRank Load(string p)
		{
			var ret = new M2C_GetActivityWorldBossRank();
			ret.Parse(p);
			return ret;
		}

		public override void DefaultPack(bool packID)
		{
			var packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(WorldBosses);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// The array is the only own field, so it is read straight after the base members.
			WorldBosses = Unpacker.GetArray_ProtocolBase<DB_WORLDBOSS_DATA>();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = '{' + s + "},";
			s = s + ProtocolBase.ArrayToString(WorldBosses) + ",";
			return s;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int pos = s.IndexOf("},");
					if (pos >= 0)
						p = s.Substring(pos + 2);
				}
			}
			if (false == ParseArray(ref p, out WorldBosses))
				return false;
			return true;
		}

		public DB_WORLDBOSS_DATA[] WorldBosses = new DB_WORLDBOSS_DATA[0];
	}

	/// <summary>
	/// Carries an item uid and a UsePoint flag.
	/// </summary>
	public class C2M_ActivityWorldBossResume : ProtocolBase
	{
		public C2M_ActivityWorldBossResume()
		{
			ID = ProtocolID.C2M_ActivityWorldBossResume;
		}

		public static C2M_ActivityWorldBossResume Load(byte[] UnpackData)
		{
			var ret = new C2M_ActivityWorldBossResume();
			ret.Unpack(UnpackData);
			return ret;
		}

		public static C2M_ActivityWorldBossResume Load(string p)
		{
			var ret = new C2M_ActivityWorldBossResume();
			ret.Parse(p);
			return ret;
		}

		public override void DefaultPack(bool packID)
		{
			var packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(Item_uid);
			// The flag follows the int64 uid in the binary layout, and UnpackMembers reads them in
			// that order.
			packer.Pack_boolean(UsePoint);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			Item_uid = Unpacker.Get_int64();
			UsePoint = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = '{' + s + "},";
			// Item_uid prints in hex. For example, 16 gives "10,", so the text form differs from
			// the decimal value.
			s = s + Item_uid.ToString("x") + ",";
			s = s + (UsePoint ? "1" : "0") + ",";
			return s;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int pos = s.IndexOf("},");
					if (pos >= 0)
						p = s.Substring(pos + 2);
				}
			}
			if (false == ParseLong(ref p, ref Item_uid))
				return false;
			if (false == ParseBool(ref p, ref UsePoint))
				return false;
			return true;
		}

		public long Item_uid = 0;
		/// <summary>
		/// Unlike the other bools in this file, this one defaults to true. DefaultParse on an empty
		/// string, or the bytes never read, leave UsePoint true.
		/// </summary>
		public bool UsePoint = true;
	}

	/// <summary>
	/// Sends back a world boss record, a nested M2C_UpdatePoint message, and an array of
	/// DB_ITEM_DATA records.
	/// </summary>
	public class M2C_ActivityWorldBossResume : ProtocolBase
	{
		public M2C_ActivityWorldBossResume()
		{
			ID = ProtocolID.M2C_ActivityWorldBossResume;
		}

		public static M2C_ActivityWorldBossResume Load(byte[] UnpackData)
		{
			var ret = new M2C_ActivityWorldBossResume();
			ret.Unpack(UnpackData);
			return ret;
		}

		public static M2C_ActivityWorldBossResume Load(string p)
		{
			var ret = new M2C_ActivityWorldBossResume();
			ret.Parse(p);
			return ret;
		}

		public override void DefaultPack(bool packID)
		{
			var packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(WorldBoss, false);
			// A whole M2C_UpdatePoint message is embedded with the false flag. It is read back
			// with GetProtocolBase<M2C_UpdatePoint>(false), so both sides agree on its layout.
			packer.PackProtocolBase(UpdatePoint, false);
			packer.PackArray(items);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// The three reads follow the three writes in PackMembers exactly: record, nested
			// message, item array.
			WorldBoss = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>(false);
			UpdatePoint = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
			items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = '{' + s + "},";
			s = s + '{' + WorldBoss.ToString() + "},";
			// The nested message's own ToString output is wrapped in braces, like the world boss
			// record before it.
			s = s + '{' + UpdatePoint.ToString() + "},";
			s = s + ProtocolBase.ArrayToString(items) + ",";
			return s;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int pos = s.IndexOf("},");
					if (pos >= 0)
						p = s.Substring(pos + 2);
				}
			}
			// The three parses run in the DefaultToString order, and each out argument is
			// reassigned even if its parse fails. On a later failure, the earlier fields already
			// hold new values.
			if (false == ParseProtocol(ref p, out WorldBoss))
				return false;
			if (false == ParseProtocol(ref p, out UpdatePoint))
				return false;
			if (false == ParseArray(ref p, out items))
				return false;
			return true;
		}

		public DB_WORLDBOSS_DATA WorldBoss = new DB_WORLDBOSS_DATA();
		public M2C_UpdatePoint UpdatePoint = new M2C_UpdatePoint();
		/// <summary>
		/// An empty array rather than null, so a reply built without items still packs and prints.
		/// </summary>
		public DB_ITEM_DATA[] items = new DB_ITEM_DATA[0];
	}

	/// <summary>
	/// Carries only a world boss record.
	/// </summary>
	public class M2A_AddActivityWorldBossTimes : ProtocolBase
	{
		public M2A_AddActivityWorldBossTimes()
		{
			ID = ProtocolID.M2A_AddActivityWorldBossTimes;
		}

		public static M2A_AddActivityWorldBossTimes Load(byte[] UnpackData)
		{
			var ret = new M2A_AddActivityWorldBossTimes();
			ret.Unpack(UnpackData);
			return ret;
		}

		public static M2A_AddActivityWorldBossTimes Load(string p)
		{
			var ret = new M2A_AddActivityWorldBossTimes();
			ret.Parse(p);
			return ret;
		}

		public override void DefaultPack(bool packID)
		{
			var packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The record is the only own field, packed with the false flag that UnpackMembers
			// repeats.
			packer.PackProtocolBase(WorldBoss, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			WorldBoss = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>(false);
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = '{' + s + "},";
			// The text form is just the base section, if any, then the braced record and a comma.
			s = s + '{' + WorldBoss.ToString() + "},";
			return s;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int pos = s.IndexOf("},");
					if (pos >= 0)
						p = s.Substring(pos + 2);
				}
			}
			if (false == ParseProtocol(ref p, out WorldBoss))
				return false;
			return true;
		}

		/// <summary>
		/// Non-null from construction for the same reason as in the other classes that hold a
		/// record.
		/// </summary>
		public DB_WORLDBOSS_DATA WorldBoss = new DB_WORLDBOSS_DATA();
	}
    
	/// <summary>
	/// Has no own fields. Its binary form is the optional ID plus whatever the base class packs.
	/// </summary>
	public class M2C_AddActivityWorldBossTimes : ProtocolBase
	{
		public M2C_AddActivityWorldBossTimes()
		{
			ID = ProtocolID.M2C_AddActivityWorldBossTimes;
		}

		public static M2C_AddActivityWorldBossTimes Load(byte[] UnpackData)
		{
			var ret = new M2C_AddActivityWorldBossTimes();
			ret.Unpack(UnpackData);
			return ret;
		}

		public static M2C_AddActivityWorldBossTimes Load(string p)
		{
			var ret = new M2C_AddActivityWorldBossTimes();
			ret.Parse(p);
			return ret;
		}

		public override void DefaultPack(bool packID)
		{
			var packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			// Nothing follows the base members, so a reader that skips them sees an empty payload
			// after the ID.
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = '{' + s + "},";
			// With empty base text this returns an empty string.
			return s;
		}

		/// <summary>
		/// With no own fields to parse, every path through this method returns true. Only the base
		/// section is consumed.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int pos = s.IndexOf("},");
					if (pos >= 0)
						p = s.Substring(pos + 2);
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Carries a LoginID, a world boss record and an int64 Hurt value.
	/// </summary>
	public class M2A_AddActivityWorldBossScore : ProtocolBase
    {
        public M2A_AddActivityWorldBossScore()
        {
            ID = ProtocolID.M2A_AddActivityWorldBossScore;
        }

        public static M2A_AddActivityWorldBossScore Load(byte[] UnpackData)
        {
            var ret = new M2A_AddActivityWorldBossScore();
            ret.Unpack(UnpackData);
            return ret;
        }
        public static M2A_AddActivityWorldBossScore Load(string p)
        {
            var ret = new M2A_AddActivityWorldBossScore();
            ret.Parse(p);
            return ret;
        }

        public override void DefaultPack(bool packID)
        {
            var packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(LoginID);
            // The wire order is LoginID, record, Hurt. This is set by these method bodies, not by
            // the field declaration order below, where Hurt is listed before WorldBoss.
            packer.PackProtocolBase(WorldBoss, false);
            packer.Pack_int64(Hurt);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            LoginID = Unpacker.Get_int64();
            // Replaces WorldBoss with the newly read record, between the two int64 reads, matching
            // PackMembers.
            this.WorldBoss = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>(false);
            Hurt = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
                s = '{' + s + "},";
            s = s + (LoginID.ToString("x")) + ",";
            s = s + '{' + WorldBoss.ToString() + "},";
            // Hurt prints in hex as the last field. For example, 4096 gives "1000,".
            s = s + (Hurt.ToString("x")) + ",";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string s = p.Substring(1);
                if (base.DefaultParse(ref s))
                {
                    int pos = s.IndexOf("},");
                    if (pos >= 0)
                        p = s.Substring(pos + 2);
                }
            }
            if (false == ParseLong(ref p, ref this.LoginID))
                return false;
            // The out argument means WorldBoss is reassigned here even if ParseProtocol fails. In
            // that case Hurt is not parsed and keeps its previous value.
            if (false == ParseProtocol(ref p, out this.WorldBoss))
                return false;
            if (false == ParseLong(ref p, ref this.Hurt))
                return false;
            return true;
        }

        public long LoginID = 0;
        /// <summary>
        /// The declaration order of these fields has no effect on the binary or text layout.
        /// </summary>
        public long Hurt = 0;
        public DB_WORLDBOSS_DATA WorldBoss = new DB_WORLDBOSS_DATA();
    }
}
