/*
 * Holds references to localized string entries for social sharing and for per-game social texts,
 * obtained as one serializable JSON data object. The instance property asks JsonManager for it on
 * first access and caches the result in _instance.
 */
using System;
using UnityEngine;

[Serializable]
[JsonDataWrapper]
public class GlobalLocalizedStringData : GlobalCommonLocalizedStringData
{
	private static GlobalLocalizedStringData _instance = null;

	public static GlobalLocalizedStringData instance
	{
		get
		{
			// A null result is not cached, so each access retries the lookup until JsonManager
			// returns an object.
			if (_instance == null)
			{
				_instance = (GlobalLocalizedStringData)JsonManager.GetJsonData(typeof(GlobalLocalizedStringData));
			}

			return _instance;
		}
	}

	/// <summary>
	/// Each field is tagged to require a LocalizedStringEntry and labelled by
	/// GlobalLocalizedString; the order of the two attributes makes no difference in C#.
	/// </summary>
	[GlobalLocalizedString("Social Share text")]
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef socialShareText;
	
	[RequireType(typeof(LocalizedStringEntry))]
	[GlobalLocalizedString("Social Challenge text")]
	public ManagedEntryRef socialChallengeText;

	[RequireType(typeof(LocalizedStringEntry))]
	[GlobalLocalizedString("Social Game Adaptability")]
	public ManagedEntryRef socialAdaptabilityText;
	
	[RequireType(typeof(LocalizedStringEntry))]
	[GlobalLocalizedString("Social Game Attention")]
	public ManagedEntryRef socialAttentionText;
	
	[GlobalLocalizedString("Social Game Awareness")]
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef socialAwarenessText;
	
	[GlobalLocalizedString("Social Game Intention")]
	[RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef socialIntentionText;

	[RequireType(typeof(LocalizedStringEntry))]
	[GlobalLocalizedString("Social Game Synchronicity")]
	public ManagedEntryRef socialSynchronicityText;
}
