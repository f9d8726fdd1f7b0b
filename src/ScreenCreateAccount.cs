/*
 * Runs the account-creation form: four text fields, cancel and create buttons, and a status line.
 * Each spawn clears the texts and tab links and hooks focus, button, web-response and back
 * handlers, and OnDespawn removes the button, web and back ones. Focusing a field whitens its
 * background and slides the input parent to that field's stored Y. A defocus is checked 0.1
 * seconds later and slides back to Y 0 if no field holds focus. Create validates the fields
 * locally, passes them to GameManager and shows GameManager's web reply in the status line.
 */
using System.Collections;
using UnityEngine;


[AddComponentMenu("")]
public class ScreenCreateAccount : PoolScreen
{
	public MUIButton buttonCancel;
	public MUIButton buttonCreate;
	public MUITextInputField inputUsername;
	public MUITextInputField inputEmail;
	public MUITextInputField inputPassword;
	public MUITextInputField inputVerifyPassword;
	/// <summary>
	/// Target Y positions for inputParent, one per field; SlideInputFields moves there when that
	/// field gains focus.
	/// </summary>
	public float userYPos, emailYPos, passYPos, pverifyYPos;
	public Transform inputParent;
	public MUIImage inputUsernameBackground;
	public MUIImage inputEmailBackground;
	public MUIImage inputPassBackground;
	public MUIImage inputPassVerifyBackground;
	public MUIText authResponse;

	public ScreenCreateAccount()
	{
		depth = new Depth(Depth.DepthEnum.ScreenDepth);
	}

	public override void OnScreenSpawn()
	{
		GameManager.instance.skippedCreateAccount = false;

		// The screen is pooled, so text from an earlier visit is cleared before anything is shown.
		authResponse.SetUnlocalizedText(string.Empty, false);
		inputUsername.SetText(string.Empty);
		inputEmail.SetText(string.Empty);
		inputPassword.SetText(string.Empty);
		inputVerifyPassword.SetText(string.Empty);

		// Clear the input tab chain.
		inputUsername.nextFieldForTab = null;
		inputEmail.nextFieldForTab = null;
		inputPassword.nextFieldForTab = null;
		inputVerifyPassword.nextFieldForTab = null;
		inputUsername.previousFieldForTab = null;
		inputEmail.previousFieldForTab = null;
		inputPassword.previousFieldForTab = null;
		inputVerifyPassword.previousFieldForTab = null;

		// Each field reports its own index (1 username, 2 email, 3 password, 4 verify) to
		// FocusInputField, and all four share one defocus handler.
		inputUsername.SetFocusCallback(FocusUsernameCallback);
		inputEmail.SetFocusCallback(FocusEmailCallback);
		inputPassword.SetFocusCallback(FocusPasswordCallback);
		inputVerifyPassword.SetFocusCallback(FocusPasswordVerifyCallback);
		inputUsername.SetDefocusCallback(DefocusInputCallback);
		inputEmail.SetDefocusCallback(DefocusInputCallback);
		inputPassword.SetDefocusCallback(DefocusInputCallback);
		inputVerifyPassword.SetDefocusCallback(DefocusInputCallback);
		// These are removed in OnDespawn; without that, each respawn would add another copy and
		// one click would run the handler twice.
		buttonCancel.clickCallback += CancelButtonCallback;
		buttonCreate.clickCallback += CreateAccountButtonCallback;

		GameManager.instance.onFinishedWWWActivity += DisplayWWWResponseText;

		GameManager.instance.onNavigateBack += OnNavigateBack;

        if (GameManager.instance.currentGameMode == GameMode.Walkthrough)
        {
            // Tracking for the walkthrough screens
            GA.API.Design.NewEvent("Walkthrough:" + GameManager.WalkthroughState.CreateAccount.ToString());
        }
	}

	public override void OnDespawn()
	{
		buttonCancel.clickCallback -= CancelButtonCallback;
		buttonCreate.clickCallback -= CreateAccountButtonCallback;
		GameManager.instance.onFinishedWWWActivity -= DisplayWWWResponseText;

		GameManager.instance.onNavigateBack -= OnNavigateBack;
	}

	/// <summary>
	/// A back press first only drops keyboard focus from a field; a later back press, with no field
	/// focused, cancels account creation.
	/// </summary>
	void OnNavigateBack()
	{
		if (MUITextInputField.GetKeyboardFocus() != null)
		{
			MUITextInputField.GetKeyboardFocus().Defocus();
		}
		else
		{
			CancelButtonCallback();
		}
	}

	public void CancelButtonCallback()
	{
		if (MUITextInputField.GetKeyboardFocus() != null)
		{
			MUITextInputField.GetKeyboardFocus().Defocus();
		}

		authResponse.SetUnlocalizedText(string.Empty, false);
		inputUsername.SetText(string.Empty);
		inputEmail.SetText(string.Empty);
		inputPassword.SetText(string.Empty);
		inputVerifyPassword.SetText(string.Empty);

		DefocusInputCallback();

		GameManager.instance.CancelAccountCreation();
	}

    void FocusUsernameCallback()
    {
        FocusInputField(1);
    }

    void FocusEmailCallback()
    {
        FocusInputField(2);
    }

    void FocusPasswordCallback()
    {
        FocusInputField(3);
    }

    void FocusPasswordVerifyCallback()
    {
        FocusInputField(4);
    }

    /// <summary>
    /// Defocus runs 0.1 seconds later, so when focus moves straight from one field to another, the
    /// new field already holds focus and the layout is not reset in between.
    /// </summary>
    void DefocusInputCallback()
    {
        Invoke("Defocus", 0.1f);
    }

    void Defocus()
    {
        // if no input field has focus, then defocus the whole lot.
        if (MUITextInputField.GetKeyboardFocus() == null)
        {
			// While the screen is active, index 0 slides the inputs back to Y 0 through a
			// coroutine; once it is inactive a coroutine cannot be started, so index -1 sets the
			// position at once.
			if (gameObject.activeInHierarchy)
			{
				FocusInputField(0);
			}
			else
			{
				FocusInputField(-1);
			}
        }
    }

    /// <summary>
    /// Greys all four backgrounds, then whitens the one for field 1 to 4; 0 and -1 leave them all
    /// grey before the inputs are moved.
    /// </summary>
    void FocusInputField(int field)
    {
        (inputUsernameBackground as MUIImage).color = Color.grey;
        (inputEmailBackground as MUIImage).color = Color.grey;
        (inputPassBackground as MUIImage).color = Color.grey;
        (inputPassVerifyBackground as MUIImage).color = Color.grey;

        switch (field)
        {
            case 1:
                (inputUsernameBackground as MUIImage).color = Color.white;
                break;

            case 2:
                (inputEmailBackground as MUIImage).color = Color.white;
                break;

            case 3:
                (inputPassBackground as MUIImage).color = Color.white;
                break;

            case 4:
                (inputPassVerifyBackground as MUIImage).color = Color.white;
                break;

            default:
                break;
        }

        ShiftInputFieldsForTablet(field);
    }

    void ShiftInputFieldsForTablet(int field)
    {
        if (field >= 0)
        {
            StartCoroutine(SlideInputFields(field));
        }
        else
        {
            // Reset to default
            Vector3 pos = inputParent.position;
            pos.y = 0;
            inputParent.position = pos;
        }
    }

    /// <summary>
    /// Lerps inputParent from its current position to the Y stored for the field, or to 0 for index
    /// 0; any other index keeps the start position, so the loop stops on its first pass.
    /// </summary>
    IEnumerator SlideInputFields(int nextFocused)
    {
        // find out what part of the screen we need to slide to, and where we are now
        var startPos = inputParent.position;
        var endPos = startPos;
		var lerpPos = startPos;
        switch (nextFocused)
        {
            case 0:
                endPos.y = 0;
                break;

            case 1:
                endPos.y = userYPos;
                break;

            case 2:
                endPos.y = emailYPos;
                break;

            case 3:
                endPos.y = passYPos;
                break;

            case 4:
                endPos.y = pverifyYPos;
                break;

			default :
				break;
        }

        // slide over roughly 0.3 seconds
        float t = 0;
        // t grows by deltaTime times 10/3, so it passes 1 after 0.3 seconds; at 60 frames per
        // second that is about 0.056 per frame, roughly 18 frames.
        float inverseTime = 10.0f/3.0f;

        // The last step can push t past 1; Vector3.Lerp clamps it, so the final position is
        // exactly endPos.
        while (t <= 1.0f)
        {
            if (startPos == endPos)
                yield break;

			t += Time.deltaTime * inverseTime;
			lerpPos = Vector3.Lerp(startPos, endPos, t);
            inputParent.position = lerpPos;

            yield return null;
        }
    }

    /// <summary>
    /// Builds one status message; only a complete form with matching passwords reaches
    /// GameManager.CreateNewAccount.
    /// </summary>
    public void CreateAccountButtonCallback()
    {
        string username = inputUsername.GetText();
        string password = inputPassword.GetText();
        string passwordVerify = inputVerifyPassword.GetText();
        string email = inputEmail.GetText();

        authResponse.SetUnlocalizedText(string.Empty, false);

        bool goodInput = false;
        string responseText = string.Empty;

        // Validation on the inputs
		if (!string.IsNullOrEmpty(password) && !string.IsNullOrEmpty(passwordVerify) && !string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(email))
        {
            goodInput = true;
        }
        else
        {
            goodInput = false;
            responseText = "All fields must be completed";
        }

        // An empty verify field against a filled password replaces the empty-field message with
        // "Passwords do not match", while two empty passwords compare equal and keep the
        // empty-field message.
        if (string.Compare(password, passwordVerify) == 0 && goodInput)
        {
            goodInput = true;
        }
        else
        {
            if (string.Compare(password, passwordVerify) != 0)
            {
                responseText = "Passwords do not match";
            }
            goodInput = false;
        }

        if (goodInput)
        {
            // This text stays until a web reply arrives through DisplayWWWResponseText; the fields
            // are read again for the call, and the verify text is passed on too.
            responseText = "Attempting to create account";
            GameManager.instance.CreateNewAccount(inputUsername.GetText(), inputPassword.GetText(), inputVerifyPassword.GetText(), inputEmail.GetText());
        }
        
        authResponse.SetUnlocalizedText(responseText, false);
    }

    void DisplayWWWResponseText(string responseText)
    {
        authResponse.SetUnlocalizedText(responseText, false);
    }
}
