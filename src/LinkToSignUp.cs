/*
 * When its OnClick message arrives, opens the sign-up plans web page in the system browser.
 */
using UnityEngine;

public class LinkToSignUp : MonoBehaviour {
	void OnClick() {
			Application.OpenURL("http://brainsport.example/plans/");
			}
	}
