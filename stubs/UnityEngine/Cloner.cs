// Stands in for Unity's engine API: the copy that Object.Instantiate makes. A game object tree is copied with its
// serialized fields (public or [SerializeField]); references into the original tree point at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Instantiate first rebuilds the game object tree with fresh components, held inert as assets
	/// so that nothing awakes, and records each original in a map to its copy. Only then does it
	/// copy the components' serialized fields, so that references to objects in the original tree
	/// can be redirected to the copies. Last, it makes the copies live, and RefreshActive awakens
	/// them. An object that is not a game object or component is copied alone. Values nested deeper
	/// than 7 levels, and serializable System types other than arrays and List&lt;T&gt;, keep the
	/// copy's initial value.
	/// </summary>
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original.IsDestroyed())
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (comp != null)
				go = comp.gameObject;
			if (go == null)
			{
				Object copy = (Object)NewInstance(original.GetType());
				CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyTree(go, null, map, made);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map, 0);
			}
			root.m_Name = go.m_Name + "(Clone)";
			if (placed)
			{
				root.transform.position = position;
				root.transform.rotation = rotation;
			}
			foreach (GameObject g in made)
				g.m_IsAsset = false;
			root.RefreshActive();
			return comp != null ? map[comp] : root;
		}

		// Builds the objects and components, held inert (as an asset) until the fields are copied.
		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject dst = new GameObject(src.m_Name);
			dst.m_IsAsset = true;
			dst.m_LiveActive = false;
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			made.Add(dst);
			map[src] = dst;
			if (parent != null)
			{
				dst.transform.m_Parent = parent;
				parent.m_Children.Add(dst.transform);
			}
			foreach (Component c in src.m_Components)
			{
				if (c.m_Destroyed)
					continue;
				if (c is Transform)
				{
					map[c] = dst.transform;
					continue;
				}
				Component d = (Component)NewInstance(c.GetType());
				dst.Attach(d);
				map[c] = d;
			}
			foreach (Transform child in src.transform.m_Children.ToArray())
				CopyTree(child.gameObject, dst.transform, map, made);
			return dst;
		}

		static object NewInstance(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null)
				return ctor.Invoke(null);
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		static bool IsStubType(Type t)
		{
			return t.Assembly == typeof(Object).Assembly;
		}

		// Unity's rule for the project's classes: public or [SerializeField], not [NonSerialized], not readonly.
		// The stand-in's own classes keep all their fields except [NonSerialized] ones.
		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral)
				return false;
			if (IsStubType(f.DeclaringType))
				return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (!IsSerialized(f))
						continue;
					object value;
					if (CopyValue(f.GetValue(src), map, depth, out value))
						f.SetValue(dst, value);
					else if (IsStubType(f.DeclaringType))
						f.SetValue(dst, f.GetValue(src));
				}
			}
		}

		// False when Unity would not serialize the value (the copy then keeps its own initial value).
		static bool CopyValue(object v, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			if (v == null)
				return true;
			Object o = v as Object;
			if (o != null)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped))
					result = mapped;
				return true;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType)
				return true;
			if (depth > 7)
				return false;
			if (t.IsArray)
			{
				Array a = (Array)v;
				if (a.Rank != 1)
					return false;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					if (CopyValue(a.GetValue(i), map, depth + 1, out e))
						copy.SetValue(e, i);
				}
				result = copy;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v)
				{
					object e;
					CopyValue(item, map, depth + 1, out e);
					list.Add(e);
				}
				result = list;
				return true;
			}
			if (t.IsSerializable && t.Namespace != null && t.Namespace.StartsWith("System"))
				return false;
			if (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t))
			{
				object copy = NewInstance(t);
				CopyFields(v, copy, map, depth + 1);
				result = copy;
				return true;
			}
			return false;
		}
	}
}
