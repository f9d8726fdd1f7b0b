// Stands in for Unity's engine API (UnityEngine.TouchScreenKeyboard, QualitySettings, Terrain): plain values.
namespace UnityEngine
{
	// The on-screen keyboard: open until closed; Player.TypeText sets the text of the one opened last.
	public sealed class TouchScreenKeyboard
	{
		static bool s_HideInput;
		internal static TouchScreenKeyboard s_Last;

		string m_Text;
		bool m_Active = true;
		bool m_Done;
		bool m_WasCanceled;

		TouchScreenKeyboard(string text)
		{
			m_Text = text ?? "";
		}

		public static bool hideInput
		{
			get { return s_HideInput; }
			set { s_HideInput = value; }
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			// Every option but the text is ignored, and no keyboard is shown.
			s_Last = new TouchScreenKeyboard(text);
			return s_Last;
		}

		public string text
		{
			get { return m_Text; }
			set { m_Text = value; }
		}

		public bool active
		{
			get { return m_Active; }
			set { m_Active = value; }
		}

		public bool done { get { return m_Done; } }
		public bool wasCanceled { get { return m_WasCanceled; } }

		internal void Finish()
		{
			m_Active = false;
			m_Done = true;
		}
	}

	public sealed class QualitySettings
	{
		public static int GetQualityLevel()
		{
			// Always 0 here. Unity gives the index of the quality level in use.
			return 0;
		}
	}

	public sealed class Terrain : Behaviour
	{
		public float basemapDistance = 1000f;
		public bool castShadows = true;
		public float detailObjectDensity = 1f;
		public float detailObjectDistance = 80f;
		public float heightmapPixelError = 5f;
		public float treeBillboardDistance = 50f;
		public float treeCrossFadeLength = 5f;
		public float treeDistance = 5000f;
		public int treeMaximumFullLODCount = 50;
	}
}
