/*
 * Carries an array of DB_EXPLORE_DATA records and converts it to bytes and to a comma-separated
 * text form and back, with the same layout as M2A_UpdateExploreData. The array follows the base
 * members in both forms. Unpacking and parsing replace the array as a whole.
 */
using System;
using TELRELIN.Cryptology;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// M2C_UpdateExploreData
	/// </summary>
	public class M2C_UpdateExploreData : ProtocolBase
	{
		/// <summary>
		/// Starts empty, so an unfilled message sends zero records.
		/// </summary>
		public DB_EXPLORE_DATA[] ExploreDataS = new DB_EXPLORE_DATA[0];
			
		public M2C_UpdateExploreData()
		{
			ID = ProtocolID.M2C_UpdateExploreData;
		}
		
		public static M2C_UpdateExploreData Load(byte[] UnpackData)
		{
			M2C_UpdateExploreData Object = new M2C_UpdateExploreData();
			
			Object.Unpack(UnpackData);
			
			return Object;
		}
		
		public static M2C_UpdateExploreData Load(string p)
		{
			M2C_UpdateExploreData Object = new M2C_UpdateExploreData();
			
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
			// PackArray writes the records here, and UnpackMembers reads them with
			// GetArray_ProtocolBase from the same place.
			packer.PackArray(ExploreDataS);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
			UnpackMembers(ref Unpacker);
			
			// UnpackedIndex marks the end of the last record within UnpackData.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			ExploreDataS = Unpacker.GetArray_ProtocolBase<DB_EXPLORE_DATA>();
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

			// The array's text ends with a comma, like every other field.
			Result = Result + ArrayToString(ExploreDataS) + "," ;

			return Result;
		}
		
		public override bool DefaultParse (ref string p)
		{
			if(p == string.Empty)
				return true;			
			
			// A leading brace marks the base block; p moves past its "}," only when the base parse
			// succeeds and the marker is found.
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

			// ExploreDataS is assigned through out, so it is overwritten here even on failure.
			if(false == ParseArray< DB_EXPLORE_DATA >(ref p, out ExploreDataS))
				return false;
			
			return true;
		}

		#endregion
	}

}
