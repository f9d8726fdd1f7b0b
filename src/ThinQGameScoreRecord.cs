using System;
using System.Collections.Generic;
using ObneTix.MiniJSON;

/// <summary>
/// The result of one played hole, as the game managers fill it at the end of a game. Its base64
/// form is what waits in PlayerPrefs ("SGS_&lt;pid&gt;_&lt;n&gt;") and is posted to the server as
/// gameData.
/// </summary>
public class ThinQGameScoreRecord
{
	public int				playerID;
	public string			courseID = string.Empty;
	public THINQGameID		gameID = THINQGameID.Invalid;
	public GameMode			gameMode = GameMode.Invalid;
	public int				holeNumber;
	public int				gameHoleNumber;
	public float			score;
	public int				trophyCount;
	public int				experience;
	public DateTime			DatePlayed = DateTime.Now;

	/// <summary>
	/// DatePlayed in the MySQL date format. Setting it throws FormatException for text in any
	/// other format.
	/// </summary>
	public string timestamp
	{
		get
		{
			return DatePlayed.ToString( ThinQUtility.MySQLDateFormatString );
		}
		set
		{
			DatePlayed = DateTime.ParseExact( value, ThinQUtility.MySQLDateFormatString, null );
		}
	}

	public void Reset()
	{
		playerID		= 0;
		courseID		= string.Empty;
		gameID			= THINQGameID.Invalid;
		gameMode		= GameMode.Invalid;
		holeNumber		= 0;
		gameHoleNumber	= 0;
		score			= 0;
		trophyCount		= 0;
		experience		= 0;
		DatePlayed		= DateTime.Now;
	}

	/// <summary>
	/// Sets only the fields whose keys the string holds, so a reused record keeps the others.
	/// gameID and gameMode may be written as numbers or as names.
	/// </summary>
	public void FromJSON( string json )
	{
		Dictionary<string, object> dict = Json.Deserialize( json ) as Dictionary<string, object>;
		if( dict == null )
		{
			return;
		}

		if( dict.ContainsKey( "playerID" ) )		playerID		= Json.ConvertedJSONValue<int>( dict[ "playerID" ] );
		if( dict.ContainsKey( "courseID" ) )		courseID		= Json.ConvertedJSONValue<string>( dict[ "courseID" ] );
		if( dict.ContainsKey( "gameID" ) )			gameID			= (THINQGameID)Enum.Parse( typeof( THINQGameID ), dict[ "gameID" ].ToString() );
		if( dict.ContainsKey( "gameMode" ) )		gameMode		= (GameMode)Enum.Parse( typeof( GameMode ), dict[ "gameMode" ].ToString() );
		if( dict.ContainsKey( "holeNumber" ) )		holeNumber		= Json.ConvertedJSONValue<int>( dict[ "holeNumber" ] );
		if( dict.ContainsKey( "gameHoleNumber" ) )	gameHoleNumber	= Json.ConvertedJSONValue<int>( dict[ "gameHoleNumber" ] );
		if( dict.ContainsKey( "score" ) )			score			= Json.ConvertedJSONValue<float>( dict[ "score" ] );
		if( dict.ContainsKey( "trophyCount" ) )		trophyCount		= Json.ConvertedJSONValue<int>( dict[ "trophyCount" ] );
		if( dict.ContainsKey( "experience" ) )		experience		= Json.ConvertedJSONValue<int>( dict[ "experience" ] );
		if( dict.ContainsKey( "timestamp" ) )		timestamp		= Json.ConvertedJSONValue<string>( dict[ "timestamp" ] );
	}

	/// <summary>
	/// The enums are written as their numbers.
	/// </summary>
	public string ToJSON()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();

		dict[ "playerID" ]			= playerID;
		dict[ "courseID" ]			= courseID;
		dict[ "gameID" ]			= (int)gameID;
		dict[ "gameMode" ]			= (int)gameMode;
		dict[ "holeNumber" ]		= holeNumber;
		dict[ "gameHoleNumber" ]	= gameHoleNumber;
		dict[ "score" ]				= score;
		dict[ "trophyCount" ]		= trophyCount;
		dict[ "timestamp" ]			= timestamp;
		dict[ "experience" ]		= experience;

		return Json.Serialize( dict );
	}

	/// <summary>
	/// Base64 of the UTF-8 JSON: the string queued in PlayerPrefs and posted as gameData.
	/// </summary>
	public string ToBase64()
	{
		return Convert.ToBase64String( System.Text.Encoding.UTF8.GetBytes( ToJSON() ) );
	}
}
