using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

/// <summary>
/// Selection wheel for rebuilding a flag. It stores colour 0 to 3, size 0 to 2 and wind speed 1 to
/// 3, with -1 meaning unset.
/// </summary>
public class FlagEditUI : MonoBehaviour 
{
	//reference to the backgrounds
	public SpriteRenderer backgroundSpriteRenderer;
	public Sprite backgroundSprite;
	public Sprite backgroundSpriteColor;
	public Sprite backgroundSpriteSize;
	public Sprite backgroundSpriteWind;
    //reference all highlight objects
    [SerializeField]
    GameObject Highlight_Blue;
    [SerializeField]
    GameObject Highlight_Checkered;
    [SerializeField]
    GameObject Highlight_Red;
    [SerializeField]
    GameObject Highlight_Yellow;
    [SerializeField]
    GameObject Highlight_Size_Large;
    [SerializeField]
    GameObject Highlight_Size_Med;
    [SerializeField]
    GameObject Highlight_Size_Small;
    [SerializeField]
    GameObject Highlight_Wind_High;
    [SerializeField]
    GameObject Highlight_Wind_Med;
    [SerializeField]
    GameObject Highlight_Wind_Low;
	//sprite renderer for preview. 
	[SerializeField]
	SpriteRenderer flagPreviewSpriteRenderer;
	[SerializeField]
	Sprite[] flagPreviewSprites;
	
	//the z value when shown
	private float vizibleZPos = 2002f;
	private float hiddenZPos = 1950f;
	
	//the current background sprite
	private int flagWheelHighlight = 2;
	
	private int blue = 1;
	private int checkered = 3;
	private int red = 0;
	private int yellow = 2;
	private int flagColor = -1;

	private int windHigh = 3;
	private int windLow = 1;
	private int windMed = 2;
	private int flagWindSpeed = -1;

	[SerializeField]
	private float[] FlagSizes = new float[] {100f,75f,50f};
	private int sizeLarge = 0;
	private int sizeMed = 1;
	private int sizeSmall = 2;
	private int flagSize = -1;

	private AwarenessEngine engine;
	
	//static dictionaries for administrative purposes that might move or 
	//be useful on the back end
    static private Dictionary<string, int> wheelHighlight = new Dictionary<string, int>()
    {
        { "none", AwarenessEngine.FLAG_WHEEL_HIGHTLIGHT_NONE },
        { "color", AwarenessEngine.FLAG_WHEEL_HIGHTLIGHT_COLOR },
        { "size", AwarenessEngine.FLAG_WHEEL_HIGHTLIGHT_SIZE },
        { "wind", AwarenessEngine.FLAG_WHEEL_HIGHTLIGHT_WIND },
        { "all", AwarenessEngine.FLAG_WHEEL_HIGHTLIGHT_ALL },
    };

    static private Dictionary<string, int> flagWheelSection = new Dictionary<string, int>()
    {
        { "none", AwarenessEngine.FLAG_WHEEL_SECTION_NONE },
        { "color", AwarenessEngine.FLAG_WHEEL_SECTION_PLACE },
        { "size", AwarenessEngine.FLAG_WHEEL_SECTION_SIZE },
        { "wind", AwarenessEngine.FLAG_WHEEL_SECTION_WIND },
        { "height", AwarenessEngine.FLAG_WHEEL_SECTION_HEIGHT },
    };

	// Use this for initialization
	void Start () 
	{
		engine = UnityEngine.Object.FindObjectOfType(typeof(AwarenessEngine)) as AwarenessEngine;
		
		Hide();
	}
	
	//set the FlagWheel to no user selections
	private void ResetFlagWheel()
	{
		//set the flag wheel highlight
		flagWheelHighlight = 3;
		//set the flag attributes to none
		flagColor = -1;
		flagSize = -1;
		flagWindSpeed = -1;

		//set the backbround sprite based on the current flagWheelHighlight
		SetBackgroundSprite(flagWheelHighlight);
        SetPreviewSprite();
		
		//turn off all highlights 
		Unhighlight(Highlight_Blue);
		Unhighlight(Highlight_Checkered);
		Unhighlight(Highlight_Red);
		Unhighlight(Highlight_Yellow);
		
		Unhighlight(Highlight_Wind_High);
		Unhighlight(Highlight_Wind_Med);
		Unhighlight(Highlight_Wind_Low);
		
        Unhighlight(Highlight_Size_Large);
        Unhighlight(Highlight_Size_Med);
        Unhighlight(Highlight_Size_Small);
	}

    private void SetBackgroundSprite( int bgHighlight)
    {
        //set the backbround sprite based on the current flagWheelHighlight
        switch(bgHighlight)
        {
            case 4:
                backgroundSpriteRenderer.sprite = backgroundSpriteColor;
                break;
            case 3:
                backgroundSpriteRenderer.sprite = backgroundSpriteSize;
                break;
            case 2:
                backgroundSpriteRenderer.sprite = backgroundSpriteWind;
                break;
            default:
                backgroundSpriteRenderer.sprite = backgroundSprite;
                break;
        }
        
    }

	/// <summary>
	/// 1 asks the player to place the flag, 2 is wind, 3 is size and 4 is colour; any other value
	/// falls back to the size prompt.
	/// </summary>
	private void SetFlagWheelText(int selectedSection)
	{
        ManagedEntryRef flagWheelText = null;
        switch(selectedSection)
        {
            case 1:
                flagWheelText = ScreenAwarenessSubmit.instance.textPlaceFlag;
                break;
            case 2:
                flagWheelText = ScreenAwarenessSubmit.instance.textWindSpeed;
                break;
            case 3:
                flagWheelText = ScreenAwarenessSubmit.instance.textFlagSize;
                break;
            case 4:
                flagWheelText = ScreenAwarenessSubmit.instance.textFlagColor;
                break;
            default:
                flagWheelText = ScreenAwarenessSubmit.instance.textFlagSize;
                break;
        }
        ScreenAwarenessSubmit.instance.SetFlagWheelText(flagWheelText);
	}
	private void SetPreviewSprite()
	{
		// With no size chosen the preview is drawn at the large size.
		if (flagSize >= 0) 
		{
			flagPreviewSpriteRenderer.transform.localScale = new Vector3(FlagSizes[flagSize],FlagSizes[flagSize],1f);
		}
		else 
		{
			flagPreviewSpriteRenderer.transform.localScale = new Vector3(FlagSizes[sizeLarge],FlagSizes[sizeLarge],1f);
		}

		// The preview name is built like in DisplayFlag, but wind here is 1 to 3 and colour is 0
		// to 3, with White when no colour is set.
		string texture = "Wind";
			
		switch (flagWindSpeed) 
		{
			case 1:
				texture = "Low" + texture;
				break;
			case 2:
				texture = "Medium" + texture;
				break;
			case 3:
				texture = "High" + texture;
				break;
			default:
				texture = "Low" + texture;
				break;
		}
			
		switch (flagColor) 
		{
			case 0:
				texture += "Red";
				break;
			case 1:
				texture += "Blue";
				break;
			case 2:
				texture += "Yellow";
				break;
			case 3:
				texture += "Checkered";
				break;
            case 5:
                texture += "White";
                break;
            default:
                texture += "White";
				break;
		}
		
		for (int i = 0; i < flagPreviewSprites.Length; i++) 
		{      
			if (flagPreviewSprites[i].name == texture)
			{
				flagPreviewSpriteRenderer.sprite = flagPreviewSprites[i];
			}
		}
	}
	
	//show and set the location to layer based on state
	private void Show()
	{
		Vector3 newPos = transform.position;
		newPos.z = vizibleZPos;
		transform.position = newPos;

        ScreenAwarenessSubmit.instance.FeedbackText.gameObject.SetActive(false);
        ScreenAwarenessSubmit.instance.SetFlagWheelText(true);
	}
	
	//called from outside when we want to show a pre-filled flag wheel. 
	public void Show(int color, int size, int windSpeed)
	{
		SetAttributes(color,size,windSpeed);
		Show();
	}
	
	//show and set the location to layer based on state
	public void Hide()
	{
		ResetFlagWheel();

        // Hide already runs from Start, before the submit screen instance may exist.
        if (ScreenAwarenessSubmit.instance != null)
        {
            ScreenAwarenessSubmit.instance.SetFlagWheelText(false);
        }

		Vector3 newPos = transform.position;
		newPos.z = hiddenZPos;
		transform.position = newPos;
	}
	
	/// <summary>
	/// Turns display values into wheel values: wind 0 to 2 becomes 1 to 3, and colour 1 to 4 (red,
	/// blue, yellow, checkered) becomes 0, 1, 2, 3.
	/// </summary>
	private void SetAttributes(int color, int size, int windSpeed)
	{
		flagWindSpeed = windSpeed + 1;
		flagSize = size;
		
		// A colour outside 1 to 4 leaves flagColor as it was.
		switch (color)
		{
		case 1:
			flagColor = red;
			break;
		case 2:
			flagColor = blue;
			break;
		case 3:
			flagColor = yellow;
			break;
		case 4:
			flagColor = checkered ;
			break;
		}
		
		UpdateUI();
	}
	
	//Updates flag color
	private void SetColor(int color)
	{
		flagColor = color;
		flagWheelHighlight = 4;
	}
	
	//Updates flag size
	private void SetSize(int size)
	{
		flagSize = size;
		flagWheelHighlight = 3;
	}

	//Updates flag wind speed
	private void SetWindSpeed(int windSpeed)
	{
		flagWindSpeed = windSpeed;
		flagWheelHighlight = 2;
	}
	
	//function called from ScreenAwarenessSubmit to support one click GUI
	public void HandleGUIButtonPress(GameObject guiButton)
	{	
		// Buttons are matched by GameObject name, so renaming a button in the scene silently
		// disables it.
		switch (guiButton.name)
		{
			case "Btn_Color_Blue":
				SetColor(blue);
				break;
			case "Btn_Color_Checkered":
				SetColor(checkered);
				break;
			case "Btn_Color_Red":
				SetColor(red);
				break;
			case "Btn_Color_Yellow":
				SetColor(yellow);
				break;
			case "Btn_Size_Large":
				SetSize(sizeLarge);
				break;
			case "Btn_Size_Med":
				SetSize(sizeMed);
				break;
			case "Btn_Size_Small":
				SetSize(sizeSmall);
				break;
			case "Btn_WSpeed_High":
				SetWindSpeed(windHigh); 
				break;
			case "Btn_WSpeed_Low":
				SetWindSpeed(windLow);
				break;
			case "Btn_WSpeed_Med":
				SetWindSpeed(windMed);
				break;
			case "Btn_PlaceFlag":
				PlaceFlag(); 
				// Returns without UpdateUI; any warning coroutine refreshes the UI itself once its
				// flashing ends.
				return; //will update the UI if they have not made all the selections already. 
		}
		
		UpdateUI();
		
	}
	
	//change the UI based on the selections made
	//show the right highlights
	private void UpdateUI()
	{
		// Wind uses greater than 0 because its unset value is -1 and valid values start at 1.
		if (flagColor >= 0 && flagSize >= 0 && flagWindSpeed > 0)
		{
			flagWheelHighlight = 1;
		}

        SetPreviewSprite();

        SetBackgroundSprite(flagWheelHighlight);

		SetFlagWheelText(flagWheelHighlight);
		
		// Everything is cleared first so exactly one highlight is on per section.
		Unhighlight(Highlight_Blue);
		Unhighlight(Highlight_Checkered);
		Unhighlight(Highlight_Red);
		Unhighlight(Highlight_Yellow);
		
		Unhighlight(Highlight_Wind_High);
		Unhighlight(Highlight_Wind_Med);
		Unhighlight(Highlight_Wind_Low);
		
		Unhighlight(Highlight_Size_Large);
		Unhighlight(Highlight_Size_Med);
		Unhighlight(Highlight_Size_Small);
		
		switch (flagColor)
		{
			case 0:
				Highlight(Highlight_Red);
				break;
			case 1:
				Highlight(Highlight_Blue);
				break;
            case 2:
				Highlight(Highlight_Yellow);
				break;
			case 3:
				Highlight(Highlight_Checkered);
				break;
		}
		
		switch (flagWindSpeed)
		{
			case 3:
				Highlight(Highlight_Wind_High);
				break;
			case 2:
				Highlight(Highlight_Wind_Med);
				break;
			case 1:
				Highlight(Highlight_Wind_Low);
				break;
		}

        if (flagSize == sizeLarge)
        {
            Highlight(Highlight_Size_Large);
        }
        else if (flagSize == sizeMed)
        {
            Highlight(Highlight_Size_Med);
        }
        else if (flagSize == sizeSmall)
        {
            Highlight(Highlight_Size_Small);
        }
		
	}
	
	//send the request to engine to place the flag through UI input or in code
	private void PlaceFlag()
	{ 
		// Check if any selections are not complete
		// If they are not, give them feedback
		// else - send the request to Submit the flag.
		if (flagColor < 0 || flagSize < 0 || flagWindSpeed <= 0)
		{
			//check which section is not complete
			if(flagColor < 0)
			{
				// Each missing section flashes separately, so several sections can flash at once.
				StartCoroutine(Warning("color"));
			}
			
			if(flagSize < 0)
			{
				StartCoroutine(Warning("size"));
			}
			
			if(flagWindSpeed <= 0 )
			{
				StartCoroutine(Warning("windSpeed"));
			}
		}
		else
		{
			Submit();
		}
	}

    private void Submit()
    {
        // Converts back to the engine's form: colour +1 gives 1 to 4, wind -1 gives 0 to 2, size
        // unchanged, e.g. red 0 and high 3 are sent as 1 and 2.
        engine.FinishedFlagEdit( flagColor + 1, flagSize, flagWindSpeed - 1 );
    }
	
	//Warning coroutene - called when all the selections are only partially complete.
	IEnumerator Warning(string section) 
	{
		switch (section)
		{
		case "color":
			StartCoroutine(Flash(Highlight_Blue,3));
			StartCoroutine(Flash(Highlight_Checkered,3));
			StartCoroutine(Flash(Highlight_Red,3));
			// Only the last flash is awaited; the others run for the same 0.25 s steps, so all
			// finish together.
			yield return StartCoroutine(Flash(Highlight_Yellow,3));
			break;
		case "size":
			StartCoroutine(Flash(Highlight_Size_Large,3));
			StartCoroutine(Flash(Highlight_Size_Med,3));
			yield return StartCoroutine(Flash(Highlight_Size_Small,3));
			break;
		case "windSpeed":
			StartCoroutine(Flash(Highlight_Wind_High,3));
			StartCoroutine(Flash(Highlight_Wind_Low,3));
			yield return StartCoroutine(Flash(Highlight_Wind_Med,3));
			break;
		}
        UpdateUI();
	}
	
	//called by Warning Courtine to flash the GUI - passed how many flashes.
	IEnumerator Flash(GameObject flashObject, int numFlashes)
	{
		// Each flash takes 0.5 s, so 3 flashes take 1.5 s and leave the object turned off.
		for(int i = 0; i < numFlashes; i++)
		{
			Highlight(flashObject);
			yield return new WaitForSeconds(.25f);
			Unhighlight(flashObject);
			yield return new WaitForSeconds(.25f);
		}
	}
	
	//highlight the object passed
    private void Highlight(GameObject showObject)
	{
        showObject.SetActive(true);
	}
	
    //unhighlight the object passed
    private void Unhighlight(GameObject hideObject )
	{
		hideObject.SetActive(false);
	}
}
