/*
 * Keeps a camera trailing a target. Start applies a fixed rotation and places the camera at the
 * target's y and z plus offset, with x pinned to 0. LateUpdate repeats the y and z tracking each
 * frame after movement, leaving x unchanged.
 */
using UnityEngine;

public class CameraFollowController : MonoBehaviour
{
    public Transform target;
    #region Private Variables
    private Transform _transform;
    private bool ready;
    #endregion
    #region Public Variables
    public Vector3 offset = new Vector3(0,0,0);
    public Vector3 euler = new Vector3(0,0,0);
    #endregion
	
    //set up camera
    private void Start()
    {
        _transform = transform;
        _transform.eulerAngles = euler;
        Vector3 v = target.position;
        v.z = target.position.z + offset.z;
        v.y = target.position.y + offset.y;
        // offset.x is never applied; x starts at 0.
        v.x = 0;
        _transform.position = v;
        if (target != null)
        {
            ready = true;
        }
    }
    
	//set camera position
    private void LateUpdate()
    {
        if (!ready) return;
        var v = _transform.position;
        v.z = target.position.z + offset.z;
        v.y = target.position.y + offset.y;
        _transform.position = v;
    }
}
