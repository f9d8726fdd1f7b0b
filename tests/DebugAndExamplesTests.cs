using System;
using System.Collections.Generic;
using System.IO;
using OBROVIO.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// The debug and example tools, run as the start command runs them: the debug menu in a debug build
/// (and none in the shipped release build), the UI examples' scene, the server test buttons' scene and a share.
/// </summary>
public class DebugAndExamplesTests
{
	[Fact]
	public void ADebugBuildHasTheDebugMenuAndTheReleaseBuildNone()
	{
		using (GameRun run = new GameRun())
		{
			string release = run.Run("show", "quit");
			Assert.Contains("[ScreenWelcome]", release);
			Assert.DoesNotContain("Debug Menu", release);

			DebugBuild(run);
			string output = run.Run(
				"show",
				"click DebugMenuButton/button",
				"show",
				"click DebugMenuOneButtonElement/button 2",
				"click ScreenWelcome/buttonLogin",
				"quit");
			string[] shows = output.Split("screens:\n");
			Assert.Equal(3, shows.Length);

			// the button once preseeding is done, then the menu with the build's data and its two buttons
			Assert.Contains("DebugMenuButton/DebugText: Debug Menu", shows[1]);
			Assert.DoesNotContain("Build Mode", shows[1]);
			// the frame rate counter and the device info, which their own code fills
			Assert.Matches(@"\(SimpleFPSCounter\)\n  SimpleFPSCounter: v: 20150429 fps: \d+\n(.*\n)*\(DevInfoDisplay\)\n"
				+ @"  FPSCounterText: \d+ / \d+ / \d+ / \d+\n  ResolutionText: 1136x640\n", shows[1]);
			Assert.Contains("DebugMenuInfoElement/text: Unknown  0 / Build Mode debug / PlayerIO Build Mode dev / "
				+ "Use Development Server False / Source Version  / Build Version 20150429 / Language: English / Quality Level: 0", shows[2]);
			Assert.Contains("DebugMenuOneButtonElement/text: Disable Debug Menu", shows[2]);
			Assert.Contains("DebugMenuOneButtonElement/text: Disable MUI Camera", shows[2]);
			// with the UI camera off the screens take no input
			Assert.Contains("? the UI camera is off: no input reaches ScreenWelcome/buttonLogin", output);

			// the menu's button disappears when disabled
			output = run.Run("click DebugMenuButton/button", "click DebugMenuOneButtonElement/button 1", "show", "quit");
			Assert.Contains("[ScreenWelcome]", output);
			Assert.DoesNotContain("Debug Menu", output);
		}
	}

	[Fact]
	public void TheExamplesOpenEachScreenTheDialogsAndTheSkins()
	{
		using (GameRun run = new GameRun())
		{
			DebugBuild(run);
			List<string> commands = new List<string> { "show", "click buttonOptionsDemo", "click buttonFullScreen", "click buttonLock",
				"show", "click ScreenExampleOptions/buttonBack", "click buttonLoginDemo", "type textInputFieldUsername golfer",
				"click ScreenExampleLogin/buttonLogin", "click ScreenExampleLogin/buttonBack" };
			string[] demos = { "buttonAnchorDemo", "Anchor", "buttonMouseOverDemo", "MouseOver", "buttonListDemo", "List", "pieDemo", "Pie",
				"pagedListDemo", "PagedList" };
			for (int i = 0; i < demos.Length; i += 2)
				commands.AddRange(new string[] { "click " + demos[i], "show", "click ScreenExample" + demos[i + 1] + "/buttonBack" });
			commands.AddRange(new string[] { "click SkinA", "click SkinB", "click DebugDialogDemo", "show",
				"click DebugDialog/Button1", "click DialogDemo", "show", "quit" });
			string output = run.Run("Examples", commands.ToArray());
			string[] shows = output.Split("screens:\n");
			Assert.Equal(10, shows.Length);

			Assert.Contains("[ScreenExampleMain]", shows[1]);
			Assert.Contains("[ScreenExampleOptions]", shows[2]);
			Assert.Contains("Full Screen True", output);
			Assert.Contains("Locked button clicked", output);
			Assert.Contains("Username: golfer", output);
			Assert.Contains("[ScreenExampleAnchor]", shows[3]);
			Assert.Contains("[ScreenExampleMouseOver]", shows[4]);
			Assert.Contains("[ScreenExampleList]", shows[5]);
			Assert.Contains("[ScreenExamplePie]", shows[6]);
			Assert.Contains("[ScreenExamplePagedList]", shows[7]);

			// the skins' asset folders load; the debug dialog and the example dialog show their texts
			Assert.DoesNotContain("couldn't find asset ExampleSkin", output);
			Assert.DoesNotContain("amr.obj == null", output);
			Assert.Contains("Title: Test Title", shows[8]);
			Assert.Contains("Message: Test Message", shows[8]);
			Assert.Contains("MUITextTitle: Example", shows[9]);
			Assert.Contains("MUITextMessage: This is an example dialog.", shows[9]);
			Assert.DoesNotContain("Exception", output);
		}
	}

	[Fact]
	public void TheSyncTestButtonsReachTheServerAndRiddleThisUploadsAHoleOfEachGame()
	{
		// player 50, whom the buttons name, known to the server
		using (GameRun run = new GameRun("{ \"accounts\": [ { \"playerID\": 50, \"username\": \"unittest\", \"password\": \"pw\" } ] }", null))
		{
			run.Run("TestSync", new string[] {
				"click Authenticate",
				"click Sync",
				"click Send Game Data",
				"click Leaderboard Data",
				"click Riddle THIS",
				"wait 5",
				"quit" });

			Assert.Contains("POST /ancillary/SyncAboutIt.php username=unittest", run.ServerOutput);
			Assert.Contains("POST /ancillary/SyncAboutIt.php playerID=50", run.ServerOutput);
			Assert.Contains("POST /ancillary/WriteGameData.php playerID=50", run.ServerOutput);
			Assert.Contains("POST /ancillary/GetLeaderboards.php playerID=3", run.ServerOutput);

			// Send Game Data's one record, then holes 1 to 5 of each of the five games, one after another
			string data = File.ReadAllText(run.ServerDataPath);
			Assert.Equal(26, GameRun.Count(data, "\"received\""));
			Assert.Matches("\"courseID\": \"AD1\",\\s+\"gameID\": 5,\\s+\"gameMode\": \\d+,\\s+\"holeNumber\": 5,", data);
		}
	}

	// Share: a Synchronicity hole left untapped, then the hole-complete screen's Facebook and Twitter buttons.
	[Fact]
	public void ASharePostsTheScoreGameAndHoleAndShowsTheTweetPosted()
	{
		using (GameRun run = new GameRun("{ \"accounts\": [ { \"playerID\": 1, \"username\": \"sam\", \"password\": \"pw\", \"email\": \"s@example.com\" } ] }", null))
		{
			string output = run.Run("click ScreenWelcome/buttonLogin", "type inputUsername sam", "type inputPassword pw",
				"click ScreenAuthentication/buttonLogin", "wait 3", "click ButtonFreestyle", "click buttonSynchronicity",
				"click ElementHoleButton/holeButton", "wait 3", "click ButtonStart", "wait 40",
				"click fbShare", "click twShare", "show", "wait 4", "show", "quit");
			string[] shows = output.Split("screens:\n");
			Assert.Equal(3, shows.Length);

			Assert.Contains("FacebookAndroid.showDialog: feed", output);
			Assert.Contains("description: I scored 0.0 in Synchronicity on hole 1! }", output);
			Assert.Contains("TwitterAndroid.postStatusUpdate: I scored 0.0 in Synchronicity on hole 1! http://brainsport.example", output);
			// the post reported done: the TweetPosted response shows, then hides after 3 s
			Assert.Contains("[ScreenHoleComplete]", shows[1]);
			Assert.Contains("androidSuccessfulTweetText/text: Your tweet was posted.", shows[1]);
			Assert.DoesNotContain("androidSuccessfulTweetText", shows[2]);
		}
	}

	// Points the run at a copy of Resources/ whose GeneratedBuildData is a debug build's.
	static void DebugBuild(GameRun run)
	{
		string copy = Path.Combine(run.Folder, "Resources");
		Directory.CreateDirectory(copy);
		foreach (string file in Directory.GetFiles(run.ResourcesPath))
			File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
		string data = Path.Combine(copy, "GeneratedBuildData.json");
		File.WriteAllText(data, File.ReadAllText(data).Replace("\"release\"", "\"debug\""));
		run.ResourcesPath = copy;
	}
}
