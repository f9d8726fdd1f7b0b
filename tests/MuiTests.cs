using UnityEngine;
using Xunit;

/// <summary>
/// The UI core the screens rest on: localized text, disabled and toggle buttons, the slider value. In the
/// data tests' collection, since the text test puts an entry into JsonManager, which they reload.
/// </summary>
[Collection(DataAndPoolCollection.Name)]
public class MuiTests
{
	[Fact]
	public void TextShowsALocalizedEntryFormattedAndFallsBackToEnglish()
	{
		LocalizedStringEntry entry = new LocalizedStringEntry("Hole {0} of {1}");
		entry.Spanish = "Hoyo {0} de {1}";
		entry.displayName = "MuiTests.HoleOf";
		entry.id = ((ManagedEntryRef)entry.displayName).id;
		JsonManager.ManagedEntriesDictionary[typeof(LocalizedStringEntry)][entry.id] = entry;
		string language = LocalizedStringEntry.currentLanguage;
		MUIText text = new GameObject("text").AddComponent<MUIText>();
		try
		{
			LocalizedStringEntry.currentLanguage = "Spanish";
			text.SetText(entry.id, 3, 18);
			Assert.Equal("Hoyo 3 de 18", text.text);

			// French is empty in the entry, so English is shown.
			LocalizedStringEntry.currentLanguage = "French";
			text.SetText((ManagedEntryRef)entry.id, "7", "9");
			Assert.Equal("Hole 7 of 9", text.text);
			text.SetText("MuiTests.HoleOf", 1, 2);
			Assert.Equal("Hole 1 of 2", text.text);

			text.LateUpdate();
			Assert.Equal("Hole 1 of 2", text.GetTextDataCurrentString());
		}
		finally
		{
			LocalizedStringEntry.currentLanguage = language;
			JsonManager.ManagedEntriesDictionary[typeof(LocalizedStringEntry)].Remove(entry.id);
		}
	}

	[Fact]
	public void DisabledButtonSendsItsClickToDisabledClickCallback()
	{
		MUIButton button = new GameObject("button").AddComponent<MUIButton>();
		int clicks = 0;
		int disabledClicks = 0;
		button.clickCallback = delegate { clicks++; };
		button.disabledClickCallback = delegate { disabledClicks++; };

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
		button.clickCallback = delegate { seen = button.IsToggled(); };

		button.DoEvent(MUIEvent.Click);
		Assert.True(seen);
		button.DoEvent(MUIEvent.Click);
		Assert.False(seen);
		Assert.False(button.IsToggled());
	}

	[Fact]
	public void SliderReportsTheValueItWasSetTo()
	{
		MUISlider slider = new GameObject("slider").AddComponent<MUISlider>();
		int slides = 0;
		slider.SetSlidingCallback(delegate { slides++; });

		slider.SetScrollValue(0.25f, true, false);
		Assert.Equal(0.25f, slider.GetScrollValue());
		Assert.Equal(0, slides);

		slider.SetScrollValue(0.75f, true, true);
		Assert.Equal(0.75f, slider.GetScrollValue());
		Assert.Equal(1, slides);
	}
}
