/*
 * Reads values back from a byte array in the layout BinaryPacker writes, using a single cursor,
 * index. Each getter reads at the cursor and then moves it past the value's width. Numbers decode
 * through BitConverter in the machine's byte order, and strings and arrays start with a UInt16
 * count. Only GetData checks how many bytes remain; the other getters rely on BitConverter or the
 * array indexer to throw when the cursor runs past the end. Index can be set to skip or reread
 * data, and Attach swaps in a new array and rewinds to 0.
 */
using System;
using System.Text;


namespace TELRELIN.Network
{
    public class BinaryUnpacker
    {
        /// <summary>
        /// Offset of the next unread byte; it equals Length once all data is consumed.
        /// </summary>
        private int index;
        private byte[] BinaryData;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public int Length
        {
            get { return BinaryData.Length; }
        }

        public BinaryUnpacker(byte[] data)
        {
            Attach(data);
        }

        /// <summary>
        /// The array is kept by reference, so changes the caller makes to it show up in later
        /// reads.
        /// </summary>
        public void Attach(byte[] data)
        {
            BinaryData = data;
            index = 0;
        }

        public bool GetBool()
        {
            // Any non-zero byte reads as true, not just 1.
            return BinaryData[index++] == 0 ? false : true;
        }

        public byte GetU8()
        {
            return BinaryData[index++];
        }

        public UInt16 GetU16()
        {
            UInt16 value = BitConverter.ToUInt16(BinaryData, index);
            index += 2;
            return value;
        }

        public UInt32 GetU32()
        {
            UInt32 value = BitConverter.ToUInt32(BinaryData, index);
            index += 4;
            return value;
        }

        public UInt64 GetU64()
        {
            UInt64 value = BitConverter.ToUInt64(BinaryData, index);
            index += 8;
            return value;
        }

        public SByte GetS8()
        {
            // The byte is reinterpreted, so FF gives -1 and 80 gives -128.
            SByte value = (SByte)BinaryData[index];
            index += 1;
            return value;
        }

        public Int16 GetS16()
        {
            Int16 value = BitConverter.ToInt16(BinaryData, index);
            index += 2;
            return value;
        }

        public Int32 GetS32()
        {
            Int32 value = BitConverter.ToInt32(BinaryData, index);
            index += 4;
            return value;
        }

        public Int64 GetS64()
        {
            Int64 value = BitConverter.ToInt64(BinaryData, index);
            index += 8;
            return value;
        }

        public float GetFloat()
        {
            float value = BitConverter.ToSingle(BinaryData, index);
            index += 4;
            return value;
        }

        public double GetDouble()
        {
            double value = BitConverter.ToDouble(BinaryData, index);
            index += 8;
            return value;
        }

        public string GetString()
        {
            // length is a byte count read through GetData, so a short buffer decodes the zero
            // padding GetData supplies.
            UInt16 length = GetU16();
            return Encoding.UTF8.GetString(GetData(length));
        }

        public DateTime GetDateTime()
        {
            // new DateTime(ticks) gives Kind Unspecified, and ticks outside the DateTime range
            // throw.
            Int64 ticks = BitConverter.ToInt64(BinaryData, index);
            index += 8;
            return new DateTime(ticks);
        }

        public T GetProtocolBase<T>(bool unpackID) where T : ProtocolBase, new()
        {
            // Unpack takes an array that starts at the protocol's first byte, so everything from
            // index to the end is copied. UnpackedIndex then moves the cursor past only the bytes
            // the protocol used. Example: Length 100 and index 40 copy 60 bytes; if the protocol
            // consumes 12, index becomes 52. In an array loop, each element copies the remaining
            // tail again.
            int left = Length - index;
            byte[] data = new byte[left];
            Array.Copy(BinaryData, index, data, 0, left);

            T protocol = new T();
            protocol.Unpack(data, unpackID);
            index += protocol.UnpackedIndex;

            return protocol;
        }

        public T GetProtocolBase<T>() where T : ProtocolBase, new()
        {
            return this.GetProtocolBase<T>(true);
        }

        public byte[] GetData(int length)
        {
            byte[] target = new byte[length];
            // When fewer than length bytes remain, nothing is copied and the caller gets length
            // zero bytes. index still moves past the end, so the next fixed-width read throws.
            // Example: 5 bytes left and length 8 give eight zeros, with index 3 past the end.
            if (this.BinaryData.Length - index >= length)
                System.Buffer.BlockCopy(this.BinaryData, index, target, 0, length);
            index += length;
            return target;
        }

        public bool[] GetArray_bool()
        {
            UInt16 count = this.GetU16();
            // Each element is one byte read through GetBool.
            bool[] array = new bool[count];
            for (int i = 0; i < count; ++i)
                array[i] = this.Get_boolean();
            return array;
        }

        public byte[] GetArray_byte()
        {
            // A UInt16 byte count and then the raw bytes, as PackArray(byte[]) writes them.
            UInt16 length = this.GetU16();
            return this.GetData(length);
        }

        public UInt16[] GetArray_ushort()
        {
            UInt16 count = this.GetU16();
            UInt16[] values = new UInt16[count];
            for (int i = 0; i < count; ++i)
                values[i] = this.Get_ushort();
            return values;
        }

        public UInt32[] GetArray_uint()
        {
            UInt16 count = this.GetU16();
            UInt32[] values = new UInt32[count];
            for (int i = 0; i < count; ++i)
                values[i] = this.Get_uint();
            return values;
        }

        public UInt64[] GetArray_ulong()
        {
            UInt16 count = this.GetU16();
            UInt64[] values = new UInt64[count];
            for (int i = 0; i < count; ++i)
                values[i] = this.Get_ulong();
            return values;
        }

        public SByte[] GetArray_sbyte()
        {
            UInt16 count = this.GetU16();
            SByte[] values = new SByte[count];
            for (int i = 0; i < count; ++i)
                values[i] = this.Get_sbyte();
            return values;
        }

        public Int16[] GetArray_int16()
        {
            UInt16 count = this.GetU16();
            Int16[] values = new Int16[count];
            for (int i = 0; i < count; ++i)
                values[i] = this.Get_short();
            return values;
        }

        public Int32[] GetArray_int()
        {
            UInt16 count = this.GetU16();
            Int32[] values = new Int32[count];
            for (int i = 0; i < count; ++i)
                values[i] = this.Get_int();
            return values;
        }

        public Int64[] GetArray_long()
        {
            // The count is still read as two bytes; only the local variable is Int64.
            Int64 count = this.GetU16();
            Int64[] values = new Int64[count];
            for (int i = 0; i < count; ++i)
                values[i] = this.Get_long();
            return values;
        }

        public float[] GetArray_single()
        {
            UInt16 count = this.GetU16();
            float[] values = new float[count];
            for (int i = 0; i < count; ++i)
                values[i] = this.Get_float();
            return values;
        }

        /// <summary>
        /// Same as GetArray_single.
        /// </summary>
        public float[] GetArray_float()
        {
            UInt16 count = this.GetU16();
            float[] values = new float[count];
            for (int i = 0; i < count; ++i)
                values[i] = this.Get_float();
            return values;
        }

        public double[] GetArray_double()
        {
            UInt16 count = this.GetU16();
            double[] values = new double[count];
            for (int i = 0; i < count; ++i)
                values[i] = this.Get_double();
            return values;
        }

        public string[] GetArray_string()
        {
            UInt16 count = this.GetU16();
            string[] values = new string[count];
            for (int i = 0; i < count; ++i)
                values[i] = this.Get_string();
            return values;
        }

        public DateTime[] GetArray_datetime()
        {
            UInt16 count = this.GetU16();
            DateTime[] values = new DateTime[count];
            for (int i = 0; i < count; ++i)
                values[i] = this.Get_datetime();
            return values;
        }

        public T[] GetArray_ProtocolBase<T>() where T : ProtocolBase, new()
        {
            // Elements are read with unpackID false, the mirror of PackArray(ProtocolBase[]). A
            // mismatch would shift every read that follows.
            UInt16 count = this.GetU16();
            T[] values = new T[count];
            for (int i = 0; i < count; ++i)
                values[i] = this.GetProtocolBase<T>(false);
            return values;
        }

        public bool Get_boolean()
        {
            return GetBool();
        }

        public byte Get_byte()
        {
            return GetU8();
        }

        public byte Get_uint8()
        {
            return GetU8();
        }

        public UInt16 Get_ushort()
        {
            return GetU16();
        }

        public UInt16 Get_uint16()
        {
            return GetU16();
        }

        public UInt32 Get_uint()
        {
            return GetU32();
        }

        public UInt32 Get_uint32()
        {
            return GetU32();
        }

        public UInt64 Get_ulong()
        {
            return GetU64();
        }

        public SByte Get_sbyte()
        {
            return GetS8();
        }

        public Int16 Get_short()
        {
            return GetS16();
        }

        public Int16 Get_short16()
        {
            return GetS16();
        }

        public Int32 Get_int()
        {
            return GetS32();
        }

        public Int32 Get_int32()
        {
            return GetS32();
        }

        public Int64 Get_long()
        {
            return GetS64();
        }

        public Int64 Get_int64()
        {
            return GetS64();
        }

        public float Get_float()
        {
            return GetFloat();
        }

        public float Get_single()
        {
            return GetFloat();
        }

        public double Get_double()
        {
            return GetDouble();
        }

        public string Get_string()
        {
            return GetString();
        }

        public DateTime Get_datetime()
        {
            return GetDateTime();
        }

        /// <summary>
        /// Same result as GetS8, read inline.
        /// </summary>
        public SByte Get_int8()
        {
            SByte value = (SByte)BinaryData[index];
            index += 1;
            return value;
        }

        /// <summary>
        /// Same result as GetS16, read inline.
        /// </summary>
        public Int16 Get_int16()
        {
            Int16 value = BitConverter.ToInt16(BinaryData, index);
            index += 2;
            return value;
        }

        /// <summary>
        /// Same result as GetU64, read inline.
        /// </summary>
        public UInt64 Get_uint64()
        {
            UInt64 value = BitConverter.ToUInt64(BinaryData, index);
            index += 8;
            return value;
        }
        public int[] GetArray_int32()
        {
            return GetArray_int();
        }

        /// <summary>
        /// These aliases forward to the array readers, and internal limits them to this assembly.
        /// </summary>
        internal Int64[] GetArray_int64()
        {
            return GetArray_long();
        }

        internal UInt32[] GetArray_uint32()
        {
            return GetArray_uint();
        }

        internal UInt64[] GetArray_uint64()
        {
            return GetArray_ulong();
        }

        internal UInt16[] GetArray_uint16()
        {
            return GetArray_ushort();
        }
    }
}
