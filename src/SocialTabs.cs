/*
 * On Awake, activates the challenge-and-share object and deactivates the share-only object.
 */
using UnityEngine;

public class SocialTabs : MonoBehaviour {
	public GameObject challengeAndShareObject;
	public GameObject justShareObject;

	void Awake() {
			challengeAndShareObject.SetActive (true);
			justShareObject.SetActive (false);
			}
	}
