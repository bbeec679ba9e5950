/*
 * Bundles a success flag, a message string and a nested M2C_DB_CHECKFRIEND_DATA record, converting
 * them between binary and comma-separated text. In all four conversions the fields follow the base
 * members as IsSucced, pMsg, CheckFriendData. The nested record goes through its own protocol
 * methods and is wrapped in braces when printed.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_AddFriendApply : ProtocolBase
	{
		public bool IsSucced;

		public string pMsg;

		/// <summary>
		/// Created at construction so DefaultToString can call ToString on it before any unpack or
		/// parse.
		/// </summary>
		public M2C_DB_CHECKFRIEND_DATA CheckFriendData = new M2C_DB_CHECKFRIEND_DATA();

		public M2C_AddFriendApply()
		{
			this.ID = ProtocolID.M2C_AddFriendApply;
		}

		public static M2C_AddFriendApply Load(byte[] UnpackData)
		{
			M2C_AddFriendApply m2C_AddFriendApply = new M2C_AddFriendApply();
			m2C_AddFriendApply.Unpack(UnpackData);
			return m2C_AddFriendApply;
		}

		public static M2C_AddFriendApply Load(string p)
		{
			M2C_AddFriendApply m2C_AddFriendApply = new M2C_AddFriendApply();
			m2C_AddFriendApply.Parse(p);
			return m2C_AddFriendApply;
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
			packer.Pack_boolean(this.IsSucced);
			packer.Pack_string(this.pMsg);
			packer.PackProtocolBase(this.CheckFriendData, false);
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
			this.IsSucced = Unpacker.Get_boolean();
			this.pMsg = Unpacker.Get_string();
			// The false argument mirrors the one in PackMembers, so the two must change together.
			this.CheckFriendData = Unpacker.GetProtocolBase<M2C_DB_CHECKFRIEND_DATA>(false);
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// The flag is written as "1," for true and "0," for false, not as the words true and
			// false.
			text += ((!this.IsSucced) ? "0," : "1,");
			text = text + this.pMsg + ",";
			// The nested text sits inside braces followed by a comma, the same shape used for base
			// text.
			text = text + "{" + this.CheckFriendData.ToString() + "},";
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
			// If IsSucced or pMsg fails to parse, ParseProtocol is never called and
			// CheckFriendData keeps its current object.
			return ProtocolBase.ParseBool(ref p, ref this.IsSucced) && ProtocolBase.ParseString(ref p, ref this.pMsg) && ProtocolBase.ParseProtocol<M2C_DB_CHECKFRIEND_DATA>(ref p, out this.CheckFriendData);
		}
	}
}
