/*
 * Holds a rank string and a dictionary of entries for each of seven slots, plus the competition
 * player's details and a walkthrough board. The instance accessor obtains the manager, keeps it
 * across scene loads and calls Init, which allocates the arrays that the populate methods write
 * into. SetLeaderboardString rebuilds every slot from JSON and puts the competition section in
 * slot 0. PopulateWalkthroughGameLeaders replaces slot 0 instead.
 */
using UnityEngine;
using N.PCL;
using N.PCL.Extensions;
using System.Collections.Generic;
using N.PCL.Net.Conduit.Managers;
using ObneTix.MiniJSON;

public class LeaderboardManager : MonoBehaviour 
{
	private static LeaderboardManager 			_instance;
	
	public string								leaderboardJSON = string.Empty;
	public string[]								rank;								//Keep track of the player's rank per-game. Eg: rank[0] = 10; rank[5] = 3.
	public Dictionary<int,LeaderboardEntry>[]	leaderboards;						//Keep track of the high-scores
	
	public LeaderboardEntry						competitionPlayerDetails;
	
	public string								walkthroughRank = string.Empty;
	public Dictionary<int, LeaderboardEntry>	walkthroughGameLeaders = new Dictionary<int, LeaderboardEntry>();
	public bool									walkthroughDataReady;
	
	private bool								initialized = false;
		
	#region Accessors
	
	public static LeaderboardManager instance 
	{
		get 
		{	
			if ( _instance == null ) 
			{
				// SelfInstantiatingSingleton is asked only when Singleton returns null, and the
				// initialized flag keeps Init from running twice.
				_instance = Singleton<LeaderboardManager>.instance;

				if (_instance == null)
				{
					_instance = SelfInstantiatingSingleton<LeaderboardManager>.instance;
				}

				if (_instance != null)
				{
					DontDestroyOnLoad(_instance);

					_instance.Init();
				}
			}
			
			return _instance;
		}
	}
	
	#endregion
	
	#region Setters
	
	public void SetLeaderboardString(string jsonData)
	{
		this.leaderboardJSON = jsonData;
		PopulateTheLeaderboards();
		
	}
	
	#endregion
	
	private void PopulateTheLeaderboards()
	{
		if (string.IsNullOrEmpty(leaderboardJSON))
		{
			return;
		}

		// Every slot is emptied first, because the Add calls below throw on keys left over from
		// the previous load.
		ClearLeaderboards();
		
		var data = Json.Deserialize(leaderboardJSON) as Dictionary<string, object>;

		string aRank = string.Empty;
		string aName = string.Empty;
		string aScore = string.Empty;
		int aID = -1;
		int intKey = 0;
		
		if (data != null)
		{
			foreach(KeyValuePair<string,object> entry in data)
			{
				if (entry.Key == "competitionLeaderboard")
				{
					HandleCompetitionLeaderboardData(entry.Value as Dictionary<string, object>);
					continue;
				}
				else if (entry.Key == "playerDetails")
				{
					competitionPlayerDetails = new LeaderboardEntry(entry.Value as Dictionary<string, object>);
					continue;
				}

				// Any other top-level key is a slot number, and its value must be a dictionary
				// that holds rank and leaderboardEntries; the direct cast throws if it is not.
				foreach(KeyValuePair<string,object> item in ((Dictionary<string,object>)entry.Value))
				{
					if(string.Compare(item.Key,"rank") == 0)
					{							
						int pRank = -1;
						// TryParse leaves 0 on failure, so a non-numeric key maps to slot 0.
						int.TryParse(entry.Key,out pRank);
						rank[pRank] = item.Value.ToString();
					}
					
					if(string.Compare(item.Key,"leaderboardEntries") == 0)
					{
						List<object> entries = (List<object>)item.Value;
						
						for(int j=0;j<entries.Count;j++)
						{
							Dictionary<string,object> dictEntry = (Dictionary<string,object>)entries[j];
							
							// aRank, aName, aID and aScore are declared outside the loops, so a
							// field missing from an entry keeps the value read for the previous
							// entry.
							if (dictEntry.ContainsKey("rank"))
							{
								aRank = dictEntry["rank"].ToString();
							}

							if (dictEntry.ContainsKey("name"))
							{
								aName = dictEntry["name"].ToString();
							}

							if (dictEntry.ContainsKey("id"))
							{
								int.TryParse(dictEntry["id"].ToString(),out aID);
							}

							if (dictEntry.ContainsKey("score"))
							{
								aScore = dictEntry["score"].ToString();
							}
							
							int.TryParse(entry.Key,out intKey);

							this.leaderboards[intKey].Add(j, new LeaderboardEntry(aName, aRank, aScore, aID));
						}
					}
				}
			}			
		}
	}
	
	private void HandleCompetitionLeaderboardData(Dictionary<string,object> leaderboardData)
	{
		if (leaderboardData == null)
		{
			return;
		}

		// Entries are collected unordered first, then placed into slot 0 by rank, so keys 0 to 9
		// hold ranks 1 to 10.
		List<LeaderboardEntry> leaders = new List<LeaderboardEntry>();
		
		//Populate our local copy first
		foreach(KeyValuePair<string,object> entry in leaderboardData)
		{
			LeaderboardEntry le = new LeaderboardEntry(entry.Value as Dictionary<string,object>);
			leaders.Add(le);
		}
		
		//Retro fit the dict to have items in the correct order
		for (int i = 0; i < 10; ++i)
		{
			bool foundLeader = false;
			
			foreach(LeaderboardEntry le in leaders)
			{
				// Ranks are compared as strings, so rank "3" goes to key 2. If no entry has rank
				// 3, key 2 gets a "---" placeholder row with id -1. Entries ranked beyond 10 are
				// dropped.
				if (le.rank == (i+1).ToString())
				{
					leaderboards [0].Add(i, le);
					foundLeader = true;
					break;
				}
			}
			
			if (!foundLeader)
			{
				leaderboards [0].Add(i, new LeaderboardEntry("---", (i+1).ToString(), "--", -1, "--"));
			}
		}
	}
	
	public void PopulateWalkthroughGameLeaders(string jsonData)
	{
		walkthroughDataReady = false;

		var data = new Dictionary<string,object>();
		
		// An empty string or the text "timed out" counts as no data and gives an empty board; a
		// null from Deserialize is handled the same way below.
		if (!string.IsNullOrEmpty(jsonData) && jsonData != "timed out")
		{
			data = Json.Deserialize(jsonData) as Dictionary<string, object>;
		}
		
		string aRank = string.Empty;
		string aName = string.Empty;
		string aScore = string.Empty;

		this.walkthroughGameLeaders.Clear();

		if (data != null && data.Count > 0)
		{
			if (data.ContainsKey("rank"))
			{
				// walkthroughRank changes only when the rank key exists; otherwise it keeps the
				// previous rank.
				this.walkthroughRank = data["rank"] != null ? data["rank"].ToString() : null;
			}
			
			if (data.ContainsKey("leaderboardEntries"))
			{
				List<object> entries = (List<object>) data["leaderboardEntries"];
				
				for(int j=0;j<entries.Count;j++)
				{
					Dictionary<string,object> dictEntry = (Dictionary<string,object>)entries[j];
					
					if (dictEntry.ContainsKey("rank"))
					{
						aRank = dictEntry["rank"].ToString();
					}

					if (dictEntry.ContainsKey("name"))
					{
						aName = dictEntry["name"].ToString();
					}

					if (dictEntry.ContainsKey("score"))
					{
						aScore = dictEntry["score"].ToString();
					}

					this.walkthroughGameLeaders.Add(j, new LeaderboardEntry(aName, aRank, aScore, -2));
				}
			}
		}

		// Slot 0 now refers to the walkthroughGameLeaders dictionary itself, so a later
		// ClearLeaderboards or the Clear call above empties both at once.
		this.leaderboards[0] = this.walkthroughGameLeaders;
		this.rank[0] = this.walkthroughRank;
		walkthroughDataReady = true;
	}
		
	public void Init()
	{
		if (!initialized)
		{
			// Seven slots are allocated, so slot keys from the JSON must lie between 0 and 6.
			rank = new string[7];
			leaderboards = new Dictionary<int, LeaderboardEntry>[7];
			
			for (int i = 0; i < leaderboards.Length; ++i)
			{
				leaderboards[i] = new Dictionary<int, LeaderboardEntry>();
			}

			initialized = true;
		}
	}

	private void ClearLeaderboards()
	{
		for (int i = 0; i < leaderboards.Length; ++i)
		{
			leaderboards[i].Clear();
		}
	}
}
