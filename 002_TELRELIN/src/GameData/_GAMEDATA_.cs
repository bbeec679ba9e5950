using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace TELRELIN.GameData
{
    /// <summary>
    /// Loads every table from its XML file. A table's file is named after its class in lower case
    /// without the outer underscores and a trailing DATA/_DATA (_ITEMDATA_ is "item",
    /// _TOWN_EVENT_DATA_ is "town_event", _Tech_ is "tech"). In a file each element under the root
    /// is one row and each of its attributes one column.
    /// </summary>
    public static class _GAMEDATA_
    {
        /// <summary>Gives the reader of one table's XML, or null to skip that table.</summary>
        public delegate XmlTextReader XmlReaderFunc(string name);

        public static void LoadDataFromXML1(XmlReaderFunc func)
        {
            foreach (Type type in Tables())
            {
                XmlTextReader reader = func(FileName(type.Name));
                if (reader == null)
                {
                    continue;
                }
                List<Hashtable> rows = ReadRows(reader);
                MethodInfo load = type.GetMethod("Load", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy,
                    null, new Type[] { typeof(List<Hashtable>) }, null);
                load.Invoke(null, new object[] { rows });
            }
        }

        /// <summary>Every table class: those whose _GAMEDATA_ base holds rows of the class itself.</summary>
        static List<Type> Tables()
        {
            List<Type> tables = new List<Type>();
            foreach (Type type in typeof(_GAMEDATA_).Assembly.GetTypes())
            {
                Type b = type.BaseType;
                if (b != null && b.BaseType != null && b.BaseType.IsGenericType && b.BaseType.GetGenericTypeDefinition() == typeof(_GAMEDATA_<,>))
                {
                    b = b.BaseType;
                }
                if (b != null && b.IsGenericType && b.GetGenericTypeDefinition() == typeof(_GAMEDATA_<,>) && b.GetGenericArguments()[1] == type)
                {
                    tables.Add(type);
                }
            }
            tables.Sort((x, y) => string.CompareOrdinal(x.Name, y.Name));
            return tables;
        }

        public static string FileName(string className)
        {
            string name = className.Trim('_').ToLowerInvariant();
            if (name.EndsWith("data") && name != "data")
            {
                name = name.Substring(0, name.Length - 4).TrimEnd('_');
            }
            return name;
        }

        static List<Hashtable> ReadRows(XmlTextReader reader)
        {
            List<Hashtable> rows = new List<Hashtable>();
            using (reader)
            {
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element || reader.Depth != 1)
                    {
                        continue;
                    }
                    Hashtable row = new Hashtable();
                    while (reader.MoveToNextAttribute())
                    {
                        row[reader.Name] = reader.Value;
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }
    }

    /// <summary>A table keyed by uint; its rows are shared with _GAMEDATA_&lt;uint, T&gt;.</summary>
    public class _GAMEDATA_<T> : _GAMEDATA_<uint, T> where T : class, new()
    {
    }

    /// <summary>
    /// A table: one T a row, kept in key order. Row fields read their columns in their
    /// initialisers, from the row being loaded (m_Table).
    /// </summary>
    public class _GAMEDATA_<K, T> where T : class, new()
    {
        protected delegate bool KeyFunc(out K key);

        protected static SortedList<K, T> m_datas = new SortedList<K, T>();
        protected static Hashtable m_Table;

        public uint id = GetUInt("id");
        public bool m_Valid = true;

        public bool Valid
        {
            get { return m_Valid; }
        }

        public static T GetData(K key)
        {
            T data;
            if (m_datas == null || key == null || !m_datas.TryGetValue(key, out data))
            {
                return null;
            }
            return data;
        }

        public static T GetByIndex(int index)
        {
            if (m_datas == null || index < 0 || index >= m_datas.Count)
            {
                return null;
            }
            return m_datas.Values[index];
        }

        public static int GetMaxCount()
        {
            return m_datas == null ? 0 : m_datas.Count;
        }

        public static K GetMaxKey()
        {
            return m_datas == null || m_datas.Count == 0 ? default(K) : m_datas.Keys[m_datas.Count - 1];
        }

        public static IList<T> GetDataList()
        {
            return m_datas == null ? new List<T>() : m_datas.Values;
        }

        /// <summary>The rows whose keys lie from "from" to "to", both included, in key order.</summary>
        public static List<T> RangeData(K from, K to)
        {
            List<T> list = new List<T>();
            Comparer<K> cmp = Comparer<K>.Default;
            foreach (KeyValuePair<K, T> pair in m_datas)
            {
                if (cmp.Compare(pair.Key, from) >= 0 && cmp.Compare(pair.Key, to) <= 0)
                {
                    list.Add(pair.Value);
                }
            }
            return list;
        }

        /// <summary>Replaces the table by the rows, keyed by their id column; rows without an id are skipped.</summary>
        public static void Load(List<Hashtable> Data_list)
        {
            Load(Data_list, delegate(out K key)
            {
                object value = GetUInt("id");
                if (typeof(K) == typeof(string))
                {
                    value = GetString("id");
                }
                key = (K)value;
                return !value.Equals(0u) && !value.Equals(string.Empty);
            });
        }

        /// <summary>Replaces the table by the rows that keyFunc gives a key, read with m_Table set to each row.</summary>
        protected static void Load(List<Hashtable> Data_list, KeyFunc keyFunc)
        {
            if (m_datas != null)
            {
                foreach (T data in m_datas.Values)
                {
                    _GAMEDATA_<K, T> row = data as _GAMEDATA_<K, T>;
                    if (row != null)
                    {
                        row.m_Valid = false;
                    }
                }
            }
            m_datas = new SortedList<K, T>();
            foreach (Hashtable h in Data_list)
            {
                m_Table = h;
                K key;
                if (keyFunc(out key))
                {
                    m_datas[key] = new T();
                }
            }
            m_Table = null;
        }

        // ---- column readers: a missing column reads as 0, "" or an empty array ----

        protected static string GetString(string column)
        {
            object value = m_Table == null ? null : m_Table[column];
            return value == null ? string.Empty : value.ToString();
        }

        static double GetNumber(string column, double def)
        {
            double value;
            return double.TryParse(GetString(column), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : def;
        }

        protected static int GetInt(string column) { return (int)GetNumber(column, 0); }
        protected static uint GetUInt(string column) { return GetUInt(column, 0); }
        protected static uint GetUInt(string column, uint def) { return (uint)GetNumber(column, def); }
        protected static ushort GetUShort(string column) { return (ushort)GetNumber(column, 0); }
        protected static byte GetByte(string column) { return (byte)GetNumber(column, 0); }
        protected static float GetFloat(string column) { return GetFloat(column, 0f); }
        protected static float GetFloat(string column, float def) { return (float)GetNumber(column, def); }

        /// <summary>The values of one column, split at the separator, empty pieces dropped.</summary>
        static X[] Split<X>(string column, char separator, Func<string, X> conv)
        {
            List<X> list = new List<X>();
            foreach (string piece in GetString(column).Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                list.Add(conv(piece.Trim()));
            }
            return list.ToArray();
        }

        static double Number(string text)
        {
            double value;
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            return value;
        }

        protected static uint[] GetUIntArray(string column) { return Split(column, ',', t => (uint)Number(t)); }
        protected static int[] GetIntArray(string column) { return Split(column, ',', t => (int)Number(t)); }
        protected static byte[] GetByteToArray(string column) { return Split(column, ',', t => (byte)Number(t)); }
        protected static float[] GetFloatArray(string column) { return Split(column, ',', t => (float)Number(t)); }

        /// <summary>One value a difficulty or wave, separated by '#'.</summary>
        protected static int[] GetIntArraySpecial(string column) { return Split(column, '#', t => (int)Number(t)); }
        protected static uint[] GetUIntArraySpecial(string column) { return Split(column, '#', t => (uint)Number(t)); }

        /// <summary>Exactly count ints from one column's list, missing ones 0.</summary>
        protected static int[] GetintToArray(string column, int count)
        {
            int[] values = GetIntArray(column);
            Array.Resize(ref values, count);
            return values;
        }

        /// <summary>The numbered columns prefix1..prefixN.</summary>
        protected static string[] GetStringToArray(string prefix, int count)
        {
            string[] values = new string[count];
            for (int i = 0; i < count; ++i)
            {
                values[i] = GetString(prefix + (i + 1));
            }
            return values;
        }

        protected static uint[] GetUIntToArray(string prefix, int count)
        {
            uint[] values = new uint[count];
            for (int i = 0; i < count; ++i)
            {
                values[i] = GetUInt(prefix + (i + 1));
            }
            return values;
        }
    }
}
