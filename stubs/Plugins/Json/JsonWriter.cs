// Stand-in for JsonFx's JsonFx.Json.JsonWriter, as JsonFxObject calls it: System.Text.Json writes the
// value's public members.
using System.Text.Json;

namespace JsonFx.Json
{
	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, value == null ? typeof(object) : value.GetType());
		}
	}
}
