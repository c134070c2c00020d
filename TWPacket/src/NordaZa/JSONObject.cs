/*
 * Parses JSON text into a tree of JSONObject nodes with a hand-written recursive parser, and
 * writes trees back as compact or indented text. Parse shares one position p by reference across
 * its recursive calls. Leaves keep their text in s, with quoted values tagged STRING and every
 * bare token tagged NUMBER. Typed getters convert s on each read and fall back to 0, false or an
 * empty string, and the indexers return an empty NULL node for anything missing, so lookups chain
 * without null checks. The add overloads and Arr/Obj build trees for output through ObjInit and
 * ArrInit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

namespace NordaZa {
public class JSONObject {
	public enum PARSING_STATE { START, NAME, VALUE }
	public enum Type { ARRAY, OBJECT, STRING, NUMBER, NULL }
	private Dictionary<string, JSONObject> objs = null;
	private List<JSONObject> arrs = null;	
	/// <summary>
	/// Leaf text exactly as StringAppend will write it: STRING values in escaped form without
	/// quotes, NUMBER values as the bare token.
	/// </summary>
	private string s = null;
	private Type type = Type.NULL;

	public JSONObject() {}

	/// <summary>
	/// Null or empty text gives a NULL node. Other text must hold a complete value: Parse reads
	/// aValue[p] without checking the length, so truncated or whitespace-only input throws
	/// IndexOutOfRangeException.
	/// </summary>
	public JSONObject(string aValue) {
		if (aValue == null) return;
		if (aValue.Length <= 0) return;
		int p = 0;
		Parse(aValue, ref p);
	}
	/// <summary>
	/// Parses one value at p and normally leaves p past it and any following whitespace, so several
	/// values can be read from one string.
	/// </summary>
	public JSONObject(string aValue, ref int p) {
		Parse(aValue, ref p);
	}
	
	public static JSONObject Arr {
		get {
			JSONObject result = new JSONObject();
			result.ArrInit();
			return result;
		}
	}

	public static JSONObject Obj {
		get {
			JSONObject result = new JSONObject();
			result.ObjInit();
			return result;
		}
	}

	/// <summary>
	/// Tries true/false in any letter case, then an integer (non-zero is true), then counts any
	/// other non-empty text as true. "TRUE" and "yes" give true, "0" and "" give false, and
	/// containers give false.
	/// </summary>
	public bool Bool {
		get {
			if (this.type == Type.NUMBER || this.type == Type.STRING) {
				string b = s.ToLower();
				if (b == "true") return true;
				else if (b == "false") return false;
				int n;
				if (int.TryParse(s, out n)) return n != 0;
				if (s.Length > 0) return true;
			} else if (this.type == Type.NULL) return false;
			return false;
		}
	}

	public int Int {
		get {
			// Falls back to float parsing and truncates toward zero, so "3.9" gives 3 and "-3.9"
			// gives -3; unparseable text gives 0.
			if (this.type == Type.NUMBER || this.type == Type.STRING) {
				int result_i;
				if (int.TryParse(s, out result_i)) return result_i;
			
				float result_f;
				if (float.TryParse(s, out result_f)) return (int)result_f;
			} else if (this.type == Type.NULL) return 0;
			return 0;
		}
		set {
			type = Type.NUMBER;
			s = value.ToString ();
		}
	}

	public long Long {
		get {
			// No float fallback here: "3.5" gives 0 from Long but 3 from Int.
			if (this.type == Type.NUMBER || this.type == Type.STRING) {
				long result;
				if (long.TryParse(s, out result)) return result;
			} else if (this.type == Type.NULL) return 0;
			return 0;
		}
		set {
			type = Type.NUMBER;
			s = value.ToString ();
		}
	}
	
	public float Float {
		get {
			if (this.type == Type.NUMBER || this.type == Type.STRING) {
				float result;
				if (float.TryParse(s, out result)) return result;
			} else if (this.type == Type.NULL) return 0;
			return 0;
		}
		set {
			type = Type.NUMBER;
			s = value.ToString();
		}
	}
	
	public double Double {
		get {
			if (type == Type.NUMBER || type == Type.STRING) {
				double result;
				if (double.TryParse(s,out result)){ return result; }
			} else if (type == Type.NULL) {
				return 0;
			}
			return 0;
		}
		set {
			type = Type.NUMBER;
			s = value.ToString();
		}
	}

	public string String {
		get {
			// STRING text is unescaped only when it holds a backslash; a bare null token, NULL
			// nodes and containers read as empty.
			if (this.type == Type.STRING) {
				if (s.IndexOf('\\') >= 0) {
					return Unescape (s);
				}
				return s;
			} else if (this.type == Type.NUMBER) {
				if (s == "null") return string.Empty;
				return s;
			} else if (this.type == Type.NULL) {
				return string.Empty;
			} else {
				return string.Empty;
			}
		}
		// Escapes before storing because StringAppend writes s between quotes unchanged; the
		// StringRaw setter skips this and expects text that is already escaped.
		set {
			type = Type.STRING;
			s = EscapeJSON(value.ToString());
		}
	}
	public string StringRaw {
		get {
			if (type == Type.STRING) {
				return s;
			} else if (type == Type.NUMBER) {
				return s;
			} else if (type == Type.NULL) {
				return string.Empty;
			} else {
				return string.Empty;
			}
		}
		set {
			type = Type.STRING;
			s = value.ToString();
		}
	}
	public static DateTime BaseDate{
		get{
			return new DateTime(2012, 1, 1);
		}
	}
	public static string ToDBStr(DateTime date){
		return date.ToString("yyyyMMdd");
	}
	public static DateTime ToDataTime(string dbstr){
		DateTime d;
		if(DateTime.TryParse(dbstr, out d)){
			return d;
		}else{
			return BaseDate;
		}
	}

	public static string EscapeJSON(string aString) {
		if (aString == null) return string.Empty;
		bool Escaped = false;
		for (int index = 0; index < aString.Length; index++) {
			char y = aString[index];
			if (y > 127 || y=='\r' || y=='\n' || y=='\t' || y=='\\' || y=='"') {
				Escaped = true;
				break;
			}
		}
		if (!Escaped) {
			return aString;
		}
		StringBuilder sb = new StringBuilder ();
		for (int index = 0; index < aString.Length; index++) {
			char i = aString [index];
			if (i > 127)
				sb.Append (string.Format ("\\u{0:x4}", (int)i));
			else if (i=='\r') continue;
			else if (i=='\n') sb.Append("\\n");
			else if (i=='"')  sb.Append("\\\"");
			else if (i=='\\') sb.Append("\\\\");
			else
				sb.Append (i);
		}				
		return sb.ToString ();
	}
	
	public static string Unescape(string aString) {
		StringBuilder sb = new StringBuilder ();
		int index = 0;
		while (index < aString.Length) {
			if (aString [index] == '\\') {
				int num = aString.Length - index - 1;
				if (num < 1)
					break;
				char c = aString [index + 1];
				if (c == 'u' && num >= 5) {
					string str = aString.Substring (index + 2, 4);
					string newValue = ((char)int.Parse (str, System.Globalization.NumberStyles.HexNumber)).ToString ();
					sb.Append (newValue);
					index += 5;
				} else if (c == 'n') {
					sb.Append ('\n');
					index++;
				} else if (c=='t') {
					sb.Append ('\t');
					index++;
				} else if (c=='r') {
					index++;
				} else {
					sb.Append (c);
					index++;
				}
			} else
				sb.Append (aString [index]);
			index++;
		}
		return sb.ToString ();
	}

	// read up to the closing " and keep escapes as they are
	private static int ParseString(string str, int i, out string newToken) {
		// Starts after the opening quote and returns the position after the closing one. Escape
		// skips the character after a backslash, so \" does not end the token. Without a closing
		// quote the token is empty, because index keeps its start value.
		newToken = null;
		int num = i;
		int index = i;
		bool Escape = false;
		while (i < str.Length) {
			if (Escape) {
				Escape = false;
			} else {
				char c = str [i];
				if (c == '\\') {
					Escape = true;
				} else {
					if (c == '"') {
						index = i;
						i++;
						break;
					}
				}
			}
			i++;
		}
		newToken = str.Substring (num, index - num);
		return i;
	}

	// read up to ' ', ',', '{', '}', '[', ']' or a control character
	private static int ParseNotString(string s, int i, out string newToken) {
		// Returns the position of the stop character without consuming it, so the caller sees the
		// , } or ] after a bare token.
		newToken = null;
		int num = i;
		int index = i;
		while (i < s.Length) {
			char c = s [i];
			if (c != ' ') {
				if (c != ',') {
					if (c != '{' && c != '}') {
						if (c != '[' && c != ']') {
							if (c > ' ') {
								i++;
								continue;
							}
						}
					}
				}
			}
			index = i;
			break;
		}
		newToken = s.Substring (num, index - num);
		return i;
	}

	public override string ToString () {
		StringBuilder builder = new StringBuilder();
		this.StringAppend(builder, 0, false);
		return builder.ToString();
	}

	public string ToStringPretty () {
		StringBuilder builder = new StringBuilder();
		this.StringAppend(builder, 0, true);
		return builder.ToString();
	}
	
	public JSONObject this[int index] {
		get {
			if (this.type != Type.ARRAY) return new JSONObject();
			if (this.arrs.Count <= index) return new JSONObject();
			return this.arrs[index];
		}
	}

	public JSONObject this[string name] {
		get {
			return IndexOf(name);
		}
	}
	
	private JSONObject IndexOf(string name) {
		// A missing key or a non-object node gives a fresh NULL node, whose getters return 0,
		// false or an empty string.
		if (this.type != Type.OBJECT) return new JSONObject();
		if (!this.objs.ContainsKey(name)) return new JSONObject();
		return this.objs[name];
	}
	
	private void Parse(string aValue, ref int p) {
		// Dispatches on the first non-whitespace character. A closing brace or bracket in value
		// position is consumed and leaves this node NULL.
		p = GetJumpChar(aValue, p);
		if (aValue [p] == '}') {
			p = p + 1;
			return;
		}
		if (aValue [p] == ']') {
			p = p + 1;
			return;
		}
		if (aValue [p] == '{') {
			// Each pass starts on the { or a comma and reads one key: value pair. A } right after
			// it ends the object, which covers {} and a trailing comma. Duplicate keys keep the
			// last value.
			do {
				p = p + 1;
				p = GetJumpChar(aValue, p);
				this.type = Type.OBJECT;
				if (this.objs == null)
					this.objs = new Dictionary<string, JSONObject> ();
				if (aValue [p] == '}') {
					p = p + 1;
					p = GetJumpChar(aValue, p);		
					break;
				}
				string index;
				p = ParseObjToken (aValue, p, out index);
				p = GetJumpChar(aValue, p);
				// A key without a colon consumes one character and abandons the object, keeping
				// the pairs read so far.
				if (aValue [p] != ':') {
					p = p + 1;
					return;
				}
				p = p + 1;
				p = GetJumpChar(aValue, p);
				JSONObject jsonObject = new JSONObject ();
				jsonObject.Parse (aValue, ref p);
				this.objs [index] = jsonObject;
				p = GetJumpChar(aValue, p);				
				if (aValue [p] != ',') {
					if (aValue [p] == '}') {
						p = p + 1;
					}
					break;
				}
			} while (true);
		} else if (aValue [p] == '[') {
			// Same shape as the object loop; the element's own Parse has already skipped trailing
			// whitespace, so p is on the separator.
			do {
				p = p + 1;
				p = GetJumpChar(aValue, p);
				this.type = Type.ARRAY;
				if (this.arrs == null)
					this.arrs = new List<JSONObject> ();
				if (aValue [p] == ']') {
					p = p + 1;
					p = GetJumpChar(aValue, p);
					break;
				}
				JSONObject nValue = new JSONObject ();
				nValue.Parse (aValue, ref p);					
				this.arrs.Add (nValue);
				if (aValue [p] != ',') {
					if (aValue [p] == ']') {
						p = p + 1;
					}
					break;
				}
			} while (true);
		} else if (aValue [p] == '"') {
			p = p + 1;
			this.type = Type.STRING;
			p = ParseString (aValue, p, out this.s);
		} else {
			// Every unquoted token, including true, false and null, is kept as NUMBER text for the
			// getters to interpret.
			this.type = Type.NUMBER;
			p = ParseNotString (aValue, p, out this.s);
		}
		p = GetJumpChar(aValue, p);
	}

	private int GetJumpChar(string aValue, int p){
		while(p < aValue.Length){
			char c = aValue[p];
			if((int)c <= 32) p++;
			else break;
		}
		return p;
	}
		
	/// <summary>
	/// Skips ahead to the next quote, ignoring anything before it, and reads the quoted key with
	/// its escapes kept.
	/// </summary>
	private int ParseObjToken(string aValue, int p, out string index) {
		index = null;
		while (p < aValue.Length) {
			char c = aValue [p];
			if (c == '"') {
				p++;
				p = ParseString (aValue, p, out index);
				break;
			}
			p++;
		}
		return p;
	}

	/// <summary>
	/// Keys and STRING text are written between quotes exactly as stored, with no escaping here, so
	/// keys given to add appear verbatim. Other leaves append s; a NULL node has s null and adds
	/// nothing.
	/// </summary>
	private void StringAppend(StringBuilder builder, int Indent, bool Tab) {
		if (this.type == Type.OBJECT) {
			builder.Append ("{");
			this.IndentLine (builder, Indent, Tab);
			int num = 0;
			foreach (KeyValuePair<string, JSONObject> current in this.objs) {
				this.Space (builder, Indent + 1, Tab);
				builder.Append ("\"");
				builder.Append (current.Key);
				builder.Append ("\"");
				builder.Append (":");
				if (Tab) builder.Append(" ");
				current.Value.StringAppend (builder, Indent + 1, Tab);
				num++;
				if (num < this.objs.Count)
					builder.Append (",");
				this.IndentLine (builder, Indent, Tab);
			}
			this.Space (builder, Indent + 1, Tab);
			builder.Append ("}");
		} else if (this.type == Type.ARRAY) {
			builder.Append ("[");
			this.IndentLine (builder, Indent, Tab);
			int num2 = 0;
			foreach (JSONObject current2 in this.arrs) {
				this.Space (builder, Indent + 2, Tab);
				current2.StringAppend (builder, Indent + 1, Tab);
				num2++;
				if (num2 < this.arrs.Count)
					builder.Append (",");
				this.IndentLine (builder, Indent, Tab);
			}
			this.Space (builder, Indent + 1, Tab);
			builder.Append ("]");
		} else if (this.type == Type.STRING) {
			builder.Append ("\"");
			builder.Append (this.s);
			builder.Append ("\"");
		} else {
			builder.Append (this.s);
		}
	}

	private void Space(StringBuilder builder, int indent, bool tab) {
		if (tab) {
			for (int index = 0; index < indent; index++) {
				builder.Append ("  ");
			}
		}
	}

	private void IndentLine(StringBuilder builder, int indent, bool tab) {
		if (tab) {
			builder.Append ("\n");
		}
	}

	//API追加
	public Type type_get { get { return type; } }
	public bool CheckName(string name){
		if(type==Type.OBJECT){
			if(objs.ContainsKey(name)) return true;
		}
		return false;
	}

	/// <summary>
	/// JSONを生成
	/// </summary>
	/// <returns>生成物</returns>
	/// <param name="value">値</param>
	public static JSONObject CreateLong(long value){
		JSONObject ret=new JSONObject();
		ret.type = Type.NUMBER;
		ret.s = value.ToString ();
		return ret;
	}

	//API追加
	public static JSONObject Create(string value){
		JSONObject ret=new JSONObject();
		ret.type = Type.STRING;
		ret.s = EscapeJSON(value);
		return ret;
	}
	/// <summary>
	/// JSONを取得
	/// </summary>
	/// <returns>JSON</returns>
	/// <param name="name">連想配列でなければnullを返す</param>
	public JSONObject GetJson(string name){
		// Unlike the string indexer, a non-object node gives null here; a missing key still gives
		// a fresh NULL node.
		if (type == Type.OBJECT) {
			//連想配列に存在するかチェック
			if (objs.ContainsKey (name)) {
				return objs[name];
			}
			return new JSONObject();
		}
		return null;
	}

	private string tihs_objs_debug(){
		if(objs ==null) return "nokeys";
		string k="";
		foreach(KeyValuePair<string, JSONObject> current in this.objs) {
			k+=current.Key+",";
		}
		return "[" + k + "]";
	}

	/// <summary>
	/// JSONオブジェクトにする
	/// </summary>
	private void ObjInit(){
		// Switching kind discards the old content: an add(name, ...) call on an array node leaves
		// an empty object, losing its elements; add(JSONObject) likewise resets an object or leaf
		// to an empty list.
		if (type == Type.OBJECT)
			return;//既に登録済み
		//初期化
		type = Type.OBJECT;
		objs = new Dictionary<string, JSONObject>();
		arrs = null;
		s = null;
	}
	/// <summary>
	/// JSON配列にする
	/// </summary>
	private void ArrInit(){
		if (type == Type.ARRAY)
			return;//既に登録済み
		//初期化
		type = Type.ARRAY;
		objs = null;
		arrs = new List<JSONObject>();
		s = null;
	}
	/// <summary>
	/// 連想配列にint型の値を追加
	/// 既にある場合は、上書きします。
	/// </summary>
	/// <param name="name">キー名</param>
	/// <param name="value">値</param>
	public void add(string name, int value){
		ObjInit();
		JSONObject js = new JSONObject ();
		js.type = Type.NUMBER;
		js.s = value.ToString ();
		objs [name] = js;
	}
	public void add(string name, long value){
		ObjInit();
		objs [name] = CreateLong (value);
	}

	/// <summary>
	/// 連想配列にbool型の値を追加
	/// </summary>
	/// <param name="name">キー名</param>
	/// <param name="value">値</param>
	public void add(string name, bool value){
		ObjInit();
		JSONObject js = new JSONObject ();
		js.type = Type.NUMBER;
		// Stored as a NUMBER token, so it serializes as a bare true or false and Bool reads it
		// back.
		js.s = value ? "true" : "false";
		objs [name] = js;
	}
	/// <summary>
	/// 連想配列にstring型の値を追加
	/// </summary>
	/// <param name="name">キー名</param>
	/// <param name="value">値</param>
	public void add(string name, string value){
		ObjInit();
		objs[name] = Create(value);
	}
	/// <summary>
	/// 連想配列にdouble型の値を追加
	/// </summary>
	/// <param name="name">キー名</param>
	/// <param name="value">値</param>
	public void add(string name, double value){
		ObjInit();
		JSONObject js = new JSONObject ();
		js.type = Type.NUMBER;
		js.s = value.ToString ();
		objs [name] = js;
	}
	public void add(string name, DateTime value){
		// Stored as STRING text in year/month/day hour:minute:second form, which AsDateData parses
		// through ToDataTime.
		add (name, value.ToString ("yyyy/MM/dd HH:mm:ss"));
	}
	/// <summary>
	/// 連想配列にJSONObject型の値を追加
	/// </summary>
	/// <param name="name">キー名</param>
	/// <param name="value">値</param>
	public void add(string name, JSONObject value){
		ObjInit();
		// Stores the node itself, not a copy, so later changes to value show in this tree.
		objs[name] = value;
	}
	public void SetJson(string name, JSONObject value){
		add (name, value);
	}

	/// <summary>
	/// JSON配列に値を追加
	/// </summary>
	/// <param name="value">値</param>
	public void add(JSONObject value){
		ArrInit();
		arrs.Add(value);
	}

	/// <summary>
	/// 配列要素を取得
	/// </summary>
	/// <value>The items.</value>
	public List<JSONObject> Items{ get { 
			// For an array this is the live list, so changes to it change the node; for an object
			// it is a new list of the values in dictionary enumeration order.
			if (type == Type.ARRAY) {
				//JSON配列:配列そのものを返却
				return arrs;
			} else if (type == Type.OBJECT) {
				//JSONオブジェクト:含まれている値の配列を返却
				List<JSONObject> r = new List<JSONObject> ();
				foreach (JSONObject jo in objs.Values) {
					r.Add (jo);
				}
				return r;
			}
			//それ以外:空リストを返却
			return new List<JSONObject>();
		} }
	
	//別名
	public int AsInt{get{return Int;}}
	public long AsLong { get { return Long; } }
	public bool AsBool { get { return Bool; } }
	public string AsString { get { return String; } }
	public string AsStringEscape { get { return EscapeJSON (String); } }

	public float AsFloat{get{return Float;}}
	public double AsDouble { get { return Double; } }
	public DateTime AsDateData{ get { return JSONObject.ToDataTime(this.String); } }

	public int GetInt() { return Int; }
	public bool GetBool() { return Bool; }
	public string GetString() { return String; }
	public float GetFloat() { return Float; }

	/// <summary>
	/// キーの要素をValueのリストにして取得
	/// </summary>
	/// <param name="name">キー名</param>
	public List<NordaZa.Json.Value> GetValueList(string name){
		List<NordaZa.Json.Value> list = new List<NordaZa.Json.Value>();
		// A missing key or a non-object gives a NULL node with empty Items, so the result is an
		// empty list, never null.
		JSONObject target = this[name];
		foreach (JSONObject item in target.Items) {
			list.Add(new NordaZa.Json.Value(item));
		}
		return list;
	}
}//JSONObjct

}//namespace
