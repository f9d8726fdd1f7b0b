using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static GameRun;

/// <summary>
/// Competition, Q leaderboards, membership and the daily popups, run as the start command runs them:
/// the player logs in through the log-in screen and each job shows what the server stand-in's data and settings say.
/// </summary>
public class CompetitionAndMembershipTests
{
	static readonly string[] LOG_IN = {
		"click ScreenWelcome/buttonLogin",
		"type inputUsername ann",
		"type inputPassword secret",
		"click ScreenAuthentication/buttonLogin",
		"wait 3" };

	// Registered through the terms (ticked, cancelled, and unticked again when they reopen), on to the competition's
	// first hole (Awareness), started; the flag shows at 11 s.
	static readonly string[] TO_THE_FLAG = {
		"click ButtonCompetition",
		"show",
		"click PlayNowButton",
		"click ButtonPlayNow",
		"show",
		"click Dialog/Button1",
		"click ButtonInvisibleAccept",
		"click ScreenCompetitionTerms/ButtonCancel",
		"click PlayNowButton",
		"click ButtonInvisibleAccept",
		"click ButtonPlayNow",
		"wait 2",
		"click holeButton 2",
		"show",
		"click Dialog/Button1",
		"click holeButton 1",
		"wait 2",
		"click ButtonStart",
		"wait 11",
		"show" };

	[Fact]
	public void ACompetitionRegistersThroughItsTermsOpensItsHolesInOrderAndRanksThePlayer()
	{
		string[] play;
		using (GameRun look = new GameRun(Players(1), Competition("2099-12-31 23:59:59", 3)))
		{
			play = PlayTheFlag(look.Run(Commands(TO_THE_FLAG, "quit")));
		}

		using (GameRun run = new GameRun(Players(1), Competition("2099-12-31 23:59:59", 3)))
		{
			string[] shows = Shows(run.Run(Commands(Then(TO_THE_FLAG, play), "click navButtonsNoReplay/buttonMenu", "wait 4", "show",
				"click holeButton 1", "show", "click Dialog/Button1", "key Escape", "wait 1", "click LeaderboardButton", "wait 3", "show")));

			// the competition and its countdown; Play asks for the terms, which must be ticked
			Assert.Contains("TextTimeRemaining: ", shows[0]);
			Assert.Contains("days left", shows[0]);
			Assert.Contains("[ScreenCompetitionSubMenu]", shows[0]);
			Assert.Contains("[ScreenCompetitionTerms]", shows[1]);
			Assert.Contains("MUITextTitle: Terms", shows[1]);
			Assert.Contains("POST /ancillary/RegisterForCompetition.php playerID=1&courseID=7", run.ServerOutput);

			// the course: hole 2 locked until hole 1 is done, then hole 1 done and hole 2 open
			Assert.Contains("[ScreenCompetitionCourse]", shows[2]);
			Assert.Contains("gameNameText: Awareness\n  ElementCompetitionHoleButton/holeLabel: Hole 1\n"
				+ "  ElementCompetitionHoleButton/gameNameText: Attention\n  ElementCompetitionHoleButton/holeLabel: Hole 2", shows[2]);
			Assert.Contains("MUITextTitle: Hole locked", shows[2]);
			Assert.Contains("[ScreenAwarenessSubmit]", shows[3]);
			Assert.Contains("[ScreenCompetitionCourse]", shows[4]);
			Assert.Contains("Hole 1\n  ElementCompetitionHoleButton/scoreText: ", shows[4]);
			Assert.Contains("MUITextTitle: Hole completed", shows[5]);
			Assert.DoesNotContain("Hole locked", shows[4] + shows[5]);

			// the leaderboard: the player first with one hole, the empty ranks as "---"
			Assert.Contains("POST /ancillary/GetCompetitionLeaderboards.php", run.ServerOutput);
			Assert.Contains("[ScreenLeaderboard]", shows[6]);
			Assert.Matches(@"RankText: 1\n  \S+/UsernameText: ann\n  \S+/ScoreText: \d+\n  \S+/HolesCompletedText: 1\n", shows[6]);
			Assert.Contains("RankText: 10\n  root/ElementQLeaderboardElement/UsernameText: ---", shows[6]);

			// a finished competition, then one for members only, refuse Play with their dialogs
			File.WriteAllText(Path.Combine(run.Folder, "server-settings.json"), Competition("2015-02-01 00:00:00", 3));
			run.StopServer();
			run.StartServer();
			string finished = Shows(run.Run("wait 3", "click ButtonCompetition", "wait 1", "click PlayNowButton", "show"))[0];
			Assert.Contains("MUITextTitle: Competition finished", finished);
			File.WriteAllText(Path.Combine(run.Folder, "server-settings.json"), Competition("2099-12-31 23:59:59", 2));
			run.StopServer();
			run.StartServer();
			string locked = Shows(run.Run("wait 3", "click ButtonCompetition", "wait 1", "click PlayNowButton", "show"))[0];
			Assert.Contains("MUITextTitle: Members only", locked);
			Assert.DoesNotContain("[ScreenCompetitionTerms]", finished + locked);

			// one that ends while the top menu is open: the countdown goes with its parent once it reaches zero (the
			// menu looks at the clock in whole seconds, and only while they are within a second after the end)
			DateTime end = DateTime.UtcNow.AddSeconds(6);
			end = end.AddTicks(-(end.Ticks % TimeSpan.TicksPerSecond));
			File.WriteAllText(Path.Combine(run.Folder, "server-settings.json"), Competition(end.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), 3));
			run.StopServer();
			run.StartServer();
			string ended = Shows(run.Run(null, new string[] { "wait 3", PAUSE, "wait 1", "show" },
				delegate { System.Threading.Thread.Sleep(end.AddSeconds(0.1) - DateTime.UtcNow); }))[0];
			Assert.DoesNotContain("TextTimeRemaining", ended);
		}
	}

	[Fact]
	public void QLeaderboardsRankTheUploadedScoresShowThePlayersRowAndRetryAServerThatDidNotAnswer()
	{
		using (GameRun run = new GameRun(Players(12), null))
		{
			// the server goes down at the first pause, comes back at the second
			int pauses = 0;
			string[] shows = Shows(run.Run(null, Commands(new string[] { GameRun.PAUSE },
				"click ButtonStatistics", "click QLeaderboardsButton", "wait 2", "show", GameRun.PAUSE,
				"click Dialog/Button2", "wait 3", "show", "click AwarenessButton", "show", "quit"),
				delegate { if (pauses++ == 0) run.StopServer(); else run.StartServer(); }));

			// The server is down, then back: the dialog's Retry asks again
			Assert.Contains("MUITextTitle: Connection failed", shows[0]);
			Assert.Contains("MUITextButton1: Back", shows[0]);
			Assert.Contains("[ScreenQLeaderboards]", shows[1]);
			Assert.Contains("AwarenessButton/label: Awareness", shows[1]);

			// Awareness: ranked by Q-score, the best first, ten rows and the player's own (twelfth) below them
			Assert.Contains("RankText: 1\n  root/ElementQLeaderboardElement/UsernameText: p12\n  root/ElementQLeaderboardElement/ScoreText: 100", shows[2]);
			Assert.Contains("RankText: 10\n  root/ElementQLeaderboardElement/UsernameText: p3\n", shows[2]);
			Assert.DoesNotContain("UsernameText: p2\n", shows[2]);
			Assert.Contains("RankText: 12\n  root/ElementQLeaderboardElement/UsernameText: Your score\n  root/ElementQLeaderboardElement/ScoreText: 45", shows[2]);
		}
	}

	[Fact]
	public void SignMeUpOpensTheMemberPageAndResyncsAndTheReminderComesEveryNGames()
	{
		string[] toTheFlag = { "click ButtonFreestyle", "click buttonAwareness", "click holeButton", "wait 2", "click ButtonStart", "wait 11", "show" };
		string[] play;
		using (GameRun look = new GameRun(Players(1), Settings(2, 2)))
		{
			play = PlayTheFlag(look.Run(Commands(toTheFlag, "quit")));
		}

		using (GameRun run = new GameRun(Players(1), Settings(2, 2)))
		{
			// the player has one game since the last reminder (as the game keeps it); every second game reminds
			File.WriteAllText(run.PlayerPrefsPath, "{ \"ints\": { \"NonpremiumGameCount_1\": 1 }, \"floats\": {}, \"strings\": {} }");
			string output = run.Run(Commands(Then(toTheFlag, play), "click navButtonsAll/buttonMenu", "wait 4", "key Escape", "wait 1",
				"click ButtonCompetition", "wait 1", "click PlayNowButton", "click Dialog/Button2", "click Dialog/Button2", "wait 1", "show",
				"click Dialog/Button1", "wait 5", "show"));
			string[] shows = Shows(output);

			Assert.Contains("Upsight trigger: SubscriptionOptions", output);
			Assert.Contains("\"NonpremiumGameCount_1\": 0", File.ReadAllText(run.PlayerPrefsPath));

			// members only: Sign me up opens the member page, and the game syncs again on its return
			Assert.Contains("OpenURL: http://golfapp.example/become-a-member/", output);
			Assert.Contains("MUITextTitle: Updating", shows[1]);
			Assert.Contains("[ScreenTopMenu]", shows[2]);
			Assert.Equal(4, Count(run.ServerOutput, "SyncAboutIt.php"));
			// and it stays a free membership, after the log-in and after the return
			Assert.Equal(2, Count(output, "Membership:Free"));
			Assert.DoesNotContain("Membership:Standard", output);
			Assert.DoesNotContain("standard", File.ReadAllText(run.ServerDataPath));
		}
	}

	[Fact]
	public void APremiumPlayerSeesTheNewDayOnTheFirstSyncOfADayAndTheRatingPromptWeekly()
	{
		using (GameRun run = new GameRun(PremiumPlayer(), null))
		{
			// logged in: a Q-score is open, so the rating prompt, not now; the next start shows nothing
			string[] shows = Shows(run.Run(Commands(new string[] { "show", "click Dialog/Button1" }, "quit")));
			Assert.Contains("MUITextTitle: Rate this app", shows[0]);
			Assert.DoesNotContain("A new day", shows[0]);

			// the next day: the first sync says the last one was before today
			run.StopServer();
			File.WriteAllText(run.ServerDataPath, Regex.Replace(File.ReadAllText(run.ServerDataPath),
				@"""lastSyncDate"": ""[^""]*""", "\"lastSyncDate\": \"2015-03-01 00:00:00\""));
			run.StartServer();
			shows = Shows(run.Run("wait 3", "show", "click Dialog/Button1", "wait 4", "show", "quit"));
			Assert.Contains("MUITextTitle: A new day", shows[0]);
			Assert.Contains("[ScreenTopMenu]", shows[1]);
			Assert.DoesNotContain("(Dialog)", shows[1]);
			Assert.Equal(4, Count(run.ServerOutput, "SyncAboutIt.php"));

			// a week on, the prompt again: Rate opens the store and it is never asked again
			string prefs = File.ReadAllText(run.PlayerPrefsPath);
			prefs = Regex.Replace(prefs, @"""NextRatingReminderDate_1"": ""[^""]*""", "\"NextRatingReminderDate_1\": \""
				+ DateTime.Now.AddDays(-1).ToBinary().ToString(CultureInfo.InvariantCulture) + "\"");
			File.WriteAllText(run.PlayerPrefsPath, prefs);
			string output = run.Run("wait 3", "show", "click Dialog/Button2", "quit");
			Assert.Contains("MUITextTitle: Rate this app", Shows(output)[0]);
			Assert.Contains("OpenURL: market://", output);
			Assert.Contains("\"HasRatedApp_1\": 1", File.ReadAllText(run.PlayerPrefsPath));
		}
	}

	// --- data

	// The server's settings: one competition, CP7, of two holes (Awareness 1, Attention 2).
	static string Competition(string endDate, int allowedMembershipLevels)
	{
		return "{ \"miscSettings\": { \"frequencyOfSubscriptionReminder\": 2 }, \"competitions\": { \"CP7\": {"
			+ " \"startDate\": \"2015-01-01 00:00:00\", \"endDate\": \"" + endDate + "\", \"numberOfHoles\": 2,"
			+ " \"termsURL\": \"http://golfapp.example/terms/\", \"prizesURL\": \"http://golfapp.example/prizes/\","
			+ " \"allowedMembershipLevels\": " + allowedMembershipLevels + ","
			+ " \"holes\": [ { \"gameID\": 2, \"gameHoleNumber\": 1 }, { \"gameID\": 1, \"gameHoleNumber\": 2 } ] } } }";
	}

	// The server's settings: the stand-in's own miscSettings with this reminder frequency, and CP7 for members only
	// (allowedMembershipLevels 2).
	static string Settings(int reminderFrequency, int allowedMembershipLevels)
	{
		string competition = Competition("2099-12-31 23:59:59", allowedMembershipLevels);
		return "{ \"miscSettings\": { \"frequencyOfSubscriptionReminder\": " + reminderFrequency + ", \"nonpremiumAwareness\": 1, \"npHolesAwareness\": 3 },"
			+ competition.Substring(competition.IndexOf("\"competitions\""));
	}

	// A premium player (the test's own data file) with five Awareness holes, so its Q-score open.
	static string PremiumPlayer()
	{
		return "{ \"accounts\": [ { \"playerID\": 1, \"username\": \"ann\", \"password\": \"secret\", \"email\": \"ann@example.com\","
			+ " \"membershipLevel\": \"standard\" } ], \"holeProgress\": [ " + string.Join(", ", AwarenessRows(1, 70)) + " ] }";
	}

	// The server's data file: ann (id 1) and, if more, count - 1 other players, all with five Awareness holes.
	static string Players(int count)
	{
		List<string> accounts = new List<string>();
		List<string> rows = new List<string>();
		for (int id = 1; id <= count; id++)
		{
			accounts.Add("{ \"playerID\": " + id + ", \"username\": \"" + (id == 1 ? "ann" : "p" + id) + "\", \"password\": \"secret\","
				+ " \"email\": \"p" + id + "@example.com\", \"membershipLevel\": \"inactive\"" + " }");
			if (count > 1)
			{
				rows.AddRange(AwarenessRows(id, 40 + 5 * id));
			}
		}
		return "{ \"accounts\": [ " + string.Join(", ", accounts) + " ], \"holeProgress\": [ " + string.Join(", ", rows) + " ] }";
	}

	// Holes 1 to 5 of the Awareness course completed with this score.
	static List<string> AwarenessRows(int id, int score)
	{
		List<string> rows = new List<string>();
		for (int hole = 1; hole <= 5; hole++)
		{
			rows.Add("{ \"playerID\": " + id + ", \"courseID\": \"AW1\", \"holeNumber\": " + hole + ", \"gameID\": 2, \"gameHoleNumber\": " + hole
				+ ", \"trophyCount\": 2, \"score\": " + score + ", \"completed\": true }");
		}
		return rows;
	}

	// --- play

	// The commands that place the flag of a look run's show where it was (see AwarenessTests), and submit it.
	static string[] PlayTheFlag(string look)
	{
		Match flag = Regex.Match(look, @"DisplayFlag0 at (\d+),(\d+) size (\d+)x\d+: (Low|Medium|High)Wind(\w+)");
		Assert.True(flag.Success, look);
		int x = int.Parse(flag.Groups[1].Value);
		int y = int.Parse(flag.Groups[2].Value);
		string size = flag.Groups[3].Value == "100" ? "448 320" : flag.Groups[3].Value == "75" ? "568 320" : "688 320";
		string wind = flag.Groups[4].Value == "Low" ? "448 200" : flag.Groups[4].Value == "Medium" ? "568 200" : "688 200";
		string colour = flag.Groups[5].Value == "Red" ? "388 440" : flag.Groups[5].Value == "Blue" ? "508 440"
			: flag.Groups[5].Value == "Yellow" ? "628 440" : "748 440";
		// a new flag is placed as a large one, kept inside the play area
		int placedX = Math.Min(Math.Max(x, 50), 1086);
		int placedY = Math.Min(Math.Max(y, 170), 510);
		return new string[] { "wait 4", "tap " + x + " " + y, "tap " + colour, "tap " + size, "tap " + wind, "tap 900 320",
			placedX != x || placedY != y ? "drag " + placedX + " " + placedY + " " + x + " " + y : "wait 0", "click submitButton", "wait 12" };
	}

	// --- output

	static string[] Commands(string[] first, params string[] more)
	{
		return Then(Then(LOG_IN, first), more);
	}

	// The output of each show: from its "screens:" line to the next show or the end.
	static string[] Shows(string output)
	{
		Assert.DoesNotContain("Exception", output);
		return GameRun.Shows(output);
	}
}
