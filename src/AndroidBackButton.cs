/*
 * Lets the back-button manager click this GameObject's MUIButton on Escape, registering while
 * enabled; higher priority values are tried first.
 */
using EMTween;
using UnityEngine;

public class AndroidBackButton : MonoBehaviour
{
	public int priority;

    void OnEnable()
    {
        if (AndroidBackButtonManager.instance != null)
        {
            AndroidBackButtonManager.instance.AddButton(this);
        }
    }

    void OnDisable()
    {
        if (AndroidBackButtonManager.instance != null)
        {
            AndroidBackButtonManager.instance.RemoveButton(this);
        }
    }

    /// <summary>
    /// True only when an enabled MUIButton was clicked; a disabled or missing button returns false,
    /// so the manager tries the next one.
    /// </summary>
    public bool Activate()
    {
        MUIButton button = GetComponent(typeof(MUIButton)) as MUIButton;
        if (button != null)
        {
            if (!button.GetDisabled())
            {
                button.DoEvent(MUIEvent.Click);
                return true;
            }
        }
        else
        {
            GeneratedPlugin.DebugLogError("no button!");
            
        }

        return false;
    }
}
