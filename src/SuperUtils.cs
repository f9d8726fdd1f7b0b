using UnityEngine;

/// <summary>
/// Invalid if no start/end pair was selected
/// PairOne has an invalid pairtwo and vice versa
/// </summary>
public enum StartEndPairIndex
{
	Invalid = -1,
	PairOne,
	PairTwo,
	PairThree,
	PairFour,
}

/// <summary>
/// Shot Anchor Bonus per use
/// </summary>
[System.Serializable]
public enum ShotAnchorType
{
	None = -1,
	Bad,
	Neutral,
	Good,
}

public enum TutorialIndex
{
	Invalid = -1,	
	Instr_Start = 0,
	Instr_Remember = 1,
	Instr_PlaceFlag = 2,
	Instr_FlagEditUI = 3,
	Instr_FlagCanChange = 4,
}

/// <summary>
/// Base spawn data for pooled objects: which asset to use, where to place it, and its parent.
/// </summary>
public interface PoolObjectSpawnInterface
{
	AssetManagerRefStruct assetName { get; }
	Vector3 pos { get; }
	Quaternion quat { get; }
	Transform parent { get; }
}

/// <summary>
/// Draw depth slots; a higher index draws in front, with Hidden as 0.
/// </summary>
public enum ZLayerIndex
{
	Hidden = 0,
	
	// answer/challenge flags
	AwarenessGUI = 1,
	AnswerFlags = 2,
	FlagHighlight = 3,
	ChallengeFlags = 4,
	Tutorial = 5,
	FalseFlags = 6,
	MiniMapDot = 7,
	
	MiniMap = 8,
	
	Distractions = 9,
}
