/*
 * Describes one battle buff as a message that can be packed to bytes, unpacked from them, written
 * as comma-separated text and parsed back, through the hooks ProtocolBase lets it override. The
 * two Load overloads build an instance and fill it from bytes or from text. All four member codecs
 * walk the fields in one order, in which vFirstPos comes after fTimeLeft rather than at its
 * declared place. Any field that is added or moved must change the same way in all four.
 */
using SDK.Lib;
using System;
using TELRELIN.Network.Protocols.GameClient.Shared;
using LuaInterface;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 战斗-Buff广播
	/// </summary>
	public class BattleSendBuff : ProtocolBase 
	{
		public byte cKey;
		public byte eEffect;
		public byte eBuffType;
		public float fContinueTime;
		/// <summary>
		/// Starts as a (0,0) vector so PackMembers and DefaultToString, which both call into it,
		/// have an object before an unpack or parse replaces it.
		/// </summary>
		public fVector2 vFirstPos = new fVector2(0,0);
		public int iEffectAdd;
		public float fEffectScale;
		public float fEffectProbability;
		public byte eClearBuffType;
		public int iEffectTotal;
		public float fTriggerTime;
		public float fTimeLeft;
		public float moveX;
		public float moveY;
		
		public BattleSendBuff()
		{
			ID = ProtocolID.BattleSendBuff;
		}
		
		public static BattleSendBuff Load (byte[] UnpackData)
		{
			BattleSendBuff __Protocol__ = new BattleSendBuff ();
			
			__Protocol__.Unpack(UnpackData);
			
			return __Protocol__;
		}
		
		public static BattleSendBuff Load (string p)
		{
			BattleSendBuff __Protocol__ = new BattleSendBuff ();
			
			__Protocol__.Parse(p);
			
			return __Protocol__;
		}
		
		/// <summary>
		/// With packID true the ID goes first as an unsigned 32-bit value, so the receiving side
		/// must call DefaultUnpack with the same flag to stay aligned; the finished bytes are kept
		/// in Data.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker __packer__ = new BinaryPacker ();
			
			if (packID)
				__packer__.PackU32 ((uint)ID);
			
			PackMembers(ref __packer__);
			
			Data = __packer__.GetBuffer ();
		}
		
		/// <summary>
		/// Base members are written before this class's own; the vector is packed with the false
		/// flag, matching GetProtocolBase&lt;fVector2&gt;(false) in UnpackMembers.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			
			packer.Pack_byte(cKey);
			packer.Pack_byte(eEffect);
			packer.Pack_byte(eBuffType);
			packer.Pack_single(fContinueTime);
			packer.Pack_int32(iEffectAdd);
			packer.Pack_single(fEffectScale);
			packer.Pack_single(fEffectProbability);
			packer.Pack_byte(eClearBuffType);
			packer.Pack_int32(iEffectTotal);
			packer.Pack_single(fTriggerTime);
			packer.Pack_single(fTimeLeft);
			packer.PackProtocolBase((ProtocolBase)vFirstPos,false);
			packer.Pack_single(moveX);
			packer.Pack_single(moveY);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker __Unpacker__ = new BinaryUnpacker (UnpackData);
			
			if (unpackID)
				ID = (ProtocolID)__Unpacker__.GetU32 ();
			
			UnpackMembers(ref __Unpacker__);
			
			// Keeps the reader's position after the last field read.
			UnpackedIndex = __Unpacker__.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			
			cKey = Unpacker.Get_byte();
			eEffect = Unpacker.Get_byte();
			eBuffType = Unpacker.Get_byte();
			fContinueTime = Unpacker.Get_single();
			iEffectAdd = Unpacker.Get_int32();
			fEffectScale = Unpacker.Get_single();
			fEffectProbability = Unpacker.Get_single();
			eClearBuffType = Unpacker.Get_byte();
			iEffectTotal = Unpacker.Get_int32();
			fTriggerTime = Unpacker.Get_single();
			fTimeLeft = Unpacker.Get_single();
			vFirstPos = Unpacker.GetProtocolBase<fVector2>(false);
			moveX = Unpacker.Get_single();
			moveY = Unpacker.Get_single();
		}

		/// <summary>
		/// A non-empty base part is wrapped in braces, integers are lowercase hex (eEffect 26 gives
		/// "1a"), floats use the invariant culture, the vector is braced, and every value, the last
		/// included, ends in a comma.
		/// </summary>
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			
			if (text != string.Empty)
				text = "{" + text + "}" + ",";
			
			text += cKey.ToString("x") + ",";
			text += eEffect.ToString("x") + ",";
			text += eBuffType.ToString("x") + ",";
			text += fContinueTime.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
			text += iEffectAdd.ToString("x") + ",";
			text += fEffectScale.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
			text += fEffectProbability.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
			text += eClearBuffType.ToString("x") + ",";
			text += iEffectTotal.ToString("x") + ",";
			text += fTriggerTime.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
			text += fTimeLeft.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
			text += "{" + vFirstPos.ToString() + "}" + ",";
			text += moveX.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
			text += moveY.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
			
			return text;
		}
		
		/// <summary>
		/// Empty text succeeds and changes nothing. A leading brace marks a base part, which is
		/// parsed from the text after the brace; p moves past the following "}," only when that
		/// parse succeeds and the marker is found. Fields are then read in wire order, and the
		/// first failed read returns false with the earlier fields already overwritten.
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
			
			if(!ParseByte(ref p,ref cKey)) return false;
			if(!ParseByte(ref p,ref eEffect)) return false;
			if(!ParseByte(ref p,ref eBuffType)) return false;
			if(!ParseFloat(ref p,ref fContinueTime)) return false;
			if(!ParseInt(ref p,ref iEffectAdd)) return false;
			if(!ParseFloat(ref p,ref fEffectScale)) return false;
			if(!ParseFloat(ref p,ref fEffectProbability)) return false;
			if(!ParseByte(ref p,ref eClearBuffType)) return false;
			if(!ParseInt(ref p,ref iEffectTotal)) return false;
			if(!ParseFloat(ref p,ref fTriggerTime)) return false;
			if(!ParseFloat(ref p,ref fTimeLeft)) return false;
			if(!ParseProtocol<fVector2>(ref p,out vFirstPos)) return false;
			if(!ParseFloat(ref p,ref moveX)) return false;
			if(!ParseFloat(ref p,ref moveY)) return false;
			
			return true;
		}
	}
}
