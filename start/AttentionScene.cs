using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene "Course_9Hole_Attention_Green": the root objects that the Attention game's code expects to find there.
/// The engine's numbers are screen pixels (pieces of 100 with gaps of 25, a score text kept inside x 30..870), so
/// its orthographic camera shows the world from (0, 0) to (Screen.width, Screen.height): a tap at a piece's screen
/// position reaches the piece through the engine's raycast. The two belts run across the screen, one above the
/// other; the green with the putt ball lies out of that camera's view.
/// </summary>
public class AttentionScene
{
	// The belts' heights on the screen: conveyor 0 above, conveyor 1 below.
	static readonly float[] BELT_Y = { 400f, 240f };
	const float PIECE_SIZE = 100f;
	// The clip ids that SoundControl plays in this game go up to 42.
	const int SOUNDS = 48;
	// Lightning bolts and score texts, reused in turn (the last of each list is never used).
	const int FEEDBACK_OBJECTS = 4;

	static GameObject piecePrefab;

	public static void Build()
	{
		GameObject soundControlObject = new GameObject("SoundControl");
		soundControlObject.AddComponent<AudioSource>();
		SoundControl soundControl = soundControlObject.AddComponent<SoundControl>();
		soundControl.GameSounds = Scenes.Clips(SOUNDS, 0f);

		// the green: the camera that zooms to the ball and the ball that the putt animations move
		GameObject gameCam = new GameObject("GameCamera");
		gameCam.transform.position = new Vector3(0f, -2000f, -10f);
		gameCam.AddComponent<Camera>();
		gameCam.AddComponent<Animation>();
		GameObject putt = new GameObject("Putt");
		putt.transform.position = new Vector3(0f, -2000f, 10f);
		putt.AddComponent<Animation>();
		GameObject puttBall = new GameObject("PuttBall");
		puttBall.transform.parent = putt.transform;
		puttBall.SetActive(false);
		GameObject terrain = new GameObject("Terrain");

		// the belts' camera: world = screen pixels
		GameObject cameraObject = new GameObject("AttentionCamera");
		cameraObject.transform.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, -10f);
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = Screen.height * 0.5f;

		GameObject engineObject = new GameObject("AttentionEngine");
		AttentionEngine engine = engineObject.AddComponent<AttentionEngine>();
		GameObject managerObject = new GameObject("AttentionGameManager");
		AttentionGameManager manager = managerObject.AddComponent<AttentionGameManager>();

		engine.myManager = manager;
		engine.mySoundControl = soundControl;
		engine.AttentionCamera = camera;
		engine.worldEdgeLeftBottom = Scenes.Child(engineObject, "worldEdgeLeftBottom").transform;
		engine.worldEdgeLeftBottom.position = camera.ScreenToWorldPoint(Vector3.zero);
		engine.worldEdgeRightTop = Scenes.Child(engineObject, "worldEdgeRightTop").transform;
		engine.worldEdgeRightTop.position = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		engine.lightningBoltArray = FeedbackObjects(engineObject, "LightningBolt");
		engine.textFeedbackArray = FeedbackObjects(engineObject, "MatchScore");
		engine.Conveyors = new AttentionConveyor[BELT_Y.Length];
		for (int i = 0; i < BELT_Y.Length; i++)
			engine.Conveyors[i] = Conveyor(engineObject, i);

		manager.myAttentionEngine = engine;
		manager.mySoundControl = soundControl;
		manager.gameCam = gameCam;
		manager.PuttBall = puttBall;
		manager.FeedbackText = Scenes.Child(managerObject, "FeedbackText");
		manager.FeedbackText.AddComponent<TextMesh>();
		manager.FeedbackText.AddComponent<Animation>();
		manager.FeedbackText.SetActive(false);
		manager.terrainObjects = new GameObject[] { terrain };

		// the putt animations' events
		putt.AddComponent<AttentionAnimEventScript>().myGameManager = manager;

		// the screens' camera (the in-game menu, the HUD, the tutorial)
		new GameObject("UICamera").AddComponent<MUISystem>();
	}

	// A belt, a child of the engine: its pieces are made from the piece prefab when it starts.
	static AttentionConveyor Conveyor(GameObject engine, int index)
	{
		GameObject go = Scenes.Child(engine, "Conveyor" + index);
		AttentionConveyor conveyor = go.AddComponent<AttentionConveyor>();
		conveyor.ConveyorPiecePrefab = PiecePrefab();
		conveyor.PieceSize = PIECE_SIZE;
		conveyor.PieceSizeCurve = new AnimationCurve(new Keyframe(0f, PIECE_SIZE));
		conveyor.StartYPosition = new AnimationCurve(new Keyframe(0f, BELT_Y[index]));
		return conveyor;
	}

	// The piece: a golf ball sprite the player taps (a box collider of the piece's size, tagged for game input),
	// its highlight and its lightning; a blank sprite for each ball ("WhiteBall_0" ... "OrangeBall_9").
	static GameObject PiecePrefab()
	{
		if (piecePrefab != null)
			return piecePrefab;
		piecePrefab = Player.MakeAsset(new GameObject("ConveyorPiece"));
		piecePrefab.tag = ThinQUISettings.GameInputTagName;
		piecePrefab.AddComponent<SpriteRenderer>();
		piecePrefab.AddComponent<BoxCollider>();
		AttentionDisplayPiece piece = piecePrefab.AddComponent<AttentionDisplayPiece>();
		piece.LightningChild = Scenes.Child(piecePrefab, "LightningChild");
		piece.LightningChild.AddComponent<Animation>();
		piece.PieceHighlight = Scenes.Child(piecePrefab, "PieceHighlight");
		piece.PieceHighlight.AddComponent<SpriteRenderer>();
		piece.highlightSprite = Scenes.Sprite("Highlight");
		piece.missedHighlightSprite = Scenes.Sprite("MissedHighlight");
		List<Sprite> balls = new List<Sprite>();
		foreach (string colour in new string[] { "White", "Pink", "Yellow", "Orange" })
		{
			for (int n = 0; n < 10; n++)
				balls.Add(Scenes.Sprite(colour + "Ball_" + n));
		}
		piece.GolfBallSprites = balls.ToArray();
		return piecePrefab;
	}

	static List<GameObject> FeedbackObjects(GameObject parent, string name)
	{
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < FEEDBACK_OBJECTS; i++)
		{
			GameObject go = Scenes.Child(parent, name + i);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<Animation>();
			go.SetActive(false);
			list.Add(go);
		}
		return list;
	}
}
