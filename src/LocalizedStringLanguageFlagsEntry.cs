/*
 * Records, per localized string, which languages have a translation, with one bool field per
 * language and only English set by default. A reflection table built once maps each SystemLanguage
 * name to its flag field, with English standing in for Unknown and for languages lacking a field;
 * queries and setters by language name go through it. Entries are found by scanning all managed
 * entries for a matching string id, and the data class sorts entries by display name on save.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public partial class LocalizedStringLanguageFlagsEntry : ManagedEntry
{
    /// <summary>
    /// Id of the localized string these flags describe; GetForLocalizedString matches on it.
    /// </summary>
    public int localizedStringId;
    [DefaultNameField]      public bool English = true;
	public bool Afrikaans = false;
	public bool Arabic = false;
	public bool Basque = false;
	public bool Belarusian = false;
	public bool Bulgarian = false;
	public bool Catalan = false;
	public bool Chinese = false;
	public bool Czech = false;
	public bool Danish = false;
	public bool Dutch = false;
	public bool Estonian = false;
	public bool Faroese = false;
	public bool Finnish = false;
	public bool French = false;
	public bool German = false;
	public bool Greek = false;
	public bool Hebrew = false;
	public bool Hungarian = false;
	public bool Icelandic = false;
	public bool Indonesian = false;
	public bool Italian = false;
	public bool Japanese = false;
	public bool Korean = false;
	public bool Latvian = false;
	public bool Lithuanian = false;
	public bool Norwegian = false;
	public bool Polish = false;
	public bool Portuguese = false;
	public bool Romanian = false;
	public bool Russian = false;
	public bool SerboCroatian = false;
	public bool Slovak = false;
	public bool Slovenian = false;
	public bool Spanish = false;
	public bool Swedish = false;
	public bool Thai = false;
	public bool Turkish = false;
	public bool Ukrainian = false;
	public bool Vietnamese = false;
    
    public LocalizedStringLanguageFlagsEntry()
    {
    }

    static Dictionary<string, FieldInfo> _LanguageLookup = null;
    private static Dictionary<string, FieldInfo> LanguageLookup
    {
        get
        {
            if( _LanguageLookup == null)
            {
                // test each language configured and initialize lookup
                Type type = typeof(LocalizedStringLanguageFlagsEntry);
                _LanguageLookup = new Dictionary<string, FieldInfo>();
                // Same mapping as in LocalizedStringEntry: every enum value is a key, and missing
                // fields fall back to the English flag with an error logged.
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

    public static LocalizedStringLanguageFlagsEntry GetForLocalizedString(int localizedStringId)
    {
        // Linear search over all managed entries, returning the first match in dictionary
        // enumeration order, or null when none has this id.
        Dictionary<int, LocalizedStringLanguageFlagsEntry> langFlagEntries = JsonManager.GetManagedEntries<LocalizedStringLanguageFlagsEntry>();
        
        foreach(LocalizedStringLanguageFlagsEntry entry in langFlagEntries.Values)
        {
            if(entry.localizedStringId == localizedStringId)
            {
                return entry;
            }
        }

        return null;
    }

    #region is language localized
    public bool IsLanguageLocalized(string language)
    {
        // English is always reported localized, whatever its flag holds.
        if (language == SystemLanguage.English.ToString())
        {
            return true;
        }

        FieldInfo info = null;
        // Names outside the lookup, which holds only SystemLanguage names, count as not localized.
        if(LanguageLookup.TryGetValue(language, out info))
        {
            return (bool)info.GetValue(this);
        }
        
        return false;
    }

    public bool IsLanguageLocalized()
    {
        return IsLanguageLocalized(LocalizedStringEntry.currentLanguage);
    }

    public bool IsAnyUnlocalized()
    {
        // Checks every SystemLanguage value; languages without their own field read the English
        // flag through the lookup, so a new entry with only English true still returns true
        // because of languages such as French.
        foreach(object o in Enum.GetValues(typeof(SystemLanguage)))
        {
            if(!IsLanguageLocalized((string)o.ToString()))
            {
                return true;
            }
        }

        return false;
    }
    #endregion is language localized

    #region Set language localized
    public void SetLanguageLocalized(string language, bool isLocalized)
    {
        FieldInfo info = null;
        // For a language with no field of its own the lookup yields the English field, so this
        // sets the English flag; other unknown names only log a warning.
        if (LanguageLookup.TryGetValue(language, out info))
        {
            info.SetValue(this, isLocalized);
        }
        else
        {
            GeneratedPlugin.DebugLogWarning("LocalizedStringLanguageDataEntry.SetLanguageLocalized(): no language with provided name: " + language);
        }
    }

    public void SetLanguageLocalized(bool isLocalized)
    {
        SetLanguageLocalized(LocalizedStringEntry.currentLanguage, isLocalized);
    }

    public void SetAllLanguagesLocalized(bool isLocalized, bool isIncludeEnglish = false)
    {
        // English is left untouched unless isIncludeEnglish is true, e.g.
        // SetAllLanguagesLocalized(true) marks every other flag returned by GetLanguageFieldInfos.
        FieldInfo[] allLanguageFlagFieldInfos = GetLanguageFieldInfos();

        foreach (FieldInfo fieldInfo in allLanguageFlagFieldInfos)
        {
            if(isIncludeEnglish || fieldInfo.Name != SystemLanguage.English.ToString())
            {
                fieldInfo.SetValue(this, isLocalized);
            }
        }
    }

    public void SetLanguagesLocalized(bool isLocalized, params string[] languages)
    {
        foreach (string language in languages)
        {
            // Goes by field name rather than the lookup, so names without a field are skipped
            // silently and get no English fallback.
            FieldInfo field = typeof(LocalizedStringLanguageFlagsEntry).GetField(language);

            if (field != null)
            {
                field.SetValue(this, isLocalized);
            }
        }
    }
    #endregion Set language localized
}

[Serializable]
[JsonDataWrapper]
public class LocalizedStringLanguageFlagsData
{
    public LocalizedStringLanguageFlagsEntry[] entries;

    public void OnSave()
    {
        // Sorts by display name with ordinal comparison before saving; a null array is left
        // unchanged.
        if (entries != null)
            Array.Sort(entries, (a, b) => String.CompareOrdinal(a.displayName, b.displayName));
    }
}
