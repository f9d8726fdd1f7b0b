// Stands in for Unity's engine API (UnityEngine.Physics, Collider, BoxCollider, CharacterController, LayerMask):
// raycasts against the world bounds of the enabled colliders of live, active objects.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		// The world box of a local box: its eight corners through the transform.
		internal Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(center - e), Vector3.zero);
			for (int i = 1; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z);
				b.Encapsulate(t.TransformPoint(center + corner));
			}
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 m_Center = Vector3.zero;
		Vector3 m_Size = Vector3.one;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		public override Bounds bounds
		{
			get { return WorldBox(m_Center, m_Size); }
		}
	}

	public class CharacterController : Collider
	{
		public void Move(Vector3 motion)
		{
			transform.position += motion;
		}
	}

	public class Physics
	{
		const int IgnoreRaycastLayer = 2;

		// The nearest hit along the ray.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			float nearest = float.PositiveInfinity;
			foreach (GameObject go in Player.s_Objects.ToArray())
			{
				if (!go.m_LiveActive || go.layer == IgnoreRaycastLayer)
					continue;
				foreach (Component c in go.m_Components)
				{
					Collider col = c as Collider;
					if (col == null || !col.enabled || col.m_Destroyed)
						continue;
					float distance;
					if (col.bounds.IntersectRay(ray, out distance) && distance < nearest)
					{
						nearest = distance;
						hit = true;
						hitInfo.m_Collider = col;
						hitInfo.m_Distance = distance;
						hitInfo.m_Point = ray.GetPoint(distance);
					}
				}
			}
			return hit;
		}
	}

	public struct LayerMask
	{
		// Unity's built-in layers; the project's own layers (defined in its settings, not here) get the next free
		// user layer from 8 the first time they are named.
		static List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			int index = s_Layers.IndexOf(layerName);
			if (index < 0 && s_Layers.Count < 32)
			{
				s_Layers.Add(layerName);
				index = s_Layers.Count - 1;
			}
			return index;
		}
	}
}
