/*
 * The base for settings sliders bound to a single float. Awake finds the child MUISlider, routes
 * its slide events to OnSliderUpdated and syncs it once. Each OnEnable pushes the value from
 * GetSliderValue back into the slider.
 */
using UnityEngine;

[AddComponentMenu("")]
public abstract class SliderBase : MonoBehaviour
{
	MUISlider slider;

	public abstract float GetSliderValue();
	public abstract void OnSliderUpdated(float val);

	public virtual void Init()
	{
	}

	void Awake()
	{
		// The true argument includes inactive children in the search.
		MUISlider[] sliders = transform.GetComponentsInChildren<MUISlider>(true);
		if (sliders.Length == 0)
		{
			GeneratedPlugin.DebugLogError(name + ": No MUISlider components found in children!");
			return;
		}

		if (sliders.Length > 1)
		{
			GeneratedPlugin.DebugLogWarning(name + ": Too many MUISlider components found in children! What do I do!?");
		}

		// With several sliders only the first is bound; the warning above flags that case.
		slider = sliders[0];
		slider.SetSlidingCallback(SliderUpdated);
		// Called by hand so the slider shows the stored value straight after binding.
		OnEnable();
	}

	void OnEnable()
	{
		slider.SetScrollValue(GetSliderValue(), true, false);
	}

	void SliderUpdated()
	{
		OnSliderUpdated(slider.GetScrollValue());
	}
}
