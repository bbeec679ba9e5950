/*
 * Pairs a 64-bit login_id with one ExploreCmd and converts the pair to bytes and to a
 * comma-separated text form and back. Its field layout matches A2M_ExploreCmd: base members,
 * login_id, then the nested command packed with the flag false. The text holds login_id in hex
 * followed by the command's own text in braces. Pack and unpack, and print and parse, each walk
 * the fields in the same order, so a change on one side needs the matching change on the other.
 */
using System;
using TELRELIN.Cryptology;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// M2A_ExploreCmd
	/// </summary>
	public class M2A_ExploreCmd : ProtocolBase
	{
		public long login_id;
		/// <summary>
		/// Null by default, and it must be assigned before DefaultToString runs, because that
		/// method calls ToString on it.
		/// </summary>
		public TELRELIN.Network.Protocols.GameClient.GameServer.ExploreCmd aAdvCmd;
			
		public M2A_ExploreCmd()
		{
			ID = ProtocolID.M2A_ExploreCmd;
		}
		
		public static M2A_ExploreCmd Load(byte[] UnpackData)
		{
			M2A_ExploreCmd Object = new M2A_ExploreCmd();
			
			Object.Unpack(UnpackData);
			
			return Object;
		}
		
		public static M2A_ExploreCmd Load(string p)
		{
			M2A_ExploreCmd Object = new M2A_ExploreCmd();
			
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
			// With packID true, the ID leads the buffer as a 32-bit unsigned value ahead of the
			// members.
			Data = Packer.GetBuffer();
			
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			packer.Pack_int64(login_id);
			packer.PackProtocolBase(aAdvCmd, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
			UnpackMembers(ref Unpacker);
			
			// The unpacker's position after the nested command marks where this message ended.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			login_id = Unpacker.Get_int64();
			aAdvCmd = Unpacker.GetProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.ExploreCmd>(false);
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

			// Hex formatting shows the two's-complement bits, so a login_id of -1 prints as
			// ffffffffffffffff.
			Result = Result + login_id.ToString("x") + "," ;
			Result = Result + "{" + aAdvCmd.ToString () + "}," ;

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
					// The base parse moved str past the base fields, so this finds the "}," that
					// closes the base block; if it is absent, p still starts with the brace.
					int Index = str.IndexOf("},");
					if(Index >= 0)
					{
						p = str.Substring(Index + 2);
					}
				}
			}

			if(false == ParseLong(ref p, ref login_id))
				return false;
			// ParseProtocol assigns aAdvCmd through out, so the earlier value is replaced even
			// when parsing fails.
			if(false == ParseProtocol< TELRELIN.Network.Protocols.GameClient.GameServer.ExploreCmd >(ref p, out aAdvCmd))
				return false;
			
			return true;
		}

		#endregion
	}

}
