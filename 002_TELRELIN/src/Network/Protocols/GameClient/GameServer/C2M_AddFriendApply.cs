/*
 * Transfers three strings, an int and a long between binary and comma-separated text. Packing
 * writes the optional ID, then the base members, then invite_id, invitee_id, invite_name,
 * invite_level and invite_leader. Unpacking and parsing read them back in that same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_AddFriendApply : ProtocolBase
	{
		/// <summary>
		/// These string fields have no initializer and stay null until assigned. In DefaultToString
		/// a null string concatenates as empty, so it contributes just ",".
		/// </summary>
		public string invite_id;

		public string invitee_id;

		public string invite_name;

		public int invite_level;

		public long invite_leader;

		public C2M_AddFriendApply()
		{
			this.ID = ProtocolID.C2M_AddFriendApply;
		}

		public static C2M_AddFriendApply Load(byte[] UnpackData)
		{
			C2M_AddFriendApply c2M_AddFriendApply = new C2M_AddFriendApply();
			c2M_AddFriendApply.Unpack(UnpackData);
			return c2M_AddFriendApply;
		}

		public static C2M_AddFriendApply Load(string p)
		{
			C2M_AddFriendApply c2M_AddFriendApply = new C2M_AddFriendApply();
			c2M_AddFriendApply.Parse(p);
			return c2M_AddFriendApply;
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
			packer.Pack_string(this.invite_id);
			packer.Pack_string(this.invitee_id);
			packer.Pack_string(this.invite_name);
			packer.Pack_int32(this.invite_level);
			packer.Pack_int64(this.invite_leader);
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
			this.invite_id = Unpacker.Get_string();
			this.invitee_id = Unpacker.Get_string();
			this.invite_name = Unpacker.Get_string();
			this.invite_level = Unpacker.Get_int32();
			this.invite_leader = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			text = text + this.invite_id + ",";
			text = text + this.invitee_id + ",";
			text = text + this.invite_name + ",";
			// Numbers go out as unprefixed hex: invite_level 100 becomes "64," and invite_leader
			// 4096 becomes "1000,".
			text = text + this.invite_level.ToString("x") + ",";
			text = text + this.invite_leader.ToString("x") + ",";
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
				// The base text is parsed from a copy without the leading brace, and p advances
				// past "}," only when that parse succeeds.
				if (base.DefaultParse(ref text))
				{
					int num = text.IndexOf("},");
					if (num >= 0)
					{
						p = text.Substring(num + 2);
					}
				}
			}
			// Short-circuit && stops at the first field that fails to parse and returns false; the
			// fields after it keep their earlier values.
			return ProtocolBase.ParseString(ref p, ref this.invite_id) && ProtocolBase.ParseString(ref p, ref this.invitee_id) && ProtocolBase.ParseString(ref p, ref this.invite_name) && ProtocolBase.ParseInt(ref p, ref this.invite_level) && ProtocolBase.ParseLong(ref p, ref this.invite_leader);
		}
	}
}
