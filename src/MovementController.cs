/*
 * Drives a CharacterController forward at a constant rate, steered by horizontal input and, when
 * vertical is set, by vertical input. Input is ignored for three seconds after start and after
 * each Restart, which also moves the object back to the origin.
 */
using UnityEngine;
using System.Collections;

public class MovementController : MonoBehaviour {
	#region Private Variables
	private Transform _transform;
	
	private bool isReady = false;
	private bool restarting = false;
	#endregion

	#region Public variables
	public float speed = 6.0f;
	public float horizontalSpeed = 8.0f;
	
	public CharacterController controller;
	#endregion

	//in vertical levels, this is true
    public bool vertical = false;
    
	//set up the CharacterController
	IEnumerator Start() 
	{
		_transform = transform;
		if(controller == null)
		{
			controller = GetComponent<CharacterController>();
		}
	
		// Movement stays off for the first three seconds.
		yield return new WaitForSeconds(3);
		isReady = true;
	}
	
	// Update is called once per frame
	void Update() 
	{
        if (!isReady) return;
        float verticalMovement = 0;
        if (vertical)
        {
            verticalMovement = Input.GetAxis("Vertical");
        }

        // The forward component is always 1, so the object keeps moving even with no input.
        moveDirection = new Vector3(Input.GetAxis("Horizontal"), verticalMovement, 1);
        // Converted to world space before scaling, so speed and horizontalSpeed scale world z and
        // x.
        moveDirection = _transform.TransformDirection(moveDirection);
        moveDirection.z *= speed;
        moveDirection.x *= horizontalSpeed;

        if (vertical)
        {
            moveDirection.y *= verticalSpeed;
        }
		// Scaling by frame time makes the speeds per second.
		controller.Move(moveDirection * Time.deltaTime);
	}

	public void Restart()
	{
		StartCoroutine(DoRestart());
	}

	IEnumerator DoRestart()
	{
		// Ignores Restart while one is already running, so the waits never overlap.
		if(restarting)
		{
			yield break;
		}

		restarting = true;
		isReady = false;
		_transform.position = new Vector3(0,0,0);
		yield return new WaitForSeconds(3.0f);
		isReady = true;
		restarting = false;
	}
    public float verticalSpeed = 8.0f;
    private Vector3 moveDirection = Vector3.zero;
}
