/*
 * Plain value types for game lists, score parts, per-game reward records and competition info,
 * mostly filled from MiniJSON dictionaries or from compact strings. The dictionary readers start
 * from fixed defaults and overwrite only the keys that are present. RewardRecord serialises to
 * "date_hole_flag", and the game/reward pair nests that string after "id=", so the pair's ToString
 * and FromString round-trip through PlayerPrefs strings. CompetitionDetails marks itself unusable
 * by forcing numberOfHoles to 0, and CompareCompetitionDetails sorts entries by end date.
 */
using System;
using System.Collections.Generic;
using ObneTix.MiniJSON;

public struct GameListElement
{
	public int				holeNumber;
	public int				gameHoleNumber;
	public int				trophyCount;
	public THINQGameID		game;
	public bool				locked;
	public	bool			completed;
	public float			score;
	public string			courseID;

	/// <summary>
	/// Builds a fresh, unlocked entry with no score or trophies, and gameHoleNumber copies holeNum.
	/// </summary>
	public GameListElement(	int holeNum,
	                       	THINQGameID gameID,
	                       bool completedBool,
	                       string course )
	{
		holeNumber		= holeNum;
		gameHoleNumber	= holeNum;
		game			= gameID;
		completed		= completedBool;
		courseID		= course;
		
		locked		= false;
		score		= 0;
		trophyCount = 0;
	}
	
	/// <summary>
	/// Copies all eight fields from a HoleProgress, so a null progress throws
	/// NullReferenceException.
	/// </summary>
	public GameListElement( HoleProgress progress )
	{
		courseID		= progress.courseID;
		game			= progress.game;
		holeNumber		= progress.holeNumber;
		gameHoleNumber	= progress.gameHoleNumber;
		completed		= progress.completed;
		locked			= progress.locked;
		score			= progress.score;
		trophyCount		= progress.trophyCount;
	}
}

public struct QScoreComponent
{
	public int			holeNumber;
	public string		score;
	public bool			active;
	
	public QScoreComponent( int holeNum, string theScore, bool isActive )
	{
		holeNumber	= holeNum;		// hole or day
		score		= theScore;		// only valid for Day, the total days score
		active		= isActive;
	}
	
	/// <summary>
	/// Every field is set before FromDict is called because a struct constructor must assign all
	/// fields before calling an instance method; these values remain for any key the dictionary
	/// lacks.
	/// </summary>
	public	QScoreComponent( Dictionary< string, object > dict )
	{
		holeNumber	= -1;
		score		= string.Empty;
		active		= false;

		FromDict( dict );
	}

	/// <summary>
	/// Overwrites only fields whose keys exist; a null dictionary or a missing key leaves the
	/// current value.
	/// </summary>
	public	void	FromDict( Dictionary< string, object > dict )
	{
		if( dict != null )
		{
			if( dict.ContainsKey( "holeNumber" ) )
			{
				holeNumber	= Json.ConvertedJSONValue<int>( dict[ "holeNumber" ] );
			}
			if( dict.ContainsKey( "score" ) )
			{
				score		= Json.ConvertedJSONValue<string>( dict[ "score" ] );
			}
			if( dict.ContainsKey( "active" ) )
			{
				active		= Json.ConvertedJSONValue<bool>( dict[ "active" ] );
			}
		}
	}
}



//
//	WEAKNESSES
//
public struct Weakness
{
	public THINQGameID	game;
	public RewardRecord	reward;

	public Weakness( THINQGameID id, RewardRecord record )
	{
		game	= id;
		reward	= record;
	}

	/// <summary>
	/// Starts from an Invalid game and a default reward, so an empty or malformed string leaves
	/// that state.
	/// </summary>
	public Weakness( string record )
	{
		game		= THINQGameID.Invalid;
		reward		= new RewardRecord();

		FromString( record );
	}
	
	/// <summary>
	/// Resetting the reward leaves its hole at -1 rather than the 0 that a default struct holds.
	/// </summary>
	public	void	Reset()
	{
		game		= THINQGameID.Invalid;
		reward		= new RewardRecord();
		reward.Reset();
	}

	/// <summary>
	/// Writes the game as its integer id before "=", so id 2 with hole 4 rewarded gives "2=", then
	/// the formatted date, then "_4_1".
	/// </summary>
	public override string ToString ()
	{
		return ( (int)game ).ToString() + "=" + reward.ToString();
	}

	/// <summary>
	/// Needs at least two "=" parts and an integer id, or else game and reward keep their current
	/// values; only the second part is parsed as the reward.
	/// </summary>
	public void	FromString( string record )
	{
		if( !string.IsNullOrEmpty( record ) )
		{
			string[] reclist = record.Split( "=".ToCharArray() );
			
			int gameid;
			if( ( reclist.Length > 1 )
				&& ( int.TryParse( reclist[ 0 ], out gameid ) ) )
			{
				game	= (THINQGameID)gameid;

				reward	= new RewardRecord( reclist[ 1 ] );
			}
		}
	}
}


//
//	REWARD RECORD
//
public struct RewardRecord
{
	public DateTime	date;
	public	int		holeNumber;
	public	bool	didReward;
	
	public RewardRecord( DateTime time, int hole )
	{
		date		= time;
		holeNumber	= hole;
		didReward	= false;
	}

	/// <summary>
	/// Sets date MinValue, hole -1 and no reward before parsing, so an empty string yields the same
	/// record as Reset.
	/// </summary>
	public RewardRecord( string record )
	{
		date		= System.DateTime.MinValue;
		holeNumber	= -1;
		didReward	= false;
		FromString( record );
	}

	public	void	Reset()
	{
		date		= System.DateTime.MinValue;
		holeNumber	= -1;
		didReward	= false;
	}
	
	public override string ToString ()
	{
		// use the underbar as a separator because it is not used for ISO/MySQLDate formats
		// underbar is used in the plist serializer and it freaks if we use the normal
		// slash separator
		return date.ToString( ThinQUtility.MySQLDateFormatString ) + "_" + holeNumber.ToString() + "_" + ( didReward ? "1" : "0" );
	}

	/// <summary>
	/// Needs three "_" parts, and DateTime.Parse throws FormatException on an unreadable date. A
	/// non-numeric hole leaves holeNumber unchanged, and the flag can only be switched on here, so
	/// "0" leaves didReward as it was. For example, a date followed by "_4_1" gives hole 4 and
	/// didReward true.
	/// </summary>
	public void FromString( string record )
	{
		if( !string.IsNullOrEmpty( record ) )
		{
			string[] reclist = record.Split( "_".ToCharArray() );
			if( reclist.Length > 2 )
			{
				date = DateTime.Parse( reclist[ 0 ] );
				int wholeNum = -1;
				if( int.TryParse( reclist[ 1 ], out wholeNum ) )
				{
					holeNumber = wholeNum;
				}
				if( reclist[ 2 ] == "1" )
				{
					didReward = true;
				}
			}
		}
	}
}

public struct	CompetitionDetails
{
	public DateTime	startDate;
	public DateTime endDate;
	public int		numberOfHoles;
	public int		allowedMembershipLevels;
	public bool		registered;
	public string	termsURL;
	public string	prizesURL;
	public string	courseID;

	/// <summary>
	/// A null dictionary throws, and the startDate and endDate values must be strings or the cast
	/// throws. Each missing key clears the validity flag. For example, with no "prizesURL" the
	/// other fields are still filled, but the struct ends with numberOfHoles 0.
	/// </summary>
	public CompetitionDetails( string cID, Dictionary< string, object > competitionSpecifics )
	{
		bool returnedCompetitionDetails = true;

		courseID				= cID;
		startDate				= new DateTime();
		endDate					= new DateTime();
		numberOfHoles			= 0;
		termsURL				= string.Empty;
		prizesURL				= string.Empty;
		registered				= false;
		allowedMembershipLevels	= 0;

		if( competitionSpecifics.ContainsKey( "startDate" ) )
		{
			startDate = DateTime.Parse( (string)competitionSpecifics[ "startDate" ] );
			returnedCompetitionDetails = returnedCompetitionDetails && true;
		}
		else
		{
			returnedCompetitionDetails = false;
		}
		
		if( competitionSpecifics.ContainsKey( "endDate" ) )
		{
			endDate = DateTime.Parse( (string)competitionSpecifics[ "endDate" ] );
			returnedCompetitionDetails = returnedCompetitionDetails && true;
		}
		else
		{
			returnedCompetitionDetails = false;
		}

		if( competitionSpecifics.ContainsKey( "numberOfHoles" ) )
		{
			numberOfHoles = Json.ConvertedJSONValue<int>( competitionSpecifics[ "numberOfHoles" ] );
			returnedCompetitionDetails = returnedCompetitionDetails && true;
		}
		else
		{
			returnedCompetitionDetails = false;
		}

		if( competitionSpecifics.ContainsKey( "termsURL" ) )
		{
			termsURL = Json.ConvertedJSONValue<string>( competitionSpecifics[ "termsURL" ] );
			returnedCompetitionDetails = returnedCompetitionDetails && true;
		}
		else
		{
			returnedCompetitionDetails = false;
		}

		if( competitionSpecifics.ContainsKey( "prizesURL" ) )
		{
			prizesURL = Json.ConvertedJSONValue<string>( competitionSpecifics[ "prizesURL" ] );
			returnedCompetitionDetails = returnedCompetitionDetails && true;
		}
		else
		{
			returnedCompetitionDetails = false;
		}
		
		if( competitionSpecifics.ContainsKey( "registered" ) )
		{
			registered = Json.ConvertedJSONValue<bool>( competitionSpecifics[ "registered" ] );
			returnedCompetitionDetails = returnedCompetitionDetails && true;
		}
		else
		{
			returnedCompetitionDetails = false;
		}

		if( competitionSpecifics.ContainsKey( "allowedMembershipLevels" ) )
		{
			allowedMembershipLevels = Json.ConvertedJSONValue<int>( competitionSpecifics[ "allowedMembershipLevels" ] );
			returnedCompetitionDetails = returnedCompetitionDetails && true;
		}
		else
		{
			returnedCompetitionDetails = false;
		}

		//	if any of the parameters are not returned correctly then
		//	invalidate the whole set of competition details so none
		//	will be displayed
		if( returnedCompetitionDetails == false )
		{
			numberOfHoles = 0;
		}
	}
}

public class CompareCompetitionDetails : IComparer<CompetitionDetails>
{
	public CompareCompetitionDetails()
	{
	}
	
	/// <summary>
	/// Orders by endDate ascending, so the competition ending soonest sorts first.
	/// </summary>
	public int Compare(CompetitionDetails x, CompetitionDetails y)
	{
		return x.endDate.CompareTo( y.endDate );
	}
}
