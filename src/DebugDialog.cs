/*
 * Builds an unlocalized dialog entry from plain strings and hands it to DialogManager, showing a
 * "DebugDialog" prefab with two buttons only when the build mode is not release.
 */
using UnityEngine;

public class DebugDialog {

	public static DialogHandle DoDialog(string message, string title, string button1Text, MUICallback button1Callback, string button2Text, MUICallback button2Callback)
	{
		var data = new DialogElementUnlocalizedEntry();
		data.StringMessage = message;
		data.StringTitle = title;
		data.StringTextButton1 = button1Text;
		data.StringTextButton2 = button2Text;
		if ( GeneratedBuildData.instance.type != BuildMode.release ) // only show debug dialogs on non release just incase somehow get triggerred.
		{
			return DialogManager.instance.DoDialog( DialogElement.Spawn("DebugDialog", data, button1Callback, button2Callback ) );
		}
		// In release nothing is spawned, and 0 converts implicitly to a handle equal to
		// DialogHandle.Null.
		return 0;
	}
}
