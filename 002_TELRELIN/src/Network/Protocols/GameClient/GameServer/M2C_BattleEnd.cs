/*
 * Reports how a battle ended: which side won, the heroes involved, money, experience, rank, kill
 * and revive details, a nested BattleResultGet reward block, support-friend entries, and several
 * record arrays. It converts between binary and comma-separated text like the other protocols, in
 * one field order shared by all four methods. Because GetAward is nested, BattleResultGet's own
 * layout sits inside this one.
 */
using System;
using LitJson;
using TELRELIN.LitJson;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 战斗返回
    /// </summary>
	public class M2C_BattleEnd : ProtocolBase
	{
        /// <summary>
        /// Packed first, ahead of the base-independent fields that follow.
        /// </summary>
        public bool isLeftWin;
        /// <summary>
        /// Defaults to an empty array, so a message built without heroes still packs a zero-length
        /// array.
        /// </summary>
        public long[] BattleHeroUIDS = new long[0];
        public int iMoney;
        public int iExp;
        /// <summary>
        /// A single byte on the wire and two hex digits at most in text, with values 0 to 255.
        /// </summary>
        public byte cRank;
        public bool isLastKiller;
        public bool isNoRival;
        /// <summary>
        /// Packed as int32 and written in hex in text, so 500 appears as "1f4".
        /// </summary>
        public int iTotalRevivePrice;

        //保存的奖励
        public BattleResultGet GetAward = new BattleResultGet();

        //保存的助战值
        public M2C_DB_FRIEND_DATA[] Support = new M2C_DB_FRIEND_DATA[0];

        // 英雄列表
        public DB_HERO_DATA[] saveHeros = new DB_HERO_DATA[0];

        // 道具列表
        public DB_ITEM_DATA[] saveItems = new DB_ITEM_DATA[0];

        // 装备列表
        public DB_EQUIP_DATA[] saveEquips = new DB_EQUIP_DATA[0];


        /// <summary>
        /// Has the same record type as saveHeros. Only their position in the field order tells the
        /// two apart, so the two must never be swapped in one method alone.
        /// </summary>
        public DB_HERO_DATA[] updateHeros = new DB_HERO_DATA[0];
        public M2C_BattleEnd()
		{
			ID = ProtocolID.M2C_BattleEnd;
		}

		public static M2C_BattleEnd Load(byte[] UnpackData)
		{
			M2C_BattleEnd p = new M2C_BattleEnd();
			p.Unpack(UnpackData);
			return p;
		}
		
		public static M2C_BattleEnd Load(string p)
		{
			M2C_BattleEnd protocol = new M2C_BattleEnd();
			protocol.Parse(p);
			return protocol;
		}
		
		/// <summary>
		/// The ID is prefixed only when packID is true, and unpackID must match.
		/// </summary>
		public override void DefaultPack (bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();
			if(packID)
			{
				Packer.PackU32((uint)ID);
			}
            PackMembers(ref Packer);
			Data= Packer.GetBuffer();
		}
		
		public  override void  PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
            packer.Pack_boolean(isLeftWin);
            packer.PackArray(BattleHeroUIDS);
			packer.Pack_int32(iMoney);
			packer.Pack_int32(iExp);
			packer.Pack_byte(cRank);
			packer.Pack_boolean(isLastKiller);
			packer.Pack_boolean(isNoRival);
			packer.Pack_int32(iTotalRevivePrice);
            // The reward block is packed inline as a nested protocol with the false flag, which
            // UnpackMembers mirrors when reading it back.
            packer.PackProtocolBase(GetAward,false);
            packer.PackArray(Support );
            packer.PackArray(saveHeros);
            packer.PackArray(saveItems);
            packer.PackArray(saveEquips);
            packer.PackArray(updateHeros );
		}

        /// <summary>
        /// Sets UnpackedIndex to the reader's final position.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker= new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void  UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

            isLeftWin = Unpacker.Get_boolean();
            BattleHeroUIDS = Unpacker.GetArray_int64();
			iMoney = Unpacker.Get_int32();
			iExp = Unpacker.Get_int32();
			cRank = Unpacker.Get_byte();
			isLastKiller = Unpacker.Get_boolean();
			isNoRival = Unpacker.Get_boolean();
			iTotalRevivePrice = Unpacker.Get_int32();
            // Unpacking the reward block reads BattleResultGet's fields here, in its own order,
            // before the Support array.
            GetAward = Unpacker.GetProtocolBase<BattleResultGet>(false);
            Support = Unpacker.GetArray_ProtocolBase<M2C_DB_FRIEND_DATA>();
            saveHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            saveItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            saveEquips = Unpacker.GetArray_ProtocolBase<DB_EQUIP_DATA>();
            updateHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
		}
		
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if(s != string.Empty)
				s = '{'+s+"},";
			s +=(this.isLeftWin?"1":"0")+",";
            s += ArrayToString(BattleHeroUIDS) + ",";
			s +=this.iMoney.ToString("x")+",";
			s +=this.iExp.ToString("x")+",";
			s +=this.cRank.ToString("x")+",";
			s +=(this.isLastKiller?"1":"0")+",";
			s +=(this.isNoRival?"1":"0")+",";
			s +=this.iTotalRevivePrice.ToString("x")+",";
            // The reward block's text is wrapped in braces so that its inner commas stay grouped
            // as one field.
            s += "{" + GetAward.ToString() + "},";
            s += ArrayToString(Support ) + ",";
            s += ArrayToString(saveHeros) + ",";
            s += ArrayToString(saveItems) + ",";
            s += ArrayToString(saveEquips) + ",";
            s += ArrayToString(updateHeros) + ",";
			return s;
		}
		
		public override bool DefaultParse (ref string p)
		{
			// An empty string succeeds and leaves all fields unchanged.
			if(p==string.Empty)
				return true;
			// The base section is skipped only when base parsing succeeds and "}," is found.
			// Otherwise field parsing starts on the original p.
			if(p[0]=='{')
			{
				string sTemp1 = p.Substring(1);
				if(base.DefaultParse(ref sTemp1))
				{
					int index = sTemp1.IndexOf("},");
					if(index>=0)
					{
						p = sTemp1.Substring(index+2);
					}
				}
			}
			#region 字段解析
			if(!ParseBool(ref p, ref this.isLeftWin))
			    return false;
            if (!ParseArray(ref p, out this.BattleHeroUIDS))
                return false;
            if (!ParseInt(ref p, ref this.iMoney))
				return false;
			if(!ParseInt(ref p, ref this.iExp))
				return false;
			if(!ParseByte(ref p, ref this.cRank))
				return false;
			if(!ParseBool(ref p, ref this.isLastKiller))
				return false;
			if(!ParseBool(ref p, ref this.isNoRival))
				return false;
			if(!ParseInt(ref p, ref this.iTotalRevivePrice))
				return false;
            // Reads back the brace-wrapped reward block that DefaultToString wrote, replacing
            // GetAward through the out parameter.
            if (!ParseProtocol<BattleResultGet>(ref p, out this.GetAward))
                return false;
            if (!ParseArray<M2C_DB_FRIEND_DATA>(ref p, out this.Support))
                return false;
            if (!ParseArray<DB_HERO_DATA>(ref p, out this.saveHeros))
                return false;
            if (!ParseArray<DB_ITEM_DATA>(ref p, out this.saveItems))
                return false;
            if (!ParseArray<DB_EQUIP_DATA>(ref p, out this.saveEquips))
                return false;
            if (!ParseArray<DB_HERO_DATA>(ref p, out this.updateHeros ))
                return false;
			return true;
			#endregion
		}
	}
}
