/*
 * Applies one of three preset detail levels to a Terrain, choosing Medium at startup on large
 * screens and Low otherwise. SetTerrainQuality can switch presets later and records the choice in
 * currentQuality.
 */
using UnityEngine;

public class TerrainQualityHelper : MonoBehaviour {
	public Terrain terrain = null;

	// Used to test this.
	public TerrainQuality currentQuality = TerrainQuality.Unset;

	// Use this for initialization
	void Start () {
		// Falls back to a Terrain on the same GameObject; without one no preset is applied, and
		// both setters below need terrain assigned before use.
		if(terrain == null)
		{
			terrain = this.GetComponent<Terrain>();
		}
		
		if(terrain != null)
		{
			// Set defaults
			if(Screen.width >= 1000 && Screen.height >= 700)
			{
				// Both dimensions must pass, e.g. 1024x768 gives Medium while 1280x600 gives Low.
				SetTerrainQuality(TerrainQuality.Medium);
			}
			else
			{
				SetTerrainQuality(TerrainQuality.Low);
			}
		}
	}

	public void SetTreeDistance(float treeDistance)
	{
		terrain.treeDistance = treeDistance;
	}

	public void SetTerrainQuality(TerrainQuality quality)
	{
		currentQuality = quality;
		// Low and Medium differ only in tree settings; High raises every value and turns shadows
		// on. Unset or any other value changes nothing except currentQuality.
		switch(quality)
		{
			case TerrainQuality.Low:
				terrain.heightmapPixelError = 200;
				terrain.basemapDistance = 60;
				terrain.castShadows = false;
				terrain.detailObjectDistance = 0;
				terrain.detailObjectDensity = 0;
				terrain.treeDistance = 100;
				terrain.treeBillboardDistance = 5;
				terrain.treeCrossFadeLength = 0;
				terrain.treeMaximumFullLODCount = 0;
			break;

			case TerrainQuality.Medium:
				terrain.heightmapPixelError = 200;
				terrain.basemapDistance = 60;
				terrain.castShadows = false;
				terrain.detailObjectDistance = 0;
				terrain.detailObjectDensity = 0;
				terrain.treeDistance = 200;
				terrain.treeBillboardDistance = 100;
				terrain.treeCrossFadeLength = 0;
				terrain.treeMaximumFullLODCount = 20;
			break;

			case TerrainQuality.High:
				terrain.heightmapPixelError = 5;
				terrain.basemapDistance = 1000;
				terrain.castShadows = true;
				terrain.detailObjectDistance = 91;
				terrain.detailObjectDensity = 1;
				terrain.treeDistance = 496;
				terrain.treeBillboardDistance = 117;
				terrain.treeCrossFadeLength = 20;
				terrain.treeMaximumFullLODCount = 50;
			break;
		}
	}
}
