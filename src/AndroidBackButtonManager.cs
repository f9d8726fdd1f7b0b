/*
 * Sends Escape to the highest-priority registered back button that accepts it, otherwise to an
 * optional pause callback and then to the game manager's back navigation. Buttons join and leave
 * the sorted list as they are enabled and disabled, and an exit dialog ends the process when
 * confirmed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode()]
public class AndroidBackButtonManager : MonoBehaviour 
{
    private static AndroidBackButtonManager _instance;
    public delegate bool PauseGame();
    public PauseGame PauseCallback;

    private List<AndroidBackButton> buttonList = new List<AndroidBackButton>();
    private DialogHandle dialogHandle = DialogHandle.Null;

    #region singleton
    /// <summary>
    /// On first read creates a GameObject kept across scene loads and adds this component to it.
    /// </summary>
    public static AndroidBackButtonManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("AndroidBackButtonManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AndroidBackButtonManager>();
            }
            return _instance;
        }
    }

    void OnApplicationQuit() 
    {
        DestroyImmediate(gameObject);
    }
    #endregion

	/// <summary>
	/// Outside play mode the object destroys itself, so instances created in the editor do not
	/// linger.
	/// </summary>
	public virtual void OnEnable()
	{
		if(!Application.isPlaying)
		{
			DestroyImmediate(gameObject);
		}
	}

    public void AddButton(AndroidBackButton button)
    {
        buttonList.Add(button);
        // The arguments are swapped so the list is sorted by descending priority; e.g. priorities
        // 1, 5, 3 become 5, 3, 1.
        buttonList.Sort((e2, e1) => e1.priority.CompareTo(e2.priority));
    }

    public void RemoveButton(AndroidBackButton button)
    {
        buttonList.Remove(button);
    }

    public void CheckInput()
    {
        if (InputEx.GetKeyDown(KeyCode.Escape))
        {
            bool anyButtons = false;
            for(int x=0; x    <buttonList.Count; x++)
            {
                if(buttonList[x].Activate())
                {
                    anyButtons = true;
                    InputEx.ConsumeKey(KeyCode.Escape);
                    break;
                }
            }
            // When no button took Escape, a pause callback returning true leaves the key
            // unconsumed and skips back navigation.
            if (!anyButtons)
            {
                if (PauseCallback != null)
                {
                    if (PauseCallback())
                    {
                        //if the game was paused, do nothing
                        return;
                    }
                }
                GameManager.instance.DoNavigateBack();
                InputEx.ConsumeKey(KeyCode.Escape);
            }
        }
    }

    public void DoBackButtonDialog()
    {
        // Closes the dialog opened by the previous call before opening another and keeping its
        // handle.
        DialogManager.instance.CloseDialog(dialogHandle);
        dialogHandle = Dialog.DoDialog(GlobalDialogData.instance.ExitGameDialog, null, dialogOKCallback);
    }

    public void dialogOKCallback()
    {
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }
}
