/*
 * Serializable set of references to shared localized strings, such as dialog button labels and the
 * exit prompt.
 */
using System;
using UnityEngine;

[Serializable]
public class GlobalCommonLocalizedStringData
{
	/// <summary>
	/// Each reference must point at a LocalizedStringEntry; the GlobalLocalizedString argument
	/// holds that string's English text.
	/// </summary>
	[RequireType(typeof(LocalizedStringEntry))] [GlobalLocalizedString("OK")] public ManagedEntryRef OK;
	[RequireType(typeof(LocalizedStringEntry))] [GlobalLocalizedString("Cancel")] public ManagedEntryRef Cancel;
    [RequireType(typeof(LocalizedStringEntry))] [GlobalLocalizedString("Failed to send message: Your chat priveleges have been temporarily suspended due to bad behavior.")] public ManagedEntryRef Chat_Suspended;
    [RequireType(typeof(LocalizedStringEntry))] [GlobalLocalizedString("Exit the game?")] public ManagedEntryRef TitleExitGame;
    [RequireType(typeof(LocalizedStringEntry))] [GlobalLocalizedString("Any unsaved progress will be lost.")] public ManagedEntryRef MessageExitGame;
}
