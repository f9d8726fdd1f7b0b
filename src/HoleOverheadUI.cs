/*
 * Drives an overhead hole map: for a given hole it shifts the panel's texture to that hole's
 * strip, brings the panel forward to ZLayers[8], and places a dot marker for the current shot.
 * Shot 1 snaps the dot into place, while shots 2 to 4 stop any running glide and start a MoveDot
 * coroutine that interpolates the dot's local position over dotMoveTime seconds. Hide and the
 * second UpdateHoleUI overload change only the panel's z, setting it to ZLayers[0]. The dot spots
 * are written out in each branch of UpdateHoleUI, and the DotLocalPositions table holds nine
 * groups of four points.
 */
using UnityEngine;
using System.Collections;

public class HoleOverheadUI : MonoBehaviour {
	/// <summary>
	/// Marker placed by UpdateHoleUI and MoveDot; every placement writes its localPosition with z
	/// fixed at -1.0.
	/// </summary>
	public GameObject dot;
	/// <summary>
	/// Seconds each glide for shots 2 to 4 takes; MoveDot divides elapsed time by it, so 5.0
	/// reaches the target after 5 seconds of frames, and zero or less skips the glide loop and
	/// leaves the dot where it was.
	/// </summary>
	public float dotMoveTime = 5.0f;
	
	// dot positions
	private Vector2[] DotLocalPositions = new Vector2[]{
		// Hole 1
	new Vector2(-0.34F,-0.2F), new Vector2(-0.11f,-0.03f),
		new Vector2(-0.09f,0.18f), new Vector2( -0.2f,0.35f),

		// Hole 2
		new Vector2(0.12f,-0.3f), new Vector2(0.12f,-0.13f),
		new Vector2(0.1f,0.06f), new Vector2(-0.1f,0.25f),

		// Hole 3
		new Vector2(0.12f,-0.3f), new Vector2(0.12f,-0.13f),
		new Vector2(0.1f,0.06f), new Vector2(-0.1f,0.25f),

		// Hole 4
		new Vector2(-0.38f,0.42f), new Vector2(-0.26f,0.23f),
		new Vector2(-0.175f,0.025f), new Vector2(-0.12f,-0.27f),

		// Hole 5
		new Vector2(-0.36f,0.44f), new Vector2(-0.39f,0.25f),
		new Vector2(-0.27f,0.0f), new Vector2(-0.2f,-0.28f),

		// Hole 6
		new Vector2(-0.43f,-0.4f), new Vector2(-0.34f,-0.1f),
		new Vector2(-0.31f,0.12f), new Vector2(-0.09f,0.35f),

		// Hole 7
		new Vector2(0.023f,-0.42f), new Vector2(0.0f,-0.2f),
		new Vector2(-0.056f,-0.034f), new Vector2(-0.31f,0.26f),

		// Hole 8
		new Vector2(-0.42f,-0.33f), new Vector2(-0.23f,-0.17f),
		new Vector2(-0.08f,0.1f), new Vector2(0.17f,0.28f),

		// Hole 9
		new Vector2(-0.4f,0.42f), new Vector2(-0.29f,0.18f),
		new Vector2(-0.04f,0f), new Vector2(0.04f,-0.26f)
	};
	
	
	// Use this for initialization
	void Start () {
		// Rebuilds the 36-point table, nine groups of four, only when the field is null or empty;
		// a filled table is kept as is.
		if( DotLocalPositions == null || DotLocalPositions.Length == 0 ) {
			// dot positions
			DotLocalPositions = new Vector2[]{
				// Hole 1
			new Vector2(-0.34F,-0.2F), new Vector2(-0.11f,-0.03f),
				new Vector2(-0.09f,0.18f), new Vector2( -0.2f,0.35f),
		
				// Hole 2
				new Vector2(0.12f,-0.3f), new Vector2(0.12f,-0.13f),
				new Vector2(0.1f,0.06f), new Vector2(-0.1f,0.25f),
		
				// Hole 3
				new Vector2(0.12f,-0.3f), new Vector2(0.12f,-0.13f),
				new Vector2(0.1f,0.06f), new Vector2(-0.1f,0.25f),
		
				// Hole 4
				new Vector2(-0.38f,0.42f), new Vector2(-0.26f,0.23f),
				new Vector2(-0.175f,0.025f), new Vector2(-0.12f,-0.27f),
		
				// Hole 5
				new Vector2(-0.36f,0.44f), new Vector2(-0.39f,0.25f),
				new Vector2(-0.27f,0.0f), new Vector2(-0.2f,-0.28f),
		
				// Hole 6
				new Vector2(-0.43f,-0.4f), new Vector2(-0.34f,-0.1f),
				new Vector2(-0.31f,0.12f), new Vector2(-0.09f,0.35f),
		
				// Hole 7
				new Vector2(0.023f,-0.42f), new Vector2(0.0f,-0.2f),
				new Vector2(-0.056f,-0.034f), new Vector2(-0.31f,0.26f),
		
				// Hole 8
				new Vector2(-0.42f,-0.33f), new Vector2(-0.23f,-0.17f),
				new Vector2(-0.08f,0.1f), new Vector2(0.17f,0.28f),
		
				// Hole 9
				new Vector2(-0.4f,0.42f), new Vector2(-0.29f,0.18f),
				new Vector2(-0.04f,0f), new Vector2(0.04f,-0.26f)
			};
		}
		
	}

	public void Hide() {
		// Only the z coordinate changes, to the ZLayers[0] depth; x and y stay, and the dot and
		// texture offset are left as they were.
		transform.position = new Vector3(transform.position.x, transform.position.y, AwarenessEngine.ZLayers[0] );
	}
	
	/// <summary>
	/// Shots 2 to 4 glide from wherever the dot currently is, so the path shown depends on the
	/// previous call; for example, calling shot 3 right after a hole's shot 1 glides straight from
	/// that hole's first spot.
	/// </summary>
	public void UpdateHoleUI ( int holeNumber, int shotNumber)  {
		// Hole numbers of zero or below go to Hide, so none of the texture, dot or depth changes
		// from the hole branches happen.
		if( holeNumber <= 0 ) {
			Hide();
			return;
		}
			
		var pos = dot.transform.position;
		// A new shot spot replaces any glide still running, so only the latest one moves the dot.
		if( shotNumber >= 1 && shotNumber <= 4 ) {
			StopAllCoroutines();
		}
		// Default depth, kept for hole numbers above 9; each branch for holes 1 to 9 replaces it
		// with ZLayers[8] before it is applied at the end.
		float zPos = AwarenessEngine.ZLayers[0];

		// Each hole branch moves the texture offset along x to that hole's strip (hole 1 at 0.00,
		// hole 2 at 0.085, up to hole 9 at 0.88, y always 0) and picks the dot spot by shot
		// number. Shot numbers outside 1 to 4 leave the dot alone but still set the texture and
		// depth.
		if ( holeNumber == 1 ) {
			renderer.material.mainTextureOffset = new Vector2(0.00F, 0.0F);
			zPos = AwarenessEngine.ZLayers[8];
			
			// Shot 1 snaps with no glide; StopAllCoroutines above has already ended any glide
			// still running, so nothing later overwrites this spot.
			if ( shotNumber == 1 ) {
				pos = new Vector3(-0.34F, -0.2F, -1.0f);
				dot.transform.localPosition = pos;
			}
			else if ( shotNumber == 2 ) {
				pos = new Vector3(-0.11f, -0.03f, -1.0f);
			 	// MoveDot captures the dot's position at this call, so if the previous glide was
			 	// cut short this one begins from that midpoint.
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
			else if ( shotNumber == 3 ) {
				pos = new Vector3(-0.09f, 0.18f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			} else if ( shotNumber == 4 ) {
				pos = new Vector3(-0.2f, 0.35f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}		
		}
		
		else if ( holeNumber == 2 ) {
			renderer.material.mainTextureOffset = new Vector2(0.085F, 0.0F);
			zPos = AwarenessEngine.ZLayers[8];
			
			if ( shotNumber == 1 ) {
				pos = new Vector3(0.12f,-0.3f, -1.0f);
				dot.transform.localPosition = pos;
			}
			else if ( shotNumber == 2 ) {
				pos = new Vector3(0.12f,-0.13f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
			else if ( shotNumber == 3 ) {
				pos = new Vector3(0.1f,0.06f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			} else if ( shotNumber == 4 ) {
				pos = new Vector3(-0.1f,0.25f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}		
		}
		else if ( holeNumber == 3 ) {
			renderer.material.mainTextureOffset = new Vector2(0.220F, 0.0F);
			zPos = AwarenessEngine.ZLayers[8];
			
			if ( shotNumber == 1 ) {
				pos = new Vector3(-0.38f,-0.34f, -1.0f);
				dot.transform.localPosition = pos;
			}
			else if ( shotNumber == 2 ) {
				pos = new Vector3(-0.37f,-0.15f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
			else if ( shotNumber == 3 ) {
				pos = new Vector3(-0.35f,0.06f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			} else if ( shotNumber == 4 ) {
				pos = new Vector3(-0.19f,0.33f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
		}
		else if ( holeNumber == 4 ) {
			renderer.material.mainTextureOffset = new Vector2(0.330F, 0.0F);
			zPos = AwarenessEngine.ZLayers[8];
			
			if ( shotNumber == 1 ) {
				pos = new Vector3(-0.38f,0.42f, -1.0f);
				dot.transform.localPosition = pos;
			}
			else if ( shotNumber == 2 ) {
				pos = new Vector3(-0.26f,0.23f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
			else if ( shotNumber == 3 ) {
				pos = new Vector3(-0.175f,0.025f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			} else if ( shotNumber == 4 ) {
				pos = new Vector3(-0.12f,-0.27f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
		}
		else if ( holeNumber == 5 ) {
			renderer.material.mainTextureOffset = new Vector2(0.44F, 0.0F);
			zPos = AwarenessEngine.ZLayers[8];
			
			if ( shotNumber == 1 ) {
				pos = new Vector3(-0.36f,0.44f, -1.0f);
				dot.transform.localPosition = pos;
			}
			else if ( shotNumber == 2 ) {
				pos = new Vector3(-0.39f,0.25f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
			else if ( shotNumber == 3 ) {
				pos = new Vector3(-0.27f,0f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			} else if ( shotNumber == 4 ) {
				pos = new Vector3(-0.2f,-0.28f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
		}

		else if ( holeNumber == 6 ) {
			renderer.material.mainTextureOffset = new Vector2(0.55F, 0.0F);
			zPos = AwarenessEngine.ZLayers[8];
			
			if ( shotNumber == 1 ) {
				pos = new Vector3(-0.43f,-0.4f, -1.0f);
				dot.transform.localPosition = pos;
			}
			else if ( shotNumber == 2 ) {
				pos = new Vector3(-0.34f,-0.1f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
			else if ( shotNumber == 3 ) {
				pos = new Vector3(-0.31f,0.12f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			} else if ( shotNumber == 4 ) {
				pos = new Vector3(-0.09f,0.35f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
		}
		else if ( holeNumber == 7 ) {
			renderer.material.mainTextureOffset = new Vector2(0.66F, 0.0F);
			zPos = AwarenessEngine.ZLayers[8];
			
			if ( shotNumber == 1 ) {
				pos = new Vector3(0.023f,-0.42f, -1.0f);
				dot.transform.localPosition = pos;
			}
			else if ( shotNumber == 2 ) {
				pos = new Vector3(0.0f,-0.2f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
			else if ( shotNumber == 3 ) {
				pos = new Vector3(-0.056f,-0.034f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			} else if ( shotNumber == 4 ) {
				pos = new Vector3(-0.31f,0.26f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
		}
		else if ( holeNumber == 8 ) {
			renderer.material.mainTextureOffset = new Vector2(0.77F, 0.0F);
			zPos = AwarenessEngine.ZLayers[8];
			
			if ( shotNumber == 1 ) {
				pos = new Vector3(-0.42f,-0.33f, -1.0f);
				dot.transform.localPosition = pos;
			}
			else if ( shotNumber == 2 ) {
				pos = new Vector3(-0.23f,-0.17f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
			else if ( shotNumber == 3 ) {
				pos = new Vector3(-0.08f,0.1f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			} else if ( shotNumber == 4 ) {
				pos = new Vector3(0.17f,0.28f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
		}
		else if ( holeNumber == 9 ) {
			renderer.material.mainTextureOffset = new Vector2(0.88F, 0.0F);
			zPos = AwarenessEngine.ZLayers[8];
			
			if ( shotNumber == 1 ) {
				pos = new Vector3(-0.4f,0.42f, -1.0f);
				dot.transform.localPosition = pos;
			}
			else if ( shotNumber == 2 ) {
				pos = new Vector3(-0.29f,0.18f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
			else if ( shotNumber == 3 ) {
				pos = new Vector3(-0.04f,0f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			} else if ( shotNumber == 4 ) {
				pos = new Vector3(0.04f,-0.26f, -1.0f);
			 	StartCoroutine( MoveDot(pos, dotMoveTime) );
			}
		}
		else {
			dot.transform.localPosition = pos;
		}
		
		// Applied after every branch, so for holes 1 to 9 the panel sits at ZLayers[8] even when
		// the shot number matched no spot.
		transform.position = new Vector3(transform.position.x, transform.position.y, zPos);
		
	}
	
	public void UpdateHoleUI ( int fromHoleNumber, int toHoleNumber, int fromShotNum, int toShotNum ) {
		// Either hole number at zero or below goes to Hide; otherwise the panel's z is still set
		// to ZLayers[0], the same depth Hide uses.
		if( fromHoleNumber <= 0 || toHoleNumber <= 0 ) {
			Hide();
			return;
		}
			
		float zPos = AwarenessEngine.ZLayers[0];
		
		transform.position = new Vector3(transform.position.x, transform.position.y, zPos);
	}

	private IEnumerator MoveDot(Vector3 newPos, float time) {
		float t = 0f;
		// Read on the first step, which StartCoroutine runs before returning, so it is the dot's
		// position at the moment the glide was requested.
		var StartPos = dot.transform.localPosition;
		// Each UpdateHoleUI call for shots 2 to 4 starts its own MoveDot run, and the run writes
		// localPosition each frame until its time is up or a later shot stops it.
		while( t < time) {
			// Uses scaled frame time, so a Time.timeScale of 0 freezes the glide in place until
			// time runs again.
			t += Time.deltaTime;
			// Vector3.Lerp clamps the fraction to 1, so the frame where t passes time lands
			// exactly on newPos. Example with time 5 and 0.02 second frames: after frame 1 t is
			// 0.02 and the dot is 0.4% of the way; after about 250 frames t reaches 5 and the loop
			// ends.
			dot.transform.localPosition = Vector3.Lerp(StartPos, newPos, t/time);
			yield return null;
		}
	}

}
