/*
 * Defines guild message classes, mostly constructor-only, so they pack to the ID alone.
 * C2M_CancelGuildInvite carries one long with full binary and text forms. C2M_CreateGuild,
 * M2C_GetGuildData and M2C_SearchGuilds override only PackMembers and UnpackMembers. Those three
 * get the base framing on the wire (the ID, then members), but their text form is empty and Parse
 * changes nothing. M2C_GetGuildData and M2C_SearchGuilds nest DB_GUILD_DATA and
 * DB_GUILD_MEMBER_DATA records through the packer's protocol helpers.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

	// The guild messages that the factory creates but no file held. A message whose fields no
	// code reads or writes holds only its ID; GuildWindow's requests and replies carry what it shows.

	public class A2M_AssignGuildMember : ProtocolBase
	{
		/// <summary>
		/// Only the ID is set, so ToString gives an empty string and Parse returns true for any
		/// input.
		/// </summary>
		public A2M_AssignGuildMember()
		{
			ID = ProtocolID.A2M_AssignGuildMember;
		}
	}

	public class A2M_BuyGuildShop : ProtocolBase
	{
		public A2M_BuyGuildShop()
		{
			ID = ProtocolID.A2M_BuyGuildShop;
		}
	}

	public class A2M_CancelGuildApply : ProtocolBase
	{
		public A2M_CancelGuildApply()
		{
			ID = ProtocolID.A2M_CancelGuildApply;
		}
	}

	public class A2M_CancelGuildInvite : ProtocolBase
	{
		public A2M_CancelGuildInvite()
		{
			ID = ProtocolID.A2M_CancelGuildInvite;
		}
	}

	public class A2M_ChangeGuildName : ProtocolBase
	{
		public A2M_ChangeGuildName()
		{
			ID = ProtocolID.A2M_ChangeGuildName;
		}
	}

	public class A2M_ContributeToGuild : ProtocolBase
	{
		public A2M_ContributeToGuild()
		{
			ID = ProtocolID.A2M_ContributeToGuild;
		}
	}

	public class A2M_CreateGuild : ProtocolBase
	{
		public A2M_CreateGuild()
		{
			ID = ProtocolID.A2M_CreateGuild;
		}
	}

	public class A2M_DonateToGuild : ProtocolBase
	{
		public A2M_DonateToGuild()
		{
			ID = ProtocolID.A2M_DonateToGuild;
		}
	}

	public class A2M_ExpelGuildMember : ProtocolBase
	{
		public A2M_ExpelGuildMember()
		{
			ID = ProtocolID.A2M_ExpelGuildMember;
		}
	}

	/// <summary>
	/// With no fields, Unpack reads only the ID, and UnpackedIndex stops right after it.
	/// </summary>
	public class A2M_GetGuildData : ProtocolBase
	{
		public A2M_GetGuildData()
		{
			ID = ProtocolID.A2M_GetGuildData;
		}
	}

	public class A2M_GuildApply : ProtocolBase
	{
		public A2M_GuildApply()
		{
			ID = ProtocolID.A2M_GuildApply;
		}
	}

	public class A2M_GuildApplyCheck : ProtocolBase
	{
		public A2M_GuildApplyCheck()
		{
			ID = ProtocolID.A2M_GuildApplyCheck;
		}
	}

	public class A2M_GuildInvite : ProtocolBase
	{
		public A2M_GuildInvite()
		{
			ID = ProtocolID.A2M_GuildInvite;
		}
	}

	public class A2M_GuildInviteCheck : ProtocolBase
	{
		public A2M_GuildInviteCheck()
		{
			ID = ProtocolID.A2M_GuildInviteCheck;
		}
	}

	public class A2M_LeaveTheGuild : ProtocolBase
	{
		public A2M_LeaveTheGuild()
		{
			ID = ProtocolID.A2M_LeaveTheGuild;
		}
	}

	public class A2M_ModifyGuildBulletin : ProtocolBase
	{
		public A2M_ModifyGuildBulletin()
		{
			ID = ProtocolID.A2M_ModifyGuildBulletin;
		}
	}

	public class A2M_ReplaceGuildMaster : ProtocolBase
	{
		public A2M_ReplaceGuildMaster()
		{
			ID = ProtocolID.A2M_ReplaceGuildMaster;
		}
	}

	public class A2M_SearchGuilds : ProtocolBase
	{
		public A2M_SearchGuilds()
		{
			ID = ProtocolID.A2M_SearchGuilds;
		}
	}

	public class A2M_UpdateGuildDatas : ProtocolBase
	{
		public A2M_UpdateGuildDatas()
		{
			ID = ProtocolID.A2M_UpdateGuildDatas;
		}
	}

	/// <summary>
	/// To add a field, override PackMembers and UnpackMembers together, as C2M_CreateGuild does, so
	/// both sides keep the same order.
	/// </summary>
	public class C2M_AssignGuildMember : ProtocolBase
	{
		public C2M_AssignGuildMember()
		{
			ID = ProtocolID.C2M_AssignGuildMember;
		}
	}

	public class C2M_BuyGuildShop : ProtocolBase
	{
		public C2M_BuyGuildShop()
		{
			ID = ProtocolID.C2M_BuyGuildShop;
		}
	}

	public class C2M_CancelGuildApply : ProtocolBase
	{
		public C2M_CancelGuildApply()
		{
			ID = ProtocolID.C2M_CancelGuildApply;
		}
	}

	public class C2M_CancelGuildInvite : ProtocolBase
	{
		/// <summary>
		/// Written as an int64 on the wire and as hex in text, for example 4660 as "1234,".
		/// </summary>
		public long lInviteeAccountID = 0;

		public C2M_CancelGuildInvite()
		{
			ID = ProtocolID.C2M_CancelGuildInvite;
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
			// The only member, written right after the ID.
			packer.Pack_int64(lInviteeAccountID);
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
			// Reads the eight-byte value written by Pack_int64.
			lInviteeAccountID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != string.Empty)
			{
				p = "{" + p + "},";
			}
			// A negative ID is written as two's-complement hex, which ParseLong turns back into
			// the same value.
			p += lInviteeAccountID.ToString("x") + ",";
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				// Empty text keeps the current lInviteeAccountID.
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
			// Fails only when the token has no trailing comma; non-hex text gives 0 instead.
			if (!ParseLong(ref p, ref lInviteeAccountID)) return false;
			return true;
		}
	}

	public class C2M_ChangeGuildName : ProtocolBase
	{
		public C2M_ChangeGuildName()
		{
			ID = ProtocolID.C2M_ChangeGuildName;
		}
	}

	public class C2M_CreateGuild : ProtocolBase
	{
		/// <summary>
		/// The only member. It packs after the ID through the inherited DefaultPack, but it does
		/// not appear in ToString or Parse because neither is overridden.
		/// </summary>
		public string stName = string.Empty;

		public C2M_CreateGuild()
		{
			ID = ProtocolID.C2M_CreateGuild;
		}

		/// <summary>
		/// The inherited DefaultPack calls this after writing the ID, giving the same bytes as the
		/// hand-written DefaultPack in the classes above.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(stName);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Matches the single Pack_string above.
			stName = Unpacker.Get_string();
		}
	}

	public class C2M_DonateToGuild : ProtocolBase
	{
		public C2M_DonateToGuild()
		{
			ID = ProtocolID.C2M_DonateToGuild;
		}
	}

	public class C2M_ExpelGuildMember : ProtocolBase
	{
		public C2M_ExpelGuildMember()
		{
			ID = ProtocolID.C2M_ExpelGuildMember;
		}
	}

	public class C2M_GetGuildData : ProtocolBase
	{
		public C2M_GetGuildData()
		{
			ID = ProtocolID.C2M_GetGuildData;
		}
	}

	public class C2M_GuildApply : ProtocolBase
	{
		public C2M_GuildApply()
		{
			ID = ProtocolID.C2M_GuildApply;
		}
	}

	public class C2M_GuildApplyCheck : ProtocolBase
	{
		public C2M_GuildApplyCheck()
		{
			ID = ProtocolID.C2M_GuildApplyCheck;
		}
	}

	public class C2M_GuildInvite : ProtocolBase
	{
		public C2M_GuildInvite()
		{
			ID = ProtocolID.C2M_GuildInvite;
		}
	}

	public class C2M_GuildInviteCheck : ProtocolBase
	{
		public C2M_GuildInviteCheck()
		{
			ID = ProtocolID.C2M_GuildInviteCheck;
		}
	}

	public class C2M_GuildMission : ProtocolBase
	{
		public C2M_GuildMission()
		{
			ID = ProtocolID.C2M_GuildMission;
		}
	}

	public class C2M_LeaveTheGuild : ProtocolBase
	{
		public C2M_LeaveTheGuild()
		{
			ID = ProtocolID.C2M_LeaveTheGuild;
		}
	}

	public class C2M_ModifyGuildBulletin : ProtocolBase
	{
		public C2M_ModifyGuildBulletin()
		{
			ID = ProtocolID.C2M_ModifyGuildBulletin;
		}
	}

	public class C2M_ReplaceGuildMaster : ProtocolBase
	{
		public C2M_ReplaceGuildMaster()
		{
			ID = ProtocolID.C2M_ReplaceGuildMaster;
		}
	}

	/// <summary>
	/// No search text is sent; the message is the ID alone.
	/// </summary>
	public class C2M_SearchGuilds : ProtocolBase
	{
		public C2M_SearchGuilds()
		{
			ID = ProtocolID.C2M_SearchGuilds;
		}
	}

	/// <summary>
	/// Constructor-only like the rest of this group, so Pack(true) yields only the ID.
	/// </summary>
	public class M2A_AssignGuildMember : ProtocolBase
	{
		public M2A_AssignGuildMember()
		{
			ID = ProtocolID.M2A_AssignGuildMember;
		}
	}

	public class M2A_BuyGuildShop : ProtocolBase
	{
		public M2A_BuyGuildShop()
		{
			ID = ProtocolID.M2A_BuyGuildShop;
		}
	}

	public class M2A_CancelGuildApply : ProtocolBase
	{
		public M2A_CancelGuildApply()
		{
			ID = ProtocolID.M2A_CancelGuildApply;
		}
	}

	public class M2A_CancelGuildInvite : ProtocolBase
	{
		public M2A_CancelGuildInvite()
		{
			ID = ProtocolID.M2A_CancelGuildInvite;
		}
	}

	public class M2A_ChangeGuildName : ProtocolBase
	{
		public M2A_ChangeGuildName()
		{
			ID = ProtocolID.M2A_ChangeGuildName;
		}
	}

	public class M2A_ContributeToGuild : ProtocolBase
	{
		public M2A_ContributeToGuild()
		{
			ID = ProtocolID.M2A_ContributeToGuild;
		}
	}

	public class M2A_CreateGuild : ProtocolBase
	{
		public M2A_CreateGuild()
		{
			ID = ProtocolID.M2A_CreateGuild;
		}
	}

	public class M2A_DonateToGuild : ProtocolBase
	{
		public M2A_DonateToGuild()
		{
			ID = ProtocolID.M2A_DonateToGuild;
		}
	}

	public class M2A_ExpelGuildMember : ProtocolBase
	{
		public M2A_ExpelGuildMember()
		{
			ID = ProtocolID.M2A_ExpelGuildMember;
		}
	}

	public class M2A_GetGuildData : ProtocolBase
	{
		public M2A_GetGuildData()
		{
			ID = ProtocolID.M2A_GetGuildData;
		}
	}

	public class M2A_GuildApply : ProtocolBase
	{
		public M2A_GuildApply()
		{
			ID = ProtocolID.M2A_GuildApply;
		}
	}

	public class M2A_GuildApplyCheck : ProtocolBase
	{
		public M2A_GuildApplyCheck()
		{
			ID = ProtocolID.M2A_GuildApplyCheck;
		}
	}

	public class M2A_GuildInvite : ProtocolBase
	{
		public M2A_GuildInvite()
		{
			ID = ProtocolID.M2A_GuildInvite;
		}
	}

	public class M2A_GuildInviteCheck : ProtocolBase
	{
		public M2A_GuildInviteCheck()
		{
			ID = ProtocolID.M2A_GuildInviteCheck;
		}
	}

	public class M2A_GuildMission : ProtocolBase
	{
		public M2A_GuildMission()
		{
			ID = ProtocolID.M2A_GuildMission;
		}
	}

	public class M2A_LeaveTheGuild : ProtocolBase
	{
		public M2A_LeaveTheGuild()
		{
			ID = ProtocolID.M2A_LeaveTheGuild;
		}
	}

	public class M2A_ModifyGuildBulletin : ProtocolBase
	{
		public M2A_ModifyGuildBulletin()
		{
			ID = ProtocolID.M2A_ModifyGuildBulletin;
		}
	}

	public class M2A_ReplaceGuildMaster : ProtocolBase
	{
		public M2A_ReplaceGuildMaster()
		{
			ID = ProtocolID.M2A_ReplaceGuildMaster;
		}
	}

	public class M2A_SearchGuilds : ProtocolBase
	{
		public M2A_SearchGuilds()
		{
			ID = ProtocolID.M2A_SearchGuilds;
		}
	}

	public class M2C_AssignGuildMember : ProtocolBase
	{
		public M2C_AssignGuildMember()
		{
			ID = ProtocolID.M2C_AssignGuildMember;
		}
	}

	public class M2C_CancelGuildApply : ProtocolBase
	{
		public M2C_CancelGuildApply()
		{
			ID = ProtocolID.M2C_CancelGuildApply;
		}
	}

	public class M2C_CancelGuildInvite : ProtocolBase
	{
		public M2C_CancelGuildInvite()
		{
			ID = ProtocolID.M2C_CancelGuildInvite;
		}
	}

	public class M2C_ChangeGuildName : ProtocolBase
	{
		public M2C_ChangeGuildName()
		{
			ID = ProtocolID.M2C_ChangeGuildName;
		}
	}

	public class M2C_ContributeToGuild : ProtocolBase
	{
		public M2C_ContributeToGuild()
		{
			ID = ProtocolID.M2C_ContributeToGuild;
		}
	}

	public class M2C_CreateGuild : ProtocolBase
	{
		public M2C_CreateGuild()
		{
			ID = ProtocolID.M2C_CreateGuild;
		}
	}

	public class M2C_DonateToGuild : ProtocolBase
	{
		public M2C_DonateToGuild()
		{
			ID = ProtocolID.M2C_DonateToGuild;
		}
	}

	public class M2C_ExpelGuildMember : ProtocolBase
	{
		public M2C_ExpelGuildMember()
		{
			ID = ProtocolID.M2C_ExpelGuildMember;
		}
	}

	public class M2C_GetGuildData : ProtocolBase
	{
		/// <summary>0: the player is in no guild (the guild and member list are empty).</summary>
		public byte bExist = 0;
		/// <summary>
		/// Always on the wire, even when bExist is 0. UnpackMembers reads it unconditionally, so
		/// the sender must still pack a record here.
		/// </summary>
		public DB_GUILD_DATA dbGuildData = new DB_GUILD_DATA();
		/// <summary>
		/// Starts as an empty array rather than null.
		/// </summary>
		public DB_GUILD_MEMBER_DATA[] dbGuildMemberDatas = new DB_GUILD_MEMBER_DATA[0];

		public M2C_GetGuildData()
		{
			ID = ProtocolID.M2C_GetGuildData;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(bExist);
			// false packs the record without its own ID, and the matching GetProtocolBase call
			// must use the same flag or every later read is shifted.
			packer.PackProtocolBase(dbGuildData, false);
			// The array follows the record, so its bytes start where the record's end.
			packer.PackArray(dbGuildMemberDatas);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Read in pack order: bExist, then the record, then the array.
			bExist = Unpacker.Get_byte();
			dbGuildData = Unpacker.GetProtocolBase<DB_GUILD_DATA>(false);
			// Replaces the default empty array with the one the unpacker builds.
			dbGuildMemberDatas = Unpacker.GetArray_ProtocolBase<DB_GUILD_MEMBER_DATA>();
		}
	}

	public class M2C_GuildApply : ProtocolBase
	{
		public M2C_GuildApply()
		{
			ID = ProtocolID.M2C_GuildApply;
		}
	}

	public class M2C_GuildApplyCheck : ProtocolBase
	{
		public M2C_GuildApplyCheck()
		{
			ID = ProtocolID.M2C_GuildApplyCheck;
		}
	}

	public class M2C_GuildInvite : ProtocolBase
	{
		public M2C_GuildInvite()
		{
			ID = ProtocolID.M2C_GuildInvite;
		}
	}

	public class M2C_GuildInviteCheck : ProtocolBase
	{
		public M2C_GuildInviteCheck()
		{
			ID = ProtocolID.M2C_GuildInviteCheck;
		}
	}

	public class M2C_LeaveTheGuild : ProtocolBase
	{
		public M2C_LeaveTheGuild()
		{
			ID = ProtocolID.M2C_LeaveTheGuild;
		}
	}

	public class M2C_ModifyGuildBulletin : ProtocolBase
	{
		public M2C_ModifyGuildBulletin()
		{
			ID = ProtocolID.M2C_ModifyGuildBulletin;
		}
	}

	/// <summary>
	/// Constructor-only; it packs to the ID alone.
	/// </summary>
	public class M2C_ReplaceGuildMaster : ProtocolBase
	{
		public M2C_ReplaceGuildMaster()
		{
			ID = ProtocolID.M2C_ReplaceGuildMaster;
		}
	}

	public class M2C_SearchGuilds : ProtocolBase
	{
		/// <summary>
		/// Defaults to an empty array rather than null.
		/// </summary>
		public DB_GUILD_DATA[] dbGuildDatas = new DB_GUILD_DATA[0];

		public M2C_SearchGuilds()
		{
			ID = ProtocolID.M2C_SearchGuilds;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The only member after the ID.
			packer.PackArray(dbGuildDatas);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Replaces the array with a new one from the unpacker, dropping the default.
			dbGuildDatas = Unpacker.GetArray_ProtocolBase<DB_GUILD_DATA>();
		}
	}

}
