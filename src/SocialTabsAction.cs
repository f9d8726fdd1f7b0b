/*
 * When clicked, branches on this object's name, matching the Facebook and Twitter logo objects.
 */
using UnityEngine;

public class SocialTabsAction : MonoBehaviour {
	void OnClick() {
			switch(this.name) {
			case "FBLogo":
				break;
			case "TwitterLogo":
				break;
				}			
			}
	}
