using UnityEngine;

/// <summary>
/// Lets an instance be used as a condition, where null converts to false.
/// </summary>
public class Nullable {
	
	public static implicit operator bool(Nullable exists){
		return exists != null;
	}

	/// <summary>
	/// True when a JSON field is there and holds a value: a missing field and a JSON null both
	/// give false.
	/// </summary>
	public static bool HasValue(JSONObject value){
		return value != null && value.type != JSONObject.Type.NULL;
	}
}
