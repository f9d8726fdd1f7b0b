/*
 * Per-hole progress record carried through MiniJSON. The dictionary and JSON constructors start
 * locked, not completed, with zero score, then FromDict overwrites only the keys present. FromDict
 * also accepts older data, turning game names into ids and reading a "passed" flag. ToJSON writes
 * the current field names, and CompareHoleProgress orders records by hole number.
 */
using System;
using System.Collections.Generic;
using ObneTix.MiniJSON;

//
//	HoleProgress Data Structure
//
public class HoleProgress
{
	public int				holeNumber;
	public int				gameHoleNumber;
	public int				trophyCount;
	public THINQGameID		game;
	public bool				locked;
	public	bool			completed;
	public float			score;
	public string			courseID;
	
	public HoleProgress(	int holeNum,
	                     	THINQGameID gameID,
	                     	int trophies,
	                     	float myScore,
	                     	bool isLocked,
	                     	bool complete,
	                     	string course )
	{
		holeNumber		= holeNum;
		gameHoleNumber	= holeNum;
		game			= gameID;
		trophyCount		= trophies;
		score			= myScore;
		locked			= isLocked;
		completed		= complete;
		courseID		= course;
	}
	
	public HoleProgress( Dictionary< string, object > dict )
	{
		holeNumber		= 0;
		gameHoleNumber	= 0;
		game			= THINQGameID.Invalid;
		trophyCount		= 0;
		score			= 0;
		locked			= true;
		completed		= false;
		courseID		= string.Empty;

		FromDict( dict );
	}

	/// <summary>
	/// Hole number and course come from the arguments and stay unless the JSON holds those keys.
	/// </summary>
	public HoleProgress( string cID, int holeNum, string json )
	{
		holeNumber		= holeNum;
		gameHoleNumber	= holeNum;
		game			= THINQGameID.Invalid;
		trophyCount		= 0;
		score			= 0;
		locked			= true;
		completed		= false;
		courseID		= cID;

		FromJSON( json );
	}
	
	public	void	FromJSON( string json )
	{
		if( !string.IsNullOrEmpty( json ) )
		{
			Dictionary< string, object > dict;
			// JSON that does not decode to an object gives null, which FromDict ignores.
			dict					= Json.Deserialize( json ) as Dictionary<string, object>;
			FromDict( dict );
		}
	}
	
	public	void	FromDict( Dictionary< string, object > dict )
	{
		if( dict != null )
		{
			if( dict.ContainsKey( "holeNumber" ) )
			{
				holeNumber		= Json.ConvertedJSONValue<int>( dict[ "holeNumber" ] );
			}
			if( dict.ContainsKey( "gameID" ) )
			{
				//	convert entries that hold the game name instead of its id
				if( dict[ "gameID" ].ToString().Length > 1 )
				{
					// Any text longer than one character counts as a name, such as "Attention",
					// and is replaced with its id in the dictionary itself; a single digit such as
					// "3" passes through unchanged.
					dict[ "gameID" ] = (int)ThinQUtility.GetGameIDFromName( dict[ "gameID" ].ToString() );
				}
				
				game				= (THINQGameID)Json.ConvertedJSONValue<int>( dict[ "gameID" ] );
			}
			if( dict.ContainsKey( "trophyCount" ) )
			{
				trophyCount		= Json.ConvertedJSONValue<int>( dict[ "trophyCount" ] );
			}
			if( dict.ContainsKey( "score" ) )
			{
				score			= Json.ConvertedJSONValue<float>( dict[ "score" ] );
			}
			if( dict.ContainsKey( "passed" ) )
			{
				// "passed" sets completed and sets locked to its opposite; a "completed" key, read
				// next, overrides completed.
				locked			= !Json.ConvertedJSONValue<bool>( dict[ "passed" ] );		// legacy
				completed		= Json.ConvertedJSONValue<bool>( dict[ "passed" ] );
			}
			if( dict.ContainsKey( "completed" ) )
			{
				completed		= Json.ConvertedJSONValue<bool>( dict[ "completed" ] );
			}
			if( dict.ContainsKey( "courseID" ) )
			{
				courseID		= Json.ConvertedJSONValue<string>( dict[ "courseID" ] );
			}
			if( dict.ContainsKey( "gameHoleNumber" ) )
			{
				gameHoleNumber	= Json.ConvertedJSONValue<int>( dict[ "gameHoleNumber" ] );
			}
		}
	}
	
	public	string	ToJSON()
	{
		Dictionary< string, object >	dict = new Dictionary<string, object>();
		
		dict[ "courseID" ]			= courseID;
		dict[ "gameID" ]			= game;
		dict[ "holeNumber" ]		= holeNumber;
		dict[ "gameHoleNumber" ]	= gameHoleNumber;
		dict[ "trophyCount" ]		= trophyCount;
		dict[ "score" ]				= score;
		// FromDict reads no "locked" key, so JSON written here loads with locked at the
		// constructor default of true.
		dict[ "locked" ]			= locked;
		dict[ "completed" ]			= completed;				// legacy value is "passed"
		
		return Json.Serialize(  dict );
	}
}

public class CompareHoleProgress : IComparer<HoleProgress>
{
	public CompareHoleProgress()
	{
	}
	
	/// <summary>
	/// Sorts ascending by holeNumber; if either side is null, the two count as equal.
	/// </summary>
	public int Compare(HoleProgress x, HoleProgress y)
	{
		if( ( x != null ) && ( y != null ) )
		{
			return x.holeNumber.CompareTo( y.holeNumber );
		}
		return 0;
	}
}
