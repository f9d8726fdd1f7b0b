using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene "Course_9Hole_Adaptability": the root objects that the Adaptability game's code expects to find there.
/// The maze lies flat in x and z under the map camera, which looks straight down from y 800 (north is up on the
/// screen): GRID_WIDTH x GRID_HEIGHT cells, each with a wall slot on its sides, so (2w+1) x (2h+1) tiles, 50 units
/// apart, centred on the origin. Cells are floor tiles (odd x and y), the slots between them wall tiles, the
/// corners spacers. What the camera shows of a tile is a flat quad: the floor piece that the tile's type turns
/// on, a wall's or spacer's top (EdgeTop, turned up where a wall stands, down where it doesn't), the bonus
/// marker, the ball (MapBall, riding on the controller). The mazes named by AdaptabilityMazeObjectEntries are
/// read from Resources/AdaptabilityMazes/ (an AdaptabilityMaze's fields) and handed to AssetManager afresh for
/// every load, as a fresh asset.
/// </summary>
public class AdaptabilityScene
{
	const int GRID_WIDTH = 5;
	const int GRID_HEIGHT = 5;
	const float TILE_SPACING = 50f;
	const string MAZE_FOLDER = "AdaptabilityMazes/";

	public static void Build()
	{
		RegisterMazes();
		RegisterSounds();

		// --- the map camera: orthographic, straight down, north up (the map manager zooms and turns it)
		GameObject cameraObject = new GameObject("MapCamera");
		cameraObject.transform.position = new Vector3(0f, 800f, 0f);
		cameraObject.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
		Camera mapCamera = cameraObject.AddComponent<Camera>();
		mapCamera.orthographic = true;
		mapCamera.orthographicSize = 557.03f;
		GameObject zoomObject = new GameObject("ZoomCam");
		Camera zoomCamera = zoomObject.AddComponent<Camera>();
		zoomCamera.enabled = false;

		// --- the maze
		GameObject mazeObject = new GameObject("AdaptabilityMaze");
		AdaptabilityMazeManager mazeManager = mazeObject.AddComponent<AdaptabilityMazeManager>();
		mazeManager.SetGridSize(GRID_WIDTH, GRID_HEIGHT);
		mazeManager.mazeParent = Scenes.Child(mazeObject, "Tiles");
		int width = GRID_WIDTH * 2 + 1;
		int height = GRID_HEIGHT * 2 + 1;
		for (int x = 0; x < width; x++)
		{
			GameObject column = Scenes.Child(mazeManager.mazeParent, "Column" + x);
			for (int y = 0; y < height; y++)
			{
				GameObject tile = Scenes.Child(column, "Tile" + x + "_" + y);
				tile.transform.position = new Vector3((x - width / 2) * TILE_SPACING, 0f, (y - height / 2) * TILE_SPACING);
				AdaptabilityTile component;
				if (x % 2 == 1 && y % 2 == 1)
					component = FloorTile(tile);
				else if (x % 2 == 0 && y % 2 == 0)
					component = SpacerTile(tile);
				else
					component = WallTile(tile);
				component.adaptMazeManager = mazeManager;
				component.position = new Point(x, y);
				component.tileData = EmptyTileData();
			}
		}

		// --- the ball: the controller rolls it; the map shows MapBall, which a distraction hides
		GameObject controllerObject = new GameObject("AdaptabilityController");
		controllerObject.transform.position = new Vector3(0f, 10f, 0f);
		AdaptabilityController controller = controllerObject.AddComponent<AdaptabilityController>();
		GameObject ballParent = Scenes.Child(controllerObject, "BallAnimationParent");
		ballParent.AddComponent<Animation>().AddClip(Clip(1f), "BallIntoWater");
		GameObject ball = Scenes.Child(ballParent, "GolfBall");
		ball.AddComponent<Animation>();
		GameObject mapBall = Quad(ball, "MapBall", true);
		controller.ballAnimationParent = ballParent.transform;
		controller.GolfBallTransform = ball.transform;
		controller.ballArrow = Scenes.Child(controllerObject, "BallArrow");
		controller.sandEffect = Scenes.Child(controllerObject, "SandEffect").AddComponent<ParticleSystem>();
		controller.waterEffect = Scenes.Child(controllerObject, "WaterEffect").AddComponent<ParticleSystem>();
		GameObject wind = Scenes.Child(controllerObject, "WindParent");
		controller.windParent = wind.transform;
		controller.windEffect = Scenes.Child(wind, "WindEffect").AddComponent<ParticleSystem>();
		controller.windEffect.duration = 1f;
		wind.SetActive(false);
		// speeds as the scene sets them: slower on rough and green, turns at once, a turn-around in a quarter second
		controller.roughSpeedModifier = 0.75f;
		controller.greenSpeedModifier = 0.5f;
		controller.ballFlightSizeCurve = Curve(1f, 1.5f, 1f);
		controller.ballBounceCurve = Curve(1f, 1.2f, 1f);
		controller.ballIntoHoleHorizontalSpeedCurve = Curve(1f, 1f);
		controller.ballIntoHoleVerticalSpeedCurve = Curve(1f, 1f);
		controller.ballIntoHoleSizeCurve = Curve(1f, 0f);

		// --- the map and the mini-map (one camera for both)
		GameObject mapObject = new GameObject("AdaptabilityMapManager");
		AdaptabilityMapManager mapManager = mapObject.AddComponent<AdaptabilityMapManager>();
		mapManager.MapCamera = mapCamera;
		Scenes.Set(mapManager, "MapBall", mapBall);
		GameObject miniMapObject = new GameObject("AdaptabilityMiniMapManager");
		AdaptabilityMiniMapManager miniMapManager = miniMapObject.AddComponent<AdaptabilityMiniMapManager>();
		miniMapManager.MinimapCamera = mapCamera;
		Scenes.Set(miniMapManager, "ZoomCam", zoomCamera);
		Scenes.Set(miniMapManager, "MinimapBall", mapBall);

		// --- the sounds: each effect a PoolSoundEntry named after it, groups of their effects
		GameObject soundObject = new GameObject("AdaptabilitySoundControl");
		soundObject.AddComponent<AudioSource>();
		AdaptabilitySoundControl soundControl = soundObject.AddComponent<AdaptabilitySoundControl>();
		List<AdaptabilitySoundControl.SoundEffect> effects = new List<AdaptabilitySoundControl.SoundEffect>();
		foreach (AdaptabilitySoundEffects effect in Enum.GetValues(typeof(AdaptabilitySoundEffects)))
		{
			if (effect == AdaptabilitySoundEffects.None)
				continue;
			AdaptabilitySoundControl.SoundEffect soundEffect = new AdaptabilitySoundControl.SoundEffect();
			soundEffect.effect = effect;
			soundEffect.clipRef = SoundName(effect);
			effects.Add(soundEffect);
		}
		soundControl.soundEffects = effects.ToArray();
		soundControl.soundGroups = new AdaptabilitySoundControl.SoundGroup[] {
			SoundGroup(AdaptabilitySoundGroups.Sprinkler, AdaptabilitySoundEffects.Sprinkler, AdaptabilitySoundEffects.Sprinkler_Clank),
			SoundGroup(AdaptabilitySoundGroups.Rotate, AdaptabilitySoundEffects.Rotate),
			SoundGroup(AdaptabilitySoundGroups.Wind, AdaptabilitySoundEffects.Wind_Woosh, AdaptabilitySoundEffects.Wind_Woosh2, AdaptabilitySoundEffects.Wind_Woosh3) };

		// --- the game manager last, so that the map has gathered its tiles when the first maze loads
		GameObject managerObject = new GameObject("AdaptabilityGameManager");
		AdaptabilityGameManager manager = managerObject.AddComponent<AdaptabilityGameManager>();
		manager.mazeManager = mazeManager;
		manager.mapManager = mapManager;
		manager.soundControl = soundControl;
	}

	// --- data

	// Each maze that an entry names, read afresh (a new load gives fresh tiles: no bonus taken yet).
	static void RegisterMazes()
	{
		foreach (AdaptabilityMazeObjectEntry entry in JsonManager.GetManagedEntries<AdaptabilityMazeObjectEntry>().Values)
		{
			string name = entry.adaptabilityMaze;
			AdaptabilityMaze maze = Resources.Load(MAZE_FOLDER + name, typeof(AdaptabilityMaze)) as AdaptabilityMaze;
			if (maze == null)
			{
				Debug.LogError("no maze " + MAZE_FOLDER + name);
				continue;
			}
			maze.name = name;
			AssetManager.AddAsset(name, maze);
		}
	}

	// A blank clip for each sound entry's clip (PoolSoundEntriesWrapper names them after the effects).
	static void RegisterSounds()
	{
		foreach (AdaptabilitySoundEffects effect in Enum.GetValues(typeof(AdaptabilitySoundEffects)))
		{
			string name = SoundName(effect);
			if (effect == AdaptabilitySoundEffects.None || AssetManager.GetAsset<AudioClip>(name, false) != null)
				continue;
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = 0.5f;
			AssetManager.AddAsset(name, clip);
		}
	}

	static string SoundName(AdaptabilitySoundEffects effect)
	{
		return "Adaptability_" + effect;
	}

	static AdaptabilitySoundControl.SoundGroup SoundGroup(AdaptabilitySoundGroups group, params AdaptabilitySoundEffects[] effects)
	{
		AdaptabilitySoundControl.SoundGroup soundGroup = new AdaptabilitySoundControl.SoundGroup();
		soundGroup.soundGroup = group;
		soundGroup.effects = effects;
		return soundGroup;
	}

	// As Unity deserializes a tile's data: empty lists, not null.
	static AdaptabilityTileData EmptyTileData()
	{
		AdaptabilityTileData data = new AdaptabilityTileData();
		data.lowObstructions = new List<AdaptabilityObstruction>();
		data.lowDistractions = new List<AdaptabilityDistraction>();
		return data;
	}

	// --- tiles

	static AdaptabilityFloorTile FloorTile(GameObject tile)
	{
		AdaptabilityFloorTile floor = tile.AddComponent<AdaptabilityFloorTile>();
		floor.Fairway = Quad(tile, "Fairway", false);
		floor.Green = Quad(tile, "Green", false);
		floor.HoleParent = Quad(tile, "HoleParent", false);
		floor.Rough = Quad(tile, "Rough", false);
		floor.SandParent = Quad(tile, "SandParent", false);
		floor.SandNone = Scenes.Child(floor.SandParent, "SandNone");
		floor.SandSingle = Scenes.Child(floor.SandParent, "SandSingle");
		floor.SandCorner = Scenes.Child(floor.SandParent, "SandCorner");
		floor.SandStraight = Scenes.Child(floor.SandParent, "SandStraight");
		floor.SandTriple = Scenes.Child(floor.SandParent, "SandTriple");
		floor.SandAll = Scenes.Child(floor.SandParent, "SandAll");
		floor.TeeBoxParent = Quad(tile, "TeeBoxParent", false);
		floor.TeeBoxDirection = Scenes.Child(floor.TeeBoxParent, "TeeBoxDirection");
		floor.WaterParent = Quad(tile, "WaterParent", false);
		floor.WaterNone = Scenes.Child(floor.WaterParent, "WaterNone");
		floor.WaterSingle = Scenes.Child(floor.WaterParent, "WaterSingle");
		floor.WaterCorner = Scenes.Child(floor.WaterParent, "WaterCorner");
		floor.WaterStraight = Scenes.Child(floor.WaterParent, "WaterStraight");
		floor.WaterTriple = Scenes.Child(floor.WaterParent, "WaterTriple");
		floor.WaterAll = Scenes.Child(floor.WaterParent, "WaterAll");
		floor.Sprinkler = Scenes.Child(tile, "Sprinkler");
		floor.Sprinkler.AddComponent<Animation>();
		floor.Sprinkler.SetActive(false);
		floor.Bonus = Quad(tile, "Bonus", false);
		floor.Bonus.transform.localPosition = new Vector3(0f, 1f, 0f);
		floor.Bonus.AddComponent<Animation>();
		floor.BonusText = Scenes.Child(floor.Bonus, "BonusText").AddComponent<TextMesh>();
		return floor;
	}

	// A wall's top: turned down (not seen) until the wall stands.
	static AdaptabilityWallTile WallTile(GameObject tile)
	{
		AdaptabilityWallTile wall = tile.AddComponent<AdaptabilityWallTile>();
		wall.WallParent = Scenes.Child(tile, "WallParent").transform;
		EdgeTop(wall.WallParent.gameObject);
		return wall;
	}

	static AdaptabilityWallSpacerTile SpacerTile(GameObject tile)
	{
		AdaptabilityWallSpacerTile spacer = tile.AddComponent<AdaptabilityWallSpacerTile>();
		spacer.SpacerParent = Scenes.Child(tile, "SpacerParent").transform;
		EdgeTop(spacer.SpacerParent.gameObject);
		return spacer;
	}

	static void EdgeTop(GameObject parent)
	{
		GameObject top = Scenes.Child(parent, "EdgeTop");
		top.transform.localPosition = new Vector3(0f, 5f, 0f);
		top.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
		top.AddComponent<MeshRenderer>();
	}

	// --- parts

	// A flat piece facing up (as the map camera sees it).
	static GameObject Quad(GameObject parent, string name, bool active)
	{
		GameObject quad = Scenes.Child(parent, name);
		quad.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
		quad.AddComponent<MeshRenderer>();
		quad.SetActive(active);
		return quad;
	}

	static AnimationClip Clip(float length)
	{
		AnimationClip clip = new AnimationClip();
		clip.length = length;
		return clip;
	}

	static AnimationCurve Curve(params float[] values)
	{
		Keyframe[] keys = new Keyframe[values.Length];
		for (int i = 0; i < values.Length; i++)
			keys[i] = new Keyframe(values.Length == 1 ? 0f : (float)i / (values.Length - 1), values[i]);
		return new AnimationCurve(keys);
	}
}
