/*
 * Defines friend and energy message classes whose constructors fix the ID. C2M_DelFriend and
 * C2M_DelOtherAdd carry the same two strings, and M2C_DelFriend and M2C_DelOtherAdd carry the same
 * single string. Each pair's bytes therefore differ only in the leading ID. Fields are packed,
 * unpacked, printed and parsed in declared order. Classes with just a constructor have no members
 * on the wire or in text.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

	// The friends and energy gifts messages that the factory creates but no file held. A message whose fields no
	// code reads or writes holds only its ID.

	public class A2M_DelFriend : ProtocolBase
	{
		/// <summary>
		/// Only the ID is set, so ToString gives an empty string and Parse accepts any text
		/// unchanged.
		/// </summary>
		public A2M_DelFriend()
		{
			ID = ProtocolID.A2M_DelFriend;
		}
	}

	public class A2M_DelOtherAdd : ProtocolBase
	{
		public A2M_DelOtherAdd()
		{
			ID = ProtocolID.A2M_DelOtherAdd;
		}
	}

	public class A2M_SendEnergy : ProtocolBase
	{
		public A2M_SendEnergy()
		{
			ID = ProtocolID.A2M_SendEnergy;
		}
	}

	public class C2M_DelFriend : ProtocolBase
	{
		/// <summary>
		/// pUserID comes first on the wire and in text. Both fields are strings, so swapping their
		/// order on one side would swap their meaning without any error.
		/// </summary>
		public string pUserID = string.Empty;
		public string pFriendID = string.Empty;

		public C2M_DelFriend()
		{
			ID = ProtocolID.C2M_DelFriend;
		}

		/// <summary>
		/// Repeats the base DefaultPack step for step, so the bytes match what the base would
		/// produce.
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
			packer.Pack_string(pUserID);
			packer.Pack_string(pFriendID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				// Read only when unpackID is set; otherwise ID keeps the value the constructor
				// gave it.
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Reads in the order PackMembers wrote: pUserID, then pFriendID.
			pUserID = Unpacker.Get_string();
			pFriendID = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// For example, pUserID "u1" and pFriendID "f2" give "u1,f2,".
			p += pUserID + ",";
			p += pFriendID + ",";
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
					// The first "}," anywhere in the remaining text ends the skipped block.
					int sp_pos = substr.IndexOf("},");
					if (sp_pos >= 0)
					{
						p = substr.Substring(sp_pos + 2);
					}
				}
			}
			if (!ParseString(ref p, ref pUserID)) return false;
			// If pFriendID's token lacks its comma this returns false, though pUserID has already
			// been set.
			if (!ParseString(ref p, ref pFriendID)) return false;
			return true;
		}
	}

	/// <summary>
	/// Same members, order and text form as C2M_DelFriend; only the ID differs.
	/// </summary>
	public class C2M_DelOtherAdd : ProtocolBase
	{
		public string pUserID = string.Empty;
		public string pFriendID = string.Empty;

		public C2M_DelOtherAdd()
		{
			ID = ProtocolID.C2M_DelOtherAdd;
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
			packer.Pack_string(pUserID);
			packer.Pack_string(pFriendID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			// The unpacker's position just after pFriendID.
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Must stay in step with PackMembers above, field for field.
			pUserID = Unpacker.Get_string();
			pFriendID = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			p += pUserID + ",";
			p += pFriendID + ",";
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
			if (!ParseString(ref p, ref pUserID)) return false;
			if (!ParseString(ref p, ref pFriendID)) return false;
			return true;
		}
	}

	public class C2M_FriendExpand : ProtocolBase
	{
		public C2M_FriendExpand()
		{
			ID = ProtocolID.C2M_FriendExpand;
		}
	}

	/// <summary>
	/// Carries no fields: Unpack reads at most the ID.
	/// </summary>
	public class C2M_ReciveEnergy : ProtocolBase
	{
		public C2M_ReciveEnergy()
		{
			ID = ProtocolID.C2M_ReciveEnergy;
		}
	}

	public class M2A_DelFriend : ProtocolBase
	{
		public M2A_DelFriend()
		{
			ID = ProtocolID.M2A_DelFriend;
		}
	}

	public class M2A_DelOtherAdd : ProtocolBase
	{
		public M2A_DelOtherAdd()
		{
			ID = ProtocolID.M2A_DelOtherAdd;
		}
	}

	public class M2A_ReciveEnergy : ProtocolBase
	{
		public M2A_ReciveEnergy()
		{
			ID = ProtocolID.M2A_ReciveEnergy;
		}
	}

	public class M2A_SendEnergy : ProtocolBase
	{
		public M2A_SendEnergy()
		{
			ID = ProtocolID.M2A_SendEnergy;
		}
	}

	/// <summary>
	/// One string after the ID; its text form is the string and a comma, for example "f2,".
	/// </summary>
	public class M2C_DelFriend : ProtocolBase
	{
		public string pFriendID = string.Empty;

		public M2C_DelFriend()
		{
			ID = ProtocolID.M2C_DelFriend;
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
			packer.Pack_string(pFriendID);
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
			// The only member read, so UnpackedIndex ends just after this string.
			pFriendID = Unpacker.Get_string();
		}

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

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				// Empty text keeps the current pFriendID.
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
			if (!ParseString(ref p, ref pFriendID)) return false;
			return true;
		}
	}

	/// <summary>
	/// Same layout as M2C_DelFriend, so a buffer is told apart only by its leading ID.
	/// </summary>
	public class M2C_DelOtherAdd : ProtocolBase
	{
		public string pFriendID = string.Empty;

		public M2C_DelOtherAdd()
		{
			ID = ProtocolID.M2C_DelOtherAdd;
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
			packer.Pack_string(pFriendID);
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
		}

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
						// Only runs when a "}," is found; otherwise p is still parsed from its
						// start, brace included.
						p = substr.Substring(sp_pos + 2);
					}
				}
			}
			// pFriendID takes everything up to the first comma, so a "{...}" prefix with no "},"
			// ends up inside it.
			if (!ParseString(ref p, ref pFriendID)) return false;
			return true;
		}
	}

	public class M2C_FriendExpand : ProtocolBase
	{
		public M2C_FriendExpand()
		{
			ID = ProtocolID.M2C_FriendExpand;
		}
	}

	/// <summary>
	/// Carries no fields; it packs to the ID alone.
	/// </summary>
	public class M2C_ReciveEnergy : ProtocolBase
	{
		public M2C_ReciveEnergy()
		{
			ID = ProtocolID.M2C_ReciveEnergy;
		}
	}

}
