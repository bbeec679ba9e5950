/*
 * Carries one 64-bit value, lgovernment, between a binary buffer and comma-separated text. Base
 * members always come first, then lgovernment, in packing, unpacking, formatting and parsing
 * alike.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_UpdateGovernment : ProtocolBase
	{
		public long lgovernment;

		public C2M_UpdateGovernment()
		{
			this.ID = ProtocolID.C2M_UpdateGovernment;
		}

		public static C2M_UpdateGovernment Load(byte[] UnpackData)
		{
			C2M_UpdateGovernment c2M_UpdateGovernment = new C2M_UpdateGovernment();
			c2M_UpdateGovernment.Unpack(UnpackData);
			return c2M_UpdateGovernment;
		}

		public static C2M_UpdateGovernment Load(string p)
		{
			C2M_UpdateGovernment c2M_UpdateGovernment = new C2M_UpdateGovernment();
			c2M_UpdateGovernment.Parse(p);
			return c2M_UpdateGovernment;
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
			// Must stay in step with the Get_int64 in UnpackMembers; a type or order change on one
			// side shifts every later read.
			packer.Pack_int64(this.lgovernment);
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
			this.lgovernment = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// Written as unprefixed hex, so 26 becomes "1a," rather than "26,".
			text = text + this.lgovernment.ToString("x") + ",";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			// A leading "{" introduces base text. p moves past the first "}," after that text and
			// stays as given if either step fails.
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
			// Returns whatever ParseLong reports; an empty p has already returned true above.
			return ProtocolBase.ParseLong(ref p, ref this.lgovernment);
		}
	}
}
