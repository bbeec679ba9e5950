/*
 * Sends the items obtained from finishing an explore as two arrays, item ids and their counts, and
 * converts them to bytes and to a comma-separated text form and back. Both arrays follow the base
 * members, ids first and counts second, in bytes and in text. Unpacking and parsing replace both
 * arrays.
 */
using System;
using TELRELIN.Cryptology;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// M2C_ExploreFinish
	/// </summary>
	public class M2C_ExploreFinish : ProtocolBase
	{
		/// <summary>
		/// Starts empty, so a fresh message packs with no items.
		/// </summary>
		public uint[] GetItemID = new uint[0];
		/// <summary>
		/// Nothing here checks that this array's length matches GetItemID's.
		/// </summary>
		public int[] GetItemNum = new int[0];
			
		public M2C_ExploreFinish()
		{
			ID = ProtocolID.M2C_ExploreFinish;
		}
		
		public static M2C_ExploreFinish Load(byte[] UnpackData)
		{
			M2C_ExploreFinish Object = new M2C_ExploreFinish();
			
			Object.Unpack(UnpackData);
			
			return Object;
		}
		
		public static M2C_ExploreFinish Load(string p)
		{
			M2C_ExploreFinish Object = new M2C_ExploreFinish();
			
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
			packer.PackArray(GetItemID);
			// Ids come before counts, and UnpackMembers reads the uint array and then the int
			// array in that order.
			packer.PackArray(GetItemNum);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
			UnpackMembers(ref Unpacker);
			
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			GetItemID = Unpacker.GetArray_uint32();
			GetItemNum = Unpacker.GetArray_int32();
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

			Result = Result + ArrayToString(GetItemID) + "," ;
			// Each array's text is followed by its own comma, so the two fields stay separate in
			// order.
			Result = Result + ArrayToString(GetItemNum) + "," ;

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

			// The type of the out field picks the element type, so this call reads uint values and
			// the next one reads int values.
			if(false == ParseArray(ref p, out GetItemID))
				return false;
			// If the counts fail to parse, GetItemID has already been replaced by the parsed ids.
			if(false == ParseArray(ref p, out GetItemNum))
				return false;
			
			return true;
		}

		#endregion
	}

}
