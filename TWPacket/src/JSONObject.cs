/*
 * Builds, reads and writes JSON trees for the network code. Parse walks the text once with a
 * shared position index: ParseValue dispatches on the first character and recurses for objects and
 * arrays, and any failure along the way returns null so the whole text becomes NULL. AddField,
 * SetField and Add build trees in code and turn a value into an OBJECT or ARRAY on first use.
 * ToString prints the tree back recursively with no whitespace. For numbers, useInt decides
 * whether n or d is printed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// JSON value used for every packet: an object with ordered keys, an array, a string, a number,
/// a bool or null. A number reads as n (long), i (int), d (double) or f (float).
/// A fresh object is NULL; AddField makes it an OBJECT and Add makes it an ARRAY.
/// Text that does not parse gives a NULL object, and GetField of a missing key gives null.
/// </summary>
public class JSONObject
{
	public enum Type
	{
		NULL,
		STRING,
		NUMBER,
		OBJECT,
		ARRAY,
		BOOL
	}

	public Type type = Type.NULL;
	/// <summary>
	/// For an OBJECT, keys[k] names list[k]; every add keeps the two lists at the same length and
	/// order.
	/// </summary>
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public long n;
	public double d;
	public bool b;
	/// <summary>
	/// Only CreateNumber(long) sets this, so integers parsed or added as int or long print as n,
	/// and every other number prints from d.
	/// </summary>
	bool useInt;

	public JSONObject()
	{
	}

	public JSONObject(Type t)
	{
		SetType(t);
	}

	public JSONObject(string text)
	{
		Parse(text);
	}

	public int i
	{
		// The cast wraps outside int range: n = 4294967297 reads as 1.
		get { return (int)n; }
	}

	public float f
	{
		get { return (float)d; }
	}

	public int Count
	{
		// Non-containers report 0; for an OBJECT this is the number of fields.
		get { return list == null ? 0 : list.Count; }
	}

	public bool IsObject
	{
		get { return type == Type.OBJECT; }
	}

	public JSONObject this[int index]
	{
		get
		{
			// An index out of range returns null instead of throwing.
			if (list == null || index < 0 || index >= list.Count)
				return null;
			return list[index];
		}
	}

	public JSONObject this[string key]
	{
		get { return GetField(key); }
	}

	public JSONObject GetField(string key)
	{
		if (type != Type.OBJECT || keys == null)
			return null;
		// IndexOf finds the first match, so when AddField has added a key twice, only the first
		// value is reachable here.
		int index = keys.IndexOf(key);
		return index < 0 ? null : list[index];
	}

	public bool HasField(string key)
	{
		return type == Type.OBJECT && keys != null && keys.Contains(key);
	}

	public void AddField(string key, JSONObject value)
	{
		// AddField never checks for an existing key. Switching from an ARRAY starts new empty
		// lists, so that array's elements are dropped.
		if (type != Type.OBJECT)
			SetType(Type.OBJECT);
		keys.Add(key);
		// A null value is stored as a NULL node, so Print never meets a null child.
		list.Add(value ?? new JSONObject());
	}

	public void AddField(string key, string value)
	{
		AddField(key, CreateString(value));
	}

	public void AddField(string key, bool value)
	{
		AddField(key, CreateBool(value));
	}

	public void AddField(string key, int value)
	{
		AddField(key, CreateNumber(value));
	}

	public void AddField(string key, long value)
	{
		AddField(key, CreateNumber(value));
	}

	public void AddField(string key, float value)
	{
		// The float is widened to double, so useInt stays false: 0.1f prints as
		// 0.10000000149011612.
		AddField(key, CreateNumber((double)value));
	}

	public void AddField(string key, double value)
	{
		AddField(key, CreateNumber(value));
	}

	/// <summary>
	/// Replaces the value of key, or adds key at the end when it is not there yet.
	/// </summary>
	public void SetField(string key, JSONObject value)
	{
		if (HasField(key))
		{
			// Replaces the value at the first index holding the key, and keeps that position.
			list[keys.IndexOf(key)] = value ?? new JSONObject();
			return;
		}
		AddField(key, value);
	}

	public void SetField(string key, string value)
	{
		SetField(key, CreateString(value));
	}

	public void SetField(string key, bool value)
	{
		SetField(key, CreateBool(value));
	}

	public void SetField(string key, int value)
	{
		SetField(key, CreateNumber(value));
	}

	public void SetField(string key, long value)
	{
		SetField(key, CreateNumber(value));
	}

	public void SetField(string key, float value)
	{
		SetField(key, CreateNumber((double)value));
	}

	public void SetField(string key, double value)
	{
		SetField(key, CreateNumber(value));
	}

	/// <summary>
	/// Makes this object the string value itself.
	/// </summary>
	public void SetField(string value)
	{
		Clear(Type.STRING);
		str = value;
	}

	public void Add(JSONObject value)
	{
		if (type != Type.ARRAY)
			SetType(Type.ARRAY);
		list.Add(value ?? new JSONObject());
	}

	public void Add(string value)
	{
		Add(CreateString(value));
	}

	public void Add(bool value)
	{
		Add(CreateBool(value));
	}

	public void Add(int value)
	{
		Add(CreateNumber(value));
	}

	public void Add(long value)
	{
		Add(CreateNumber(value));
	}

	public void Add(float value)
	{
		Add(CreateNumber((double)value));
	}

	public void Add(double value)
	{
		Add(CreateNumber(value));
	}

	/// <summary>
	/// Empties the object and makes it of type t, as the pool hands it out.
	/// </summary>
	public void Clear(Type t)
	{
		// Every field is reset here because SetType only allocates list and keys for containers
		// and leaves the other fields alone.
		str = null;
		n = 0;
		d = 0;
		b = false;
		useInt = false;
		list = null;
		keys = null;
		SetType(t);
	}

	void SetType(Type t)
	{
		type = t;
		if (t == Type.OBJECT)
		{
			list = new List<JSONObject>();
			keys = new List<string>();
		}
		else if (t == Type.ARRAY)
		{
			list = new List<JSONObject>();
			keys = null;
		}
	}

	static JSONObject CreateString(string value)
	{
		// A null string becomes a NULL node, which prints as null and not as "".
		if (value == null)
			return new JSONObject();
		JSONObject obj = new JSONObject();
		obj.type = Type.STRING;
		obj.str = value;
		return obj;
	}

	static JSONObject CreateBool(bool value)
	{
		JSONObject obj = new JSONObject();
		obj.type = Type.BOOL;
		obj.b = value;
		return obj;
	}

	static JSONObject CreateNumber(long value)
	{
		JSONObject obj = new JSONObject();
		obj.type = Type.NUMBER;
		obj.n = value;
		obj.d = value;
		obj.useInt = true;
		return obj;
	}

	static JSONObject CreateNumber(double value)
	{
		JSONObject obj = new JSONObject();
		obj.type = Type.NUMBER;
		obj.d = value;
		// The cast truncates toward zero: 2.9 gives n = 2, and -2.9 gives n = -2.
		obj.n = (long)value;
		return obj;
	}

	//
	// parse
	//
	void Parse(string text)
	{
		// Clearing first means every early return below leaves this object NULL.
		Clear(Type.NULL);
		if (string.IsNullOrEmpty(text))
			return;
		int pos = 0;
		JSONObject parsed = ParseValue(text, ref pos);
		SkipSpace(text, ref pos);
		// Trailing text fails the whole parse: "{}x" stops at pos 2 of 3 and stays NULL.
		if (parsed == null || pos != text.Length)
			return;
		// Takes over the parsed node's fields, so this instance becomes the parsed root.
		type = parsed.type;
		list = parsed.list;
		keys = parsed.keys;
		str = parsed.str;
		n = parsed.n;
		d = parsed.d;
		b = parsed.b;
		useInt = parsed.useInt;
	}

	static void SkipSpace(string s, ref int pos)
	{
		while (pos < s.Length && char.IsWhiteSpace(s[pos]))
			pos++;
	}

	// null when the text at pos is not a JSON value.
	static JSONObject ParseValue(string s, ref int pos)
	{
		SkipSpace(s, ref pos);
		if (pos >= s.Length)
			return null;
		char c = s[pos];
		if (c == '{')
		{
			pos++;
			JSONObject obj = new JSONObject(Type.OBJECT);
			SkipSpace(s, ref pos);
			if (pos < s.Length && s[pos] == '}')
			{
				pos++;
				return obj;
			}
			while (true)
			{
				SkipSpace(s, ref pos);
				// A trailing comma fails here: in {"a":1,} the loop meets } where a quoted key
				// must start.
				string key = ParseString(s, ref pos);
				if (key == null)
					return null;
				SkipSpace(s, ref pos);
				if (pos >= s.Length || s[pos] != ':')
					return null;
				pos++;
				JSONObject value = ParseValue(s, ref pos);
				if (value == null)
					return null;
				obj.keys.Add(key);
				obj.list.Add(value);
				SkipSpace(s, ref pos);
				if (pos >= s.Length)
					return null;
				if (s[pos] == ',')
				{
					pos++;
					continue;
				}
				if (s[pos] == '}')
				{
					pos++;
					return obj;
				}
				return null;
			}
		}
		if (c == '[')
		{
			pos++;
			JSONObject arr = new JSONObject(Type.ARRAY);
			SkipSpace(s, ref pos);
			if (pos < s.Length && s[pos] == ']')
			{
				pos++;
				return arr;
			}
			while (true)
			{
				// In [1,] the value after the comma starts at ], which ParseNumber reads as an
				// empty token and rejects.
				JSONObject value = ParseValue(s, ref pos);
				if (value == null)
					return null;
				arr.list.Add(value);
				SkipSpace(s, ref pos);
				if (pos >= s.Length)
					return null;
				if (s[pos] == ',')
				{
					pos++;
					continue;
				}
				if (s[pos] == ']')
				{
					pos++;
					return arr;
				}
				return null;
			}
		}
		if (c == '"')
		{
			string value = ParseString(s, ref pos);
			return value == null ? null : CreateString(value);
		}
		// Literals match by prefix. In "[trueX]" the X then fails the comma or ] check.
		if (string.CompareOrdinal(s, pos, "true", 0, 4) == 0)
		{
			pos += 4;
			return CreateBool(true);
		}
		if (string.CompareOrdinal(s, pos, "false", 0, 5) == 0)
		{
			pos += 5;
			return CreateBool(false);
		}
		if (string.CompareOrdinal(s, pos, "null", 0, 4) == 0)
		{
			pos += 4;
			return new JSONObject();
		}
		// Anything not matched above must be a number. An empty token returns null, so stray
		// characters fail the parse.
		return ParseNumber(s, ref pos);
	}

	static string ParseString(string s, ref int pos)
	{
		if (pos >= s.Length || s[pos] != '"')
			return null;
		pos++;
		StringBuilder sb = new StringBuilder();
		while (pos < s.Length)
		{
			char c = s[pos++];
			if (c == '"')
				return sb.ToString();
			if (c != '\\')
			{
				// Any character other than a quote or backslash is copied as it is, control
				// characters included.
				sb.Append(c);
				continue;
			}
			if (pos >= s.Length)
				return null;
			char e = s[pos++];
			switch (e)
			{
			case '"': sb.Append('"'); break;
			case '\\': sb.Append('\\'); break;
			case '/': sb.Append('/'); break;
			case 'b': sb.Append('\b'); break;
			case 'f': sb.Append('\f'); break;
			case 'n': sb.Append('\n'); break;
			case 'r': sb.Append('\r'); break;
			case 't': sb.Append('\t'); break;
			case 'u':
				int code;
				if (pos + 4 > s.Length || !int.TryParse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
					return null;
				sb.Append((char)code);
				pos += 4;
				break;
			default:
				return null;
			}
		}
		return null;
	}

	static JSONObject ParseNumber(string s, ref int pos)
	{
		int start = pos;
		// The scanner takes an optional sign, then digits, '.', 'e' or 'E', and a sign right after
		// an exponent mark. Any of these except digits makes the token non-integer.
		bool isInt = true;
		if (pos < s.Length && (s[pos] == '-' || s[pos] == '+'))
			pos++;
		while (pos < s.Length)
		{
			char c = s[pos];
			if (c >= '0' && c <= '9')
			{
				pos++;
			}
			else if (c == '.' || c == 'e' || c == 'E' || ((c == '-' || c == '+') && (s[pos - 1] == 'e' || s[pos - 1] == 'E')))
			{
				isInt = false;
				pos++;
			}
			else
			{
				break;
			}
		}
		string token = s.Substring(start, pos - start);
		long l;
		// An integer beyond long range fails here and falls through to double: 9223372036854775808
		// becomes 9.223372036854776E18 with useInt false. A leading '+' is accepted, so +5 reads
		// as 5.
		if (isInt && long.TryParse(token, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
			return CreateNumber(l);
		double d;
		// A lone "-" fails both parses and returns null. The text 1.0 parses as a double and
		// prints back as 1.
		if (token.Length > 0 && double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			return CreateNumber(d);
		return null;
	}

	//
	// print
	//
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		Print(sb);
		return sb.ToString();
	}

	void Print(StringBuilder sb)
	{
		// Output has no whitespace, and object fields print in insertion order.
		switch (type)
		{
		case Type.OBJECT:
			sb.Append('{');
			for (int k = 0; k < list.Count; k++)
			{
				if (k > 0)
					sb.Append(',');
				PrintString(sb, keys[k]);
				sb.Append(':');
				list[k].Print(sb);
			}
			sb.Append('}');
			break;
		case Type.ARRAY:
			sb.Append('[');
			for (int k = 0; k < list.Count; k++)
			{
				if (k > 0)
					sb.Append(',');
				list[k].Print(sb);
			}
			sb.Append(']');
			break;
		case Type.STRING:
			PrintString(sb, str);
			break;
		case Type.NUMBER:
			// JSON has no form for NaN or infinity, so those print as null.
			if (useInt)
				sb.Append(n.ToString(CultureInfo.InvariantCulture));
			else if (double.IsNaN(d) || double.IsInfinity(d))
				sb.Append("null");
			else
				sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
			break;
		case Type.BOOL:
			sb.Append(b ? "true" : "false");
			break;
		default:
			sb.Append("null");
			break;
		}
	}

	static void PrintString(StringBuilder sb, string value)
	{
		sb.Append('"');
		foreach (char c in value)
		{
			switch (c)
			{
			case '"': sb.Append("\\\""); break;
			case '\\': sb.Append("\\\\"); break;
			case '\b': sb.Append("\\b"); break;
			case '\f': sb.Append("\\f"); break;
			case '\n': sb.Append("\\n"); break;
			case '\r': sb.Append("\\r"); break;
			case '\t': sb.Append("\\t"); break;
			default:
				if (c < ' ')
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				else
					sb.Append(c);
				break;
			}
		}
		sb.Append('"');
	}
}
