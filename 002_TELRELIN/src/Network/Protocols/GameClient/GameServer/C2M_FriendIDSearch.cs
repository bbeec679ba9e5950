/*
 * Wraps a single string, pInviteId, and converts it between a binary buffer and comma-separated
 * text, placing it after any base-class members in both forms.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_FriendIDSearch : ProtocolBase
	{
		/// <summary>
		/// Has no initializer, so it is null on a fresh instance and DefaultToString then writes
		/// just ",".
		/// </summary>
		public string pInviteId;

		public C2M_FriendIDSearch()
		{
			this.ID = ProtocolID.C2M_FriendIDSearch;
		}

		public static C2M_FriendIDSearch Load(byte[] UnpackData)
		{
			C2M_FriendIDSearch c2M_FriendIDSearch = new C2M_FriendIDSearch();
			c2M_FriendIDSearch.Unpack(UnpackData);
			return c2M_FriendIDSearch;
		}

		public static C2M_FriendIDSearch Load(string p)
		{
			C2M_FriendIDSearch c2M_FriendIDSearch = new C2M_FriendIDSearch();
			c2M_FriendIDSearch.Parse(p);
			return c2M_FriendIDSearch;
		}

		/// <summary>
		/// With packID true, the 32-bit protocol ID is written before the members. DefaultUnpack
		/// must then be called with unpackID set, or the ID bytes would be read as member data.
		/// </summary>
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
			// Records the read position after pInviteId.
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.pInviteId = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			text = text + this.pInviteId + ",";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			// An empty input counts as success and leaves pInviteId untouched.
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
			return ProtocolBase.ParseString(ref p, ref this.pInviteId);
		}
	}
}
