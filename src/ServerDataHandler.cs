/*
 * Talks to the sync server over HTTP: uploads locally queued game results, pulls player, settings,
 * course, score-component and competition data, and registers the player for competitions. Public
 * entry points build a string form dictionary and start a coroutine on the MonoBehaviour given to
 * the constructor, because this plain class cannot run coroutines itself. SyncServer by player ID
 * first uploads queued games and then requests data; the base64 JSON reply is decoded and each
 * top-level section goes to its handler, which writes into GameSaveableData, GameManager or
 * SubscriptionManager. Outcomes reach callers only through successCallback and errorCallback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using ObneTix;
using ObneTix.MiniJSON;

public class ServerDataHandler
{
	public const string BASEURL = "www.sync-service.example";
	public const string SECUREURLPREFIX = "https://";
    
    /// <summary>
    /// Host for every coroutine started here; Unity stops those coroutines if the host's GameObject
    /// is deactivated or destroyed.
    /// </summary>
    private MonoBehaviour runner;

	/// <summary>
	/// Fired after a full data sync has been applied and saved, and after an accepted competition
	/// registration; errorCallback receives the message for the same two operations.
	/// </summary>
	public Action successCallback;
	public Action<string> errorCallback;
    /// <summary>
    /// Timeout used for uploads and registration; the data sync request passes a fixed 20 instead.
    /// </summary>
    public float requestTimeout = 15;

    private string basicHTTPAuthUser = "<AUTH_USER>";
    private string basicHTTPAuthPass = "<AUTH_PASSWORD>";
    private string sendGameDataURL = "https://www.sync-service.example/ancillary/WriteGameData.php";
    private string getDataURL = "https://www.sync-service.example/ancillary/SyncAboutIt.php";
    private string registerForCompetitionURl = "https://www.sync-service.example/ancillary/RegisterForCompetition.php";


    public ServerDataHandler(MonoBehaviour coroutineRunner)
    {
        runner = coroutineRunner;
    }

    /// <summary>
    /// Used when the player ID is already known; the true flag makes DoServerSync send queued game
    /// results before asking for data.
    /// </summary>
    public void SyncServer(int pid)
    {
        var postData = new Dictionary<string, string>();
        postData["playerID"] = pid.ToString();

        runner.StartCoroutine(DoServerSync(postData, true));
    }

    /// <summary>
    /// Login path: sends the credentials and skips the upload step.
    /// </summary>
    public void SyncServer(string uname, string pass)
    {
        var postData = new Dictionary<string, string>();
        postData["username"] = uname;
        postData["password"] = pass;

        runner.StartCoroutine(DoServerSync(postData, false));
    }

    /// <summary>
    /// Runs the upload to completion before the data request. The same dictionary is passed on, so
    /// after an upload it still holds whatever gameData entry the upload set last, plus the
    /// timestamp added below.
    /// </summary>
    private IEnumerator DoServerSync(Dictionary<string, string> postData, bool upload = false)
    {
        if (upload)
        {
            yield return runner.StartCoroutine(DoGameScoreSync(postData));
        }

        // DateTime.Now.Date drops the time of day, so every sync on the same local day sends the
        // same value.
        postData["timestamp"] = DateTime.Now.Date.ToString(ThinQUtility.MySQLDateFormatString);

        // The reply arrives later through ServerSyncSuccess or ServerSyncError; this coroutine
        // does not wait on it.
        ObneTix.Util.WWWRequest(runner, getDataURL, basicHTTPAuthUser, basicHTTPAuthPass, postData, ServerSyncSuccess, ServerSyncError, 20);
    }

    /// <summary>
    /// An empty reply is dropped silently and neither callback fires. A reply containing ".php" is
    /// reported as an error with its raw text instead of being decoded.
    /// </summary>
    private void ServerSyncSuccess(string dataString)
    {
        if (!string.IsNullOrEmpty(dataString))
        {
            if (dataString.Contains(".php"))
            {
                ServerSyncError(dataString);
            }
            else
            {
                DecodeDataString(dataString);
            }
        }
    }

    /// <summary>
    /// Expects base64 text whose UTF-8 decoding is a JSON object with a boolean success key. A
    /// length not divisible by 4 is rejected before decoding; other malformed base64 makes
    /// FromBase64String throw, and there is no catch in this method.
    /// </summary>
    private void DecodeDataString(string dataString)
    {
        // We need to decode this string from base64
        string retString = string.Empty;

        if (!string.IsNullOrEmpty(dataString) && dataString.Length % 4 == 0)
        {
            byte[] decodedBytes = Convert.FromBase64String(dataString);
            retString = System.Text.Encoding.UTF8.GetString(decodedBytes);

            // If decoding yields an empty string, the method returns without calling either
            // callback.
            if (!string.IsNullOrEmpty(retString))
            {
                var dict = Json.Deserialize(retString) as Dictionary<string, object>;
                
                if (dict != null)
                {
                    bool success = false;
                    string errorMessage = string.Empty;

                    // A missing success key counts as failure. The value is unboxed straight to
                    // bool, so it must already be a JSON boolean.
                    if (dict != null && dict.ContainsKey("success"))
                    {
                        success = (bool)dict["success"];
                    }

                    if (success)
                    {
                        // Sections are applied in the dictionary's enumeration order and unknown
                        // keys, including success itself, are skipped. The first handler that
                        // returns false reports its error and returns, so later sections are not
                        // applied and nothing is saved, though sections already applied stay in
                        // memory.
                        foreach (var pair in dict)
                        {
                            if (pair.Key.Equals("playerData"))
                            {
                                if (!HandlePlayerData(pair.Value as Dictionary<string, object>))
                                {
                                    ServerSyncError("Player data failure.");
                                    return;
                                }
                            }
                            else if (pair.Key.Equals("miscSettings"))
                            {
                                if (!HandleMiscData(pair.Value as Dictionary<string, object>))
                                {
                                    ServerSyncError("Misc data failure.");
                                    return;
                                }
                            }
							else if(pair.Key.Equals("courseData"))
							{
								if(!HandleCourseData(pair.Value as Dictionary<string, object>))
								{
									ServerSyncError("Course data failure.");
									return;
								}
							}
							else if(pair.Key.Equals("qScoreComponents"))
							{
								if(!HandleQScoreComponentData(pair.Value as Dictionary<string, object>))
								{
									ServerSyncError("QScore Component data failure.");
									return;
								}
							}
							else if(pair.Key.Equals("competitions"))
							{
								if(!HandleCompetitionData(pair.Value as Dictionary<string, object>))
								{
									ServerSyncError("Competition data failure.");
									return;
								}
							}
                        }

                        // Persists everything the handlers wrote, once, only after every section
                        // succeeded.
                        GameSaveableData.instance.Save();

                        if (successCallback != null)
                        {
                            successCallback();
                        }
                    }
                    else
                    {
                        // find the error message in the dictionary and set it.
                        foreach (var pair in dict)
                        {
                            // Error replies carry nested objects with an errorString; the reported
                            // message comes from the last such object enumerated, prefixed by its
                            // key, e.g. "playerData : <text>". With none found, an empty message
                            // is reported.
                            var obj = pair.Value as Dictionary<string, object>;

                            if (obj != null)
                            {
                                if (obj.ContainsKey("errorString"))
                                {
                                    errorMessage = pair.Key + " : " + (string)obj["errorString"];
                                }
                            }
                        }

                        ServerSyncError(errorMessage);
                    }
                }
                else
                {
                    ServerSyncError("Invalid Response :: " + retString);
                }
            }
        }
        else
        {
            ServerSyncError("Invalid Response :: " + dataString);
        }
    }

    /// <summary>
    /// Single exit for every sync failure: logs the text and forwards it to errorCallback when one
    /// is set.
    /// </summary>
    private void ServerSyncError(string error)
    {
        Debug.Log("ServerSyncError: " + error);
        if (errorCallback != null)
        {
            errorCallback(error);
        }
    }

    /// <summary>
    /// Uploads queued games without the follow-up data request; no callback reports the outcome.
    /// </summary>
    public void UploadGameScores(int pid)
    {
        var postData = new Dictionary<string, string>();
        postData["playerID"] = pid.ToString();

        runner.StartCoroutine(DoGameScoreSync(postData));
    }

    /// <summary>
    /// Sends each queued game string one at a time, waiting for each reply. After the first failure
    /// no further requests are made; that game and every later one are kept for the next attempt.
    /// After each success the stored queue is rewritten to hold only the unsent games, so progress
    /// survives if the coroutine is stopped. Example: queue [a, b, c]; a succeeds and storage
    /// becomes [b, c]; b fails, c is skipped, and the final write stores [b, c].
    /// </summary>
    private IEnumerator DoGameScoreSync(Dictionary<string, string> postData)
    {
        // Yield once to ensure that the other tasks are executed first.
        yield return null;

        if (GameSaveableData.instance.CountSavedGameStrings() > 0)
        {
            List<string> gameStrings = GameSaveableData.instance.ReadSaveGameStringsFromPrefs();
            List<string> failed = new List<string>();

            bool hasFailed = false;
            bool working = false;
            bool success = false;

            // Try sending all of the games
            for (int i = 0; i < gameStrings.Count; ++i)
            {
                var gameString = gameStrings[i];
                postData["gameData"] = gameString;

                working = true;
                // Reset per game, so once hasFailed is set every later game lands in failed
                // without a request.
                success = false;

                if (!hasFailed)
                {
                    // Both callbacks clear working; only a reply that HandleSentDataReturn accepts
                    // sets success, so a transport error and a server-side rejection are treated
                    // alike.
                    ObneTix.Util.WWWRequest(runner, sendGameDataURL, basicHTTPAuthUser, basicHTTPAuthPass, postData,
                                        (string ret) =>
                                        {
                                            working = false;

                                            if (HandleSentDataReturn(ret))
                                            {
                                                success = true;
                                            }
                                        },
                                        (string error) =>
                                        {
                                            working = false;
                                        },
                                        requestTimeout);

                    // Make sure everything is finished before moving on.
                    while (working)
                    {
                        yield return null;
                    }
                }

                if (success == false)
                {
                    hasFailed = true;
                    failed.Add(gameString);
                }
                else
                {
                    // Experience is granted once per accepted game.
                    GameManager.instance.GrantExperience(ExperienceEvent.PlayedAGame);

                    // Keep only the games that still need sending
                    List<string> remaining = new List<string>(failed);
                    // GetRange takes the games after index i; for the last game its count is 0 and
                    // the stored queue ends up cleared.
                    remaining.AddRange(gameStrings.GetRange(i + 1, gameStrings.Count - i - 1));
                    GameSaveableData.instance.ClearSavedGameStrings();
                    if (remaining.Count > 0)
                    {
                        GameSaveableData.instance.WriteAllSaveGameStringsToPrefs(remaining);
                    }
                }
            }

            // Save any games not sent
            if (failed.Count > 0)
            {
                // Replaces the stored queue with the failed and skipped games in their original
                // order.
                GameSaveableData.instance.ClearSavedGameStrings();
                GameSaveableData.instance.WriteAllSaveGameStringsToPrefs(failed);
            }
        }
    }

    /// <summary>
    /// Sends a caller-supplied game string directly, bypassing the saved queue; the reply is not
    /// inspected and no callback fires.
    /// </summary>
    public void UploadTestGameScores(int pid, string gameDataString)
    {
        var postData = new Dictionary<string, string>();
        postData["playerID"] = pid.ToString();
        postData["gameData"] = gameDataString;

        runner.StartCoroutine(DoTestGameScoreSync(postData));
    }

    private IEnumerator DoTestGameScoreSync(Dictionary<string, string> postData)
    {
        // Yield once to ensure that the other tasks are executed first.
        yield return null;

        bool working = true;

        ObneTix.Util.WWWRequest(runner, sendGameDataURL, basicHTTPAuthUser, basicHTTPAuthPass, postData,
                                        (string ret) =>
                                        {
                                            working = false;
                                        },
                                        (string error) =>
                                        {
                                            working = false;
                                        },
                                        requestTimeout);
        // Make sure everything is finished before moving on.
        while (working)
        {
            // Waiting here only keeps the coroutine alive until one of the callbacks has run.
            yield return null;
        }
    }

    /// <summary>
    /// The outcome goes to successCallback or errorCallback, which are invoked without null checks,
    /// so both have to be assigned before this is called.
    /// </summary>
    public void RegisterForCompetition(int playerID, int courseID)
    {
        var postData = new Dictionary<string, string>();
        postData["playerID"] = playerID.ToString();
        postData["courseID"] = courseID.ToString();

        runner.StartCoroutine(DoRegisterForCompetition(postData));
    }

    private IEnumerator DoRegisterForCompetition(Dictionary<string, string> postData)
    {
        // Yield once to ensure that the other tasks are executed first.
        yield return null;

        bool working = true;

        ObneTix.Util.WWWRequest(runner, registerForCompetitionURl, basicHTTPAuthUser, basicHTTPAuthPass, postData,
                                        (string ret) =>
                                        {
                                            working = false;

                                            if (HandleSentDataReturn(ret))
                                            {
                                                successCallback();
                                            }
                                            else
                                            {
                                                // A rejected reply passes its raw, possibly base64,
                                                // text, because HandleSentDataReturn decodes into
                                                // its own parameter only.
                                                errorCallback(ret);
                                            }
                                        },
                                        (string error) =>
                                        {
                                            working = false;

                                            errorCallback(error);
                                        },
                                        requestTimeout);
        // Make sure everything is finished before moving on.
        while (working)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Accepts either base64-encoded or plain JSON replies: a string whose length is a multiple of
    /// 4 is decoded when possible, otherwise it is parsed as received. Returns true only when the
    /// JSON has a success key whose value converts to true; every other reply is logged as a
    /// warning and returns false.
    /// </summary>
    private bool HandleSentDataReturn(string retString)
    {
        // Make sure this is decoded...
        if (!string.IsNullOrEmpty(retString) && retString.Length % 4 == 0)
        {
            try
            {
                byte[] decodedBytes = Convert.FromBase64String(retString);
                retString = System.Text.Encoding.UTF8.GetString(decodedBytes);
            }
            catch (FormatException)
            {
                // This may happen because it isn't encoded at all.  Not an issue.
            }
        }

        var dict = Json.Deserialize(retString) as Dictionary<string, object>;

        // Look for the success flag
        if (dict != null && dict.ContainsKey("success"))
        {
            bool success = (bool)dict["success"].ConvertedJSONValue<bool>();

            if (success)
            {
                return true;
            }
        }

        Debug.LogWarning("ERROR : " + retString);

        return false;
    }

    // Handlers for the JSON response returned from server.
    private bool HandlePlayerData(Dictionary<string, object> dict)
    {
        if (dict != null && dict.Count > 0)
        {
            PlayerGeneralData data = new PlayerGeneralData();
            data.FromDict(dict);

            if(data.playerID > 0)
            {
                // Saves whatever is currently loaded before loading the record for the server's
                // player ID and storing that ID in prefs.
                GameSaveableData.instance.Save();
                GameSaveableData.instance.Load(data.playerID);

                GameSaveableData.instance.WritePlayerIDToPrefs(data.playerID);
                GameSaveableData.instance.SetPlayerDataString(data);

				// Any value other than "standard", including null, sets Inactive.
				switch(data.membershipLevel)
				{
					case "standard":
						SubscriptionManager.instance.CurrentMembershipLevel = MembershipLevel.Standard;
					break;
					default:
						SubscriptionManager.instance.CurrentMembershipLevel = MembershipLevel.Inactive;
				   break;
				}

				// dailyTrainingSummary is a bit set, one bit per game: 0x10 Adaptability, 0x08
				// Intention, 0x04 Synchronicity, 0x02 Awareness, 0x01 Attention. Each test
				// subtracts its bit once handled, so the next comparison sees only lower bits.
				// Example: 0x15 (21) marks Adaptability and leaves 5, skips Intention, marks
				// Synchronicity and leaves 1, skips Awareness, marks Attention. Each marked game
				// gets today's date, hole 1 and didReward true.
				int trainingRewards = data.dailyTrainingSummary;

				if(trainingRewards >= 0x10)
				{
					RewardRecord rec = GameSaveableData.instance.GetDailyTraining(OBROVIOGameID.Adaptability);
					rec.date = DateTime.Now.Date;
					rec.holeNumber = 1;
					rec.didReward = true;
					
					GameSaveableData.instance.SetDailyTraining(OBROVIOGameID.Adaptability, rec);
				
					trainingRewards -= 0x10;
				}

				if(trainingRewards >= 0x08)
				{
					RewardRecord rec = GameSaveableData.instance.GetDailyTraining(OBROVIOGameID.Intention);
					rec.date = DateTime.Now.Date;
					rec.holeNumber = 1;
					rec.didReward = true;
					
					GameSaveableData.instance.SetDailyTraining(OBROVIOGameID.Intention, rec);

					trainingRewards -= 0x08;
				}

				if(trainingRewards >= 0x04)
				{
					RewardRecord rec = GameSaveableData.instance.GetDailyTraining(OBROVIOGameID.Synchronicity);
					rec.date = DateTime.Now.Date;
					rec.holeNumber = 1;
					rec.didReward = true;
					
					GameSaveableData.instance.SetDailyTraining(OBROVIOGameID.Synchronicity, rec);

					trainingRewards -= 0x04;
				}

				if(trainingRewards >= 0x02)
				{
					RewardRecord rec = GameSaveableData.instance.GetDailyTraining(OBROVIOGameID.Awareness);
					rec.date = DateTime.Now.Date;
					rec.holeNumber = 1;
					rec.didReward = true;
					
					GameSaveableData.instance.SetDailyTraining(OBROVIOGameID.Awareness, rec);

					trainingRewards -= 0x02;
				}

				if(trainingRewards >= 0x01)
				{
					RewardRecord rec = GameSaveableData.instance.GetDailyTraining(OBROVIOGameID.Attention);
					rec.date = DateTime.Now.Date;
					rec.holeNumber = 1;
					rec.didReward = true;
					
					GameSaveableData.instance.SetDailyTraining(OBROVIOGameID.Attention, rec);
				
					trainingRewards--;
				}

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Copies server settings into static fields and GameManager. Absent keys leave current values;
    /// JSON integers arrive boxed as long, hence the (int)(long) unboxing, which throws for any
    /// other boxed type. Any non-null dictionary, even an empty one, counts as success.
    /// </summary>
    private bool HandleMiscData(Dictionary<string, object> dict)
    {
        if (dict != null)
        {
            if (dict.ContainsKey("internalVersionNumber"))
            {
                GameSaveableData.internalVersionNumberFromServer = (int)(long)dict["internalVersionNumber"];
            }

            if(dict.ContainsKey("reviewVersionNumber"))
            {
                UpsightHelper.serverReviewVersionNumber = (string)dict["reviewVersionNumber"];
            }

            if (dict.ContainsKey("frequencyOfSubscriptionReminder"))
            {
                GameManager.instance.subscriptionReminderFrequency = (int)(long) dict["frequencyOfSubscriptionReminder"];
            }

            if(dict.ContainsKey("nonpremiumAdaptability"))
            {
                // The nonpremium flags are true only for exactly 1; 0, 2 or any other number gives
                // false.
                GameManager.instance.nonpremiumAdaptability = ((int)(long) dict["nonpremiumAdaptability"] == 1) ? true : false;
            }

            if (dict.ContainsKey("nonpremiumAttention"))
            {
                GameManager.instance.nonpremiumAttention = ((int)(long) dict["nonpremiumAttention"] == 1) ? true : false;
            }

            if (dict.ContainsKey("nonpremiumAwareness"))
            {
                GameManager.instance.nonpremiumAwareness = ((int)(long) dict["nonpremiumAwareness"] == 1) ? true : false;
            }

            if (dict.ContainsKey("nonpremiumIntention"))
            {
                GameManager.instance.nonpremiumIntention = ((int)(long) dict["nonpremiumIntention"] == 1) ? true : false;
            }

            if (dict.ContainsKey("nonpremiumSynchronicity"))
            {
                GameManager.instance.nonpremiumSynchronicity = ((int)(long) dict["nonpremiumSynchronicity"] == 1) ? true : false;
            }


            if (dict.ContainsKey("npHolesAdaptability"))
            {
                GameManager.instance.nonpremiumHolesAdaptability = (int)(long) dict["npHolesAdaptability"];
            }

            if (dict.ContainsKey("npHolesAttention"))
            {
                GameManager.instance.nonpremiumHolesAttention = (int)(long) dict["npHolesAttention"];
            }

            if (dict.ContainsKey("npHolesAwareness"))
            {
                GameManager.instance.nonpremiumHolesAwareness = (int)(long) dict["npHolesAwareness"];
            }

            if (dict.ContainsKey("npHolesIntention"))
            {
                GameManager.instance.nonpremiumHolesIntention = (int)(long) dict["npHolesIntention"];
            }

            if (dict.ContainsKey("npHolesSynchronicity"))
            {
                GameManager.instance.nonpremiumHolesSynchronicity = (int)(long) dict["npHolesSynchronicity"];
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// courseData nests course entries that hold progress entries; the outer keys are ignored and
    /// each HoleProgress is stored under the course ID and hole number read from its own fields.
    /// Values that are not objects are skipped at both levels, and an empty section returns false
    /// and fails the sync.
    /// </summary>
    private bool HandleCourseData(Dictionary<string, object> dict)
    {
        if(dict != null && dict.Count > 0)
        {
            foreach(var entry in dict)
            {
                var courseEntry = entry.Value as Dictionary<string, object>;

                if(courseEntry != null)
                {
                    foreach(var progressEntry in courseEntry)
                    {
                        var progressDict = progressEntry.Value as Dictionary<string, object>;

                        if (progressDict != null)
                        {
                            HoleProgress progress = new HoleProgress(progressDict);
                            GameSaveableData.instance.SetHoleProgressString(progress.courseID, progress.holeNumber, progress.ToJSON());
                        }
                    }
                }
            }

            return true;
        }

        return false;
    }

	/// <summary>
	/// Forwards each entry unchanged to GameManager; an empty section fails the sync.
	/// </summary>
	private bool HandleQScoreComponentData(Dictionary<string, object> dict)
	{
		if(dict != null && dict.Count > 0)
		{
			foreach(var entry in dict)
			{
				GameManager.instance.ProcessQScoreComponentData(entry.Key, entry.Value);
			}

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// competitionCount must be present or the indexer throws, and courses is read only when the
	/// count is positive, and must then exist too. A count of zero or less still counts as success.
	/// A course value that is not an object is forwarded as null.
	/// </summary>
	private bool HandleCompetitionData(Dictionary<string, object> dict)
	{
		if(dict != null && dict.Count > 0)
		{
			int count = (int)dict["competitionCount"].ConvertedJSONValue<int>();

			if(count > 0)
			{
				var courses = dict["courses"] as Dictionary<string, object>;

				if(courses != null && courses.Count > 0)
				{
					foreach(var entry in courses)
					{
						string courseName = entry.Key;
						var courseDict = entry.Value as Dictionary<string, object>;

						GameManager.instance.ProcessCompetitionData(courseName, courseDict);
					}
				}
			}

			return true;
		}

		return false;
	}
}
