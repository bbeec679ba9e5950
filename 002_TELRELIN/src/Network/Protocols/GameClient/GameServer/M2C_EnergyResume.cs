/*
 * Carries a reply that bundles two other messages, an M2C_Resources and an M2C_UpdatePoint, nested
 * inside one body. PackMembers packs each with PackProtocolBase and a false flag, and
 * UnpackMembers reads them back with GetProtocolBase and the same flag, resources first. The text
 * form wraps each nested message in braces, in the same order.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 协议
	/// </summary>
	public class M2C_EnergyResume : ProtocolBase
	{
		/// <summary>
		/// Neither field is set on construction, so both are null until assigned or unpacked.
		/// DefaultToString needs both, because it calls ToString on each.
		/// </summary>
		public M2C_Resources resources;
		public M2C_UpdatePoint points;

		public M2C_EnergyResume()
		{
			ID = (ProtocolID)ProtocolID.M2C_EnergyResume;
		}

		public static M2C_EnergyResume Load(byte[] UnpackData)
		{
			var protocol = new M2C_EnergyResume();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		public static M2C_EnergyResume Load(string p)
		{
			var protocol = new M2C_EnergyResume();
			protocol.Parse(p);
			return protocol;
		}

		public override void DefaultPack(bool packID)
		{
			var packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
            base.PackMembers(ref packer);

			packer.PackProtocolBase(resources, false);
			packer.PackProtocolBase(points, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
            base.UnpackMembers(ref Unpacker);

			// Each nested message is read by its own type. Swapping these two lines would read the
			// point data into M2C_Resources.
			resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
			points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
		}

		public override string DefaultToString()
		{
			var content = base.DefaultToString();
			if(content != string.Empty)
			{
			    content = "{" + content + "},";
			}
			content += "{" + resources.ToString() + "}" + ",";
			content += "{" + points.ToString() + "}" + ",";
			return content;
		}

		public override bool DefaultParse(ref string p)
		{
	        if(p == string.Empty){ return true; }
			if(p[0] == '{')
			{
			    string sub = p.Substring(1);
			    if(base.DefaultParse(ref sub))
			    {
                    int index = sub.IndexOf("},");
                    if (index >= 0){ p = sub.Substring(index + 2); }
			    }
			}
            // resources must be parsed before points, matching the order in which DefaultToString
            // writes them.
            if (!ParseProtocol(ref p, out resources)){ return false; }
            if (!ParseProtocol(ref p, out points)){ return false; }
			return true;
		}
	}
}
