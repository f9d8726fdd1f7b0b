using UnityEngine;

/// <summary>
/// Scene "Course_9Hole_Awareness": the root objects that the Awareness game's code expects to find there.
/// The flags live in the space of the engine's orthographic camera, one unit a screen pixel (the camera sits
/// at z 1960 looking along +z: the flags' layers, 2002-2020, are in front of it; the hidden flag wheel, 1950,
/// is behind it). The course view (gameCam and its markers) holds plain transforms.
/// </summary>
public class AwarenessScene
{
	// Markers for the states 1..36 (states above 36 wrap), and a photographer marker for each of 18 holes.
	const int STATE_MARKERS = 36;
	const int HOLES = 18;
	// Display flags: the challenge flags and decoys (at most 5), then the answers beside the challenge (4 + 4).
	const int DISPLAY_FLAGS = 8;
	const float CAMERA_Z = 1960f;
	// Behind the camera: the flags are out of sight until shown.
	const float HIDDEN_Z = 1950f;

	static readonly string[] WINDS = { "Low", "Medium", "High" };
	static readonly string[] COLOURS = { "Red", "Blue", "Yellow", "Checkered" };
	static readonly string[] DECOYS = { "GopherRight", "CrossingSign", "PinkFlamingo", "GopherLeft" };

	// The flag wheel's buttons: name and place (screen pixels) when the wheel is shown.
	static readonly string[] WHEEL_BUTTONS = {
		"Btn_Color_Red", "Btn_Color_Blue", "Btn_Color_Yellow", "Btn_Color_Checkered",
		"Btn_Size_Large", "Btn_Size_Med", "Btn_Size_Small",
		"Btn_WSpeed_Low", "Btn_WSpeed_Med", "Btn_WSpeed_High",
		"Btn_PlaceFlag" };
	static readonly Vector2[] WHEEL_PLACES = {
		new Vector2(388f, 440f), new Vector2(508f, 440f), new Vector2(628f, 440f), new Vector2(748f, 440f),
		new Vector2(448f, 320f), new Vector2(568f, 320f), new Vector2(688f, 320f),
		new Vector2(448f, 200f), new Vector2(568f, 200f), new Vector2(688f, 200f),
		new Vector2(900f, 320f) };

	public static void Build()
	{
		// --- sound
		GameObject sound = new GameObject("SoundControl");
		sound.AddComponent<AudioSource>();
		SoundControl soundControl = sound.AddComponent<SoundControl>();
		soundControl.GameSounds = Scenes.Clips(50, 0f);

		// --- terrain
		GameObject terrain = new GameObject("Terrain");
		terrain.AddComponent<Terrain>();
		terrain.AddComponent<TerrainQualityHelper>();

		// --- the engine's camera: screen pixels as world units
		GameObject cameraObject = new GameObject("AwarenessCamera");
		cameraObject.transform.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, CAMERA_Z);
		Camera orthoCamera = cameraObject.AddComponent<Camera>();
		orthoCamera.orthographic = true;
		orthoCamera.orthographicSize = Screen.height * 0.5f;

		// --- the flags
		GameObject[] displayFlags = new GameObject[DISPLAY_FLAGS];
		for (int i = 0; i < displayFlags.Length; i++)
			displayFlags[i] = DisplayFlag("DisplayFlag" + i);

		// --- the flag wheel
		GameObject wheel = new GameObject("FlagEditUI");
		wheel.transform.position = new Vector3(0f, 0f, HIDDEN_Z);
		FlagEditUI flagEditUI = wheel.AddComponent<FlagEditUI>();
		flagEditUI.backgroundSpriteRenderer = Scenes.Child(wheel, "Background").AddComponent<SpriteRenderer>();
		flagEditUI.backgroundSprite = Scenes.Sprite("Wheel");
		flagEditUI.backgroundSpriteColor = Scenes.Sprite("WheelColor");
		flagEditUI.backgroundSpriteSize = Scenes.Sprite("WheelSize");
		flagEditUI.backgroundSpriteWind = Scenes.Sprite("WheelWind");
		foreach (string highlight in new string[] { "Highlight_Blue", "Highlight_Checkered", "Highlight_Red", "Highlight_Yellow",
			"Highlight_Size_Large", "Highlight_Size_Med", "Highlight_Size_Small", "Highlight_Wind_High", "Highlight_Wind_Med", "Highlight_Wind_Low" })
		{
			Scenes.Set(flagEditUI, highlight, Scenes.Child(wheel, highlight));
		}
		Scenes.Set(flagEditUI, "flagPreviewSpriteRenderer", Scenes.Child(wheel, "FlagPreview").AddComponent<SpriteRenderer>());
		Scenes.Set(flagEditUI, "flagPreviewSprites", FlagSprites(true));
		for (int i = 0; i < WHEEL_BUTTONS.Length; i++)
		{
			GameObject button = Scenes.Child(wheel, WHEEL_BUTTONS[i]);
			button.tag = ThinQUISettings.AwarenessFlagEditTagName;
			// in front of the flags when the wheel is shown
			button.transform.localPosition = new Vector3(WHEEL_PLACES[i].x, WHEEL_PLACES[i].y, -10f);
			button.transform.localScale = new Vector3(90f, 60f, 1f);
			button.AddComponent<BoxCollider>();
		}

		// --- the distractions
		GameObject distractions = new GameObject("DistracTRON");
		DistracTRON distracTRON = distractions.AddComponent<DistracTRON>();
		GameObject[] movingObjects = new GameObject[3];
		for (int i = 0; i < movingObjects.Length; i++)
		{
			movingObjects[i] = Scenes.Child(distractions, "MovingObject" + i);
			movingObjects[i].AddComponent<Animation>();
			movingObjects[i].AddComponent<MovingDistraction>();
		}
		Scenes.Set(distracTRON, "MovingObjects", movingObjects);
		Scenes.Set(distracTRON, "PhotographerMarkers", Markers(distractions, "PhotographerMarker", HOLES));
		GameObject photographer = Animated(Scenes.Child(distractions, "Photographer"), "PhotographerDistraction");
		photographer.SetActive(false);
		Scenes.Set(distracTRON, "PhotographerDistraction", photographer);

		// --- the engine
		GameObject engineObject = new GameObject("AwarenessEngine");
		AwarenessEngine engine = engineObject.AddComponent<AwarenessEngine>();
		// idle until the first shot is set up
		engine.AEState = AwarenessModeState.Inactive;
		engine.flagEditUI = flagEditUI;
		engine.AvailableDisplayFlags = displayFlags;
		// large, medium, small, as the wheel numbers them
		engine.FlagSizes = new Vector2[] { new Vector2(100f, 100f), new Vector2(75f, 75f), new Vector2(50f, 50f) };
		for (int i = 0; i < engine.FlagScores.Length; i++)
			engine.FlagScores[i] = Scenes.Child(engineObject, "FlagScore" + i);
		engine.playableAreaLeftTransform = new GameObject("PlayableAreaLeft").transform;
		engine.playableAreaRightTransform = new GameObject("PlayableAreaRight").transform;
		Scenes.Set(engine, "orthoCamera", orthoCamera);

		// --- the game manager and the course view
		GameObject managerObject = new GameObject("AwarenessGameManager");
		AwarenessGameManager manager = managerObject.AddComponent<AwarenessGameManager>();
		Scenes.Set(manager, "mySoundControl", soundControl);
		GameObject gameCam = Animated(new GameObject("GameCamRig"), "GameCam");
		gameCam.AddComponent<Camera>();
		Scenes.Set(manager, "gameCam", gameCam);
		Scenes.Set(manager, "DriveAnim", Animated(new GameObject("DriveRig"), "DriveAnim"));
		Scenes.Set(manager, "DriveAnimBall", Ball("DriveAnimBall"));
		Scenes.Set(manager, "LandAnim", Animated(new GameObject("LandRig"), "LandAnim"));
		Scenes.Set(manager, "LandAnimBall", Ball("LandAnimBall"));
		Scenes.Set(manager, "ChipShotAnim", Animated(new GameObject("ChipShotRig"), "ChipShotAnim"));
		Scenes.Set(manager, "ChipShotAnimBall", Ball("ChipShotAnimBall"));
		Scenes.Set(manager, "ShankAnim", Animated(new GameObject("ShankRig"), "ShankAnim"));
		manager.terrainObjects = new GameObject[] { terrain };
		GameObject markers = new GameObject("Markers");
		Scenes.Set(manager, "StateMarkers", Markers(markers, "StateMarker", STATE_MARKERS));
		Scenes.Set(manager, "TrainingMarker", Scenes.Child(markers, "TrainingMarker").transform);
		Scenes.Set(manager, "DriveMarkers", Markers(markers, "DriveMarker", STATE_MARKERS));
		Scenes.Set(manager, "LandingMarkers", Markers(markers, "LandingMarker", STATE_MARKERS));
		Scenes.Set(manager, "CourseHolePars", new int[HOLES]);
	}

	// --- parts

	// A flag or decoy: its sprite and highlight below it, a collider for the taps while it is shown.
	static GameObject DisplayFlag(string name)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(-1000f, -1000f, HIDDEN_Z);
		go.AddComponent<BoxCollider>().enabled = false;
		DisplayFlag flag = go.AddComponent<DisplayFlag>();
		flag.flagSprite = Scenes.Child(go, "flagSprite");
		flag.flagSprite.AddComponent<SpriteRenderer>();
		GameObject highlight = Scenes.Child(go, "Highlight");
		highlight.AddComponent<SpriteRenderer>();
		Scenes.Set(flag, "Highlight", highlight);
		flag.tutorialCircle = Scenes.Child(go, "tutorialCircle");
		flag.flagSprites = FlagSprites(false);
		flag.lowWindHighlight = Scenes.Sprite("LowWindHighlight");
		flag.mediumWindHighlight = Scenes.Sprite("MediumWindHighlight");
		flag.highWindHighlight = Scenes.Sprite("HighWindHighlight");
		return go;
	}

	// The flags' sprites by name ("MediumWindBlue"), the decoys' beside them; the wheel's preview has white ones.
	static Sprite[] FlagSprites(bool preview)
	{
		string[] colours = preview ? new string[] { "Red", "Blue", "Yellow", "Checkered", "White" } : COLOURS;
		Sprite[] sprites = new Sprite[WINDS.Length * colours.Length + (preview ? 0 : DECOYS.Length)];
		int n = 0;
		foreach (string wind in WINDS)
		{
			foreach (string colour in colours)
				sprites[n++] = Scenes.Sprite(wind + "Wind" + colour);
		}
		if (!preview)
		{
			foreach (string decoy in DECOYS)
				sprites[n++] = Scenes.Sprite(decoy);
		}
		return sprites;
	}

	// An animated object below a rig that the code moves by the object's parent.
	static GameObject Animated(GameObject rig, string name)
	{
		GameObject go = Scenes.Child(rig, name);
		go.AddComponent<Animation>();
		return go;
	}

	static GameObject Ball(string name)
	{
		GameObject ball = new GameObject(name);
		ball.SetActive(false);
		return ball;
	}

	static Transform[] Markers(GameObject parent, string name, int count)
	{
		Transform[] markers = new Transform[count];
		for (int i = 0; i < count; i++)
			markers[i] = Scenes.Child(parent, name + (i + 1)).transform;
		return markers;
	}
}
