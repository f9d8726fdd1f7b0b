using UnityEngine;

//generic behavior for the obstacles
public class Obstacle : MonoBehaviour {

	/// <summary>
	/// Fires for any collider entering the trigger; only objects carrying a MovementController are
	/// sent back to the start.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		//if the controller is an MovementController, restart it
		MovementController mc = other.GetComponent<MovementController>();
		if(mc != null)
		{
			mc.Restart();
		}
	}
}
