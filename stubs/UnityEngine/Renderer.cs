// Stands in for Unity's engine API (UnityEngine.Renderer, MeshRenderer, SpriteRenderer, LineRenderer, MeshFilter,
// TextMesh): they hold their values and draw nothing.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material m_SharedMaterial;
		[NonSerialized] bool m_OwnMaterial;
		public bool castShadows = true;
		public bool receiveShadows = true;
		public bool useLightProbes;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_SharedMaterial; }
			set { m_SharedMaterial = value; m_OwnMaterial = false; }
		}

		// As Unity: the renderer's own copy of its material, made on first use.
		public Material material
		{
			get
			{
				if (!m_OwnMaterial)
				{
					m_SharedMaterial = m_SharedMaterial != null ? (Material)Instantiate(m_SharedMaterial) : new Material();
					m_OwnMaterial = true;
				}
				return m_SharedMaterial;
			}
			set
			{
				m_SharedMaterial = value;
				m_OwnMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		Mesh m_SharedMesh;
		[NonSerialized] bool m_OwnMesh;

		public Mesh sharedMesh
		{
			get { return m_SharedMesh; }
			set { m_SharedMesh = value; m_OwnMesh = false; }
		}

		// As Unity: the filter's own copy of its mesh, made on first use.
		public Mesh mesh
		{
			get
			{
				if (!m_OwnMesh)
				{
					m_SharedMesh = m_SharedMesh != null ? (Mesh)Instantiate(m_SharedMesh) : new Mesh();
					m_OwnMesh = true;
				}
				return m_SharedMesh;
			}
			set
			{
				m_SharedMesh = value;
				m_OwnMesh = true;
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
