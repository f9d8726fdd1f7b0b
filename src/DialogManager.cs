/*
 * Keeps one visible dialog and a stack of hidden ones. DoDialog hides the current dialog, pushes
 * it onto the stack and makes the new pool reference active under a fresh id. Closing a dialog for
 * good despawns it, and its despawn callback, Refresh, reopens the most recently stacked dialog
 * when nothing is active. Ids come from a static counter shared by all managers, and the handle
 * type converts to and from int.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogData {
    public PoolRef poolRef;
    public int id = -1;
}

public struct DialogHandle {
    public int id;
    /// <summary>
    /// DoDialog never issues id 0, so this value marks no dialog.
    /// </summary>
    public static readonly DialogHandle Null = new DialogHandle(0);

    public DialogHandle(int id) {
        this.id = id;
    }

     public static implicit operator int (DialogHandle d) {
        return d.id;
    }

    public static implicit operator DialogHandle (int i) {
        return new DialogHandle(i);
    }
}

[AddComponentMenu("")]
public class DialogManager : MonoBehaviour {
    /// <summary>
    /// Stack cap: pushing a 21st hidden dialog drops the oldest one.
    /// </summary>
    private const int MAX_NUMBER_OF_DIALOGS = 20;

	private static DialogManager _instance = null;
	public static DialogManager instance {
		get {
			if( _instance == null ) {
                GameObject g = new GameObject("DialogManager");
                DontDestroyOnLoad(g);
				_instance = g.AddComponent<DialogManager>();
			}
			return _instance;
		}
	}

	void OnApplicationQuit () {
		DestroyImmediate(gameObject);
	}

    // Can be called in the editor when not playing; the object is destroyed then.
    public virtual void OnEnable() {
        if (!Application.isPlaying) {
            DestroyImmediate(gameObject);
        }
    }

    protected DialogData activeDialog;
    private List<DialogData> dialogList = new List<DialogData>();

    private static int lastId = 0;

    public bool IsDialogActive() {
        return activeDialog != null;
    }

    public void CloseDialog(DialogHandle id) {
        // A match on the active dialog closes it for good; otherwise the hidden copy is only taken
        // off the stack, since it was already despawned when hidden.
        if (activeDialog != null && activeDialog.id == id) {
            CloseActiveDialog(true);
        } else {
            for (int i = 0; i < dialogList.Count; i++) {
                if (dialogList[i].id == id) {
                    dialogList.RemoveAt(i);
                    break;
                }
            }
        }
    }

    public int DoDialog(PoolRef poolRefIn) {
        CloseActiveDialog(false);
        // Counts up from 1: lastId 0 gives 1, and 1 gives 2. On int overflow, lastId + 1 wraps
        // negative and Max resets it to 1.
        int id = Mathf.Max(1, lastId + 1);
        DialogData newDialog = new DialogData();
        newDialog.id = id;
        newDialog.poolRef = poolRefIn;
        activeDialog = newDialog;
        lastId = id;
        return id;
    }

    public static MUICallback CreateDialogCallback(MUICallback callback) {
        // Closing runs before the caller's callback, so a callback that opens a new dialog does
        // not have it closed by the same click.
        MUICallback del = () => {
            DialogManager.instance.CloseActiveDialog(true);
            if (callback != null) {
                callback();
            }
            return;
        };
        return del;
    }

    public void CloseActiveDialog(bool closeForever) {
        CloseDialog(activeDialog, closeForever);
        activeDialog = null;
    }

    public void Refresh() {
        if (activeDialog == null) {
            OpenNextDialog();
        }
    }

    // Hides the dialog; unless closed forever it is kept so it can be shown again.
    private void CloseDialog(DialogData dialog, bool closeForever) {
        if (dialog == null) {
            return;
        }
        if (!closeForever) {
            dialogList.Add(dialog);
            if (dialogList.Count > MAX_NUMBER_OF_DIALOGS) {
                dialogList.RemoveAt(0);
            }
        }
        PoolObject dialogPoolObject = dialog.poolRef.GetPoolObject<PoolObject>();
        dialogPoolObject.DespawnCallback = Refresh;
        dialog.poolRef.Despawn(); // Hide Instead.
    }

    protected void OpenNextDialog() {
        if (dialogList.Count > 0) {
            // Last in, first out: the dialog hidden most recently comes back first.
            DialogData initData = dialogList[dialogList.Count - 1];
            dialogList.Remove(initData);
            initData.poolRef.Respawn();
            activeDialog = initData;
        }
    }

    public bool DialogActive() {
        return activeDialog != null;
    }

	// Unity native function.
	void Update() {
	
	}
}
