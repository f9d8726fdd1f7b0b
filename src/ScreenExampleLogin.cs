/*
 * Login example: the login button writes the username field's text to the Unity log, and back
 * returns through ScreenStack.
 */
using UnityEngine;



[AddComponentMenu("")]
public class ScreenExampleLogin : PoolScreen
{
    public MUITextInputField textInputFieldUsername = null;
    public MUIButton buttonLogin = null;
    public MUIButton buttonBack = null;

    public override void OnScreenSpawn()
    {
        buttonLogin.clickCallback += LoginCallback;
        // The username field takes keyboard focus on every spawn, so typing can start at once.
        textInputFieldUsername.Focus();
        buttonBack.clickCallback += BackToMain;
    }

    public override void OnDespawn()
    {
        buttonLogin.clickCallback -= LoginCallback;
        buttonBack.clickCallback -= BackToMain;
    }

    void LoginCallback()
    {
        string username = textInputFieldUsername.GetText();

        Debug.Log("Username: " + username);
    }

    private void BackToMain()
    {
        ScreenStack.BackButtonClicked();
    }
}
