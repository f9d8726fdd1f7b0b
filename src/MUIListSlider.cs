/*
 * Links a slider to a vertical MUIList in both directions: dragging the slider calls ScrollTo with
 * its value, and scrolling the list maps its position back to a 0..1 value. The component hides
 * itself while the content fits inside the list's collider, and it checks again whenever the list
 * adds an element.
 */
using UnityEngine;

[AddComponentMenu("")]
public class MUIListSlider : MUISlider
{
	public MUIList list;
	public MUIButton button;

	private bool initialized = false;

	public override void Start()
	{
		base.Start();
		Init();
	}
	public void Init()
	{
		// Start and outside callers can both call Init, and this flag stops the callbacks from
		// being registered twice.
		if (initialized) return;
		initialized = true;
		if (list == null)
			GeneratedPlugin.DebugLogError("MUIListSlider requires a list!");

		if (Application.isPlaying && list != null)
		{
			if (list.scrollDirection != MUIListDirection.Vertical)
			{
				GeneratedPlugin.DebugLogError("MUIList only supports scrollbars with vertical lists!");
			}
			else
			{
				ShowScrollbarIfEnoughData();
				list.addNewElementCallback += ShowScrollbarIfEnoughData;

				// Both wheel directions run the same code, because the sign of the wheel axis
				// gives the direction, scaled by 5.
				SetMouseWheelUpCallback(delegate()
					{
						list.ScrollAmount(InputEx.GetAxis("Mouse ScrollWheel") * 5);
					});
				SetMouseWheelDownCallback(delegate()
					{
						list.ScrollAmount(InputEx.GetAxis("Mouse ScrollWheel") * 5);
					});

				SetScrollValue(1.0f, true, false);
				SetSlidingCallback(OnScrollSlide);
				list.scrollCallback = OnScrollList;
			}
		}
	}

	void ShowScrollbarIfEnoughData()
	{
		float fullDataSize = list.boundsObject.bounds.extents.y * 2;
		float scrollAreaSize = list.collider.bounds.extents.y * 2;
		gameObject.SetActive(fullDataSize > scrollAreaSize);
	}

	void OnScrollSlide()
	{
		list.ScrollTo(GetScrollValue());
	}

	public void OnScrollList()
	{
		var isScrollListActive = false;
		var fullDataSize = list.boundsObject.bounds.extents.y * 2;
		var scrollAreaSize = list.collider.bounds.extents.y * 2;
		// Both values are the lowest y of their box. For example, content 10 tall in an area 4
		// tall, with the area bottom at -2 and the content bottom at -8, gives (-2 + 8) / 6 = 1,
		// while a content bottom at -2 gives 0.
		var topData = list.boundsObject.bounds.center.y - list.boundsObject.bounds.extents.y;
		var topScrollArea = list.collider.bounds.center.y - list.collider.bounds.extents.y;

		if (fullDataSize > scrollAreaSize )
		{
			SetScrollValue(Mathf.Clamp01((topScrollArea - topData) / (fullDataSize - scrollAreaSize)), false, false);
			isScrollListActive = true;
		}

		SetDisabled(!isScrollListActive);
		if(button != null) button.SetDisabled(!isScrollListActive);
	}
}
