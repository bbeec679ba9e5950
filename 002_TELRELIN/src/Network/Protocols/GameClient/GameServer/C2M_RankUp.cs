/*
 * Defines a message that carries one equipment UID, and a second message that carries a nested
 * equipment record and a result string. Both classes follow the same flow. Load makes an instance
 * from bytes or text, DefaultPack and DefaultUnpack add or read an optional leading 32-bit ID, and
 * the member codecs keep one field order for bytes and text.
 */
using SDK.Lib;
using System;
using TELRELIN.Network.Protocols.GameClient.Shared;
using LuaInterface;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 进化装备
	/// </summary>
	public class C2M_RankUpEquip : ProtocolBase 
	{
		public long lEquipUID;
		
		public C2M_RankUpEquip()
		{
			ID = ProtocolID.C2M_RankUpEquip;
		}
		
		public static C2M_RankUpEquip Load (byte[] UnpackData)
		{
			C2M_RankUpEquip __Protocol__ = new C2M_RankUpEquip ();
			
			__Protocol__.Unpack(UnpackData);
			
			return __Protocol__;
		}
		
		public static C2M_RankUpEquip Load (string p)
		{
			C2M_RankUpEquip __Protocol__ = new C2M_RankUpEquip ();
			
			__Protocol__.Parse(p);
			
			return __Protocol__;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker __packer__ = new BinaryPacker ();
			
			if (packID)
				__packer__.PackU32 ((uint)ID);
			
			PackMembers(ref __packer__);
			
			Data = __packer__.GetBuffer ();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			
			// This message holds only this 64-bit value after any base members.
			packer.Pack_int64(lEquipUID);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker __Unpacker__ = new BinaryUnpacker (UnpackData);
			
			if (unpackID)
				ID = (ProtocolID)__Unpacker__.GetU32 ();
			
			UnpackMembers(ref __Unpacker__);
			
			UnpackedIndex = __Unpacker__.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			
			lEquipUID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			
			if (text != string.Empty)
				text = "{" + text + "}" + ",";
			
			// lEquipUID 4096 is written as "1000,", lowercase hex with a trailing comma.
			text += lEquipUID.ToString("x") + ",";
			
			return text;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			
			if (p[0] == '{')
			{
				string sbod = p.Substring(1);
				
				if (base.DefaultParse(ref sbod))
				{
					int nSplit = sbod.IndexOf("},");
					
					if (nSplit >= 0)
					{
						p = sbod.Substring(nSplit + 2);
					}
				}
			}
			
			// Only one field follows the optional braced base part.
			if(!ParseLong(ref p,ref lEquipUID)) return false;
			
			return true;
		}
	}
	/// <summary>
	/// 进化装备返回
	/// </summary>
	public class M2C_RankUpEquip : ProtocolBase 
	{
		/// <summary>
		/// Starts as a fresh record so a message built in code can be packed or printed before
		/// Equip is assigned.
		/// </summary>
		public DB_EQUIP_DATA Equip = new DB_EQUIP_DATA();
		/// <summary>
		/// Has no initializer, so it stays null until it is set, unpacked or parsed; in
		/// DefaultToString a null adds nothing before the comma.
		/// </summary>
		public string pResultMessage;
		
		public M2C_RankUpEquip()
		{
			ID = ProtocolID.M2C_RankUpEquip;
		}
		
		public static M2C_RankUpEquip Load (byte[] UnpackData)
		{
			M2C_RankUpEquip __Protocol__ = new M2C_RankUpEquip ();
			
			__Protocol__.Unpack(UnpackData);
			
			return __Protocol__;
		}
		
		public static M2C_RankUpEquip Load (string p)
		{
			M2C_RankUpEquip __Protocol__ = new M2C_RankUpEquip ();
			
			__Protocol__.Parse(p);
			
			return __Protocol__;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker __packer__ = new BinaryPacker ();
			
			if (packID)
				__packer__.PackU32 ((uint)ID);
			
			PackMembers(ref __packer__);
			
			Data = __packer__.GetBuffer ();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			
			// The record comes first, then the string; UnpackMembers reads them back in that
			// order.
			packer.PackProtocolBase((ProtocolBase)Equip,false);
			packer.Pack_string(pResultMessage);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker __Unpacker__ = new BinaryUnpacker (UnpackData);
			
			if (unpackID)
				ID = (ProtocolID)__Unpacker__.GetU32 ();
			
			UnpackMembers(ref __Unpacker__);
			
			UnpackedIndex = __Unpacker__.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			
			Equip = Unpacker.GetProtocolBase<DB_EQUIP_DATA>(false);
			pResultMessage = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			
			if (text != string.Empty)
				text = "{" + text + "}" + ",";
			
			text += "{" + Equip.ToString() + "}" + ",";
			text += pResultMessage + ",";
			
			return text;
		}

		/// <summary>
		/// Equip is replaced through out before the string is read. When ParseString fails, the
		/// method returns false with the new record already in place.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			
			if (p[0] == '{')
			{
				string sbod = p.Substring(1);
				
				if (base.DefaultParse(ref sbod))
				{
					int nSplit = sbod.IndexOf("},");
					
					if (nSplit >= 0)
					{
						p = sbod.Substring(nSplit + 2);
					}
				}
			}
			
			if(!ParseProtocol<DB_EQUIP_DATA>(ref p,out Equip)) return false;
			if(!ParseString(ref p,ref pResultMessage)) return false;
			
			return true;
		}
	}
}
