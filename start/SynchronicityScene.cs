using UnityEngine;

/// <summary>
/// Scene "Course_9Hole_Synchronicity": the root objects that the Synchronicity game's code expects to find there.
/// The engine's timeline: tick indicators of width 1 travel in its local x from the right end (3) to the centre
/// (0), where their tick is due, and on past the left end (-3); so four beats are in view before a tick. The
/// course view (gameCam, the drive and landing animations, the landing markers) holds plain transforms.
/// </summary>
public class SynchronicityScene
{
	// The tick indicators in turn on the timeline: a hole's shot needs at least this many ticks less the four
	// lead-in ticks.
	const int TICK_INDICATORS = 12;
	const float TIMELINE_END = 3f;
	const int GOLF_STEPS = 12;
	// Landing markers: hole in one, 4 trophies, then short and long for 3, 2 and 1 trophies, then a miss.
	const int LANDING_MARKERS = 9;
	// GameSounds: 0 the clock, 7-17 the landing calls, 20-29 the voices and noises of the distractions, 53-58
	// the drives.
	const int SOUNDS = 59;
	const float SOUND_LENGTH = 2f;
	const int HOLES = 18;

	public static void Build()
	{
		new GameObject("UICamera").AddComponent<MUISystem>();

		// --- sound
		GameObject soundObject = new GameObject("SoundControl");
		soundObject.AddComponent<AudioSource>();
		SoundControl soundControl = soundObject.AddComponent<SoundControl>();
		soundControl.GameSounds = Scenes.Clips(SOUNDS, SOUND_LENGTH);

		GameObject distractionsObject = new GameObject("SynchronicityDistractions");
		SynchronicityDistractions distractions = distractionsObject.AddComponent<SynchronicityDistractions>();
		distractions.soundControl = soundControl;
		distractions.Distractions = Distractions();

		// --- the course view
		GameObject terrain = new GameObject("Terrain");
		GameObject camRig = new GameObject("GameCamRig");
		GameObject gameCam = Scenes.Child(camRig, "GameCam");
		gameCam.AddComponent<Camera>();
		gameCam.AddComponent<Animation>();
		GameObject camHome = new GameObject("GameCamHomePos");
		camHome.transform.position = new Vector3(0f, 2f, -10f);

		GameObject driveAnim = Scenes.Child(new GameObject("Drive"), "DriveAnim");
		driveAnim.AddComponent<Animation>();
		GameObject driveBall = Scenes.Child(driveAnim, "DriveAnimBall");
		driveBall.SetActive(false);
		GameObject landAnim = Scenes.Child(new GameObject("Land"), "LandAnim");
		landAnim.AddComponent<Animation>();
		GameObject landBall = Scenes.Child(landAnim, "LandAnimBall");
		landBall.SetActive(false);

		GameObject markers = new GameObject("LandingMarkers");
		Transform[] landingMarkers = new Transform[LANDING_MARKERS];
		for (int i = 0; i < LANDING_MARKERS; i++)
		{
			landingMarkers[i] = Scenes.Child(markers, "LandingMarker" + i).transform;
			landingMarkers[i].localPosition = new Vector3(0f, 0f, 100f + 10f * i);
		}

		// --- the engine: its tick sound, the timeline and the swing steps
		GameObject engineObject = new GameObject("SynchronicityGameEngine");
		engineObject.AddComponent<AudioSource>();
		SynchronicityGameEngine engine = engineObject.AddComponent<SynchronicityGameEngine>();
		engine.distractionsManager = distractions;
		GameObject ticks = Scenes.Child(engineObject, "Ticks");
		engine.TickIndicators = new Transform[TICK_INDICATORS];
		for (int i = 0; i < TICK_INDICATORS; i++)
			engine.TickIndicators[i] = TickIndicator(ticks, "Tick_" + i);
		engine.timelineEndLeft = Scenes.Child(ticks, "TimelineEndLeft").transform;
		engine.timelineEndLeft.localPosition = new Vector3(-TIMELINE_END, 0f, 0f);
		engine.timelineEndRight = Scenes.Child(ticks, "TimelineEndRight").transform;
		engine.timelineEndRight.localPosition = new Vector3(TIMELINE_END, 0f, 0f);
		engine.accurateColor = Color.green;
		engine.closeColor = Color.yellow;
		engine.mediumColor = new Color(1f, 0.5f, 0f, 1f);
		engine.failColor = Color.red;
		engine.pulseBar = Scenes.Child(engineObject, "PulseBar").AddComponent<Animation>();
		Scenes.Set(engine, "timeLine", Scenes.Child(engineObject, "TimeLine"));

		GameObject stepsObject = Scenes.Child(engineObject, "GolfSteps");
		SynchronicityGolfStepHandler golfStepHandler = stepsObject.AddComponent<SynchronicityGolfStepHandler>();
		golfStepHandler.golfSteps = new SpriteRenderer[GOLF_STEPS];
		for (int i = 0; i < GOLF_STEPS; i++)
		{
			golfStepHandler.golfSteps[i] = Scenes.Child(stepsObject, "GolfStep" + (i + 1)).AddComponent<SpriteRenderer>();
			golfStepHandler.golfSteps[i].sprite = Scenes.Sprite("GolfStep" + (i + 1));
		}
		golfStepHandler.largeGolfStep = Scenes.Child(stepsObject, "LargeGolfStep").AddComponent<SpriteRenderer>();
		golfStepHandler.preStepColor = Color.grey;
		golfStepHandler.currentStepColor = Color.white;
		golfStepHandler.postStepColor = Color.grey;
		Scenes.Set(engine, "golfStepHandler", golfStepHandler);

		// --- the game manager
		GameObject managerObject = new GameObject("SynchronicityGameManager");
		SynchronicityGameManager manager = managerObject.AddComponent<SynchronicityGameManager>();
		manager.engine = engine;
		manager.DriveAnim = driveAnim;
		manager.DriveAnimBall = driveBall;
		manager.LandAnim = landAnim;
		manager.LandAnimBall = landBall;
		manager.gameCam = gameCam;
		manager.gameCamHomePos = camHome.transform;
		manager.LandingMarkers = landingMarkers;
		manager.mySoundControl = soundControl;
		manager.terrainObjects = new GameObject[] { terrain };
		engine.syncManager = manager;
	}

	// One tick indicator: the tick's sprite, the tap's mark and the three streak particles.
	static Transform TickIndicator(GameObject parent, string name)
	{
		GameObject indicator = Scenes.Child(parent, name);
		SynchronicityTickDisplay display = indicator.AddComponent<SynchronicityTickDisplay>();
		Scenes.Set(display, "tickRenderer", Scenes.Child(indicator, "Tick").AddComponent<SpriteRenderer>());
		Scenes.Set(display, "tapRenderer", Scenes.Child(indicator, "Tap").AddComponent<SpriteRenderer>());
		foreach (string particle in new string[] { "particleHigh", "particleMed", "particleLow" })
		{
			GameObject particleObject = Scenes.Child(indicator, particle);
			particleObject.AddComponent<Renderer>();
			Scenes.Set(display, particle, particleObject.AddComponent<ParticleSystem>());
		}
		Scenes.Set(display, "tickSprite", Scenes.Sprite("Tick"));
		Scenes.Set(display, "lastTickSprite", Scenes.Sprite("LastTick"));
		return indicator.transform;
	}

	// The distraction sounds of each hole (index hole number - 1): none on the first holes, then the voices
	// and noises of the course (20-29) and, from hole 10, the clock (0) that ticks against the beat.
	static SynchronicityDistractionList[] Distractions()
	{
		SynchronicityDistractionList[] lists = new SynchronicityDistractionList[HOLES];
		for (int i = 0; i < HOLES; i++)
		{
			int hole = i + 1;
			lists[i] = new SynchronicityDistractionList();
			if (hole <= 3)
				lists[i].SoundIDs = new int[0];
			else if (hole < 10)
				lists[i].SoundIDs = new int[] { 20, 21, 22, 23, 24 };
			else
				lists[i].SoundIDs = new int[] { 0, 25, 26, 27, 28, 29 };
			lists[i].NumberOfDistractions = hole <= 3 ? 0 : 1 + (hole - 1) / 6;
		}
		return lists;
	}
}
