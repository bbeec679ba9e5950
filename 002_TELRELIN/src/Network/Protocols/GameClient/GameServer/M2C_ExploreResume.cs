/*
 * Carries a reply holding one nested M2C_SelfData message. PackMembers writes it with
 * PackProtocolBase after the base part, and UnpackMembers reads it back with GetProtocolBase using
 * the same false flag. The text form wraps it in braces followed by a comma.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 协议
	/// </summary>
	public class M2C_ExploreResume : ProtocolBase
	{
		/// <summary>
		/// SelfData is null until set or unpacked. DefaultToString calls ToString on it, so it must
		/// be assigned before the message is printed.
		/// </summary>
		public M2C_SelfData SelfData;

		public M2C_ExploreResume()
		{
			ID = (ProtocolID)ProtocolID.M2C_ExploreResume;
		}

		public static M2C_ExploreResume Load(byte[] UnpackData)
		{
			var protocol = new M2C_ExploreResume();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		public static M2C_ExploreResume Load(string p)
		{
			var protocol = new M2C_ExploreResume();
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

			packer.PackProtocolBase(SelfData, false);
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

			SelfData = Unpacker.GetProtocolBase<M2C_SelfData>(false);
		}

		public override string DefaultToString()
		{
			var content = base.DefaultToString();
			if(content != string.Empty)
			{
			    content = "{" + content + "},";
			}
			// This is the only field text, so the whole output is "{base},{selfdata}," or just
			// "{selfdata}," when the base part is empty.
			content += "{" + SelfData.ToString() + "}" + ",";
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
            if (!ParseProtocol(ref p, out SelfData)){ return false; }
			return true;
		}
	}
}
