/*
 * Plays sounds through the SoundControl object, which Start finds by name. A caller either passes
 * a clip index or, with sound ID 1, gets a random clip; the two camera methods do nothing.
 */
using UnityEngine;

public class AttentionAnimEventScript : MonoBehaviour 
{
	
	public AttentionGameManager		myGameManager;
	private SoundControl 			mySoundControl;
	private int 					clip;

	public void CameraZoom() 
	{
	}
	
	public void CameraFollow() 
	{
	}

	void Start()
	{
		mySoundControl = GameObject.Find("SoundControl").GetComponent<SoundControl>();
	}

	public void PlayAnimSound(int clip) 
	{		
		if(mySoundControl != null) 
		{
			mySoundControl.PlaySound( clip , 0f , 1f );
		}
	}

	public void PlayRandomSound(int soundID)
	{
		if(mySoundControl != null) 
		{
			switch(soundID)
			{
				case 1:
					// The integer overload excludes the upper bound, so this picks 30 to 34.
					clip = Random.Range ( 30 , 35);
					mySoundControl.PlaySound( clip , 0f , 1f );
					break;
				default:
					//do nothing
					break;
			}		
		}
	}


}
