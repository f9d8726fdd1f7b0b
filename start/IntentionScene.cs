using UnityEngine;

/// <summary>
/// Scene "Course_9Hole_Intention": the root objects that the Intention game's code expects to find there.
/// The conveyor's six belts lie in three rows (its Init places them: y 1.25, 0, -1.25), a top belt and its
/// bottom partner in the same row running against each other; the top pieces lie nearer the camera, so a tap
/// where two pieces cross reaches the top one. Eleven pieces a belt, each a sprite with a box of one unit that a
/// tap reaches through the manager's raycast. An orthographic camera shows the rows; one landing node for each
/// IntentionNodeType, without animations; the coach's sound control without clips.
/// </summary>
public class IntentionScene
{
	const int PIECES_PER_BELT = 11;
	const float CAMERA_SIZE = 3f;
	// the top belts' pieces in front of the bottom belts' (the camera looks along +z)
	const float TOP_PIECE_Z = -1f;

	static readonly string[] BELTS = { "topConveyorA", "topConveyorB", "topConveyorC", "bottomConveyorA", "bottomConveyorB", "bottomConveyorC" };
	static readonly string[] PIECE_PREFIXES = { "TCA", "TCB", "TCC", "BCA", "BCB", "BCC" };

	public static void Build()
	{
		GameObject managerObject = new GameObject("IntentionManager");
		IntentionManager manager = managerObject.AddComponent<IntentionManager>();
		manager.riskLevelLowSprite = Scenes.Sprite("LowRisk");
		manager.riskLevelMediumSprite = Scenes.Sprite("MediumRisk");
		manager.riskLevelHighSprite = Scenes.Sprite("HighRisk");

		GameObject cameraObject = new GameObject("IntentionCamera");
		cameraObject.transform.position = new Vector3(0f, 0f, -10f);
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = CAMERA_SIZE;
		manager.conveyorCamera = camera;

		GameObject conveyorObject = new GameObject("IntentionConveyor");
		IntentionConveyor conveyor = conveyorObject.AddComponent<IntentionConveyor>();
		for (int b = 0; b < BELTS.Length; b++)
		{
			GameObject belt = new GameObject(BELTS[b]);
			belt.transform.parent = conveyorObject.transform;
			// BringInConveyors slides each belt in with its animation
			belt.AddComponent<Animation>();
			Scenes.Set(conveyor, BELTS[b], belt);
			for (int p = 1; p <= PIECES_PER_BELT; p++)
			{
				GameObject piece = new GameObject(PIECE_PREFIXES[b] + "piece" + p);
				piece.transform.parent = belt.transform;
				piece.transform.localPosition = new Vector3(0f, 0f, b < 3 ? TOP_PIECE_Z : 0f);
				piece.AddComponent<SpriteRenderer>();
				piece.AddComponent<MeshFilter>();
				piece.AddComponent<BoxCollider>();
				piece.AddComponent<RiskPiece>();
				Scenes.Set(conveyor, piece.name, piece);
			}
		}
		manager.conveyor = conveyor;

		GameObject nodes = new GameObject("IntentionNodes");
		IntentionNodeType[] types = (IntentionNodeType[])System.Enum.GetValues(typeof(IntentionNodeType));
		manager.landingNodes = new IntentionNode[types.Length - 1];
		for (int i = 1; i < types.Length; i++)
		{
			GameObject nodeObject = new GameObject(types[i].ToString());
			nodeObject.transform.parent = nodes.transform;
			IntentionNode node = nodeObject.AddComponent<IntentionNode>();
			node.nodeType = types[i];
			node.nodeAnimations = new IntentionNodeAnimation[0];
			manager.landingNodes[i - 1] = node;
		}

		GameObject soundObject = new GameObject("SoundControlIntention");
		soundObject.AddComponent<AudioSource>();
		SoundControlIntention sound = soundObject.AddComponent<SoundControlIntention>();
		sound.soundGroups = new SoundControlIntention.SoundGroup[0];
		sound.soundEffects = new SoundControlIntention.SoundEffect[0];
		manager.mySoundControl = sound;

		// the screens' camera (the in-game menu, the HUD, the risk choice)
		new GameObject("UICamera").AddComponent<MUISystem>();
	}
}
