/*
 * Enumerations and one callback delegate shared by the games, menus, sound, build and UI code.
 * Many of them open with an Invalid, None or Unknown member at -1, which keeps an unset value
 * apart from the first real member at 0.
 */
using System;

/// <summary>
/// Invalid if no direction was calculated, or clicked .. or whatever
/// </summary>
public enum CardinalDirection
{
	Invalid = -1,
	/// <summary>
	/// Implicit numbering continues from Invalid = -1, so North is 0, East 1, South 2 and West 3.
	/// </summary>
	North,
	East,
	South,
	West,
}

/// <summary>
/// Invalid if no direction was calculated, or clicked .. or whatever
/// </summary>
public enum AdaptabilityDirection
{
	Invalid = -1,
	/// <summary>
	/// Left is 0, Right 1 and Forward 2, counting on from Invalid.
	/// </summary>
	Left,
	Right,
	Forward,
}

/// <summary>
/// The tile types carry explicit values from 0 to 12, with Invalid below them at -1.
/// </summary>
public enum AdaptabilityTileType
{
	Invalid = -1,
	
	Disabled = 0,
	
	Wall = 1,
	WallInvisible = 2,
	
	TeeBox = 3,
	Fairway = 4,
	Rough = 5,
	Sand = 6,
	Water = 7,	
	
	Green = 8,
	Hole = 9,		
	Exterior = 10, Tunnel = 11, None = 12,
}

/// <summary>
/// The values work as bit sets: North 2, East 4, South 16 and West 32 are single bits, and each
/// diagonal is the OR of its two neighbours, e.g. NorthEast 6 = 2 | 4 and SouthWest 48 = 32 | 16.
/// </summary>
public enum AdaptabilityTileFacing
{
	Invalid = -1,
	
	North = 2,
	NorthEast = 6,
	East = 4,
	SouthEast = 20,
	South = 16,
	SouthWest = 48,
	West = 32,
	NorthWest = 34,
}

public enum AdaptabilityTileSiding
{ 
	Invalid = -1,
	
	None = 0,
	Single = 1,
	Straight = 2,
	Corner = 3,
	Triple = 4,
	All = 5, 
}

public enum AdaptabilityDifficultyLevel
{
	Invalid = -1,
	
	Low = 0,
	Medium = 1,
	High = 2,
}

public enum AdaptabilityDistractionType
{
	Invalid = -1,
	
	// types of maze rotations
	MazeRotate = 0,
	
	// type of map distraction
	MapHide = 1,
	MapBallHide = 2,
	MapHazardHide = 3,
	
	Gopher = 4,
	FakeSprinkler = 5,
	
	// types of map rotation
	MapZoom = 6,
	MapSpin = 7,
	MapRotate = 8,
}

public enum AdaptabilityObstructionType
{
	Invalid = -1,
	
	Wind = 0,
	Sprinkler = 1,
	Bonus = 2,
	Puck = 3,
}

public enum AdaptabilitySoundEffects
{
	None = -1,
	Bonus = 0,
	Sand_Spray = 1,
	Sprinkler = 2,
	Sprinkler_Clank = 3,
	Wind_Woosh = 4,
	Wind_Woosh2 = 5,
	Wind_Woosh3 = 6,
	HoleComplete_WooshSlow = 7,
	Rotate = 8,
	GolfballSink = 9,
	GolfballHitWater = 10,
	Penalty = 11,
	CrowdLargeApplauseShort = 12,
	CrowdApplauseShort = 13,
	CrowdApplauseSparse = 14,
	CrowdOohh = 15,
	CrowdOhNo = 16,
	ShotIron_1 = 17,
	ShotPuttSink = 18,
	InputWoosh = 19
}

public enum AdaptabilitySoundGroups
{
	Invalid = -1,
	Sprinkler = 0,
	Rotate = 1,
	Wind = 2
}

public enum AwarenessModeState
{
	Active = 0,
	Inactive = 1,
	Answering = 2,
	EditingFlag = 3,
	PreStart = 4,
}

public enum ExperienceEvent
{
	Invalid = -1,
	None = 0,
	PlayedAGame = 1,
	DailyTraining1 = 2,
	DailyTraining2 = 3,
	DailyTraining3 = 4,
	DailyTraining4 = 5,
	AddressWeakness1 = 6,
	AddressWeakness2 = 7,
	AddressWeakness3 = 8,

}

[Serializable]
public enum GameMode
{
	Invalid = -1,
	Training = 0,
	Freestyle = 1,
	AddressWeakness = 2,
	Walkthrough = 3,
	Demo = 4,
	Competition = 5,
	DailyTraining = 6,
}

/// <summary>
/// The members run from 0 to 18 without gaps, so they can index a 19-slot array of hole-complete
/// values.
/// </summary>
public enum HoleCompleteIndex
{
	GameScore = 0,
	FlagSize = 1,
	FlagColor = 2,
	FlagLocation = 3,
	FlagWindSpeed = 4,
	MatchesMissed = 5,
	Combos = 6,
	Consistency = 7,
	FastTapCount = 8,
	FastTapTime = 9,
	SlowTapCount = 10,
	SlowTapTime = 11,
	Accuracy = 12,
	IntendedRisk = 13,
	ImplementedRisk = 14,
	MatchRisk = 15,
	Bonuses = 16,
	Penalties = 17,
	TotalTime = 18,
}

[Serializable]
public enum IntentionNodeType
{
	None = 0,
	Gimme,
	LongPutt,
	Bunker,
	Water,
	Trees,
	ShortPutt,
}

public enum IntentionSoundEffects
{
	None = -1,
	Early_PaceYourself = 0,
	Early_PlentyLeft = 1,
	Cmon = 2,
	DontLoseIntention = 3,
	/// <summary>
	/// The values skip 4 and 8, so the members are not a contiguous range and cannot be counted
	/// from the last value.
	/// </summary>
	DontAbandon = 5,
	GoForIt = 6,
	PlaySafe = 7,
	Win_CantKeepUp = 9,
	Fail_ReallyGoingAgain = 10,
	Fail_RememberLastTime = 11,
	Win_RollingAgain = 12,
	AnchorSuperShots = 13,
	GreatShotAnchorIt = 14,
	OK = 15,
	StoreIt = 16,
	ShakeItOff = 17,
	TrashIt = 18,
	High_GoingForItHuh = 19,
	High_NotAChance = 20,
	High_NotMuchRoom = 21,
	High_StayInThePresent = 22,
	High_YouSure = 23,
	High_YoureConfident = 24,
	Medium_Commit = 25,
	Medium_MiddleRoader = 26,
	Medium_ParsAreGood = 27,
	Low_ConservativeSmart = 28,
	Low_EasyStreet = 29,
	Low_MiddleOfTheGreen = 30,
	Low_OkayOkay = 31,
	Low_PlayingItSafe = 32,
	WayToBeAggresive = 33,
	ShotShank = 34,
	GolfballSink = 35,
	GolfballHitWater = 36,
	GolfballHitTree_1 = 37,
	GolfballHitTree_2 = 38,
	CrowdLargeApplauseShort = 39,
	CrowdApplauseShort = 40,
	CrowdApplauseSparse = 41,
	CrowdOohh = 42,
	CrowdOhNo = 43,
	ShotIron_1 = 44,
	ShotPuttSink = 45,
}

public enum IntentionSoundGroups
{
	None = -1,
	SelectionBefore = 0,
	SelectionBeforeEarly = 1,
	RiskSelectAfterFail = 2,
	RiskSelectAfterWin = 3,
	ShotBeforeHigh = 4,
	ShotBeforeMedium = 5,
	ShotBeforeLow = 6,
	ShotAfterSuper = 7,
	ShotAfterGood = 8,
	ShotAfterFair = 9,
	ShotAfterPoor = 10,	
	CrowdPoorShot = 11,
}

/// <summary>
/// A parameterless void callback; the debug-button and dialog spawn interfaces carry it for their
/// actions.
/// </summary>
public delegate void MUICallback();

public enum MUISoundType
{
	Default = 0,
	Quiet = 1,
}

public enum MUIListElementAlign
{
	Left = 0,
	Center = 1,
	Right = 2,
}

public enum MUIListDirection
{
	Vertical = 0,
	Horizontal = 1,
}

public enum MUIEvent
{
    Click = 0,
    DoubleClick = 1,
    MouseDown = 2,
    MouseUp = 3,
    MouseOver = 4,
    NewMouseOver = 5,
    MouseLeave = 6,
    ScrollDown = 7,
    ScrollUp = 8,
    DragBegin = 9,
    DragEnd = 10,
    PressAndHold = 11,
    FocusLost = 12,
};

public enum ProgressBarDirection
{
	Right = 0,
	Left = 1,
	Up = 2,
	Down = 3,
}

[Serializable]
public enum RiskLevel
{
	None = -1,
	Low,
	Medium,
	High,
}

[Serializable]
public enum RiskShape
{
    squa = 0,
    hhex = 1,
    vhex = 2,
    octo = 3,
    pent = 4,
	/// <summary>
	/// Equals the number of shape members above it, so it can bound a loop over shapes, but it is
	/// not a shape itself.
	/// </summary>
	NumRiskShapes = 5,
}

public enum ScreenRatio
{
	NotSupported = -1,
    Aspect1X1 = 0,
    Landscape5X4 = 1,
    Landscape4X3 = 2,
    Landscape3X2 = 3,
    Landscape16X10 = 4,
    Landscape15X9 = 5,
    Landscape16X9 = 6,
    Landscape2X1 = 7,
}

public enum TerrainQuality { Unset = -1, Low, Medium, High }

namespace OBROVIO.Common {
[Serializable]
public enum OBROVIOGameID
{
    Invalid = -1,
    Meta = 0,
    Attention = 1,
    Awareness = 2,
    Synchronicity = 3,
    Intention = 4,
    Adaptability = 5,
    Average = 6,
    /// <summary>
    /// Overall is an alias with the same value as Average, 6, so the two compare equal and cannot
    /// be told apart at run time.
    /// </summary>
    Overall = Average
}
}

[Serializable]
public enum THINQCalendarEventID
{
	/// <summary>
	/// Each game member takes its number from THINQGameID, so calendar events and game IDs convert
	/// by a plain cast.
	/// </summary>
	Attention = (int)THINQGameID.Attention,
	Awareness = (int)THINQGameID.Awareness,
	Synchronicity = (int)THINQGameID.Synchronicity,
	Intention = (int)THINQGameID.Intention,
	Adaptability = (int)THINQGameID.Adaptability,
	/// <summary>
	/// Golfing takes the next implicit value, one more than Adaptability.
	/// </summary>
	Golfing,
}

public enum MembershipLevel
{
	Unknown = -1,
	None = 0,
	Standard = 1, 
	Inactive = 2,
}

public enum UnityVersion
{
	Unity = 0,
	Unity35,
	Unity4,
	Unity41,
	Unity42,
}

public enum PreloaderState
{
	Startup,
	Loading,
	Waiting,
	Done
}

public enum IconType
{
    Standalone1024 = 0,
    Standalone512 = 1,
    Standalone256 = 2,
    Standalone128 = 3,
    Standalone48 = 4,
    Standalone32 = 5,
    Standalone16 = 6,
    iOS114 = 7,
    iOS57 = 8,
    Android96 = 9,
    Android48 = 10,
    Android36 = 11,
    Android_iOS_144 = 12,
    Android_iOS_72 = 13,
    /// <summary>
    /// Count equals the 14 icon sizes above it; it is an entry count, not an icon.
    /// </summary>
    Count = 14
}

public enum PlayerIOBuildMode
{
	/// <summary>
	/// The names are lower case as written, so ToString yields exactly dev, qa or live.
	/// </summary>
	dev = 0,
	qa,
	live,
}

public enum BuildPlatform
{
	StandaloneWindows = 0,
	StandaloneOSXIntel,
	WebPlayer,
	iPhone,
	Android,
}

public enum BuildMode
{
	final = 0,
	release = 1,
	profile = 2,
	profileInternal = 3,
	debug = 4,
}

public enum SplashScreenType
{
	iPhone = 0,
	iPhoneRetina,
	iPhone5Retina,
	iPad,
	iPadRetina,
	Android,
	/// <summary>
	/// Count is implicitly 6, the number of splash types listed above it.
	/// </summary>
	Count,
};

public enum SubscriptionType
{
	Invalid = -1,
	OneYearMembership = 0,
	OneMonthMembership = 1,
	OneQuarterMembership = 2,
};

public enum InGameButton
{
	Invalid = -1,
	Pause = 0,
	Back = 1,
	Resume = 2,
	HowToPlay,
	MainMenu,
	Start
}
