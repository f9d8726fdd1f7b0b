/*
 * On start, applies one sorting layer and order to whichever of the renderer, the particle system
 * renderer and the line renderer exist.
 */
using UnityEngine;

public class RendererLayerHelper : MonoBehaviour
{
	public string sortingLayerName = "Foreground";
	public int sortingOrder = 1;
	
	// Use this for initialization
	void Start ()
	{
		if (renderer != null)
		{
			renderer.sortingLayerName = sortingLayerName;
			renderer.sortingOrder = sortingOrder;
		}

		if (particleSystem != null)
		{
			particleSystem.renderer.sortingLayerName = sortingLayerName;
			particleSystem.renderer.sortingOrder = sortingOrder;
		}

		// A LineRenderer is itself the object's Renderer, so this block writes the same values the
		// first block already set.
		LineRenderer lineRenderer = this.GetComponent<LineRenderer> ();
		if (lineRenderer != null)
		{
			lineRenderer.renderer.sortingLayerName = sortingLayerName;
			lineRenderer.renderer.sortingOrder = sortingOrder;
		}
	}
}
