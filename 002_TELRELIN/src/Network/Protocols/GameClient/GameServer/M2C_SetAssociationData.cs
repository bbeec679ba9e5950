/*
 * Carries one DB_ASSOCIATION_DATA record as a nested message, and converts it to bytes and to a
 * comma-separated text form and back. The record follows the base members and is packed and read
 * with the flag false on both sides. In text it appears in braces after an optional braced base
 * block.
 */
using System;
using TELRELIN.Cryptology;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// M2C_SetAssociationData
	/// </summary>
	public class M2C_SetAssociationData : ProtocolBase
	{
		/// <summary>
		/// Created up front so a fresh message can be printed; unpacking and parsing replace this
		/// instance rather than filling it in.
		/// </summary>
		public DB_ASSOCIATION_DATA dbAssociationData = new DB_ASSOCIATION_DATA();
			
		public M2C_SetAssociationData()
		{
			ID = ProtocolID.M2C_SetAssociationData;
		}
		
		public static M2C_SetAssociationData Load(byte[] UnpackData)
		{
			M2C_SetAssociationData Object = new M2C_SetAssociationData();
			
			Object.Unpack(UnpackData);
			
			return Object;
		}
		
		public static M2C_SetAssociationData Load(string p)
		{
			M2C_SetAssociationData Object = new M2C_SetAssociationData();
			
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
			base.PackMembers (ref packer);
			// The false flag matches the one that GetProtocolBase receives on reading, so both
			// sides agree on the nested layout.
			packer.PackProtocolBase(dbAssociationData, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
			UnpackMembers(ref Unpacker);
			
			// The unpacker's position after the nested record marks where this message ended.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			dbAssociationData = Unpacker.GetProtocolBase<DB_ASSOCIATION_DATA>(false);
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

			// The record's own text goes inside braces, followed by a comma.
			Result = Result + "{" + dbAssociationData.ToString () + "}," ;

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

			// ParseProtocol assigns dbAssociationData through out, so the default instance is
			// replaced even when parsing fails.
			if(false == ParseProtocol< DB_ASSOCIATION_DATA >(ref p, out dbAssociationData))
				return false;
			
			return true;
		}

		#endregion
	}

}
