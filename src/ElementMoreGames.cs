/*
 * A pooled promo row for another game. On spawn it fills its localized title, localized
 * description and icon from the JSON-fed fields, and hooks its optional button. A click opens the
 * URL for the current build platform, or the fallback URL when no platform entry matches.
 */
using System;
using UnityEngine;

/// <summary>
/// Pairs a build platform with the link to open on that platform.
/// </summary>
[Serializable]
public class BuildPlatformUrl
{
	public BuildPlatform platform;
	public string        url;
}

[AddComponentMenu("")]
[JsonDataClass(true, true, true)]
public class ElementMoreGames : PoolJson
{
	[RequireType(typeof(LocalizedStringEntry))][DefaultNameField]
	[HideInInspector][JsonDataField]
	public ManagedEntryRef              title;
	[HideInInspector][JsonDataField][RequireType(typeof(LocalizedStringEntry))]
	public ManagedEntryRef              description;
	[HideInInspector][JsonDataField]
	public BuildPlatformUrl[]           platformUrls;
	[HideInInspector][JsonDataField]
	public string					    fallbackUrl;
	[JsonDataField][RequireType(typeof(MUITextureAsset))]
	public AssetManagerRef              icon;

	public MUIImage                     gameIcon;
	public MUIText                      gameTitle;
	public MUIText                      gameDescription;

	public MUIButtonBase                button_openUrl;

	public override void OnJsonSpawn()
	{
		gameTitle.SetText(title);
		gameDescription.SetText(description);
		gameIcon.SetImageTexture(icon.Get<MUITextureAsset>());

		if (button_openUrl != null)
		{
			button_openUrl.clickCallback += ClickCallback;
		}
	}

	public override void OnDespawn()
	{
		// Guarded like the subscription, since the button is optional on the prefab.
		if (button_openUrl != null)
		{
			button_openUrl.clickCallback -= ClickCallback;
		}
	}

	public void ClickCallback()
	{
		bool foundPlatform = false;
		// Takes the first entry whose platform equals the running build's and whose URL is not
		// empty; later matches are ignored.
		foreach (BuildPlatformUrl urlEntry in platformUrls)
		{
			if (GeneratedBuildData.build.platform == urlEntry.platform && !String.IsNullOrEmpty(urlEntry.url))
			{
				Application.OpenURL(urlEntry.url);
				foundPlatform = true;
				break;
			}
		}

		// Used only when no platform entry matched; if the fallback is empty too, nothing is
		// opened.
		if (!foundPlatform && !String.IsNullOrEmpty(fallbackUrl))
		{
			Application.OpenURL(fallbackUrl);
			foundPlatform = true;
		}
	}
}
