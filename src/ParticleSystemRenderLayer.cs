/*
 * On start, puts the attached particle system's renderer into the configured sorting layer and
 * order; if there is no particle system, nothing changes.
 */
using UnityEngine;

public class ParticleSystemRenderLayer : MonoBehaviour {

	public string sortingLayerName = "Foreground";
	public int sortingOrder = 1;

	// Use this for initialization
	void Start () {
		if (particleSystem != null)
		{
			particleSystem.renderer.sortingLayerName = sortingLayerName;
			particleSystem.renderer.sortingOrder = sortingOrder;
		}
	}
}
