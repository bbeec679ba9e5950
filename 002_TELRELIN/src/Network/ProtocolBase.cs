/*
 * Gives every message two forms. The binary form is built by DefaultPack and DefaultUnpack around
 * the virtual PackMembers and UnpackMembers hooks. The comma-terminated text form is built by
 * DefaultToString and DefaultParse. Pack, Unpack, Parse and ToString only forward to these
 * virtuals, so a subclass changes behaviour by overriding them. The static Parse helpers consume
 * text from the front of a ref string, one field per call, so fields must be read back in the
 * order they were written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace TELRELIN.Network
{

/// <summary>
/// Base of every protocol message. On the wire a message is its ProtocolID as u32 (when packID is
/// set) followed by its members, base-class members first; the base itself writes no members.
/// The text form is debug only: one comma-terminated token a field, integers in hex, bools as 1/0,
/// nested records as "{...},", arrays as "[e1;e2]," (protocol elements as "{...}").
/// </summary>
public class ProtocolBase
{
	/// <summary>
	/// Subclass constructors set this; DefaultUnpack overwrites it only when it reads the ID.
	/// </summary>
	public ProtocolID ID;
	/// <summary>
	/// Replaced as a whole by each Pack.
	/// </summary>
	public byte[] Data;
	/// <summary>
	/// The unpacker's Index after the last Unpack, marking where this message's bytes ended in the
	/// input.
	/// </summary>
	public int UnpackedIndex;

	public ProtocolBase()
	{
	}

	public void Pack(bool packID)
	{
		DefaultPack(packID);
	}

	public void Unpack(byte[] data)
	{
		// The one-argument form expects the ID at the front of the data.
		Unpack(data, true);
	}

	public void Unpack(byte[] data, bool unpackID)
	{
		DefaultUnpack(data, unpackID);
	}

	public bool Parse(string p)
	{
		// p is a local copy, so any text the parse leaves unconsumed is dropped here.
		return DefaultParse(ref p);
	}

	public override string ToString()
	{
		return DefaultToString();
	}

	public virtual void DefaultPack(bool packID)
	{
		BinaryPacker packer = new BinaryPacker();
		// With packID false the buffer holds the members alone.
		if (packID)
		{
			packer.PackU32((uint)ID);
		}
		// The subclass override appends its fields, each override calling base first so base-class
		// members come first.
		PackMembers(ref packer);
		Data = packer.GetBuffer();
	}

	public virtual void PackMembers(ref BinaryPacker packer)
	{
	}

	public virtual void DefaultUnpack(byte[] UnpackData, bool unpackID)
	{
		BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
		// The flag must match how the bytes were packed, or the first four bytes of the members
		// are taken as the ID and every later field is shifted.
		if (unpackID)
		{
			ID = (ProtocolID)unpacker.GetU32();
		}
		UnpackMembers(ref unpacker);
		UnpackedIndex = unpacker.Index;
	}

	public virtual void UnpackMembers(ref BinaryUnpacker Unpacker)
	{
	}

	public virtual string DefaultToString()
	{
		return string.Empty;
	}

	public virtual bool DefaultParse(ref string p)
	{
		return true;
	}

	/// <summary>The ID of a packed message: the little-endian u32 at its start.</summary>
	public static ProtocolID UnpackProtocolID(byte[] binary)
	{
		// Reads the ID without creating a message or unpacker, so a buffer can be routed first;
		// BitConverter throws when fewer than four bytes are present.
		return (ProtocolID)BitConverter.ToUInt32(binary, 0);
	}

	// ---- text form ----

	private static bool Token(ref string p, out string t)
	{
		// A token runs to the next comma. A last token with no comma is still returned in t, but
		// the call reports false, so every field needs its comma. For example, p = "a,b," gives t
		// = "a" and leaves p = "b,".
		int i = p.IndexOf(',');
		t = i < 0 ? p : p.Substring(0, i);
		p = i < 0 ? string.Empty : p.Substring(i + 1);
		return i >= 0;
	}

	private static ulong Hex(string t)
	{
		ulong v;
		// A token that is not valid hex leaves v at 0, so bad text never throws here.
		ulong.TryParse(t, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v);
		return v;
	}

	private static DateTime Time(string t)
	{
		DateTime v;
		// The / and : in the format are the current culture's separators, the same culture
		// ArrayToString writes with; a failed parse gives DateTime.MinValue.
		DateTime.TryParseExact(t, "yyyy/MM/dd HH:mm:ss", CultureInfo.CurrentCulture, DateTimeStyles.None, out v);
		return v;
	}

	private static float Float(string t)
	{
		float v;
		float.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
		return v;
	}

	private static bool ParseValue<T>(ref string p, ref T v, Func<string, T> conv)
	{
		string t;
		// On a missing comma v keeps its old value, and the caller stops at this field.
		if (!Token(ref p, out t)) return false;
		v = conv(t);
		return true;
	}

	/// <summary>
	/// Signed values are cast from the unsigned hex value, which restores negatives written as
	/// two's complement. For example, long -1 is written "ffffffffffffffff", read as ulong.MaxValue
	/// and cast back to -1.
	/// </summary>
	public static bool ParseLong(ref string p, ref long v) { return ParseValue(ref p, ref v, t => (long)Hex(t)); }
	public static bool ParseULong(ref string p, ref ulong v) { return ParseValue(ref p, ref v, Hex); }
	public static bool ParseInt(ref string p, ref int v) { return ParseValue(ref p, ref v, t => (int)Hex(t)); }
	public static bool ParseUInt(ref string p, ref uint v) { return ParseValue(ref p, ref v, t => (uint)Hex(t)); }
	public static bool ParseShort(ref string p, ref short v) { return ParseValue(ref p, ref v, t => (short)Hex(t)); }
	public static bool ParseUShort(ref string p, ref ushort v) { return ParseValue(ref p, ref v, t => (ushort)Hex(t)); }
	public static bool ParseByte(ref string p, ref byte v) { return ParseValue(ref p, ref v, t => (byte)Hex(t)); }
	/// <summary>
	/// Only the exact token "1" is true; "0", "true" and anything else read as false.
	/// </summary>
	public static bool ParseBool(ref string p, ref bool v) { return ParseValue(ref p, ref v, t => t == "1"); }
	public static bool ParseFloat(ref string p, ref float v) { return ParseValue(ref p, ref v, Float); }
	public static bool ParseTime(ref string p, ref DateTime v) { return ParseValue(ref p, ref v, Time); }
	public static bool ParseString(ref string p, ref string v) { return ParseValue(ref p, ref v, t => t); }

	/// <summary>Cuts "open...close," off p (brackets nested), giving the text between.</summary>
	private static bool Enclosed(ref string p, char open, out string inner)
	{
		inner = null;
		// The bracket must be the very first character, so leading spaces make this fail.
		if (p.Length == 0 || p[0] != open) return false;
		int depth = 0;
		for (int i = 0; i < p.Length; ++i)
		{
			// Square and curly brackets share one depth counter, so nested records and arrays are
			// skipped whole.
			if (p[i] == '[' || p[i] == '{') ++depth;
			else if ((p[i] == ']' || p[i] == '}') && --depth == 0)
			{
				// For p = "{a,b,},x," the close is at i = 5, giving inner "a,b,". The next line
				// leaves p = "x,", skipping the bracket and its comma, and Math.Min keeps p valid
				// when the bracket ends the string.
				inner = p.Substring(1, i - 1);
				p = p.Substring(Math.Min(p.Length, i + 2));
				return true;
			}
		}
		// With unbalanced brackets p is left untouched and the call reports false.
		return false;
	}

	private static bool ParseList<T>(ref string p, out T[] a, Func<string, T> conv)
	{
		string inner;
		// a is an empty array, never null, even when no brackets are found.
		a = new T[0];
		if (!Enclosed(ref p, '[', out inner)) return false;
		List<T> list = new List<T>();
		int depth = 0, start = 0;
		for (int i = 0; i <= inner.Length; ++i)
		{
			// Splits on ';' only at depth 0, so a nested record keeps its own separators inside
			// one element.
			if (i == inner.Length || (inner[i] == ';' && depth == 0))
			{
				// Drops only an empty last segment. "[]" gives no elements and "[a;]" gives just
				// "a", while "[;a]" keeps an empty first element.
				if (i > start || i < inner.Length) list.Add(conv(inner.Substring(start, i - start)));
				start = i + 1;
			}
			else if (inner[i] == '[' || inner[i] == '{') ++depth;
			else if (inner[i] == ']' || inner[i] == '}') --depth;
		}
		a = list.ToArray();
		return true;
	}

	public static bool ParseArray(ref string p, out long[] a) { return ParseList(ref p, out a, t => (long)Hex(t)); }
	public static bool ParseArray(ref string p, out int[] a) { return ParseList(ref p, out a, t => (int)Hex(t)); }
	public static bool ParseArray(ref string p, out uint[] a) { return ParseList(ref p, out a, t => (uint)Hex(t)); }
	public static bool ParseArray(ref string p, out short[] a) { return ParseList(ref p, out a, t => (short)Hex(t)); }
	public static bool ParseArray(ref string p, out byte[] a) { return ParseList(ref p, out a, t => (byte)Hex(t)); }
	/// <summary>
	/// Floats use the invariant culture here and in ArrayToString, so the decimal point is always a
	/// dot.
	/// </summary>
	public static bool ParseArray(ref string p, out float[] a) { return ParseList(ref p, out a, Float); }
	public static bool ParseArray(ref string p, out string[] a) { return ParseList(ref p, out a, t => t); }
	public static bool ParseArray(ref string p, out DateTime[] a) { return ParseList(ref p, out a, Time); }

	public static bool ParseArray<T>(ref string p, out T[] a) where T : ProtocolBase, new()
	{
		// An element without braces still yields a default-constructed T, so the list itself does
		// not fail.
		return ParseList(ref p, out a, t => { T v; ParseProtocol(ref t, out v); return v; });
	}

	public static bool ParseProtocol<T>(ref string p, out T v) where T : ProtocolBase, new()
	{
		string inner;
		v = new T();
		if (!Enclosed(ref p, '{', out inner)) return false;
		// The record's own Parse result is not passed on; this returns true once the braces are
		// found.
		v.Parse(inner);
		return true;
	}

	/// <summary>"[e1;e2]" with the field token form for each element.</summary>
	public static string ArrayToString<T>(T[] a)
	{
		List<string> items = new List<string>();
		if (a != null)
		{
			foreach (T e in a)
			{
				object o = e;
				// ProtocolBase is tested first so records use their own text form. Other types not
				// listed are written in hex, for example int 255 as "ff" and int -1 as "ffffffff".
				if (o is ProtocolBase) items.Add("{" + o.ToString() + "}");
				else if (o is bool) items.Add((bool)o ? "1" : "0");
				else if (o is DateTime) items.Add(((DateTime)o).ToString("yyyy/MM/dd HH:mm:ss"));
				else if (o is float || o is double) items.Add(((IFormattable)o).ToString(null, CultureInfo.InvariantCulture));
				else if (o is string || o == null) items.Add(o == null ? string.Empty : o.ToString());
				else items.Add(((IFormattable)o).ToString("x", null));
			}
		}
		// A null array gives "[]", which ParseList reads back as an empty array.
		return "[" + string.Join(";", items.ToArray()) + "]";
	}
}

}

namespace TELRELIN.Common
{
	/// <summary>The name six protocols use for ProtocolBase's static helpers.</summary>
	public class ProtocolBase : TELRELIN.Network.ProtocolBase
	{
	}
}
