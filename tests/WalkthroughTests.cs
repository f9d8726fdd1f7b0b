using System;
using System.IO;
using Xunit;
using static GameRun;

/// <summary>
/// The new player's walkthrough, from the welcome screen with a new PlayerPrefs file and a fresh server:
/// a new account, the questionnaire, the Attention walkthrough hole, its results against the walkthrough leaders,
/// the Q-Handicap and the congratulations, then the new player's menu; and the intro's skip.
/// </summary>
public class WalkthroughTests
{
	static readonly string[] NEW_PLAYER = {
		"click buttonWalkthrough", "type inputUsername bob", "type inputEmail bob@example.com",
		"type inputPassword secret", "type inputVerifyPassword secret", "click buttonCreate", "wait 1" };

	[Fact]
	public void TheWholeWalkthroughEndsInTheNewPlayersMenu()
	{
		using (GameRun run = new GameRun())
		{
			string output = run.Run(Then(NEW_PLAYER,
				"click ButtonOk", "click Button3", "click ButtonNext", "click Button2", "click ButtonNext",
				"click ButtonYes", "click ButtonNext", "show",
				"click ButtonLetsGo", "click ButtonLetsImprove", "wait 2", "click ButtonStart", "wait 90", "show", "click fbShare",
				"click navButtonsJustNext/buttonNext", "wait 2", "show",
				"click ButtonNext", "show",
				"click Dialog/Button1", "wait 1", "show",
				"click Dialog/Button2", "show",
				"click ButtonCreateAccount", "show",
				"click ButtonGameYourBrain", "wait 2", "show", "quit"));
			string[] shows = Shows(output);

			Assert.Contains("[ScreenWalkthroughQuestionSummary]", shows[0]);
			// the hole played out untouched: its score, the walkthrough's tip and Next only
			Assert.Contains("[ScreenHoleCompleteAttention]", shows[1]);
			Assert.Contains("proTip: Well done! That was your first Attention hole.", shows[1]);
			Assert.DoesNotContain("buttonReplay", shows[1]);
			// nor share
			Assert.DoesNotContain("FacebookAndroid.showDialog", output);
			Assert.Contains("AwarenessScoreText: Your score: 0.00", shows[2]);
			// a fresh server has fewer than ten walkthrough leaders: the dialog, again after a retry, then skip
			Assert.Contains("[ScreenWalkthroughAttentionCompareLeaderboard]", shows[3]);
			Assert.Contains("MUITextMessage: The leaderboard could not be loaded.", shows[3]);
			Assert.Contains("MUITextMessage: The leaderboard could not be loaded.", shows[4]);
			Assert.Equal(2, Count(run.ServerOutput, "POST /ancillary/GetRankingForWalkthrough.php"));
			Assert.Contains("[ScreenWalkthroughQHandicap]", shows[5]);
			Assert.Contains("[ScreenWalkthroughCongratulations]", shows[6]);
			Assert.Contains("[ScreenTopMenu]", shows[7]);
			Assert.Contains("PlayerName: bob", shows[7]);
			Assert.Contains("POST /ancillary/SyncAboutIt.php playerID=1", run.ServerOutput);
			// the walkthrough hole is neither queued nor uploaded
			Assert.DoesNotContain("SGS_", File.ReadAllText(run.PlayerPrefsPath));
			Assert.DoesNotContain("WriteGameData", run.ServerOutput);
		}
	}

	[Fact]
	public void TheIntrosSkipGoesStraightToTheCongratulations()
	{
		using (GameRun run = new GameRun())
		{
			string output = run.Run(Then(NEW_PLAYER, "click ButtonSkipTutorial", "show", "quit"));

			// past the questions, the hole and the Q-Handicap screen
			Assert.Contains("[ScreenWalkthroughCongratulations]", Shows(output)[0]);
			Assert.DoesNotContain("Walkthrough:QHandicap", output);
		}
	}
}
