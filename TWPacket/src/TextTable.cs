/*
 * Parses a pipe-separated text asset into a map from keys to strings for one language column. Load
 * resets the table, fetches the asset, finds the language column in the header row and reads each
 * row after it. GetTextOrEmptyText looks keys up and formats them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TextTable
{
	private string tag = string.Empty;

	private string language = string.Empty;

	private Dictionary<string, string> _dicText = new Dictionary<string, string>();

	/// <summary>
	/// Clears state first, so a failed load leaves an empty table with no tag or language. With
	/// exceptCache, the asset is loaded through LoadExcepted from the Texts/ folder, with that
	/// prefix stripped from tag.
	/// </summary>
	public bool Load(string tag, string language, bool exceptCache = true)
	{
		this.language = string.Empty;
		_dicText.Clear();
		this.tag = string.Empty;
		if (language == string.Empty || tag == string.Empty)
		{
			return false;
		}
		TextAsset textAsset = null;
		textAsset = ((!exceptCache) ? ((TextAsset)Game.contents.Load(tag, typeof(TextAsset))) : ((TextAsset)Game.contents.LoadExcepted("Texts/", tag.Replace("Texts/", string.Empty), typeof(TextAsset))));
		if (textAsset == null)
		{
			return false;
		}
		StringReader stringReader = new StringReader(textAsset.text);
		int num = 0;
		string text = language.ToString();
		// The header match ignores case. Header "KEY|EN|FR" with language "fr" gives column 2, so
		// row "hello|Hello|Bonjour" maps hello to Bonjour.
		string[] array = stringReader.ReadLine().Split('|');
		for (num = 0; num < array.Length && !(array[num].ToLower() == text.ToLower()); num++)
		{
		}
		if (num == array.Length)
		{
			return false;
		}
		for (string text2 = stringReader.ReadLine(); text2 != null; text2 = stringReader.ReadLine())
		{
			string[] array2 = text2.Split('|');
			string text3 = array2[0];
			if (text3 == string.Empty)
			{
				continue;
			}
			string text4 = array2[0];
			if (text4 == null || text4.Length <= 0)
			{
				continue;
			}
			string text5 = array2[num];
			// Turns literal backslash-n sequences into newlines; when a key repeats, the first row
			// wins.
			text5 = text5.Replace("\\n", "\n");
			if (_dicText.ContainsKey(text4))
			{
				continue;
			}
			_dicText.Add(text4, text5);
		}
		this.tag = tag;
		this.language = language;
		Game.contents.UnloadAsset(textAsset);
		return true;
	}

	/// <summary>
	/// A missing or empty entry returns the key itself. With args, "{0} gold" and 5 give "5 gold";
	/// a format error yields an empty string.
	/// </summary>
	public string GetTextOrEmptyText(string key, params object[] args)
	{
		string value = string.Empty;
		_dicText.TryGetValue(key, out value);
		if (value == null || value == string.Empty)
		{
			return key.ToString();
		}
		if (args != null && args.Length > 0)
		{
			try
			{
				value = string.Format(value, args);
			}
			catch (Exception)
			{
				value = string.Empty;
			}
		}
		return value;
	}

	public string GetTextOrEmptyText(int key, params object[] args)
	{
		return GetTextOrEmptyText(key.ToString(), args);
	}

	public string[] GetKEYList()
	{
		if (_dicText == null)
		{
			return null;
		}
		// Copies the keys into a new array, in dictionary order.
		string[] array = new string[_dicText.Count];
		_dicText.Keys.CopyTo(array, 0);
		return array;
	}
}
