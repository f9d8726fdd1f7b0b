/*
 * Stores one text in many languages, one string field per language, and returns the text for the
 * current language, falling back to English when that translation is null or empty. The current
 * language defaults to the system language's enum name and can be set. A lazily built table maps
 * each SystemLanguage name to the matching field found by reflection, so GetLocalizedString can
 * read a field by language name. The data class sorts its entries by display name when saved.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class LocalizedStringEntry : ManagedEntry
{
    /// <summary>
    /// Field names must match SystemLanguage names exactly; a language with no matching field is
    /// mapped to English in the lookup.
    /// </summary>
    [DefaultNameField]                  public string English = string.Empty;
	public string Afrikaans = string.Empty;
	public string Arabic = string.Empty;
	public string Basque = string.Empty;
	public string Belarusian = string.Empty;
	public string Bulgarian = string.Empty;
	public string Catalan = string.Empty;
	public string Chinese = string.Empty;
	public string Czech = string.Empty;
	public string Danish = string.Empty;
	public string Dutch = string.Empty;
	public string Estonian = string.Empty;
	public string Faroese = string.Empty;
	public string Finnish = string.Empty;
	public string French = string.Empty;
	public string German = string.Empty;
	public string Greek = string.Empty;
	public string Hebrew = string.Empty;
	public string Hungarian = string.Empty;
	public string Icelandic = string.Empty;
	public string Indonesian = string.Empty;
	public string Italian = string.Empty;
	public string Japanese = string.Empty;
	public string Korean = string.Empty;
	public string Latvian = string.Empty;
	public string Lithuanian = string.Empty;
	public string Norwegian = string.Empty;
	public string Polish = string.Empty;
	public string Portuguese = string.Empty;
	public string Romanian = string.Empty;
	public string Russian = string.Empty;
	public string SerboCroatian = string.Empty;
	public string Slovak = string.Empty;
	public string Slovenian = string.Empty;
	public string Spanish = string.Empty;
	public string Swedish = string.Empty;
	public string Thai = string.Empty;
	public string Turkish = string.Empty;
	public string Ukrainian = string.Empty;
	public string Vietnamese = string.Empty;

    public LocalizedStringEntry()
    {
    }

    public LocalizedStringEntry(string stringIn)
    {
        English = stringIn;
    }

    private static string _currentLanguage = null;
    public static string currentLanguage
    {
        get
        {
            // Read once from the system language on first use, e.g. "French"; after that only the
            // setter changes it.
            if(_currentLanguage == null)
            {
                _currentLanguage = Application.systemLanguage.ToString();
            }

            return _currentLanguage;
        }

        set { _currentLanguage = value; }
    }

    public string GetLocalizedString()
    {
        string localized = GetLocalizedString(currentLanguage);
        
        // An empty translation, such as the default on a new entry, falls back to English.
        if (string.IsNullOrEmpty(localized))
        {
            return English;
        }

        return localized;
    }
    
    static Dictionary<string, FieldInfo> _LanguageLookup;
    private static Dictionary<string, FieldInfo> LanguageLookup
    {
        get
        {
            if( _LanguageLookup == null)
            {
                // test each language configured and initialize lookup
                Type type = typeof(LocalizedStringEntry);
                _LanguageLookup = new Dictionary<string, FieldInfo>();
                // Walks every enum value from Afrikaans through Unknown, so each is a key; Unknown
                // and any language without a field resolve to the English field, the latter with a
                // logged error.
                for(int i = (int)SystemLanguage.Afrikaans;i <= (int)SystemLanguage.Unknown;++i)
                {
                    SystemLanguage language = (SystemLanguage)i;

                    // map the unknown language to English
                    FieldInfo field = null;
                    if(language == SystemLanguage.Unknown)
                    {
                        field = type.GetField(SystemLanguage.English.ToString());
                    }
                    else
                    {
                        field = type.GetField(language.ToString());
                    }

                    if(field == null)
                    {
                        GeneratedPlugin.DebugLogError("unsupported language " + language.ToString());
                        field = type.GetField(SystemLanguage.English.ToString());
                    }

                    _LanguageLookup[language.ToString()] = field;
                }

            }

            return _LanguageLookup;
        }
    }
    public string GetLocalizedString(string language)
    {
        // The name must be a SystemLanguage name; any other key throws KeyNotFoundException.
        return LanguageLookup[language].GetValue(this) as string;
    }
}

[Serializable]
[JsonDataWrapper]
public class LocalizedStringData
{
    public LocalizedStringEntry[] entries;

    public void OnSave()
    {
        // Sorts by display name with culture-aware comparison before saving; a null array is left
        // as is.
        if (entries != null)
            Array.Sort(entries, (a, b) => string.Compare(a.displayName, b.displayName));
    }
}
