/*
 * Puts a signed login_id and an unsigned EndPointID in front of the invitation fields (ids, name,
 * level, leader) and ends with a login time, converting all of it between binary and
 * comma-separated text. After the base members, each of the four conversions walks the fields as
 * login_id, EndPointID, invite_id, invitee_id, invite_name, invite_level, invite_leader,
 * invite_loginTime. That shared order is what lets a packed or printed message be read back.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_AddFriendApply : ProtocolBase
	{
		public long login_id;

		/// <summary>
		/// Unsigned, so it is packed with Pack_uint64 and parsed with ParseULong rather than the
		/// signed helpers.
		/// </summary>
		public ulong EndPointID;

		public string invite_id;

		public string invitee_id;

		public string invite_name;

		public int invite_level;

		public long invite_leader;

		/// <summary>
		/// Starts at DateTime.MinValue, so an unset time still formats as a valid date.
		/// </summary>
		public DateTime invite_loginTime = DateTime.MinValue;

		public M2A_AddFriendApply()
		{
			this.ID = ProtocolID.M2A_AddFriendApply;
		}

		public static M2A_AddFriendApply Load(byte[] UnpackData)
		{
			M2A_AddFriendApply m2A_AddFriendApply = new M2A_AddFriendApply();
			m2A_AddFriendApply.Unpack(UnpackData);
			return m2A_AddFriendApply;
		}

		public static M2A_AddFriendApply Load(string p)
		{
			M2A_AddFriendApply m2A_AddFriendApply = new M2A_AddFriendApply();
			m2A_AddFriendApply.Parse(p);
			return m2A_AddFriendApply;
		}

		public override void DefaultPack(bool packID = false)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.login_id);
			packer.Pack_uint64(this.EndPointID);
			packer.Pack_string(this.invite_id);
			packer.Pack_string(this.invitee_id);
			packer.Pack_string(this.invite_name);
			packer.Pack_int32(this.invite_level);
			packer.Pack_int64(this.invite_leader);
			packer.Pack_datetime(this.invite_loginTime);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID = false)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();
			this.EndPointID = Unpacker.Get_uint64();
			this.invite_id = Unpacker.Get_string();
			this.invitee_id = Unpacker.Get_string();
			this.invite_name = Unpacker.Get_string();
			this.invite_level = Unpacker.Get_int32();
			this.invite_leader = Unpacker.Get_int64();
			this.invite_loginTime = Unpacker.Get_datetime();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			text = text + this.login_id.ToString("x") + ",";
			// ulong.MaxValue prints as "ffffffffffffffff,", the same text a signed -1 gives, so
			// the field's type decides which value the text means.
			text = text + this.EndPointID.ToString("x") + ",";
			text = text + this.invite_id + ",";
			text = text + this.invitee_id + ",";
			text = text + this.invite_name + ",";
			text = text + this.invite_level.ToString("x") + ",";
			text = text + this.invite_leader.ToString("x") + ",";
			// Keeps second precision only: milliseconds are lost, and "/" follows the current
			// culture's date separator.
			text = text + this.invite_loginTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string text = p.Substring(1);
				if (base.DefaultParse(ref text))
				{
					int num = text.IndexOf("},");
					if (num >= 0)
					{
						p = text.Substring(num + 2);
					}
				}
			}
			// The eight parses run in the order written and the first false ends the chain, so a
			// bad invite_level leaves invite_leader and invite_loginTime as they were.
			return ProtocolBase.ParseLong(ref p, ref this.login_id) && ProtocolBase.ParseULong(ref p, ref this.EndPointID) && ProtocolBase.ParseString(ref p, ref this.invite_id) && ProtocolBase.ParseString(ref p, ref this.invitee_id) && ProtocolBase.ParseString(ref p, ref this.invite_name) && ProtocolBase.ParseInt(ref p, ref this.invite_level) && ProtocolBase.ParseLong(ref p, ref this.invite_leader) && ProtocolBase.ParseTime(ref p, ref this.invite_loginTime);
		}
	}
}
