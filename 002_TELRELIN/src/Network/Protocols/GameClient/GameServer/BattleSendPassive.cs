/*
 * Carries one hero's passive-skill log for a battle action: hero ID, maximum and current HP, two
 * pairs of bonus arrays (a multiplier and a flat amount, per stat and per wave), and a list of
 * special effects. BAction carries these records in its aBattleSendPassives array. The class
 * converts between the binary and comma-separated text forms, walking its fields in one fixed
 * order in all four directions.
 */
using System;
using LitJson;
using TELRELIN.LitJson;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 技能日志
    /// </summary>
    public class BattleSendPassive : ProtocolBase
    {
        /// <summary>
        /// 英雄ID
        /// </summary>
        public long lHeroID;

        /// <summary>
        /// 最大Hp
        /// </summary>
        public int iMaxHp;

        /// <summary>
        /// Hp
        /// </summary>
        public int iHp;

        /// <summary>
        /// 增加的倍数
        /// </summary>
        public float[] aAddScale = new float[7];

        /// <summary>
        /// 增加的常量
        /// </summary>
        public int[] aAddValue = new int[7];

        /// <summary>
        /// 增加的倍数
        /// </summary>
        public float[] aWaveAddScale = new float[3];

        /// <summary>
        /// 增加的常量
        /// </summary>
        public int[] aWaveAddValue = new int[3];

        /// <summary>
        /// 被动掉落的特殊效果
        /// </summary>
        public BattleSendPassiveSpecial[] aSpecialEffect = new BattleSendPassiveSpecial[0];

        /// <summary>
        /// The ID set here is written as the prefix only when DefaultPack is called with packID
        /// true.
        /// </summary>
        public BattleSendPassive()
        {
            ID = ProtocolID.BattleSendPassive;
        }

        /// <summary>
        /// Byte-form factory. The result has whatever arrays the buffer held, not the default
        /// lengths.
        /// </summary>
        public static BattleSendPassive Load(byte[] UnpackData)
        {
            BattleSendPassive p = new BattleSendPassive();
            p.Unpack(UnpackData);
            return p;
        }

        /// <summary>
        /// Text-form factory. A failed parse is not reported, and the object comes back filled only
        /// up to the failing field.
        /// </summary>
        public static BattleSendPassive Load(string p)
        {
            BattleSendPassive protocol = new BattleSendPassive();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Uses the same prefix rule as the other protocols, so unpackID must mirror packID.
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
        /// PackArray writes each array at its current length, whatever that is, so the 7 and 3
        /// element sizes from the initialisers are not enforced on the wire.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lHeroID);
            packer.Pack_int32(iMaxHp);
            packer.Pack_int32(iHp);
            packer.PackArray(aAddScale);
            packer.PackArray(aAddValue);
            packer.PackArray(aWaveAddScale);
            packer.PackArray(aWaveAddValue);
            packer.PackArray(aSpecialEffect);
        }

        /// <summary>
        /// UnpackedIndex keeps the reader's final position after all members are read.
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
        /// Reads the fields in PackMembers order. Scale arrays are floats and value arrays are
        /// int32, and swapping a pair changes how every later byte is read.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lHeroID = Unpacker.Get_int64();
            iMaxHp = Unpacker.Get_int32();
            iHp = Unpacker.Get_int32();
            // Replaces the default seven-element array with one of whatever length was sent, so
            // code that indexes it must not assume seven entries.
            aAddScale = Unpacker.GetArray_single();
            aAddValue = Unpacker.GetArray_int32();
            aWaveAddScale = Unpacker.GetArray_single();
            aWaveAddValue = Unpacker.GetArray_int32();
            aSpecialEffect = Unpacker.GetArray_ProtocolBase<BattleSendPassiveSpecial>();
        }

        /// <summary>
        /// HP values are written in hex, so 1000 becomes "3e8". The arrays are written through
        /// ArrayToString in the same order they are packed.
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
                s = '{' + s + "},";
            s += this.lHeroID.ToString("x") + ",";
            s += this.iMaxHp.ToString("x") + ",";
            s += this.iHp.ToString("x") + ",";
            s += ArrayToString(aAddScale) + ",";
            s += ArrayToString(aAddValue) + ",";
            s += ArrayToString(aWaveAddScale) + ",";
            s += ArrayToString(aWaveAddValue) + ",";
            s += ArrayToString(aSpecialEffect) + ",";
            return s;
        }

        /// <summary>
        /// Parsing the empty string succeeds with nothing changed.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            // The base section is skipped only when base parsing succeeds and a "}," is found.
            // Otherwise parsing starts on the untouched p.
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
            if (!ParseLong(ref p, ref this.lHeroID))
                return false;
            if (!ParseInt(ref p, ref this.iMaxHp))
                return false;
            if (!ParseInt(ref p, ref this.iHp))
                return false;
            // The element type comes from the out argument, float here and int for the value
            // arrays, so both arrays in each pair must stay in this order.
            if (!ParseArray(ref p, out aAddScale))
                return false;
            if (!ParseArray(ref p, out aAddValue))
                return false;
            if (!ParseArray(ref p, out aWaveAddScale))
                return false;
            if (!ParseArray(ref p, out aWaveAddValue))
                return false;
            if (!ParseArray<BattleSendPassiveSpecial>(ref p, out aSpecialEffect))
                return false;
            return true;
            #endregion

        }
    }
}
