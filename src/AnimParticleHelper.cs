/*
 * Forwards emit, play and stop calls to this object's particle system, and skips each call when
 * the object has no particle system.
 */
using UnityEngine;

public class AnimParticleHelper : MonoBehaviour 
{
	public void EmitParticles( int particleCount)
	{
		if( gameObject.particleSystem != null)
		{
			gameObject.particleSystem.Emit(particleCount);
		}
	}

	public void StartParticlSystem()
	{
		if( gameObject.particleSystem != null)
		{
			gameObject.particleSystem.Play();
		}
	}
	
	public void StopParticleSystem()
	{
		if( gameObject.particleSystem != null)
		{
			gameObject.particleSystem.Stop();
			// Clear removes particles that are still alive, so they disappear at once instead of
			// living out their lifetimes.
			gameObject.particleSystem.Clear();
		}
	}
}
