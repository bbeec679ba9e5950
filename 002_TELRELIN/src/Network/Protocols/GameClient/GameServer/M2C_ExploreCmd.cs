/*
 * Reports the outcome of an explore command as two bytes, a result code and a type code, and
 * converts them to bytes and to text and back. The Result enum names the codes 0 to 11, but
 * cResult is a plain byte, so readers cast it to compare. cResult is written first and cType
 * second, in bytes and in text alike.
 */
using System;
using TELRELIN.Cryptology;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// M2C_ExploreCmd
	/// </summary>
	public class M2C_ExploreCmd : ProtocolBase
	{
		/// <summary>
		/// None is 0 and the rest run 1 to 11 in the order listed, so adding a code at the end
		/// keeps the existing numbers.
		/// </summary>
		public enum Result : byte
		{
			None = 0,
			ExploreIDError = 1,
			ExploreDataError = 2,
			NotEndYet = 3,
			ExploreStartSuccess = 4,
			ExploreSpeedSuccess = 5,
			ExploreCancelSuccess = 6,
			ExploreFinishSuccess = 7,
			ExploreDBDataError = 8,
			NotStartYet = 9,
			EndYet = 10,
			ExploreIDNotMatch = 11,
		}
		/// <summary>
		/// Holds a Result value as a raw byte, so codes outside the enum still round-trip.
		/// </summary>
		public byte cResult;
		/// <summary>
		/// A plain byte; nothing here ties it to a particular enum.
		/// </summary>
		public byte cType;
			
		public M2C_ExploreCmd()
		{
			ID = ProtocolID.M2C_ExploreCmd;
		}
		
		public static M2C_ExploreCmd Load(byte[] UnpackData)
		{
			M2C_ExploreCmd Object = new M2C_ExploreCmd();
			
			Object.Unpack(UnpackData);
			
			return Object;
		}
		
		public static M2C_ExploreCmd Load(string p)
		{
			M2C_ExploreCmd Object = new M2C_ExploreCmd();
			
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
			packer.Pack_byte(cResult);
			// cType follows cResult, and UnpackMembers reads them in this order.
			packer.Pack_byte(cType);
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
			cResult = Unpacker.Get_byte();
			cType = Unpacker.Get_byte();
		}

		#endregion

		#region ToString and Parse
		
		public override string DefaultToString ()
		{
			// Inside this method, Result names the local string, which hides the nested Result
			// enum.
			string Result = base.DefaultToString ();
			
			if(Result != string.Empty)
			{
				Result = "{" + Result + "}," ;
			}

			// Codes above 9 print as hex letters, so ExploreIDNotMatch (11) becomes "b,".
			Result = Result + cResult.ToString("x") + "," ;
			Result = Result + cType.ToString("x") + "," ;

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

			// Reads the two bytes in the order they were written; the first failure returns false
			// and leaves cType as it was.
			if(false == ParseByte(ref p, ref cResult))
				return false;
			if(false == ParseByte(ref p, ref cType))
				return false;
			
			return true;
		}

		#endregion
	}

}
