/*
 * Converts a name, a level, an invite id, a login time and a nested DB_HERO_DATA leader between
 * binary and comma-separated text. It has the same fields, in the same order, as
 * A2M_FriendIDSearch without the leading login_id. Each conversion walks name, level, invite_id,
 * login_time, Leader after the base members.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_FriendIDSearch : ProtocolBase
	{
		public int level;

		/// <summary>
		/// Strings start empty rather than null and login_time starts at DateTime.MinValue, so a
		/// fresh instance has a value for every field.
		/// </summary>
		public string name = string.Empty;

		public string invite_id = string.Empty;

		public DateTime login_time = DateTime.MinValue;

		public DB_HERO_DATA Leader = new DB_HERO_DATA();

		public M2C_FriendIDSearch()
		{
			this.ID = ProtocolID.M2C_FriendIDSearch;
		}

		public static M2C_FriendIDSearch Load(byte[] UnpackData)
		{
			M2C_FriendIDSearch m2C_FriendIDSearch = new M2C_FriendIDSearch();
			m2C_FriendIDSearch.Unpack(UnpackData);
			return m2C_FriendIDSearch;
		}

		public static M2C_FriendIDSearch Load(string p)
		{
			M2C_FriendIDSearch m2C_FriendIDSearch = new M2C_FriendIDSearch();
			m2C_FriendIDSearch.Parse(p);
			return m2C_FriendIDSearch;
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
			packer.Pack_string(this.name);
			packer.Pack_int32(this.level);
			packer.Pack_string(this.invite_id);
			packer.Pack_datetime(this.login_time);
			// Leader is written last, with a false flag that UnpackMembers mirrors.
			packer.PackProtocolBase(this.Leader, false);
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
			this.name = Unpacker.Get_string();
			this.level = Unpacker.Get_int32();
			this.invite_id = Unpacker.Get_string();
			this.login_time = Unpacker.Get_datetime();
			this.Leader = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			text = text + this.name + ",";
			// Level 10 becomes "a," and level 255 becomes "ff,".
			text = text + this.level.ToString("x") + ",";
			text = text + this.invite_id + ",";
			// Sub-second parts are dropped, and "/" becomes the current culture's date separator.
			text = text + this.login_time.ToString("yyyy/MM/dd HH:mm:ss") + ",";
			text = text + "{" + this.Leader.ToString() + "},";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			// Leading text counts as base text only when it starts with "{"; otherwise parsing
			// begins at the name.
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
			// Parsing stops at the first field that fails, leaving the rest, Leader included,
			// unchanged.
			return ProtocolBase.ParseString(ref p, ref this.name) && ProtocolBase.ParseInt(ref p, ref this.level) && ProtocolBase.ParseString(ref p, ref this.invite_id) && ProtocolBase.ParseTime(ref p, ref this.login_time) && ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out this.Leader);
		}
	}
}
