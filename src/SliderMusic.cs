using UnityEngine;

[AddComponentMenu("")]
public class SliderMusic : SliderBase {
	/// <summary>
	/// Reads from and writes to MusicManager.MaxVolume, so moving the slider changes the music
	/// volume limit directly.
	/// </summary>
	override public float GetSliderValue()
	{
		return MusicManager.MaxVolume;
	}
	override public void OnSliderUpdated(float val)
	{
		MusicManager.MaxVolume = val;
	}
}
