// Stands in for Unity's engine API (UnityEngine.Application): level loading through the scene builders of Player,
// the log callback, and fixed answers about the platform (an English Android player).
namespace UnityEngine
{
	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback s_LogCallback;
		static int s_TargetFrameRate = -1;

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static string absoluteURL { get { return ""; } }

		public static int targetFrameRate
		{
			get { return s_TargetFrameRate; }
			set { s_TargetFrameRate = value; }
		}

		// --- levels (built by the start's scene builders at the start of the next frame)

		public static void LoadLevel(string name)
		{
			Player.QueueLoad(name, false);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return Player.QueueLoad(levelName, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			return Player.QueueLoad(levelName, true);
		}

		// --- outside calls (logged)

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		public static void ExternalCall(string functionName, params object[] args)
		{
			Debug.Log("ExternalCall: " + functionName);
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			s_LogCallback = handler;
		}

	}
}
