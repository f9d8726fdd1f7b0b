using UnityEngine;

/// <summary>
/// Sits on the UI camera. Each frame it finds the input element under the pointer and sends it the
/// MUIEvents: mouse over and leave, down, up and click, drags, the wheel and focus loss. UIDeltaTime
/// is the frame's real time, so the UI moves on while the game's time is scaled or paused.
/// </summary>
[AddComponentMenu("")]
public class MUISystem : MonoBehaviour
{
	/// <summary>
	/// Pixels the pointer may move while pressed before the press becomes a drag.
	/// </summary>
	const float dragThreshold = 10f;

	static MUISystem _instance;

	float deltaTime;
	float lastRealtime;
	MUIInputBase hovered;
	MUIInputBase pressed;
	MUIInputBase dragTarget;
	MUIInputBase focused;
	Vector3 pressPosition;
	bool dragging;

	/// <summary>
	/// The system in the scene, or a new one that survives level loads.
	/// </summary>
	public static MUISystem instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<MUISystem>();
				if (_instance == null)
				{
					GameObject go = new GameObject("MUISystem");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<MUISystem>();
				}
			}
			return _instance;
		}
	}

	public static float UIDeltaTime
	{
		get { return instance.deltaTime; }
	}

	void Awake()
	{
		if (_instance == null)
			_instance = this;

		// The UI camera: orthographic, 100 pixels a unit.
		if (camera == null)
		{
			Camera uiCamera = gameObject.AddComponent<Camera>();
			uiCamera.orthographic = true;
			uiCamera.orthographicSize = Screen.height * 0.005f;
		}
		lastRealtime = Time.realtimeSinceStartup;
		deltaTime = Time.deltaTime;
	}

	void Update()
	{
		deltaTime = Time.realtimeSinceStartup - lastRealtime;
		lastRealtime = Time.realtimeSinceStartup;
		// With the UI camera off (behind the debug menu) the UI takes no input.
		if (_instance != this || camera == null || !camera.enabled)
			return;
		// the device's back key (Escape): a back button, else a dialog closed or the menu's way back
		AndroidBackButtonManager.instance.CheckInput();

		Vector3 mousePosition = InputEx.mousePosition;
		MUIInputBase over = FindInputAt(camera.ScreenToWorldPoint(mousePosition));

		// A drag keeps its element however the pointer moves over others.
		if (!dragging && over != hovered)
		{
			if (IsLive(hovered))
				hovered.DoEvent(MUIEvent.MouseLeave);
			if (over != null)
				over.DoEvent(MUIEvent.MouseOver);
			hovered = over;
		}

		if (InputEx.GetMouseButtonDown(0))
		{
			if (IsLive(focused) && focused != over)
				focused.DoEvent(MUIEvent.FocusLost);
			focused = over;
			pressed = over;
			dragTarget = GetDragTarget(over);
			pressPosition = mousePosition;
			dragging = false;
			if (pressed != null)
				pressed.DoEvent(MUIEvent.MouseDown);
		}
		else if (IsLive(pressed) && InputEx.GetMouseButton(0) && !dragging
			&& Vector3.Distance(mousePosition, pressPosition) > dragThreshold)
		{
			// A drag that belongs to a parent (a list under its buttons) releases the pressed
			// element, so it sends no click.
			dragging = true;
			if (dragTarget != pressed)
			{
				pressed.DoEvent(MUIEvent.MouseLeave);
				hovered = null;
			}
			dragTarget.DoEvent(MUIEvent.DragBegin);
		}

		if (InputEx.GetMouseButtonUp(0))
		{
			if (dragging)
			{
				if (IsLive(dragTarget))
				{
					if (dragTarget == pressed)
						pressed.DoEvent(MUIEvent.MouseUp);
					dragTarget.DoEvent(MUIEvent.DragEnd);
				}
			}
			// Off the element, its MouseLeave has already released it.
			else if (IsLive(pressed) && over == pressed)
			{
				pressed.DoEvent(MUIEvent.MouseUp);
				pressed.DoEvent(MUIEvent.Click);
			}
			pressed = null;
			dragTarget = null;
			dragging = false;
		}

		float wheel = InputEx.GetAxis("Mouse ScrollWheel");
		if (wheel != 0f && over != null)
			GetDragTarget(over).DoEvent(wheel > 0f ? MUIEvent.ScrollUp : MUIEvent.ScrollDown);
	}

	static bool IsLive(MUIInputBase input)
	{
		return input != null && input.gameObject.activeInHierarchy;
	}

	/// <summary>
	/// The active element whose collider holds the point. A child beats the element it sits in (a
	/// button beats its list); otherwise the lower z, nearer the camera, wins.
	/// </summary>
	static MUIInputBase FindInputAt(Vector3 point)
	{
		MUIInputBase best = null;
		foreach (MUIInputBase input in FindObjectsOfType<MUIInputBase>())
		{
			if (!input.enabled || input.boxCollider == null || !input.boxCollider.enabled)
				continue;

			Bounds bounds = input.boxCollider.bounds;
			if (Mathf.Abs(point.x - bounds.center.x) > bounds.extents.x
				|| Mathf.Abs(point.y - bounds.center.y) > bounds.extents.y)
				continue;

			if (best == null || IsUnder(input.transform, best.transform)
				|| (!IsUnder(best.transform, input.transform) && input.transform.position.z < best.transform.position.z))
			{
				best = input;
			}
		}
		return best;
	}

	static bool IsUnder(Transform child, Transform ancestor)
	{
		for (Transform t = child.parent; t != null; t = t.parent)
		{
			if (t == ancestor)
				return true;
		}
		return false;
	}

	/// <summary>
	/// The element itself or its nearest parent element that can be dragged; else the element.
	/// </summary>
	static MUIInputBase GetDragTarget(MUIInputBase input)
	{
		if (input == null)
			return null;
		for (Transform t = input.transform; t != null; t = t.parent)
		{
			foreach (MUIInputBase candidate in t.GetComponents<MUIInputBase>())
			{
				if ((candidate.inputFlags & (MUIInputFlags.DraggableHorizontal | MUIInputFlags.DraggableVertical)) != 0)
					return candidate;
			}
		}
		return input;
	}
}
