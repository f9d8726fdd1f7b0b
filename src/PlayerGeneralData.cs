/*
 * Holds the player's account data and moves it between the member fields and JSON whose keys are
 * the member names. FromJSON parses the text and passes the result to FromDict, which fills each
 * member through Read. Read changes a member only when its key is present with a non-null value,
 * so FromDict merges a partial reply onto the values already held instead of resetting the rest.
 * ToJSON writes all 28 members under the same keys, so its output read back through FromJSON
 * restores every member.
 */
using System;
using System.Collections.Generic;
using ObneTix.MiniJSON;

/// <summary>
/// The player's account data as the sync reply's "playerData" carries it; the keys are the member
/// names. A copy is kept as JSON in PlayerPrefs "player&lt;pid&gt;".
/// </summary>
public class PlayerGeneralData
{
	public int		playerID;
	public string	playerName = string.Empty;
	public string	membershipLevel = string.Empty;		// "standard" is a premium account
	/// <summary>
	/// For example, a value of 5 (0x01 | 0x04) means the AT and SY games have been finished today,
	/// by the bit meanings listed beside this field.
	/// </summary>
	public int		dailyTrainingSummary;				// today's finished games: 0x01 AT, 0x02 AW, 0x04 SY, 0x08 IN, 0x10 AD
	public float	handiQap;
	public int		handiQapProgress;
	public int		experience;
	public string	lastSyncDate = string.Empty;		// in ThinQUtility.MySQLDateFormatString

	public float	AwarenessQScore;
	public int		AwarenessQScoreProgress;
	public float	AwarenessLeaderboardScore;
	public int		AwarenessLeaderboardProgress;

	public float	AttentionQScore;
	public int		AttentionQScoreProgress;
	public float	AttentionLeaderboardScore;
	public int		AttentionLeaderboardProgress;

	public float	SynchronicityQScore;
	public int		SynchronicityQScoreProgress;
	public float	SynchronicityLeaderboardScore;
	public int		SynchronicityLeaderboardProgress;

	public float	IntentionQScore;
	public int		IntentionQScoreProgress;
	public float	IntentionLeaderboardScore;
	public int		IntentionLeaderboardProgress;

	public float	AdaptabilityQScore;
	public int		AdaptabilityQScoreProgress;
	public float	AdaptabilityLeaderboardScore;
	public int		AdaptabilityLeaderboardProgress;

	/// <summary>
	/// An empty string changes nothing.
	/// </summary>
	public void FromJSON( string json )
	{
		// A null string is skipped here along with an empty one, since IsNullOrEmpty covers both.
		if( !string.IsNullOrEmpty( json ) )
		{
			// If the parsed result is not a Dictionary<string, object>, the as cast makes it null,
			// and FromDict then returns without changing any member.
			FromDict( Json.Deserialize( json ) as Dictionary<string, object> );
		}
	}

	/// <summary>
	/// Sets only the members whose keys are present; a null value is skipped.
	/// </summary>
	public void FromDict( Dictionary<string, object> dict )
	{
		if( dict == null )
		{
			return;
		}

		// Each key string here must match the one ToJSON writes for the same member. If the two
		// differ, a saved copy no longer restores that member and it keeps its earlier value.
		Read( dict, "playerID", ref playerID );
		Read( dict, "playerName", ref playerName );
		Read( dict, "membershipLevel", ref membershipLevel );
		Read( dict, "dailyTrainingSummary", ref dailyTrainingSummary );
		Read( dict, "handiQap", ref handiQap );
		Read( dict, "handiQapProgress", ref handiQapProgress );
		Read( dict, "experience", ref experience );
		Read( dict, "lastSyncDate", ref lastSyncDate );

		Read( dict, "AwarenessQScore", ref AwarenessQScore );
		Read( dict, "AwarenessQScoreProgress", ref AwarenessQScoreProgress );
		Read( dict, "AwarenessLeaderboardScore", ref AwarenessLeaderboardScore );
		Read( dict, "AwarenessLeaderboardProgress", ref AwarenessLeaderboardProgress );

		Read( dict, "AttentionQScore", ref AttentionQScore );
		Read( dict, "AttentionQScoreProgress", ref AttentionQScoreProgress );
		Read( dict, "AttentionLeaderboardScore", ref AttentionLeaderboardScore );
		Read( dict, "AttentionLeaderboardProgress", ref AttentionLeaderboardProgress );

		Read( dict, "SynchronicityQScore", ref SynchronicityQScore );
		Read( dict, "SynchronicityQScoreProgress", ref SynchronicityQScoreProgress );
		Read( dict, "SynchronicityLeaderboardScore", ref SynchronicityLeaderboardScore );
		Read( dict, "SynchronicityLeaderboardProgress", ref SynchronicityLeaderboardProgress );

		Read( dict, "IntentionQScore", ref IntentionQScore );
		Read( dict, "IntentionQScoreProgress", ref IntentionQScoreProgress );
		Read( dict, "IntentionLeaderboardScore", ref IntentionLeaderboardScore );
		Read( dict, "IntentionLeaderboardProgress", ref IntentionLeaderboardProgress );

		Read( dict, "AdaptabilityQScore", ref AdaptabilityQScore );
		Read( dict, "AdaptabilityQScoreProgress", ref AdaptabilityQScoreProgress );
		Read( dict, "AdaptabilityLeaderboardScore", ref AdaptabilityLeaderboardScore );
		Read( dict, "AdaptabilityLeaderboardProgress", ref AdaptabilityLeaderboardProgress );
	}

	public string ToJSON()
	{
		// Every member goes into the dictionary, even when it is zero or an empty string, so the
		// JSON always carries all 28 keys.
		Dictionary<string, object> dict = new Dictionary<string, object>();

		dict[ "playerID" ]							= playerID;
		dict[ "playerName" ]						= playerName;
		dict[ "membershipLevel" ]					= membershipLevel;
		dict[ "dailyTrainingSummary" ]				= dailyTrainingSummary;
		dict[ "handiQap" ]							= handiQap;
		dict[ "handiQapProgress" ]					= handiQapProgress;
		dict[ "experience" ]						= experience;
		dict[ "lastSyncDate" ]						= lastSyncDate;

		dict[ "AwarenessQScore" ]					= AwarenessQScore;
		dict[ "AwarenessQScoreProgress" ]			= AwarenessQScoreProgress;
		dict[ "AwarenessLeaderboardScore" ]			= AwarenessLeaderboardScore;
		dict[ "AwarenessLeaderboardProgress" ]		= AwarenessLeaderboardProgress;

		dict[ "AttentionQScore" ]					= AttentionQScore;
		dict[ "AttentionQScoreProgress" ]			= AttentionQScoreProgress;
		dict[ "AttentionLeaderboardScore" ]			= AttentionLeaderboardScore;
		dict[ "AttentionLeaderboardProgress" ]		= AttentionLeaderboardProgress;

		dict[ "SynchronicityQScore" ]				= SynchronicityQScore;
		dict[ "SynchronicityQScoreProgress" ]		= SynchronicityQScoreProgress;
		dict[ "SynchronicityLeaderboardScore" ]		= SynchronicityLeaderboardScore;
		dict[ "SynchronicityLeaderboardProgress" ]	= SynchronicityLeaderboardProgress;

		dict[ "IntentionQScore" ]					= IntentionQScore;
		dict[ "IntentionQScoreProgress" ]			= IntentionQScoreProgress;
		dict[ "IntentionLeaderboardScore" ]			= IntentionLeaderboardScore;
		dict[ "IntentionLeaderboardProgress" ]		= IntentionLeaderboardProgress;

		dict[ "AdaptabilityQScore" ]				= AdaptabilityQScore;
		dict[ "AdaptabilityQScoreProgress" ]		= AdaptabilityQScoreProgress;
		dict[ "AdaptabilityLeaderboardScore" ]		= AdaptabilityLeaderboardScore;
		dict[ "AdaptabilityLeaderboardProgress" ]	= AdaptabilityLeaderboardProgress;

		// The result is the text that FromJSON reads back, since both sides use the same key for
		// each member.
		return Json.Serialize( dict );
	}

	/// <summary>
	/// Assigning through ref lets a single generic helper set members of type int, float or string.
	/// T is inferred from the member passed in.
	/// </summary>
	private static void Read<T>( Dictionary<string, object> dict, string key, ref T member )
	{
		// A key that is present but holds null is treated like a missing key. The member keeps its
		// current value instead of being set to its default.
		if( dict.ContainsKey( key ) && dict[ key ] != null )
		{
			// The parsed value can have a different type from the member, so it is turned into T
			// before it is assigned.
			member = Json.ConvertedJSONValue<T>( dict[ key ] );
		}
	}
}
