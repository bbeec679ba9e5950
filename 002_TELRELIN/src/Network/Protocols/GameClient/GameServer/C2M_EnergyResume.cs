/*
 * Defines a request with no fields of its own, so its binary body and its text form hold only what
 * the base class writes after the optional 32-bit ID. DefaultPack and DefaultUnpack follow the
 * same pattern as the other messages. Any field added must be written in PackMembers and read in
 * UnpackMembers at the same position.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 协议
	/// </summary>
	public class C2M_EnergyResume : ProtocolBase
	{

		public C2M_EnergyResume()
		{
			ID = (ProtocolID)ProtocolID.C2M_EnergyResume;
		}

		public static C2M_EnergyResume Load(byte[] UnpackData)
		{
			var protocol = new C2M_EnergyResume();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		public static C2M_EnergyResume Load(string p)
		{
			var protocol = new C2M_EnergyResume();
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

		}

		public override string DefaultToString()
		{
			var content = base.DefaultToString();
			if(content != string.Empty)
			{
			    content = "{" + content + "},";
			}
			// With an empty base part this returns an empty string, which DefaultParse accepts.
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
			// Always succeeds, since there is no field that could fail to parse. A failed base
			// parse only leaves p unchanged.
			return true;
		}
	}
}
