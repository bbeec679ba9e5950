/*
 * Describes one special effect attached to a passive-skill log: a condition byte with its value, a
 * flag for whether the condition was met, an effect multiplier that defaults to 1, and an effect
 * amount. BattleSendPassive carries these records in its aSpecialEffect array. Like its siblings,
 * the class converts between binary and comma-separated text in one fixed field order.
 */
using System;
using LitJson;
using TELRELIN.LitJson;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 被动的特殊效果
    /// </summary>
    public class BattleSendPassiveSpecial : ProtocolBase
    {
        /// <summary>
        /// 受击条件
        /// </summary>
        public byte cCondition;

        /// <summary>
        /// 条件数据
        /// </summary>
        public int iConditionValue;

        /// <summary>
        /// 是否满足了条件
        /// 一直满足一直掉落
        /// </summary>
        public bool bIsOver;

        /// <summary>
        /// 特殊效果倍率
        /// </summary>
        public float fEffectScale = 1f;

        /// <summary>
        /// 特殊效果数值
        /// </summary>
        public int iEffectValue;

        /// <summary>
        /// The ID is the only state the constructor sets. The effect multiplier keeps its
        /// initialiser value of 1 until packed data or parsed text overwrite it.
        /// </summary>
        public BattleSendPassiveSpecial()
        {
            ID = ProtocolID.BattleSendPassiveSpecial;
        }

        /// <summary>
        /// Builds a record from bytes through the inherited Unpack.
        /// </summary>
        public static BattleSendPassiveSpecial Load(byte[] UnpackData)
        {
            BattleSendPassiveSpecial p = new BattleSendPassiveSpecial();
            p.Unpack(UnpackData);
            return p;
        }

        public static BattleSendPassiveSpecial Load(string p)
        {
            BattleSendPassiveSpecial protocol = new BattleSendPassiveSpecial();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// The ID is prefixed only when packID is true, and DefaultUnpack must be told the same.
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
        /// Order is byte, int32, bool, float, int32. UnpackMembers, DefaultToString and
        /// DefaultParse follow it exactly.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(cCondition);
            packer.Pack_int32(iConditionValue);
            packer.Pack_boolean(bIsOver);
            packer.Pack_single(fEffectScale);
            packer.Pack_int32(iEffectValue);
        }

        /// <summary>
        /// Records the reader's end position in UnpackedIndex after unpacking.
        /// </summary>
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

        /// <summary>
        /// Every value read here overwrites its default, including the multiplier of 1, so a record
        /// sent with scale 0 unpacks with scale 0.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cCondition = Unpacker.Get_byte();
            iConditionValue = Unpacker.Get_int32();
            bIsOver = Unpacker.Get_boolean();
            fEffectScale = Unpacker.Get_single();
            iEffectValue = Unpacker.Get_int32();
        }

        /// <summary>
        /// The byte and ints are written in hex, so a condition value of 16 becomes "10". The scale
        /// uses the invariant culture, so 1.25 stays "1.25" in any locale, and the flag becomes "1"
        /// or "0".
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
                s = '{' + s + "},";
            s += this.cCondition.ToString("x") + ",";
            s += this.iConditionValue.ToString("x") + ",";
            s += (this.bIsOver ? "1" : "0") + ",";
            s += this.fEffectScale.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            s += this.iEffectValue.ToString("x") + ",";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string is accepted as success without changing any field.
            if (p == string.Empty)
                return true;
            // A brace-led base section is skipped only when base parsing succeeds and "}," is
            // present.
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
            // The first failing helper returns false, and fields parsed before it stay updated.
            if (!ParseByte(ref p, ref this.cCondition))
                return false;
            if (!ParseInt(ref p, ref this.iConditionValue))
                return false;
            if (!ParseBool(ref p, ref this.bIsOver))
                return false;
            if (!ParseFloat(ref p, ref this.fEffectScale))
                return false;
            if (!ParseInt(ref p, ref this.iEffectValue))
                return false;
            return true;
            #endregion

        }
    }
}
