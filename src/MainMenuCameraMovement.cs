using UnityEngine;

public class MainMenuCameraMovement : MonoBehaviour {
	//Flow in a random position for 15 seconds.
	//At interval, goto the next position.
	//Flow in position for 15 seconds...

	public Transform[] 														cameraNodePositions;
	public Animation														cameraAnim;
	
	private int																nodeIndex;
	private float															timer;

	void Start() {
		// Starts at a random node, then cycles through the rest in order; an empty array throws
		// here.
		nodeIndex = Random.Range(0, cameraNodePositions.Length);
		
		transform.position = cameraNodePositions[nodeIndex].position;
		transform.rotation = cameraNodePositions[nodeIndex].rotation;
		cameraAnim.Play();
	}
	
	void Update() {
		timer += Time.deltaTime;
		
		// Every 15 seconds, restart the camera animation at the next node, wrapping to 0 after the
		// last.
		if(timer >= 15) {
			timer = 0;
			
			cameraAnim.Stop();
			
			if(nodeIndex < cameraNodePositions.Length - 1) {
				nodeIndex++;
			} else {
				nodeIndex = 0;
			}
			
			transform.position = cameraNodePositions[nodeIndex].position;
			transform.rotation = cameraNodePositions[nodeIndex].rotation;
			cameraAnim.Play();
		}
	}
}
