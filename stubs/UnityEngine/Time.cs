// Stands in for Unity's engine API (UnityEngine.Time and AudioSettings): clocks moved by the fixed step of Player.Frame.
namespace UnityEngine
{
	public class Time
	{
		static float s_Time;
		static float s_DeltaTime;
		static float s_RealTime;
		static int s_FrameCount;
		static float s_TimeScale = 1f;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		/// <summary>
		/// Equal to deltaTime here. Unity gives a smoothed average over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return s_DeltaTime; } }
		public static float realtimeSinceStartup { get { return s_RealTime; } }
		public static int frameCount { get { return s_FrameCount; } }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value; }
		}

		internal static void Advance(float step)
		{
			s_FrameCount++;
			s_DeltaTime = step * s_TimeScale;
			s_Time += s_DeltaTime;
			s_RealTime += step;
			AudioSettings.s_DspTime += step;
		}

	}

	public sealed class AudioSettings
	{
		internal static double s_DspTime;

		public static double dspTime { get { return s_DspTime; } }
	}
}
