// Stands in for the game's server: small readers and builders over System.Text.Json nodes.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static class Json
	{
		public static string Str(JsonObject o, string name)
		{
			JsonValue v = o[name] as JsonValue;
			if (v == null)
				return null;
			string s;
			if (v.TryGetValue(out s))
				return s;
			return v.ToJsonString();
		}

		public static long Long(JsonObject o, string name, long fallback)
		{
			return Long(o[name], fallback);
		}

		public static long Long(JsonNode node, long fallback)
		{
			JsonValue v = node as JsonValue;
			if (v == null)
				return fallback;
			long l;
			double d;
			string s;
			if (v.TryGetValue(out l))
				return l;
			if (v.TryGetValue(out d))
				return (long)d;
			if (v.TryGetValue(out s) && long.TryParse(s, out l))
				return l;
			return fallback;
		}

		public static JsonArray Array<T>(IEnumerable<T> items) where T : JsonNode
		{
			JsonArray a = new JsonArray();
			foreach (T item in items)
				a.Add(item);
			return a;
		}

		/// <summary>An object holding one empty list under name (the shape of the client's *_info_state parts).</summary>
		public static JsonObject EmptyList(string name)
		{
			JsonObject o = new JsonObject();
			o[name] = new JsonArray();
			return o;
		}
	}
}
