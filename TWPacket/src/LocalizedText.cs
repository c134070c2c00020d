/*
 * Holds the process-wide UI text table from the Texts/UI_str asset together with its language
 * code. Load validates the code, installs the table and reinitialises fonts. On a real language
 * change it also resets the default sprite font and reloads five GUIs, and then it feeds the keys
 * to LoadingUI. LoadNoFont only swaps the table. GetText returns an empty string until a table is
 * set.
 */
using System;

public class LocalizedText
{
	private static LocalizedText _instance;

	private TextTable textTable;

	private string _langCode = string.Empty;

	public static LocalizedText instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new LocalizedText();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Uppercases codes before the support check, so case does not matter; an unsupported code
	/// falls back to the default.
	/// </summary>
	public static void Load(string langCode)
	{
		langCode = langCode.ToUpper();
		if (!LanguageCode.SupportedLanguage.IsSupported(langCode))
		{
			langCode = LanguageCode.LangOption_Default();
		}
		TextTable textTable = new TextTable();
		textTable.Load("Texts/UI_str", langCode);
		Load(textTable, langCode);
		LoadingUI.instance.InitLoadingTipLoadInfo();
	}

	/// <summary>
	/// Skips the support check, font setup and GUI reload, and leaves _langCode unchanged.
	/// </summary>
	public static void LoadNoFont(string langCode)
	{
		langCode = langCode.ToUpper();
		TextTable textTable = new TextTable();
		textTable.Load("Texts/UI_str", langCode);
		instance.textTable = textTable;
	}

	private static void Load(TextTable table, string langCode)
	{
		langCode = langCode.ToUpper();
		// Runs before the same-language return, so fonts are reinitialised even when the language is
		// kept; the table is taken before it too, so one that LoadNoFont put in is replaced.
		UIManager.instance.InitFontInfo(langCode);
		instance.textTable = table;
		if (instance._langCode == langCode)
		{
			return;
		}
		if (!LanguageCode.SupportedLanguage.IsSupported(langCode))
		{
			langCode = LanguageCode.LangOption_Default();
		}
		instance._langCode = langCode;
		GameUI.m_spriteFont = FontStore.FindFontAsset(UIManager.instance.GetDefaultFontAsset(UIManager.FONT_TYPE.DEFAULT));
		LanguageCode.ReloadGUI("CommonUI");
		LanguageCode.ReloadGUI("ModelessPopupUIs");
		LanguageCode.ReloadGUI("VillageHUD");
		LanguageCode.ReloadGUI("Title");
		LanguageCode.ReloadGUI("CommonLoading");
	}

	/// <summary>
	/// Once a table is set, a missing key comes back as the key itself via TextTable.
	/// </summary>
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
