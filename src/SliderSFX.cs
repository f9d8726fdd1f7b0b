using UnityEngine;

[AddComponentMenu("")]
public class SliderSFX : SliderBase {
	/// <summary>
	/// Binds the slider to Volume.SFX for both the initial value and each update.
	/// </summary>
	override public float GetSliderValue()
	{
		return Volume.SFX;
	}

	override public void OnSliderUpdated(float val)
	{
		Volume.SFX = val;
	}
}
