/*
 * Drives MUIButton straight through DoEvent, with no screen or input loop, to check how a disabled
 * button and a toggle handle a click.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The UI core the screens rest on: disabled and toggle buttons.
/// </summary>
public class MuiTests
{
	[Fact]
	public void DisabledButtonSendsItsClickToDisabledClickCallback()
	{
		MUIButton button = new GameObject("button").AddComponent<MUIButton>();
		int clicks = 0;
		int disabledClicks = 0;
		button.clickCallback = delegate { clicks++; };
		button.disabledClickCallback = delegate { disabledClicks++; };

		// While disabled, the click reaches only disabledClickCallback; re-enabling routes it back
		// to clickCallback.
		button.SetDisabled(true);
		button.DoEvent(MUIEvent.Click);
		Assert.Equal(0, clicks);
		Assert.Equal(1, disabledClicks);
		Assert.True(button.isDisabled());

		button.SetDisabled(false);
		button.DoEvent(MUIEvent.Click);
		Assert.Equal(1, clicks);
		Assert.Equal(1, disabledClicks);
	}

	[Fact]
	public void ToggleFlipsBeforeItsClickCallback()
	{
		MUIButton button = new GameObject("toggle").AddComponent<MUIButton>();
		button.isToggle = true;
		bool seen = false;
		// Reading the state inside the callback shows whether the flip already happened when it
		// runs.
		button.clickCallback = delegate { seen = button.IsToggled(); };

		button.DoEvent(MUIEvent.Click);
		Assert.True(seen);
		// A second click flips it back off.
		button.DoEvent(MUIEvent.Click);
		Assert.False(seen);
		Assert.False(button.IsToggled());
	}
}
