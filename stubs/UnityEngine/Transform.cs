// Stands in for Unity's engine API (UnityEngine.Transform): the hierarchy, and local and world position,
// rotation and scale composed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal List<Transform> m_Children = new List<Transform>();

		internal Transform()
		{
		}

		// --- local

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		// --- world

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			// This composes the world rotation with lossyScale instead of a full matrix. Under a
			// rotated parent with non-uniform scale, the result therefore differs from Unity's,
			// which keeps the resulting skew.
			return this.position + rotation * Vector3.Scale(lossyScale, position);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (position - this.position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public void Translate(Vector3 translation)
		{
			position += TransformDirection(translation);
		}

		public void Rotate(Vector3 eulers)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		public void LookAt(Transform target)
		{
			rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
		}

		// --- hierarchy

		// Setting the parent keeps the world position, rotation and scale, as Unity 4 does.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (value == m_Parent)
					return;
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if (m_Parent != null)
					m_Parent.m_Children.Remove(this);
				m_Parent = value;
				if (value != null)
				{
					value.m_Children.Add(this);
					if (value.root.gameObject.m_IsAsset)
						SetAsset(this);
				}
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				gameObject.RefreshActive();
			}
		}

		static void SetAsset(Transform t)
		{
			t.gameObject.m_IsAsset = true;
			foreach (Transform child in t.m_Children)
				SetAsset(child);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
					t = t.m_Parent;
				return t;
			}
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		// A child by name, or a path of names joined by '/'.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_Children)
				{
					if (child.gameObject.m_Name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			// This iterates a copy of the children taken at the start, so reparenting inside the
			// loop skips none. Unity's enumerator walks the live children by index.
			return m_Children.ToArray().GetEnumerator();
		}
	}
}
