using System;
using Xunit;
using static GameRun;

/// <summary>
/// The program's start, run as the start command runs it: a new player passes the preloader and sees
/// the Welcome screen with the persistent menu; its buttons lead to the log-in screen and to the first
/// walkthrough screen; quit ends the program.
/// </summary>
public class StartTests
{
	[Fact]
	public void ANewPlayerSeesWelcomeAndReachesLogInAndTheWalkthrough()
	{
		using (GameRun run = new GameRun())
		{
			string output = run.Run(
				"show",
				"click ScreenWelcome/buttonLogin",
				"show",
				"click ScreenAuthentication/buttonBack",
				"click buttonWalkthrough",
				"show",
				"quit",
				"show");
			string[] shows = Shows(output);
			Assert.Equal(3, shows.Length);

			// past the preloader: the Welcome screen and the persistent menu, with their texts
			Assert.DoesNotContain("[ScreenPreloader]", shows[0]);
			Assert.Contains("[ScreenWelcome]", shows[0]);
			// of the persistent menu only the language bar, which has no text
			Assert.Contains("[ScreenPersistentMenuItems]\n[ScreenWelcome]", shows[0]);
			Assert.Contains("buttonLogin/label: Log in", shows[0]);
			Assert.Contains("buttonWalkthrough/label: New player", shows[0]);

			// Log in: the log-in screen alone, with the version that it reads from Resources
			Assert.Contains("[ScreenAuthentication]", shows[1]);
			Assert.DoesNotContain("[ScreenWelcome]", shows[1]);
			Assert.Contains("versionNumber: v 1.0 (20150429)", shows[1]);

			// Back, then the new player's way: the first walkthrough screen, creating the account
			Assert.Contains("[ScreenCreateAccount]", shows[2]);
			Assert.DoesNotContain("[ScreenWelcome]", shows[2]);
			Assert.Contains("Walkthrough:CreateAccount", output);

			// nothing after quit runs, and the program ends by itself
			Assert.Equal(0, run.ExitCode);
			Assert.DoesNotContain("Exception", output);
		}
	}
}
