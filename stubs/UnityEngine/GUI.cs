// Stands in for Unity's engine API (UnityEngine.GUI, GUILayout, GUILayoutOption, Gizmos): nothing is drawn; a button
// reports a click when Player.GuiClick holds its label (set with Player.ClickGui), once.
namespace UnityEngine
{
	public class GUI
	{
		public static bool Button(Rect position, string text)
		{
			return Clicked(text);
		}

		internal static bool Clicked(string text)
		{
			if (Player.GuiClick == null || Player.GuiClick != text)
				return false;
			Player.GuiClick = null;
			Player.GuiPressed = text;
			return true;
		}
	}

	public class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return GUI.Clicked(text);
		}
	}

	public sealed class GUILayoutOption
	{
	}

	public sealed class Gizmos
	{
		static Color s_Color = Color.white;

		public static Color color
		{
			get { return s_Color; }
			set { s_Color = value; }
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}
}
