/*
 * Carries a draw result: the DrawType byte, six arrays of hero, hero book, item and equipment
 * records, one extra hero record, and a flag about it. PackMembers and UnpackMembers move these in
 * binary, and DefaultToString and DefaultParse move them as comma-separated text. All four use one
 * order: base part, DrawType, heros, HeroBookList, Items, ChangeItems, Repeatheros, DBEquips,
 * additionalDBHeroData, isAdditionalHeroReapeat. That order differs from the field declarations,
 * so any new field must go in the same spot in all four methods.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 协议
	/// </summary>
	public class M2C_DrawCard : ProtocolBase
	{
		/// <summary>
		/// The arrays start empty rather than null, and additionalDBHeroData starts as a new
		/// record. As a result, DefaultToString on a new instance has a non-null record to call
		/// ToString on.
		/// </summary>
		public DB_HERO_DATA[] heros = new DB_HERO_DATA[0];
		public DB_HEROBOOK_DATA[] HeroBookList = new DB_HEROBOOK_DATA[0];
		public DB_ITEM_DATA[] Items = new DB_ITEM_DATA[0];
		public DB_ITEM_DATA[] ChangeItems = new DB_ITEM_DATA[0];
		public DB_HERO_DATA[] Repeatheros = new DB_HERO_DATA[0];
		public DB_EQUIP_DATA[] DBEquips = new DB_EQUIP_DATA[0];
		public byte DrawType;
		public DB_HERO_DATA additionalDBHeroData = new DB_HERO_DATA();
		public bool isAdditionalHeroReapeat;

		public M2C_DrawCard()
		{
			ID = (ProtocolID)ProtocolID.M2C_DrawCard;
		}

		public static M2C_DrawCard Load(byte[] UnpackData)
		{
			var protocol = new M2C_DrawCard();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		public static M2C_DrawCard Load(string p)
		{
			var protocol = new M2C_DrawCard();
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

			packer.Pack_byte(DrawType);
			packer.PackArray(heros);
			packer.PackArray(HeroBookList);
			packer.PackArray(Items);
			packer.PackArray(ChangeItems);
			packer.PackArray(Repeatheros);
			packer.PackArray(DBEquips);
			// The nested record is packed with the same false flag that UnpackMembers passes to
			// GetProtocolBase, and both sides must agree.
			packer.PackProtocolBase(additionalDBHeroData, false);
			packer.Pack_boolean(isAdditionalHeroReapeat);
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
            
			DrawType = Unpacker.Get_byte();
			// Each array read replaces the current one, so values set before unpacking are lost.
			heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			HeroBookList = Unpacker.GetArray_ProtocolBase<DB_HEROBOOK_DATA>();
			Items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			ChangeItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			Repeatheros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			DBEquips = Unpacker.GetArray_ProtocolBase<DB_EQUIP_DATA>();
			additionalDBHeroData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
			isAdditionalHeroReapeat = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			var content = base.DefaultToString();
			if(content != string.Empty)
			{
			    content = "{" + content + "},";
			}
			content += DrawType.ToString("x") + ",";
			content += ArrayToString(heros) + ",";
			content += ArrayToString(HeroBookList) + ",";
			content += ArrayToString(Items) + ",";
			content += ArrayToString(ChangeItems) + ",";
			content += ArrayToString(Repeatheros) + ",";
			content += ArrayToString(DBEquips) + ",";
			// The extra hero record is wrapped in braces and the flag is printed as 1 or 0. For
			// example, the tail reads "{...},1," when the flag is set.
			content += "{" + additionalDBHeroData.ToString() + "}" + ",";
			content += isAdditionalHeroReapeat ? "1," : "0,";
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
            if (!ParseByte(ref p, ref DrawType)){ return false; }
            // ParseArray uses out, so once this line runs heros is overwritten, even if a later
            // field fails to parse.
            if (!ParseArray(ref p, out heros)){ return false; }
            if (!ParseArray(ref p, out HeroBookList)){ return false; }
            if (!ParseArray(ref p, out Items)){ return false; }
            if (!ParseArray(ref p, out ChangeItems)){ return false; }
            if (!ParseArray(ref p, out Repeatheros)){ return false; }
            if (!ParseArray(ref p, out DBEquips)){ return false; }
            if (!ParseProtocol(ref p, out additionalDBHeroData)){ return false; }
            if (!ParseBool(ref p, ref isAdditionalHeroReapeat)){ return false; }
			return true;
		}
	}
}
