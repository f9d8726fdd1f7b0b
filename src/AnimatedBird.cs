/*
 * The flappy object stays hidden until Distract shows it, plays its Flap state and starts this
 * object's default animation; DoDistract hides flappy again once that animation stops.
 */
using UnityEngine;
using System.Collections;

public class AnimatedBird : MonoBehaviour {

	public GameObject				flappy;
	private Animator 				anim;

	void Start() {
		flappy.SetActive(false);
	}
	
	public void Distract() {
		flappy.SetActive(true);
		
		if(anim == null) {
			anim = flappy.GetComponent<Animator>();
		}
		
		if(anim != null) {
			anim.Play("Flap");
		}
		
		animation.Play();
	}
	
	IEnumerator DoDistract() {
		while(animation.isPlaying) {
			yield return null;
		}
		
		flappy.SetActive(false);
	}
}
