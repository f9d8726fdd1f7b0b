// Stands in for Unity's engine API (UnityEngine.Debug): one line to Console.Out for each log, and the log callback.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Each log goes to Console.Out as one line, with Warning: or Error: in front where the type
	/// calls for it, and then to the registered log callback; DrawRay does nothing.
	/// </summary>
	public sealed class Debug
	{
		public static void Log(object message)
		{
			Write(message, LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Write(message, LogType.Warning);
		}

		public static void LogError(object message)
		{
			Write(message, LogType.Error);
		}

		public static void LogException(Exception exception)
		{
			string trace = exception.StackTrace ?? "";
			string top = trace.Split('\n')[0].Trim();
			Write(exception.GetType().Name + ": " + exception.Message + (top.Length > 0 ? " (" + top + ")" : ""), LogType.Exception, trace);
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
		{
		}

		static void Write(object message, LogType type)
		{
			Write(message, type, null);
		}

		static void Write(object message, LogType type, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Warning ? "Warning: " : (type == LogType.Log ? "" : "Error: ");
			Console.Out.WriteLine(prefix + text);
			Application.LogCallback callback = Application.s_LogCallback;
			if (callback != null)
				callback(text, stackTrace ?? Environment.StackTrace, type);
		}
	}
}
