using UnityEngine;

/// <summary>
/// The scenes of the project's own tools, booted by the start's first argument (./start.sh Examples): the UI
/// examples and the server test buttons. Nothing in the game loads them.
/// </summary>
public class ToolScenes
{
	// "Examples": the UI camera and the initializer that opens the examples' main screen.
	public static void Examples()
	{
		new GameObject("UICamera").AddComponent<MUISystem>();
		new GameObject("ScreenExampleInitializer").AddComponent<ScreenExampleInitializer>();
	}

	// "TestSync": the OnGUI buttons that send test requests to the server and log its replies.
	public static void TestSync()
	{
		new GameObject("TestSyncAboutIt").AddComponent<TestSyncAboutIt>();
	}
}
