/*
 * Carries an equipment draw result: the DrawEquipType byte, an array of item records and an array
 * of equipment records. The binary pair PackMembers and UnpackMembers and the text pair
 * DefaultToString and DefaultParse use one order: base part, DrawEquipType, Items, DBEquips. Each
 * reader depends on that order. Unlike the request, there is no ItemUid here.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 协议
	/// </summary>
	public class M2C_DrawEquip : ProtocolBase
	{
		public byte DrawEquipType;
		/// <summary>
		/// Both arrays start empty rather than null, so a new instance has arrays to pack and
		/// print.
		/// </summary>
		public DB_ITEM_DATA[] Items = new DB_ITEM_DATA[0];
		public DB_EQUIP_DATA[] DBEquips = new DB_EQUIP_DATA[0];

		public M2C_DrawEquip()
		{
			ID = (ProtocolID)ProtocolID.M2C_DrawEquip;
		}

		public static M2C_DrawEquip Load(byte[] UnpackData)
		{
			var protocol = new M2C_DrawEquip();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		public static M2C_DrawEquip Load(string p)
		{
			var protocol = new M2C_DrawEquip();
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
			packer.PackArray(Items);
			packer.PackArray(DBEquips);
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
			// Items is read before DBEquips because PackMembers writes them in that order.
			Items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			DBEquips = Unpacker.GetArray_ProtocolBase<DB_EQUIP_DATA>();
		}

		public override string DefaultToString()
		{
			var content = base.DefaultToString();
			if(content != string.Empty)
			{
			    content = "{" + content + "},";
			}
			// DrawEquipType appears in hex, so type 10 prints as "a," before the two array texts.
			content += DrawEquipType.ToString("x") + ",";
			content += ArrayToString(Items) + ",";
			content += ArrayToString(DBEquips) + ",";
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
            // Parsing stops at the first field that fails, leaving the later fields as they were.
            if (!ParseByte(ref p, ref DrawEquipType)){ return false; }
            if (!ParseArray(ref p, out Items)){ return false; }
            if (!ParseArray(ref p, out DBEquips)){ return false; }
			return true;
		}
    }
}
