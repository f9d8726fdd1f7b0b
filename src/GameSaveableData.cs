/*
 * Per-player save layer over Unity PlayerPrefs, reached through the lazily created instance
 * property. Load(int) sets the player id and runs a one-time upgrade of old saved game strings. It
 * then copies hole progress JSON, daily training records, three address slots and player data into
 * memory; callers read and change that cache, and Save writes it back only after a load. Saved
 * game score strings live apart, as a contiguous 1-based run of "SGS_<player>_<n>" keys that is
 * counted by probing. Smaller per-player settings such as language, rating state and a nonpremium
 * counter go straight to PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameSaveableData : MonoBehaviour
{
	public	const	int					internalVersionNumberFromBuild = 20150429;					// increment when adding or removing data from prefs or server, iterate as a date so easier to know when built
	public	static	int					internalVersionNumberFromServer = 0;
	private static GameSaveableData _instance;															// singleton member variable
	
	public static GameSaveableData instance															// singleton accessor property
	{
		get {
			if( _instance == null )
			{
				_instance = Singleton<GameSaveableData>.instance;										// try the faster static class singleton first
				
				if( _instance == null )															// fall back on the monobehavior version
				{
					_instance = SelfInstantiatingSingleton<GameSaveableData>.instance;
				}

				if( _instance != null )															// singleton established, now setup for use
				{
					DontDestroyOnLoad( _instance );
					_instance.Init();
				}
			}

			return _instance;
		}
	}
	
	private			bool				initialized;

	/// <summary>
	/// Stays -1 until Load(int) runs, so any key built before then carries "-1" as its player part.
	/// </summary>
	private			int					_playerId = -1;

	/// <summary>
	/// Maps "&lt;player&gt;_&lt;course&gt;_&lt;hole&gt;" to that hole's JSON, and Save stores each
	/// entry under the same key prefixed with "hpdata".
	/// </summary>
	private Dictionary<string, string>	holeProgessData = new Dictionary<string, string>();
	private string						m_playerData = string.Empty;
	/// <summary>
	/// Holds one daily training record per game id; Load fills ids 1 through 5, and Save stores
	/// each under "dtr" plus DailyTrainingKey.
	/// </summary>
	private	Dictionary<THINQGameID, RewardRecord>	m_dtr = new Dictionary<THINQGameID, RewardRecord>();

	/// <summary>
	/// The three address slots are read and written by number 1, 2 and 3 and stored under "aw1",
	/// "aw2" and "aw3" plus the player id.
	/// </summary>
	private	Weakness					primaryWeaknessOne;
	private	Weakness					primaryWeaknessTwo;
	private	Weakness					secondaryWeakness;

	/// <summary>
	/// Set by Load; Save does nothing until then, so an empty cache cannot overwrite stored data.
	/// </summary>
	private bool						hasLoadedData;

	public void Init()
	{
		if( !initialized )
		{
			initialized = true;
		}
	}

	/// <summary>
	/// Reads "SavedGameString_&lt;player&gt;_&lt;n&gt;" from n = 1 up to the first empty value,
	/// deleting every key it visits, including that last one. Records with a positive holeNumber
	/// get gameHoleNumber, individual-game experience and a course id, then are re-encoded as
	/// Base64; the others are dropped. So if old records 1 and 3 are kept and record 2 is dropped,
	/// they become SGS entries 1 and 2.
	/// </summary>
	public	void	UpgradeSavedGameStrings()
	{
		int					recNum = 0;
		string				gameString = string.Empty;
		string				keyString = string.Empty;
		List<string>		updatedGameStrings = new List<string>();
		ThinQGameScoreRecord	rec = new ThinQGameScoreRecord();
		bool				gameStringIsValid = true;

		while( gameStringIsValid )
		{
			recNum++;
			keyString = "SavedGameString_" + _playerId.ToString() + "_" + recNum.ToString();

			gameString = PlayerPrefs.GetString( keyString, string.Empty );

			if( !string.IsNullOrEmpty( gameString ) )
			{
				rec.FromJSON( gameString );

				if( rec.holeNumber > 0 )
				{
					rec.gameHoleNumber = rec.holeNumber;
					rec.experience	= XPValues.individualGame;

					switch( rec.gameID )
					{
					case THINQGameID.Adaptability:	rec.courseID = "AD1"; break;
					case THINQGameID.Attention:		rec.courseID = "AT1"; break;
					case THINQGameID.Awareness:		rec.courseID = "AW1"; break;
					case THINQGameID.Intention:		rec.courseID = "IN1"; break;
					case THINQGameID.Synchronicity:	rec.courseID = "SY1"; break;
					}
					
					updatedGameStrings.Add( rec.ToBase64() );
				}

			}
			else
			{
				gameStringIsValid = false;
			}

			//  Clean up the old obsolete playerprefs
			PlayerPrefs.DeleteKey( keyString );
		}

		//  Write all the save game strings back out in the revised order
		WriteAllSaveGameStringsToPrefs( updatedGameStrings );
	}

	/// <summary>
	/// Starts at 1 and climbs while the key exists, then steps back one. With keys 1 and 2 present
	/// it probes 3, finds nothing and returns 2. No keys gives 0, and a gap ends the count, so
	/// entries past the gap are not seen.
	/// </summary>
	public	int		CountSavedGameStrings()
	{
		int	saveGameStringCount = 1;

		bool	stringIsValid = true;

		while( stringIsValid )
		{
			string keyString = "SGS_" + _playerId.ToString() + "_" + saveGameStringCount.ToString();
			
			if( PlayerPrefs.HasKey( keyString ) )
			{
				saveGameStringCount++;
			}
			else
			{
				saveGameStringCount--;
				stringIsValid = false;
			}
		}
		return saveGameStringCount;
	}


	public	List< string >	ReadSaveGameStringsFromPrefs()
	{
		int					count = CountSavedGameStrings();

		List<string>		gameStrings = new List<string>();

		for( int i = 1; i <= count; ++i )
		{
			gameStrings.Add( PlayerPrefs.GetString( "SGS_" + _playerId.ToString() + "_" + i.ToString() ) );
		}
		return gameStrings;
	}

	/// <summary>
	/// Appends at count + 1 so the run stays contiguous; nothing is written in Demo or Walkthrough
	/// mode.
	/// </summary>
	public	void	WriteSaveGameStringToPrefs( string json )
	{
		if( (GameManager.instance.currentGameMode == GameMode.Demo) 
		    || (GameManager.instance.currentGameMode == GameMode.Walkthrough ) )
		{
			return;
		}

		int saveGameStringCount = CountSavedGameStrings();

		saveGameStringCount++;

		PlayerPrefs.SetString( "SGS_" + _playerId.ToString() + "_" + saveGameStringCount.ToString(), json );
	}

	/// <summary>
	/// Writes entries from index 1 in list order; keys beyond the list's length are not deleted
	/// here.
	/// </summary>
	public	void	WriteAllSaveGameStringsToPrefs( List< string > gameStrings )
	{
		if( gameStrings != null )
		{
			for( int i = 0; i < gameStrings.Count; ++i )
			{
				PlayerPrefs.SetString( "SGS_" + _playerId.ToString() + "_" + ( i + 1 ).ToString(), gameStrings[ i ] );
			}
		}
	}

	/// <summary>
	/// Deletes only the leading run that CountSavedGameStrings finds.
	/// </summary>
	public	void	ClearSavedGameStrings()
	{
		int recordCount = CountSavedGameStrings();

		for( int i = 1; i <= recordCount; ++i )
		{
			PlayerPrefs.DeleteKey( "SGS_" + _playerId.ToString() + "_" + i.ToString() );
		}
	}

	//
	//	Authenticated User functions
	//
	public	void	WritePlayerIDToPrefs( int thePlayer )
	{
		PlayerPrefs.SetInt( "currentAuthenticatedUser", thePlayer );
	}

	/// <summary>
	/// Returns 0 when no player id has been stored.
	/// </summary>
	public	int		ReadPlayerIDFromPrefs()
	{
		return PlayerPrefs.GetInt( "currentAuthenticatedUser", 0 );
	}

	//
	// Language Choice
	//
	public	void	WritePlayerLanguageChoiceToPrefs( int thePlayer )
	{
		PlayerPrefs.SetString( "Language_" + thePlayer.ToString(), GameManager.instance.currentLanguage );
	}

	/// <summary>
	/// Falls back to the name of the device's system language when no choice was saved for this
	/// player.
	/// </summary>
	public	string	ReadPlayerLanguageChoiceFromPrefs( int thePlayer )
	{
		string lang = Application.systemLanguage.ToString();

		if( PlayerPrefs.HasKey( "Language_" + thePlayer.ToString() ) )
		{
			lang = PlayerPrefs.GetString( "Language_" + thePlayer.ToString() );
		}

		return lang;
	}

	//
	// Nonpremium Game Counter
	//
	private	void	WriteNonpremiumGameCounter( int count, int thePlayer )
	{
		PlayerPrefs.SetInt( "NonpremiumGameCount_" + thePlayer.ToString(), count );
	}

	private int		ReadNonpremiumGameCounter( int thePlayer )
	{
		string key = "NonpremiumGameCount_" + thePlayer.ToString();
		
		return PlayerPrefs.GetInt( key, 0 );
	}

	/// <summary>
	/// Reads and writes under the current GameManager player id, not _playerId.
	/// </summary>
	public	int	nonpremiumGameCount
	{
		get {
			return ReadNonpremiumGameCounter( GameManager.instance.playerID );
		}
		set{
			WriteNonpremiumGameCounter( value, GameManager.instance.playerID );
		}
	}

	//
	// Has Player Rated App ?
	//
	private void	WriteHasRatedApp( int thePlayer, int value )
	{
		PlayerPrefs.SetInt( "HasRatedApp_" + thePlayer.ToString(), value );
	}
	
	/// <summary>
	/// A missing key is written as 0 so that it exists afterwards; only a stored 1 counts as rated.
	/// </summary>
	private bool	ReadHasRatedApp( int thePlayer )
	{
		string key = "HasRatedApp_" + thePlayer.ToString();

		if( PlayerPrefs.HasKey( key ) )
		{
			return PlayerPrefs.GetInt( key ) == 1 ? true : false;
		}
		else
		{
			PlayerPrefs.SetInt( key, 0 );
			return false;
		}
	}

	public	bool	HasPlayerRatedApp
	{
		get{
			return ReadHasRatedApp( GameManager.instance.playerID );
		}
		set {
			WriteHasRatedApp( GameManager.instance.playerID, value ? 1 : 0 );
		}
	}
	
	//
	// Next Check Date
	//
	public void	WriteNextCheckDate( int thePlayer )
	{
		// Stores now plus one week as DateTime.ToBinary digits, which TimeForRatingReminder turns
		// back into a date with FromBinary.
		System.DateTime newDate = System.DateTime.Now;
		
		double MINUTES_UNTIL_REMINDER = 60.0 * 24.0 * 7.0;				// 10080 = 1 week
		
		newDate = newDate.AddMinutes( MINUTES_UNTIL_REMINDER );

		string	dateString = newDate.ToBinary().ToString();

		PlayerPrefs.SetString( "NextRatingReminderDate_" + thePlayer.ToString(), dateString );
	}

	/// <summary>
	/// Reading this property has side effects. With no saved date it returns true and sets a date a
	/// week out. With a date that has passed it returns true and sets a new one, so a true answer
	/// comes at most once a week per player. A stored value that is not a whole number makes
	/// Convert.ToInt64 throw.
	/// </summary>
	public	bool	TimeForRatingReminder
	{
		get {
			bool	result = false;

			string	key = "NextRatingReminderDate_" + GameManager.instance.playerID.ToString();
			if( PlayerPrefs.HasKey( "NextRatingReminderDate_" + GameManager.instance.playerID.ToString() ) )
			{
				System.DateTime	savedDate;
				long	dateAsLong = System.Convert.ToInt64( PlayerPrefs.GetString( key ) );
				savedDate = System.DateTime.FromBinary( dateAsLong );
				if( savedDate.CompareTo( System.DateTime.Now ) < 0 )
				{
					result = true;
					WriteNextCheckDate( GameManager.instance.playerID );
				}
			}
			else
			{
				WriteNextCheckDate( GameManager.instance.playerID );
				result = true;
			}

			return result;
		}
	}

	//	TRAINING MODULE PUBLIC INTERFACE - START

	private string	HoleProgressKey( THINQGameID game, int holeNum )
	{
		// Maps five game ids to course ids, using the same mapping as the upgrade; any other id
		// uses "INVALID". For player 7, Attention, hole 3, the key is "7_AT1_3".
		switch( game )
		{
		case THINQGameID.Adaptability:	return HoleProgressKey( "AD1", holeNum );
		case THINQGameID.Attention:		return HoleProgressKey( "AT1", holeNum );
		case THINQGameID.Awareness:		return HoleProgressKey( "AW1", holeNum );
		case THINQGameID.Intention:		return HoleProgressKey( "IN1", holeNum );
		case THINQGameID.Synchronicity:	return HoleProgressKey( "SY1", holeNum );
		}
		return HoleProgressKey( "INVALID", holeNum );
	}

	private string	HoleProgressKey( string courseID, int holeNum )
	{
		return _playerId.ToString() + "_" + courseID + "_" + holeNum.ToString();
	}
	
	private string	DailyTrainingKey( THINQGameID game )
	{
		// Uses the enum member's name, giving "7_Attention" for player 7.
		return _playerId.ToString() + "_" + game.ToString();
	}

	/// <summary>
	/// Returns an empty string for a key never loaded or set. Load fills 5 × 18 keys, for game ids
	/// 1 through 5 and holes 1 through 18, even when the stored value is empty.
	/// </summary>
	public string	GetHoleProgressString( string courseID, int holeNum )
	{
		string key = HoleProgressKey( courseID, holeNum );

		if( holeProgessData.ContainsKey( key ) )
		{
			return holeProgessData[ key ];
		}
		return string.Empty;
	}

	public void		SetHoleProgressString( string courseID, int holeNum, string json )
	{
		holeProgessData[ HoleProgressKey( courseID, holeNum ) ] = json;
	}

	public void		SetHoleProgress( HoleProgress progress )
	{
		// Keyed by holeNumber, not gameHoleNumber.
		SetHoleProgressString( progress.courseID, progress.holeNumber, progress.ToJSON() );
	}

	public string	playerData
	{
		get {
			return m_playerData;
		}
	}

	public void		SetPlayerDataString( PlayerGeneralData thePlayerData )
	{
		m_playerData = thePlayerData.ToJSON();
	}

	public void		SetPlayerDataString( string json )
	{
		m_playerData = json;
	}
	
	public RewardRecord	GetDailyTraining( THINQGameID id )
	{
		// For an unknown id, creates and keeps a reset record (date MinValue, hole -1) so later
		// lookups find it.
		if( !m_dtr.ContainsKey( id ) )
		{
			RewardRecord newRecord = new RewardRecord();
			newRecord.Reset();
			m_dtr[ id ] = newRecord;
		}
		return m_dtr[ id ];
	}
	
	public void		SetDailyTraining( THINQGameID id, RewardRecord record )
	{
		m_dtr[ id ] = record;
	}

	/// <summary>
	/// Counts game ids 1 through 5 whose record is dated today and resets the others in place,
	/// which also clears their didReward. It expects Load to have filled all five ids; a missing
	/// one throws KeyNotFoundException.
	/// </summary>
	public int		DailyTrainingFinishedCount()
	{
		int completedGames = 0;
		for( int i = 1; i <= 5; ++i )
		{
			THINQGameID game = (THINQGameID)i;
			
			if( !ThinQUtility.DateIsToday( m_dtr[ game ].date ) )
			{
				RewardRecord staleRecord = m_dtr[ game ];
				staleRecord.Reset();
				m_dtr[ game ] = staleRecord;
				continue;
			}
			
			completedGames++;
		}
		return completedGames;
	}

	public bool		HasFinishedDailyTraining()
	{
		// True only when all five games have a record dated today.
		return DailyTrainingFinishedCount() >= 5;
	}
	
	public void		SetDailyTrainingRewardGiven()
	{
		// Marks all five records as rewarded, whatever their dates.
		for( int i = 1; i <= 5; ++i )
		{
			THINQGameID game = (THINQGameID)i;
			RewardRecord record = m_dtr[ game ];
			record.didReward = true;
			m_dtr[ game ] = record;
		}
	}

	public bool		DidGiveDailyTrainingReward()
	{
		int didRewardCount = 0;
		for( int i = 1; i <= 5; ++i )
		{
			THINQGameID game = (THINQGameID)i;
			if( m_dtr[ game ].didReward )
			{
				didRewardCount++;
			}
		}
		// True only when all five flags are set; DailyTrainingFinishedCount clears the flags on
		// records not dated today.
		return didRewardCount >= 5;
	}
	
	/// <summary>
	/// Valid numbers are 1 to 3; any other number returns a default struct.
	/// </summary>
	public Weakness	GetAddressWeakness( int num )
	{
		switch( num )
		{
		case 1: return primaryWeaknessOne;
		case 2: return primaryWeaknessTwo;
		case 3: return secondaryWeakness;
		}
		return new Weakness();
	}
	
	public void		SetAddressWeakness( int num, Weakness rec )
	{
		switch( num )
		{
		case 1: primaryWeaknessOne = rec; break;
		case 2: primaryWeaknessTwo = rec; break;
		case 3: secondaryWeakness = rec; break;
		}
	}
	
	public bool		CanPlayAddressWeakness( int num )
	{
		// Slot 1 is always playable, slot 2 once slot 1 has a reward dated today, and slot 3 once
		// slots 1 and 2 both do; any other number gives false.
		switch( num - 1 )
		{
		case 0: return true;
		case 1: if( ThinQUtility.DateIsToday( primaryWeaknessOne.reward.date ) ) return true; break;
		case 2: if( ThinQUtility.DateIsToday( primaryWeaknessOne.reward.date ) 
			&& ThinQUtility.DateIsToday( primaryWeaknessTwo.reward.date ) ) return true; break; 
		}
		return false;
	}
	
	public bool		HasFinishedAddressWeakness()
	{
		// Needs every slot to be dated today and flagged as rewarded.
		if( ThinQUtility.DateIsToday( primaryWeaknessOne.reward.date ) 
			&& ( primaryWeaknessOne.reward.didReward == true )
			&& ThinQUtility.DateIsToday( primaryWeaknessTwo.reward.date )
			&& ( primaryWeaknessTwo.reward.didReward == true )
			&& ThinQUtility.DateIsToday( secondaryWeakness.reward.date )
			&& ( secondaryWeakness.reward.didReward == true ))
		{
			return true;
		}
		return false;
	}
	
	public bool		HasStartedAddressWeakness()
	{
		if( ThinQUtility.DateIsToday( primaryWeaknessOne.reward.date ) )
		{
			return true;
		}
		return false;
	}

	public void		SetAddressWeaknessRewardGiven()
	{
		// Resets all three slots to an Invalid game with a reset reward, so the started, finished
		// and count checks report nothing until new records are set.
		primaryWeaknessOne.Reset();
		primaryWeaknessTwo.Reset();
		secondaryWeakness.Reset();
	}

	public int		AddressWeaknessFinishedCount()
	{
		int completedGames = 0;
		
		if( ThinQUtility.DateIsToday( primaryWeaknessOne.reward.date ) )
		{
			completedGames++;
		}

		if( ThinQUtility.DateIsToday( primaryWeaknessTwo.reward.date ) )
		{
			completedGames++;
		}

		if( ThinQUtility.DateIsToday( secondaryWeakness.reward.date ) )
		{
			completedGames++;
		}

		return completedGames;
	}
	
	public	void	Load( int playerid )
	{
		_playerId = playerid;
		Load();
	}

	/// <summary>
	/// Clears both caches first so hole and daily data from a previously loaded player cannot
	/// remain. Player data is read only for ids above 0; otherwise m_playerData keeps its earlier
	/// value.
	/// </summary>
	private void	Load()
	{
		holeProgessData.Clear();
		m_dtr.Clear();

		//  If IVN is missing the saved game strings are in the old format
		//  Convert the saved game strings now
		if( !PlayerPrefs.HasKey( "IVN" ) )
		{
			// The "IVN" key carries no player id, so once it is set, Load skips the upgrade for
			// every player.
			UpgradeSavedGameStrings();
			PlayerPrefs.SetInt( "IVN", internalVersionNumberFromBuild );
		}

		for( int i = 1; i <= 5; ++i )
		{
			THINQGameID	game = (THINQGameID)i;

			string json = string.Empty;
			//	Load Hole Progress
			for( int hole = 1; hole <= 18; ++hole )
			{
				string key = HoleProgressKey( game, hole );
				
				json = PlayerPrefs.GetString( "hpdata" + key, string.Empty );
				holeProgessData[ key ] = json;
			}
			
			string record = PlayerPrefs.GetString( "dtr" + DailyTrainingKey( game ), string.Empty );
			m_dtr[ game ] = new RewardRecord( record );
		}
		
		string	aw_json;
		aw_json = PlayerPrefs.GetString( "aw1" + _playerId.ToString(), string.Empty );
		primaryWeaknessOne = new Weakness( aw_json );
		
		aw_json = PlayerPrefs.GetString( "aw2" + _playerId.ToString(), string.Empty );
		primaryWeaknessTwo = new Weakness( aw_json );
		
		aw_json = PlayerPrefs.GetString( "aw3" + _playerId.ToString(), string.Empty );
		secondaryWeakness = new Weakness( aw_json );

		if( _playerId > 0 )
		{
			m_playerData = PlayerPrefs.GetString( "player" + _playerId, string.Empty );
		}

		hasLoadedData = true;
	}
	
	public void		Save()
	{
		if( !hasLoadedData )
		{
			return;
		}
		for( int i = 1; i <= 5; ++i )
		{
			THINQGameID	game = (THINQGameID)i;
			PlayerPrefs.SetString( "dtr" + DailyTrainingKey( game ), m_dtr[ game ].ToString() );
		}
		
		foreach( KeyValuePair<string, string> holeProgressDatum in holeProgessData )
		{
			PlayerPrefs.SetString( "hpdata" + holeProgressDatum.Key, holeProgressDatum.Value );
		}
		
		PlayerPrefs.SetString( "aw1" + _playerId.ToString(), primaryWeaknessOne.ToString() );
		PlayerPrefs.SetString( "aw2" + _playerId.ToString(), primaryWeaknessTwo.ToString() );
		PlayerPrefs.SetString( "aw3" + _playerId.ToString(), secondaryWeakness.ToString() );

		// An empty m_playerData is not written, so the stored player data stays as it was.
		if( !string.IsNullOrEmpty( m_playerData ) )
		{
			PlayerPrefs.SetString( "player" + _playerId, m_playerData );
		}
	}
	//	TRAINING MODULE PUBLIC INTERFACE - END
}
