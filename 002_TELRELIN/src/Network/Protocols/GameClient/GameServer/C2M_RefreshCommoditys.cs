/*
 * Defines a message with no fields of its own. Its bytes are the optional ID plus whatever the
 * base class packs, and its text is only the optional braced base block. It still overrides every
 * pack, unpack, print and parse hook, so it goes through the same call path as the other messages.
 */
using System;
using TELRELIN.Cryptology;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// C2M_RefreshCommoditys
	/// </summary>
	public class C2M_RefreshCommoditys : ProtocolBase
	{
		public C2M_RefreshCommoditys()
		{
			ID = ProtocolID.C2M_RefreshCommoditys;
		}
		
		public static C2M_RefreshCommoditys Load(byte[] UnpackData)
		{
			C2M_RefreshCommoditys Object = new C2M_RefreshCommoditys();
			
			Object.Unpack(UnpackData);
			
			return Object;
		}
		
		public static C2M_RefreshCommoditys Load(string p)
		{
			C2M_RefreshCommoditys Object = new C2M_RefreshCommoditys();
			
			Object.Parse(p);
			
			return Object;
		}

		#region packing and unpacking

		public override void DefaultPack(bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();
			if(packID)
			{
				Packer.PackU32((uint)(ID));
			}
			
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
			
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Only base members are written, so when packID is false and the base writes nothing,
			// the buffer is empty.
			base.PackMembers (ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
			UnpackMembers(ref Unpacker);
			
			// UnpackedIndex ends just after the ID and base members, since nothing else is read.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
		}

		#endregion

		#region ToString and Parse
		
		public override string DefaultToString ()
		{
			string Result = base.DefaultToString ();
			
			if(Result != string.Empty)
			{
				Result = "{" + Result + "}," ;
			}

			// Returns an empty string when the base text is empty.
			return Result;
		}
		
		public override bool DefaultParse (ref string p)
		{
			if(p == string.Empty)
				return true;			
			
			if(p[0] == '{')
			{
				string str = p.Substring(1);
				if(base.DefaultParse(ref str))
				{
					int Index = str.IndexOf("},");
					if(Index >= 0)
					{
						p = str.Substring(Index + 2);
					}
				}
			}

			// Always returns true: text after the base block is ignored, and a failed base parse
			// is not reported.
			return true;
		}

		#endregion
	}

}
