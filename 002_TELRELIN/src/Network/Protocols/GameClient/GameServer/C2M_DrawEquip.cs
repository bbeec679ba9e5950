/*
 * Carries an equipment draw request made of a DrawEquipType byte and ItemUid, with the Colume enum
 * naming draw types and GrowUpFormula naming growth formulas. DefaultPack and DefaultUnpack move
 * the fields as binary through PackMembers and UnpackMembers, and DefaultToString and DefaultParse
 * move them as comma-separated hex text. Every form writes the base part first and then
 * DrawEquipType before ItemUid, which is the reverse of the draw card request, so the two layouts
 * cannot be shared.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 协议
	/// </summary>
	public class C2M_DrawEquip : ProtocolBase
	{
/// <summary>
/// Members run from EQUIPID at 0 to COUNT at 11. The names after COUNT repeat earlier values; for
/// example, EQUIP_DRAW_11_REP equals REPUTATIONTENDRAW, which is 7.
/// </summary>
public enum Colume
{
		EQUIPID,
		RANK,
		SELLTYPE,
		POINTONEDRAW,
		POINTTENDRAW,
		POINTTENDRAW_ADD,
		REPUTATIONONEDRAW,
		REPUTATIONTENDRAW,
		FIRSTDRAW,
		SPECIAL_ONE_DRAW,
		SPECIAL_TEN_DRAW,
		COUNT,
		// The draw types under the names that MakeItemWnd uses.
		EQUIP_DRAW_1_POINT = POINTONEDRAW, EQUIP_DRAW_11_POINT = POINTTENDRAW, EQUIP_DRAW_1_REP = REPUTATIONONEDRAW,
		EQUIP_DRAW_11_REP = REPUTATIONTENDRAW, EQUIP_DRAW_GREAT_1_POINT = SPECIAL_ONE_DRAW, EQUIP_DRAW_GREAT_10_POINT = SPECIAL_TEN_DRAW,
};

		/// <summary>The equipment growth formulas (_EQUIPDATA_.cGrowUpFormula, from 1) in pairs per profession.</summary>
		public enum GrowUpFormula : byte
		{
			/// <summary>
			/// Counting from SABER at 1 puts each base formula on an odd value and its _DEF partner
			/// on the next even one, so ARCHER is 11 and ARCHER_DEF is 12. The value 0 has no name.
			/// </summary>
			SABER = 1, SABER_DEF, RIDER, RIDER_DEF, WIZARD, WIZARD_DEF, GOD, GOD_DEF, VIRGIN, VIRGIN_DEF, ARCHER, ARCHER_DEF
		}

		public byte DrawEquipType;
		public long ItemUid;
        public C2M_DrawEquip()
		{
			ID = (ProtocolID)ProtocolID.C2M_DrawEquip;
		}

		public static C2M_DrawEquip Load(byte[] UnpackData)
		{
			var protocol = new C2M_DrawEquip();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		public static C2M_DrawEquip Load(string p)
		{
			var protocol = new C2M_DrawEquip();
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

			packer.Pack_byte(DrawEquipType);
			packer.Pack_int64(ItemUid);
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
            
			DrawEquipType = Unpacker.Get_byte();
			// Reads must mirror PackMembers exactly. Swapping these two lines would take the type
			// byte as part of the uid.
			ItemUid = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			var content = base.DefaultToString();
			if(content != string.Empty)
			{
			    content = "{" + content + "},";
			}
			content += DrawEquipType.ToString("x") + ",";
			content += ItemUid.ToString("x") + ",";
			return content;
		}

		public override bool DefaultParse(ref string p)
		{
	        // Empty text counts as a successful parse with no fields changed.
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
            if (!ParseByte(ref p, ref DrawEquipType)){ return false; }
            if (!ParseLong(ref p, ref ItemUid)){ return false; }
			return true;
		}
    }
}
