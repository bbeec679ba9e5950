/*
 * Describes one hero's battle state as a message with the same four codecs as BattleSendBuff,
 * whose records it carries in an array. Load builds an instance from bytes or text, and
 * DefaultPack and DefaultUnpack put or read an optional leading 32-bit ID around the member
 * codecs. Here the wire order matches the declaration order. PackMembers, UnpackMembers,
 * DefaultToString and DefaultParse must keep that order in step.
 */
using SDK.Lib;
using System;
using TELRELIN.Network.Protocols.GameClient.Shared;
using LuaInterface;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 战斗-英雄信息
	/// </summary>
	public class BattleSendHero : ProtocolBase
	{
		public long lPlayerID;
		/// <summary>
		/// Starts empty rather than null so a newly built hero can be packed or turned into text
		/// before any unpack sets the name.
		/// </summary>
		public string lPlayerName = string.Empty;
		public long lHeroID;
		public uint uMonsterXID;
		public bool bIsBoss;
		public fVector2 vPos = new fVector2(0,0);
		public bool bLeft;
		public byte cHeroActType;
		public long lTargetHeroID;
		public fVector2 vTarPos = new fVector2(0,0);
		public int iMaxHP;
		public int iHP;
		public bool bDirectLeft;
		/// <summary>
		/// The nested records start as fresh objects so PackMembers and DefaultToString, which call
		/// into each, work on an instance that was never unpacked or parsed.
		/// </summary>
		public DB_HERO_DATA aDBHero = new DB_HERO_DATA();
		public DB_EQUIP_DATA aDBEquip = new DB_EQUIP_DATA();
		public bool bHide;
		/// <summary>
		/// An empty array stands for no buffs; unpacking and parsing assign a new array here rather
		/// than filling this one.
		/// </summary>
		public BattleSendBuff[] aBattleSendBuffs = new BattleSendBuff[0];
		public BattleSendPassive cBattleSendPassive = new BattleSendPassive();
		
		public BattleSendHero()
		{
			ID = ProtocolID.BattleSendHero;
		}
		
		public static BattleSendHero Load (byte[] UnpackData)
		{
			BattleSendHero __Protocol__ = new BattleSendHero ();
			
			__Protocol__.Unpack(UnpackData);
			
			return __Protocol__;
		}
		
		public static BattleSendHero Load (string p)
		{
			BattleSendHero __Protocol__ = new BattleSendHero ();
			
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
			
			packer.Pack_int64(lPlayerID);
			packer.Pack_string(lPlayerName);
			packer.Pack_int64(lHeroID);
			packer.Pack_uint32(uMonsterXID);
			packer.Pack_boolean(bIsBoss);
			packer.PackProtocolBase((ProtocolBase)vPos,false);
			packer.Pack_boolean(bLeft);
			packer.Pack_byte(cHeroActType);
			packer.Pack_int64(lTargetHeroID);
			packer.PackProtocolBase((ProtocolBase)vTarPos,false);
			packer.Pack_int32(iMaxHP);
			packer.Pack_int32(iHP);
			packer.Pack_boolean(bDirectLeft);
			// Nested records use the false flag here and in UnpackMembers, and the flag must stay
			// the same on both sides.
			packer.PackProtocolBase((ProtocolBase)aDBHero,false);
			packer.PackProtocolBase((ProtocolBase)aDBEquip,false);
			packer.Pack_boolean(bHide);
			// Array covariance lets BattleSendBuff[] pass as ProtocolBase[] with no copy;
			// UnpackMembers rebuilds the concrete type through
			// GetArray_ProtocolBase<BattleSendBuff>.
			packer.PackArray((ProtocolBase[])aBattleSendBuffs);
			packer.PackProtocolBase((ProtocolBase)cBattleSendPassive,false);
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
			
			lPlayerID = Unpacker.Get_int64();
			lPlayerName = Unpacker.Get_string();
			lHeroID = Unpacker.Get_int64();
			uMonsterXID = Unpacker.Get_uint32();
			bIsBoss = Unpacker.Get_boolean();
			vPos = Unpacker.GetProtocolBase<fVector2>(false);
			bLeft = Unpacker.Get_boolean();
			cHeroActType = Unpacker.Get_byte();
			lTargetHeroID = Unpacker.Get_int64();
			vTarPos = Unpacker.GetProtocolBase<fVector2>(false);
			iMaxHP = Unpacker.Get_int32();
			iHP = Unpacker.Get_int32();
			bDirectLeft = Unpacker.Get_boolean();
			aDBHero = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
			aDBEquip = Unpacker.GetProtocolBase<DB_EQUIP_DATA>(false);
			bHide = Unpacker.Get_boolean();
			aBattleSendBuffs = Unpacker.GetArray_ProtocolBase<BattleSendBuff>();
			cBattleSendPassive = Unpacker.GetProtocolBase<BattleSendPassive>(false);
		}

		/// <summary>
		/// Booleans become "1" or "0", and the 64-bit and 32-bit numbers become lowercase hex (iHP
		/// 300 gives "12c"). The name is written as it is, each nested record sits in braces, and
		/// the buff array goes through ArrayToString.
		/// </summary>
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			
			if (text != string.Empty)
				text = "{" + text + "}" + ",";
			
			text += lPlayerID.ToString("x") + ",";
			text += lPlayerName + ",";
			text += lHeroID.ToString("x") + ",";
			text += uMonsterXID.ToString("x") + ",";
			text += (bIsBoss == true ? "1" : "0") + ",";
			text += "{" + vPos.ToString() + "}" + ",";
			text += (bLeft == true ? "1" : "0") + ",";
			text += cHeroActType.ToString("x") + ",";
			text += lTargetHeroID.ToString("x") + ",";
			text += "{" + vTarPos.ToString() + "}" + ",";
			text += iMaxHP.ToString("x") + ",";
			text += iHP.ToString("x") + ",";
			text += (bDirectLeft == true ? "1" : "0") + ",";
			text += "{" + aDBHero.ToString() + "}" + ",";
			text += "{" + aDBEquip.ToString() + "}" + ",";
			text += (bHide == true ? "1" : "0") + ",";
			text += ArrayToString(aBattleSendBuffs) + ",";
			text += "{" + cBattleSendPassive.ToString() + "}" + ",";
			
			return text;
		}
		
		/// <summary>
		/// Reads fields in the same order DefaultToString writes them. ParseProtocol and ParseArray
		/// use out, so each nested member becomes a new object. The first failed read returns
		/// false, leaving the fields before it already changed.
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
			
			if(!ParseLong(ref p,ref lPlayerID)) return false;
			if(!ParseString(ref p,ref lPlayerName)) return false;
			if(!ParseLong(ref p,ref lHeroID)) return false;
			if(!ParseUInt(ref p,ref uMonsterXID)) return false;
			if(!ParseBool(ref p,ref bIsBoss)) return false;
			if(!ParseProtocol<fVector2>(ref p,out vPos)) return false;
			if(!ParseBool(ref p,ref bLeft)) return false;
			if(!ParseByte(ref p,ref cHeroActType)) return false;
			if(!ParseLong(ref p,ref lTargetHeroID)) return false;
			if(!ParseProtocol<fVector2>(ref p,out vTarPos)) return false;
			if(!ParseInt(ref p,ref iMaxHP)) return false;
			if(!ParseInt(ref p,ref iHP)) return false;
			if(!ParseBool(ref p,ref bDirectLeft)) return false;
			if(!ParseProtocol<DB_HERO_DATA>(ref p,out aDBHero)) return false;
			if(!ParseProtocol<DB_EQUIP_DATA>(ref p,out aDBEquip)) return false;
			if(!ParseBool(ref p,ref bHide)) return false;
			if(!ParseArray<BattleSendBuff>(ref p,out aBattleSendBuffs)) return false;
			if(!ParseProtocol<BattleSendPassive>(ref p,out cBattleSendPassive)) return false;
			
			return true;
		}
	}
}
