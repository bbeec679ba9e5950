/*
 * Builds one monster's stat record from string and numeric arguments. It turns ';'-separated id
 * lists for drops, AIs and buffs into arrays and converts the number strings to their types. Both
 * private helpers follow one rule: split on ';', skip empty entries, convert each piece.
 */
using System;

namespace TELRELIN.Battle
{
    public class MonsterData
    {
        public uint[] m_DropHeros = new uint[0];
        public uint[] m_DropItems = new uint[0];
        public uint[] m_DropEquips = new uint[0];
        public int[] m_DropProbs = new int[0];
        public int m_Hp;
        public int m_Atk;
        public int m_Def;
        public int m_HitTime;
        public float m_AttackSpeed;
        public int m_MinAttackDis;
        public int m_AttackRange;
        public byte m_AttributesType;
        public uint m_NormalAttack;
        public uint[] m_AIs = new uint[0];
        public uint[] m_Buffs = new uint[0];

        public MonsterData(
            string dropHeros,
            string dropItems,
            string dropEquips,
            string dropProbs,
            int hp,
            int atk,
            int def,
            string hitTime,
            string attackSpeed,
            int minAttackDis,
            int attackRange,
            string attributesType,
            uint normalAttack,
            string ais,
            string buffs
            )
        {
            // An empty list string becomes an empty array without calling a helper, and a string
            // of only separators such as ";;" also ends up empty inside the helper. A null
            // argument does not match string.Empty and fails inside Split.
            this.m_DropHeros = dropHeros == string.Empty ? new uint[0] : this.GetUintArrayData(dropHeros);
            this.m_DropItems = dropItems == string.Empty ? new uint[0] : this.GetUintArrayData(dropItems);
            this.m_DropEquips = dropEquips == string.Empty ? new uint[0] : this.GetUintArrayData(dropEquips);
            this.m_DropProbs = dropProbs == string.Empty ? new int[0] : this.GetIntArrayData(dropProbs);

            this.m_Hp = hp;
            this.m_Atk = atk;
            this.m_Def = def;
            // No empty check here, unlike hitTime. An empty or non-numeric attackSpeed throws, and
            // parsing always uses the invariant culture's '.' decimal separator.
            this.m_AttackSpeed = Convert.ToSingle(attackSpeed, System.Globalization.CultureInfo.InvariantCulture);
            // An empty hitTime means 0; any other text must be an integer.
            this.m_HitTime = hitTime != string.Empty ? Convert.ToInt32(hitTime) : 0;
            this.m_MinAttackDis = minAttackDis;
            this.m_AttackRange = attackRange;
            // attributesType has no empty check, so empty or non-numeric text throws, as does any
            // value outside 0 to 255.
            this.m_AttributesType = Convert.ToByte(attributesType);
            this.m_NormalAttack = normalAttack;
            this.m_AIs = ais == string.Empty ? new uint[0] : this.GetUintArrayData(ais);
            this.m_Buffs = buffs == string.Empty ? new uint[0] : this.GetUintArrayData(buffs);
        }

        /// <summary>
        /// "3;;7" gives [3, 7]. A negative or non-numeric piece throws from Convert.ToUInt32.
        /// </summary>
        private uint[] GetUintArrayData(string aData)
        {
            string[] num1 = aData.Split(new char[]
            {
                ';'
            }, System.StringSplitOptions.RemoveEmptyEntries);
            if (num1.Length <= 0)
            {
                return new uint[0];
            }
            else
            {
                uint[] numArray = new uint[num1.Length];
                for (int index = 0; index < num1.Length; ++index)
                    numArray[index] = System.Convert.ToUInt32(num1[index]);
                return numArray;
            }
        }

        /// <summary>
        /// Works like GetUintArrayData but signed, so pieces such as "-5" are accepted.
        /// </summary>
        private int[] GetIntArrayData(string aData)
        {
            string[] strArray = aData.Split(new char[]
            {
                ';'
            }, System.StringSplitOptions.RemoveEmptyEntries);
            if (strArray.Length <= 0)
                return new int[0];
            int[] numArray = new int[strArray.Length];
            for (int index = 0; index < strArray.Length; ++index)
                numArray[index] = System.Convert.ToInt32(strArray[index]);
            return numArray;
        }
    }
}
