/*
 * Holds the rewards from a battle: experience and money gained, plus arrays of hero, item and
 * equipment records. It converts between the shared binary form and the comma-separated text form
 * in the same fixed field order as the other protocol classes. M2C_BattleEnd embeds it as a nested
 * object, so its layout is part of that message's layout too.
 */
using System;
using LitJson;
using TELRELIN.LitJson;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Fields are packed in declaration order: experience, money, then the hero, item and equipment
    /// arrays.
    /// </summary>
    public class BattleResultGet : ProtocolBase
    {
        /// <summary>
        /// 增加经验
        /// </summary>
        public int nAddExp;

        /// <summary>
        /// 增加金币
        /// </summary>
        public int nAddMoney;

        // 英雄列表
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];

        // 道具列表
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];

        // 装备列表
        public DB_EQUIP_DATA[] EquipDatas = new DB_EQUIP_DATA[0];

        /// <summary>
        /// Sets the ID that DefaultPack writes when asked to prefix it.
        /// </summary>
        public BattleResultGet()
        {
            ID = ProtocolID.BattleResultGet;
        }

        public static BattleResultGet Load(byte[] UnpackData)
        {
            BattleResultGet p = new BattleResultGet();
            p.Unpack(UnpackData);
            return p;
        }

        public static BattleResultGet Load(string p)
        {
            BattleResultGet protocol = new BattleResultGet();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// The optional ID prefix must match the unpackID later passed to DefaultUnpack.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
            {
                Packer.PackU32((uint)ID);
            }
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        /// <summary>
        /// Order is two int32 values, then three arrays of nested records. UnpackMembers,
        /// DefaultToString and DefaultParse must list the same five fields in the same order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int32(this.nAddExp);
            packer.Pack_int32(this.nAddMoney);
            packer.PackArray(HeroDatas);
            packer.PackArray(ItemDatas);
            packer.PackArray(EquipDatas);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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
            nAddExp = Unpacker.Get_int32();
            nAddMoney = Unpacker.Get_int32();
            HeroDatas = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            ItemDatas = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            EquipDatas = Unpacker.GetArray_ProtocolBase<DB_EQUIP_DATA>();
        }

        /// <summary>
        /// Both totals are written in hex, so 100 experience appears as "64". Each array goes
        /// through ArrayToString and ends with a comma, like every other field.
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
                s = '{' + s + "},";
            s += this.nAddExp.ToString("x") + ",";
            s += this.nAddMoney.ToString("x") + ",";
            s += ArrayToString(HeroDatas) + ",";
            s += ArrayToString(ItemDatas) + ",";
            s += ArrayToString(EquipDatas) + ",";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            // A leading brace introduces a base section, skipped through the first "}," only when
            // base parsing succeeds. Parsing then stops at the first field that fails, leaving
            // earlier fields already set.
            if (p[0] == '{')
            {
                string sTemp1 = p.Substring(1);
                if (base.DefaultParse(ref sTemp1))
                {
                    int index = sTemp1.IndexOf("},");
                    if (index >= 0)
                    {
                        p = sTemp1.Substring(index + 2);
                    }
                }
            }
            #region 字段解析
            if (!ParseInt(ref p, ref this.nAddExp))
                return false;
            if (!ParseInt(ref p, ref this.nAddMoney))
                return false;
            if (!ParseArray<DB_HERO_DATA>(ref p, out HeroDatas))
                return false;
            if (!ParseArray<DB_ITEM_DATA>(ref p, out ItemDatas))
                return false;
            if (!ParseArray<DB_EQUIP_DATA>(ref p, out EquipDatas))
                return false;
            return true;
            #endregion
        }
    }
}
