/*
 * Works out the device language and the supported language codes, turns currency codes into
 * symbols, and refreshes localized text. GetLanguageCode() asks the native bridge for a
 * three-letter code and normalizes it. LangOption_Default falls back to English when that code is
 * not on the supported list. The typed GetLanguageCode overload can instead return Unity's system
 * language name, or a two-letter code from a CultureInfo built from getLCID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class LanguageCode
{
	/// <summary>
	/// SYSTEM gives the SystemLanguage enum name, GLOBAL a two-letter code, and ISO the native
	/// three-letter code.
	/// </summary>
	public enum LanguageCodeType
	{
		SYSTEM = 0,
		GLOBAL,
		ISO
	}
	
    public static class SupportedLanguage
    {
        public const string ENGLISH = "ENG";
        public const string KOREAN = "KOR";
        public const string JAPANESE = "JPN";
        public const string CHINES_SIMPLE = "ZHO";
        public const string CHINES_TRADITIONAL = "CHI";
        public const string SPANISH = "SPA";
        public const string FRENCH = "FRA";
        public const string GERMAN = "DEU";
		public const string RUSSIAN = "RUS";
        public const string PORTUGUESE = "POR";

        /// <summary>
        /// IsSupported is true only for the eight codes listed here, compared after upper-casing
        /// the input.
        /// </summary>
        private static List<string> supported = new List<string> { ENGLISH, KOREAN, JAPANESE, CHINES_SIMPLE, CHINES_TRADITIONAL, FRENCH, GERMAN, RUSSIAN };

        public static string[] GetArray()
        {
            return supported.ToArray();            
        }

        public static bool IsSupported(string language)
        {
           return supported.Contains(language.ToUpper());
        }
    }

    public static string GetLanguageCode(LanguageCodeType type)
    {
		SystemLanguage system_language = Application.systemLanguage;
		int culture_id = getLCID(system_language);
		// The CultureInfo is built for every type, though only GLOBAL reads from it.
		CultureInfo culture_info = new CultureInfo(culture_id);
        if (culture_info != null)
        {
			switch (type) 
            {
				case LanguageCodeType.SYSTEM:
			    // Example: SystemLanguage.Korean gives "Korean".
			    return system_language.ToString();

			    case LanguageCodeType.GLOBAL:				
				return culture_info.TwoLetterISOLanguageName;

			    case LanguageCodeType.ISO:
				return NativeBridgeInterface.GetInstance().GetISO639_2LanguageCode();
            }
		}

		return string.Empty;		
    }

    public static string GetLanguageCode()
    {        
        string iso_639_2lang = string.Empty;
        iso_639_2lang = GetLanguageCode(LanguageCodeType.ISO);
       
        // The bibliographic ISO 639-2 codes for German and French are mapped to their terminology
        // forms so they match the supported list; e.g. "ger" becomes "DEU". Any other code, such
        // as "kor", is only upper-cased, to "KOR". An empty code stays empty.
        if (iso_639_2lang != string.Empty && iso_639_2lang.ToUpper().Equals("GER"))
        {
            iso_639_2lang = "DEU";
        }
        else if (iso_639_2lang != string.Empty && iso_639_2lang.ToUpper().Equals("FRE"))
        {
            iso_639_2lang = "FRA";
        }

        return iso_639_2lang.ToUpper();
    }

	/// <summary>
	/// Maps a Unity language to a culture identifier for CultureInfo; languages not listed fall
	/// back to the English value.
	/// </summary>
	static int getLCID(SystemLanguage language)
	{
		switch (language) 
        {
		case SystemLanguage.Afrikaans:      return 0x36;
		case SystemLanguage.Arabic: return 0x01;
		case SystemLanguage.Basque: return 0x2D;
		case SystemLanguage.Belarusian: return 0x23;
		case SystemLanguage.Bulgarian:  return 0x02;
		case SystemLanguage.Catalan:    return 0x03;
		case SystemLanguage.Chinese:    return 0x04;       
        case SystemLanguage.Czech:  return 0x05;
		case SystemLanguage.Danish: return 0x06;
		case SystemLanguage.Dutch:  return 0x13;	    
	    case SystemLanguage.English:    return 0x09;
	    case SystemLanguage.Estonian:   return 0x25;
	    case SystemLanguage.Faroese:    return 0x38;		
        case SystemLanguage.Finnish:    return 0x0B;
	    case SystemLanguage.French: return 0x0C;
	    case SystemLanguage.German: return 0x07;
	    case SystemLanguage.Greek:  return 0x08;
        case SystemLanguage.Hebrew: return 0x0D;
        case SystemLanguage.Hungarian:  return 0x0E;
	    case SystemLanguage.Icelandic:  return 0x0F;
	    case SystemLanguage.Indonesian: return 0x21;
	    case SystemLanguage.Italian:    return 0x10;
	    case SystemLanguage.Japanese:   return 0x11;
	    case SystemLanguage.Korean: return 0x12;
	    case SystemLanguage.Latvian:    return 0x26;
	    case SystemLanguage.Lithuanian: return 0x27;
	    case SystemLanguage.Norwegian:  return 0x14;
        case SystemLanguage.Polish: return 0x15;
        case SystemLanguage.Portuguese: return 0x16;
	    case SystemLanguage.Romanian:   return 0x18;
	    case SystemLanguage.Russian:    return 0x19;
        case SystemLanguage.SerboCroatian:  return 0x1C1A;
        case SystemLanguage.Slovak: return 0x1B;
        case SystemLanguage.Slovenian:  return 0x24;
        case SystemLanguage.Spanish:    return 0x0A;
        case SystemLanguage.Swedish:    return 0x1D;
        case SystemLanguage.Thai:   return 0x1E;
        case SystemLanguage.Turkish:    return 0x1F;
        case SystemLanguage.Ukrainian:  return 0x22;
        case SystemLanguage.Vietnamese: return 0x2A;
        default: return 0x09; // english
        }
    }


    /// <summary>
    /// The language used when a stored or requested one is not supported: the device's language if
    /// it is supported, else English.
    /// </summary>
    public static string LangOption_Default()
    {
        // Example: a device reporting "ita" gives "ITA", which is not in the supported list, so
        // ENG is returned.
        string language = GetLanguageCode();
        if (language != string.Empty && SupportedLanguage.IsSupported(language))
        {
            return language;
        }
        return SupportedLanguage.ENGLISH;
    }

    public static string GetLanguageForLebi()
    {
       return "ENG";
    }


    public static void ReloadGUI(string name_comp_parent_obj)
    {
        // GameObject.Find only finds active objects by name. Under that object, inactive
        // SpriteTexts are included too (the true argument), and each one resets its localized
        // text.
        GameObject all_text = GameObject.Find(name_comp_parent_obj);
        if (all_text != null)
        {
            SpriteText[] localized_texts = all_text.GetComponentsInChildren<SpriteText>(true);

            foreach (SpriteText Localized in localized_texts)
            {
                Localized.ResetLocalizedText();
            }
        }
    }


    public static string GetCurrency(string Currency)
    {
		// Matches are exact and case-sensitive. Only codes other than the five listed reach the
		// market check. On the LEBI market they all get the localized Common_LebiCurrency text;
		// elsewhere the code itself is returned, e.g. "CNY" stays "CNY".
		if (Currency == "USD")
		{
			return "$";
		}
		else if (Currency == "GBP")
		{
			return "£";
		}
		else if (Currency == "KRW")
		{
			return "₩";
		}
		else if (Currency == "JPY")
		{
			return "¥";
		}
		else if (Currency == "EUR")
		{
			return "€";
		}
		else if (InAppManager.instance.Market == GarsaTo.InAppInfo.MarketType.LEBI)
		{
			return LocalizedText.GetText("Common_LebiCurrency");
		}
		else
		{
			return Currency;
		}
    }

    /// <summary>
    /// The label of a package's buy button in the current language. Every package is bought the
    /// same way, so the shop only decides whether there is a button at all.
    /// </summary>
    public static string GetShopPackageText(GarsaTo.Shop shop)
    {
        // A null shop means no button, so the label is empty.
        if (shop == null)
        {
            return string.Empty;
        }

        return LocalizedText.GetText("Common_Buy");
    }
}
