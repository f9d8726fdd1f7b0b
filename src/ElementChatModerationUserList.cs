/*
 * A pooled list row that shows one username. On spawn it fills the label, hooks the select button
 * and starts unselected. Each click toggles the selected panel and passes the username to the
 * callback, if one is set.
 */
using UnityEngine;
using System;

//j actual class but it serializes itself

[JsonDataClass(false, true, true)]
public class ElementChatModerationUserList : PoolJson
{
	public MUIText text_username;
	public MUIButton button_select;
	public GameObject panel_selected;

	[HideInInspector][JsonDataField]
	public string username;
	[HideInInspector][JsonDataField]
	public Action<string> selectedCallback;

	public override void OnJsonSpawn()
	{
		text_username.SetUnlocalizedText(username);

		// Removed again in OnDespawn, so a reused row does not gain a second handler and fire
		// twice per click.
		button_select.clickCallback += Select;

		panel_selected.SetActive(false);
	}

	public override void OnDespawn()
	{
		button_select.clickCallback -= Select;
		base.OnDespawn();
	}

	void Select()
	{
		// Toggles rather than sets, so a second click on the same row clears the highlight while
		// still notifying listeners.
		bool activeState = !panel_selected.activeSelf;
		panel_selected.SetActive(activeState);

		// fire off to possible listeners
		if (selectedCallback != null)
		{
			selectedCallback(username);
		}
	}
}
