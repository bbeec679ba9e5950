/*
 * Carries one 64-bit LoginID and converts it both ways between a binary buffer and a
 * comma-separated text form. Binary packing writes an optional 32-bit protocol ID, then the
 * base-class members, then LoginID. Unpacking reads them back in the same order and records how
 * far it read. The text form wraps any base text in braces and writes LoginID in hexadecimal.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_DelCharacter : ProtocolBase
	{
		public long LoginID;

		public A2M_DelCharacter()
		{
			this.ID = ProtocolID.A2M_DelCharacter;
		}

		public static A2M_DelCharacter Load(byte[] UnpackData)
		{
			A2M_DelCharacter a2M_DelCharacter = new A2M_DelCharacter();
			a2M_DelCharacter.Unpack(UnpackData);
			return a2M_DelCharacter;
		}

		public static A2M_DelCharacter Load(string p)
		{
			A2M_DelCharacter a2M_DelCharacter = new A2M_DelCharacter();
			a2M_DelCharacter.Parse(p);
			return a2M_DelCharacter;
		}

		public override void DefaultPack(bool packID = false)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			// The packed bytes are stored in Data rather than returned, so callers read them from
			// there after this call.
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.LoginID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID = false)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			// UnpackedIndex holds the reader's position after LoginID, the last field read.
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.LoginID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// Written as unprefixed hex: LoginID 255 gives "ff," and a negative value such as -1
			// gives "ffffffffffffffff,".
			text = text + this.LoginID.ToString("x") + ",";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			// A leading brace marks base-class text. After the base parses it, p skips past the
			// first "}," left in the remainder. If the base parse fails or no "}," follows, p is
			// left as given, brace included.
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
			return ProtocolBase.ParseLong(ref p, ref this.LoginID);
		}
	}
}
