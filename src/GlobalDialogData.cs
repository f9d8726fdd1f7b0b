/// <summary>
/// Holds one reference for each app-wide dialog, such as locked-feature notices, connection
/// failures and competition messages, loaded from JSON data. Each field starts at 0 and takes its
/// real value from the loaded data. The static instance property loads the object from JsonManager
/// on first access and reuses it after that.
/// </summary>
[System.Serializable]
[JsonDataWrapper]
public class GlobalDialogData : GlobalCommonDialogData
{
	/// <summary>
	/// Each reference is tagged with the entry type it is expected to point at; most dialogs here
	/// expect a DialogEntry.
	/// </summary>
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef PremiumLocked = 0;
	
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef UpgradeNow = 0;
	
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef AdaptabilityLocked = 0;
	
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef QScoreUnlocked = 0;
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef QScoreUnlockedCongrats = 0;
	
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef QScoreLocked = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef QHandicapUnlocked = 0;
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef QHandicapUnlockedCongrats = 0;
	
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef QHandicapLocked = 0;
	
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef SureYouWantToLogOut = 0;
	
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef LeaderboardsUnlocked = 0;
	
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef LeaderboardsLocked = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef AddressWeaknessLocked = 0;
	
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef Congratulations = 0;
	
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef ExampleDialog = 0;
	
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef ConnectionFailed = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef ConnectionFailedWalkthrough = 0;
	
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef ConnectionFailedLeaderboards = 0;
	
	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef MembershipUpdate = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef iTunesStoreFailed = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef MatchmakingFailed = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef Disconnected = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef DailyTrainingComplete = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef QHandicapLeaderboardLocked = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef QHandicapLeaderboardUnlocked = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef NewDay = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef RateThisApp = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef HoleLockedPremium = 0;

	/// <summary>
	/// The only reference here tagged with DialogMoreGamesEntry instead of DialogEntry.
	/// </summary>
	[RequireType(typeof(DialogMoreGamesEntry))]
	public ManagedEntryRef MoreGames = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef CompetitionHoleCompleted = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef CompetitionHoleLocked = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef CompetiitonTermsMustAccept = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef CompetitionPremiumLocked = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef CompetitionFinished = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef NewVersionAvailable = 0;

	[RequireType(typeof(DialogEntry))]
	public ManagedEntryRef AnErrorOccurred = 0;



	/// <summary>
	/// An explicit public parameterless constructor.
	/// </summary>
	public GlobalDialogData() {}

	/// <summary>
	/// Cached result of the first load; it stays null if the load returned null, so the next access
	/// tries again.
	/// </summary>
	private static GlobalDialogData _instance = null;
	public static GlobalDialogData instance
	{
		get
		{
			if(_instance == null)
			{
				// The cast throws if JsonManager returns an object of another type; a null result
				// passes through.
				_instance = (GlobalDialogData)JsonManager.GetJsonData(typeof(GlobalDialogData));
			}
			return _instance;
		}
	}
}
