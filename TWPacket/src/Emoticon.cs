using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Emoticons in chat text. An emoticon is written in the text as a tag ("[emo" + number + "]"); where it stands,
/// the text keeps a blank and the emoticon's sprite (Prefabs/Emoticon/number) is placed over it.
/// </summary>
public static class Emoticon
{
	public const string emoticonPattern = @"\[emo\d+\]";
	// Width an emoticon takes in a line of text.
	public static int emoticonWidth = 40;

	public static string Tag(int number)
	{
		return "[emo" + number + "]";
	}

	/// <summary>
	/// Creates the emoticon of tag under parent, named index, at pos. Returns null for a tag without its prefab.
	/// </summary>
	public static Transform SetResource(int index, Transform parent, string tag, Vector3 pos)
	{
		string number = Regex.Match(tag, @"\d+").Value;
		Object prefab = Game.contents.Load(Strings.PreFabPath.PathEmoticon + number, typeof(GameObject));
		if (prefab == null)
			return null;

		GameObject obj = Object.Instantiate(prefab) as GameObject;
		obj.name = index.ToString();
		obj.transform.parent = parent;
		obj.transform.localPosition = pos;
		obj.layer = parent.gameObject.layer;
		return obj.transform;
	}

	/// <summary>
	/// Returns msg with each tag replaced by blanks as wide as an emoticon, and places the emoticons under parent
	/// at the place of their tags in the line textMesh draws.
	/// </summary>
	public static string markup(Transform parent, string msg, TextMesh textMesh)
	{
		if (string.IsNullOrEmpty(msg))
			return msg;

		// Width of one character of this text mesh, and how many blanks cover an emoticon.
		float charWidth = textMesh.characterSize * textMesh.fontSize * 0.1f;
		int blanks = Mathf.Max(1, Mathf.CeilToInt(emoticonWidth / Mathf.Max(charWidth, 1f)));
		string blank = new string(' ', blanks);

		string result = msg;
		Match match = Regex.Match(result, emoticonPattern);
		while (match.Success)
		{
			SetResource(match.Index, parent, match.Value, new Vector3(match.Index * charWidth, 0f, 0f));
			result = result.Remove(match.Index, match.Length).Insert(match.Index, blank);
			match = Regex.Match(result, emoticonPattern);
		}
		return result;
	}
}
