/*
 * Empty MonoBehaviour with an empty explicit constructor and no state.
 */
using UnityEngine;

public class IntentionUI : MonoBehaviour {
	
    public IntentionUI()
    {
	    
    }
}
