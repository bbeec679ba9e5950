/*
 * Its only own field is an array of DB_GOVERNMENT_DATA records, converted between binary and
 * comma-separated text. Packing, unpacking, formatting and parsing all hand the array to the array
 * helpers on BinaryPacker, BinaryUnpacker and ProtocolBase after the base members.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_Government : ProtocolBase
	{
		/// <summary>
		/// Has no initializer, so the array is null until it is assigned, unpacked or parsed.
		/// </summary>
		public DB_GOVERNMENT_DATA[] governmentlist;

		public M2C_Government()
		{
			this.ID = ProtocolID.M2C_Government;
		}

		public static M2C_Government Load(byte[] UnpackData)
		{
			M2C_Government m2C_Government = new M2C_Government();
			m2C_Government.Unpack(UnpackData);
			return m2C_Government;
		}

		public static M2C_Government Load(string p)
		{
			M2C_Government m2C_Government = new M2C_Government();
			m2C_Government.Parse(p);
			return m2C_Government;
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
			packer.PackArray(this.governmentlist);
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
			// The element type given here must match what PackArray wrote for governmentlist.
			this.governmentlist = Unpacker.GetArray_ProtocolBase<DB_GOVERNMENT_DATA>();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// The whole array becomes one text item followed by a comma.
			text = text + ProtocolBase.ArrayToString(this.governmentlist) + ",";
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
			// Being an out parameter, governmentlist is reassigned whenever ParseArray returns
			// normally, which happens for every non-empty p, even after a failed base parse.
			return ProtocolBase.ParseArray<DB_GOVERNMENT_DATA>(ref p, out this.governmentlist);
		}
	}
}
