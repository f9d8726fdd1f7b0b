using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine input, with one addition: a key that a handler consumes is not seen again by anyone else in the
/// same frame.
/// </summary>
public static class InputEx
{
	// the frame in which each key was consumed
	static Dictionary<KeyCode, int> consumedKeys = new Dictionary<KeyCode, int>();

	public static Vector3 mousePosition
	{
		get
		{
			return Input.mousePosition;
		}
	}

	public static bool GetMouseButton(int button)
	{
		return Input.GetMouseButton(button);
	}

	public static bool GetMouseButtonDown(int button)
	{
		return Input.GetMouseButtonDown(button);
	}

	public static bool GetMouseButtonUp(int button)
	{
		return Input.GetMouseButtonUp(button);
	}

	public static float GetAxis(string axisName)
	{
		return Input.GetAxis(axisName);
	}

	public static bool GetKey(KeyCode key)
	{
		return !IsConsumed(key) && Input.GetKey(key);
	}

	public static bool GetKeyDown(KeyCode key)
	{
		return !IsConsumed(key) && Input.GetKeyDown(key);
	}

	public static bool GetKeyUp(KeyCode key)
	{
		return !IsConsumed(key) && Input.GetKeyUp(key);
	}

	/// <summary>
	/// Until the end of this frame GetKey, GetKeyDown and GetKeyUp report the key as not pressed.
	/// </summary>
	public static void ConsumeKey(KeyCode key)
	{
		consumedKeys[key] = Time.frameCount;
	}

	static bool IsConsumed(KeyCode key)
	{
		int frame;
		return consumedKeys.TryGetValue(key, out frame) && frame == Time.frameCount;
	}
}
