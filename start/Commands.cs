using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The player's finger and eyes: one command a line, frames run after each so that the screen settles.
///   wait SECONDS            runs frames
///   click NAME [N]          a click on the active input element named NAME, or whose path ends with NAME
///                           (e.g. ScreenWelcome/buttonLogin); N: the Nth of those with that name (from 1)
///   type NAME TEXT          text into a text field (a click on it, then the on-screen keyboard)
///   down X Y / up X Y       the pointer pressed or released at a screen position (pixels)
///   tap X Y                 down then up
///   drag X1 Y1 X2 Y2        down, moved, up
///   key CODE                a key press (a KeyCode name, e.g. Escape)
///   show                    "screens:", then the screens (front first) and the text of every active MUIText
///                           under each; "in view:", then what a tap can reach in the game's own views (see ShowInView)
///   quit                    ends
/// </summary>
public class Commands
{
	// Frames run after a command, in seconds.
	const float SETTLE_SECONDS = 0.5f;
	const float PRESS_SECONDS = 0.1f;
	const int DRAG_STEPS = 10;

	public static void Run(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			if (words[0] == "quit")
				return;
			try
			{
				Do(words, line.Trim());
			}
			catch (Exception e)
			{
				Console.WriteLine("? " + line.Trim() + ": " + e.Message);
			}
		}
	}

	static void Do(string[] words, string line)
	{
		switch (words[0])
		{
		case "wait":
			Player.RunSeconds(Number(words[1]));
			break;
		case "click":
			Click(words[1], words.Length > 2 ? (int)Number(words[2]) : 1);
			break;
		case "type":
			// the text is the rest of the line after the name
			Type(words[1], line.Substring(line.IndexOf(words[1], words[0].Length) + words[1].Length).Trim());
			break;
		case "down":
			Player.SetMouse(Position(words, 1), true);
			Player.RunSeconds(PRESS_SECONDS);
			break;
		case "up":
			Player.SetMouse(Position(words, 1), false);
			Player.RunSeconds(SETTLE_SECONDS);
			break;
		case "tap":
			Player.SetMouse(Position(words, 1), true);
			Player.RunSeconds(PRESS_SECONDS);
			Player.SetMouse(Position(words, 1), false);
			Player.RunSeconds(SETTLE_SECONDS);
			break;
		case "drag":
			Drag(Position(words, 1), Position(words, 3));
			break;
		case "key":
			Player.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
			Player.RunSeconds(SETTLE_SECONDS);
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("? unknown command: " + line);
			break;
		}
	}

	// --- the finger

	static void Click(string name, int nth)
	{
		MUIInputBase target = FindInput(name, nth);
		if (target == null)
		{
			Console.WriteLine("? no active input element " + name);
			return;
		}
		target.DoEvent(MUIEvent.Click);
		Player.RunSeconds(SETTLE_SECONDS);
	}

	static void Type(string name, string text)
	{
		MUIInputBase target = FindInput(name, 1);
		if (!(target is MUITextInputField))
		{
			Console.WriteLine("? no active text field " + name);
			return;
		}
		target.DoEvent(MUIEvent.Click);
		Player.Frame();
		if (!Player.TypeText(text, true))
			Console.WriteLine("? no keyboard open for " + name);
		Player.RunSeconds(SETTLE_SECONDS);
	}

	static void Drag(Vector3 from, Vector3 to)
	{
		Player.SetMouse(from, true);
		Player.Frame();
		for (int i = 1; i <= DRAG_STEPS; i++)
		{
			Player.SetMouse(Vector3.Lerp(from, to, (float)i / DRAG_STEPS), true);
			Player.Frame();
		}
		Player.SetMouse(to, false);
		Player.RunSeconds(SETTLE_SECONDS);
	}

	// The nth active input element named so, or whose hierarchy path ends with the name.
	static MUIInputBase FindInput(string name, int nth)
	{
		foreach (MUIInputBase input in Object.FindObjectsOfType<MUIInputBase>())
		{
			string path = PathOf(input.transform, null);
			if (input.enabled && (path == name || path.EndsWith("/" + name)) && --nth == 0)
				return input;
		}
		return null;
	}

	// --- the eyes

	static void Show()
	{
		List<PoolScreen> screens = new List<PoolScreen>(Object.FindObjectsOfType<PoolScreen>());
		// front first: the screens nearer the camera have the lower z
		screens.Sort(delegate(PoolScreen a, PoolScreen b) { return a.transform.position.z.CompareTo(b.transform.position.z); });

		// each text under the screen it belongs to; texts outside screens (dialogs ...) under their root object
		List<Transform> owners = new List<Transform>();
		Dictionary<Transform, List<string>> texts = new Dictionary<Transform, List<string>>();
		foreach (PoolScreen screen in screens)
		{
			owners.Add(screen.transform);
			texts[screen.transform] = new List<string>();
		}
		foreach (MUIText text in Object.FindObjectsOfType<MUIText>())
		{
			if (string.IsNullOrEmpty(text.text))
				continue;
			PoolScreen screen = text.GetComponentInParent<PoolScreen>();
			Transform owner = screen != null ? screen.transform : text.transform.root;
			if (!texts.ContainsKey(owner))
			{
				owners.Add(owner);
				texts[owner] = new List<string>();
			}
			texts[owner].Add(PathOf(text.transform, owner) + ": " + text.text.Replace("\n", " / "));
		}

		Console.WriteLine("screens:");
		foreach (Transform owner in owners)
		{
			Console.WriteLine((owner.GetComponent<PoolScreen>() != null ? "[" + owner.name + "]" : "(" + owner.name + ")"));
			foreach (string text in texts[owner])
				Console.WriteLine("  " + text);
		}
		ShowInView();
	}

	// The objects in the game's own views that a tap can reach (an enabled collider that is not a UI element's, on a
	// layer that the camera draws):
	// name, screen position, size on screen and the sprite it shows.
	static void ShowInView()
	{
		List<Camera> cameras = new List<Camera>();
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
		{
			if (cam.enabled && cam.GetComponent<MUISystem>() == null)
				cameras.Add(cam);
		}
		// the camera drawn last (highest depth) first
		cameras.Sort(delegate(Camera a, Camera b) { return b.depth.CompareTo(a.depth); });

		List<string> lines = new List<string>();
		foreach (Collider col in Object.FindObjectsOfType<Collider>())
		{
			if (!col.enabled || col.GetComponentInParent<MUIBase>() != null)
				continue;
			foreach (Camera cam in cameras)
			{
				Vector3 centre = cam.WorldToScreenPoint(col.bounds.center);
				if ((cam.cullingMask & (1 << col.gameObject.layer)) == 0 || centre.z < cam.nearClipPlane || centre.z > cam.farClipPlane
					|| centre.x < 0f || centre.x > Screen.width || centre.y < 0f || centre.y > Screen.height)
					continue;
				Vector3 size = cam.WorldToScreenPoint(col.bounds.max) - cam.WorldToScreenPoint(col.bounds.min);
				string line = "  " + col.name + " at " + Mathf.RoundToInt(centre.x) + "," + Mathf.RoundToInt(centre.y)
					+ " size " + Mathf.RoundToInt(Mathf.Abs(size.x)) + "x" + Mathf.RoundToInt(Mathf.Abs(size.y));
				foreach (SpriteRenderer sprite in col.GetComponentsInChildren<SpriteRenderer>())
				{
					if (sprite.sprite != null)
					{
						line += ": " + sprite.sprite.name;
						break;
					}
				}
				lines.Add(line);
				break;
			}
		}
		if (lines.Count == 0)
			return;
		Console.WriteLine("in view:");
		foreach (string line in lines)
			Console.WriteLine(line);
	}

	// The names from the root (or from below the owner) down to the object, joined by '/'.
	static string PathOf(Transform t, Transform owner)
	{
		string path = t.name;
		for (Transform p = t.parent; p != null && p != owner; p = p.parent)
			path = p.name + "/" + path;
		return path;
	}

	// ---

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static Vector3 Position(string[] words, int first)
	{
		return new Vector3(Number(words[first]), Number(words[first + 1]), 0f);
	}
}
