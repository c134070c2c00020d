using System.Collections.Generic;

/// <summary>
/// Hands out JSONObjects and takes them back for reuse. Get() gives an empty NULL object,
/// Get(type) an empty object of that type and Get(text) the parsed text.
/// </summary>
public static class JSONObjectPool
{
	const int MAX_POOLED = 256;

	static readonly Stack<JSONObject> pool = new Stack<JSONObject>();

	public static JSONObject Get()
	{
		return Get(JSONObject.Type.NULL);
	}

	public static JSONObject Get(JSONObject.Type type)
	{
		JSONObject obj;
		lock (pool)
		{
			obj = pool.Count > 0 ? pool.Pop() : null;
		}
		if (obj == null)
			return new JSONObject(type);
		obj.Clear(type);
		return obj;
	}

	public static JSONObject Get(string text)
	{
		return new JSONObject(text);
	}

	/// <summary>
	/// An object holding each entry of fields as a string field, in the dictionary's order.
	/// </summary>
	public static JSONObject Get(Dictionary<string, string> fields)
	{
		JSONObject obj = Get(JSONObject.Type.OBJECT);
		foreach (KeyValuePair<string, string> field in fields)
			obj.AddField(field.Key, field.Value);
		return obj;
	}

	/// <summary>
	/// Gives obj back. The caller must not use it afterwards; what it held stays intact for
	/// whoever kept a child of it.
	/// </summary>
	public static void Release(JSONObject obj)
	{
		if (obj == null)
			return;
		lock (pool)
		{
			if (pool.Count < MAX_POOLED && !pool.Contains(obj))
			{
				obj.Clear(JSONObject.Type.NULL);
				pool.Push(obj);
			}
		}
	}
}
