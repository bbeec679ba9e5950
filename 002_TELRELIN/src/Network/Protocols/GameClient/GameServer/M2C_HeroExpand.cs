/*
 * Carries a reply with two numbers, the 64-bit lPoint and the 32-bit nLimitAdd. PackMembers writes
 * lPoint before nLimitAdd and UnpackMembers reads them in that order, as do DefaultToString and
 * DefaultParse for the text form.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 协议
	/// </summary>
	public class M2C_HeroExpand : ProtocolBase
	{
		public long lPoint;
		public int nLimitAdd;

		public M2C_HeroExpand()
		{
			ID = (ProtocolID)ProtocolID.M2C_HeroExpand;
		}

		public static M2C_HeroExpand Load(byte[] UnpackData)
		{
			var protocol = new M2C_HeroExpand();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		public static M2C_HeroExpand Load(string p)
		{
			var protocol = new M2C_HeroExpand();
			protocol.Parse(p);
			return protocol;
		}

		public override void DefaultPack(bool packID)
		{
			var packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
            base.PackMembers(ref packer);

			packer.Pack_int64(lPoint);
			// nLimitAdd is packed as 32 bits. Changing its type to long would need Pack_int64 here
			// and Get_int64 in UnpackMembers.
			packer.Pack_int32(nLimitAdd);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
            base.UnpackMembers(ref Unpacker);
            
			lPoint = Unpacker.Get_int64();
			nLimitAdd = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			var content = base.DefaultToString();
			if(content != string.Empty)
			{
			    content = "{" + content + "},";
			}
			// Both numbers print in lowercase hex, so lPoint 1000 and nLimitAdd 5 give "3e8,5,". A
			// negative value prints in two's complement, so nLimitAdd -1 gives "ffffffff".
			content += lPoint.ToString("x") + ",";
			content += nLimitAdd.ToString("x") + ",";
			return content;
		}

		public override bool DefaultParse(ref string p)
		{
	        if(p == string.Empty){ return true; }
			if(p[0] == '{')
			{
			    string sub = p.Substring(1);
			    if(base.DefaultParse(ref sub))
			    {
                    int index = sub.IndexOf("},");
                    if (index >= 0){ p = sub.Substring(index + 2); }
			    }
			}
            if (!ParseLong(ref p, ref lPoint)){ return false; }
            // ParseInt is used rather than ParseLong because nLimitAdd is an int. If lPoint fails
            // to parse, nLimitAdd is not read.
            if (!ParseInt(ref p, ref nLimitAdd)){ return false; }
			return true;
		}
	}
}
