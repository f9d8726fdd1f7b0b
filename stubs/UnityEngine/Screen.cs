// Stands in for Unity's engine API (UnityEngine.Screen): a fixed landscape phone screen.
namespace UnityEngine
{
	public sealed class Screen
	{
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }
	}
}
