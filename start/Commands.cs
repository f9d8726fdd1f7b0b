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
///                           (e.g. ScreenWelcome/buttonLogin); N: the Nth of those with that name (from 1);
///                           else the OnGUI button (GUI.Button, GUILayout.Button) whose label is the rest of the line
///   type NAME TEXT          text into a text field (a click on it, then the on-screen keyboard)
///   down X Y / up X Y       the pointer pressed or released at a screen position (pixels)
///   tap X Y                 down then up
///   drag X1 Y1 X2 Y2        down, moved, up
///   key CODE                a key press (a KeyCode name, e.g. Escape)
///   show                    "screens:", then the screens (front first) and the text of every active MUIText
///                           under each (and of a TextMesh, an element's alpha below 1, the clip an Animation has
///                           played); "in view:", then what a tap can reach in the game's own views (see ShowInView);
///                           then what each game camera shows (see ShowPicture)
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
			int nth;
			if (words.Length > 2 && !int.TryParse(words[2], out nth))
				Click(line.Substring(words[0].Length).Trim(), 1);
			else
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
			if (!ClickGui(name))
				Console.WriteLine("? no active input element " + name);
			return;
		}
		// with the UI camera off (the debug menu's "Disable MUI Camera") MUISystem takes no input
		MUISystem system = Object.FindObjectOfType<MUISystem>();
		if (system != null && system.camera != null && !system.camera.enabled)
		{
			Console.WriteLine("? the UI camera is off: no input reaches " + name);
			return;
		}
		target.DoEvent(MUIEvent.Click);
		Player.RunSeconds(SETTLE_SECONDS);
	}

	// A press of the OnGUI button with that label in the next frame's OnGUI pass; false if none took it.
	static bool ClickGui(string label)
	{
		Player.GuiPressed = null;
		Player.ClickGui(label);
		Player.Frame();
		if (Player.GuiPressed != label)
			return false;
		Player.RunSeconds(SETTLE_SECONDS);
		return true;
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
			if (!string.IsNullOrEmpty(text.text))
				Line(owners, texts, text, ": " + text.text.Replace("\n", " / "));
		}
		// what else shows beside the texts: a text mesh's text, an element faded below full alpha, the clip that an
		// animation has played (a rating's trophies)
		foreach (TextMesh mesh in Object.FindObjectsOfType<TextMesh>())
			Line(owners, texts, mesh, ": " + mesh.text);
		foreach (MUIBase element in Object.FindObjectsOfType<MUIBase>())
		{
			if (element.GetAlpha() < 1f)
				Line(owners, texts, element, " alpha: " + element.GetAlpha().ToString("0.00", CultureInfo.InvariantCulture));
		}
		foreach (Animation animation in Object.FindObjectsOfType<Animation>())
		{
			if (animation.playedClip != null)
				Line(owners, texts, animation, " played: " + animation.playedClip);
		}

		Console.WriteLine("screens:");
		foreach (Transform owner in owners)
		{
			Console.WriteLine((owner.GetComponent<PoolScreen>() != null ? "[" + owner.name + "]" : "(" + owner.name + ")"));
			foreach (string text in texts[owner])
				Console.WriteLine("  " + text);
		}
		ShowInView();
		ShowPicture();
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

	// What each enabled camera that is not the UI's shows, as a picture: a character for each cell of
	// PICTURE_CELL screen pixels, the nearest active renderer in it (each counts as a one-sided quad: seen when
	// its front faces the camera), a letter for each renderer's name; trimmed to what is drawn, then the key.
	const int PICTURE_CELL = 28;

	static void ShowPicture()
	{
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
		{
			if (!cam.enabled || cam.GetComponent<MUISystem>() != null)
				continue;
			Vector3 look = cam.transform.rotation * Vector3.forward;
			List<Renderer> seen = new List<Renderer>();
			foreach (Renderer r in Object.FindObjectsOfType<Renderer>())
			{
				Vector3 p = cam.WorldToScreenPoint(r.transform.position);
				if (r.enabled && r.GetComponentInParent<MUIBase>() == null && Vector3.Dot(r.transform.rotation * Vector3.forward, look) > 0f
					&& p.z >= cam.nearClipPlane && p.z <= cam.farClipPlane && p.x >= 0f && p.x < Screen.width && p.y >= 0f && p.y < Screen.height)
					seen.Add(r);
			}
			if (seen.Count == 0)
				continue;
			// far first, so that the nearer is drawn over it
			seen.Sort(delegate(Renderer a, Renderer b) { return cam.WorldToScreenPoint(b.transform.position).z.CompareTo(cam.WorldToScreenPoint(a.transform.position).z); });
			char[,] cells = new char[Screen.height / PICTURE_CELL + 1, Screen.width / PICTURE_CELL + 1];
			SortedDictionary<string, char> key = new SortedDictionary<string, char>();
			foreach (Renderer r in seen)
				key[r.name] = ' ';
			List<string> names = new List<string>(key.Keys);
			foreach (string name in names)
				key[name] = Letter(name, key);
			int top = int.MaxValue, bottom = -1, left = int.MaxValue, right = -1;
			foreach (Renderer r in seen)
			{
				Vector3 p = cam.WorldToScreenPoint(r.transform.position);
				int row = (Screen.height - 1 - (int)p.y) / PICTURE_CELL, col = (int)p.x / PICTURE_CELL;
				cells[row, col] = key[r.name];
				top = Math.Min(top, row); bottom = Math.Max(bottom, row); left = Math.Min(left, col); right = Math.Max(right, col);
			}
			Console.WriteLine("(" + cam.name + ")");
			for (int row = top; row <= bottom; row++)
			{
				char[] line = new char[right - left + 1];
				for (int col = left; col <= right; col++)
					line[col - left] = cells[row, col] == '\0' ? ' ' : cells[row, col];
				Console.WriteLine("  " + new string(line));
			}
			List<string> legend = new List<string>();
			foreach (KeyValuePair<string, char> pair in key)
				legend.Add(pair.Value + " " + pair.Key);
			Console.WriteLine("  " + string.Join(", ", legend.ToArray()));
		}
	}

	// The first letter of the name that no other name has taken.
	static char Letter(string name, SortedDictionary<string, char> taken)
	{
		foreach (char c in name.ToUpperInvariant())
		{
			if (char.IsLetter(c) && !taken.ContainsValue(c))
				return c;
		}
		return '?';
	}

	// A line of show under the screen that the component belongs to, else under its root object.
	static void Line(List<Transform> owners, Dictionary<Transform, List<string>> lines, Component component, string rest)
	{
		PoolScreen screen = component.GetComponentInParent<PoolScreen>();
		Transform owner = screen != null ? screen.transform : component.transform.root;
		if (!lines.ContainsKey(owner))
		{
			owners.Add(owner);
			lines[owner] = new List<string>();
		}
		lines[owner].Add(PathOf(component.transform, owner) + rest);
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
