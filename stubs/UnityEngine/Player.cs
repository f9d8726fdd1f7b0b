// Stand-in only, not a Unity API: the Unity player's part that the program's start drives. One frame loop
// (Awake/OnEnable, Start, Update, Invoke, coroutines, LateUpdate, OnGUI, end-of-frame coroutines and Destroy)
// with a fixed time step, scene builders registered by name, in-memory assets, and the input state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		// --- state the engine stand-in shares

		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static List<Object> s_PendingDestroy = new List<Object>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		internal static Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
		static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static List<string> s_SceneOrder = new List<string>();
		static List<SceneLoad> s_PendingLoads = new List<SceneLoad>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float time;

			public InvokeEntry(MonoBehaviour target, string method, float time)
			{
				this.target = target;
				this.method = method;
				this.time = time;
			}
		}

		class SceneLoad
		{
			public string name;
			public bool additive;
			public AsyncOperation operation;
		}

		// --- control surface for the start

		// The fixed time step of one frame, in seconds.
		public static float FrameTime = 1f / 60f;

		// The label of the GUI button to click in the next OnGUI pass (GUI.Button/GUILayout.Button return true for it once).
		public static string GuiClick;

		public static void ClickGui(string label)
		{
			GuiClick = label;
		}

		// The label of the GUI button that the last press reached (set by GUI.Button/GUILayout.Button).
		public static string GuiPressed;

		// The builder of a scene, run when the code loads a level of that name; the level's index is the order of registering.
		public static void RegisterScene(string name, Action build)
		{
			if (!s_Scenes.ContainsKey(name))
				s_SceneOrder.Add(name);
			s_Scenes[name] = build;
		}

		// Marks an object tree as an asset (a prefab): not live, not found, kept across scene loads; Instantiate gives a live copy.
		// Mark it before adding components, so that they are not woken.
		public static GameObject MakeAsset(GameObject go)
		{
			MarkAsset(go);
			return go;
		}

		static void MarkAsset(GameObject go)
		{
			go.m_IsAsset = true;
			go.m_LiveActive = false;
			foreach (Component c in go.m_Components)
			{
				if (c is MonoBehaviour)
					StopAll((MonoBehaviour)c);
			}
			foreach (Transform child in go.transform.m_Children)
				MarkAsset(child.gameObject);
		}

		// An asset that Resources.Load(path) returns.
		public static void AddResource(string path, Object asset)
		{
			s_Resources[path] = asset;
		}

		// The mouse (or one finger) at a screen position, pressed or not; GetMouseButtonDown/Up report the change for one frame.
		public static void SetMouse(Vector3 screenPos, bool down)
		{
			Input.s_MousePosition = screenPos;
			if (down != Input.s_MouseDown)
			{
				Input.s_MouseDown = down;
				Input.s_MouseChangedFrame = Time.frameCount + 1;
			}
		}

		// A key that is down for the next frame and up the frame after.
		public static void PressKey(KeyCode key)
		{
			Input.s_KeyFrames[key] = Time.frameCount + 1;
		}

		// Types into the on-screen keyboard opened last (false if none is open); done closes it as its Done key does.
		public static bool TypeText(string text, bool done)
		{
			TouchScreenKeyboard keyboard = TouchScreenKeyboard.s_Last;
			if (keyboard == null || !keyboard.active)
				return false;
			keyboard.text = text;
			if (done)
				keyboard.Finish();
			return true;
		}

		public static void RunSeconds(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 0.0001f);
			for (int i = 0; i < frames; i++)
				Frame();
		}

		// Runs one frame.
		public static void Frame()
		{
			Time.Advance(FrameTime);
			LoadPendingScenes();

			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!mb.m_Started && mb.m_Awoken && Runs(mb))
				{
					mb.m_Started = true;
					object result = Call(mb, "Start");
					if (result is IEnumerator)
						StartCoroutine(mb, (IEnumerator)result, null);
				}
			}
			CallAll("Update");

			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.time <= Time.time && s_Invokes.Contains(e))
				{
					s_Invokes.Remove(e);
					if (!e.target.IsDestroyed())
						Send(e.target, e.method);
				}
			}

			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (!co.m_Done && Ready(co))
					Step(co);
			}

			CallAll("LateUpdate");
			CallAll("OnGUI");
			GuiClick = null;

			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (!co.m_Done && co.m_Wait is WaitForEndOfFrame)
					Step(co);
			}

			while (s_PendingDestroy.Count > 0)
			{
				Object o = s_PendingDestroy[0];
				s_PendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
		}

		static bool Runs(MonoBehaviour mb)
		{
			return mb.enabled && !mb.IsDestroyed() && mb.m_GameObject.m_LiveActive;
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Started && Runs(mb) && FindMethod(mb.GetType(), message) != null)
					Call(mb, message);
			}
		}

		// --- messages, found by reflection (public or private, in the class or its bases)

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> cache;
			if (!s_Methods.TryGetValue(type, out cache))
			{
				cache = new Dictionary<string, MethodInfo>();
				s_Methods[type] = cache;
			}
			MethodInfo found;
			if (cache.TryGetValue(name, out found))
				return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
			{
				found = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
				if (found == null)
				{
					foreach (MethodInfo m in t.GetMethods(flags))
					{
						if (m.Name == name && m.GetParameters().Length == 1)
						{
							found = m;
							break;
						}
					}
				}
			}
			cache[name] = found;
			return found;
		}

		// Calls a message if the object has it; false if it has none.
		internal static bool Send(Object target, string message)
		{
			return Send(target, message, null);
		}

		internal static bool Send(Object target, string message, object arg)
		{
			if (FindMethod(target.GetType(), message) == null)
				return false;
			Call(target, message, arg);
			return true;
		}

		// Calls a message; an exception is logged and the frame goes on, as in Unity.
		static object Call(Object target, string message)
		{
			return Call(target, message, null);
		}

		static object Call(Object target, string message, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), message);
			if (m == null)
				return null;
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		// A component's object became live and active: Awake once, then OnEnable (an AudioSource plays on awake).
		internal static void Awaken(Component c)
		{
			AudioSource source = c as AudioSource;
			if ((object)source != null && source.playOnAwake && source.enabled && source.clip != null)
				source.Play();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.m_Destroyed)
				return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.IsDestroyed() && mb.m_GameObject.m_LiveActive)
				Send(mb, "OnEnable");
		}

		// A component's object stopped being active: OnDisable, and its coroutines stop.
		internal static void Disable(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !mb.m_Awoken)
				return;
			if (mb.enabled)
				Send(mb, "OnDisable");
			StopAll(mb);
		}

		static void StopAll(MonoBehaviour mb)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Owner == mb)
					StopCoroutine(co);
			}
		}

		// --- destroying

		internal static void DestroyNow(Object obj)
		{
			if (obj.IsDestroyed())
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				Transform parent = go.transform.m_Parent;
				DestroyTree(go);
				if (parent != null)
					parent.m_Children.Remove(go.transform);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
					return;
				}
				DestroyComponent(c);
				c.m_GameObject.m_Components.Remove(c);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.m_Children.ToArray())
				DestroyTree(child.gameObject);
			foreach (Component c in go.m_Components.ToArray())
				DestroyComponent(c);
			go.m_Destroyed = true;
			go.m_LiveActive = false;
			s_Objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_GameObject.m_LiveActive)
					Disable(mb);
				StopAll(mb);
				if (mb.m_Awoken)
					Send(mb, "OnDestroy");
				s_Behaviours.Remove(mb);
				s_Invokes.RemoveAll(e => e.target == (object)mb);
			}
			c.m_Destroyed = true;
		}

		// --- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!owner.m_GameObject.m_LiveActive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			co.m_MethodName = methodName;
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
		}

		static bool Ready(Coroutine co)
		{
			object wait = co.m_Wait;
			if (wait is WaitForEndOfFrame)
				return false;
			if (Time.frameCount <= co.m_YieldFrame)
				return false;
			if (wait is WaitForSeconds)
				return Time.time >= co.m_ResumeAt - 0.00001f;
			if (wait is WWW)
				return ((WWW)wait).isDone;
			if (wait is AsyncOperation)
				return ((AsyncOperation)wait).isDone;
			if (wait is Coroutine)
				return ((Coroutine)wait).m_Done;
			return true;
		}

		// Runs a coroutine to its next yield; a yielded IEnumerator runs nested.
		static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					StopCoroutine(co);
					return;
				}
				if (co.m_Done)
					return;
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0)
					{
						StopCoroutine(co);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					co.m_Stack.Push((IEnumerator)y);
					continue;
				}
				co.m_Wait = y;
				co.m_YieldFrame = Time.frameCount;
				if (y is WaitForSeconds)
					co.m_ResumeAt = Time.time + ((WaitForSeconds)y).m_Seconds;
				return;
			}
		}

		// --- scenes

		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			SceneLoad load = new SceneLoad();
			load.name = name;
			load.additive = additive;
			load.operation = new AsyncOperation();
			s_PendingLoads.Add(load);
			return load.operation;
		}

		static void LoadPendingScenes()
		{
			while (s_PendingLoads.Count > 0)
			{
				SceneLoad load = s_PendingLoads[0];
				s_PendingLoads.RemoveAt(0);
				Action build;
				if (!s_Scenes.TryGetValue(load.name, out build))
				{
					Debug.LogError("Level '" + load.name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
					load.operation.m_Done = true;
					continue;
				}
				if (!load.additive)
				{
					foreach (GameObject go in s_Objects.ToArray())
					{
						if (go.transform.m_Parent == null && !go.m_IsAsset && !go.m_DontDestroyOnLoad && !go.m_Destroyed)
							DestroyNow(go);
					}
				}
				try
				{
					build();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				load.operation.m_Done = true;
				if (!load.additive)
				{
					int level = s_SceneOrder.IndexOf(load.name);
					foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					{
						if (mb.m_Awoken && Runs(mb))
							Send(mb, "OnLevelWasLoaded", level);
					}
				}
			}
		}
	}
}
