using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// An Attention hole played from the main menu: Freestyle, the Attention course, hole 1, the in-game
/// menu, the tutorial, 45 s of balls on two belts, the hole-complete screen. The game repeats itself from the same
/// start, so the player first looks at the belts every two seconds without tapping, then plays the same hole again
/// twice, tapping what the look showed: neighbours that differ (poor), neighbours that match (good). The good
/// play's progress is saved, uploaded, and the next sync shows it on the course.
/// </summary>
public class AttentionTests
{
	const string ACCOUNT = "{ \"accounts\": [ { \"playerID\": 1, \"username\": \"alice\", \"password\": \"secret\", \"email\": \"alice@example.com\" } ] }";

	static readonly string[] TO_HOLE_1 = {
		"click ScreenWelcome/buttonLogin", "type inputUsername alice", "type inputPassword secret",
		"click ScreenAuthentication/buttonLogin", "wait 1",
		"click ButtonFreestyle", "click buttonAttention", "click ScreenCourse/ElementHoleButton/holeButton", "wait 2" };

	// The looks: after the 5 s tutorial, one every SLOT seconds while the belts run.
	const int TUTORIAL = 5;
	const int SLOT = 2;
	const int SLOTS = 21;
	// A tap (0.6 s) on each piece of a pair, then the rest of the slot.
	const string REST_OF_SLOT = "wait 0.8";
	const int PIECE = 125;

	[Fact]
	public void AHolePlayedFromTheMainMenuScoresGoodTappingAboveWrongTapping()
	{
		using (GameRun run = new GameRun(ACCOUNT, null))
		{
			List<string> look = new List<string>(TO_HOLE_1);
			look.AddRange(new string[] { "show", "click ButtonStart", "wait " + TUTORIAL });
			for (int i = 0; i < SLOTS; i++)
				look.AddRange(new string[] { "show", "wait " + SLOT });
			look.AddRange(new string[] { "wait 30", "show" });
			string looked = run.Run(look.ToArray());

			// the in-game menu of a Freestyle hole, then the tutorial over the belts
			string[] shows = looked.Split(new string[] { "screens:\n" }, StringSplitOptions.None);
			Assert.Contains("ButtonStart/label: Start", shows[1]);
			Assert.Contains("ButtonDemo/label: Demo", shows[1]);
			Assert.Contains("ButtonHowToPlay/label: How To Play", shows[1]);
			Assert.Contains("[ScreenAttentionTutorial]", shows[2]);
			Assert.Contains("ConveyorPiece at", looked);
			Assert.Contains("text_AttentionScore: 0.00", looked);

			// the same hole from the same start: wrong pairs score nothing, matching pairs score
			List<List<Piece>> looks = Looks(shows);
			File.Delete(run.PlayerPrefsPath);
			string poor = run.Run(Play(looks, false));
			File.Delete(run.PlayerPrefsPath);
			List<string> good = new List<string>(Play(looks, true));
			good.AddRange(new string[] { "click buttonMenu", "wait 2", "show" });
			string played = run.Run(good.ToArray());

			Assert.Contains("text_AttentionScore: 0.00", poor);
			Assert.Contains("text_Combos: 0", poor);
			float score = float.Parse(Regex.Match(played, @"text_AttentionScore: ([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
			Assert.True(score >= 20f, played);
			Assert.DoesNotContain("text_Combos: 0", played);

			// Menu: back to the course, synced; the hole's score is the mean of the old (0) and this one
			string scoreText = "ElementHoleButton/scoreText: " + Math.Round(score / 2f);
			Assert.Contains(scoreText, played.Substring(played.LastIndexOf("[ScreenCourse]")));

			// uploaded: the next sync, with nothing kept on the device, shows it
			File.Delete(run.PlayerPrefsPath);
			List<string> again = new List<string>(TO_HOLE_1);
			again[again.Count - 2] = "show";
			string synced = run.Run(again.ToArray());
			Assert.Contains(scoreText, synced);
		}
	}

	// --- what the player saw and does

	class Piece
	{
		public int x, y;
		public string ball;
	}

	// The pieces of each look at the belts.
	static List<List<Piece>> Looks(string[] shows)
	{
		List<List<Piece>> looks = new List<List<Piece>>();
		for (int i = 2; i < 2 + SLOTS; i++)
		{
			List<Piece> pieces = new List<Piece>();
			foreach (Match m in Regex.Matches(shows[i], @"ConveyorPiece at (\d+),(\d+) size \d+x\d+: (\S+)"))
				pieces.Add(new Piece { x = int.Parse(m.Groups[1].Value), y = int.Parse(m.Groups[2].Value), ball = m.Groups[3].Value });
			looks.Add(pieces);
		}
		return looks;
	}

	// In each slot, one pair of neighbours on a belt, both well on screen, that match (or differ), not tapped
	// before: a belt's pieces move by the same step each slot, which two looks tell. The second ball of a wrong pair
	// stays selected, so the next wrong pair starts with another ball.
	static string[] Play(List<List<Piece>> looks, bool matching)
	{
		List<string> commands = new List<string>(TO_HOLE_1);
		commands.AddRange(new string[] { "click ButtonStart", "wait " + TUTORIAL });
		// the pairs tapped: the belt and where the first piece was at the first look
		List<Piece> tapped = new List<Piece>();
		string selected = null;
		for (int i = 0; i < looks.Count; i++)
		{
			Piece[] pair = null;
			foreach (Piece a in looks[i])
			{
				foreach (Piece b in looks[i])
				{
					Piece start = new Piece { x = a.x - Step(looks, a.y) * i, y = a.y };
					if (pair == null && b.y == a.y && b.x - a.x == PIECE && a.x > 60 && b.x < 1076
						&& (a.ball == b.ball) == matching && a.ball != selected && !tapped.Exists(delegate(Piece t) { return t.y == start.y && Math.Abs(t.x - start.x) < PIECE / 2; }))
					{
						pair = new Piece[] { a, b };
						tapped.Add(start);
						selected = matching ? null : b.ball;
					}
				}
			}
			if (pair == null)
			{
				commands.Add("wait " + SLOT);
				continue;
			}
			commands.Add("tap " + pair[0].x + " " + pair[0].y);
			commands.Add("tap " + pair[1].x + " " + pair[1].y);
			commands.Add(REST_OF_SLOT);
		}
		commands.AddRange(new string[] { "wait 30", "show" });
		return commands.ToArray();
	}

	// How far the belt at that height moves from one look to the next: the shift that lays most of its balls of
	// the first two looks where they are on the next.
	static int Step(List<List<Piece>> looks, int y)
	{
		int best = 0, bestCount = 0;
		for (int step = -200; step <= 200; step++)
		{
			int count = 0;
			for (int i = 0; i + 1 < looks.Count && i < 2; i++)
			{
				foreach (Piece a in looks[i])
				{
					if (a.y == y && looks[i + 1].Exists(delegate(Piece b) { return b.y == y && b.ball == a.ball && b.x == a.x + step; }))
						count++;
				}
			}
			if (count > bestCount)
			{
				best = step;
				bestCount = count;
			}
		}
		return best;
	}
}
