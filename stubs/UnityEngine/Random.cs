// Stands in for Unity's engine API (UnityEngine.Random): seeded anew at each launch, as Unity's player does;
// seedable, so that a run repeats.
namespace UnityEngine
{
	public sealed class Random
	{
		static int s_Seed = System.Environment.TickCount;
		static System.Random s_Random = new System.Random(s_Seed);

		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Random = new System.Random(value); }
		}

		public static float value
		{
			get { return (float)s_Random.NextDouble(); }
		}

		// Inclusive of both ends for floats, max exclusive for ints (as Unity).
		public static float Range(float min, float max)
		{
			return min + (float)s_Random.NextDouble() * (max - min);
		}

		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return s_Random.Next(min, max);
		}
	}
}
