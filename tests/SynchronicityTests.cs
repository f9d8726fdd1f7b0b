using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// A Synchronicity hole, played as a player plays it: from the main menu to hole 1 of the Synchronicity
/// course, Start, the tutorial, four lead-in ticks and a tap on each of the twelve beats (60 a minute), and the
/// hole-complete screen; the record reaches the server and the next start's sync shows the hole's score. A second
/// round tapped a quarter beat late scores nothing and its typical miss is late.
/// </summary>
public class SynchronicityTests
{
	// Hole 1: after Start, the 5 s tutorial and the engine's start, the first of the 12 scored ticks comes
	// 12.83 s after the click's frames; a tap counts on the frame after its command begins.
	const float FIRST_BEAT = 12.81f;
	const int TICKS = 12;

	[Fact]
	public void TapsOnTheBeatScoreTheHoleAndLateTapsMissLate()
	{
		using (GameRun run = new GameRun("{ \"accounts\": [ { \"playerID\": 1, \"username\": \"sam\", \"password\": \"pw\", \"email\": \"sam@example.com\" } ] }", null))
		{
			List<string> commands = new List<string> {
				"click ScreenWelcome/buttonLogin",
				"type inputUsername sam",
				"type inputPassword pw",
				"click ScreenAuthentication/buttonLogin",
				"wait 3" };
			string output = run.Run(Hole(commands, 0f).ToArray());
			string[] shows = output.Split(new string[] { "screens:\n" }, StringSplitOptions.None);
			Assert.Equal(4, shows.Length);

			// the first hole shows the tutorial beside the swing steps while the beat runs
			Assert.Contains("[ScreenSynchronicityTutorial]", shows[2]);
			Assert.Contains("[ScreenSyncSteps]", shows[2]);
			Assert.Contains("SyncStepText: ", shows[2]);

			// every tap on its tick: full marks, four trophies, no typical miss
			Assert.Contains("[ScreenHoleCompleteSynchronicity]", shows[3]);
			Assert.Contains("text_SynchronicityScore: 100", shows[3]);
			Assert.Contains("text_ConsistencyScore: 100.00", shows[3]);
			Assert.Contains("text_TypicalMiss: Your typical miss: even", shows[3]);
			Assert.Contains("Synchronicity:01:TrophyCount:4", output);
			Assert.DoesNotContain("Exception", output.Substring(output.IndexOf("screens:\n")));
			Assert.Contains("hpdata1_SY1_1", File.ReadAllText(run.PlayerPrefsPath));

			// the next start syncs: the course shows hole 1's score (the mean of none and 100); then taps a
			// quarter beat late
			output = run.Run(Hole(new List<string> { "wait 2" }, 0.25f).ToArray());
			shows = output.Split(new string[] { "screens:\n" }, StringSplitOptions.None);
			Assert.Contains("ElementHoleButton/scoreText: 50", shows[1]);
			Assert.Contains("text_SynchronicityScore: 0.00", shows[3]);
			Assert.Contains("text_TypicalMiss: Your typical miss: too slow", shows[3]);

			// both records uploaded
			string server = File.ReadAllText(run.ServerDataPath);
			Assert.Equal(2, Regex.Matches(server, @"""courseID"": ""SY1"",\s*""gameID"": 3").Count);
			Assert.Matches(@"""score"": 100,\s*""trophyCount"": 4", server);
		}
	}

	// From the main menu: Freestyle, the Synchronicity course, hole 1, Start, a tap on each beat (late by the
	// given seconds), the hole-complete screen.
	static List<string> Hole(List<string> commands, float late)
	{
		commands.AddRange(new string[] {
			"click ButtonFreestyle",
			"click buttonSynchronicity",
			"show",
			"click ElementHoleButton/holeButton",
			"wait 3",
			"click ButtonStart",
			"wait " + (FIRST_BEAT + late).ToString(System.Globalization.CultureInfo.InvariantCulture),
			"show" });
		for (int i = 0; i < TICKS; i++)
		{
			// a tap holds 0.6 s: with the wait, one beat
			commands.Add("tap 100 100");
			commands.Add("wait 0.4");
		}
		commands.Add("wait 12");
		commands.Add("show");
		commands.Add("quit");
		return commands;
	}
}
