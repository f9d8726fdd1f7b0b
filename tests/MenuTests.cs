using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;
using static GameRun;

/// <summary>
/// The menus after a sync, run as the start command runs them: the player logs in through the
/// log-in screen and each menu shows what the server stand-in's data says.
/// </summary>
public class MenuTests
{
	static readonly string[] LOG_IN = {
		"click ScreenWelcome/buttonLogin",
		"type inputUsername golfer",
		"type inputPassword secret",
		"click buttonLogin",
		"wait 3" };

	[Fact]
	public void TheTopMenuShowsThePlayerTodaysTrainingDoneAndAddressWeaknessLocked()
	{
		using (GameRun run = new GameRun(ServerData("inactive", string.Empty, TrainedToday(1, 2, 3, 4, 5)), null))
		{
			string[] shows = Shows(run.Run(Commands("show", "click ButtonTraining", "show", "click ContinueButton",
				"click ButtonAddressWeakness", "show", "key Escape", "wait 1", "click ButtonStatistics", "show")));

			// the five games trained today (the server's summary): the menu opens on Freestyle
			Assert.Contains("[ScreenTopMenu]", shows[0]);
			Assert.Contains("PlayerName: golfer", shows[0]);
			Assert.Contains("[ScreenFreestyleMenu]", shows[0]);
			Assert.Contains("QuestionMark/label: ?", shows[0]);
			Assert.Contains("[ScreenDailyTrainingComplete]\n  textMessage: You have finished today's training.", shows[1]);
			Assert.Contains("MUITextTitle: Address Weakness locked", shows[2]);
			Assert.Contains("[ScreenStatisticsSubMenu]", shows[3]);
			Assert.DoesNotContain("Address Weakness locked", shows[3]);
		}
	}

	[Fact]
	public void DailyTrainingOffersTheGamesNotPlayedTodayAndStartsOne()
	{
		using (GameRun run = new GameRun(TrainedPlayer("inactive"), null))
		{
			string[] shows = Shows(run.Run(Commands("show", "click holeButton 5", "wait 2", "show")));

			// four games trained today (the server's summary): their names without a hole; Adaptability's
			// first hole without a trophy
			Assert.Contains("[ScreenTraining]", shows[0]);
			Assert.Equal(5, Count(shows[0], "ElementRoutineHoleButton/gameNameText"));
			Assert.Equal(1, Count(shows[0], "ElementRoutineHoleButton/holeLabel"));
			Assert.Contains("gameNameText: Adaptability\n  ElementRoutineHoleButton/holeLabel: Hole 3", shows[0]);
			Assert.Contains("[ScreenInGameMenu]", shows[1]);
		}
	}

	[Fact]
	public void FinishingTheLastGameOfTodaysTrainingGivesTheReward()
	{
		using (GameRun run = new GameRun(ServerData("inactive", string.Empty, TrainedToday(1, 2, 4, 5)), null))
		{
			// Synchronicity, the one game not trained today (the server's summary), left untapped to its end
			string[] shows = Shows(run.Run(Commands("click holeButton 3", "wait 3", "click ButtonStart", "wait 40", "show",
				"click buttonMenu", "wait 3", "show", "click ContinueButton", "wait 1", "show")));

			Assert.Contains("[ScreenHoleCompleteSynchronicity]", shows[0]);
			Assert.Contains("[ScreenTraining]", shows[1]);
			Assert.Contains("[ScreenCongratulations]\n  GratsText: Well done! You have finished your session for today.\n  XPText: +100 XP", shows[1]);
			Assert.DoesNotContain("[ScreenCongratulations]", shows[2]);

			// the hole's training record and the reward given, kept for the next start
			Assert.Contains("\"dtr1_Synchronicity\": \"" + DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " 00:00:00_1_1\"",
				File.ReadAllText(run.PlayerPrefsPath));
		}
	}

	[Fact]
	public void FreestyleShowsTheLocksOfTheServerSettingsAndTheCourseOfTheSyncedProgress()
	{
		string settings = "{ \"miscSettings\": { \"nonpremiumAdaptability\": 0, \"nonpremiumAttention\": 1, \"nonpremiumAwareness\": 1,"
			+ " \"nonpremiumIntention\": 1, \"nonpremiumSynchronicity\": 1, \"npHolesIntention\": 3 } }";
		using (GameRun run = new GameRun(TrainedPlayer("inactive"), settings))
		{
			string output = run.Run(Commands("click ButtonFreestyle", "show", "click buttonAdaptability", "click buttonIntention", "show",
				"click holeButton 3", "show", "key Escape", "wait 1", "click holeButton 4", "click holeButton 1", "wait 2", "show"));
			string[] shows = Shows(output);

			Assert.Contains("[ScreenFreestyleMenu]", shows[0]);
			Assert.Equal(1, Count(shows[0], "label: Locked"));
			Assert.Contains("lockAdaptability/label: Locked", shows[0]);

			// Intention: hole 1 with its trophies, hole 2 played without one, the rest locked
			Assert.Contains("[ScreenCourse]", shows[1]);
			Assert.Contains("MenuLabel: Intention", shows[1]);
			Assert.Contains("scoreText: 75\n  ElementHoleButton/holeLabel: Hole 1\n  ElementHoleButton/scoreText: 65\n  ElementHoleButton/holeLabel: Hole 2", shows[1]);
			Assert.Equal(16, Count(shows[1], "lockedText: Locked"));
			Assert.Contains("MUITextTitle: Hole locked", shows[2]);

			// the locked game and the hole past the free ones send the upsell; the open hole starts
			Assert.Equal(2, Count(output, "Subscription:ClickLocked"));
			Assert.Contains("[ScreenInGameMenu]", shows[3]);
		}
	}

	[Fact]
	public void AddressWeaknessOpensEachHoleAfterTheOneBeforeIsDoneToday()
	{
		using (GameRun run = new GameRun(TrainedPlayer("inactive"), null))
		{
			string[] shows = Shows(run.Run(Commands("click ButtonAddressWeakness", "show", "click holeButton 2", "show", "quit")));

			// the two weakest holes of the weakest game (Synchronicity), the weakest of the next (Intention)
			Assert.Contains("gameNameText: Synchronicity\n  ElementRoutineHoleButton/holeLabel: Hole 2\n"
				+ "  ElementRoutineHoleButton/gameNameText: Synchronicity\n  ElementRoutineHoleButton/holeLabel: Hole 3\n"
				+ "  ElementRoutineHoleButton/gameNameText: Intention\n  ElementRoutineHoleButton/holeLabel: Hole 2", shows[0]);
			Assert.Contains("[ScreenAddressWeakness]", shows[1]);

			// the first done today (the records that the game saves after the hole): the second starts
			JsonObject prefs = JsonNode.Parse(File.ReadAllText(run.PlayerPrefsPath)).AsObject();
			prefs["strings"]["aw11"] = "3=" + DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " 00:00:00_2_0";
			prefs["strings"]["aw21"] = "3=0001-01-01 00:00:00_3_0";
			prefs["strings"]["aw31"] = "4=0001-01-01 00:00:00_2_0";
			File.WriteAllText(run.PlayerPrefsPath, prefs.ToJsonString());
			shows = Shows(run.Run("wait 3", "click ButtonAddressWeakness", "show", "click holeButton 2", "wait 2", "show"));
			Assert.Equal(2, Count(shows[0], "holeLabel"));
			Assert.Contains("[ScreenInGameMenu]", shows[1]);
		}
	}

	[Fact]
	public void FinishingTheThirdAddressWeaknessHoleGivesTheRewardAndResetsTheHoles()
	{
		// Intention the weakest game, Synchronicity the next: the third hole is Synchronicity's hole 2
		using (GameRun run = new GameRun(TrainedPlayer("inactive", Row("IN1", 4, 3, 5, 2)), null))
		{
			// the game saves the three holes at the sync after a hole is left
			run.Run(Commands("click ButtonAddressWeakness", "click holeButton 1", "wait 3", "click ButtonMainMenu", "wait 3"));

			// the first two done today, as the game marks a hole played
			JsonObject prefs = JsonNode.Parse(File.ReadAllText(run.PlayerPrefsPath)).AsObject();
			foreach (string key in new string[] { "aw11", "aw21" })
			{
				string record = ((string)prefs["strings"][key]).Replace("0001-01-01", DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
				prefs["strings"][key] = record.Substring(0, record.Length - 1) + "1";
			}
			File.WriteAllText(run.PlayerPrefsPath, prefs.ToJsonString());

			// the third, left untapped to its end
			string[] shows = Shows(run.Run("wait 3", "click ButtonAddressWeakness", "show", "click holeButton 3", "wait 3",
				"click ButtonStart", "wait 40", "show", "click buttonMenu", "wait 3", "show", "click ContinueButton", "wait 1", "show"));

			Assert.Equal(1, Count(shows[0], "holeLabel"));
			Assert.Contains("gameNameText: Synchronicity\n  ElementRoutineHoleButton/holeLabel: Hole 2", shows[0]);
			Assert.Contains("[ScreenHoleCompleteSynchronicity]", shows[1]);
			Assert.Contains("[ScreenCongratulations]", shows[2]);
			Assert.DoesNotContain("[ScreenCongratulations]", shows[3]);

			// the records reset: three holes to play again, chosen from the new scores
			Assert.Contains("[ScreenAddressWeakness]", shows[3]);
			Assert.Equal(3, Count(shows[3], "holeLabel"));
		}
	}

	[Fact]
	public void StatisticsShowTheSyncedExperienceAndQScores()
	{
		using (GameRun run = new GameRun(TrainedPlayer("standard"), null))
		{
			string[] shows = Shows(run.Run(Commands("click ButtonStatistics", "click MyQScoresButton", "wait 2", "show",
				"click AttentionDialogButton", "show", "click SynchronicityDialogButton", "show", "key Escape", "wait 1", "click ButtonBack",
				"click ButtonFreestyle", "click buttonAttention", "click ButtonQScore", "show")));

			Assert.Contains("[ScreenStatistics]", shows[0]);
			Assert.Contains("Experience: 120", shows[0]);
			Assert.Contains("AwarenessQScore: 85.00", shows[0]);
			Assert.Contains("AttentionQScore: 90.00", shows[0]);
			Assert.Equal(3, Count(shows[0], "Lock/label: Locked"));
			Assert.Contains("QHandicapText: 6.2", shows[0]);
			// an unlocked game's info button is under its lock, which is hidden
			Assert.DoesNotContain("Q-Score locked", shows[1]);
			Assert.Contains("MUITextTitle: Q-Score locked", shows[2]);

			// the components of the Attention Q-score, one row a hole
			Assert.Contains("[ScreenQScoreDialog]", shows[3]);
			Assert.Contains("title: Attention Q-Score", shows[3]);
			Assert.Contains("scoresArray19/hole: 1\n  scoresArray19/score: 90", shows[3]);
			Assert.Equal(9, Count(shows[3], "/hole: "));
		}
	}

	[Fact]
	public void TheDeviceBackKeyClosesADialogGoesBackAndAsksToExit()
	{
		using (GameRun run = new GameRun(ServerData("inactive", string.Empty, string.Empty), null))
		{
			string[] shows = Shows(run.Run(Commands("click ButtonFreestyle", "click buttonAttention", "click holeButton 2",
				"key Escape", "wait 1", "show", "key Escape", "wait 1", "show", "key Escape", "wait 1", "show")));

			Assert.Contains("[ScreenCourse]", shows[0]);
			Assert.DoesNotContain("Hole locked", shows[0]);
			Assert.Contains("[ScreenFreestyleMenu]", shows[1]);
			Assert.Contains("MUITextTitle: Exit the game?", shows[2]);
		}
	}

	// --- data

	// The trained player: Attention and Awareness nine holes each, Synchronicity three, Intention one with
	// trophies and one without, Adaptability two, and any more rows; four games trained today, 30 XP each.
	static string TrainedPlayer(string membership, params string[] more)
	{
		List<string> rows = new List<string>();
		for (int hole = 1; hole <= 9; hole++)
		{
			rows.Add(Row("AT1", 1, hole, 90, 2));
			rows.Add(Row("AW1", 2, hole, 85, 2));
		}
		rows.Add(Row("SY1", 3, 1, 60, 2));
		rows.Add(Row("SY1", 3, 2, 40, 2));
		rows.Add(Row("SY1", 3, 3, 50, 2));
		rows.Add(Row("IN1", 4, 1, 75, 2));
		rows.Add(Row("IN1", 4, 2, 65, 0));
		rows.Add(Row("AD1", 5, 1, 80, 2));
		rows.Add(Row("AD1", 5, 2, 80, 2));
		rows.AddRange(more);

		return ServerData(membership, string.Join(", ", rows), TrainedToday(1, 2, 3, 4));
	}

	// These games uploaded today in Training mode, 30 XP each.
	static string TrainedToday(params int[] ids)
	{
		List<string> games = new List<string>();
		string today = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		foreach (int game in ids)
		{
			games.Add("{ \"playerID\": 1, \"received\": \"" + today + "\", \"record\": { \"gameID\": " + game
				+ ", \"gameMode\": 0, \"holeNumber\": 1, \"score\": 50, \"trophyCount\": 1, \"experience\": 30 } }");
		}
		return string.Join(", ", games);
	}

	static string Row(string course, int game, int hole, int score, int trophies)
	{
		return "{ \"playerID\": 1, \"courseID\": \"" + course + "\", \"holeNumber\": " + hole + ", \"gameID\": " + game
			+ ", \"gameHoleNumber\": " + hole + ", \"trophyCount\": " + trophies + ", \"score\": " + score
			+ ", \"completed\": " + (trophies > 0 ? "true" : "false") + " }";
	}

	// The server's data file: the player "golfer" (id 1), its hole rows and uploaded games.
	static string ServerData(string membership, string holes, string games)
	{
		return "{ \"accounts\": [ { \"playerID\": 1, \"username\": \"golfer\", \"password\": \"secret\", \"email\": \"golfer@example.com\","
			+ " \"membershipLevel\": \"" + membership + "\" } ], \"games\": [ " + games + " ], \"holeProgress\": [ " + holes
			+ " ], \"registrations\": [] }";
	}

	// --- output

	static string[] Commands(params string[] commands)
	{
		return Then(LOG_IN, commands);
	}

	// The output of each show: from its "screens:" line to the next show or the end.
	static string[] Shows(string output)
	{
		Assert.DoesNotContain("Exception", output);
		return GameRun.Shows(output);
	}
}
