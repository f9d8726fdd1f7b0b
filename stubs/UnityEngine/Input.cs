// Stands in for Unity's engine API (UnityEngine.Input): mouse and key state set by Player.SetMouse and Player.PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		internal static Vector3 s_MousePosition;
		internal static bool s_MouseDown;
		internal static int s_MouseChangedFrame = -1;
		// The frame in which each pressed key is down (it is up the frame after).
		internal static Dictionary<KeyCode, int> s_KeyFrames = new Dictionary<KeyCode, int>();

		public static Vector3 mousePosition { get { return s_MousePosition; } }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_MouseDown;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_MouseDown && s_MouseChangedFrame == Time.frameCount;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !s_MouseDown && s_MouseChangedFrame == Time.frameCount;
		}

		public static bool GetKey(KeyCode key)
		{
			int frame;
			return s_KeyFrames.TryGetValue(key, out frame) && frame == Time.frameCount;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return GetKey(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			int frame;
			return s_KeyFrames.TryGetValue(key, out frame) && frame + 1 == Time.frameCount;
		}

		// "Horizontal" and "Vertical" from the arrow keys held this frame; anything else is 0.
		public static float GetAxis(string axisName)
		{
			if (axisName == "Horizontal")
				return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
			if (axisName == "Vertical")
				return (GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) ? 1f : 0f);
			return 0f;
		}

	}
}
