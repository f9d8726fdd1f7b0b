/*
 * Freezes the current screen. A coroutine copies the finished frame into a texture and shows it on
 * a quad seen only by this object's own orthographic camera on the "Snapshot" layer. TakeSnapshot
 * builds the camera, renderer and mesh once, then enables the camera; Disable turns the camera off
 * and swaps the image for a 2x2 black texture.
 */
using UnityEngine;
using System.Collections;

public class GameScreenSnapshot : MonoBehaviour
{
	private static GameScreenSnapshot _instance;							// singleton member variable
	
	public static GameScreenSnapshot instance								// singleton accessor property
	{
		get {
		
			if( _instance == null )
			{
				_instance = SelfInstantiatingSingleton<GameScreenSnapshot>.instance;
			}
			
			return _instance;
		}
	}

	private			Texture2D			snap;
	
	private			bool				created;

	public	void	TakeSnapshot( bool fullscreen = true )
	{
		// Keeps the ±1 quad tiny until Snap has put the new capture in place and scaled it up.
		transform.localScale = new Vector3( 1, 1, 1 );
		
		if(  !created )
		{
			name = "Snapshot(" + Screen.width.ToString() + "x" + Screen.height.ToString() + ")";
			
			Camera cam = gameObject.AddComponent<Camera>();
			cam.orthographic	= true;
			// On a 1024 × 768 screen the view is 1536 units tall and 2048 wide, and Snap scales
			// the ±1 quad by 1024 × 768, so it fills the view exactly.
			cam.orthographicSize = Screen.height;
			cam.nearClipPlane	= -1;
			cam.farClipPlane	= 1;
			// Clears only depth, so the snapshot is drawn over whatever lower-depth cameras
			// rendered.
			cam.clearFlags		= CameraClearFlags.Depth;
			cam.cullingMask		= 1 << LayerMask.NameToLayer("Snapshot" );
			
			gameObject.layer	= LayerMask.NameToLayer("Snapshot" );
			
			gameObject.AddComponent<MeshRenderer>();
			renderer.sharedMaterial			= Resources.Load( "Snapshot", typeof( Material ) ) as Material;
			renderer.castShadows			= false;
			renderer.receiveShadows			= false;
			renderer.useLightProbes			= false;
			
			MeshFilter mf					= gameObject.AddComponent<MeshFilter>();
			mf.sharedMesh					= CreateQuad();
			
			DontDestroyOnLoad( this );

			created = true;
		}
		
		camera.enabled = true;
		camera.depth = 20;
		
		StartCoroutine( Snap( fullscreen ) );
	}
	
	public	void	TakeHoleCompleteSnapshot()
	{
		TakeSnapshot();
		// Raises the camera above the depth of 20 that TakeSnapshot sets.
		camera.depth = 181;
	}
	
	public	void	Disable()
	{
		if( camera != null )
		{
			camera.enabled = false;
		}
		ClearSnap();
	}
	
	private	void	ClearSnap()
	{
		if( snap == null )
		{
			snap = new Texture2D( 2, 2, TextureFormat.RGB24, false );
		}
		else
		{
			snap.Resize( 2, 2, TextureFormat.RGB24, false );
		}
		
		for( int r = 0; r < snap.height; ++r )
		{
			for( int c = 0; c < snap.width; ++c )
			{
				snap.SetPixel( c, r, Color.black );
			}
		}
		snap.Apply( false );
	}

	private	IEnumerator	Snap( bool fullscreen = true )
	{
		// ReadPixels needs the finished frame, hence the wait for end of frame.
		yield return new WaitForEndOfFrame();
		
		if( snap == null )
		{
			snap = new Texture2D( 2, 2, TextureFormat.RGB24, false );
		}
		
		snap.Resize( Screen.width, Screen.height, TextureFormat.RGB24, false );
			
		snap.ReadPixels( new Rect( 0, 0, Screen.width, Screen.height ), 0, 0 );
		snap.Apply( false );
	
		renderer.sharedMaterial.mainTexture = snap;

		transform.localScale = new Vector3( Screen.width, Screen.height, 1 );
	}

	Mesh	CreateQuad()
	{
		Mesh m = new Mesh();
		
		Vector3[]	newVerts = new Vector3[ 4 ] { 	new Vector3( 1, 1, 0 ), 
													new Vector3( 1, -1, 0 ), 
													new Vector3( -1, 1, 0 ), 
													new Vector3( -1, -1, 0 ) };
		
		Vector2[]	newUV = new Vector2[ 4 ] { 	new Vector2( 1, 1 ),
												new Vector2( 1, 0 ),
												new Vector2( 0, 1 ),
												new Vector2( 0, 0 ) };
		
		int[]		newTris = new int[] { 0,1,2,2,1,3 };
		
		m.vertices	= newVerts;
		m.uv		= newUV;
		m.triangles	= newTris;
		
		return m;
	}
}
