/*
 * Dialog whose title, message and button labels are plain strings set through JSON fields hidden
 * in the inspector. After the base dialog setup, OnDialogSpawn copies each string into its
 * MUIText, skipping any text component left unassigned.
 */
using RedBlueGames;
using UnityEngine;
using JsonFx.Json;

[AddComponentMenu("DALVERO/UI/DialogElementUnlocalized")]
[JsonDataClass(true, true, true)]
public class DialogElementUnlocalized : DialogElement {
	[JsonDataField, HideInInspector]
	public string StringTextButton1;
	public MUIText TextButton1;
	[JsonDataField, HideInInspector]
	public string StringTextButton2;
	public MUIText TextButton2;
	[JsonDataField, HideInInspector]
	public string StringTitle;
	public MUIText Title;
	[JsonDataField, HideInInspector]
	public string StringMessage;
	public MUIText Message;

	public override void OnDialogSpawn () {
		if(TextButton1 != null) TextButton1 .SetUnlocalizedText(StringTextButton1, false);
		if(TextButton2 != null) TextButton2 .SetUnlocalizedText(StringTextButton2, false);
		if(Title != null) Title            .SetUnlocalizedText(StringTitle,        false);
		if(Message != null) Message        .SetUnlocalizedText(StringMessage,      false);
	}

}
