/*
 * On each primary mouse press while the social manager instance exists, casts a ray from the
 * button camera through the cursor and compares the first collider hit with this button's
 * collider.
 */
using UnityEngine;

public class SocialButton : MonoBehaviour
{
	public Collider btnCollider;
	public Camera btnCam;
	public OBROVIOSocialManager.SocialActionType btnType;

	void OnEnable()
	{
		// Unassigned references fall back to this object's collider and the main camera, because
		// missing Unity objects compare as false.
		if(btnCollider == false)
			btnCollider = collider;
		if(btnCam == false)
			btnCam = Camera.main;
	}

	// Update is called once per frame
	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(OBROVIOSocialManager.instance != null)
			{
				RaycastHit hit = new RaycastHit();
				Ray ray = btnCam.ScreenPointToRay(Input.mousePosition);

				if(Physics.Raycast(ray,out hit))
				{
					if(hit.collider)
					{
						if(hit.collider == btnCollider)
						{
						}
					}
				}
			}
		}
	}
}
