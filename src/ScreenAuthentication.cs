/*
 * Login screen: on spawn it hooks the buttons, clears both fields, shows the text of the bundled
 * version resource and subscribes to GameManager events, which OnDespawn later removes. Login
 * sends the typed username and password through a ServerDataHandler whose success and error go
 * straight to GameManager, and any finished web activity text is shown in authResponse. Field
 * focus drives a shared code (0 none, 1 username, 2 password, -1 snap back). That code greys both
 * backgrounds, whitens the focused one and slides inputParent to that field's height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("")]
public class ScreenAuthentication : PoolScreen
{
	public MUIButton buttonLogin;
	public MUIButton buttonBack;
	public MUIButtonInvisible buttonLostPassword;
	
	public MUITextInputField inputUsername;
	public MUITextInputField inputPassword;
	
	public MUIImage usernameBackground;
	public MUIImage passwordBackground;
	
	public float userYPos;
	public float passYPos;
	public Transform inputParent;
	
	public MUIText versionNumber;
	
	public MUIText authResponse;
	
	string lostPasswordURL = "http://www.sportsapp.example/forgot";
	
	public ScreenAuthentication()
	{
		this.depth = new Depth(Depth.DepthEnum.ScreenDepth);	
	}
	
	public override void OnScreenSpawn()
	{
		buttonLogin.clickCallback += LoginCallback;
		buttonBack.clickCallback += BackCallback;
		buttonLostPassword.clickCallback += LostPasswordCallback;
		
		//version file
		TextAsset verFile = Resources.Load("version") as TextAsset;
		versionNumber.SetUnlocalizedText(verFile.text);
		
		inputUsername.SetText(string.Empty);
		inputPassword.SetText(string.Empty);
		
		inputUsername.nextFieldForTab = null;
		inputPassword.nextFieldForTab = null;
		inputUsername.previousFieldForTab = null;
		inputPassword.previousFieldForTab = null;
		
		inputUsername.SetFocusCallback(FocusUsernameCallback);		
		inputPassword.SetFocusCallback(FocusPasswordCallback);
		
		inputUsername.SetDefocusCallback(DefocusInputCallback);		
		inputPassword.SetDefocusCallback(DefocusInputCallback);
		
		GameManager.instance.onFinishedWWWActivity += FinishedWWWAction;
		GameManager.instance.onNavigateBack += OnNavigateBack;
	}
	
	public override void OnDespawn()
	{
		buttonLogin.clickCallback -= LoginCallback;
		buttonBack.clickCallback -= BackCallback;
		buttonLostPassword.clickCallback -= LostPasswordCallback;
		
		GameManager.instance.onFinishedWWWActivity -= FinishedWWWAction;
		GameManager.instance.onNavigateBack -= OnNavigateBack;
	}
	
	void OnNavigateBack()
	{
		// A back press first only drops keyboard focus; the move to the welcome screen happens on
		// a later press, when no field holds focus.
		if(MUITextInputField.GetKeyboardFocus() != null)
		{
			MUITextInputField.GetKeyboardFocus().Defocus();
		}
		else
		{
			BackCallback();	
		}
	}
	
	void BackCallback()
	{
		//Make sure the inputs are defocused
		if(MUITextInputField.GetKeyboardFocus() != null)
		{
			MUITextInputField.GetKeyboardFocus().Defocus();
		}
		
		GameManager.instance.GotoWelcome();
	}
	
	void LoginCallback()
	{
		// Clear the previous server message so only the reply to this attempt is shown.
		authResponse.SetUnlocalizedText(string.Empty);
		
		string username = inputUsername.GetText();
		string password = inputPassword.GetText();
		
		new ServerDataHandler(this)
		{
			successCallback = GameManager.instance.LoginSuccess,	
			errorCallback = GameManager.instance.LoginError
		}.SyncServer(username, password);
	}
	
	void LostPasswordCallback()
	{
		Application.OpenURL(lostPasswordURL);
	}
	
	void FocusUsernameCallback()
	{
		FocusInputField(1);	
	}
	
	void FocusPasswordCallback()
	{
		FocusInputField(2);	
	}
	
	void DefocusInputCallback()
	{
		// Invoke finds the method by its name string, so Defocus must keep that name. The 0.1 s
		// delay lets a tap on the other field take focus first; Defocus then finds a focused field
		// and leaves the highlight and position alone.
		this.Invoke("Defocus", 0.1f);	
	}
	
	void Defocus()
	{
		if(MUITextInputField.GetKeyboardFocus() == null)
		{
			// Coroutines cannot be started on an inactive GameObject, so a hidden screen snaps the
			// fields back to y 0 instead of sliding them.
			if(this.gameObject.activeInHierarchy)
			{
				FocusInputField(0);	
			}
			else
			{
				FocusInputField(-1);	
			}
		}
	}
		
	void FocusInputField(int field)
	{
		usernameBackground.color = Color.grey;
		passwordBackground.color = Color.grey;
		
		switch (field) 
		{
			case 1:
				usernameBackground.color = Color.white;
				break;
			case 2:
				passwordBackground.color = Color.white;
				break;	
		}
		
		ShiftInputFieldsForTablet(field);
	}
	
	void ShiftInputFieldsForTablet(int field)
	{
		// Every code of 0 or more slides; only -1 sets y to 0 at once.
		if(field >= 0)
		{
			StartCoroutine(SlideInputFields(field));
		}
		else
		{
			Vector3 newPos = inputParent.position;
			newPos.y = 0;
			inputParent.position = newPos;
		}
	}
	
	IEnumerator SlideInputFields(int nextFocused)
	{
		Vector3 startPos = inputParent.position;
		Vector3 endPos = startPos;
		Vector3 lerpPos = startPos;
		
		// Any code outside 0 to 2 leaves endPos equal to startPos, which ends the coroutine at the
		// first check in the loop.
		switch(nextFocused)
		{
		case 0:
			endPos.y = 0;
			break;
		case 1:
			endPos.y = userYPos;
			break;
		case 2:
			endPos.y = passYPos;
			break;
		}
		
		float t = 0;
		
		// t grows by about 3.33 per second, so a slide takes about 0.3 s: at 60 fps each frame
		// adds about 0.056, and the loop ends after roughly 18 frames. Vector3.Lerp clamps t to 1,
		// so the last frame lands exactly on endPos.
		float DEFAULT_INPUT_FIELD_MOVERATE = 3.0f / 0.9f;
		float inverseTime = DEFAULT_INPUT_FIELD_MOVERATE;
		
		while( t <= 1 )
		{			
			// The fields already sit at the target height, for example when the username field is
			// focused again while they are at userYPos, so nothing moves.
			if(startPos == endPos)
			{
				yield break;	
			}
			
			t += (Time.deltaTime * inverseTime);	
			lerpPos = Vector3.Lerp(startPos, endPos, t);
			inputParent.position = lerpPos;
			yield return null;
		}
	}
	
	void FinishedWWWAction(string responseText)
	{
		authResponse.SetUnlocalizedText(responseText);
	}
	
}
