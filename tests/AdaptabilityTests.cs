using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// An Adaptability hole, played as a player plays it: from the main menu to hole 1 of the Adaptability
/// course (How To Play and its Legend first, the HUD's pause back to the in-game menu), Start, the legend,
/// Continue, and the ball rolling through the maze (see the map in show) while the arrow keys choose its turns, to
/// the hole-complete screen. Hole 1's maze: from the tee the ball rolls north to a
/// junction; east lies the bonus (+5) and the way to the hole, north the sand (-1) and a dead end (-2).
/// </summary>
public class AdaptabilityTests
{
	[Fact]
	public void TheTurnChosenAtTheJunctionDecidesTheScore()
	{
		using (GameRun run = new GameRun("{ \"accounts\": [ { \"playerID\": 1, \"username\": \"ada\", \"password\": \"pw\", \"email\": \"ada@example.com\" } ] }", null))
		{
			// no turn chosen: north through the sand into the dead end, back through the sand, and only then
			// east (a right arrow while the ball rolls south: east is the screen's right); past the 15 s limit.
			// Replay: east at once (a right arrow as the ball leaves the tee)
			string output = run.Run("click ScreenWelcome/buttonLogin", "type inputUsername ada", "type inputPassword pw",
				"click ScreenAuthentication/buttonLogin", "wait 3", "click ButtonFreestyle", "click buttonAdaptability",
				"click ElementHoleButton/holeButton", "wait 2", "click ButtonHowToPlay", "click LegendButton", "click pauseButton",
				"click ButtonStart", "show",
				"click ButtonContinue", "wait 11", "key RightArrow", "wait 14", "show",
				"click buttonReplay", "wait 3", "click ButtonStart", "click ButtonContinue", "key RightArrow", "wait 12", "show");
			string[] shows = output.Split(new string[] { "screens:\n" }, StringSplitOptions.None);
			Assert.Equal(4, shows.Length);
			Assert.DoesNotContain("Exception", output);
			// How To Play, its Legend, and the HUD's pause back to the in-game menu: every click reached its button
			Assert.DoesNotContain("\n? ", output);

			// hole 1 shows the legend over the maze, the ball on the tee
			Assert.Contains("[ScreenAdaptabilityLegend]", shows[1]);
			Assert.Contains("DeadEndText: Dead end -2", shows[1]);
			Assert.Contains("(MapCamera)", shows[1]);

			Assert.Contains("[ScreenHoleCompleteAdaptability]", shows[2]);
			Assert.Contains("PenaltiesText: 5", shows[2]);
			Assert.Contains("BonusesText: 5", shows[2]);
			Assert.Contains("AdapatibiltyScoreText: 90", shows[2]);
			Assert.Matches(@"TotalTimeText: 1\d\.\d\d", shows[2]);

			Assert.Contains("PenaltiesText: 0", shows[3]);
			Assert.Contains("AdapatibiltyScoreText: 95", shows[3]);
			Assert.Matches(@"TotalTimeText: [78]\.\d\d", shows[3]);
			Assert.Contains("hpdata1_AD1_1", File.ReadAllText(run.PlayerPrefsPath));

			// both records reach the server; the next start's sync shows the hole's score ((0 + 90) / 2, then
			// (45 + 95) / 2)
			string server = File.ReadAllText(run.ServerDataPath);
			Assert.Equal(2, Regex.Matches(server, @"""courseID"": ""AD1"",\s*""gameID"": 5").Count);
			output = run.Run("wait 3", "click ButtonFreestyle", "click buttonAdaptability", "show");
			Assert.Contains("ElementHoleButton/scoreText: 70", output);
		}
	}
}
