/*
 * Runs the app as one persistent state machine: Update compares state with nextState and, when
 * they differ, calls ExitState for the old state and EnterState for the new one. Anything setting
 * nextState therefore takes effect on the next frame, and the last value set in a frame wins.
 * Around that loop it keeps the session's player, course and competition data. The server-sync
 * path loads the save, rebuilds the per-course hole dictionaries, then builds the training and
 * address-weakness lists. Menus, gameplay screens, the walkthrough, leaderboards and unlock popups
 * read that state, and other components are told of changes through the events declared here.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ObneTix.AndroidUtils;

/// <summary>
/// Reached through the lazy static instance property; after Startup it is kept alive across scene
/// loads by DontDestroyOnLoad, so its fields persist between the menu, course and hole-complete
/// scenes.
/// </summary>
public class GameManager : MonoBehaviour
{
	// Extra Types -----------------------------------------------------------
	public enum GameState
	{
		/// <summary>
		/// Invalid is the value state holds before the first frame; because nextState starts at
		/// Startup, the first Update always leaves Invalid for Startup.
		/// </summary>
		Invalid = -1,
		Splash,
		Startup,
		AccountCreation,
		Authentication,
		/// <summary>
		/// ServerSync reloads the save and starts the server sync; SyncSuccess then moves on to
		/// Menu.
		/// </summary>
		ServerSync,
		Loading,
		Menu,
		Gameplay,
		GameOver,
		Walkthrough,
		Welcome,
		Membership,
		HoleComplete,
		WebplayerInit,
		/// <summary>
		/// SimpleReload passes straight on to Welcome, which forces Welcome to be exited and
		/// entered again even when it is already the current state.
		/// </summary>
		SimpleReload
	}

	public enum MenuState
	{
		/// <summary>
		/// Used as "no menu chosen"; ReloadMain and Logout reset to it so that
		/// ChangeTopMenuSelection does not skip the next selection as a repeat.
		/// </summary>
		Invalid = -1,
		Training,
		Freestyle,
		AddressWeakness,
		Competition,
		Statistics,
		MyQScores,
		QLeaderboards,
		CourseAwareness,
		CourseAttention,
		CourseSynchronicity,
		CourseIntention,
		CourseAdaptability,
		Walkthrough,
		CompetitionLeaderboard,
		CompetitionCourse
	}

	public enum WalkthroughState
	{
		/// <summary>
		/// Invalid means the walkthrough has not started; any other value except Completed makes
		/// SaveCurrentHoleProgress save only the current hole instead of the whole course.
		/// </summary>
		Invalid = -1,
		QuestionIntro,
		QuestionMentalImportance,
		QuestionTimeSpent,
		QuestionTools,
		QuestionSummary,
		AwarenessIntro,
		AwarenessGame,
		AwarenessSummary,
		AwarenessCompareLeaderboard,
		AttentionIntro,
		AttentionGame,
		AttentionCompareLeaderboard,
		QHandicap,
		CreateAccount,
		Congratulations,
		/// <summary>
		/// Completed is set just before CompleteWalkthrough, so saving treats the player as back in
		/// normal play from then on.
		/// </summary>
		Completed,
		AttentionSummary
	}

	// Event Delegates ---------------------------------------------------------
	public delegate void MenuChange( MenuState changeToMenu );   // Called when a menu needs to change text updates
	public delegate void UpdateTraining();                       // Called when the training buttons need updating
	public delegate void UpdateAddressWeaknessButtons();         // Called when the address weakness buttons need updating
	public delegate void InGameButtonAction( InGameButton theButton );        // Called whenever an action happens to game overlay buttons
	public delegate void FinishedWWWActivity( string responseText ); // Called when a wwwcall has finished
	public delegate void CleanUp();                              // Called when we exit gameplay state
	public delegate void NavigateBack();							// Called when we want to go back to the previous component
	public delegate void CloseDialog();							// Called when we want to close any open dialog
	public delegate void SetupLeaderboard( int leaderboard, bool qLeaderboards );	// Called before the leaderboard component activates

	// Events ------------------------------------------------------------------
	public event MenuChange           onMenuChange;
	public event UpdateTraining       onUpdateTraining;
	public event UpdateAddressWeaknessButtons onUpdateAddressWeaknessButtons;
	public event InGameButtonAction   onInGameButtonAction;
	public event FinishedWWWActivity  onFinishedWWWActivity; 
	public event CleanUp              onCleanUp;
	public event NavigateBack         onNavigateBack;
	public event CloseDialog          onCloseDialog;
	public event SetupLeaderboard     onSetupLeaderboard;

	// Constants --------------------------------------------------------------
	public const int MINGAMEID = 1;
	/// <summary>
	/// Game IDs MINGAMEID through MAXGAMEID (1 to 5) are the five playable games; loops over
	/// courses, scores and popups cast each integer in this range to a game ID.
	/// </summary>
	public const int MAXGAMEID = 5;
	/// <summary>
	/// The walkthrough course built in LoadHoleProgressDictionaries holds a single hole with this
	/// number.
	/// </summary>
	public const int WALKTHROUGH_AWARENESS_HOLE = 19;
	public const int WALKTHROUGH_ATTENTION_HOLE = 19;
	public const string BASEURL = "www.golfapp.example";
	public const string SECUREURLPREFIX = "https://";

	/// <summary>
	/// A game's Q score counts as unlocked once its Q score progress reaches this value;
	/// UpdatePlayerGeneralData caps that progress at 5, so reaching the cap is the same as
	/// unlocking.
	/// </summary>
	public const int QScoreUnlockedThreshold = 5;

	// Singleton Instance ------------------------------------------------------
	private static GameManager _instance = null;
	/// <summary>
	/// Resolved lazily: first an existing instance is looked up through the Singleton helper, and
	/// only if that yields none is one created through the self-instantiating helper; the result is
	/// cached in _instance.
	/// </summary>
	public static GameManager instance
	{
		get 
		{
			if( _instance == null ){
				_instance = Singleton<GameManager>.instance;
				if( _instance == null ){
					_instance = SelfInstantiatingSingleton<GameManager>.instance;
				}
			}
			return _instance;
		}
	}

	// Additional state variables
	internal bool dialogWaiting = false;
	bool m_dialogActive = false;
	/// <summary>
	/// Setting true starts a coroutine that switches the flag on after half a second; setting false
	/// applies at once. Both are dropped while dialogWaiting is set, so a false sent within that
	/// half second is lost and the flag still ends up true.
	/// </summary>
	internal bool dialogActive
	{
		get { return m_dialogActive; }
		set 
		{ 
			if( dialogWaiting == false ){
				if( value == true ){
					StartCoroutine( SetDialogActiveWithWait( true ) );
				} else {
					m_dialogActive = false;
				}
			}
		}
	}
	public string currentLanguage = null;
	/// <summary>
	/// Baseline of finished daily trainings captured on the first sync of a session;
	/// DailyTrainingPopup shows its reward only when the count rises above it.
	/// </summary>
	int dailyTrainingInitialCountThisSession = 0;
	int qHandicapProgressInitialCount = 0;
	/// <summary>
	/// The webplayer login coroutine polls this flag each frame until SetPageSearchString has
	/// supplied the page URL.
	/// </summary>
	bool searchStringSet = false;

	// Competition state variables
	public bool nonpremiumAdaptability = false;
	public bool nonpremiumAttention = false;
	public bool nonpremiumAwareness = false;
	public bool nonpremiumIntention = false;
	public bool nonpremiumSynchronicity = false;
	public int subscriptionReminderFrequency = 5;

	/// <summary>
	/// Per-game hole limits for non-premium accounts, read through GetNonPremiumHoleCount;
	/// CanNavigateForward stops a non-premium player once the current hole number reaches the
	/// limit.
	/// </summary>
	internal int nonpremiumHolesAdaptability = 0;
	internal int nonpremiumHolesAttention = 0;
	internal int nonpremiumHolesAwareness = 0;
	internal int nonpremiumHolesIntention = 0;
	internal int nonpremiumHolesSynchronicity = 0;

	/// <summary>
	/// Filled by ProcessCompetitionData, with at most one entry per course ID, and sorted by
	/// CompareCompetitionDetails whenever an entry is added.
	/// </summary>
	internal List<CompetitionDetails> currentCompetitions = new List<CompetitionDetails>();

	/// <summary>
	/// Stores the enum's name as the language code and records an analytics event; with forceReload
	/// it also opens the reload dialog, which reloads the main scene once it is confirmed.
	/// </summary>
	public void SetCurrentLanguage( SystemLanguage newLanguage, bool forceReload )
	{
		SetCurrentLanguage(newLanguage.ToString());
		GA.API.Design.NewEvent("Language:Change:" + currentLanguage);
		if( forceReload ){
			DoNewLanguageChosen();
		}
	}

	/// <summary>
	/// Sets the language on this manager and on the localized-string class, and writes it to
	/// PlayerPrefs under "Language", where Startup reads it back on the next launch.
	/// </summary>
	public void SetCurrentLanguage( string newLanguage )
	{
		currentLanguage = newLanguage;
		LocalizedStringEntry.currentLanguage = currentLanguage;
		PlayerPrefs.SetString("Language", currentLanguage);
	}

	/// <summary>
	/// Each game maps to a fixed localized-string entry; any other ID returns an empty string,
	/// which QScoreUnlockedPopup then passes to its dialog.
	/// </summary>
	private string GetLocalizedGameName( OBROVIOGameID gameToString )
	{
		string ret = string.Empty;
		
		switch( gameToString ){
		case OBROVIOGameID.Adaptability:
			ret = JsonManager.GetEntry<LocalizedStringEntry>(1890944062).GetLocalizedString();
			break;
		case OBROVIOGameID.Attention:
			ret = JsonManager.GetEntry<LocalizedStringEntry>(132847197).GetLocalizedString();
			break;
		case OBROVIOGameID.Awareness:
			ret = JsonManager.GetEntry<LocalizedStringEntry>(671540703).GetLocalizedString();
			break;
		case OBROVIOGameID.Intention:
			ret = JsonManager.GetEntry<LocalizedStringEntry>(438180040).GetLocalizedString();
			break;
		case OBROVIOGameID.Synchronicity:
			ret = JsonManager.GetEntry<LocalizedStringEntry>(150277241).GetLocalizedString();
			break;
		default:
			break;
		}
		
		return ret;
	}

	/// <summary>
	/// Raises dialogWaiting for the whole half-second wait, so any dialogActive change or back
	/// navigation made during the wait is ignored.
	/// </summary>
	IEnumerator SetDialogActiveWithWait( bool setActive )
	{
		dialogWaiting = true;
		yield return new WaitForSeconds( 0.5f );
		m_dialogActive = setActive;
		dialogWaiting = false;
	}

	// Game State variables
	GameState state = GameState.Invalid;
	/// <summary>
	/// Starts at Startup while state is Invalid, so the very first Update performs the Startup
	/// transition.
	/// </summary>
	GameState nextState = GameState.Startup;
	GameState lastState = GameState.Invalid;
	GameMode _gmode = GameMode.Invalid;
	internal GameMode currentGameMode
	{
		get { return _gmode; }
		set { _gmode = value; }
	}
	internal MenuState currentMenu = MenuState.Invalid;
	internal WalkthroughState currentWalkthroughState = WalkthroughState.Invalid;
	
	internal ThinQGameScoreRecord currentGameScoreRecord = new ThinQGameScoreRecord();
	/// <summary>
	/// Both arrays are indexed by game ID minus one (IDs 1 to 5 map to 0 to 4) and hold the
	/// baselines taken on the first sync of a session, used by the unlock popups to detect a
	/// threshold crossed during this session.
	/// </summary>
	private int[] qScoreProgressInitialCounts = new int[5];
	private int[] leaderboardsProgressInitialCounts = new int[5];

	// Page Query variables
	string urlSearchString = string.Empty;

	// Player state variables
	private int m_playerID = -1;
	private bool initialized = false;
	/// <summary>
	/// Cleared by ReloadMain and Logout so that the next SyncSuccess captures fresh baselines and
	/// picks the starting game mode again.
	/// </summary>
	private bool initialSync = false;
	PlayerGeneralData playerData;
	public int currentGameHoleNumber;
	public DateTime currentGameStartTime = DateTime.MinValue;
	public OBROVIOGameID currentGame = OBROVIOGameID.Invalid;
	public int currentHoleNumber = 1;
	public string currentCourseID = string.Empty;
	public bool WaitingForPlayerToStartGame = false;
	internal int lastGameTrophyCount = 0;

	/// <summary>
	/// The Q handicap unlocks at 25 progress; the field is private, so this value cannot be changed
	/// from outside the class.
	/// </summary>
	private int QHandicapUnlockThreshhold = 25;

	public int leaderboardsUnlockThreshold = 9;

	// Q Score / Handicap Component 
	public List<QScoreComponent> attentionQScoreComponents = new List<QScoreComponent>();
	public List<QScoreComponent> awarenessQScoreComponents = new List<QScoreComponent>();
	public List<QScoreComponent> synchronicityQScoreComponents = new List<QScoreComponent>();
	public List<QScoreComponent> intentionQScoreComponents = new List<QScoreComponent>();
	public List<QScoreComponent> adaptabilityQScoreComponents = new List<QScoreComponent>();

	// Game / Training / AW state variables
	private Dictionary<string, CourseData> courses = new Dictionary<string, CourseData>();
	public Dictionary<int, GameListElement> addressWeaknessEntries = new Dictionary<int, GameListElement>();
	public Dictionary<int, GameListElement> trainingEntries = new Dictionary<int, GameListElement>();
	/// <summary>
	/// Returned through GetHoleCompleteData, which gives a boxed -1 for a missing key, so readers
	/// must cast the result and handle that value.
	/// </summary>
	internal Dictionary<HoleCompleteIndex, object> holeCompleteDict = new Dictionary<HoleCompleteIndex, object>();

	// Membership Link
	private string memberURL = "http://golfapp.example/become-a-member/";

	// Member Info
	public int playerID { get { return m_playerID; } }
	public string playerName { get { return playerData.playerName; } }
	/// <summary>
	/// Returns null when the course is not loaded, so callers must check the result before using
	/// it.
	/// </summary>
	public HoleProgress GetHoleProgress( string course, int hole )
	{
		if( courses != null && courses.ContainsKey(course) ){
			return courses[course].GetHoleProgress( hole );
		}
		return null;
	}
	/// <summary>
	/// Unlike the public overload, returns an empty list for an unknown course, so the weakness
	/// loops run zero times instead of failing on null.
	/// </summary>
	private List<HoleProgress> GetHoleProgress( string id )
	{
		if( courses != null && courses.ContainsKey(id) ){
			return courses[id].holeData;
		}
		return new List<HoleProgress>();
	}
	private List<HoleProgress> GetHoleProgress( OBROVIOGameID id )
	{
		return GetHoleProgress( GetCourseIDFromGameID( id ) );
	}

	/// <summary>
	/// Null when there is no current course, or when the course lacks the current hole number; the
	/// second case also logs a warning.
	/// </summary>
	public HoleProgress currentHoleProgress { 
		get { 
			if( currentCourseData != null ){
				if( currentCourseData.ContainsHoleNumber( currentHoleNumber ) ){
					return currentCourseData.GetHoleProgress( currentHoleNumber );
				}
				Debug.LogWarning("NO PROGRESS DATA FOR " + currentHoleNumber + " IN " + currentCourseID ); 
			}
			return null;
		}
	}
	/// <summary>
	/// Logs a warning each time it returns null, including when it is read by condition checks such
	/// as CanNavigateForward or LoadGameScene.
	/// </summary>
	public CourseData currentCourseData {
		get {
			if( string.IsNullOrEmpty(currentCourseID) == false 
			   && courses != null 
			   && courses.ContainsKey(currentCourseID) )
			{ 
				return courses[currentCourseID]; 
			}
			Debug.LogWarning("NO COURSE DATA FOR " + currentCourseID ); 
			return null;
		}
	}

	/// <summary>
	/// Keeps only competitions whose membership level admits this account (3 admits everyone, 1
	/// only non-premium and 2 only premium) and that have not ended, then picks the one ending
	/// soonest. For example, eligible ends in two and five days give the two-day one. If none
	/// qualifies it falls back to the first entry whether or not it is eligible or still running,
	/// and an empty list yields a new empty record.
	/// </summary>
	public CompetitionDetails ClosestCompetition { 
		get {
			if( currentCompetitions != null && currentCompetitions.Count > 0 ){
				int allowedMembership = 0;
				int closestIndex = -1;

				DateTime closestCompetition = DateTime.MaxValue;
				for( int i = 0; i < currentCompetitions.Count; i++ ){

					allowedMembership = currentCompetitions[i].allowedMembershipLevels;
					if(  allowedMembership == 3
						|| ( NonpremiumAccount && allowedMembership == 1 )
					    || ( NonpremiumAccount == false && allowedMembership == 2 ) )
					{
						if( currentCompetitions[i].endDate > DateTime.UtcNow ){
							if( currentCompetitions[i].endDate < closestCompetition ){
								closestCompetition = currentCompetitions[i].endDate;
								closestIndex = i;
							}
						}
					}
				}

				// A closestIndex still at -1 means no competition passed the filter, so the first
				// entry of the sorted list is used.
				return ( closestIndex == -1 ) ? currentCompetitions[0] : currentCompetitions[closestIndex];
			}
			return new CompetitionDetails(string.Empty, new Dictionary<string, object>());
		}
	}

	/// <summary>
	/// Because ClosestCompetition can fall back to an expired first entry, this returns false
	/// whenever no eligible competition is still running.
	/// </summary>
	public bool CompetitionActive { 
		get{ 
			if( ClosestCompetition.endDate > DateTime.UtcNow ){
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Applies the same level mapping as ClosestCompetition to the chosen competition; an unknown
	/// level value denies access.
	/// </summary>
	public bool CompetitionMembershipLevelCheck { 
		get{ 
			int ml = ClosestCompetition.allowedMembershipLevels;
			switch( ml )
			{
			case 1: return NonpremiumAccount;
			case 2: return ( NonpremiumAccount == false );
			case 3: return true;
			default: return false;
			}
		}
	}

	/// <summary>
	/// Marks only the first competition with a matching course ID; an empty ID or an ID with no
	/// match changes nothing. The entry is copied out, changed and stored back, which keeps the
	/// list element updated whether the type is a class or a struct.
	/// </summary>
	public void RegisterForCompetition( string compCourse )
	{
		if( string.IsNullOrEmpty(compCourse) == false ){
			for( int i = 0; i < currentCompetitions.Count; i++ ){
				if( currentCompetitions[i].courseID == compCourse ){
					CompetitionDetails cd = currentCompetitions[i];
					cd.registered = true;
					currentCompetitions[i] = cd;
					break;
				}
			}
		}
	}

	public bool NonpremiumAccount { get { return SubscriptionManager.instance.NonpremiumAccount; } } 

	/// <summary>
	/// Returns 0 for any ID outside the five games, which in CanNavigateForward blocks a
	/// non-premium player from moving forward.
	/// </summary>
	public int GetNonPremiumHoleCount( OBROVIOGameID gameID )
	{
		int retVal = 0;

		switch( gameID ){
		case OBROVIOGameID.Adaptability:
			retVal = nonpremiumHolesAdaptability;
			break;
		case OBROVIOGameID.Attention:
			retVal = nonpremiumHolesAttention;
			break;
		case OBROVIOGameID.Awareness:
			retVal = nonpremiumHolesAwareness;
			break;
		case OBROVIOGameID.Intention:
			retVal = nonpremiumHolesIntention;
			break;
		case OBROVIOGameID.Synchronicity:
			retVal = nonpremiumHolesSynchronicity;
			break;
		}

		return retVal;
	}

	public GameState CurrentState { get { return state; } }
	public WalkthroughState CurrentWalkthrough { get { return currentWalkthroughState; } }

	/// <summary>
	/// Clears the player ID and waits one frame before setting initialized, so the Startup polling
	/// in Update cannot finish in the same frame it began.
	/// </summary>
	IEnumerator Init()
	{ 
		if( initialized == false ){
			m_playerID = -1;
			yield return null;
		}
		initialized = true;
	}
	
	/// <summary>
	/// Demo runs save nothing. During the walkthrough only the current hole's progress is handed to
	/// the save data; otherwise the course's standard locks are refreshed for the current
	/// membership before its hole data is saved. The mode-specific bookkeeping runs before the
	/// final Save so the training or weakness records it updates are written in the same save.
	/// </summary>
	public void SaveCurrentHoleProgress()
	{
		if( currentGameMode == GameMode.Demo ) { return; }

		if( currentWalkthroughState != WalkthroughState.Invalid &&
		   currentWalkthroughState != WalkthroughState.Completed ){
			GameSaveableData.instance.SetHoleProgress( currentHoleProgress ); 
		} else {
			if( currentCourseData != null ){
				currentCourseData.UpdateStandardLocks( NonpremiumAccount );
				currentCourseData.SaveHoleData();
			}
		}

		switch( currentGameMode ){
			case GameMode.Freestyle:
				GA.API.Design.NewEvent( GameMode.Freestyle.ToString() + ":" 
				                       + currentGame.ToString() 
				                       + ":" 
				                       + currentHoleNumber.ToString("D2") );
				break;
			case GameMode.Training:
				FinishTraining();
				break;
			case GameMode.AddressWeakness:
				FinishAddressWeakness();
				break;
		}
		GameSaveableData.instance.Save();
	}
	
	/// <summary>
	/// Each game has one fixed course ID; any other ID gives "INVALID", which matches no course, so
	/// the lookups that use it come back empty or 0.
	/// </summary>
	private string GetCourseIDFromGameID( OBROVIOGameID id )
	{
		switch( id ){
		case OBROVIOGameID.Adaptability:
			return "AD1";
		case OBROVIOGameID.Attention:
			return "AT1";
		case OBROVIOGameID.Awareness:
			return "AW1";
		case OBROVIOGameID.Intention:
			return "IN1";
		case OBROVIOGameID.Synchronicity:
			return "SY1";
		default:
			return "INVALID";
		}
	}

	/// <summary>
	/// Builds or refreshes a CourseData for each of the five games, then for each competition
	/// course, then adds the walkthrough course if it is not already present. Standard courses get
	/// standard locks based on membership, while competition courses get competition locks instead.
	/// </summary>
	public void LoadHoleProgressDictionaries()
	{ 
		string id = string.Empty;
		for( int g = GameManager.MINGAMEID; g <= GameManager.MAXGAMEID; g++ ){
			OBROVIOGameID gameID = (OBROVIOGameID)g;
			id = GetCourseIDFromGameID( gameID );
			if( courses.ContainsKey(id) == false ){ 
				courses[id] = new CourseData(id);
			}
			CourseData course = courses[id];
			course.LoadCourseData();
			course.UpdateStandardLocks( NonpremiumAccount );
		}

		if( currentCompetitions != null && currentCompetitions.Count > 0 ){
			for( int i = 0; i < currentCompetitions.Count; i++ ){
				if( courses.ContainsKey( currentCompetitions[i].courseID ) ){
					courses[currentCompetitions[i].courseID].LoadCourseData();
					courses[currentCompetitions[i].courseID].UpdateCompetitionLocks();
				} else {
					// A competition course seen for the first time has hole 1 unlocked before
					// competition locks are applied, so a newly joined competition can be started
					// at its first hole.
					CourseData cd = new CourseData(currentCompetitions[i].courseID);
					cd.LoadCourseData();
					if( cd.ContainsHoleNumber(1) ){
						cd.GetHoleProgress(1).locked = false;
					}
					courses[cd.courseID] = cd;
					cd.UpdateCompetitionLocks();
				}
			}
		}

		// The walkthrough course is built in memory with one locked, unscored Attention hole and
		// is never loaded from the save; because it is added only when missing, progress set
		// during the walkthrough survives later calls.
		if( courses.ContainsKey( "WALKTHROUGH" ) == false ){
			CourseData cd = new CourseData("WALKTHROUGH");
			HoleProgress wh = new HoleProgress(GameManager.WALKTHROUGH_ATTENTION_HOLE, OBROVIOGameID.Attention, 0, 0, false, false, cd.courseID);
			cd.holeData.Add( wh );
			courses[cd.courseID] = cd;
		}
	}
	
	public int GetQHandicapProgress(){ return playerData.handiQapProgress; }
	/// <summary>
	/// True once Q handicap progress reaches 25; QHandicapUnlockedPopup uses the same threshold to
	/// detect the moment of unlocking.
	/// </summary>
	public bool QHandicapUnlocked { get{ return ( GetQHandicapProgress() >= QHandicapUnlockThreshhold ); } }
	public float GetQHandicap() { return playerData.handiQap; }

	/// <summary>
	/// A negative handicap is shown as its size with no sign and any other value gets a leading
	/// plus: -4.5 shows as "4.5" and 2 shows as "+2.0". N1 formatting follows the current culture,
	/// including its group and decimal separators.
	/// </summary>
	public string GetQHandicapString() {
		string ret = playerData.handiQap < 0 ? ( playerData.handiQap * -1 ).ToString("N1") : "+" + playerData.handiQap.ToString("N1"); 
		return ret;
	}

	public int GetExperience() { return playerData.experience; }

	/// <summary>
	/// Reads the capped per-game progress written by UpdatePlayerGeneralData; an ID outside the
	/// five games gives 0.
	/// </summary>
	public int GetQScoreProgress( OBROVIOGameID theGame ) {
		int ret = 0;
		switch( theGame )
		{
		case OBROVIOGameID.Awareness:
			ret = playerData.AwarenessQScoreProgress;
			break;
		case OBROVIOGameID.Attention:
			ret = playerData.AttentionQScoreProgress;
			break;
		case OBROVIOGameID.Synchronicity:
			ret = playerData.SynchronicityQScoreProgress;
			break;
		case OBROVIOGameID.Intention:
			ret = playerData.IntentionQScoreProgress;
			break;
		case OBROVIOGameID.Adaptability:
			ret = playerData.AdaptabilityQScoreProgress;
			break;
		}
		return ret;
	}

	public bool QScoreUnlocked( OBROVIOGameID theGame ){ return ( GetQScoreProgress( theGame ) >= QScoreUnlockedThreshold); }

	/// <summary>
	/// Non-premium accounts get false without checking any game; otherwise the result is true when
	/// at least one of games 1 to 5 has its Q score unlocked.
	/// </summary>
	public bool QScoreAnyUnlocked()
	{
		bool retVal = false;

		if( NonpremiumAccount ){ return retVal; }

		for( int i = 1; i <=5; i++ ){
			retVal = retVal || QScoreUnlocked((OBROVIOGameID)i );
		}

		return retVal;
	}

	/// <summary>
	/// Returns 0 for an unknown ID; GetWeakestGameID compares these values, so a game with no score
	/// counts as the weakest.
	/// </summary>
	public float GetQScore( OBROVIOGameID theGame ) {
		float ret = 0f;
		switch( theGame ){
		case OBROVIOGameID.Awareness:
			ret = playerData.AwarenessQScore;
			break;
		case OBROVIOGameID.Attention:
			ret = playerData.AttentionQScore;
			break;
		case OBROVIOGameID.Synchronicity:
			ret = playerData.SynchronicityQScore;
			break;
		case OBROVIOGameID.Intention:
			ret = playerData.IntentionQScore;
			break;
		case OBROVIOGameID.Adaptability:
			ret = playerData.AdaptabilityQScore;
			break;
		}
		return ret;
	}

	/// <summary>
	/// Unlike Q score progress, this value is not capped, so it can reach the leaderboard threshold
	/// of 9.
	/// </summary>
	public int GetLeaderboardProgress( OBROVIOGameID theGame )
	{
		int ret = 0;
		switch( theGame )
		{
		case OBROVIOGameID.Awareness:
			ret = playerData.AwarenessLeaderboardProgress;
			break;
		case OBROVIOGameID.Attention:
			ret = playerData.AttentionLeaderboardProgress;
			break;
		case OBROVIOGameID.Synchronicity:
			ret = playerData.SynchronicityLeaderboardProgress;
			break;
		case OBROVIOGameID.Intention:
			ret = playerData.IntentionLeaderboardProgress;
			break;
		case OBROVIOGameID.Adaptability:
			ret = playerData.AdaptabilityLeaderboardProgress;
			break;
		}
		return ret;
	}

	/// <summary>
	/// leaderboardsUnlockThreshold is a public field, so a value set on the component in the Unity
	/// inspector replaces the default of 9 used here.
	/// </summary>
	public bool LeaderboardsUnlocked( OBROVIOGameID theGame ) { return ( GetLeaderboardProgress( theGame ) >= leaderboardsUnlockThreshold ); }

	/// <summary>
	/// Checks all five games without stopping early and returns true only if none of them is still
	/// locked.
	/// </summary>
	public bool LeaderboardAllUnlocked()
	{
		bool retVal = true;

		for( int ID = 1; ID <= 5; ID++ ){
			if( LeaderboardsUnlocked((OBROVIOGameID)ID) == false ){
				retVal = false;
			}
		}

		return retVal;
	}

	public float GetLeaderboardScore( OBROVIOGameID theGame ) {
		float ret = 0f;
		switch( theGame ){
		case OBROVIOGameID.Awareness:
			ret = playerData.AwarenessLeaderboardScore;
			break;
		case OBROVIOGameID.Attention:
			ret = playerData.AttentionLeaderboardScore;
			break;
		case OBROVIOGameID.Synchronicity:
			ret = playerData.SynchronicityLeaderboardScore;
			break;
		case OBROVIOGameID.Intention:
			ret = playerData.IntentionLeaderboardScore;
			break;
		case OBROVIOGameID.Adaptability:
			ret = playerData.AdaptabilityLeaderboardScore;
			break;
		}
		return ret;
	}

	private OBROVIOGameID GetWeakestGameID() { return GetWeakestGameID( OBROVIOGameID.Invalid ); }
	/// <summary>
	/// Starts from Synchronicity, or from Awareness when Synchronicity is excluded, and replaces
	/// the candidate only with a strictly lower Q score. The starting candidate therefore wins
	/// ties: with every score at 0 the result is Synchronicity. SetSecondaryWeakness passes the
	/// primary game here so the two picks differ.
	/// </summary>
	private OBROVIOGameID GetWeakestGameID( OBROVIOGameID excludedGame )
	{
		OBROVIOGameID weakestGame = ( excludedGame != OBROVIOGameID.Synchronicity ) ? OBROVIOGameID.Synchronicity : OBROVIOGameID.Awareness;

		for( int i = GameManager.MINGAMEID; i <= GameManager.MAXGAMEID; i++ ){
			OBROVIOGameID currLoop = (OBROVIOGameID)i;
			if( currLoop != excludedGame ){
				float scoreNow = GetQScore( currLoop );
				float scoreThen = GetQScore( weakestGame );
				if( scoreNow < scoreThen ){
					weakestGame = currLoop;
				}
			}
		}
		
		return weakestGame;
	}

	/// <summary>
	/// Progress for each game comes from the number of unlocked holes in its course, or 0 when the
	/// course is not loaded. Q score progress is capped at 5 while leaderboard progress is not: 7
	/// unlocked holes give Q score progress 5, which unlocks the Q score, and leaderboard progress
	/// 7, which is still below the threshold of 9.
	/// </summary>
	private void UpdatePlayerGeneralData()
	{
		string id = string.Empty;
		int count = 0;
		for( int g = GameManager.MINGAMEID; g <= GameManager.MAXGAMEID; g++ ){
			OBROVIOGameID gameID = (OBROVIOGameID)g;
			count = 0;
			id = GetCourseIDFromGameID(gameID);
			if( courses != null && courses.ContainsKey(id) ){
				count = courses[ id ].UnlockedHoleCount();
			}

			switch( gameID ){
			case OBROVIOGameID.Awareness:
				playerData.AwarenessQScoreProgress = ( count > 5 ) ? 5 : count;
				playerData.AwarenessLeaderboardProgress = count;
				break;
			case OBROVIOGameID.Attention:
				playerData.AttentionQScoreProgress = ( count > 5 ) ? 5 : count;
				playerData.AttentionLeaderboardProgress = count;
				break;
			case OBROVIOGameID.Synchronicity:
				playerData.SynchronicityQScoreProgress = ( count > 5 ) ? 5 : count;
				playerData.SynchronicityLeaderboardProgress = count;
				break;
			case OBROVIOGameID.Intention:
				playerData.IntentionQScoreProgress = ( count > 5 ) ? 5 : count;
				playerData.IntentionLeaderboardProgress = count;
				break;
			case OBROVIOGameID.Adaptability:
				playerData.AdaptabilityQScoreProgress = ( count > 5 ) ? 5 : count;
				playerData.AdaptabilityLeaderboardProgress = count;
				break;
			}
		}
	}

	/// <summary>
	/// Only Address Weakness and Training have finished counts; any other mode gives 0, and
	/// GrantModeExperience passes that on to the experience table.
	/// </summary>
	public int CurrentModeFinishedCount()
	{
		if( currentGameMode == GameMode.AddressWeakness ){
			return GameSaveableData.instance.AddressWeaknessFinishedCount();
		} else if( currentGameMode == GameMode.Training ){
			return GameSaveableData.instance.DailyTrainingFinishedCount();
		}
		return 0;
	}

	public void GrantModeExperience()
	{
		int modeHasCount = CurrentModeFinishedCount();
		GrantExperience( XPValues.GetModeExperienceEvent( currentGameMode, modeHasCount ) );
	}

	/// <summary>
	/// Non-premium accounts and demo runs gain no experience; otherwise the XP for the event is
	/// added and the player data is written to the save and saved at once.
	/// </summary>
	public void GrantExperience( ExperienceEvent theEvent )
	{
		if( NonpremiumAccount || currentGameMode == GameMode.Demo ){ return; }
		int xpToGrant = XPValues.GetXP( theEvent );
		playerData.experience += xpToGrant;
		GameSaveableData.instance.SetPlayerDataString( playerData );
		GameSaveableData.instance.Save();
	}

	/// <summary>
	/// Runs when the walkthrough reaches Completed: the saved game strings are cleared, then the
	/// player data is written and saved, and the course dictionaries and mode lists are rebuilt
	/// from the result before the main scene reloads.
	/// </summary>
	void CompleteWalkthrough()
	{ 
		GameSaveableData.instance.ClearSavedGameStrings();
		GameSaveableData.instance.SetPlayerDataString( playerData );
		GameSaveableData.instance.Save();
		LoadHoleProgressDictionaries();                   // Initialize Lists
		SetupTrainingEntries();
		SetupAddressWeaknessEntries();
	}

	/// <summary>
	/// Switches to the Membership state unless a hole-complete screen is showing, then opens the
	/// membership page; the Membership polling in Update deals with the result when the app regains
	/// focus.
	/// </summary>
	public void SignMeUp()
	{
		GA.API.Design.NewEvent("Subscription:ClickSignUp");

		if( CurrentState != GameState.HoleComplete ){
			nextState = GameState.Membership;
		}

		ShowSubscriptionOptions();
	}

	public void ShowSubscriptionOptions()
	{ 
		// Clearing the purchase flag and requesting a refresh lets the Membership state in Update
		// open the membership update dialog.
		SubscriptionManager.instance.isAttemptingPurchase	 = false; // This may have been set because of a fail
		SubscriptionManager.instance.membershipNeedsRefresh  = true;
		Application.OpenURL( memberURL );
	}

	public void RemindNonpremiumAboutSubscription()
	{
		GA.API.Design.NewEvent("Subscription:NonpremiumReminder");
		UpsightHelper.instance.SubscriptionOptionsTrigger();
	}

	public void RateThisAppPrompt()
	{ 
		// The rating page opens from the dialog's second callback; the first callback is null.
		Dialog.DoDialog( GlobalDialogData.instance.RateThisApp, null, ShowRatingsPageByPlatform );
	}

	/// <summary>
	/// Records that the player has rated the app so the main menu stops showing the rating prompt;
	/// SyncSuccess also uses this method for its new-version dialog.
	/// </summary>
	private void ShowRatingsPageByPlatform()
	{
		Application.OpenURL("market://details?id=com.example.golftrainer");
		GameSaveableData.instance.HasPlayerRatedApp = true;
	}

	/// <summary>
	/// Groups the score into buckets: 0 or below gives "00", below 50 gives "00-50", and 100 or
	/// more gives "Perfect"; anything else falls into a five-point bucket found by the loop. For
	/// example 72.3 first drops below 75, so the bucket is "70-75", and exactly 50 gives "50-55".
	/// The trophy count is clamped to the range 0 to 4 before its own event is sent.
	/// </summary>
	public void SubmitGameScoreAnalytics( float score, int trophyCount )
	{ 
		string scoreThresholdString = "Invalid";
		if( score <= 0f ){
			scoreThresholdString = "00";
		} else if( score < 50f ){
			scoreThresholdString = "00-50";
		} else if( score >= 100f ){
			scoreThresholdString = "Perfect";
		} else {
			for( int i = 55; i <= 100; i+=5 ){
				if( score < i ){
					scoreThresholdString = (i-5).ToString() + "-" + i.ToString();
					break;
				}
			}
		}
		GA.API.Design.NewEvent( currentGame.ToString() + ":" + currentHoleNumber.ToString("D2") + ":ScoreThresholds:" + scoreThresholdString );

		int actualTrophyCount = trophyCount;
		if( actualTrophyCount < 0 ){ actualTrophyCount = 0; }
		else if( actualTrophyCount > 4 ){ actualTrophyCount = 4; }

		GA.API.Design.NewEvent( currentGame.ToString() + ":" + currentHoleNumber.ToString("D2") + ":TrophyCount:" + actualTrophyCount.ToString() );
	}

	/// <summary>
	/// Looks up keys 0 through Count-1, which matches how the training list (keys 0 to 4) and the
	/// weakness list (keys 0 to 2) are filled.
	/// </summary>
	private int CountCompleted( Dictionary<int, GameListElement> list )
	{
		int retVal = 0;
		for( int i = 0; i < list.Count; i++ ){
			if( list[i].completed ){
				retVal++;
			}
		}
		return retVal;
	}

	public object GetHoleCompleteData( HoleCompleteIndex index )
	{
		if( holeCompleteDict.ContainsKey( index ) ){
			return holeCompleteDict[index];
		} else {
			return -1;
		}
	}

	public void LoadHoleComplete()
	{
		nextState = GameState.HoleComplete;
	}

	/// <summary>
	/// Address Weakness and Training allow moving forward until their daily set is finished.
	/// Freestyle needs the next hole to exist and be unlocked, and a non-premium player must also
	/// be below the game's hole limit: with a limit of 3, hole 2 can advance and hole 3 cannot.
	/// Competition moves forward whenever the next hole exists on the active closest competition
	/// course, whether or not that hole is locked.
	/// </summary>
	public bool CanNavigateForward
	{ 
		get { 
			bool isLocked = true;
			switch( currentGameMode ){
			case GameMode.AddressWeakness:
				return ( GameSaveableData.instance.HasFinishedAddressWeakness() == false );
			case GameMode.Training:
				return ( GameSaveableData.instance.HasFinishedDailyTraining() == false );
			case GameMode.Freestyle:
				if( currentCourseData != null && currentCourseData.ContainsHoleNumber( currentHoleNumber + 1 ) ){
					isLocked = currentCourseData.GetHoleProgress( currentHoleNumber + 1 ).locked;
					if( NonpremiumAccount == false ){
						return ( isLocked == false );
					} else if( currentHoleNumber < GetNonPremiumHoleCount( currentGame ) ){
						return ( isLocked == false );
					}
				}
				break;
			case GameMode.Competition:
				if( currentCourseID == ClosestCompetition.courseID
					&& CompetitionActive
				    && currentCourseData != null 
					&& currentCourseData.ContainsHoleNumber( currentHoleNumber + 1 ) ){
					return true;
				}
				break;
			}

			return false;
		}
	}

	/// <summary>
	/// Only Freestyle and modes not listed here, such as Invalid, allow replaying a hole.
	/// </summary>
	public bool CanReplay
	{
		get { 
			switch( currentGameMode ){
			case GameMode.AddressWeakness:
				return false;
			case GameMode.Freestyle:
				return true;
			case GameMode.Training:
				return false;
			case GameMode.Walkthrough:
				return false;
			case GameMode.Demo:
				return false;
			case GameMode.Competition:
				return false;
			default:
				return true;
			}
		}
	}

	/// <summary>
	/// Enters Loading at once; the transition is given Walkthrough or ServerSync as the state that
	/// follows, so a normal return rebuilds the menu from a fresh sync.
	/// </summary>
	public void ReturnToMainMenu()
	{ 
		nextState = GameState.Loading;
		if( currentGameMode == GameMode.Walkthrough ){
			SceneTransitioner.instance.LoadSceneWithTransistion("Main", GameState.Walkthrough );
		} else {
			SceneTransitioner.instance.LoadSceneWithTransistion( "Main", GameState.ServerSync ); 
		}
	}

	/// <summary>
	/// Sets the waiting flag that StartTheGameAlready clears once the player starts the hole.
	/// </summary>
	public void ShowGameMenuForGameplay()
	{
		WaitingForPlayerToStartGame = true;
		ScreenStack.ResetToState( "Gameplay" );
		ScreenStack.ChangeScreen<ScreenInGameMenu>( true, true );
		nextState = GameState.Gameplay;
	}

	public void ShowHoleComplete()
	{
		// Raises the snapshot camera's depth so it renders after cameras with lower depth.
		if( GameScreenSnapshot.instance.camera != null ){
			GameScreenSnapshot.instance.camera.depth = 20f;
		}
		ScreenStack.ChangeScreen<ScreenHoleComplete>(true, true);
	}
	
	/// <summary>
	/// Clears every screen and reloads the scene for the current game, hole and course, which are
	/// left unchanged.
	/// </summary>
	public void RestartGame()
	{
		ScreenStack.KillAll();
		LoadGameScene(); 
	}

	/// <summary>
	/// Freestyle and Competition go to the next hole if the course has one and otherwise return to
	/// the menu with a sync. Training and Address Weakness start the first entry, in the
	/// dictionary's enumeration order, that is not yet completed, and do nothing if all entries are
	/// completed.
	/// </summary>
	public void NextGame()
	{
		switch( currentGameMode )
		{
		case GameMode.Freestyle:
		case GameMode.Competition:
			if( currentCourseData != null && currentCourseData.ContainsHoleNumber( currentHoleNumber + 1 ) ){
				ScreenStack.KillAll();
				StartGameFromElement( new GameListElement( GetHoleProgress( currentCourseID, currentHoleNumber + 1 ) ) );
			} else {
				LoadMainMenuWithSync();
			}
			break;
		case GameMode.Training:
			foreach( KeyValuePair<int, GameListElement> kvp in trainingEntries )
			{ 
				if( kvp.Value.completed == false ){
					StartGameFromElement( kvp.Value );
					break;
				}
			}
			break;
		case GameMode.AddressWeakness:
			foreach( KeyValuePair<int, GameListElement> kvp in addressWeaknessEntries )
			{ 
				if( kvp.Value.completed == false ){
					StartGameFromElement( kvp.Value );
					break;
				}
			}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Runs only during gameplay, including when the app is paused by the OS. If a how-to-play
	/// screen is open it goes back through BackToInGameMenu, which also clears htpShowing.
	/// </summary>
	public void PauseGame()
	{
		if( state == GameState.Gameplay )
		{
			DoInGameButtonAction( InGameButton.Pause );
			if( htpShowing ){
				BackToInGameMenu();
			} else {
				ScreenStack.ChangeScreen<ScreenInGameMenu>();
			}
		}
	}
	
	public void ResumeGame()
	{ 
		if( state == GameState.Gameplay )
		{
			ScreenStack.ResetToState( "Gameplay" );
			DoInGameButtonAction( InGameButton.Resume );
		}
	}
	
	/// <summary>
	/// Demo starts are logged with the game's own hole number rather than the course hole number.
	/// </summary>
	public void StartTheGameAlready()
	{ 
		if( currentGameMode == GameMode.Demo ){
			GA.API.Design.NewEvent( currentGame.ToString() + ":" + currentGameHoleNumber.ToString("D2") + ":DemoStarted" );
		}

		ScreenStack.ResetToState( "Gameplay" );
		DoInGameButtonAction( InGameButton.Start );
		WaitingForPlayerToStartGame = false;
	}
	
	/// <summary>
	/// Set by ShowHowToPlay and cleared by BackToInGameMenu; PauseGame reads it to decide which
	/// screen to return to.
	/// </summary>
	bool htpShowing = false;
	public void ShowHowToPlay()
	{
		htpShowing = true;
		DoInGameButtonAction ( InGameButton.HowToPlay );
		switch( currentGame ){
		case OBROVIOGameID.Awareness:
			ScreenStack.ChangeScreen<ScreenHowToAwareness>();
			break;
		case OBROVIOGameID.Attention:
			ScreenStack.ChangeScreen<ScreenHowToAttention>();
			break;
		case OBROVIOGameID.Synchronicity:
			ScreenStack.ChangeScreen<ScreenHowToSynchronicity>();
			break;
		case OBROVIOGameID.Intention:
			ScreenStack.ChangeScreen<ScreenHowToIntention>();
			break;
		case OBROVIOGameID.Adaptability:
			ScreenStack.ChangeScreen<ScreenHowToAdaptability>();
			break;
		}
	}
	
	public void BackToInGameMenu()
	{
		htpShowing = false;
		DoInGameButtonAction ( InGameButton.Back );
		ScreenStack.ChangeScreen<ScreenInGameMenu>();
	}
	
	public bool skippedCreateAccount = false;
	public void GoToAuthentication()
	{
		nextState = GameState.Authentication;
	}

	public void ReloadFromWelcome()
	{ 
		nextState = GameState.SimpleReload;
	}

	public void GotoWelcome()
	{ 
		nextState = GameState.Welcome;
	}

	/// <summary>
	/// Jumps to the QHandicap step, so the ProgressWalkthrough call moves straight on to the
	/// Congratulations screen.
	/// </summary>
	public void SkipTutorial()
	{ 
		currentWalkthroughState = WalkthroughState.QHandicap;
		ProgressWalkthrough();
	}

	public void StartWalkthrough()
	{
		currentGameMode = GameMode.Walkthrough;
		nextState = GameState.Walkthrough;
	}

	public void ResumeWalkthrough()
	{
		nextState = GameState.Walkthrough; 
	}

	public void LoadMainMenu()
	{
		nextState = GameState.Menu;
	}

	/// <summary>
	/// The loading screen covers the wait while the next frame's ServerSync entry reloads data and
	/// starts the server sync.
	/// </summary>
	public void LoadMainMenuWithSync()
	{
		ScreenStack.ChangeScreen<ScreenLoading>();
		nextState = GameState.ServerSync;
	}

	/// <summary>
	/// Moves one step through the walkthrough and shows that step's screen: the questions, then the
	/// Attention intro, game and summary, the leaderboard comparison, the Q handicap screen and
	/// Congratulations. Steps not handled here, such as Invalid and Completed, do nothing.
	/// </summary>
	public void ProgressWalkthrough()
	{
		switch( currentWalkthroughState )
		{
		case WalkthroughState.CreateAccount:
			currentWalkthroughState = WalkthroughState.QuestionIntro;
			ScreenStack.ChangeScreen<ScreenWalkthroughQuestionIntro>();	
			break;
		case WalkthroughState.QuestionIntro:
			currentWalkthroughState = WalkthroughState.QuestionMentalImportance;
			ScreenStack.ChangeScreen<ScreenWalkthroughQuestionMentalImportance>();
			break;
		case WalkthroughState.QuestionMentalImportance:
			currentWalkthroughState = WalkthroughState.QuestionTimeSpent;
			ScreenStack.ChangeScreen<ScreenWalkthroughQuestionTimeSpent>();
			break;
		case WalkthroughState.QuestionTimeSpent:
			currentWalkthroughState = WalkthroughState.QuestionTools;
			ScreenStack.ChangeScreen<ScreenWalkthroughQuestionTools>();
			break;
		case WalkthroughState.QuestionTools:
			currentWalkthroughState = WalkthroughState.QuestionSummary;
			ScreenStack.ChangeScreen<ScreenWalkthroughQuestionSummary>();
			break;
		case WalkthroughState.QuestionSummary:
			currentWalkthroughState = WalkthroughState.AttentionIntro;
			ScreenStack.ChangeScreen<ScreenWalkthroughAttentionIntro>();
			break;
		case WalkthroughState.AttentionIntro:
			currentGame = OBROVIOGameID.Attention;
			currentWalkthroughState = WalkthroughState.AttentionGame;
			// Starts the walkthrough hole on the in-memory walkthrough course built by
			// LoadHoleProgressDictionaries.
			StartGameFromElement( new GameListElement( GameManager.WALKTHROUGH_ATTENTION_HOLE, OBROVIOGameID.Attention, false, "WALKTHROUGH" ) );
			break;
		case WalkthroughState.AttentionGame:
			currentWalkthroughState = WalkthroughState.AttentionSummary;
			ScreenStack.ChangeScreen<ScreenWalkthroughAwarenessSummary>();
			break;
		case WalkthroughState.AttentionSummary:
			currentWalkthroughState = WalkthroughState.AttentionCompareLeaderboard;
			ScreenStack.ChangeScreen<ScreenWalkthroughAttentionCompareLeaderboard>();
			break;
		case WalkthroughState.AttentionCompareLeaderboard:
			currentWalkthroughState = WalkthroughState.QHandicap;
			ScreenStack.ChangeScreen<ScreenWalkthroughQHandicap>();
			break;
		case WalkthroughState.QHandicap:
			currentWalkthroughState = WalkthroughState.Congratulations;
			ScreenStack.ChangeScreen<ScreenWalkthroughCongratulations>();
			break;
		case WalkthroughState.Congratulations:
			// A player who skipped account creation is sent back to it here; once the account is
			// created, WPCreateAccount calls this method again, which moves on from CreateAccount.
			if( skippedCreateAccount ){
				currentWalkthroughState = WalkthroughState.CreateAccount;
				ScreenStack.ChangeScreen<ScreenCreateAccount>();
			} else {
				currentWalkthroughState = WalkthroughState.Completed;
				CompleteWalkthrough();
				ReloadMain();
			}
			break;
		}
	}

	/// <summary>
	/// Resets the walkthrough to not started and goes to Welcome instead of stepping back.
	/// </summary>
	public void RetrogressWalkthrough()
	{
		currentWalkthroughState = WalkthroughState.Invalid;
		GameManager.instance.GotoWelcome();
		Debug.Log ("You are trying to Retrogress the Walkthrough. Nope.");
	}

	/// <summary>
	/// Runs once on the frame state changes. Some entries set nextState themselves: SimpleReload
	/// passes on to Welcome, and ServerSync goes to Welcome when no player is signed in.
	/// </summary>
	void EnterState() {
		switch( state )
		{
		case GameState.Invalid:
			break;
		case GameState.Startup:
			initialized = false;
			// Keeps this manager, and so the state machine and session data, alive when scenes are
			// loaded.
			DontDestroyOnLoad(this);		
			// Check PlayerPrefs to see if a new language has been chosen; else use system language
			SetCurrentLanguage( PlayerPrefs.GetString("Language", Application.systemLanguage.ToString()) );
			GA.API.Design.NewEvent("Language:Load:" + currentLanguage);
            PreseedManager.instance.Preseed();
			// The transitioner prefab is created from Resources and renamed, and later calls reach
			// it through its instance property to load scenes.
			GameObject sceneTransitioner = (GameObject) Instantiate( Resources.Load( "SceneTransitioner" ) );
			sceneTransitioner.name = "_SceneTransitioner";
			// Startup does not finish here; Update polls until Init has set initialized and the
			// app-launch helper is no longer working.
			StartCoroutine( Init() );
			SubscriptionManager.instance.Init();
			OBROVIOSocialManager.instance.Init();
			UpsightHelper.instance.AppLaunchTrigger();
		   	break;
		case GameState.SimpleReload:
			nextState = GameState.Welcome;
			break;
		case GameState.Welcome:
			ScreenStack.KillAllPersistentScreens();
			ScreenStack.ChangeScreen<ScreenWelcome>();
			ScreenStack.SpawnPersistentScreen<ScreenPersistentMenuItems>();
			break;
		case GameState.Authentication:
			ScreenStack.KillAllPersistentScreens();
			ScreenStack.ChangeScreen<ScreenAuthentication>();
			break;		
		case GameState.Walkthrough:
			// Entering for the first time starts at account creation; re-entering resumes by
			// moving on from the saved step.
			if( currentWalkthroughState == WalkthroughState.Invalid ){
				currentWalkthroughState = WalkthroughState.CreateAccount;
				ScreenStack.ChangeScreen<ScreenCreateAccount>();
			} else {
				ProgressWalkthrough();
			}
			break;
		case GameState.Menu:
			ScreenStack.KillAll();
			GameScreenSnapshot.instance.Disable();
			UpsightHelper.instance.MainMenuTrigger(!instance.NonpremiumAccount);

			// Chooses the menu from the game mode left by the last session step, and sends the
			// matching menu-change event so that listeners update their text.
			switch(currentGameMode){
			case GameMode.Training:
				ScreenStack.ResetToState( "Training" );
				currentMenu = MenuState.Training;
				DoMenuChange( MenuState.Training );
				break;
			case GameMode.Competition:
				// A competition menu is shown only when the current course is the chosen
				// competition's course, that competition is still running and this membership
				// level may take part; otherwise the player goes back to the competition submenu.
				if( currentCourseData != null 
				   && ( currentCourseData.courseID == ClosestCompetition.courseID 
				       && CompetitionActive 
				       && CompetitionMembershipLevelCheck 
				     )){
					ScreenStack.ResetToState( "Competition" );
					currentMenu = MenuState.CompetitionCourse;
					currentGameMode = GameMode.Competition;
					currentCourseID = ClosestCompetition.courseID;
					DoMenuChange( MenuState.CompetitionCourse );
				} else {
					BackToMenuFromCompetition();
				}
				break;
			case GameMode.Freestyle:
			case GameMode.Demo:
				// A demo run returns as Freestyle, so the course menu and later saves treat it as
				// normal play.
				if( currentGameMode == GameMode.Demo ){ currentGameMode = GameMode.Freestyle; }
				if( currentGame == OBROVIOGameID.Invalid ){
					ScreenStack.KillAll();
					ScreenStack.ResetToState( "Freestyle" );
					// Since ReloadMain resets currentMenu to Invalid, this selection is not
					// skipped as a repeat of the current menu.
					ChangeTopMenuSelection(MenuState.Freestyle);
					DoMenuChange( MenuState.Freestyle );
				} else {
					ScreenStack.ResetToState( "Course" );
					switch( currentGame ){
					case OBROVIOGameID.Adaptability:
						currentMenu = MenuState.CourseAdaptability;
						DoMenuChange( MenuState.CourseAdaptability );
						break;
					case OBROVIOGameID.Attention:
						currentMenu = MenuState.CourseAttention;
						DoMenuChange( MenuState.CourseAttention );
						break;
					case OBROVIOGameID.Awareness:
						currentMenu = MenuState.CourseAwareness;
						DoMenuChange( MenuState.CourseAwareness );
						break;
					case OBROVIOGameID.Intention:
						currentMenu = MenuState.CourseIntention;
						DoMenuChange( MenuState.CourseIntention );
						break;
					case OBROVIOGameID.Synchronicity:
						currentMenu = MenuState.CourseSynchronicity;
						DoMenuChange( MenuState.CourseSynchronicity );
						break;
					}
				}
				break;
			case GameMode.AddressWeakness:
				ScreenStack.ResetToState( "AddressWeakness" );
				currentMenu = MenuState.AddressWeakness;
				DoMenuChange( MenuState.AddressWeakness );
				break;
			case GameMode.Walkthrough:
				break;
			default:
				// With no mode chosen, such as after a reload, the player lands on Training until
				// the daily training is finished and on Freestyle after that.
				if( GameSaveableData.instance.HasFinishedDailyTraining() ){
					ScreenStack.ResetToState( "Freestyle" );
					currentGameMode = GameMode.Freestyle;
					currentMenu = MenuState.Freestyle;
					DoMenuChange( MenuState.Freestyle );
				} else {
					ScreenStack.ResetToState( "Training" );
					currentGameMode = GameMode.Training;
					currentMenu = MenuState.Training;
					DoMenuChange( MenuState.Training );
				}
				break;
			}

			// The weakness reward popup is checked only in Address Weakness mode; all other modes
			// check the daily training popup and refresh the training buttons.
			if( currentGameMode == GameMode.AddressWeakness ){
				AddressWeaknessPopup();
			} else {
				DailyTrainingPopup();
				DoUpdateTraining();
			}

			// The rating prompt needs an unrated app, at least one unlocked Q score (which
			// excludes non-premium accounts) and the save data's reminder timing.
			if( GameSaveableData.instance.HasPlayerRatedApp == false 
				&& QScoreAnyUnlocked() 
				&& GameSaveableData.instance.TimeForRatingReminder )
			{
				RateThisAppPrompt();
			}
			break;
		case GameState.ServerSync:
			if( m_playerID == -1 ){
				nextState = GameState.Welcome;
			} else {
				// Saves before loading the player's save, then rebuilds courses and progress from
				// it. The recomputed player data is written back and saved before the server sync
				// starts, and the sync later calls SyncSuccess or SyncError.
				GameSaveableData.instance.Save();
				GameSaveableData.instance.Load( m_playerID );
				LoadHoleProgressDictionaries();
				
				if( playerData == null ){
					playerData = new PlayerGeneralData();
				}
				playerData.FromJSON(GameSaveableData.instance.playerData);
				UpdatePlayerGeneralData();
				
				GameSaveableData.instance.SetPlayerDataString( playerData );
				GameSaveableData.instance.Save();
				DataSynchronization( );
			}
			break;
		case GameState.Gameplay:
			ScreenStack.DespawnPersistentScreen<ScreenPersistentMenuItems>();
			// Records the local start time of the hole that is beginning.
			currentGameStartTime = System.DateTime.Now; 
		    break;
		case GameState.Membership:

		  break;
		case GameState.HoleComplete:
			SceneTransitioner.instance.LoadSceneWithTransistion( "HoleComplete", GameState.HoleComplete ); 
			break;
		case GameState.WebplayerInit:
			// Gives the page URL to the search-string flag that the login coroutine is waiting on.
			SetPageSearchString( Application.absoluteURL );
			StartCoroutine( DoUpdateLoggedInUserFromWP () );
			break;
    }
}

/// <summary>
/// Runs for the old state before state changes: leaving gameplay raises the clean-up event, and
/// leaving Membership reloads the main scene if a membership refresh is still pending.
/// </summary>
void ExitState() {
	switch( state ) {
	case GameState.Invalid:
		if( lastState == GameState.Invalid ){}
		break;
	case GameState.Startup: break;
	case GameState.Welcome: ScreenStack.KillAllPersistentScreens(); break;
	case GameState.Gameplay: DoCleanUp(); break;
	case GameState.Membership: if( SubscriptionManager.instance.membershipNeedsRefresh ){ ReloadMain(); }
		break;
	case GameState.HoleComplete:
		GameScreenSnapshot.instance.Disable();
		break;
	default: break;
	}
} // end ExitState

	/// <summary>
	/// A frame either performs a transition or runs the per-state polling, never both; a nextState
	/// set during EnterState is acted on in the next frame.
	/// </summary>
	void Update() {
	if( state != nextState ){
		ExitState();
		lastState = state;
		state = nextState;
		EnterState();
	} else {
		switch ( state ) {
		case GameState.Invalid: break;
		case GameState.Startup:
			// Waits for Init and for the app-launch helper to finish; a stored player ID above 0
			// goes to ServerSync with an unknown membership level, and anything else goes to
			// Welcome with no membership.
			if( initialized && !UpsightHelper.instance.Working ){
				if( Preloader.instance != null ){ Preloader.instance.Deactivate(); }
				m_playerID = GameSaveableData.instance.ReadPlayerIDFromPrefs(); 
				if( m_playerID > 0 ) {
					SubscriptionManager.instance.CurrentMembershipLevel = MembershipLevel.Unknown;
					nextState = GameState.ServerSync;
					ScreenStack.ChangeScreen<ScreenLoading>();
				} else {
					SubscriptionManager.instance.CurrentMembershipLevel = MembershipLevel.None; 
					nextState = GameState.Welcome;
				}
			}
			break;
		case GameState.ServerSync: break;
		case GameState.Membership:
			// Opens the membership update dialog once the purchase attempt is over and a refresh
			// is requested; the dialogWaiting check keeps it from reopening on every frame. A
			// failed purchase returns to the menu instead.
			if( ! SubscriptionManager.instance.isAttemptingPurchase && SubscriptionManager.instance.membershipNeedsRefresh && !dialogWaiting )
			{
				DoMembershipUpdateDialog();
			}
			else if(SubscriptionManager.instance.currentPurchaseFailed){
				SetNextStateToMenu();
			}
			break;
		case GameState.Menu:
			// Polled on each menu frame, but shouldShowNewDay lets the dialog appear only once per
			// session.
			NewDayPopup();
			break;
	    } //end switch
    } //end if
  } //end update

	void OnApplicationPause( bool pauseStatus ){ if(pauseStatus){ PauseGame(); }}

	/// <summary>
	/// Confirming sets state to Invalid, so ExitState for Membership runs and reloads the main
	/// scene if a refresh is still needed; dialogWaiting is held until then.
	/// </summary>
	public void DoMembershipUpdateDialog(){
		dialogWaiting = true;
		Dialog.DoDialog( GlobalDialogData.instance.MembershipUpdate, 
		                () => { 
							nextState = GameState.Invalid;
							dialogWaiting = false; 
						}, 
		null );
	}

	/// <summary>
	/// Holds dialogWaiting until the dialog is confirmed, then reloads the main scene so that
	/// screens are rebuilt in the new language.
	/// </summary>
	public void DoNewLanguageChosen(){
		dialogWaiting = true;
		Dialog.DoDialog( GlobalDialogData.instance.MembershipUpdate, 
		                 () => { 
							dialogWaiting = false; 
							ReloadMain();
						}, 
		                 null );
	}

	public void SetPageSearchString(string searchString){
		urlSearchString = searchString;
		searchStringSet = true;
	}

	/// <summary>
	/// Waits frame by frame for the page URL, then routes like the Startup polling: a positive
	/// player ID goes to ServerSync and anything else goes to Welcome.
	/// </summary>
	public IEnumerator DoUpdateLoggedInUserFromWP()
	{
		while( searchStringSet == false ){
			yield return null;
		}
		m_playerID = GetPlayerIDFromString( urlSearchString );
		if( m_playerID > 0 ) {
			SubscriptionManager.instance.CurrentMembershipLevel = MembershipLevel.Unknown;
			nextState = GameState.ServerSync;
			ScreenStack.ChangeScreen<ScreenLoading>();
		} else {
			SubscriptionManager.instance.CurrentMembershipLevel = MembershipLevel.None;
			nextState = GameState.Welcome;
		}
	}

	/// <summary>
	/// If the text contains '?', parses the segment after the first '?' recursively as a query
	/// string. Otherwise it splits on '&amp;' and '=' and returns the first "playerID" value that
	/// parses, so "page?a=1&amp;playerID=42" gives 42. Empty input gives -1. A value that fails to
	/// parse leaves 0, which callers treat like -1 since they test for greater than 0.
	/// </summary>
	public int GetPlayerIDFromString( string vars )
	{
		int retVal = -1;
		if (!string.IsNullOrEmpty(vars)) 
		{
			string[] items;
			if( vars.IndexOf('?') > -1 ) {
				items = vars.Split(new char[]{'?'});
				if (items.Length > 1){
					retVal = GetPlayerIDFromString(items[1]);
				}
			} else {
				items = vars.Split(new char[]{'&'});
				for (int i = 0; i<items.Length; i++)
				{
					string[] vals = items[i].Split(new char[]{'='});
					if ((vals.Length > 1) && (vals[0] == "playerID") && 
						int.TryParse( vals[1], out retVal ))
					{
						break;
					}
				}
			}
		}
		return retVal;
	}

	/// <summary>
	/// Each event raiser below checks for subscribers first, so raising an event that has no
	/// listeners does nothing.
	/// </summary>
	private void DoMenuChange( MenuState changeToMenu )
	{
		if( onMenuChange != null ){
			onMenuChange( changeToMenu );
		}
	}

	void DoUpdateTraining()
	{
		if( onUpdateTraining != null ){
			onUpdateTraining();
		}
	}

	void DoUpdateAddressWeaknessButtons()
	{
		if( onUpdateAddressWeaknessButtons != null ){
			onUpdateAddressWeaknessButtons();
		}
	}

	private void DoInGameButtonAction( InGameButton theButton )
	{
		if( onInGameButtonAction != null ){
			onInGameButtonAction( theButton );
		}
	}

	private void doFinishedWWWActivity( string responseText ){
		if( onFinishedWWWActivity != null ){
			onFinishedWWWActivity( responseText );
		}
	}

	private void DoCleanUp(){
		if( onCleanUp != null ){
			onCleanUp( );
		}
	}

	/// <summary>
	/// Ignored while a dialog is pending; if a dialog is active the back input closes it, and
	/// otherwise it is passed on as back navigation.
	/// </summary>
	public void DoNavigateBack(){
		if( dialogWaiting == false ){
			if( dialogActive ){
				if( onCloseDialog != null ){
					onCloseDialog();
				}
			} else if( onNavigateBack != null ){
				onNavigateBack( );
			}
		}
	}

	public void DoSetupLeaderboard( int leaderboard, bool qLeaderboards ){
		if( onSetupLeaderboard != null ){
			onSetupLeaderboard( leaderboard, qLeaderboards );
		}
	}


	public void GoToAccountCreation()
	{
		nextState = GameState.AccountCreation;
	}

	public void CancelAccountCreation()
	{
		currentWalkthroughState = WalkthroughState.Invalid;
		nextState = GameState.Welcome;
	}

	/// <summary>
	/// Only the username, password and email are sent; the result is reported through the
	/// finished-WWW event when the request completes.
	/// </summary>
	public void CreateNewAccount( string username, string password, string verifypassword, string email )
	{
		StartCoroutine( WPCreateAccount( username, password, email ) );
	}


	public void BackToFreestyleFromCourse()
	{
		ScreenStack.SpawnPersistentScreen<ScreenTopMenu>();
		ScreenStack.ChangeScreen<ScreenFreestyleMenu>();
		currentGame = OBROVIOGameID.Meta;
		currentMenu = MenuState.Freestyle;
		DoMenuChange( MenuState.Freestyle );
	}

	public void SetNextStateToMenu()
	{
		nextState = GameState.Menu;
	}

	public void BackToMenuFromMyQScores()
	{
		ScreenStack.ResetToState( "Statistics" );
		currentGameMode = GameMode.Freestyle;
		currentMenu = MenuState.Statistics;
		DoMenuChange( MenuState.Statistics );
	}

	public void BackToMenuFromCompetition()
	{
		ScreenStack.ResetToState( "MainMenu" );
		currentGameMode = GameMode.Competition;
		currentMenu = MenuState.Competition;
		DoMenuChange( MenuState.Competition );
	}

	/// <summary>
	/// Does nothing when the requested menu is already current. The course entries set the game and
	/// its course ID and hide the top menu; the leaderboard entries leave currentMenu unchanged
	/// until the request succeeds, so a failure can still see which submenu it came from.
	/// </summary>
	public void ChangeTopMenuSelection( MenuState nextMenu ){
		if( nextMenu != currentMenu ){

			switch(nextMenu)
			{
			case MenuState.Freestyle:
				ScreenStack.ChangeScreen<ScreenFreestyleMenu>();
				currentMenu = MenuState.Freestyle;
				currentGameMode = GameMode.Freestyle;
				DoMenuChange( MenuState.Freestyle );
				break;
			case MenuState.Training:
				ScreenStack.ChangeScreen<ScreenTraining>();
				currentMenu = MenuState.Training;
				currentGameMode = GameMode.Training;
				DoMenuChange( MenuState.Training );
				break;
			case MenuState.AddressWeakness:
				ScreenStack.ChangeScreen<ScreenAddressWeakness>();
				currentMenu = MenuState.AddressWeakness;
				currentGameMode = GameMode.AddressWeakness;
				DoMenuChange( MenuState.AddressWeakness );
				break;
				// Course
			case MenuState.CourseAwareness:
				currentGame = OBROVIOGameID.Awareness;
				currentCourseID = GetCourseIDFromGameID( OBROVIOGameID.Awareness );

				ScreenStack.DespawnPersistentScreen<ScreenTopMenu>();
				ScreenStack.ChangeScreen<ScreenCourse>();
				currentMenu = MenuState.CourseAwareness;
				DoMenuChange( MenuState.CourseAwareness );
				break;
			case MenuState.CourseAttention:
				currentGame = OBROVIOGameID.Attention;
				currentCourseID = GetCourseIDFromGameID( OBROVIOGameID.Attention );

				ScreenStack.DespawnPersistentScreen<ScreenTopMenu>();
				ScreenStack.ChangeScreen<ScreenCourse>();
				currentMenu = MenuState.CourseAttention;
				DoMenuChange( MenuState.CourseAttention );
				break;
			case MenuState.CourseSynchronicity:
				currentGame = OBROVIOGameID.Synchronicity;
				currentCourseID = GetCourseIDFromGameID( OBROVIOGameID.Synchronicity );

				ScreenStack.DespawnPersistentScreen<ScreenTopMenu>();
				ScreenStack.ChangeScreen<ScreenCourse>();
				currentMenu = MenuState.CourseSynchronicity;
				DoMenuChange( MenuState.CourseSynchronicity );
				break;
			case MenuState.CourseIntention:
				currentGame = OBROVIOGameID.Intention;
				currentCourseID = GetCourseIDFromGameID( OBROVIOGameID.Intention );

				ScreenStack.DespawnPersistentScreen<ScreenTopMenu>();
				ScreenStack.ChangeScreen<ScreenCourse>();
				currentMenu = MenuState.CourseIntention;
				DoMenuChange( MenuState.CourseIntention );
				break;
			case MenuState.CourseAdaptability:
				currentGame = OBROVIOGameID.Adaptability;
				currentCourseID = GetCourseIDFromGameID( OBROVIOGameID.Adaptability );

				ScreenStack.DespawnPersistentScreen<ScreenTopMenu>();
				ScreenStack.ChangeScreen<ScreenCourse>();
				currentMenu = MenuState.CourseAdaptability;
				DoMenuChange( MenuState.CourseAdaptability );
				break;
			case MenuState.Competition:
				ScreenStack.ChangeScreen<ScreenCompetitionSubMenu>();
				currentMenu = MenuState.Competition;
				currentGameMode = GameMode.Competition;

				// Competition play always targets the course of the competition chosen by
				// ClosestCompetition.
				currentCourseID = ClosestCompetition.courseID;

				DoMenuChange( MenuState.Competition );
				break;
			case MenuState.CompetitionLeaderboard:
				ScreenStack.ResetToState( "CurrentLeaderboard" );
				ScreenStack.DespawnPersistentScreen<ScreenTopMenu>();
				DoMenuChange( MenuState.CompetitionLeaderboard );
				LoadCompetitionLeaderboards();
				break;
			case MenuState.CompetitionCourse:
				ScreenStack.DespawnPersistentScreen<ScreenTopMenu>();
				ScreenStack.ChangeScreen<ScreenCompetitionCourse>();
				currentMenu = MenuState.CompetitionCourse;
				DoMenuChange( MenuState.CompetitionCourse );
				break;
			case MenuState.Statistics:
				ScreenStack.ChangeScreen<ScreenStatisticsSubMenu>();
				currentMenu = MenuState.Statistics;
				DoMenuChange( MenuState.Statistics );
				break;
			case MenuState.MyQScores:
				ScreenStack.DespawnPersistentScreen<ScreenTopMenu>();
				ScreenStack.ChangeScreen<ScreenStatistics>();
				currentMenu = MenuState.MyQScores;
				DoMenuChange( MenuState.MyQScores );
				break;
			case MenuState.QLeaderboards:
				ScreenStack.ResetToState( "CurrentLeaderboard" );
				ScreenStack.DespawnPersistentScreen<ScreenTopMenu>();
				DoMenuChange( MenuState.QLeaderboards );
				LoadQLeaderboards();
				break;
				default: break;
			}
		}
	}
	
	private void LoadQLeaderboards(){ _RequestLeaderboardData( "Leaderboards" ); }
	private void LoadCompetitionLeaderboards() { _RequestLeaderboardData( "CompetitionLeaderboards" ); }
	
	/// <summary>
	/// Q leaderboards use setup index 6 with the Q flag set, and competition leaderboards use index
	/// 0. Waiting one frame before the setup event gives the newly changed screen a frame to start
	/// before it is configured.
	/// </summary>
	IEnumerator LeaderboardRequestSuccess( string leaderboardType, string leaderboardData ){
		int leaderboardIndex = 0;
		bool qLeaderboards = false;
		ScreenStack.ResetToState( "InGameMenu" );
		switch( leaderboardType ){
		case "Leaderboards":
			LeaderboardManager.instance.SetLeaderboardString( leaderboardData );
			ScreenStack.ChangeScreen<ScreenQLeaderboards>();
			currentMenu = MenuState.QLeaderboards;
			DoMenuChange( MenuState.QLeaderboards );
			qLeaderboards = true;
			leaderboardIndex = 6;
			break;
		case "CompetitionLeaderboards":
			if( string.IsNullOrEmpty(leaderboardData) == false ){
				// Only text whose length is a multiple of four is tried as Base64; if it is not
				// valid Base64, the FormatException is caught and the text is used as received.
				if( (leaderboardData.Length % 4 == 0 ) )
				{
					try {
						byte[] base64DecodedBytes = System.Convert.FromBase64String( leaderboardData );
						leaderboardData = System.Text.Encoding.UTF8.GetString(base64DecodedBytes);
					} catch( FormatException ) {
						// Not encoded; use the response text as it is
					}
				}
			}
			LeaderboardManager.instance.SetLeaderboardString( leaderboardData );
			ScreenStack.ChangeScreen<ScreenCompetitionLeaderboard>();
			currentMenu = MenuState.CompetitionLeaderboard;
			DoMenuChange( MenuState.CompetitionLeaderboard );
			break;
		}
		yield return null;
		DoSetupLeaderboard( leaderboardIndex, qLeaderboards );
	}
	
	IEnumerator LeaderboardRequestFailure( string leaderboardType ){
		yield return new WaitForSeconds( 0.5f ); // Allow time for loading screen to delete
		ScreenStack.ResetToState( "CurrentLeaderboard" );
		// currentMenu is still the submenu the request came from; the second callback retries the
		// request and the first goes back to that submenu. From any other menu no dialog appears.
		if( currentMenu == MenuState.Competition ){
			Dialog.DoDialog( GlobalDialogData.instance.ConnectionFailedLeaderboards, BackToMenuFromCompetition, LoadCompetitionLeaderboards );
		} else if( currentMenu == MenuState.Statistics ){
			Dialog.DoDialog( GlobalDialogData.instance.ConnectionFailedLeaderboards, BackToMenuFromMyQScores, LoadQLeaderboards );
		}
	}
	
	/// <summary>
	/// Shows the loading screen, posts the player ID to the endpoint named by the leaderboard type
	/// with a 20-second timeout, and runs the success or failure coroutine with the response.
	/// </summary>
	private void _RequestLeaderboardData( string leaderboardType ){
		ScreenStack.ChangeScreen<ScreenLoading>();
		Dictionary<string,string> formValues = new Dictionary<string,string>();
		formValues[ "playerID" ] = m_playerID.ToString();
		ObneTix.Util.WWWRequest(instance, 
		                    "http://www.golfapp.example/ancillary/Get" + leaderboardType + ".php", 
		                    "YOUR_AUTH_USER", 
		                    "YOUR_AUTH_PASSWORD",
		                    formValues, 
		                    (string ret) =>
			{
				StartCoroutine( LeaderboardRequestSuccess( leaderboardType, ret ) );
			}, 
		                    (string ret) =>
			{
				StartCoroutine( LeaderboardRequestFailure( ret ) );
			}, 
		                    20.0f );
	}


	/// <summary>
	/// Clears the dialogWaiting flag that NewDayPopup raised before reloading, so navigation works
	/// again after the reload.
	/// </summary>
	void NewDayReloadMainMenu()
	{ 
		dialogWaiting = false;
		ReloadMain();
	}

	/// <summary>
	/// Resets the session's selections so that the next sync rebuilds them. The mode lists are
	/// cleared because SetupTrainingEntries fills the list only when it is empty, and resetting
	/// initialSync and firstSync makes SyncSuccess take new baselines and send the membership
	/// analytics again. Signed-in players reload into ServerSync and others into Welcome.
	/// </summary>
	public void ReloadMain()
	{
		SubscriptionManager.instance.CurrentMembershipLevel = MembershipLevel.Unknown; 

		currentGame = OBROVIOGameID.Invalid;
		currentMenu = MenuState.Invalid;
		currentGameMode = GameMode.Invalid;
		trainingEntries.Clear();
		addressWeaknessEntries.Clear();
		currentHoleNumber = 1;
		firstSync = true;
		initialSync = false;
		
		if( playerID > 0 ){
			SceneTransitioner.instance.LoadSceneWithTransistion( "Main", GameState.ServerSync );
		} else {
			SceneTransitioner.instance.LoadSceneWithTransistion( "Main", GameState.Welcome );
		}
	}

	/// <summary>
	/// Saves the player data if someone is signed in, then writes -1 as the stored player ID so the
	/// next launch starts at Welcome, and clears all session, course and competition data before
	/// going to Welcome.
	/// </summary>
	public void Logout()
	{
		if( playerID > 0 )
		{
			GameSaveableData.instance.SetPlayerDataString( playerData );
			GameSaveableData.instance.Save();
		}
		m_playerID = -1;
		SubscriptionManager.instance.CurrentMembershipLevel = MembershipLevel.None; 
		GameSaveableData.instance.WritePlayerIDToPrefs( m_playerID );

		currentGame = OBROVIOGameID.Invalid;
		currentMenu = MenuState.Invalid;
		currentGameMode = GameMode.Invalid;
		currentWalkthroughState = WalkthroughState.Invalid;
		trainingEntries.Clear();
		addressWeaknessEntries.Clear();
		courses.Clear();
		currentCompetitions.Clear();
		OBROVIOSocialManager.instance.LogoutSocialAccounts();

		currentHoleNumber = 1;
		initialSync = false;
		firstSync = true;
		playerData = new PlayerGeneralData();

		nextState = GameState.Welcome;
	}

	/// <summary>
	/// Does nothing without current course data or a hole number above 0. The first hole started in
	/// Training or Address Weakness, when no entry is completed yet, is logged as the start of that
	/// mode.
	/// </summary>
	private void LoadGameScene(){
		if( currentCourseData != null && currentHoleNumber > 0 )
		{
			if( currentGameMode == GameMode.Training ){
				if( CountCompleted( trainingEntries ) == 0 ){
					GA.API.Design.NewEvent( GameMode.Training.ToString() );
				}
			} else if( currentGameMode == GameMode.AddressWeakness ){
				if( CountCompleted( addressWeaknessEntries ) == 0 ){
					GA.API.Design.NewEvent( GameMode.AddressWeakness.ToString() );
				}
			}

			// Loading covers the scene transition, which is given Gameplay as the state that
			// follows.
			nextState = GameState.Loading;
			switch( instance.currentGame )
			{
			case OBROVIOGameID.Awareness:
				SceneTransitioner.instance.LoadSceneWithTransistion( "Course_9Hole_Awareness", GameState.Gameplay );  
				break;
			case OBROVIOGameID.Attention:
				SceneTransitioner.instance.LoadSceneWithTransistion( "Course_9Hole_Attention_Green", GameState.Gameplay ); 
				break;
			case OBROVIOGameID.Synchronicity:
				SceneTransitioner.instance.LoadSceneWithTransistion( "Course_9Hole_Synchronicity", GameState.Gameplay ); 
				break;
			case OBROVIOGameID.Intention:
				SceneTransitioner.instance.LoadSceneWithTransistion( "Course_9Hole_Intention", GameState.Gameplay );
				break;
			case OBROVIOGameID.Adaptability:
				SceneTransitioner.instance.LoadSceneWithTransistion( "Course_9Hole_Adaptability", GameState.Gameplay );
				break;
			}
		}
	}
	
	/// <summary>
	/// Copies the game, hole numbers and course ID from the element into the current-game fields,
	/// which LoadGameScene and the saves then read.
	/// </summary>
	public void StartGameFromElement( GameListElement myGameAndHole )
	{
		currentGame = myGameAndHole.game;
		currentHoleNumber = myGameAndHole.holeNumber;
		currentGameHoleNumber = myGameAndHole.gameHoleNumber;
		currentCourseID = myGameAndHole.courseID;
		LoadGameScene();
	}
	
	IEnumerator WPCreateAccount( string username, string password, string email )
	{
		string wwwFeedbackText = string.Empty;
		string BasicHTTPAuthUser = "YOUR_AUTH_USER";
		string BasicHTTPAuthPass = "YOUR_AUTH_PASSWORD";
		string CreateAccountURL = "https://www.golfapp.example/ancillary/wpMobileCreateNewAccount.php";
		bool AuthenticationRequired = true;
		float timePassed = 0.0f;
		bool keepWaiting = true;
		bool timedOut = false;
		
		
		// Builds a standard HTTP Basic authorization value: the Base64 of the user and password
		// joined by a colon.
		string HeaderAuth = "Basic " + System.Convert.ToBase64String( System.Text.Encoding.ASCII.GetBytes( BasicHTTPAuthUser + ":" + BasicHTTPAuthPass ) );
		WWWForm form = new WWWForm();
		
		form.AddField("username", username);
		form.AddField("password", password);
		form.AddField("email", email);
		System.Collections.Hashtable headers = form.headers;
		if( AuthenticationRequired ) { headers["Authorization"] = HeaderAuth; }
		byte[] rawData = form.data;
		WWW www = new WWW(CreateAccountURL, rawData, headers);
		if( www != null ){
			// Polls once per frame, adding the frame time until the request finishes or 20 seconds
			// have passed; the finished event is raised with the outcome either way.
			while( keepWaiting ) {
				timePassed += Time.deltaTime;
				
				if (www.isDone) { keepWaiting = false; }
				if (timePassed > 20.0f) {
					keepWaiting = false;
					timedOut = true;
				}
				
				yield return null;
			}
			
			if( string.IsNullOrEmpty(www.error) && !timedOut ){
				// A response containing "playerID" is read as success, and the number is taken
				// from offset 11 to the end of the text. If it parses to a positive ID, the ID is
				// stored, the save is loaded and the courses rebuilt, membership is set to none
				// and the walkthrough moves on; an empty feedback text then reports success.
				if( www.text.Contains( "playerID" ) ){
					m_playerID = -1;
					string numPart = www.text.Substring( 11, ( www.text.Length - 11 ) );
					if( int.TryParse( numPart, out m_playerID ) && playerID > 0 )
					{ 
						GameSaveableData.instance.WritePlayerIDToPrefs( m_playerID );
						GameSaveableData.instance.Load( m_playerID ); 
						LoadHoleProgressDictionaries();
				
						if( playerData == null ){
							playerData = new PlayerGeneralData();
						}
						playerData.FromJSON(GameSaveableData.instance.playerData);
						UpdatePlayerGeneralData();

						GameSaveableData.instance.SetPlayerDataString( playerData );
						GameSaveableData.instance.Save();
						
						wwwFeedbackText = string.Empty;
						GameSaveableData.instance.WritePlayerIDToPrefs( playerID );
						SubscriptionManager.instance.CurrentMembershipLevel = MembershipLevel.None; 
						ProgressWalkthrough();
					}
				} else {
					wwwFeedbackText = www.text;
				}
			} else if( timedOut ){
				wwwFeedbackText = "Timed out";
			} else if( string.IsNullOrEmpty(www.error) == false ){
				wwwFeedbackText = www.error;
			} else {
				wwwFeedbackText = "Error authenticating";
			}
		} else {
			wwwFeedbackText = "Network error";
		}

		doFinishedWWWActivity( wwwFeedbackText );
	}

	/// <summary>
	/// Posts the game's numeric ID and the score, and passes the response text to the leaderboard
	/// manager's walkthrough handler.
	/// </summary>
	public void RequestWalkthroughGameLeadersAndRank( OBROVIOGameID gameID, float score ) 
	{
		string BasicHTTPAuthUser = "YOUR_AUTH_USER";
		string BasicHTTPAuthPass = "YOUR_AUTH_PASSWORD";
		string getGameBoardsURL = "http://www.golfapp.example/ancillary/GetRankingForWalkthrough.php";

		bool AuthenticationRequired = true;
		int gameIDint = ( int )gameID;
		string HeaderAuth = "Basic " + System.Convert.ToBase64String( System.Text.Encoding.ASCII.GetBytes( BasicHTTPAuthUser + ":" + BasicHTTPAuthPass ) );
		WWWForm form = new WWWForm();
		System.Collections.Hashtable headers = form.headers;
		
		form.AddField("gameID", gameIDint.ToString() );
		form.AddField("score", score.ToString() );
		
		if( AuthenticationRequired ) { headers["Authorization"] = HeaderAuth; }

		byte[] rawData = form.data;
		
		StartCoroutine( GetSomethingFromWeb( getGameBoardsURL, rawData, headers, LeaderboardManager.instance.PopulateWalkthroughGameLeaders ) );
	}

	public void SendGameScoresToDB ()
	{
		ServerDataHandler sdh = new ServerDataHandler (this);
		sdh.UploadGameScores (m_playerID);
	}

	/// <summary>
	/// Polls each frame for up to 15 seconds. A finished request yields its text, while a request
	/// error is logged and stops the loop with an empty result; a timeout yields "timed out". The
	/// callback runs in every case.
	/// </summary>
	IEnumerator GetSomethingFromWeb( string url, byte[] rawData, System.Collections.Hashtable headers, System.Action<string> callback ){
		string transactionResult = string.Empty;
		float waitTime = 0;
		bool keepWaiting = true;
		
		WWW www = new WWW(url, rawData, headers);
		
		if( www != null ){
			while(keepWaiting) { 
				waitTime += Time.deltaTime;
				
				if (www.isDone) {
					if( string.IsNullOrEmpty( www.error ) == false ){
						Debug.Log ("Error: " + www.error);
						break;
					} else {
						transactionResult = www.text;
						keepWaiting = false; 
					}
				}
				
				if (waitTime > 15.0f) { 
					keepWaiting = false;
					transactionResult = "timed out";
				}
				
				yield return null;
			} 
		} else {
			transactionResult = "timed out";
		}
		
		callback.Invoke( transactionResult );
	}
	
	/// <summary>
	/// The server handler reports back through SyncSuccess or SyncError.
	/// </summary>
	public void DataSynchronization()
	{
		new ServerDataHandler (instance) { 
			successCallback = SyncSuccess, 
			errorCallback = SyncError 
		}. SyncServer (m_playerID);
	}

	/// <summary>
	/// Competitions with no holes are ignored. An existing entry for the course is replaced in
	/// place without re-sorting, and a new entry is added and the list sorted again.
	/// </summary>
	public void ProcessCompetitionData( string courseID, Dictionary<string,object> competitionSpecifics )
	{
		CompetitionDetails cd = new CompetitionDetails(courseID, competitionSpecifics);
		if( cd.numberOfHoles > 0 ){
			for( int i = 0; i < currentCompetitions.Count; i++ ){
				if( currentCompetitions[i].courseID == courseID ){
					currentCompetitions[i] = cd;
					return;
				}
			}

			currentCompetitions.Add(cd);
			currentCompetitions.Sort( new CompareCompetitionDetails() );
		}
	}

	/// <summary>
	/// Maps the two-letter game code to its component list, clears it and refills it from the list
	/// of dictionaries in data. Elements that are not dictionaries are skipped, and data that is
	/// not a list leaves the list empty.
	/// </summary>
	public void ProcessQScoreComponentData( string game, object data )
	{
		List<QScoreComponent> components = null;

		switch( game ){
		case "AW": components = awarenessQScoreComponents; break;
		case "AT": components = attentionQScoreComponents; break;
		case "IN": components = intentionQScoreComponents; break;
		case "SY": components = synchronicityQScoreComponents; break;
		case "AD": components = adaptabilityQScoreComponents; break;
		}

		components.Clear();
		List<object> componentList = data as List<object>;
		if( componentList != null ){
			for( int i = 0; i < componentList.Count; i++ ){
				Dictionary<string,object> comp = componentList[i] as Dictionary<string,object>;
				if( comp != null ){
					components.Add( new QScoreComponent(comp) );
				}
			}
		}
	}

	public void LoginError( string error )
	{ 
		doFinishedWWWActivity(error);
	}

	public void SyncError( string error )
	{ 
		// Shows the sync error on a persistent screen, which stays up while other screens change.
		ScreenStack.ResetToState( "CurrentLeaderboard" );
		ScreenSyncError sse = ScreenStack.SpawnPersistentScreen<ScreenSyncError>().gameObject.GetComponent<ScreenSyncError>();
		sse.SetError( error );
	}

	/// <summary>
	/// Takes the player ID from the loaded player data; an ID of 0 or below shows the
	/// connection-failed dialog, and otherwise the next frame starts a server sync.
	/// </summary>
	public void LoginSuccess()
	{ 
		if( playerData == null ){
			playerData = new PlayerGeneralData();
		}
		playerData.FromJSON(GameSaveableData.instance.playerData);
		
		m_playerID = playerData.playerID;
		if( m_playerID <= 0 )
		{
			ConnectionFailedPopup();
		} else {
			nextState = GameState.ServerSync;
		}
	}

	public void SyncSuccess()
	{
		// If the server reports a version above the built-in threshold, offers the store page
		// through the new-version dialog.
		if( GameSaveableData.internalVersionNumberFromServer <= 20150429 ){
			// Don't spit out a warning
		} else {
			Dialog.DoDialog( GlobalDialogData.instance.NewVersionAvailable, null, ShowRatingsPageByPlatform );
		}

		if( playerData == null ){
			playerData = new PlayerGeneralData();
		}
		playerData.FromJSON(GameSaveableData.instance.playerData);

		m_playerID = playerData.playerID;
		if( m_playerID <= 0 )
		{
			ConnectionFailedPopup();
		} else {
			// Courses must be rebuilt before the mode lists, since training holes and weakness
			// picks read hole progress from them.
			LoadHoleProgressDictionaries(); 
			SetupTrainingEntries();
			SetupAddressWeaknessEntries();
			
			// On the first sync of a session, takes the baselines the unlock popups compare
			// against and chooses the starting mode: Training until the daily training is
			// finished, then Freestyle with no game selected.
			if( initialSync == false ){
				initialSync = true;
				
				dailyTrainingInitialCountThisSession = GameSaveableData.instance.DailyTrainingFinishedCount();
				qHandicapProgressInitialCount = GetQHandicapProgress();
				for( int i = 1; i <= 5; i++ ){
					qScoreProgressInitialCounts[ i - 1 ] = GetQScoreProgress( (OBROVIOGameID)i );
				}
				for( int i = 1; i <= 5; i++ ){
					leaderboardsProgressInitialCounts[ i-1 ] = GetLeaderboardProgress( (OBROVIOGameID)i );
				}
				
				// Start from the start
				if( GameSaveableData.instance.HasFinishedDailyTraining() == false ){
					currentGameMode = GameMode.Training;
				} else {
					currentGameMode = GameMode.Freestyle;
					currentGame = OBROVIOGameID.Invalid;
				}
			}
			
			// Always go to the menu
			nextState = GameState.Menu;
			// Runs once per session or reload: the membership level is logged, with Inactive
			// reported as "Free", and a Standard level also records a business event with an
			// amount of 0.
			if( firstSync ){
				string membershiplevel = SubscriptionManager.instance.CurrentMembershipLevel.ToString();
				if( SubscriptionManager.instance.CurrentMembershipLevel == MembershipLevel.Inactive ){
					membershiplevel = "Free";
				}

				GA.API.Design.NewEvent("Membership:" + membershiplevel );
				if( SubscriptionManager.instance.CurrentMembershipLevel == MembershipLevel.Standard ){
					GA.API.Business.NewEvent("PaidUserSync", "USD", 0);
				}
				firstSync = false;
			}
		}
	}
	
	private bool firstSync = true;
	
	/// <summary>
	/// Builds the five training entries only when the list is empty. A game whose training record
	/// has a hole and is dated today is marked completed on that hole; otherwise the course
	/// proposes a hole, or 0 if its course is not loaded.
	/// </summary>
	private void SetupTrainingEntries() {
		if( trainingEntries == null || trainingEntries.Count == 0 ){
			for( int i = 1; i <= 5; i++ ) {
				OBROVIOGameID game = (OBROVIOGameID)i;
				RewardRecord dailyTrainingRecord = GameSaveableData.instance.GetDailyTraining( game );
				int trainingHoleNumber = 0;
				bool completed = false;
				if( dailyTrainingRecord.holeNumber > 0 && ThinQUtility.DateIsToday( dailyTrainingRecord.date ) ){
					trainingHoleNumber = dailyTrainingRecord.holeNumber;
					completed = true;
				} else {
					trainingHoleNumber = CalculateTrainingHole( game );
				}
				
				int index = GetTrainingElementIndex( game );
				if( index >= 0 ){
					trainingEntries[index] = new GameListElement( trainingHoleNumber, game, completed, GetCourseIDFromGameID(game) );
				}
			}
		}
	}
	
	/// <summary>
	/// Stamps the current game's training record with today's date and the game hole number, then
	/// recalculates the completed flag of every entry from the saved records and logs how many are
	/// done.
	/// </summary>
	void FinishTraining(){
		RewardRecord r;
		r = GameSaveableData.instance.GetDailyTraining(currentGame);
		r.date = System.DateTime.Now.Date;
		r.holeNumber = currentGameHoleNumber;
		GameSaveableData.instance.SetDailyTraining( currentGame, r );

		int completedThisCycle = 0;
		for( int i = 1; i <= 5; i ++ ){
			OBROVIOGameID game = (OBROVIOGameID)i;
			r = GameSaveableData.instance.GetDailyTraining(game);
			int index = GetTrainingElementIndex( game );
			if( index >= 0 && index < trainingEntries.Count ) {
				GameListElement gle = trainingEntries[ index ];
				if( r.holeNumber > 0 && ThinQUtility.DateIsToday( r.date ) ){
					gle.completed = true;
					completedThisCycle++;
				} else {
					gle.completed = false;
				}
				trainingEntries[ index ] = gle;
			}
		}

		if( completedThisCycle > 0 ){
			GA.API.Design.NewEvent( GameMode.Training.ToString() + ":" + completedThisCycle.ToString() );
		}
	}

	/// <summary>
	/// Fixed list slot for each game; anything else gives -1, which callers skip.
	/// </summary>
	private int GetTrainingElementIndex( OBROVIOGameID id ) {
		switch( id ){
		case OBROVIOGameID.Awareness: return 0;
		case OBROVIOGameID.Attention: return 1;
		case OBROVIOGameID.Synchronicity: return 2;
		case OBROVIOGameID.Intention: return 3;
		case OBROVIOGameID.Adaptability: return 4;
		default: return -1;
		}
	}

	int CalculateTrainingHole( OBROVIOGameID game ){
		string id = GetCourseIDFromGameID(game);
		if( courses != null && courses.ContainsKey(id) ){
			return courses[id].GetTrainingHole();
		}
		return 0;
	}

	/// <summary>
	/// The primary slots must be set first, because SetSecondaryWeakness reads slot 1's game to
	/// exclude it. The loop then refreshes the game, completed and locked flags of weakness slots 1
	/// to 3 into entries 0 to 2.
	/// </summary>
	void SetupAddressWeaknessEntries()
	{
		SetPrimaryWeaknesses();
		SetSecondaryWeakness();

		for( int i = 1; i <= 3; i++ ){
			Weakness weaknessRecord = GameSaveableData.instance.GetAddressWeakness( i );
			GameListElement gle = addressWeaknessEntries[ i - 1 ]; // Dictionary; array is confusing
			gle.game = weaknessRecord.game;
			gle.completed = ThinQUtility.DateIsToday( weaknessRecord.reward.date );
			gle.locked = !GameSaveableData.instance.CanPlayAddressWeakness( i );
			addressWeaknessEntries[ i - 1 ] = gle;
		}
	}

	/// <summary>
	/// Marks the weakness slot matching the current game and hole as done today and rewarded,
	/// refreshes all three entries and logs how many are done today.
	/// </summary>
	void FinishAddressWeakness()
	{
		Weakness w;
		int finishedCount = 0;
		for( int i = 1; i <= 3; i++ ){
			w = GameSaveableData.instance.GetAddressWeakness(i);
			if( w.game == currentGame && w.reward.holeNumber == currentHoleNumber ){
				w.reward.date = System.DateTime.Now.Date;
				w.reward.didReward = true;

				GameSaveableData.instance.SetAddressWeakness( i, w );
			}
			GameListElement gle = addressWeaknessEntries[ i - 1 ];
			gle.game = w.game;
			gle.completed = ThinQUtility.DateIsToday( w.reward.date );
			if( gle.completed ){ finishedCount++; }
			gle.locked = !GameSaveableData.instance.CanPlayAddressWeakness( i );
			addressWeaknessEntries[ i - 1 ] = gle;
		}

		if( finishedCount > 0 ){
			GA.API.Design.NewEvent( GameMode.AddressWeakness.ToString() + ":" + finishedCount.ToString() );
		}
	}
	
	/// <summary>
	/// Slot 1 goes to the weakest game's lowest-scoring hole that has a score above 0; the starting
	/// value of 101 lets any score up to 100 qualify. For example, scores of 80, 0 and 65 on holes
	/// 1 to 3 pick hole 3. If no hole has a score, the slot keeps its previous hole.
	/// </summary>
	void SetPrimaryWeaknesses() {
		OBROVIOGameID game = GetWeakestGameID();
		string id = GetCourseIDFromGameID(game);
		List<HoleProgress> holeProgress = GetHoleProgress(game);

		Weakness w = GameSaveableData.instance.GetAddressWeakness( 1 );
		int holeNumber = w.reward.holeNumber;
		float lowestScore = 101;
		// A slot already played today keeps its game and hole, so the choice stays fixed for the
		// rest of the day.
		if(ThinQUtility.DateIsToday(w.reward.date) == false )
		{
			w.game = game;
			for( int i = 0; i < holeProgress.Count; i++ ){
				if( holeProgress[i].score > 0 && holeProgress[i].score < lowestScore ){
					lowestScore = holeProgress[i].score;
					holeNumber = holeProgress[i].holeNumber;
				}
			}
			w.reward.holeNumber = holeNumber;
		}
		GameSaveableData.instance.SetAddressWeakness( 1, w );
		addressWeaknessEntries[ 0 ] = new GameListElement( w.reward.holeNumber, w.game, ThinQUtility.DateIsToday( w.reward.date ), id );

		int nextBestHoleNumber = 0;
		w = GameSaveableData.instance.GetAddressWeakness( 2 );
		// Slot 2 is chosen again only if it was not played today and no weakness has been started;
		// it takes the next lowest-scoring hole other than slot 1's hole, or 0 when there is none.
		if( ThinQUtility.DateIsToday( w.reward.date ) == false 
		   && GameSaveableData.instance.HasStartedAddressWeakness() == false )
		{
			lowestScore = 101;
			w.game = game;
			for( int i = 1; i < holeProgress.Count; i++ ){
				if( holeProgress[i].holeNumber != holeNumber 
				   && holeProgress[i].score > 0 
				   && holeProgress[i].score < lowestScore )
				{
					lowestScore = holeProgress[i].score;
					nextBestHoleNumber = holeProgress[i].holeNumber;
				}
			}
			w.reward.holeNumber = nextBestHoleNumber;
		}
		GameSaveableData.instance.SetAddressWeakness( 2, w );
		addressWeaknessEntries[ 1 ] = new GameListElement( w.reward.holeNumber, w.game, ThinQUtility.DateIsToday( w.reward.date ), id );
	}
	
	/// <summary>
	/// Slot 3 uses the weakest game other than slot 1's game and is chosen again under the same
	/// conditions as slot 2; it gets hole 0 when no hole has a score.
	/// </summary>
	void SetSecondaryWeakness() {
		Weakness primaryWeakness = GameSaveableData.instance.GetAddressWeakness(1);
		OBROVIOGameID game = GetWeakestGameID( primaryWeakness.game );
		List<HoleProgress> holeProgress = GetHoleProgress( game );

		Weakness w = GameSaveableData.instance.GetAddressWeakness( 3 );
		if( ThinQUtility.DateIsToday( w.reward.date ) == false 
		   && GameSaveableData.instance.HasStartedAddressWeakness() == false )
		{
			int holeNumber = 0;
			float lowestScore = 101;
			w.game = game;
			for( int i = 1; i < holeProgress.Count; i++ ){
				if( holeProgress[i].score > 0 && holeProgress[i].score < lowestScore ){
					lowestScore = holeProgress[i].score;
					holeNumber = holeProgress[i].holeNumber;
				}
			}
			w.reward.holeNumber = holeNumber;
		}
		GameSaveableData.instance.SetAddressWeakness( 3, w );

		addressWeaknessEntries[ 2 ] = new GameListElement( w.reward.holeNumber, w.game, ThinQUtility.DateIsToday( w.reward.date ), GetCourseIDFromGameID(game) );
	}

	/// <summary>
	/// Clears the screens and parks the state machine in Invalid until the player picks a button;
	/// one callback signs out and the other retries the sync through the loading screen.
	/// </summary>
	void ConnectionFailedPopup()
	{ 
		ScreenStack.KillAll();
		SubscriptionManager.instance.CurrentMembershipLevel = MembershipLevel.Unknown; 
		nextState = GameState.Invalid;
		Dialog.DoDialog( GlobalDialogData.instance.ConnectionFailed, Logout, LoadMainMenuWithSync );
	}

	/// <summary>
	/// When the day's weaknesses are finished, shows the reward, marks it given and saves, then
	/// rebuilds the entries and tells the weakness buttons to refresh.
	/// </summary>
	void AddressWeaknessPopup()
	{
		if( GameSaveableData.instance.HasFinishedAddressWeakness() ) {
			ScreenStack.SpawnPersistentScreen<ScreenCongratulations>();
			GameSaveableData.instance.SetAddressWeaknessRewardGiven();
			GameSaveableData.instance.Save();
			SetupAddressWeaknessEntries();
			DoUpdateAddressWeaknessButtons();
		}
	}

	/// <summary>
	/// True at most once per session, and only for premium accounts, when the last sync date
	/// (parsed with the MySQL date format) is before today's local date.
	/// </summary>
	bool shouldShowNewDay { get { 
			if( hasShownNewDay == false && NonpremiumAccount == false ){
				return DateTime.ParseExact( playerData.lastSyncDate, ThinQUtility.MySQLDateFormatString, null ) < DateTime.Now.Date;
			} else { return false; }
		}
	}

	/// <summary>
	/// Sets the shown flag at once so the per-frame menu polling opens only one dialog;
	/// dialogWaiting stays set until NewDayReloadMainMenu clears it.
	/// </summary>
	public void NewDayPopup()
	{
		if( shouldShowNewDay ) {
			hasShownNewDay = true;
			dialogWaiting = true;
			Dialog.DoDialog( GlobalDialogData.instance.NewDay, NewDayReloadMainMenu );
		}
	}

	bool hasShownNewDay = false;
	/// <summary>
	/// Shows the reward only when the daily training is finished and the finished count has risen
	/// above the session baseline; raising the baseline to the new count stops a repeat for the
	/// same completion.
	/// </summary>
	public void DailyTrainingPopup()
	{
		if( GameSaveableData.instance.HasFinishedDailyTraining() 
		   && GameSaveableData.instance.DailyTrainingFinishedCount() > dailyTrainingInitialCountThisSession ) {
			dailyTrainingInitialCountThisSession = GameSaveableData.instance.DailyTrainingFinishedCount(); // Set it to check later
			ScreenStack.SpawnPersistentScreen<ScreenCongratulations>();
			GameSaveableData.instance.SetDailyTrainingRewardGiven();
			GameSaveableData.instance.Save();
		}
	}
	
	/// <summary>
	/// Shows only when the threshold is crossed during this session: with a baseline of 8, progress
	/// 9 shows the dialog and moves the baseline to 9, so the dialog does not appear again.
	/// </summary>
	public void LeaderboardsUnlockedPopup( OBROVIOGameID gameID )
	{
		int initialCount = leaderboardsProgressInitialCounts[ (int)gameID - 1 ];
		if( initialCount < leaderboardsUnlockThreshold 
		   && GetLeaderboardProgress( gameID ) > initialCount 
		   && LeaderboardsUnlocked( gameID ) ) {
			leaderboardsProgressInitialCounts[ (int)gameID - 1 ] = GetLeaderboardProgress( gameID );
			Dialog.DoDialog( GlobalDialogData.instance.LeaderboardsUnlocked );
		}
	}
	
	/// <summary>
	/// Same crossing test against a Q score progress of 5; the dialog text uses the localized name
	/// of currentGame.
	/// </summary>
	public void QScoreUnlockedPopup( OBROVIOGameID gameID )
	{
		int initialCount = qScoreProgressInitialCounts[ (int)gameID - 1 ];
		if( initialCount < 5 && GetQScoreProgress( gameID ) > initialCount 
		   && QScoreUnlocked( gameID ) )
		{
			qScoreProgressInitialCounts[ (int)gameID - 1 ] = GetQScoreProgress( gameID );
			Dialog.DoDialog( GlobalDialogData.instance.QScoreUnlockedCongrats, null, null, GetLocalizedGameName(currentGame) );
		}
	}
	
	/// <summary>
	/// Same crossing test against the Q handicap threshold of 25, using the baseline taken on the
	/// session's first sync.
	/// </summary>
	public void QHandicapUnlockedPopup()
	{ 
		if( qHandicapProgressInitialCount	 < QHandicapUnlockThreshhold 
		   && GetQHandicapProgress() > qHandicapProgressInitialCount 
		   && GetQHandicapProgress() >= QHandicapUnlockThreshhold )
		{
			qHandicapProgressInitialCount = GetQHandicapProgress();
			Dialog.DoDialog( GlobalDialogData.instance.QHandicapUnlockedCongrats );
		}
	}
}
