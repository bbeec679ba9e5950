/*
 * Serializes values by appending bytes to a growing MemoryStream; GetBuffer returns a copy of
 * everything written so far. Fixed-width numbers go in as BitConverter bytes, so they use the
 * machine's byte order. Strings are a UInt16 UTF-8 byte count followed by the bytes, arrays are a
 * UInt16 element count followed by each element, and a DateTime is its 8-byte tick count.
 * BinaryUnpacker reads this same layout, so each Pack call must be matched by the reader call of
 * the same type, in the same order. The Pack_ methods are lowercase aliases for the typed ones.
 */
using System;
using System.IO;
using System.Text;

namespace TELRELIN.Network
{
    public class BinaryPacker
    {
        /// <summary>
        /// Starts with 16 bytes of capacity and grows as writes need. No method here clears it, so
        /// one packer builds one buffer.
        /// </summary>
        private MemoryStream m_Stream;

        public BinaryPacker()
        {
            m_Stream = new MemoryStream(16);
        }

        public byte[] GetBuffer()
        {
            return m_Stream.ToArray();
        }

        public void PackData(byte[] value)
        {
            PackData(value, value.Length);
        }

        /// <summary>
        /// Writes the first length bytes of value; a length larger than value throws.
        /// </summary>
        public void PackData(byte[] value, int length)
        {
            m_Stream.Write(value, 0, length);
        }

        public void PackBool(bool value)
        {
            // BitConverter gives a single byte for a bool, 1 or 0.
            PackData(BitConverter.GetBytes(value), 1);
        }

        public void PackU8(byte value)
        {
            // The byte is widened to Int16 and only the first of its two bytes is written, which
            // is the low byte on a little-endian machine. Example: 200 gives bytes C8 00, and C8
            // is written.
            PackData(BitConverter.GetBytes((Int16)value), 1);
        }

        public void PackU16(UInt16 value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        public void PackU32(UInt32 value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        public void PackU64(UInt64 value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        public void PackS8(SByte value)
        {
            // Same approach as PackU8: -1 becomes FF FF, FF is written, and GetS8 reads it back as
            // -1.
            PackData(BitConverter.GetBytes((Int16)value), 1);
        }

        public void PackS16(Int16 value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        public void PackS32(Int32 value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        public void PackS64(Int64 value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        public void PackFloat(float value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        public void PackDouble(double value)
        {
            PackData(BitConverter.GetBytes(value));
        }

        public void PackString(string value)
        {
            // The prefix counts UTF-8 bytes, not characters, so "é" is written with a prefix of 2
            // and then two bytes. The UInt16 cast limits strings to 65535 encoded bytes, and a
            // null string throws in GetBytes.
            byte[] utf8 = Encoding.UTF8.GetBytes(value);
            PackU16((UInt16)utf8.Length);
            PackData(utf8);
        }

        public void PackDateTime(DateTime value)
        {
            // Only Ticks is written, so the DateTimeKind is not kept.
            PackData(BitConverter.GetBytes(value.Ticks));
        }

        public void PackProtocolBase(ProtocolBase protocol, bool packID)
        {
            // Pack must run before Data is read, because Data holds what the protocol produced in
            // that call. packID is passed to Pack unchanged.
            protocol.Pack(packID);
            PackData(protocol.Data);
        }

        public void PackProtocolBase(ProtocolBase protocol)
        {
            this.PackProtocolBase(protocol, true);
        }

        public void PackArray(byte[] values)
        {
            // Writes the count and then the raw bytes, the layout GetArray_byte reads. Arrays
            // longer than 65535 do not fit the UInt16 count.
            PackU16((ushort)values.Length);
            PackData(values);
        }

        public void PackArray(UInt16[] values)
        {
            PackU16((ushort)values.Length);
            foreach (UInt16 value in values)
                PackData(BitConverter.GetBytes(value));
        }

        public void PackArray(UInt32[] values)
        {
            PackU16((ushort)values.Length);
            foreach (UInt32 value in values)
                PackData(BitConverter.GetBytes(value));
        }

        public void PackArray(UInt64[] values)
        {
            PackU16((ushort)values.Length);
            foreach (UInt64 value in values)
                PackData(BitConverter.GetBytes(value));
        }

        public void PackArray(SByte[] values)
        {
            PackU16((ushort)values.Length);
            foreach (SByte value in values)
                PackData(BitConverter.GetBytes((Int16)value), 1);
        }

        public void PackArray(Int16[] values)
        {
            PackU16((ushort)values.Length);
            foreach (Int16 value in values)
                PackData(BitConverter.GetBytes(value));
        }

        public void PackArray(Int32[] values)
        {
            PackU16((ushort)values.Length);
            foreach (Int32 value in values)
                PackData(BitConverter.GetBytes(value));
        }

        public void PackArray(Int64[] values)
        {
            PackU16((ushort)values.Length);
            foreach (Int64 value in values)
                PackData(BitConverter.GetBytes(value));
        }

        public void PackArray(float[] values)
        {
            PackU16((ushort)values.Length);
            foreach (float value in values)
                PackData(BitConverter.GetBytes(value));
        }

        public void PackArray(double[] values)
        {
            PackU16((ushort)values.Length);
            foreach (double value in values)
                PackData(BitConverter.GetBytes(value));
        }

        public void PackArray(string[] values)
        {
            PackU16((ushort)values.Length);
            foreach (string value in values)
                PackString(value);
        }

        public void PackArray(DateTime[] values)
        {
            PackU16((ushort)values.Length);
            foreach (DateTime value in values)
                PackDateTime(value);
        }

        public void PackArray(ProtocolBase[] values)
        {
            PackU16((ushort)values.Length);
            // Elements are packed with packID false, matching GetArray_ProtocolBase, which unpacks
            // them with unpackID false.
            foreach (ProtocolBase value in values)
                PackProtocolBase(value, false);
        }

        public void Pack_boolean(bool value)
        {
            PackBool(value);
        }

        public void Pack_byte(byte value)
        {
            PackU8(value);
        }

        public void Pack_ushort(UInt16 value)
        {
            PackU16(value);
        }

        public void Pack_uint16(UInt16 value)
        {
            PackU16(value);
        }

        public void Pack_uint(UInt32 value)
        {
            PackU32(value);
        }

        public void Pack_uint32(UInt32 value)
        {
            PackU32(value);
        }

        public void Pack_ulong(UInt64 value)
        {
            this.PackU64(value);
        }
        public void Pack_uint64(UInt64 value)
        {
            PackU64(value);
        }

        public void Pack_sbyte(SByte value)
        {
            PackS8(value);
        }

        public void Pack_short(Int16 value)
        {
            PackS16(value);
        }

        public void Pack_int16(Int16 value)
        {
            PackS16(value);
        }

        public void Pack_int(Int32 value)
        {
            PackS32(value);
        }

        public void Pack_int32(Int32 value)
        {
            PackS32(value);
        }

        public void Pack_long(Int64 value)
        {
            PackS64(value);
        }

        public void Pack_int64(Int64 value)
        {
            PackS64(value);
        }

        public void Pack_float(float value)
        {
            PackFloat(value);
        }

        public void Pack_single(float value)
        {
            PackFloat(value);
        }

        public void Pack_double(double value)
        {
            PackDouble(value);
        }

        public void Pack_string(string value)
        {
            PackString(value);
        }

        public void Pack_datetime(DateTime value)
        {
            PackDateTime(value);
        }
    }
}
