/*
 * Debug screen of IMGUI buttons that post hand-built forms to development and production server
 * scripts and log the replies. Every request shares one headers dictionary carrying a Basic
 * Authorization header built in Start, and the postData field, which each button overwrites before
 * starting its request. Game data is sent as base64 of the record's JSON, using fixed test player
 * IDs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObneTix;
using System;

public class TestSyncAboutIt : MonoBehaviour
{
	string testURL = "http://www.dev-service.example/ancillary/SyncAboutIt.php";
	string testWriteURL = "http://www.dev-service.example/ancillary/WriteGameData.php";
	string testProdURL = "https://www.sync-service.example/ancillary/SyncAboutIt.php";
	string testProdLeaderboardURL = "https://www.sync-service.example/ancillary/GetLeaderboards.php";
	byte[] postData;
	Dictionary<string, string> headers = new Dictionary<string,string>();

	string BasicHTTPAuthUser = "<AUTH_USER>";
	string BasicHTTPAuthPass = "<AUTH_PASSWORD>";
	string HeaderAuth = string.Empty;

	float buttonHeight = 100f;
	float buttonTop = 0;
	
	/// <summary>
	/// Assumes the reply is base64; a plain-text reply makes FromBase64String throw after the raw
	/// text has been logged.
	/// </summary>
	public void EchoWebResults(string results)
	{
		Debug.Log(results);
		Debug.Log (System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(results)));
	}
	public void DisplayLeaderboards(string results)
	{
		Debug.Log(results);
	}

	void Start()
	{
		// This declares a local, so the HeaderAuth field keeps its initial value and only the
		// headers dictionary receives the header.
		string HeaderAuth = "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(BasicHTTPAuthUser + ":" + BasicHTTPAuthPass));

		headers.Add("Authorization", HeaderAuth);
	}

	/// <summary>
	/// Builds a score record for the given game, deriving the course from the game ID and stamping
	/// it with the current time and the individual-game XP value.
	/// </summary>
	ThinQGameScoreRecord CreateArbitraryGameScoreRecord(OBROVIOGameID gid, int pid, GameMode gmid, int holeNum, float scr, int trophies)
	{
		var rec = new ThinQGameScoreRecord();

		rec.playerID = pid;
		rec.courseID = ThinQUtility.GetCourseIDFromGameID(gid);
		rec.gameID = gid;
		rec.gameMode = gmid;
		rec.holeNumber = holeNum;
		rec.gameHoleNumber = holeNum; // using the end test value - doesn't matter here
		rec.score = scr;
		rec.trophyCount = trophies;
		rec.timestamp = DateTime.Now.ToString(ThinQUtility.MySQLDateFormatString);
		rec.experience = XPValues.individualGame;
		
		return rec;
	}

	/// <summary>
	/// Sends 25 records, game IDs 1 to 5 times holes 1 to 5, all for player 50; yielding on each
	/// request makes them run one after another.
	/// </summary>
	IEnumerator PopulateRiddler()
	{
		for(int gid = 1; gid < 6; ++gid)
		{
			for(int hnum = 1; hnum < 0x06; ++hnum)
			{
				var testGame = CreateArbitraryGameScoreRecord((OBROVIOGameID)gid, 50, GameMode.Freestyle, hnum, 80f, 3);
			
				string gameDataString = testGame.ToJSON();
				WWWForm newForm = new WWWForm();
				newForm.AddField("playerID", 50);
				newForm.AddField("gameData", Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(gameDataString)));
				postData = newForm.data;
				
				yield return StartCoroutine(ObneTix.Util.DoWWWRequest(testWriteURL, postData, headers, EchoWebResults, null, 20f));
			}
		}
	}

	void OnGUI()
	{
		// Buttons sit on a 100-pixel grid: columns at x 0, 100 and 200, rows at buttonTop plus a
		// multiple of buttonHeight.
		if(GUI.Button(new Rect(0, buttonTop, 100, 100), "Authenticate"))
		{
			WWWForm newForm = new WWWForm();
			newForm.AddField("username", "unittest");
			newForm.AddField("password", "<TEST_PASSWORD>");
			postData = newForm.data;

			StartCoroutine(ObneTix.Util.DoWWWRequest(testURL, postData, headers, EchoWebResults, null, 20f));
		}

		if(GUI.Button(new Rect(100, buttonTop, 100, 100), "Send Game Data"))
		{
			// Single record: Adaptability, hole 5, score 80, 3 trophies; its JSON is logged before
			// being encoded.
			var testGame = CreateArbitraryGameScoreRecord(OBROVIOGameID.Adaptability, 50, GameMode.Freestyle, 5, 80, 3);

			string gameDataString = testGame.ToJSON();
			Debug.Log (gameDataString);
			WWWForm newForm = new WWWForm();
			newForm.AddField("playerID", 50);
			newForm.AddField("gameData", Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(gameDataString)));
			postData = newForm.data;
			
			StartCoroutine(ObneTix.Util.DoWWWRequest(testWriteURL, postData, headers, EchoWebResults, null, 20f));
		}

		if(GUI.Button(new Rect(200, buttonTop, 100, 100), "Riddle THIS"))
		{
			StartCoroutine(PopulateRiddler());
		}

		if(GUI.Button(new Rect(0, buttonTop + 1 * buttonHeight, 100, 100), "Sync"))
		{
			WWWForm newForm = new WWWForm();
			newForm.AddField("playerID", 50);
			// Sends today's date without a time, the same form ServerDataHandler uses for its data
			// sync.
			newForm.AddField("timestamp", DateTime.Now.Date.ToString(ThinQUtility.MySQLDateFormatString));
			postData = newForm.data;
			
			StartCoroutine(ObneTix.Util.DoWWWRequest(testURL, postData, headers, EchoWebResults, null, 20f));
		}

		if(GUI.Button(new Rect(0, buttonTop + 2 * buttonHeight, 100, 100), "Prod Auth"))
		{
			Debug.Log("here");
			WWWForm newForm = new WWWForm();
			newForm.AddField("username", "produser");
			newForm.AddField("password", "<PROD_TEST_PASSWORD>");
			postData = newForm.data;
			
			StartCoroutine(ObneTix.Util.DoWWWRequest(testProdURL, postData, headers, EchoWebResults, null, 20f));
		}

		if(GUI.Button(new Rect(0, buttonTop + 3 * buttonHeight, 100, 100), "Prod Sync"))
		{
			WWWForm newForm = new WWWForm();
			newForm.AddField("playerID", 3);
			newForm.AddField("timestamp", DateTime.Now.Date.ToString(ThinQUtility.MySQLDateFormatString));
			postData = newForm.data;
			
			StartCoroutine(ObneTix.Util.DoWWWRequest(testProdURL, postData, headers, EchoWebResults, null, 20f));
		}

		if(GUI.Button(new Rect(100, buttonTop + 2 * buttonHeight, 100, 100), "Leaderboard Data"))
		{
			Debug.Log("here");
			WWWForm newForm = new WWWForm();
			newForm.AddField("playerID", 3);
			postData = newForm.data;
			
			// The leaderboard reply is logged as received, without base64 decoding.
			StartCoroutine(ObneTix.Util.DoWWWRequest(testProdLeaderboardURL, postData, headers, DisplayLeaderboards, null, 20f));
		}
	}
}
