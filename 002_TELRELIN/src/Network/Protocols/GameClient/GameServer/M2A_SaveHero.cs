/*
 * Carries an array of DB_HERO_DATA records and converts it to bytes and to a comma-separated text
 * form and back. The array follows the base members in both the byte layout and the text. The
 * reading methods replace the whole array each time rather than adding to it.
 */
using System;
using TELRELIN.Cryptology;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// M2A_SaveHero
	/// </summary>
	public class M2A_SaveHero : ProtocolBase
	{
		/// <summary>
		/// Starts as an empty array, so a fresh message packs and prints with zero heroes.
		/// </summary>
		public DB_HERO_DATA[] SaveHeroS = new DB_HERO_DATA[0];
			
		public M2A_SaveHero()
		{
			ID = ProtocolID.M2A_SaveHero;
		}
		
		public static M2A_SaveHero Load(byte[] UnpackData)
		{
			M2A_SaveHero Object = new M2A_SaveHero();
			
			Object.Unpack(UnpackData);
			
			return Object;
		}
		
		public static M2A_SaveHero Load(string p)
		{
			M2A_SaveHero Object = new M2A_SaveHero();
			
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
			// PackArray writes the elements here, and UnpackMembers reads them back with
			// GetArray_ProtocolBase from the same position.
			packer.PackArray(SaveHeroS);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
			UnpackMembers(ref Unpacker);
			
			// Marks where the message ended in UnpackData, after the last hero record.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			SaveHeroS = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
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

			// The array text is followed by a comma, like every other field.
			Result = Result + ArrayToString(SaveHeroS) + "," ;

			return Result;
		}
		
		public override bool DefaultParse (ref string p)
		{
			if(p == string.Empty)
				return true;			
			
			// A leading brace marks a base block; p skips past its closing "}," only when the base
			// parse succeeds and that marker is found.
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

			// The out parameter means SaveHeroS is reassigned every time this line runs, even when
			// parsing fails.
			if(false == ParseArray< DB_HERO_DATA >(ref p, out SaveHeroS))
				return false;
			
			return true;
		}

		#endregion
	}

}
