using UnityEngine;

//plays the anchor start effect when a reaction begins and the end effect once it stops

public class AnchorReaction : MonoBehaviour {
	private bool                hasReacted;
    private bool                isReacting;

	public MeshFilter 			anchorSprite;
	
	/// <summary>
	/// React must be called every frame to keep isReacting true, since it is reset at the end of
	/// each LateUpdate. The end effect is replayed each frame until an animation event calls
	/// HasReactedNot.
	/// </summary>
	private void LateUpdate()
	{
		if ( !hasReacted && isReacting )
		{
			hasReacted = true;
			
			animation.Play("AnchorEffect_Start");
		}
		else if ( hasReacted && !isReacting )
		{
			animation.Play("AnchorEffect_End");
		}
		
		isReacting = false;
	}

	#region animation events
	private void HasReacted()
	{
		hasReacted = true;
	}
	
	private void HasReactedNot()
	{
		hasReacted = false;
	}
	#endregion
	
	#region interface
	public void React()
	{
		isReacting = true;
	}
	
	private void ReactNot()
	{
		isReacting = false;
	}
	#endregion
}
