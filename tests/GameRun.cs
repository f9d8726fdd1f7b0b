using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Runs the program as the start command does, for a test: the server stand-in on a free loopback port with a
/// data file in a temporary folder, and the built game (its dll, as built beside this test project) with its
/// PlayerPrefs file in the same folder. Run feeds the game commands and returns what it printed; the folder
/// keeps the player and the server's data for the next Run, as a restart would. Dispose stops the server and
/// deletes the folder.
/// </summary>
public class GameRun : IDisposable
{
	const int TIMEOUT_MS = 60000;

	public readonly string Folder;
	public readonly string PlayerPrefsPath;
	public readonly string ServerDataPath;
	/// <summary>
	/// The Resources folder that the game reads: the repository's, unless a test points it at a copy.
	/// </summary>
	public string ResourcesPath;

	string root;
	string configuration;
	Process server;
	int port;
	bool ownSettings;
	StringBuilder serverOutput = new StringBuilder();

	public GameRun() : this(null, null)
	{
	}

	/// <summary>
	/// The same, with the server's data file and its settings file (the stand-in's own when null) written
	/// before the server starts.
	/// </summary>
	public GameRun(string serverData, string serverSettings)
	{
		// tests/bin/<configuration>/net10.0/ -> the repository's root and the configuration built
		DirectoryInfo bin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
		configuration = bin.Parent.Name;
		root = bin.Parent.Parent.Parent.Parent.FullName;
		ResourcesPath = Path.Combine(root, "Resources");

		Folder = Path.Combine(Path.GetTempPath(), "gamerun-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Folder);
		PlayerPrefsPath = Path.Combine(Folder, "playerprefs.json");
		ServerDataPath = Path.Combine(Folder, "server-data.json");
		if (serverData != null)
			File.WriteAllText(ServerDataPath, serverData);
		if (serverSettings != null)
			File.WriteAllText(Path.Combine(Folder, "server-settings.json"), serverSettings);
		ownSettings = serverSettings != null;

		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		StartServer();
	}

	/// <summary>
	/// The game's output for these commands, from the start to its end; the game ends at "quit" or when the
	/// commands run out.
	/// </summary>
	public string Run(params string[] commands)
	{
		return Run(null, commands);
	}

	/// <summary>
	/// The same, booting another scene (the start's first argument).
	/// </summary>
	public string Run(string scene, string[] commands)
	{
		return Run(scene, commands, null);
	}

	/// <summary>
	/// A command PAUSE in the commands: the game runs the commands before it, then the action runs (e.g.
	/// StartServer while the game waits on a screen), then the game goes on with the rest.
	/// </summary>
	public const string PAUSE = "-- pause --";

	public string Run(string scene, string[] commands, Action atPause)
	{
		ProcessStartInfo info = Dotnet(Path.Combine(root, "bin", configuration, "net10.0", "Game.dll"), scene);
		info.RedirectStandardInput = true;
		info.Environment["GAME_SERVER"] = "http://127.0.0.1:" + port;
		info.Environment["GAME_PLAYERPREFS"] = PlayerPrefsPath;
		info.Environment["GAME_RESOURCES"] = ResourcesPath;
		// the same seed for every run, so that the holes' assertions hold
		info.Environment["GAME_SEED"] = "0";

		StringBuilder output = new StringBuilder();
		using (Process game = Process.Start(info))
		{
			game.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e) { Append(output, e.Data); };
			game.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e) { Append(output, e.Data); };
			game.BeginOutputReadLine();
			game.BeginErrorReadLine();
			foreach (string command in commands)
			{
				game.StandardInput.WriteLine(command);
				if (command == PAUSE)
				{
					// the game echoes the line as an unknown command once it has run the ones before it
					game.StandardInput.Flush();
					Stopwatch waited = Stopwatch.StartNew();
					while (!Output(output).Contains("? unknown command: " + PAUSE) && waited.ElapsedMilliseconds < TIMEOUT_MS)
						Thread.Sleep(50);
					atPause();
				}
			}
			game.StandardInput.Close();
			if (!game.WaitForExit(TIMEOUT_MS))
			{
				game.Kill(true);
				throw new TimeoutException("the game did not end; its output:\n" + output);
			}
			game.WaitForExit();
			ExitCode = game.ExitCode;
		}
		return Output(output);
	}

	/// <summary>
	/// The exit code of the last Run.
	/// </summary>
	public int ExitCode { get; private set; }

	/// <summary>
	/// What the server stand-in printed so far (a line for each request).
	/// </summary>
	public string ServerOutput
	{
		get
		{
			lock (serverOutput)
				return serverOutput.ToString();
		}
	}

	/// <summary>
	/// Stops the server stand-in, as if it went down; StartServer brings it back on the same port with its data
	/// file (which a test may change in between).
	/// </summary>
	public void StopServer()
	{
		server.Kill(true);
		server.WaitForExit();
		server.Dispose();
		server = null;
	}

	public void Dispose()
	{
		if (server != null && !server.HasExited)
			server.Kill(true);
		if (server != null)
			server.Dispose();
		try
		{
			Directory.Delete(Folder, true);
		}
		catch (IOException)
		{
		}
	}

	// ---

	public void StartServer()
	{
		ManualResetEvent listening = new ManualResetEvent(false);
		ProcessStartInfo info = Dotnet(Path.Combine(root, "stubs", "server", "bin", configuration, "net10.0", "Server.dll"),
			"--port " + port + " --data \"" + ServerDataPath + "\""
			+ (ownSettings ? " --settings \"" + Path.Combine(Folder, "server-settings.json") + "\"" : ""));
		server = Process.Start(info);
		server.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e)
		{
			Append(serverOutput, e.Data);
			if (e.Data != null && e.Data.StartsWith("listening"))
				listening.Set();
		};
		server.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e) { Append(serverOutput, e.Data); };
		server.BeginOutputReadLine();
		server.BeginErrorReadLine();
		if (!listening.WaitOne(TIMEOUT_MS))
			throw new TimeoutException("the server stand-in did not start: " + ServerOutput);
	}

	static ProcessStartInfo Dotnet(string dll, string arguments)
	{
		if (!File.Exists(dll))
			throw new FileNotFoundException("not built: " + dll);
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\"" + (string.IsNullOrEmpty(arguments) ? "" : " " + arguments));
		info.UseShellExecute = false;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		return info;
	}

	static string Output(StringBuilder sb)
	{
		lock (sb)
			return sb.ToString();
	}

	static void Append(StringBuilder sb, string line)
	{
		if (line == null)
			return;
		lock (sb)
			sb.Append(line).Append('\n');
	}

	// --- reading and writing the commands and the output

	/// <summary>
	/// The output of each show: from its "screens:" line to the next show or the end.
	/// </summary>
	public static string[] Shows(string output)
	{
		string[] parts = output.Split(new string[] { "screens:\n" }, StringSplitOptions.None);
		string[] shows = new string[parts.Length - 1];
		Array.Copy(parts, 1, shows, 0, shows.Length);
		return shows;
	}

	public static int Count(string text, string part)
	{
		return text.Split(new string[] { part }, StringSplitOptions.None).Length - 1;
	}

	/// <summary>
	/// The first commands, then more.
	/// </summary>
	public static string[] Then(string[] first, params string[] more)
	{
		string[] all = new string[first.Length + more.Length];
		first.CopyTo(all, 0);
		more.CopyTo(all, first.Length);
		return all;
	}
}
