using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes that Unity's project would hold, as builders of their root objects: only the objects with the
/// project's components that the code expects to find in them. Registered in build order (the boot scene is
/// level 0).
/// </summary>
public class Scenes
{
	public const string BOOT = "Boot";

	public static void Register()
	{
		Player.RegisterScene(BOOT, Boot);
		Player.RegisterScene("Main", MainScene);
		Player.RegisterScene("Transition", Transition);
		Player.RegisterScene("HoleComplete", HoleComplete);

		// The course scenes, one builder each.
		Player.RegisterScene("Course_9Hole_Awareness", AwarenessScene.Build);
		Player.RegisterScene("Course_9Hole_Attention_Green", AttentionScene.Build);
		Player.RegisterScene("Course_9Hole_Synchronicity", SynchronicityScene.Build);
		Player.RegisterScene("Course_9Hole_Intention", IntentionScene.Build);
		Player.RegisterScene("Course_9Hole_Adaptability", AdaptabilityScene.Build);

		// The tools' scenes, booted by the start's argument.
		Player.RegisterScene("Examples", ToolScenes.Examples);
		Player.RegisterScene("TestSync", ToolScenes.TestSync);
	}

	// --- the scenes

	// The first scene: the Preloader shows the loading screen and loads "Main" beside it.
	static void Boot()
	{
		new GameObject("Preloader").AddComponent<Preloader>();
	}

	// The menus' scene: GameManager (kept across loads, so a reload of Main finds the one it has) and the UI
	// camera whose MUISystem sends the pointer to the screens; the debug menu's spawner, and in a build that is not
	// a release build (DebugMenuSpawner's own rule) the frame rate counter and the device info.
	static void MainScene()
	{
		if (Object.FindObjectOfType<GameManager>() == null)
			new GameObject("GameManager").AddComponent<GameManager>();
		UICamera();
		new GameObject("DebugMenuSpawner").AddComponent<DebugMenuSpawner>();
		if (GeneratedBuildData.instance.type == BuildMode.release)
			return;
		GameObject counter = new GameObject("SimpleFPSCounter");
		counter.AddComponent<MUIText>();
		counter.AddComponent<SimpleFPSCounter>();
		DevInfoDisplay info = new GameObject("DevInfoDisplay").AddComponent<DevInfoDisplay>();
		info.FPSCounterText = Child(info.gameObject, "FPSCounterText").AddComponent<TextMesh>();
		info.ResolutionText = Child(info.gameObject, "ResolutionText").AddComponent<TextMesh>();
	}

	// Between two scenes: the screens and the loading camera come with SceneTransitioner.
	static void Transition()
	{
	}

	// Hole complete: its screens are spawned from the pool.
	static void HoleComplete()
	{
		UICamera();
	}

	static void UICamera()
	{
		// MUISystem makes its own orthographic camera
		new GameObject("UICamera").AddComponent<MUISystem>();
	}

	// --- parts that the scene builders and the prefabs share

	// A child at its parent's place (a child of an asset is an asset too, so its components are not woken).
	internal static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	// Blank sounds for a SoundControl: placeholder clips of that length (0: they end at once).
	internal static AudioClip[] Clips(int count, float length)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++)
		{
			clips[i] = new AudioClip();
			clips[i].name = "GameSound" + i;
			clips[i].length = length;
		}
		return clips;
	}

	// A blank sprite of that name: missing art.
	internal static Sprite Sprite(string name)
	{
		Sprite sprite = new Sprite();
		sprite.name = name;
		return sprite;
	}

	// A serialized field that the class keeps private, as the scene would fill it.
	internal static void Set(object target, string field, object value)
	{
		FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (info == null)
			throw new System.ArgumentException(target.GetType() + " has no field " + field);
		info.SetValue(target, value);
	}
}
