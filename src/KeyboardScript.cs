/*
 * Turns off the input field shown with the on-screen touch keyboard when this component starts.
 */
using UnityEngine;

public class KeyboardScript : MonoBehaviour {
	public ObroVioMainMenuManager MainMenu;
	public GameObject panel;
				
	void Start () {
			TouchScreenKeyboard.hideInput = true;
			}
	}
