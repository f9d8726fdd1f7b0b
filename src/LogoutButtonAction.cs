/*
 * Button component keeping an inspector-assigned main menu manager reference for its OnClick
 * handler.
 */
using UnityEngine;

public class LogoutButtonAction : MonoBehaviour {
		[SerializeField]
		private ObroVioMainMenuManager MainManager;

		private void OnClick () {
		}
}
