/*
 * Holds one leaderboard row, built either from ready values or from JSON. The string and
 * dictionary constructors first set every field to a default, with empty strings and id -1.
 * FromJSON deserializes the text into a dictionary and hands it to FromDict, which overwrites only
 * the fields whose keys are present.
 */
using System.Collections.Generic;

using N.PCL;
using N.PCL.Net.Conduit.Managers;
using ObneTix.MiniJSON;

public struct LeaderboardEntry
{
	public string		rank;
	public string 		name;
	public string 		score;
	public int			id;
	public string		imageURL;
	public string 		holesCompleted;

	public LeaderboardEntry(string theName, string theRank, string theScore, int theID) 
	{
		this.rank = theRank;
		this.name = theName;
		this.score = theScore;
		this.id = theID;
		this.imageURL = string.Empty;
		this.holesCompleted = string.Empty;
	}

	public LeaderboardEntry(string theName, string theRank, string theScore, int theID, string theHolesCompleted) 
	{
		this.rank = theRank;
		this.name = theName;
		this.score = theScore;
		this.id = theID;
		this.imageURL = string.Empty;
		this.holesCompleted = theHolesCompleted;
	}

	/// <summary>
	/// A struct constructor must assign every field before it calls an instance method, so the
	/// defaults have to come before FromJSON.
	/// </summary>
	public LeaderboardEntry(string dataJSON)
	{
		this.rank = string.Empty;
		this.name = string.Empty;
		this.score = string.Empty;
		this.id = -1;
		this.imageURL = string.Empty;
		this.holesCompleted = string.Empty;
		FromJSON(dataJSON);
	}

	public LeaderboardEntry(Dictionary<string,object> jsonDict)
	{
		this.rank = string.Empty;
		this.name = string.Empty;
		this.score = string.Empty;
		this.id = -1;
		this.imageURL = string.Empty;
		this.holesCompleted = string.Empty;
		FromDict(jsonDict);
	}

	public void FromJSON(string dataJSON)
	{
		if (!string.IsNullOrEmpty(dataJSON))
		{
			// If the deserialized value is not a dictionary, the as-cast gives null and FromDict
			// keeps the defaults.
			var data = Json.Deserialize(dataJSON) as Dictionary<string,object>;
			FromDict(data);
		}
	}

	public void FromDict(Dictionary<string,object> jsonDict)
	{
		if (jsonDict != null)
		{
			if (jsonDict.ContainsKey("name"))
			{
				this.name = Json.ConvertedJSONValue<string>(jsonDict["name"]);
			}

			if (jsonDict.ContainsKey("rank"))
			{
				this.rank = Json.ConvertedJSONValue<string>(jsonDict["rank"]);
			}

			if (jsonDict.ContainsKey("score"))
			{
				this.score = Json.ConvertedJSONValue<string>(jsonDict["score"]);
			}

			// The id is read from the playerID key and holesCompleted from holes_completed, not
			// from keys that match the field names.
			if (jsonDict.ContainsKey("playerID"))
			{
				this.id = Json.ConvertedJSONValue<int>(jsonDict["playerID"]);
			}

			if (jsonDict.ContainsKey("imageURL"))
			{
				this.imageURL = Json.ConvertedJSONValue<string>(jsonDict["imageURL"]);
			}

			if (jsonDict.ContainsKey("holes_completed"))
			{
				this.holesCompleted = Json.ConvertedJSONValue<string>(jsonDict["holes_completed"]);
			}
		}
	}
}
