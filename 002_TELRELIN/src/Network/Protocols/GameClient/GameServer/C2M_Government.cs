/*
 * Has no fields of its own. Packing, unpacking, formatting and parsing only pass through to the
 * base class, plus the optional 32-bit protocol ID in the binary form.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_Government : ProtocolBase
	{
		public C2M_Government()
		{
			this.ID = ProtocolID.C2M_Government;
		}

		public static C2M_Government Load(byte[] UnpackData)
		{
			C2M_Government c2M_Government = new C2M_Government();
			c2M_Government.Unpack(UnpackData);
			return c2M_Government;
		}

		public static C2M_Government Load(string p)
		{
			C2M_Government c2M_Government = new C2M_Government();
			c2M_Government.Parse(p);
			return c2M_Government;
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
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID = false)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			// With no own members, UnpackedIndex covers only the optional ID and the base members.
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				// With no own fields, the result is either the wrapped base text or an empty
				// string.
				text = "{" + text + "},";
			}
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			// Only a leading brace triggers base parsing; any other text is ignored.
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
			// Always succeeds, even when the base parse fails or no "}," is found.
			return true;
		}
	}
}
