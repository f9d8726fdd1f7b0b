/*
 * Plays the default animation of one assigned object, chosen by its index in animArray.
 */
using UnityEngine;

public class LoadingQ : MonoBehaviour {
		public GameObject[] animArray = new GameObject[3];
		public void PlayAnim(int anim) {				
				animArray[anim].animation.Play();
				}
		}
