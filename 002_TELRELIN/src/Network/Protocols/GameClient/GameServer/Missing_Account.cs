/*
 * Defines account message classes whose constructors fix the ID. The two with fields pack them
 * after the ID in declared order and write the same fields in the same order as comma-terminated
 * text. Classes with only a constructor inherit the empty base members, so they pack to the ID
 * alone and print as an empty string.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

	// The account server (C2A_/A2C_) messages that the factory creates but no file held. A message whose fields no
	// code reads or writes holds only its ID.

	public class A2C_ConnectionOK : ProtocolBase
	{
		/// <summary>
		/// A compile-time copy of the ID the constructor sets, usable as a switch case label.
		/// </summary>
		public const ProtocolID Opcode = ProtocolID.A2C_ConnectionOK;

		public A2C_ConnectionOK()
		{
			ID = ProtocolID.A2C_ConnectionOK;
		}
	}

	public class A2C_CreateCharacter : ProtocolBase
	{
		public const ProtocolID Opcode = ProtocolID.A2C_CreateCharacter;
		public string pAccount = string.Empty;
		public byte cResult = 0;

		public A2C_CreateCharacter()
		{
			ID = ProtocolID.A2C_CreateCharacter;
		}

		/// <summary>
		/// Same steps as the base DefaultPack: the ID first when packID is set, then PackMembers.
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
			// Calling base first keeps the base-members-first order the format uses.
			base.PackMembers(ref packer);
			// The wire order is pAccount then cResult, and UnpackMembers must read them in that
			// order.
			packer.Pack_string(pAccount);
			packer.Pack_byte(cResult);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			// The unpacker's position just after cResult.
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pAccount = Unpacker.Get_string();
			cResult = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			// The base text is empty, so the "{...}," wrapper is skipped. For example, pAccount
			// "abc" and cResult 10 give "abc,a,".
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += pAccount + ",";
			p += cResult.ToString("x") + ",";
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			// Empty text is accepted and leaves both fields unchanged.
			if (p == string.Empty)
			{
				return true;
			}
			// A leading "{...}," block is skipped up to the first "},", so "{x},abc,a," continues
			// from "abc,a,".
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
			if (!ParseString(ref p, ref pAccount)) return false;
			// The byte is read as hex, so "a" gives 10; a larger value is cut to its low byte by
			// the cast, for example "1ff" gives 255.
			if (!ParseByte(ref p, ref cResult)) return false;
			return true;
		}
	}

	/// <summary>
	/// No Opcode constant; the ID is set only here.
	/// </summary>
	public class A2C_NameRepeat : ProtocolBase
	{
		public A2C_NameRepeat()
		{
			ID = ProtocolID.A2C_NameRepeat;
		}
	}

	public class A2C_NoAccount : ProtocolBase
	{
		public A2C_NoAccount()
		{
			ID = ProtocolID.A2C_NoAccount;
		}
	}

	public class A2C_Reconnect : ProtocolBase
	{
		public const ProtocolID Opcode = ProtocolID.A2C_Reconnect;

		public A2C_Reconnect()
		{
			ID = ProtocolID.A2C_Reconnect;
		}
	}

	public class C2A_CreateCharacter : ProtocolBase
	{
		public string pName = string.Empty;
		public byte cServant = 0;
		public string pAccount = string.Empty;
		public uint uVersion = 0;

		public C2A_CreateCharacter()
		{
			ID = ProtocolID.C2A_CreateCharacter;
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
			// The packed order is pName, cServant, pAccount, uVersion, mirrored by UnpackMembers,
			// DefaultToString and DefaultParse.
			packer.Pack_string(pName);
			packer.Pack_byte(cServant);
			packer.Pack_string(pAccount);
			packer.Pack_uint32(uVersion);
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
			pName = Unpacker.Get_string();
			cServant = Unpacker.Get_byte();
			pAccount = Unpacker.Get_string();
			uVersion = Unpacker.Get_uint32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += pName + ",";
			p += cServant.ToString("x") + ",";
			p += pAccount + ",";
			// A uVersion of 258 is written as "102,", which ParseUInt reads back as 258.
			p += uVersion.ToString("x") + ",";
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
			if (!ParseString(ref p, ref pName)) return false;
			if (!ParseByte(ref p, ref cServant)) return false;
			if (!ParseString(ref p, ref pAccount)) return false;
			// If this last token lacks its comma the call returns false, but pName, cServant and
			// pAccount have already been overwritten.
			if (!ParseUInt(ref p, ref uVersion)) return false;
			return true;
		}
	}

	/// <summary>
	/// PackMembers is the empty base one, so this packs to the ID alone.
	/// </summary>
	public class C2A_NameRepeat : ProtocolBase
	{
		public C2A_NameRepeat()
		{
			ID = ProtocolID.C2A_NameRepeat;
		}
	}

}
