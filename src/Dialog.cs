/*
 * Shows a pop-up dialog whose title, message, two button labels and image come from a data entry,
 * optionally spawned from a replacement prefab. DoDialog resolves the entry, reads its
 * prefabOverride field by reflection, spawns the dialog and hands it to DialogManager.
 * OnDialogSpawn fills the text and image slots, sets GameManager's dialogActive flag and
 * subscribes to onCloseDialog. OnDialogDespawn undoes the subscription and clears the flag, so
 * spawn and despawn must stay paired or a stale handler would keep closing dialogs.
 */
using UnityEngine;


using System.Reflection;



[JsonDataClass(supportsInheritance=true)]

[AddComponentMenu("DALVERO/UI/DialogElementUnlocalized")]

public class Dialog : DialogElement

{

	[JsonDataField]

	[RequireType(typeof(GameObject))]

	[HideInInspector]

    public AssetManagerRef prefabOverride;



	[JsonDataField]

	[RequireType(typeof(LocalizedStringEntry))]

	[HideInInspector]

	public ManagedEntryRef TextButton1;

	

	[JsonDataField]

	[RequireType(typeof(LocalizedStringEntry))]

    [HideInInspector]

    public ManagedEntryRef TextButton2;



    [JsonDataField]

	[RequireType(typeof(LocalizedStringEntry))]

	[HideInInspector]

	public ManagedEntryRef Title;

	

	[JsonDataField]

	[RequireType(typeof(LocalizedStringEntry))]

	[HideInInspector]

	public ManagedEntryRef Message;



	[JsonDataField]

	[RequireType(typeof(MUITextureAsset))]

	[HideInInspector]

	public AssetManagerRef Image;



	public MUIText MUITextButton1 = null;

	public MUIText MUITextButton2 = null;

	public MUIText MUITextTitle = null;

	public MUIText MUITextMessage = null;

	public MUIImage MUIImage = null;



    // helper static function for loading a dialog with flexibility on overriding the prefab
    public static DialogHandle DoDialog(ManagedEntryRefStruct dialogRef, MUICallback callback1 = null, MUICallback callback2 = null, params object[] extraParams)
    {
		JsonToMonoEntry entry = dialogRef.Get<JsonToMonoEntry>();
		if(entry != null)
	    {
			AssetManagerRef prefabOverride = null;
			// Reflection finds a public field named prefabOverride on whatever concrete entry type
			// was resolved, so entry types that lack it still spawn, with a null override.
			FieldInfo pref_ov = entry.GetType().GetField("prefabOverride");
			if(pref_ov != null)
			{
				prefabOverride = pref_ov.GetValue(entry) as AssetManagerRef;
			}
		
			return DialogManager.instance.DoDialog(Spawn(prefabOverride, entry, callback1, callback2, extraParams));
		}
		else
		{
			Debug.LogError("failed to spawn dialog with id "+dialogRef.id);
		}
		
        // Reached only when the entry could not be resolved; callers get a handle cast from 0
        // rather than a live dialog.
        return (DialogHandle)0;
    }

	public override void OnDialogSpawn()
	{
		// The title is cleared first, so a prefab's leftover title text does not linger if the
		// Title reference yields nothing.
		MUITextTitle.SetUnlocalizedText(string.Empty);
		
		GameManager.instance.dialogActive = true;

		InitializedText(MUITextButton1, TextButton1);
		InitializedText(MUITextButton2, TextButton2);
		InitializedText(MUITextTitle, Title);
		InitializedText(MUITextMessage, Message);

		if(MUIImage != null)
		{
			MUIImage.SetImageTexture(Image.Get<MUITextureAsset>());
		}

		// Any onCloseDialog raised while this dialog is up closes the active dialog through
		// CloseDialog.
		GameManager.instance.onCloseDialog += CloseDialog;
	}

	public override void OnDialogDespawn()
	{
		GameManager.instance.onCloseDialog -= CloseDialog;
		GameManager.instance.dialogActive = false;
	}

    private void CloseDialog()
    {
        DialogManager.instance.CloseActiveDialog(true);
    }


	/// <summary>
	/// A null text slot is skipped, so prefabs without a second button or a title still initialize.
	/// </summary>
	private void InitializedText(MUIText text, ManagedEntryRef stringRef)
	{
		if (text != null)
		{
			text.SetText(stringRef);
		}
	}
}
