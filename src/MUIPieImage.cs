using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Creates a MUIImage with a pie-shaped segment cut out of it, and allows that segment to be rotated around the center of the image
/// </summary>
[AddComponentMenu("")]
[ExecuteInEditMode]
public class MUIPieImage : MUIImage
{

	public float startAngle = 0f;					// The angle to start the pie slice from, in degrees
	public bool clockwise = false;					// Orientation of our slices
	public float unwrappedPct = 1f;					// The percentage of the circle to unwrap (0-1)
	public int totalSlices = 8;						// The number of triangles to use to unwrap the image

	/// <summary>
	/// Builds a triangle fan: vertex 0 is the centre, and vertices 1 to totalSlices+2 lie on the
	/// rectangle's edge along the sweep.
	/// </summary>
	public override void RebuildMesh()
	{
		if ( mf == null || mr == null )
		{
			return;
		}

		if ( mesh == null || mf.sharedMesh == null )
		{
			mesh = new Mesh();
			mesh.name = "Sprite";
			if ( mf != null )
			{
				mf.sharedMesh = mesh;
			}
		}

		// fix image sizes
		if ( width == 0f || height == 0f )
		{
			// Outside play mode a zero size is taken from the texture; in play mode it is left at
			// zero and the mesh is cleared.
			if ( !Application.isPlaying )
			{
				MakeSpriteSizeBasedOnTextureSize(1f);
			}
		}

		// if we don't have a valid size, kill the mesh and bail
		if ( width == 0f || height == 0f )
		{
			mesh.Clear();
			mesh.RecalculateBounds();
			return;
		}


		Vector3 anchor = GetAnchorFromOffset();
		anchor.z = 0f;
		
		// local space geometries
		float vertWidth = width * 0.5f;
		float vertHeight = height * 0.5f;
		Vector2 verticesCenter = new Vector2( 0f, 0f );
		
		// texture space geometries ( 0..1 )
		float uvsWidth = texCoords.width * 0.5f;
		float uvsHeight = texCoords.height * 0.5f;
		Vector2 uvsCenter = new Vector2( texCoords.xMin + uvsWidth, 1f - texCoords.yMin - uvsHeight );
		
		// Build the Array for our vertices and UVs
		int numVertsInCenterList = totalSlices + 3;
		Vector3[] vertices = new Vector3[ numVertsInCenterList ];
		Vector2[] uvs = new Vector2[ numVertsInCenterList ];

		vertices[0] = new Vector3( verticesCenter.x, verticesCenter.y, 0f ) + anchor;
		uvs[0] = uvsCenter;

        float totalWidthOfUnwrap = (float) Math.PI * 2f * unwrappedPct;

        float widthOfSlice = (float)Math.PI * 2f / totalSlices;
		float endAngle = 0;
		float startAngleRadians = (float) Math.PI / 180 * startAngle;
		for ( int i = 0; i < ( totalSlices + 2 ); ++i )
		{
			float rads = 0f;

			if (clockwise)
			{
				endAngle = startAngleRadians + totalWidthOfUnwrap;
				if (i == 0)
				{
					rads = startAngleRadians;
				}
				else
				{
					// Rim points after the first snap to multiples of the slice width, e.g. with 8
					// slices, widths of 45 degrees and a start of 10 degrees, the points fall at
					// 10, 45, 90, and so on.
					rads = startAngleRadians + (widthOfSlice - Mathf.Repeat(startAngleRadians, widthOfSlice));
					rads += (i - 1) * widthOfSlice;
				}

				// Points past the end angle collapse onto it, so unused slices become zero-area
				// triangles.
				if (rads > endAngle)
				{
					rads = endAngle;
				}
			}
			else
			{
				endAngle = startAngleRadians - totalWidthOfUnwrap;

                if (i == 0)
                {
                    rads = startAngleRadians;
                }
                else
                {
                    float firstBit = Mathf.Repeat(startAngleRadians, widthOfSlice);

                    // When the start angle already lies on a slice boundary, the next point moves
                    // back a full slice rather than staying at the start.
                    if (Mathf.Abs(firstBit) < 0.0001f)
                    {
                        firstBit = widthOfSlice;
                    }

                    rads = startAngleRadians - firstBit;
                    rads -= (i - 1) * widthOfSlice;
                }

                if (rads < endAngle)
				{
					rads = endAngle;
				}

			}

			float texWidthOverHeight = vertHeight / vertWidth;
			float cosRads = Mathf.Cos( rads );
			float sinRads = Mathf.Sin( rads ) * texWidthOverHeight;

			// The ray is scaled until it hits either the left/right edge or the top/bottom edge of
			// the image, whichever comes first, so the pie fills the rectangle rather than a
			// circle.
			if ( Mathf.Abs( cosRads ) * texWidthOverHeight >= Mathf.Abs( sinRads ) )
			{
				float vertTexSolutionScalar = Mathf.Abs( cosRads / vertWidth );
				cosRads /= vertTexSolutionScalar;
				sinRads /= vertTexSolutionScalar;
			}
			else
			{
				float vertTexSolutionScalar = Mathf.Abs( sinRads / vertHeight );
				cosRads /= vertTexSolutionScalar;
				sinRads /= vertTexSolutionScalar;
			}

			// The same projection is done again in UV space so the texture follows the rectangular
			// rim.
			float uvTexWidthOverHeight = uvsHeight / uvsWidth;
			float cosUVRads = Mathf.Cos( rads );
			float sinUVRads = Mathf.Sin( rads ) * uvTexWidthOverHeight;

			if ( Mathf.Abs( cosUVRads ) * uvTexWidthOverHeight >= Mathf.Abs( sinUVRads ) )
			{
				float uvTexSolutionScalar = Mathf.Abs( cosUVRads / uvsWidth );
				cosUVRads /= uvTexSolutionScalar;
				sinUVRads /= uvTexSolutionScalar;
			}
			else
			{
				float uvTexSolutionScalar = Mathf.Abs( sinUVRads / uvsHeight );
				cosUVRads /= uvTexSolutionScalar;
				sinUVRads /= uvTexSolutionScalar;
			}

			vertices[i+1] = new Vector3( verticesCenter.x + cosRads, verticesCenter.y + sinRads, 0f ) + anchor;
			uvs[i+1] = new Vector2( uvsCenter.x + cosUVRads, uvsCenter.y + sinUVRads );
		}

		
		int totalTriangleCount = ( totalSlices + 1 ) * 3;
		int[] triangles = new int[ totalTriangleCount ];

		// The winding is flipped for clockwise so the triangles still face the camera.
		if (clockwise)
		{
			for (int i = 0; i < (totalSlices + 1); ++i)
			{
				triangles[i * 3] = 0;
				triangles[i * 3 + 1] = i + 2;
				triangles[i * 3 + 2] = i + 1;
			}
		}
		else
		{
			for (int i = 0; i < (totalSlices + 1); ++i)
			{
				triangles[i * 3] = 0;
				triangles[i * 3 + 1] = i + 1;
				triangles[i * 3 + 2] = i + 2;
			}
		}

		if ( clipRect.width > 0f && clipRect.height > 0f )
		{
			// Clip bounds are converted to positions relative to the transform, since the vertices
			// are local.
			float left = clipRect.xMin - this.transform.position.x;
			float right = clipRect.xMax - this.transform.position.x;
			float top = clipRect.yMax - this.transform.position.y;
			float bottom = clipRect.yMin - this.transform.position.y;

			MUIMeshClipper clipper = new MUIMeshClipper();
			clipper.Clip( ref vertices, ref uvs, ref triangles, left, top, right, bottom );
		}

		Color adjColor = new Color(color.r, color.g, color.b, color.a * privateAlpha);
		Color[] colors = new Color[vertices.Length];
		for (int i = 0; i < colors.Length; ++i)
		{
			colors[i] = adjColor;
		}

		mesh.Clear();
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.colors = colors;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();

		mr.sharedMaterial = textureAsset.GetMat( isGray, color.a * privateAlpha );
	}
	
	/// <summary>
	/// Sets the start angle to sweep from when animating the pie shape.  All angles are measured as-if they're progressions around a unit
	/// circle, i.e. positive values are counter-clockwise.
	/// </summary>
	/// <param name="newStartAngle"></param>
    public void SetStartAngle(float newStartAngle)
    {
		if ( startAngle != newStartAngle )
		{
			startAngle = newStartAngle;
			needsRebuild = true;
		}
    }
	
	/// <summary>
	/// Sets the percent-of-circle to show, from 0 to 1
	/// </summary>
	/// <param name="newUnwrappedPct"></param>
	public void SetPct( float newUnwrappedPct )
	{
		// The value is clamped before the comparison, so out-of-range inputs that clamp to the
		// current value do not trigger a rebuild.
		newUnwrappedPct = Mathf.Clamp01( newUnwrappedPct );
		if ( unwrappedPct != newUnwrappedPct )
		{
			unwrappedPct = newUnwrappedPct;
			needsRebuild = true;
		}
	}

	/// <summary>
	/// Sets the direction of the shape.  If 'clockwise' is true, the shape will cutout and reveal clockwise as it progresses around the unit circle.
	/// </summary>
	/// <param name="clockwise"></param>
	public void SetDirection( bool clockwise )
	{
		if ( this.clockwise != clockwise )
		{
			this.clockwise = clockwise;
			needsRebuild = true;
		}
	}

	/// <summary>
	/// Sets the number of slices to render.  More slices allow for smoother animation, but cost more rendering on the graphics card.
	/// </summary>
	/// <param name="newNumSlices"></param>
	public void SetNumSlices( int newNumSlices )
	{
		if ( totalSlices != newNumSlices )
		{
			totalSlices = newNumSlices;
			needsRebuild = true;
		}
	}
	
	/// <summary>
	/// Returns the start angle of the shape, in degrees, measured as-if it was a progression around a unit unit counter-clockwise.
	/// </summary>
	/// <returns></returns>
	public float GetStartAngle()
	{
		return startAngle;
	}

	/// <summary>
	/// Returns the percent-of-progression from 0 to 1 that the shape is currently displaying.
	/// </summary>
	/// <returns></returns>
	public float GetPct()
	{
		return unwrappedPct;
	}

	/// <summary>
	/// Returns whether the orientation of the arc goes clockwise or counter-clockwise.
	/// </summary>
	/// <returns></returns>
	public bool IsDirClockwise()
	{
		return clockwise;
	}

	/// <summary>
	/// Returns the number of slices used to render the arc.
	/// </summary>
	/// <returns></returns>
	public int GetNumSlices()
	{
		return totalSlices;
	}
}
