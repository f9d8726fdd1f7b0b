using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// An Intention hole, played as a player plays it: from the main menu to hole 1 of the Intention
/// course, Start, Low chosen, and a tap where the first pieces of the first row cross; the hole-complete screen
/// shows what that tap implemented, the record reaches the server and the next sync shows the hole's score.
/// </summary>
public class IntentionTests
{
	const string ACCOUNT = "{ \"accounts\": [ { \"playerID\": 1, \"username\": \"ann\", \"password\": \"secret\", \"email\": \"ann@example.com\", \"membershipLevel\": \"inactive\" } ] }";

	[Fact]
	public void ATapWhereTwoPiecesCrossImplementsTheShot()
	{
		using (GameRun run = new GameRun(ACCOUNT, null))
		{
			string output = run.Run(
				"click ScreenWelcome/buttonLogin",
				"type inputUsername ann",
				"type inputPassword secret",
				"click ScreenAuthentication/buttonLogin",
				"wait 3",
				"click ButtonFreestyle",
				"click buttonIntention",
				"click ElementHoleButton/holeButton",
				"wait 3",
				"click ButtonStart",
				"show",
				"click lowRisk",
				// the belts are in after 3.25 s; hole 1 runs them at half a tile a second, so the first pieces
				// of the top row, 5 units apart, meet in the middle of the screen 4 s later
				"wait 6.78",
				"show",
				"tap 568 453",
				"wait 6",
				"show",
				"click buttonMenu",
				"wait 6",
				"show");

			string[] shows = output.Split("screens:\n");
			Assert.Contains("lowRisk/label: Low", shows[1]);
			// both pieces are Low pieces, the risk chosen
			Assert.Matches(@"TCApiece1 at 568,453 size \d+x\d+: LowRisk", shows[2]);
			Assert.Matches(@"BCApiece1 at 568,453 size \d+x\d+: LowRisk", shows[2]);

			// the tap lands one frame after the crossing: accuracy 1 - (1/48) / (1.25/2)
			Assert.Contains("text_Accuracy: 96.67", shows[3]);
			Assert.Contains("text_IntendedRisk: Low", shows[3]);
			Assert.Contains("text_ImplementedRisk: Low", shows[3]);
			// a match of the risk chosen scores its accuracy times the risk's share: Low pays a third, and the count-up
			// ends on that score, not on the step past it (32.23)
			Assert.Contains("text_IntentionScore: 32.22", shows[3]);

			// the record uploaded and the hole's progress saved; the sync brings the hole's score back (the mean of
			// none and this one)
			string data = File.ReadAllText(run.ServerDataPath);
			Assert.Matches("\"courseID\": \"IN1\",\\s+\"gameID\": 4,", data);
			Assert.Matches("\"courseID\": \"IN1\",\\s+\"holeNumber\": 1,", data);
			Assert.Contains("ElementHoleButton/scoreText: 16", shows[4]);
		}
	}
}
