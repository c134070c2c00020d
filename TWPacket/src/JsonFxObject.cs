/*
 * Holds a mutable tree of typed nodes built from a JSON object string with JsonFx, and writes such
 * a tree back to JSON. The string constructor deserializes into plain dictionaries and lists.
 * AddObjectList(name, object) and FromPlain then wrap each value recursively: dictionaries and
 * other collections become OBJECT or ARRAY nodes, and scalars become leaves holding a boxed value
 * in val. DataToJSON runs the reverse path, with ToPlain unwrapping nodes into plain collections
 * for JsonWriter. Container writes check the node's type first and ignore calls that do not match
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

using JsonFx.Json;

/*
 * JSONObjectは
 * 情報量が少ないため、情報量が多く折りたたみが複雑な
 * JSON受信向けにJsonFXを使うための情報を作成
 */
public class JsonFxObject {

	public enum Type {
		ARRAY = 0,			//配列
		OBJECT = 1,			//連想配列
		STRING = 2,			//文字列
		NUMBER = 3,			//数値
		NULL = 4,			//空
		
	}
	
	private	Dictionary<string, JsonFxObject> objs 	= null;
	private List<JsonFxObject>	arrs 	= null;	//配列として受け取る場合
	
	/// <summary>
	/// Boxed payload of a leaf. The typed getters unbox it with a direct cast, so reads must use
	/// the type it was stored as: an int stored through Int and read through Long throws
	/// InvalidCastException.
	/// </summary>
	private	object	val = null;
	
	/// <summary>
	/// Starts as NULL. A node from the parameterless constructor cannot become a container through
	/// the public members, since every container write requires ARRAY or OBJECT already.
	/// </summary>
	private Type type = JsonFxObject.Type.NULL;
	
	
	public JsonFxObject() { }
		
	public JsonFxObject(string  jsonstr) {
		// Null or empty text leaves a NULL node with no children; SetDataHash turns that case into
		// an empty OBJECT.
		if (jsonstr == null || jsonstr == string.Empty) {
			this.type = JsonFxObject.Type.NULL;
			return;
		}
		
		// The result is requested as a Dictionary<string, object>, so the text is expected to be a
		// JSON object.
		Dictionary<string, object> json =  JsonReader.Deserialize<Dictionary<string, object>>(jsonstr);

		this.objs = new Dictionary<string, JsonFxObject>();	
		this.type = JsonFxObject.Type.OBJECT;
		foreach (KeyValuePair<string, object> kvp in json) {
			// A JSON null arrives as a null value and comes back from FromPlain as a null node.
			// AddObjectList(string, JsonFxObject) skips it, so such keys are absent from the tree.
			this.AddObjectList(kvp.Key, kvp.Value);
		}
	}

	public JsonFxObject.Type JsonType {
		get{ return this.type; }
	}


	/// <summary>
	/// Hash形式のJSONより生成
	/// </summary>
	/// <returns>生成物</returns>
	/// <param name="jsonstr">JSON文字列</param>
	public static JsonFxObject SetDataHash(string  jsonstr) {
		JsonFxObject ret = new JsonFxObject(jsonstr);
		ret.type = JsonFxObject.Type.OBJECT;
		if(ret.objs == null){ //未初期化機防止
			ret.objs = new Dictionary<string, JsonFxObject>();
		}
		return ret;
	}

	public static string DataToJSON(JsonFxObject data){
		// Leaves, and any node without a child collection, serialize to an empty string.
		if (data.arrs == null && data.objs == null) {
			return string.Empty;
		}

		switch (data.type) {
		case JsonFxObject.Type.ARRAY:	return JsonWriter.Serialize(ToPlain(data));
		case JsonFxObject.Type.OBJECT:	return JsonWriter.Serialize(ToPlain(data));
		}
		return string.Empty;
	}

	/// <summary>
	/// Inverse of FromPlain: ARRAY nodes become List&lt;object&gt;, OBJECT nodes a new
	/// Dictionary&lt;string, object&gt;, and anything else its val, so a NULL leaf or a null child
	/// becomes null.
	/// </summary>
	private static object ToPlain(JsonFxObject node){
		if (node != null && node.arrs != null && node.type == JsonFxObject.Type.ARRAY) {
			return node.arrs.ConvertAll<object>(ToPlain);
		}
		if (node != null && node.objs != null && node.type == JsonFxObject.Type.OBJECT) {
			Dictionary<string, object> dict = new Dictionary<string, object>();
			foreach (KeyValuePair<string, JsonFxObject> kvp in node.objs) dict[kvp.Key] = ToPlain(kvp.Value);
			return dict;
		}
		return node == null ? null : node.val;
	}

	private static JsonFxObject FromPlain(object value){
		JsonFxObject node = new JsonFxObject();
		// The dictionary test must stay first: a dictionary is also IEnumerable and would
		// otherwise become an array of key/value pairs. Children go through AddObjectList, so
		// nested collections recurse back here.
		if (value is IDictionary<string, object>) {
			node.type = JsonFxObject.Type.OBJECT;
			node.objs = new Dictionary<string, JsonFxObject>();
			foreach (KeyValuePair<string, object> kvp in (IDictionary<string, object>)value) node.AddObjectList(kvp.Key, kvp.Value);
		} else if (value is System.Collections.IEnumerable) {
			node.type = JsonFxObject.Type.ARRAY;
			node.arrs = new List<JsonFxObject>();
			foreach (object item in (System.Collections.IEnumerable)value) node.AddObjectList(item);
		} else {
			return (JsonFxObject)value;
		}
		return node;
	}
	public string ToJsonString(){
		return DataToJSON (this);
	}

	public int Int {
		set{
			type = JsonFxObject.Type.NUMBER;
			val = value;
		}
		get{
			return (int)val;
		}
	}
	public long Long {
		set{
			type = JsonFxObject.Type.NUMBER;
			val = value;
		}
		get{
			return (long)val;
		}
	}
	public float Float {
		set{
			type = JsonFxObject.Type.NUMBER;
			val = value;
		}
		get{
			return (float)val;
		}
	}
	public double Double {
		set {
			type = JsonFxObject.Type.NUMBER;
			val = value;
		}
		get {
			return (double)val;
		}
	}

	/// <summary>
	/// Bools are tagged NUMBER, so JsonType cannot tell them from numbers.
	/// </summary>
	public bool Bool {
		set {
			type = JsonFxObject.Type.NUMBER;
			val = value;
		}
		get {
			return (bool)val;
		}
	}
	public string String {
		set {
			type = JsonFxObject.Type.STRING;
			val = value;
		}
		get {
			return (string)val;
		}
	}
	
	public int Count{
		get{
			if(type == JsonFxObject.Type.ARRAY){
				return this.arrs.Count;
			}else if(type == JsonFxObject.Type.OBJECT){
				return this.objs.Count;
			}
			return 1;
		}
	}
	

	//HashTable的な取得方法
	public	JsonFxObject	this[string key]{
		// Null for a missing key and for any non-OBJECT node, so check the result before chaining
		// lookups.
		get{
			if(this.type != JsonFxObject.Type.OBJECT){
				return null;
			}
			if(this.objs == null){ //未初期化機防止
				this.type = JsonFxObject.Type.OBJECT;
				this.objs = new Dictionary<string, JsonFxObject>();	
			}
			if(!this.objs.ContainsKey(key)){
				return null;
			}
			return objs[key];
		}
		// Writes only into OBJECT nodes. The final assignment always runs, so an existing key is
		// replaced and a null value is stored as a null entry, even though AddObjectList itself
		// skips nulls.
		set{
			if(this.type != JsonFxObject.Type.OBJECT){
				return ;
			}
			if(this.objs == null){ //未初期化機防止
				this.type = JsonFxObject.Type.OBJECT;
				this.objs = new Dictionary<string, JsonFxObject>();	
			}
			if(!this.objs.ContainsKey(key)){	//未設定キーだったらValueをそのまま登録
				AddObjectList(key, value);
			}
			objs[key] = value;
		}
	}
	

	//行列的な取得方法
	public	JsonFxObject	this[int idx]{
		get{
			if(this.type != JsonFxObject.Type.ARRAY){
				return null;
			}
			if(idx < 0) { return null; }
			if(this.arrs == null){
				this.type = JsonFxObject.Type.ARRAY;
				this.arrs = new List<JsonFxObject>();
			}
			//範囲外
			if(this.arrs.Count == 0 || this.arrs.Count <= idx){
				return null;
			}
			return this.arrs[idx];
		}
		// Only an index up to Count works. At Count the value is appended and the assignment
		// rewrites that same slot (Count 2, idx 2 leaves Count 3); a larger index appends and then
		// the List indexer throws.
		set{
			if(this.type != JsonFxObject.Type.ARRAY){
				return ;
			}
			if(idx < 0)	return;
			if(this.arrs == null){
				this.type = JsonFxObject.Type.ARRAY;
				this.arrs = new List<JsonFxObject>();
			}
			//範囲内外問わず0なら追加
			if(this.arrs.Count == 0 || this.arrs.Count <= idx){
				AddObjectList(value);
			}

			this.arrs[idx] = value;
		}
	}

	/// <summary>
	/// The scalar overloads wrap the value in a fresh leaf and append it, so like
	/// AddObjectList(JsonFxObject) they do nothing unless this node is an ARRAY.
	/// </summary>
	public void AddObjectList(int val){
		JsonFxObject js = new JsonFxObject ();
		js.Int = val;
		AddObjectList (js);
	}
	public void AddObjectList(long val){
		JsonFxObject js = new JsonFxObject ();
		js.Long = val;
		AddObjectList (js);
	}
	public void AddObjectList(float val){
		JsonFxObject js = new JsonFxObject ();
		js.Float = val;
		AddObjectList (js);
	}
	public void AddObjectList(double val){
		JsonFxObject js = new JsonFxObject ();
		js.Double = val;
		AddObjectList (js);
	}
	public void AddObjectList(bool val){
		JsonFxObject js = new JsonFxObject ();
		js.Bool = val;
		AddObjectList (js);
	}
	public void AddObjectList(string val){
		JsonFxObject js = new JsonFxObject ();
		js.String = val;
		AddObjectList (js);
	}
	/// <summary>
	/// Dispatches on the boxed runtime type. A hash or an array as JsonReader gives it becomes a
	/// node; any other value must be a JsonFxObject or null, otherwise the cast throws.
	/// </summary>
	public void AddObjectList(object value){
		// The string test must precede the FromPlain fallback, since a string is IEnumerable and
		// FromPlain would treat it as an array.
		if		(value is int)		this.AddObjectList((int)value);
		else if (value is long)		this.AddObjectList((long)value);
		else if (value is float)	this.AddObjectList((float)value);
		else if (value is double)	this.AddObjectList((double)value);
		else if (value is bool)		this.AddObjectList((bool)value);
		else if (value is long)		this.AddObjectList((long)value);
		else if (value is string)	this.AddObjectList((string)value);
		else 						this.AddObjectList(FromPlain(value));
	}
	
	
	public void AddObjectList(JsonFxObject json){
		if(this.type != JsonFxObject.Type.ARRAY){
			return ;
		}
		if(this.arrs == null){ //未初期化機防止
			this.type = JsonFxObject.Type.ARRAY;
			this.arrs = new List<JsonFxObject>();
		}
		if(json == null){
			return;
		}
		this.arrs.Add(json);
	}
	
	public void AddObjectList(string name, int val){
		JsonFxObject js = new JsonFxObject ();
		js.Int = val;
		AddObjectList (name, js);
	}
	public void AddObjectList(string name, long val){
		JsonFxObject js = new JsonFxObject ();
		js.Long = val;
		AddObjectList (name, js);
	}
	public void AddObjectList(string name, float val){
		JsonFxObject js = new JsonFxObject ();
		js.Float = val;
		AddObjectList (name, js);
	}
	public void AddObjectList(string name, double val){
		JsonFxObject js = new JsonFxObject ();
		js.Double = val;
		AddObjectList (name, js);
	}
	public void AddObjectList(string name, bool val){
		JsonFxObject js = new JsonFxObject ();
		js.Bool = val;
		AddObjectList (name, js);
	}
	public void AddObjectList(string name, string val){
		JsonFxObject js = new JsonFxObject ();
		js.String = val;
		AddObjectList (name, js);
	}
	public void AddObjectList(string name, object value){
		if		(value is int)		this.AddObjectList(name, (int)	value);
		else if (value is long)		this.AddObjectList(name, (long)	value);
		else if (value is float)	this.AddObjectList(name, (float)	value);
		else if (value is double)	this.AddObjectList(name, (double)value);
		else if (value is bool)		this.AddObjectList(name, (bool)	value);
		else if (value is long)		this.AddObjectList(name, (long)	value);
		else if (value is string)	this.AddObjectList(name, (string)value);
		else						this.AddObjectList(name, FromPlain(value));
	}
	/// <summary>
	/// Never replaces: an existing key keeps its first value, and null values are skipped, unlike
	/// the string indexer setter.
	/// </summary>
	public void AddObjectList(string name, JsonFxObject val){
		if(this.type != JsonFxObject.Type.OBJECT){
			return ;
		}
		if(this.objs == null){ //未初期化機防止
			this.type = JsonFxObject.Type.OBJECT;
			this.objs = new Dictionary<string, JsonFxObject>();	
		}
		if(val == null){
			return;
		}
		
		if(this.objs.ContainsKey(name)){
			return;
		}
		this.objs.Add(name, val);
	}
	
	public JsonFxObject GetJsonValue(string name){
		if(this.type != JsonFxObject.Type.OBJECT){
			return null;
		}
		if(this.objs == null){ //未初期化機防止
			this.type = JsonFxObject.Type.OBJECT;
			this.objs = new Dictionary<string, JsonFxObject>();	
		}
		
		if(!this.objs.ContainsKey(name)){
			return null;	
		}
		return this.objs[name];
	}
	
	/// <summary>
	/// Empties a container's children but keeps its type, so the node can be refilled; leaves are
	/// left as they are.
	/// </summary>
	public void Clear(){
		switch(type){
		case Type.ARRAY:
			this.arrs.Clear();
			break;
		case Type.OBJECT:
			this.objs.Clear();
			break;	
		}
		
	}

}//class
