// Stands in for Unity's engine API (UnityEngine.Object): names, Unity's null rule for destroyed objects,
// Destroy at the end of the frame, DontDestroyOnLoad, FindObjectOfType(s) over live objects and Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of every engine object here: a component's name is its game object's, a destroyed
	/// object equals null and tests false, Destroy queues the object until Player's frame ends, and
	/// the finders walk Player's live objects.
	/// </summary>
	public class Object
	{
		[NonSerialized] internal string m_Name = "";
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] HideFlags m_HideFlags;

		public string name
		{
			get
			{
				Component c = this as Component;
				if ((object)c != null)
					return (object)c.m_GameObject != null ? c.m_GameObject.m_Name : "";
				return m_Name;
			}
			set
			{
				Component c = this as Component;
				if ((object)c != null && (object)c.m_GameObject != null)
					c.m_GameObject.m_Name = value;
				else
					m_Name = value;
			}
		}

		public HideFlags hideFlags
		{
			get { return m_HideFlags; }
			set { m_HideFlags = value; }
		}

		// A component also counts as destroyed once its game object is.
		internal bool IsDestroyed()
		{
			if (m_Destroyed)
				return true;
			Component c = this as Component;
			return (object)c != null && (object)c.m_GameObject != null && c.m_GameObject.m_Destroyed;
		}

		// --- Unity's equality: a destroyed object equals null

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null;
			bool yNull = (object)y == null;
			if (xNull && yNull)
				return true;
			if (yNull)
				return x.IsDestroyed();
			if (xNull)
				return y.IsDestroyed();
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return exists != null;
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && o == null)
				return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// --- destroying

		public static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.IsDestroyed())
				return;
			if (!Player.s_PendingDestroy.Contains(obj))
				Player.s_PendingDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		/// <summary>
		/// allowDestroyingAssets is ignored, so an asset is destroyed too, unlike Unity, which
		/// refuses to destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if ((object)obj == null)
				return;
			Player.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		// --- finding live objects (active, not destroyed, not assets)

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = Find(type, true);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Find(type, false);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}

		// The array has the element type asked for, as Unity's does (callers cast it with `as T[]`).
		static Object[] Find(Type type, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Player.s_Objects.ToArray())
			{
				if (!go.m_LiveActive)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.m_Components)
				{
					if (type.IsInstanceOfType(c) && !c.m_Destroyed)
						found.Add(c);
				}
				if (firstOnly && found.Count > 0)
					break;
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}

		// --- copying

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, true, position, rotation);
		}
	}
}
