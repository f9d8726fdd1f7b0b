// Stands in for Unity's engine API (UnityEngine.GameObject): components, active state with OnEnable/OnDisable,
// Find among live objects, tag, layer, SendMessage and the Unity 4 shortcut properties.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each game object adds itself to Player's object list when it is built, and its Transform is
	/// always component 0. m_LiveActive records what its components were last told. SetActive and
	/// RefreshActive walk the tree and call Player's Awaken or Disable only where that state
	/// changes, and an asset or a destroyed object never counts as live. AddComponent first adds
	/// any missing required components, and awakens the new one only on a live object. Find matches
	/// names only among live objects and tries each matching root for a path. SendMessage logs an
	/// error when no MonoBehaviour receives the message.
	/// </summary>
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool m_IsAsset;
		[NonSerialized] internal bool m_DontDestroyOnLoad;
		// Active in hierarchy, live (not an asset) and not destroyed: the state its components were last told about.
		[NonSerialized] internal bool m_LiveActive = true;
		[NonSerialized] string m_Tag = "Untagged";
		[NonSerialized] int m_Layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			m_Name = name;
			Transform t = new Transform();
			t.m_GameObject = this;
			m_Components.Add(t);
			Player.s_Objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public Transform transform { get { return (Transform)m_Components[0]; } }

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value; }
		}

		public int layer
		{
			get { return m_Layer; }
			set { m_Layer = value; }
		}

		// --- active state

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform p = transform.m_Parent;
				return m_ActiveSelf && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			m_ActiveSelf = value;
			RefreshActive();
		}

		// Tells the components of this tree about any change of their live active state.
		internal void RefreshActive()
		{
			bool now = !m_Destroyed && !m_IsAsset && activeInHierarchy;
			if (now != m_LiveActive)
			{
				m_LiveActive = now;
				foreach (Component c in m_Components.ToArray())
				{
					if (now)
						Player.Awaken(c);
					else
						Player.Disable(c);
				}
			}
			foreach (Transform child in transform.m_Children.ToArray())
				child.gameObject.RefreshActive();
		}

		// --- components

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (req.m_Type != null && GetComponent(req.m_Type) == null)
					AddComponent(req.m_Type);
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (m_LiveActive)
				Player.Awaken(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
				Player.s_Behaviours.Add(mb);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && c.GetType().Name == type)
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && c is T)
					list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public Component GetComponentInChildren(Type t)
		{
			List<Component> list = new List<Component>();
			Collect(t, false, list);
			return list.Count > 0 ? list[0] : null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(typeof(T), includeInactive, list);
			T[] result = new T[list.Count];
			for (int i = 0; i < list.Count; i++)
				result[i] = (T)(object)list[i];
			return result;
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.m_Parent)
			{
				if (!t.gameObject.activeInHierarchy)
					continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		void Collect(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					list.Add(c);
			}
			foreach (Transform child in transform.m_Children)
				child.gameObject.Collect(type, includeInactive, list);
		}

		// --- Unity 4 shortcuts

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// --- messages

		public void SendMessage(string methodName)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_Destroyed && Player.Send(c, methodName))
					received = true;
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// --- finding

		// A name, or a path of names joined by '/' (a leading '/' asks for a root object).
		public static GameObject Find(string name)
		{
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in Player.s_Objects)
				{
					if (go.m_LiveActive && go.m_Name == name)
						return go;
				}
				return null;
			}
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Player.s_Objects)
			{
				if (!go.m_LiveActive || go.m_Name != first)
					continue;
				if (name.StartsWith("/") && go.transform.m_Parent != null)
					continue;
				if (slash < 0)
					return go;
				Transform found = go.transform.Find(path.Substring(slash + 1));
				if (found != null && found.gameObject.m_LiveActive)
					return found.gameObject;
			}
			return null;
		}
	}
}
