/*
 * Button component keeping an inspector-assigned loading screen reference for its OnClick handler.
 */
using UnityEngine;

public class AuthButtonAction : MonoBehaviour {
		[SerializeField]
		private ObroVioLoadingScreenHandler LoadingScreen;

		private void OnClick () {
				}
		}
