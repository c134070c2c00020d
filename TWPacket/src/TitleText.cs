/*
 * Holds the title-screen text table and its language code in a lazily created singleton; GetText
 * reads from it, and LoadingUI pulls its keys for CDN pages.
 */
using System;

public class TitleText
{
	private static TitleText _instance;

	private TextTable textTable;

	private string _langCode = string.Empty;

	public static TitleText instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new TitleText();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The same-language check runs before the table is taken, so a new table for the current code
	/// is ignored. Unlike LocalizedText, it reloads four GUIs (not CommonLoading) and sets no
	/// fonts.
	/// </summary>
	public static void Load(TextTable table, string langCode)
	{
		langCode = langCode.ToUpper();
		if (instance._langCode == langCode)
		{
			return;
		}
		if (!LanguageCode.SupportedLanguage.IsSupported(langCode))
		{
			langCode = LanguageCode.LangOption_Default();
		}
		instance._langCode = langCode;
		instance.textTable = table;
		LanguageCode.ReloadGUI("CommonUI");
		LanguageCode.ReloadGUI("ModelessPopupUIs");
		LanguageCode.ReloadGUI("VillageHUD");
		LanguageCode.ReloadGUI("Title");
	}

	public static string GetText(string key, params object[] args)
	{
		if (instance.textTable == null)
		{
			return string.Empty;
		}
		string result = instance.textTable.GetTextOrEmptyText(key, args);
		return result;
	}

	public static string GetLanguage()
	{
		return instance._langCode;
	}

	public string[] GetKEYList()
	{
		if (textTable == null)
		{
			return null;
		}
		return textTable.GetKEYList();
	}
}
