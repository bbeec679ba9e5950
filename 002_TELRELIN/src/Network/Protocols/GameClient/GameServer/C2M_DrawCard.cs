/*
 * Carries a draw request made of ItemUid and a DrawType byte, and lists draw types in the Colume
 * enum. The fields travel in two forms. DefaultPack and DefaultUnpack build or read binary data
 * through PackMembers and UnpackMembers, while DefaultToString and DefaultParse build or read
 * comma-separated hex text. Each form puts the base class part first, then ItemUid, then DrawType,
 * and reading only works in that same order.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 协议
	/// </summary>
	public class C2M_DrawCard : ProtocolBase
	{
/// <summary>
/// Members count up from HEROID at 0, so COUNT is 21. The names after COUNT reuse earlier values:
/// ONECOMMON and ElvesNormal both equal POINTONEDRAW, which is 6, so turning 6 back into a name may
/// give any one of them.
/// </summary>
public enum Colume
{
		HEROID,
		RANK,
		EQUIPID,
		FIRSTDRAW,
		FREEONEDRAW,
		FREETENDRAW,
		POINTONEDRAW,
		POINTTENDRAW,
		POINTTENDRAW_ADD,
		SPECIAL_1_ONEDRAW,
		SPECIAL_1_TENDRAW,
		SPECIAL_1_TENDRAWADD,
		SPECIAL_2_ONEDRAW,
		SPECIAL_2_TENDRAW,
		SPECIAL_2_TENDRAWADD,
		SPECIAL_3_ONEDRAW,
		SPECIAL_3_TENDRAW,
		SPECIAL_3_TENDRAWADD,
		SPECIAL_4_ONEDRAW,
		SPECIAL_4_TENDRAW,
		SPECIAL_4_TENDRAWADD,
		COUNT,
		// The draw types under the names that MakeHeroWnd (by price) and MakeHeroAnim (by machine) use.
		ONECOMMON = POINTONEDRAW, TENCOMMON = POINTTENDRAW, ONEUNCOMMON = FREEONEDRAW, TENUNCOMMON = FREETENDRAW,
		ONERARE = SPECIAL_1_ONEDRAW, TENRARE = SPECIAL_1_TENDRAW,
		ElvesNormal = POINTONEDRAW, ElvesFriendShip = POINTTENDRAW, FriendNormal = FREEONEDRAW, FriendFriendShip = FREETENDRAW,
		StarNormal = SPECIAL_1_ONEDRAW, StarFriendShip = SPECIAL_1_TENDRAW,
};

		public long ItemUid;
		public byte DrawType;

		public C2M_DrawCard()
		{
			ID = (ProtocolID)ProtocolID.C2M_DrawCard;
		}

		public static C2M_DrawCard Load(byte[] UnpackData)
		{
			var protocol = new C2M_DrawCard();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		public static C2M_DrawCard Load(string p)
		{
			var protocol = new C2M_DrawCard();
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

			packer.Pack_int64(ItemUid);
			packer.Pack_byte(DrawType);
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

			ItemUid = Unpacker.Get_int64();
			DrawType = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			var content = base.DefaultToString();
			if(content != string.Empty)
			{
			    content = "{" + content + "},";
			}
			// Each value is written in lowercase hex with a trailing comma, after any "{base},"
			// prefix. For example, ItemUid 255 and DrawType 3 give "ff,3,".
			content += ItemUid.ToString("x") + ",";
			content += DrawType.ToString("x") + ",";
			return content;
		}

		public override bool DefaultParse(ref string p)
		{
	        // An empty string counts as a successful parse and leaves both fields as they were.
	        if(p == string.Empty){ return true; }
			if(p[0] == '{')
			{
			    string sub = p.Substring(1);
			    if(base.DefaultParse(ref sub))
			    {
                    // sub is passed by ref, so this search runs on whatever the base parse left of
                    // it. The text after the first "}," becomes the rest to parse.
                    int index = sub.IndexOf("},");
                    if (index >= 0){ p = sub.Substring(index + 2); }
			    }
			}
            if (!ParseLong(ref p, ref ItemUid)){ return false; }
            if (!ParseByte(ref p, ref DrawType)){ return false; }
			return true;
		}
	}
}
