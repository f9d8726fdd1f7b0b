// Stands in for Unity's engine API (UnityEngine.Material, Texture, Texture2D, Sprite, Mesh): plain values. The public
// parameterless constructors are the stand-in's, for the start's placeholder art.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Plain values standing for Unity's material, texture, sprite and mesh; nothing is ever drawn
	/// or uploaded.
	/// </summary>
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero;

		public Material()
		{
		}
	}

	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public virtual int width { get { return m_Width; } }
		public virtual int height { get { return m_Height; } }
	}

	public sealed class Texture2D : Texture
	{
		Color[] m_Pixels;

		public Texture2D(int width, int height)
		{
			Resize(width, height);
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Resize(width, height);
		}

		public bool Resize(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color[width * height];
			return true;
		}

		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			return Resize(width, height);
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
				m_Pixels[y * m_Width + x] = color;
		}

		// The screen is not drawn: what is read is black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.black);
			}
		}

		/// <summary>
		/// Does nothing here, unlike Unity, where Apply uploads the pixels set so far to the
		/// graphics card.
		/// </summary>
		public void Apply(bool updateMipmaps)
		{
		}
	}

	public sealed class Sprite : Object
	{
		public Sprite()
		{
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		Bounds m_Bounds;

		public Mesh()
		{
		}

		/// <summary>
		/// Changes only when RecalculateBounds runs, unlike Unity, where assigning triangles also
		/// recomputes the bounds.
		/// </summary>
		public Bounds bounds { get { return m_Bounds; } }

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
			colors = new Color[0];
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				m_Bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices)
				b.Encapsulate(v);
			m_Bounds = b;
		}
	}
}
