/*
 * Moves an account id, a name, a level, an invite id, a login time and a nested DB_HERO_DATA
 * record between binary and comma-separated text. PackMembers and UnpackMembers walk these fields
 * in one fixed order after the base members, and DefaultParse reads them in the order
 * DefaultToString writes them. Leader goes through its own protocol methods and is wrapped in
 * braces in the text form.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_FriendIDSearch : ProtocolBase
	{
		public long login_id;

		public int level;

		public string name = string.Empty;

		public string invite_id = string.Empty;

		public DateTime login_time = DateTime.MinValue;

		/// <summary>
		/// Created at construction so a fresh message has a record to format; calling
		/// Leader.ToString() on null would throw.
		/// </summary>
		public DB_HERO_DATA Leader = new DB_HERO_DATA();

		public A2M_FriendIDSearch()
		{
			this.ID = ProtocolID.A2M_FriendIDSearch;
		}

		public static A2M_FriendIDSearch Load(byte[] UnpackData)
		{
			A2M_FriendIDSearch a2M_FriendIDSearch = new A2M_FriendIDSearch();
			a2M_FriendIDSearch.Unpack(UnpackData);
			return a2M_FriendIDSearch;
		}

		public static A2M_FriendIDSearch Load(string p)
		{
			A2M_FriendIDSearch a2M_FriendIDSearch = new A2M_FriendIDSearch();
			a2M_FriendIDSearch.Parse(p);
			return a2M_FriendIDSearch;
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
			// Wire order is login_id, name, level, which differs from the declaration order;
			// UnpackMembers must read in exactly this order.
			packer.Pack_int64(this.login_id);
			packer.Pack_string(this.name);
			packer.Pack_int32(this.level);
			packer.Pack_string(this.invite_id);
			packer.Pack_datetime(this.login_time);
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
			this.login_id = Unpacker.Get_int64();
			this.name = Unpacker.Get_string();
			this.level = Unpacker.Get_int32();
			this.invite_id = Unpacker.Get_string();
			this.login_time = Unpacker.Get_datetime();
			// The false argument mirrors PackProtocolBase(this.Leader, false); changing one side
			// alone would misalign the read.
			this.Leader = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			text = text + this.login_id.ToString("x") + ",";
			text = text + this.name + ",";
			text = text + this.level.ToString("x") + ",";
			text = text + this.invite_id + ",";
			// The "/" in this custom format is the current culture's date separator, and fractions
			// of a second are dropped, so sub-second times do not survive the text form.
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
			// Fields are parsed left to right with &&, so the first failure returns false and
			// leaves every later field, Leader included, at its previous value.
			return ProtocolBase.ParseLong(ref p, ref this.login_id) && ProtocolBase.ParseString(ref p, ref this.name) && ProtocolBase.ParseInt(ref p, ref this.level) && ProtocolBase.ParseString(ref p, ref this.invite_id) && ProtocolBase.ParseTime(ref p, ref this.login_time) && ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out this.Leader);
		}
	}
}
