using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static GameRun;

/// <summary>
/// An Awareness hole, played as a player plays it: from the main menu to hole 1 of the Awareness
/// course, Start, the flag shown and hidden, a tap where it was, its colour, size and wind on the wheel, a drag
/// onto its place, Submit, and the hole-complete screen; the record reaches the server.
/// </summary>
public class AwarenessTests
{
	// A new account, logged in, on to hole 1 of the Awareness course, started; the flag is shown at 11 s.
	static readonly string[] TO_THE_FLAG = {
		"click ScreenWelcome/buttonLogin",
		"type inputUsername ann",
		"type inputPassword secret",
		"click ScreenAuthentication/buttonLogin",
		"wait 3",
		"click ButtonFreestyle",
		"click buttonAwareness",
		"click holeButton",
		"wait 2",
		"click ButtonStart",
		"wait 11",
		"show" };

	[Fact]
	public void AFlagPlacedWhereItWasScoresTheHole()
	{
		// The runs repeat (the engine's random is seeded): one run to see the flag, the same run to play it.
		Match flag;
		using (GameRun look = NewRun())
		{
			string output = look.Run(Then(TO_THE_FLAG, "quit"));
			Assert.Contains("TutorialObjects1/text: Remember where each flag is", output);
			flag = Regex.Match(output, @"DisplayFlag0 at (\d+),(\d+) size (\d+)x\d+: (Low|Medium|High)Wind(\w+)");
			Assert.True(flag.Success, output);
		}
		int x = int.Parse(flag.Groups[1].Value);
		int y = int.Parse(flag.Groups[2].Value);
		string size = flag.Groups[3].Value == "100" ? "Large" : flag.Groups[3].Value == "75" ? "Med" : "Small";
		string wind = flag.Groups[4].Value == "Medium" ? "Med" : flag.Groups[4].Value;
		// a new flag is placed as a large one, kept inside the play area (x 0-1136, y 120-560)
		int placedX = Math.Min(Math.Max(x, 50), 1086);
		int placedY = Math.Min(Math.Max(y, 170), 510);

		using (GameRun play = NewRun())
		{
			string output = play.Run(Then(TO_THE_FLAG,
				"wait 4",
				"show",
				"tap " + x + " " + y,
				"show",
				"tap " + Wheel("Btn_Color_" + flag.Groups[5].Value),
				"tap " + Wheel("Btn_Size_" + size),
				"tap " + Wheel("Btn_WSpeed_" + wind),
				"tap " + Wheel("Btn_PlaceFlag"),
				placedX != x || placedY != y ? "drag " + placedX + " " + placedY + " " + x + " " + y : "wait 0",
				"show",
				"click submitButton",
				"wait 12",
				"show",
				"click navButtonsAll/buttonMenu",
				"wait 4",
				"quit"));
			string[] shows = output.Split(new string[] { "screens:\n" }, StringSplitOptions.None);
			Assert.Equal(6, shows.Length);

			// hidden, then the tap opens the wheel; placed, the flag is where it was shown
			Assert.DoesNotContain("DisplayFlag0", shows[2]);
			Assert.Contains("Btn_PlaceFlag at", shows[3]);
			Assert.Contains("DisplayFlag0 at " + x + "," + y + " size", shows[4]);
			Assert.Contains("submitButton/label: Submit", shows[4]);

			// the hole ends at once on a perfect shot: every part full, four trophies
			Assert.Contains("[ScreenHoleCompleteAwareness]", shows[5]);
			Assert.Contains("text_AwarenessScore: 100", shows[5]);
			Assert.Contains("text_FlagColorScore: 100", shows[5]);
			Assert.Contains("text_FlagLocationScore: 100", shows[5]);
			Assert.Contains("text_FlagSizeScore: 100", shows[5]);
			Assert.Contains("text_WindSpeedScore: 100", shows[5]);
			Assert.Contains("Awareness:01:TrophyCount:4", output);
			// hole 2 opens with this first completion: Next is offered at once
			Assert.Contains("navButtonsAll/buttonNext/label: Next", shows[5]);
			// nothing fails from the start of the hole to its end
			int first = output.IndexOf("screens:\n");
			Assert.DoesNotContain("Exception", output.Substring(first, output.LastIndexOf("screens:\n") - first));

			// saved, uploaded, and the server holds the hole completed
			Assert.Contains("hpdata1_AW1_1", File.ReadAllText(play.PlayerPrefsPath));
			string server = File.ReadAllText(play.ServerDataPath);
			Assert.Matches(@"""courseID"": ""AW1"",\s*""holeNumber"": 1,[^}]*""trophyCount"": 4,[^}]*""completed"": true", server);
		}
	}

	static GameRun NewRun()
	{
		return new GameRun("{ \"accounts\": [ { \"playerID\": 1, \"username\": \"ann\", \"password\": \"secret\", \"email\": \"ann@example.com\" } ] }", null);
	}

	// Where the flag wheel has its buttons (AwarenessScene).
	static string Wheel(string button)
	{
		switch (button)
		{
			case "Btn_Color_Red": return "388 440";
			case "Btn_Color_Blue": return "508 440";
			case "Btn_Color_Yellow": return "628 440";
			case "Btn_Color_Checkered": return "748 440";
			case "Btn_Size_Large": return "448 320";
			case "Btn_Size_Med": return "568 320";
			case "Btn_Size_Small": return "688 320";
			case "Btn_WSpeed_Low": return "448 200";
			case "Btn_WSpeed_Med": return "568 200";
			case "Btn_WSpeed_High": return "688 200";
		}
		return "900 320";
	}
}
