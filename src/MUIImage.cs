using UnityEngine;

/// <summary>
/// A textured quad of width by height around its anchor, tinted by color and alpha, cut by the clip
/// rect. The mesh is rebuilt in LateUpdate after any change.
/// </summary>
[AddComponentMenu("")]
[ExecuteInEditMode]
public class MUIImage : MUIBase
{
	public MUITextureAsset textureAsset;
	public float width;
	public float height;
	/// <summary>
	/// Part of the texture shown, 0..1, measured from the top left.
	/// </summary>
	public Rect texCoords = new Rect(0f, 0f, 1f, 1f);
	public bool isGray;

	/// <summary>
	/// Border sizes in texture pixels that keep their size when a scale-9 image is stretched.
	/// </summary>
	public bool isScale9;
	public float scale9borderLeft;
	public float scale9borderRight;
	public float scale9borderTop;
	public float scale9borderBottom;

	protected MeshFilter mf;
	protected MeshRenderer mr;
	protected Mesh mesh;
	bool visible = true;

	void Awake()
	{
		mf = GetComponent<MeshFilter>();
		if (mf == null)
			mf = gameObject.AddComponent<MeshFilter>();
		mr = GetComponent<MeshRenderer>();
		if (mr == null)
			mr = gameObject.AddComponent<MeshRenderer>();
		mr.enabled = visible;
	}

	public void LateUpdate()
	{
		if (needsRebuild)
		{
			needsRebuild = false;
			RebuildMesh();
		}
	}

	public override Vector2 GetSize()
	{
		return new Vector2(width, height);
	}

	public void SetImageTexture(MUITextureAsset newTexture)
	{
		textureAsset = newTexture;
		needsRebuild = true;
	}

	public void SetWidth(float newWidth)
	{
		width = newWidth;
		needsRebuild = true;
	}

	public void SetHeight(float newHeight)
	{
		height = newHeight;
		needsRebuild = true;
	}

	/// <summary>
	/// Folds a transform scale into the size, e.g. width 0.64 with scale 2 gives 1.28.
	/// </summary>
	public void ApplyScale(Vector3 scale)
	{
		width *= scale.x;
		height *= scale.y;
		needsRebuild = true;
	}

	/// <summary>
	/// Sizes the image to the shown part of its texture at 100 pixels a unit, times scale.
	/// </summary>
	public void MakeSpriteSizeBasedOnTextureSize(float scale)
	{
		if (textureAsset == null || textureAsset.texture == null)
			return;
		width = textureAsset.texture.width * texCoords.width * 0.01f * scale;
		height = textureAsset.texture.height * texCoords.height * 0.01f * scale;
		needsRebuild = true;
	}

	public void SetGray(bool gray)
	{
		if (isGray != gray)
		{
			isGray = gray;
			needsRebuild = true;
		}
	}

	public void Show()
	{
		visible = true;
		if (mr != null)
			mr.enabled = true;
	}

	public void Hide()
	{
		visible = false;
		if (mr != null)
			mr.enabled = false;
	}

	public bool IsVisible()
	{
		return visible;
	}

	/// <summary>
	/// Two triangles over the anchored rectangle, clipped to clipRect when it has an area.
	/// </summary>
	public virtual void RebuildMesh()
	{
		if (mf == null || mr == null)
			return;

		if (mesh == null || mf.sharedMesh == null)
		{
			mesh = new Mesh();
			mesh.name = "Sprite";
			mf.sharedMesh = mesh;
		}

		Vector3 anchor = GetAnchorFromOffset();
		float halfWidth = width * 0.5f;
		float halfHeight = height * 0.5f;
		Vector3[] vertices = new Vector3[]
		{
			anchor + new Vector3(-halfWidth, -halfHeight, 0f),
			anchor + new Vector3(-halfWidth, halfHeight, 0f),
			anchor + new Vector3(halfWidth, halfHeight, 0f),
			anchor + new Vector3(halfWidth, -halfHeight, 0f),
		};
		// texCoords count down from the top, uvs up from the bottom.
		Vector2[] uvs = new Vector2[]
		{
			new Vector2(texCoords.xMin, 1f - texCoords.yMax),
			new Vector2(texCoords.xMin, 1f - texCoords.yMin),
			new Vector2(texCoords.xMax, 1f - texCoords.yMin),
			new Vector2(texCoords.xMax, 1f - texCoords.yMax),
		};
		int[] triangles = new int[] { 0, 1, 2, 0, 2, 3 };

		if (clipRect.width > 0f && clipRect.height > 0f)
		{
			float left = clipRect.xMin - transform.position.x;
			float right = clipRect.xMax - transform.position.x;
			float top = clipRect.yMax - transform.position.y;
			float bottom = clipRect.yMin - transform.position.y;

			MUIMeshClipper clipper = new MUIMeshClipper();
			clipper.Clip(ref vertices, ref uvs, ref triangles, left, top, right, bottom);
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

		mr.sharedMaterial = textureAsset != null ? textureAsset.GetMat(isGray, adjColor.a) : null;
	}
}
