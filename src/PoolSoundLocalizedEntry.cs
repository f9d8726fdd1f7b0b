/*
 * Holds one sound reference per supported language and picks the one for the current language
 * through reflection. A static table, built once on first use, maps every Unity SystemLanguage
 * name to the field named after it, falling back to the English field. GetLocalizedPoolSound reads
 * that field and, when it is null, logs a warning and returns English.
 */
using System;
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;

[Serializable]
public class PoolSoundLocalizedEntry : ManagedEntry
{
    /// <summary>
    /// Shared by all instances and filled lazily by LanguageLookup.
    /// </summary>
    static Dictionary<string, FieldInfo> _LanguageLookup = null;

    // Localization Constructors - English is the base language throughout the app.
    public PoolSoundLocalizedEntry() :
        base()
    {
    }
    /// <summary>
    /// Sets only English; the other languages stay null and resolve to English at lookup time.
    /// </summary>
    public PoolSoundLocalizedEntry( ManagedEntryRef managedEntryRefIn )
        : base()
    {
        this.English = managedEntryRefIn;
    }

    [DefaultNameField]
    [RequireType( typeof( PoolSoundEntry ) )]
    public ManagedEntryRef English;

    [RequireType( typeof( PoolSoundEntry ) )]
    public ManagedEntryRef Italian;

    [RequireType( typeof( PoolSoundEntry ) )]
    public ManagedEntryRef Spanish;

    [RequireType( typeof( PoolSoundEntry ) )]
    public ManagedEntryRef Chinese;

    [RequireType( typeof( PoolSoundEntry ) )]
    public ManagedEntryRef Korean;

    [RequireType( typeof( PoolSoundEntry ) )]
    public ManagedEntryRef Japanese;

    public string currentLanguage { get { return LocalizedStringEntry.currentLanguage; } }


    /// <summary>
    /// For example, with the language set to Italian and no Italian sound assigned, the lookup
    /// returns null and English is returned instead.
    /// </summary>
    public ManagedEntryRef GetLocalizedPoolSound()
    {
        ManagedEntryRef managedEntryRef = GetLocalizedPoolSound( currentLanguage );
        if ( managedEntryRef == null )
        {
            GeneratedPlugin.DebugLogWarning( "string " + this.English + " not localized in " + currentLanguage );
            return this.English;
        }
        return managedEntryRef;
    }

    static Dictionary<string, FieldInfo> LanguageLookup
    {
        get
        {
            if ( PoolSoundLocalizedEntry._LanguageLookup == null )
            {
                Type type = typeof( PoolSoundLocalizedEntry );
                PoolSoundLocalizedEntry._LanguageLookup = new Dictionary<string, FieldInfo>();
                // Walks the integer range of SystemLanguage; Unknown and languages with no
                // matching field, such as French, map to the English field.
                for ( int i = ( int )SystemLanguage.Afrikaans; i <= ( int )SystemLanguage.Unknown; i++ )
                {
                    SystemLanguage systemLanguage = ( SystemLanguage )i;
                    FieldInfo value = null;
                    if ( systemLanguage == SystemLanguage.Unknown )
                        value = type.GetField( SystemLanguage.English.ToString() );
                    else
                        value = type.GetField( systemLanguage.ToString() );

                    if ( value == null )
                        value = type.GetField( SystemLanguage.English.ToString() );
                    PoolSoundLocalizedEntry._LanguageLookup[systemLanguage.ToString()] = value;
                }
            }

            return _LanguageLookup;
        }
    }

    public ManagedEntryRef GetLocalizedPoolSound( string language )
    {
        // Throws KeyNotFoundException for a name that is not a SystemLanguage name; the value may
        // be null when that language's field is unset.
        return ( ManagedEntryRef )LanguageLookup[language].GetValue( this );
    }
}
