/*
 * Defines the explore command, a one-byte action code plus a 32-bit explore id, and a request that
 * carries an array of such commands. Both classes follow the same pattern. PackMembers and
 * UnpackMembers write and read fields in a fixed order after the base members. DefaultToString
 * writes the same fields as comma-separated hex after an optional braced base block, and
 * DefaultParse reads that text back in the same order. The request packs its array with PackArray
 * and reads it back with GetArray_ProtocolBase.
 */
using System;
using TELRELIN.Cryptology;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// ExploreCmd
	/// </summary>
	public class ExploreCmd : ProtocolBase
	{
		/// <summary>
		/// These are the codes meant for cType; None is 0 and the other four run 1 to 4 in the
		/// order listed.
		/// </summary>
		public enum Type : byte
		{
			None = 0,
			Start = 1,
			Speed = 2,
			Cancel = 3,
			Finish = 4,
		}
		/// <summary>
		/// Stored as a raw byte rather than Type, so any value from 0 to 255 round-trips, including
		/// ones with no Type name; cast it to Type to compare.
		/// </summary>
		public byte cType;
		/// <summary>
		/// Unsigned 32-bit; in text it appears in hex, so id 300 is written "12c,".
		/// </summary>
		public uint ExploreID;

		public ExploreCmd()
		{
			ID = ProtocolID.ExploreCmd;
		}
		
		public static ExploreCmd Load(byte[] UnpackData)
		{
			ExploreCmd Object = new ExploreCmd();
			
			Object.Unpack(UnpackData);
			
			return Object;
		}
		
		public static ExploreCmd Load(string p)
		{
			ExploreCmd Object = new ExploreCmd();
			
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
			packer.Pack_byte(cType);
			// cType goes first and ExploreID second, and UnpackMembers reads them in the same
			// order, so the two methods must change together.
			packer.Pack_uint32(ExploreID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
			UnpackMembers(ref Unpacker);
			
			// The unpacker's position after ExploreID marks where this command's bytes ended.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			cType = Unpacker.Get_byte();
			ExploreID = Unpacker.Get_uint32();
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

			// The byte is written in hex: Speed (2) gives "2,", and a value of 10 would give "a,".
			Result = Result + cType.ToString("x") + "," ;
			Result = Result + ExploreID.ToString("x") + "," ;

			return Result;
		}
		
		public override bool DefaultParse (ref string p)
		{
			if(p == string.Empty)
				return true;			
			
			// If the text opens with a brace, the base members are parsed from the rest; on
			// success p skips past the "}," that ends them, and otherwise p keeps the brace.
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

			// Reads the fields in the order DefaultToString wrote them; any failure returns false
			// at once and keeps the fields already read.
			if(false == ParseByte(ref p, ref cType))
				return false;
			if(false == ParseUInt(ref p, ref ExploreID))
				return false;
			
			return true;
		}

		#endregion
	}

	/// <summary>
	/// C2M_ExploreCmd
	/// </summary>
	public class C2M_ExploreCmd : ProtocolBase
	{
		/// <summary>ExploreCmd.Type under the names that ExploreWnd uses.</summary>
		public enum emType : byte { SendToExplore = ExploreCmd.Type.Start, Speeding = ExploreCmd.Type.Speed, EndExplore = ExploreCmd.Type.Finish }
		/// <summary>
		/// Starts as an empty array rather than null, so a fresh request can be packed or printed
		/// without setting it; unpacking and parsing replace the whole array.
		/// </summary>
		public ExploreCmd[] aExploreCmdS = new ExploreCmd[0];
			
		public C2M_ExploreCmd()
		{
			ID = ProtocolID.C2M_ExploreCmd;
		}
		
		public static C2M_ExploreCmd Load(byte[] UnpackData)
		{
			C2M_ExploreCmd Object = new C2M_ExploreCmd();
			
			Object.Unpack(UnpackData);
			
			return Object;
		}
		
		public static C2M_ExploreCmd Load(string p)
		{
			C2M_ExploreCmd Object = new C2M_ExploreCmd();
			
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
			// The array is the only member after the base ones; a request with no commands passes
			// an empty array to PackArray.
			packer.PackArray(aExploreCmdS);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
			UnpackMembers(ref Unpacker);
			
			// Marks where the request ended in UnpackData, after the last array element.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			aExploreCmdS = Unpacker.GetArray_ProtocolBase<ExploreCmd>();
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

			// ArrayToString builds the array's text, and a comma then ends it like any other
			// field.
			Result = Result + ArrayToString(aExploreCmdS) + "," ;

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

			// Because the array is passed as out, aExploreCmdS is reassigned every time this line
			// runs, even when parsing fails.
			if(false == ParseArray< ExploreCmd >(ref p, out aExploreCmdS))
				return false;
			
			return true;
		}

		#endregion
	}

}
