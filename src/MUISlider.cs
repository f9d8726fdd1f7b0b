using System;
using UnityEngine;

/// <summary>
/// A value from 0 to 1 along the slider's collider, from left to right, or from bottom to top when the
/// collider is taller than wide. Pressing or dragging moves it to the pointer; the wheel is passed on.
/// </summary>
[AddComponentMenu("")]
public class MUISlider : MUIInputBase
{
	float scrollValue;
	bool sliding;
	bool disabled;
	Action slidingCallback;
	Action mouseWheelUpCallback;
	Action mouseWheelDownCallback;

	public override void Start()
	{
		base.Start();
		inputFlags |= IsVertical() ? MUIInputFlags.DraggableVertical : MUIInputFlags.DraggableHorizontal;
	}

	bool IsVertical()
	{
		return boxCollider != null && boxCollider.size.y > boxCollider.size.x;
	}

	public float GetScrollValue()
	{
		return scrollValue;
	}

	/// <summary>
	/// While the player slides, only a forced value is taken, so a list following the slider does not
	/// pull it back. The sliding callback runs only when sendCallback is set.
	/// </summary>
	public void SetScrollValue(float value, bool force, bool sendCallback)
	{
		if (sliding && !force)
			return;
		scrollValue = Mathf.Clamp01(value);
		if (sendCallback && slidingCallback != null)
			slidingCallback();
	}

	public void SetSlidingCallback(Action callback)
	{
		slidingCallback = callback;
	}

	public void SetMouseWheelUpCallback(Action callback)
	{
		mouseWheelUpCallback = callback;
	}

	public void SetMouseWheelDownCallback(Action callback)
	{
		mouseWheelDownCallback = callback;
	}

	public void SetDisabled(bool value)
	{
		disabled = value;
		if (disabled)
			sliding = false;
	}

	public override bool isDisabled()
	{
		return disabled;
	}

	public override bool DoEvent(MUIEvent ev)
	{
		if (!disabled)
		{
			switch (ev)
			{
			case MUIEvent.MouseDown:
			case MUIEvent.DragBegin:
				sliding = true;
				SlideToPointer();
				break;
			case MUIEvent.MouseUp:
			case MUIEvent.MouseLeave:
			case MUIEvent.DragEnd:
				sliding = false;
				break;
			case MUIEvent.ScrollUp:
				if (mouseWheelUpCallback != null)
					mouseWheelUpCallback();
				break;
			case MUIEvent.ScrollDown:
				if (mouseWheelDownCallback != null)
					mouseWheelDownCallback();
				break;
			}
		}
		return base.DoEvent(ev);
	}

	void Update()
	{
		if (sliding)
			SlideToPointer();
	}

	void SlideToPointer()
	{
		if (boxCollider == null)
			return;
		Vector3 pointer = MUISystem.instance.camera.ScreenToWorldPoint(InputEx.mousePosition);
		Bounds bounds = boxCollider.bounds;
		float value;
		if (IsVertical())
			value = (pointer.y - bounds.center.y + bounds.extents.y) / (bounds.extents.y * 2f);
		else
			value = (pointer.x - bounds.center.x + bounds.extents.x) / (bounds.extents.x * 2f);

		value = Mathf.Clamp01(value);
		if (value != scrollValue)
		{
			scrollValue = value;
			if (slidingCallback != null)
				slidingCallback();
		}
	}
}
