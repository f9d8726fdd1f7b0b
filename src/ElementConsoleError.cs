/*
 * A pooled console row showing a title and a description. A click reports its stored entry index
 * to the selection callback, so the owner can look the entry up in its own list.
 */
using UnityEngine;
using System;

//j actual class but it serializes itself

[AddComponentMenu("")]
[JsonDataClass(true, true, true)]
public class ElementConsoleError : PoolJson
{
	[JsonDataField]
	public string title;
	[JsonDataField]
	public string description;
	[JsonDataField]
	public int entryIdx;
	[JsonDataField]
	public Action<int> selectedCallback;

	[JsonDataField]
	public MUIText titleText;
	[JsonDataField]
	public MUIText descText;
	public MUIButton selectButton;

	public override void OnJsonSpawn()
	{
		titleText.SetUnlocalizedText(title);
		descText.SetUnlocalizedText(description);
		// Paired with the removal in OnDespawn; a reused row would otherwise add a second handler
		// and fire twice.
		selectButton.clickCallback += buttonClicked;
	}

	public override void OnDespawn()
	{
		selectButton.clickCallback -= buttonClicked;
		base.OnDespawn();
	}

	public void buttonClicked()
	{
		// fire off to possible listeners
		if (selectedCallback != null)
		{
			// Sends back only the index, not the text, so the receiver must still hold the list
			// the index was taken from.
			selectedCallback(entryIdx);
		}
	}
}
