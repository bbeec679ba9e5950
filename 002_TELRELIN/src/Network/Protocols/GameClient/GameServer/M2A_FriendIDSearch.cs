/*
 * Converts a signed login_id, an unsigned EndPointID and the string pInviteId between binary and
 * comma-separated text. Pack, unpack, format and parse all take the base members first, then these
 * three fields in that order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_FriendIDSearch : ProtocolBase
	{
		public long login_id;

		public ulong EndPointID;

		/// <summary>
		/// Not initialized, so a fresh instance formats it as empty text.
		/// </summary>
		public string pInviteId;

		public M2A_FriendIDSearch()
		{
			this.ID = ProtocolID.M2A_FriendIDSearch;
		}

		public static M2A_FriendIDSearch Load(byte[] UnpackData)
		{
			M2A_FriendIDSearch m2A_FriendIDSearch = new M2A_FriendIDSearch();
			m2A_FriendIDSearch.Unpack(UnpackData);
			return m2A_FriendIDSearch;
		}

		public static M2A_FriendIDSearch Load(string p)
		{
			M2A_FriendIDSearch m2A_FriendIDSearch = new M2A_FriendIDSearch();
			m2A_FriendIDSearch.Parse(p);
			return m2A_FriendIDSearch;
		}

		public override void DefaultPack(bool packID = false)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				// The optional ID precedes all members, matching the unpackID read in
				// DefaultUnpack.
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
			packer.Pack_string(this.pInviteId);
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
			this.pInviteId = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			text = text + this.login_id.ToString("x") + ",";
			// EndPointID 1000 is written as "3e8,"; login_id uses the same unprefixed hex.
			text = text + this.EndPointID.ToString("x") + ",";
			text = text + this.pInviteId + ",";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			// If the base text fails to parse, p is not advanced and field parsing below starts at
			// the brace.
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
			// Stops at the first failing field: a bad EndPointID, for example, leaves pInviteId
			// unchanged and returns false.
			return ProtocolBase.ParseLong(ref p, ref this.login_id) && ProtocolBase.ParseULong(ref p, ref this.EndPointID) && ProtocolBase.ParseString(ref p, ref this.pInviteId);
		}
	}
}
