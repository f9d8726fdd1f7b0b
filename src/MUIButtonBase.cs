/// <summary>
/// Turns the input events given to DoEvent into a button mode (Normal, Hover, Active or Disabled)
/// plus a toggled-on flag, and fires the matching callback fields. Every change to the mode, the
/// toggle or the disabled flag passes through CheckButtonMode. In play mode CheckButtonMode calls
/// the overridable UpdateButtonMode only when the combined state differs from the last one seen, so
/// subclasses redraw once per real change. While the disabled flag is set, GetButtonMode reports
/// Disabled, and the stored mode is kept for when the flag is cleared.
/// </summary>
[UnityEngine.ExecuteInEditMode] 
[UnityEngine.AddComponentMenu("")] 
public class MUIButtonBase : MUIInputBase
{
	public enum MUIButtonMode
	{
		Normal,
		Hover,
		Active,
		Disabled,
	}

	[UnityEngine.SerializeField] protected bool	isInDisabledState;
	[UnityEngine.SerializeField] private bool isToggledOn;				// don't access this directly - use IsToggled() and SetOn()

	public bool	isToggle;											// button is toggle-able
	public MUICallback clickCallback;
	public MUICallback disabledClickCallback;
	public MUICallback dragBeginCallback;
	public MUICallback dragEndCallback;
	public MUICallback pressAndHoldCallback;
	public MUICallback mouseOverCallback;
	public MUICallback mouseLeaveCallback;
	public MUICallback mouseDownCallback;
	public MUICallback mouseUpCallback;
	public MUICallback doubleClickCallback;
	public MUICallback mouseHoldCallback;
	
	/// <summary>
	/// Stays false until the first CheckButtonMode, so that first check always reaches
	/// UpdateButtonMode even when the default mode matches lastButtonMode.
	/// </summary>
	bool modeIsSet = false;
	MUIButtonMode lastButtonMode;
	bool lastToggledOn;
	MUIButtonMode buttonMode;
	
	// Use this for initialization
	public virtual void Awake()
	{
		SetButtonMode(MUIButtonMode.Normal);
	}
	
	/// <summary>
	/// Reads the mode through GetButtonMode, so it follows isInDisabledState rather than the stored
	/// buttonMode.
	/// </summary>
	public override bool isDisabled()
	{
		return (GetButtonMode() == MUIButtonMode.Disabled);
	}

    /// <summary>
    /// Only invokes clickCallback; unlike a real Click event it does not flip the toggle, change
    /// the mode or check the disabled flag.
    /// </summary>
    public void SimulateClick()
    {
        if (clickCallback != null)
        {
            clickCallback();
        }
    }

	public override bool DoEvent(MUIEvent ev)
	{
		if(!isInDisabledState)
		{
			switch (ev)
			{
			// mouseHoldCallback fires once here on the press, right after mouseDownCallback.
			case MUIEvent.MouseDown:
			
				SetButtonMode(MUIButtonMode.Active);
				if (mouseDownCallback != null)
				{
					mouseDownCallback();
				}
				if (mouseHoldCallback != null)
				{
					mouseHoldCallback();
				}
				break;

			case MUIEvent.MouseUp:

				// On iPhone and Android players a release returns the button to Normal; on other
				// platforms the pointer is still over it, so it goes to Hover.
				if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer 
                    || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
				{
					SetButtonMode(MUIButtonMode.Normal);
				}
				else
				{
					SetButtonMode(MUIButtonMode.Hover);
				}
				
				if(mouseUpCallback != null)
				{
					mouseUpCallback();
				}
				break;

			case MUIEvent.MouseOver:
				
				SetButtonMode(MUIButtonMode.Hover);

				if(mouseOverCallback != null)
				{
					mouseOverCallback();
				}
				break;
			case MUIEvent.MouseLeave:
				
				SetButtonMode(MUIButtonMode.Normal);
				
				if(mouseLeaveCallback != null)
				{
					mouseLeaveCallback();
				}
				
				// Leaving also fires mouseUpCallback, whether or not a MouseDown came before it.
				if(mouseUpCallback != null)
				{
					mouseUpCallback();
				}
				break;
			
			case MUIEvent.Click:
				// The toggle flips before clickCallback runs, so the callback already sees the new
				// value from IsToggled.
				if(isToggle)
				{
					SetOn(!isToggledOn);
				}
				if(clickCallback != null)
				{
					clickCallback();
				}
				break;
			
			case MUIEvent.DragBegin:
				if(dragBeginCallback != null)
				{
					dragBeginCallback();
				}
				break;
			
			case MUIEvent.DragEnd:
				if(dragEndCallback != null)
				{
					dragEndCallback();
				}
				break;
			
			case MUIEvent.PressAndHold:
				if(pressAndHoldCallback != null)
				{
					pressAndHoldCallback();
				}
				break;
			
			case MUIEvent.DoubleClick:
				if(doubleClickCallback != null)
				{
					doubleClickCallback();
					// Only a handled double click returns true and skips base.DoEvent; with no
					// callback it falls through to the base call.
					return true;
				}
				break;
				
			}
		}
		else
		{
			switch (ev)
			{
			case MUIEvent.MouseOver:
				// While disabled, hover and leave set the stored mode directly without
				// CheckButtonMode, so nothing redraws until SetDisabled(false) runs the check with
				// this stored mode.
				buttonMode = MUIButtonMode.Hover;
				break;
			case MUIEvent.MouseLeave:
				buttonMode = MUIButtonMode.Normal;
				break;
			case MUIEvent.Click:
				if(disabledClickCallback != null)
				{
					disabledClickCallback();
				}
				break;
			}	
		}

		return base.DoEvent(ev);
	}
	
	public virtual void SetButtonMode(MUIButtonMode mode)
	{
		buttonMode = mode;
		
		CheckButtonMode();
	}
	
	public virtual MUIButtonMode GetButtonMode()
	{
		if(this.isInDisabledState)
		{
			return MUIButtonMode.Disabled;
		}
		else
		{
			return buttonMode;
		}
	}
	
	/// <summary>
	/// Gives names such as "Hover" or "ToggledOnHover", which match the field names of
	/// MUIButtonStyle and MUIButtonStyleAdvanced.
	/// </summary>
	protected string GetButtonModeName()
	{
		if (isToggledOn)
		{
			return "ToggledOn" + GetButtonMode().ToString();	
		}
		else
		{
			return GetButtonMode().ToString();
		}
	}
	
	private void CheckButtonMode()
	{
		// Outside play mode the early return never applies, so UpdateButtonMode runs on every
		// call.
		if(UnityEngine.Application.isPlaying && (GetButtonMode() == lastButtonMode && lastToggledOn == isToggledOn && modeIsSet))
		{
			return;
		}
		
		lastButtonMode = GetButtonMode();
		lastToggledOn = isToggledOn;
		modeIsSet = true;
		
		UpdateButtonMode();
	}
	
	/// <summary>
	/// Empty hook that subclasses override to apply the visuals for the current mode.
	/// </summary>
	protected virtual void UpdateButtonMode()
	{
	}
	
	public void SetOn(bool value)
	{
		isToggledOn = value;
		CheckButtonMode();
	}
	
	public bool GetOn()
	{
		return isToggledOn;
	}
	
	public bool IsToggled()
	{
		return isToggledOn;
	}
	
	public void SetDisabled(bool value)
	{
		// Setting the value it already has runs no check.
		if(value != isInDisabledState)
		{
			isInDisabledState = value;
			CheckButtonMode();
		}
	}
	
	public bool GetDisabled()
	{
		return isInDisabledState;
	}
}
