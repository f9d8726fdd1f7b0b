/*
 * Shows one flag or one decoy object on the course at a given location, size and depth layer.
 * SetDisplayFlagInfo or SetFalseFlag must be called first to pick the sprite, scale and type. Show
 * then places the sprite, enables the collider and, by type, sets the z layer, transparency,
 * highlight blinking, sound and tutorial circle. Display runs that as a timed coroutine, and Hide
 * undoes it. The sprites are looked up by name in flagSprites.
 */
using UnityEngine;
using System.Collections;
using System;

public class DisplayFlag : MonoBehaviour 
{
    // Member Variables
	int flagType;
	/// <summary>
	/// Read every frame by FlashHighlight; Hide clears it, which ends that blinking loop.
	/// </summary>
	bool isDisplaying;
	/// <summary>
	/// 1 red, 2 blue, 3 yellow, 4 checkered when building the sprite name; any other value adds no
	/// colour suffix.
	/// </summary>
	int flagColor;
    /// <summary>
    /// 0 low, 1 medium, 2 high; any other value falls back to low.
    /// </summary>
    int flagWindSpeed;
    Vector2 flagSize;
    Vector2 flagLocation;

    public Sprite lowWindHighlight;
    public Sprite mediumWindHighlight;
    public Sprite highWindHighlight;

    public GameObject tutorialCircle;

    //Flag sprite game objects
    public Sprite[] flagSprites;
	public GameObject flagSprite;
    SpriteRenderer flagSpriteRenderer;
    [SerializeField]
    GameObject Highlight;
    SpriteRenderer highlightSpriteRenderer;

	// The sound control 
	private SoundControl mySoundControl;
	/// <summary>
	/// Holds the shared gopher flag, so only one decoy per reset of that flag gets the gopher
	/// sound.
	/// </summary>
	private AwarenessEngine myEngine;
	
	//Sound ID variable
	private int soundID = -1;

    // Use this for initialization
    void Start()
    {
        mySoundControl = UnityEngine.Object.FindObjectOfType(typeof(SoundControl)) as SoundControl;
        myEngine = UnityEngine.Object.FindObjectOfType(typeof(AwarenessEngine)) as AwarenessEngine;

		//Setup the sprite renderer
		flagSpriteRenderer = flagSprite.GetComponent<SpriteRenderer>();
		// Both sprites start hidden; only Show makes them visible.
		flagSprite.SetActive(false);
        highlightSpriteRenderer = Highlight.GetComponent<SpriteRenderer>();
        Highlight.SetActive(false);
	}
	
	
	/// <summary>
	/// Builds a sprite name from wind and colour and picks the matching sprite. Example: wind speed
	/// 1 and colour 2 give "MediumWindBlue". If several sprites share the name, the last one wins;
	/// if none match, the renderer keeps its previous sprite.
	/// </summary>
	private void SetFlagTexture()
	{
        string texture = "Wind";

        switch (flagWindSpeed)
        {
            case 0:
                texture = "Low" + texture;
                highlightSpriteRenderer.sprite = lowWindHighlight;
                break;
            case 1:
                texture = "Medium" + texture;
                highlightSpriteRenderer.sprite = mediumWindHighlight;
                break;
            case 2:
                texture = "High" + texture;
                highlightSpriteRenderer.sprite = highWindHighlight;
                break;
            default:
                texture = "Low" + texture;
                highlightSpriteRenderer.sprite = lowWindHighlight;
                break;
        }

        switch (flagColor)
        {
            case 1:
                texture += "Red";
                break;
            case 2:
                texture += "Blue";
                break;
            case 3:
                texture += "Yellow";
                break;
            case 4:
                texture += "Checkered";
                break;
        }

        for (int i = 0; i < flagSprites.Length; i++) 
        {
			if (flagSprites[i].name == texture) 
            {
                flagSpriteRenderer.sprite = flagSprites[i];
			}
		}

        // Flag size becomes the x and y scale directly, with z kept at 1.
        transform.localScale = new Vector3(flagSize.x, flagSize.y, 1);
	}

	/// <summary>
	/// Waits delay seconds, shows, then adds frame time until duration has passed before hiding; it
	/// must be run with StartCoroutine.
	/// </summary>
	public IEnumerator Display(float delay, float duration)
    {
        yield return new WaitForSeconds(delay);

        Show();
		
		float time = 0;
		while (time < duration)
		{
			time += Time.deltaTime;
			yield return null;
		}

        Hide();
	}

    public void Show()
    {
        Show(false);
    }

    public void Show(bool comparing)
    {
        isDisplaying = true;

        // Every branch below overrides this, so ZLayers[0] is kept only when flagType is outside 0
        // to 2.
        var z = AwarenessEngine.ZLayers[0];
        Color col = flagSpriteRenderer.color;
        col.a = 1f;

        Highlight.SetActive(false);
        flagSprite.SetActive(true);
        this.collider.enabled = true;

        // Check flag type and adjust z and transparency
        if (flagType == 2)
        {
            z = AwarenessEngine.ZLayers[2];
            if (comparing)
            {
                // Only a plain flag being compared is drawn half transparent; other types stay
                // fully opaque.
                col.a = .55f;
            }
        }
        else if (flagType == 1)
        {
            // Highlighted flags turn the highlight on here, and FlashHighlight then blinks it.
            z = AwarenessEngine.ZLayers[4];
            Highlight.SetActive(true);
        }
        else if (flagType == 0)
        {
            z = AwarenessEngine.ZLayers[6];
            // Only SetFalseFlag sets a non-negative soundID, and only for a gopher that claimed
            // the engine flag.
            if (soundID >= 0)
            {
                mySoundControl.PlaySound(soundID, 0.1f, 1f);
            }
        }
		
		// Set the final position
        this.transform.position = new Vector3(flagLocation.x, flagLocation.y, z);
        flagSpriteRenderer.color = col;

        // Special flag animation
        if (flagType == 1)
        {
            StartCoroutine(FlashHighlight());
        }

        // The circle appears in the remember tutorial step for real flags only, never for decoys.
        if (AwarenessGameManager.currentTutorialIndex == TutorialIndex.Instr_Remember && flagType != 0)
        {
            tutorialCircle.SetActive(true);
        }
        else
        {
            tutorialCircle.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles Highlight every 0.5 s while isDisplaying is true: off at 0.5 s, on at 1.0 s, off at
    /// 1.5 s, and so on. Because Show turns the highlight on first, the first toggle turns it off.
    /// </summary>
    IEnumerator FlashHighlight()
    {
        float time = 0;
        float next = 0.5f;
        int flip = 0;

        while (isDisplaying)
        {
            time += Time.deltaTime;
            if (time >= next)
            {
                next += 0.5f;

                if (flip % 2 == 0)
                {
                    Highlight.SetActive(false);
                }
                else
                {
                    Highlight.SetActive(true);
                }
                flip++;
            }

            yield return null;
        }
    }

    public void Hide()
    {
        isDisplaying = false;

        // Disabling the collider keeps a hidden flag from being hit by clicks or raycasts.
        this.collider.enabled = false;
		
        flagSprite.SetActive(false);
        Highlight.SetActive(false);
    }

    /// <summary>
    /// Highlighted flags become type 1 and others type 2; type 0 is only set by SetFalseFlag. This
    /// needs Start to have run, because SetFlagTexture uses highlightSpriteRenderer.
    /// </summary>
    public void SetDisplayFlagInfo(int newFlagColor, Vector2 newFlagSize, int newFlagWindSpeed, Vector2 newFlagLocation, bool highlighted)
    {
        if (highlighted)
        {
            flagType = 1;
        }
        else
        {
            flagType = 2;
        }

        flagColor = newFlagColor;
        flagWindSpeed = newFlagWindSpeed;
        flagSize = newFlagSize;
        flagLocation = newFlagLocation;

        SetFlagTexture();
    }
	
	/// <summary>
	/// Number 0 picks a right-facing gopher, 1 a crossing sign, 2 a flamingo, and any other value a
	/// left-facing gopher. A gopher gets sound 28 only while the engine's gopher flag is still
	/// false, and then sets that flag.
	/// </summary>
	public void SetFalseFlag(int number, Vector2 newFlagLocation)
	{
		soundID = -1;
		string texture = string.Empty;
		flagType = 0;
		
		if (number == 0)
		{
			texture = "GopherRight";
			if (!myEngine.isGopherAlready)
			{
				soundID = 28;
				myEngine.isGopherAlready = true;
			}
		}
		else if (number == 1)
		{
			texture = "CrossingSign";
		}
		else if (number == 2)
		{
			texture = "PinkFlamingo";
		}
		else
		{
			texture = "GopherLeft";
			if (!myEngine.isGopherAlready)
			{
				soundID = 28;
				myEngine.isGopherAlready = true;
			}
		}

        if (!string.IsNullOrEmpty(texture))
        {
            for (int i = 0; i < flagSprites.Length; i++)
            {
                if (flagSprites[i].name == texture)
                {
                    flagSpriteRenderer.sprite = flagSprites[i];
                }
            }
        }

        // Decoys always use a fixed scale of 128 and ignore any flag size; the new location takes
        // effect at the next Show.
        transform.localScale = new Vector3(128, 128, 1);
		flagLocation = newFlagLocation;
	}
}
