using System;
using System.IO;
using Xunit;
using static GameRun;

/// <summary>
/// The account and sync jobs, run as the start command runs them, through the game's own screens:
/// log in, create an account, the sync on entering the menu (uploads first; the server down, then back),
/// a remembered player, log out and the language flags.
/// </summary>
public class AccountTests
{
	const string ALICE = "{ \"accounts\": [ { \"playerID\": 1, \"username\": \"alice\", \"password\": \"secret\", "
		+ "\"email\": \"alice@example.com\", \"membershipLevel\": \"inactive\" } ] }";

	[Fact]
	public void LogInShowsTheServersErrorThenReachesTheMenu()
	{
		using (GameRun run = KnownPlayer(false))
		{
			string[] shows = Shows(run.Run(
				"click buttonLogin",
				"click ScreenAuthentication/buttonLogin",
				"show",
				"type inputUsername alice",
				"type inputPassword wrong",
				"click ScreenAuthentication/buttonLogin",
				"show",
				"type inputPassword secret",
				"click ScreenAuthentication/buttonLogin",
				"show",
				"quit"));

			// the log-in screen has no check of its own: empty fields go to the server, which refuses them
			Assert.Contains("authResponse: playerData : Invalid username or password.", shows[0]);
			Assert.Contains("authResponse: playerData : Invalid username or password.", shows[1]);
			Assert.Contains("[ScreenTopMenu]", shows[2]);
			Assert.Contains("PlayerName: alice", shows[2]);
			Assert.Contains("\"currentAuthenticatedUser\": 1", File.ReadAllText(run.PlayerPrefsPath));
		}
	}

	[Fact]
	public void CreateAccountRefusesBadInputThenRemembersTheNewPlayer()
	{
		using (GameRun run = new GameRun())
		{
			string[] shows = Shows(run.Run(
				"click buttonWalkthrough",
				"type inputUsername bob",
				"click buttonCreate",
				"show",
				"type inputEmail bob@example.com",
				"type inputPassword secret",
				"type inputVerifyPassword other",
				"click buttonCreate",
				"show",
				"type inputVerifyPassword secret",
				"click buttonCreate",
				"show",
				"quit"));

			Assert.Contains("authResponse: All fields must be completed", shows[0]);
			Assert.Contains("authResponse: Passwords do not match", shows[1]);
			Assert.Contains("[ScreenWalkthroughQuestionIntro]", shows[2]);
			Assert.DoesNotContain("[ScreenCreateAccount]", shows[2]);
			Assert.Contains("\"currentAuthenticatedUser\": 1", File.ReadAllText(run.PlayerPrefsPath));
			Assert.Contains("\"username\": \"bob\"", File.ReadAllText(run.ServerDataPath));
		}
	}

	[Fact]
	public void SyncUploadsQueuedRecordsFirstThenFillsTheCourses()
	{
		using (GameRun run = KnownPlayer(true))
		{
			// a finished hole waiting in PlayerPrefs, as a game leaves it: Attention hole 1 with a trophy
			ThinQGameScoreRecord record = new ThinQGameScoreRecord();
			record.playerID = 1;
			record.courseID = "AT1";
			record.gameID = OBROVIO.Common.OBROVIOGameID.Attention;
			record.gameMode = GameMode.Training;
			record.holeNumber = 1;
			record.gameHoleNumber = 1;
			record.score = 80f;
			record.trophyCount = 2;
			File.WriteAllText(run.PlayerPrefsPath, "{ \"ints\": { \"currentAuthenticatedUser\": 1 }, "
				+ "\"strings\": { \"SGS_1_1\": \"" + record.ToBase64() + "\" } }");

			string output = run.Run("show", "quit");

			Assert.Contains("[ScreenTopMenu]", output);
			int upload = run.ServerOutput.IndexOf("POST /ancillary/WriteGameData.php");
			Assert.True(upload >= 0 && upload < run.ServerOutput.IndexOf("POST /ancillary/SyncAboutIt.php"));
			string prefs = File.ReadAllText(run.PlayerPrefsPath);
			Assert.DoesNotContain("SGS_1_1", prefs);
			// the uploaded trophy opened hole 2, and the competition's holes came back with the courses
			Assert.Contains("\"hpdata1_AT1_2\": \"{", prefs);
			Assert.Contains("\"hpdata1_CP1_3\": \"{", prefs);
		}
	}

	[Fact]
	public void WithTheServerDownSyncErrorCancelsToWelcomeAndRetriesIntoTheMenu()
	{
		using (GameRun run = KnownPlayer(true))
		{
			run.StopServer();
			string[] cancelled = Shows(run.Run("show", "click ButtonCancel", "show", "quit"));
			string[] retried = Shows(run.Run(null, new string[] { "show", GameRun.PAUSE, "click ButtonRetry", "wait 1", "show", "quit" },
				run.StartServer));

			Assert.Contains("[ScreenSyncError]", cancelled[0]);
			Assert.Contains("TextError: Couldn't connect to server", cancelled[0]);
			Assert.Contains("[ScreenWelcome]", cancelled[1]);
			Assert.DoesNotContain("[ScreenSyncError]", cancelled[1]);
			Assert.Contains("[ScreenSyncError]", retried[0]);
			Assert.Contains("[ScreenTopMenu]", retried[1]);
			Assert.DoesNotContain("[ScreenSyncError]", retried[1]);
		}
	}

	[Fact]
	public void LogOutAsksThenReturnsToWelcomeAndForgetsThePlayer()
	{
		using (GameRun run = KnownPlayer(true))
		{
			string[] shows = Shows(run.Run("click ButtonLogout", "show", "click Dialog/Button2", "wait 1", "show", "quit"));

			Assert.Contains("MUITextMessage: Are you sure you want to log out?", shows[0]);
			Assert.Contains("[ScreenWelcome]", shows[1]);
			Assert.DoesNotContain("[ScreenTopMenu]", shows[1]);
			Assert.Contains("\"currentAuthenticatedUser\": -1", File.ReadAllText(run.PlayerPrefsPath));
		}
	}

	[Fact]
	public void ALanguageFlagIsKeptAndReloadsMainWithASync()
	{
		using (GameRun run = KnownPlayer(true))
		{
			string[] shows = Shows(run.Run(
				"click ButtonLanguageBar",
				"click ButtonItalian",
				"show",
				"click Dialog/Button1",
				"wait 1",
				"click ButtonLogout",
				"show",
				"quit"));

			Assert.Contains("MUITextTitle: Aggiornamento", shows[0]);
			// reloaded and synced again, the menu's texts in Italian where the data has them
			Assert.Contains("[ScreenTopMenu]", shows[1]);
			Assert.Contains("MUITextMessage: Vuoi davvero uscire?", shows[1]);
			Assert.Equal(2, Count(run.ServerOutput, "POST /ancillary/SyncAboutIt.php"));
			Assert.Contains("\"Language\": \"Italian\"", File.ReadAllText(run.PlayerPrefsPath));
		}
	}

	[Fact]
	public void ALanguageChangeFromWelcomeReloadsToWelcomeInThatLanguage()
	{
		using (GameRun run = new GameRun())
		{
			string[] shows = Shows(run.Run("click ButtonLanguageBar", "click ButtonSpanish", "show", "click Dialog/Button1", "wait 3",
				"key Escape", "show", "quit"));

			Assert.Contains("MUITextTitle: Actualizando", shows[0]);
			// no player to sync: back to Welcome, whose exit dialog speaks Spanish
			Assert.Contains("[ScreenWelcome]\n  buttonLogin/label: Log in\n  buttonWalkthrough/label: New player\n  TextParent/textWelcome: Welcome\n"
				+ "(Dialog)\n  MUITextButton1: Cancelar\n  MUITextButton2: Salir\n  MUITextTitle: ¿Salir del juego?", shows[1]);
		}
	}

	// --- helpers

	// A run whose server knows alice (password "secret", player 1); remembered: the game's PlayerPrefs hold her too.
	static GameRun KnownPlayer(bool remembered)
	{
		GameRun run = new GameRun();
		run.StopServer();
		File.WriteAllText(run.ServerDataPath, ALICE);
		run.StartServer();
		if (remembered)
			File.WriteAllText(run.PlayerPrefsPath, "{ \"ints\": { \"currentAuthenticatedUser\": 1 } }");
		return run;
	}
}
