/*
 * Stops this object's AudioSource whenever HangItListener reports a viewed message, listening only
 * while enabled.
 */
using UnityEngine;

public class HangItMainMenuAudioStopper : MonoBehaviour
{
	private void OnEnable()
	{
		HangItListener.messageViewedNotificationEvent += ShutUp;
	}
	
	private void OnDisable()
	{
		HangItListener.messageViewedNotificationEvent -= ShutUp;
	}
	
	private void ShutUp()
	{
		AudioSource	aSource = GetComponent<AudioSource>();
		if( aSource != null )
		{
			aSource.Stop();
		}
	}
}
