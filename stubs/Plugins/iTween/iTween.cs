using System.Collections;
using UnityEngine;

// Stand-in for iTween: tweens of scale, position, rotation and plain values, described by a Hashtable
// of named arguments. Every tween ends at once: the object takes its end value, "onupdate" hears the
// end value, and "oncomplete" is called (as a message to "oncompletetarget", default the tweened
// object, with "oncompleteparams"). Time, delay, easing and looping are not waited for.
public class iTween : MonoBehaviour
{
	// A Hashtable from alternating names and values.
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hashTable = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hashTable[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		}
		return hashTable;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		args = Clean(args);
		target.transform.localScale = Vector3Arg(args, "scale", target.transform.localScale);
		Complete(target, args);
	}

	// Scales from the given scale back to the current one.
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Complete(target, Clean(args));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		args = Clean(args);
		bool isLocal = BoolArg(args, "islocal");
		Transform t = target.transform;
		Vector3 position = Vector3Arg(args, "position", isLocal ? t.localPosition : t.position);
		if (isLocal)
		{
			t.localPosition = position;
		}
		else
		{
			t.position = position;
		}
		Complete(target, args);
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		args = Clean(args);
		Vector3 amount = Vector3Arg(args, "amount", Vector3.zero);
		target.transform.localPosition = target.transform.localPosition + amount;
		Complete(target, args);
	}

	// Rotates by the given amounts, in full turns.
	public static void RotateBy(GameObject target, Hashtable args)
	{
		args = Clean(args);
		Vector3 amount = Vector3Arg(args, "amount", Vector3.zero);
		target.transform.localEulerAngles = target.transform.localEulerAngles + amount * 360f;
		Complete(target, args);
	}

	// Tweens a value from "from" to "to", reporting it to "onupdate".
	public static void ValueTo(GameObject target, Hashtable args)
	{
		args = Clean(args);
		if (args.Contains("onupdate") && args.Contains("to"))
		{
			GameObject updateTarget = args.Contains("onupdatetarget") ? (GameObject)args["onupdatetarget"] : target;
			updateTarget.SendMessage((string)args["onupdate"], args["to"], SendMessageOptions.DontRequireReceiver);
		}
		Complete(target, args);
	}

	protected static Hashtable Clean(Hashtable args)
	{
		Hashtable cleaned = new Hashtable(args.Count);
		foreach (DictionaryEntry entry in args)
		{
			object value = entry.Value;
			if (value is int || value is double)
			{
				value = System.Convert.ToSingle(value);
			}
			cleaned[((string)entry.Key).ToLowerInvariant()] = value;
		}
		return cleaned;
	}

	protected static bool BoolArg(Hashtable args, string name)
	{
		return args.Contains(name) && (bool)args[name];
	}

	// The Vector3 argument of this name, or its x/y/z arguments applied to the given value.
	protected static Vector3 Vector3Arg(Hashtable args, string name, Vector3 value)
	{
		if (args.Contains(name) && args[name] is Vector3)
		{
			return (Vector3)args[name];
		}
		if (args.Contains("x"))
		{
			value.x = (float)args["x"];
		}
		if (args.Contains("y"))
		{
			value.y = (float)args["y"];
		}
		if (args.Contains("z"))
		{
			value.z = (float)args["z"];
		}
		return value;
	}

	protected static void Complete(GameObject target, Hashtable args)
	{
		if (!args.Contains("oncomplete"))
		{
			return;
		}
		GameObject completeTarget = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
		completeTarget.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}
}
