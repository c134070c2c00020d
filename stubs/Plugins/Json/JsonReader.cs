// Stand-in for JsonFx's JsonFx.Json.JsonReader, as JsonFxObject calls it: System.Text.Json does the
// reading. Like JsonFx, a JSON object read as Dictionary<string, object> holds plain .NET values: int
// (long, or double, when the number does not fit), string, bool, null, Dictionary<string, object> and
// object[].
using System.Collections.Generic;
using System.Text.Json;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			if (typeof(T).IsAssignableFrom(typeof(Dictionary<string, object>)))
			{
				using (JsonDocument doc = JsonDocument.Parse(value))
				{
					return (T)ToValue(doc.RootElement);
				}
			}
			return JsonSerializer.Deserialize<T>(value);
		}

		private static object ToValue(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> obj = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						obj[property.Name] = ToValue(property.Value);
					}
					return obj;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
					{
						list.Add(ToValue(item));
					}
					return list.ToArray();
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					if (element.TryGetInt32(out int i))
						return i;
					if (element.TryGetInt64(out long l))
						return l;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
