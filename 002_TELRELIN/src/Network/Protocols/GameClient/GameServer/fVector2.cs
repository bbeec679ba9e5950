/*
 * Holds a two-dimensional float point that is also a message with binary and text codecs, like the
 * records that embed it. Besides the codecs it offers a copy, an exact comparison, and static
 * helpers for distance, slope, interpolation, scaling, addition and subtraction. The helpers that
 * produce vectors return new objects and leave their inputs unchanged.
 */
using SDK.Lib;
using System;
using TELRELIN.Network.Protocols.GameClient.Shared;
using LuaInterface;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 坐标
	/// </summary>
	public class fVector2 : ProtocolBase
	{
		public float fX;
		public float fY;
		
		public fVector2()
		{
			ID = ProtocolID.fVector2;
		}
		
		public fVector2(float x,float y)
		{
			fX = x;
			fY = y;
		}
		
		public static fVector2 Load (byte[] UnpackData)
		{
			fVector2 __Protocol__ = new fVector2 ();
			
			__Protocol__.Unpack(UnpackData);
			
			return __Protocol__;
		}
		
		public static fVector2 Load (string p)
		{
			fVector2 __Protocol__ = new fVector2 ();
			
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
		
		/// <summary>
		/// fX then fY, each as a single-precision value.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			
			packer.Pack_single(fX);
			packer.Pack_single(fY);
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
			
			fX = Unpacker.Get_single();
			fY = Unpacker.Get_single();
		}
		
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			
			if (text != string.Empty)
				text = "{" + text + "}" + ",";
			
			// Floats are written with the invariant culture, so a comma-decimal culture cannot
			// put "1,5" into the comma-separated text.
			text += fX.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
			text += fY.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
			
			return text;
		}
		
		/// <summary>
		/// Empty text succeeds with the coordinates untouched; a failed fX read returns false
		/// before fY is read.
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
			
			if(!ParseFloat(ref p,ref fX)) return false;
			if(!ParseFloat(ref p,ref fY)) return false;
			
			return true;
		}
		
		/// <summary>
		/// Returns a separate object, so changes to the copy leave this one as it was.
		/// </summary>
		public fVector2 Clone()
		{
			return new fVector2(fX,fY);
		}
		
		/// <summary>
		/// Compares exactly, with no tolerance, so values that differ only by rounding count as
		/// different; a null argument gives false.
		/// </summary>
		public bool IsEqual(fVector2 vPos)
		{
			if (vPos == null)
				return false;
			return vPos.fX == fX && vPos.fY == fY;
		}

		/// <summary>
		/// Euclidean distance: (0,0) to (3,4) gives 5.
		/// </summary>
		public static double Distance(fVector2 V1, fVector2 V2)
		{
			return System.Math.Sqrt(System.Math.Pow(V1.fX - V2.fX, 2) + System.Math.Pow(V1.fY - V2.fY, 2));
		}
		
		/// <summary>
		/// Slope dy/dx from vS to vT: (1,1) to (3,5) gives 4/2 = 2. Equal x values give infinity,
		/// or NaN if the y values are equal too, because double division does not throw.
		/// </summary>
		public static double Ascent(fVector2 vS, fVector2 vT)
		{
			return (double)(vT.fY-vS.fY)/(double)(vT.fX-vS.fX);
		}
		
		/// <summary>
		/// vS plus value times the step to vT: from (0,0) to (4,2) with 0.5 gives (2,1). value is
		/// not clamped, so 2 gives (8,4).
		/// </summary>
		public static fVector2 Lerp(fVector2 vS,fVector2 vT,float value)
		{
			return vS + Mult(vT - vS,value);
		}
		
		public static fVector2 Mult(fVector2 v1, float value)
		{
			return new fVector2(v1.fX * value, v1.fY * value);
		}
		
		public static fVector2 operator +(fVector2 v1, fVector2 v2)
		{
			return new fVector2(v1.fX + v2.fX, v1.fY + v2.fY);
		}

        public static fVector2 operator -(fVector2 v1, fVector2 v2)
        {
            return new fVector2(v1.fX - v2.fX, v1.fY - v2.fY);
        }
  

	}
}
