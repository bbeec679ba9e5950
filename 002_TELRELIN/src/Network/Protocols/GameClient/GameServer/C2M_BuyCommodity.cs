/*
 * Carries one 32-bit commodity index as a message, converting it to bytes and to a comma-separated
 * text form and back. The index is written after any base members and read back from the same
 * position. The text form puts it in hex after an optional braced base block, so an index of 26
 * appears as "1a,".
 */
using System;
using TELRELIN.Cryptology;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// C2M_BuyCommodity
	/// </summary>
	public class C2M_BuyCommodity : ProtocolBase
	{
		/// <summary>
		/// The field is signed, so a negative value packs and unpacks unchanged; nothing here
		/// checks its range.
		/// </summary>
		public int nCommodityIndex;
			
		public C2M_BuyCommodity()
		{
			ID = ProtocolID.C2M_BuyCommodity;
		}
		
		public static C2M_BuyCommodity Load(byte[] UnpackData)
		{
			C2M_BuyCommodity Object = new C2M_BuyCommodity();
			
			Object.Unpack(UnpackData);
			
			return Object;
		}
		
		public static C2M_BuyCommodity Load(string p)
		{
			C2M_BuyCommodity Object = new C2M_BuyCommodity();
			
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
			// With packID false the buffer holds only the base members and the index.
			Data = Packer.GetBuffer();
			
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			packer.Pack_int32(nCommodityIndex);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
			UnpackMembers(ref Unpacker);
			
			// Records where this message's bytes ended within UnpackData.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			nCommodityIndex = Unpacker.Get_int32();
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

			Result = Result + nCommodityIndex.ToString("x") + "," ;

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

			// Reads the value that DefaultToString wrote in hex; a false result stops parsing
			// here.
			if(false == ParseInt(ref p, ref nCommodityIndex))
				return false;
			
			return true;
		}

		#endregion
	}

}
