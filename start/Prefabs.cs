using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The prefabs that Unity's project would hold, made blank: for every pooled class of the game (every type
/// deriving from PoolObject) a GameObject named after the class, carrying it, marked as an asset and handed to
/// AssetManager. Each empty field (public or [SerializeField]) that holds a Component, GameObject or Transform
/// gets a child object named after the field, carrying that type; a field that holds a texture, clip or
/// material gets a blank placeholder. Resources/prefabs.json adds what a blank can't give:
///   { "ScreenPreloader": { "loadingStrings": [ "Loading..." ] },       values of fields (an id by name or number)
///     "ElementList": { "buttons": 3 },                                 an array of children by its length
///     "ElementList": { "rows": { "length": 3, "children": { ... } } }   the same, each child filled from the object
///     "ScreenLoading": { "MentalKey": { "components": [ "Animation" ] } },   a field's child, filled the same way
///     "ScreenWelcome": { "children": { "textTitle": { "component": "MUIText", "text": "Welcome" } } },
///     "ElementRoutineHoleButton": { "iconLock": "IconLock" },           art by name: a blank of the field's RequireType
///     "Dialog": { "transitionIn": "DialogIn" },                        a clip by name: a blank clip of that name
///     "ratingParent": { "components": [ "Animation" ], "clips": [ "1Trophy", { "name": "Out", "length": 0.3 } ] } }
///                                                        blank clips (of a length, if given) that the object's Animation plays
/// "components" adds engine or game components to the object; "children" adds objects that no field names;
/// "position" sets an object's local position ([x, y, z]), "active": false leaves it inactive; an array of objects fills an array field's children
/// (each may give its "name" and its "parent", the path of a child already made); so may a field's child ("parent").
/// </summary>
public class Prefabs
{
	// How deep the children of fields are filled in their turn (a button's image, a list's elements ...).
	const int MAX_DEPTH = 3;

	const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	static Assembly gameAssembly = typeof(PoolObject).Assembly;

	public static void Make()
	{
		Dictionary<string, JsonElement> data = ReadData();

		foreach (Type type in gameAssembly.GetTypes())
		{
			if (!typeof(PoolObject).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
				continue;
			string name = type.ToString();
			JsonElement json;
			bool hasJson = data.TryGetValue(name, out json);
			try
			{
				GameObject go = Player.MakeAsset(new GameObject(name));
				Component component = go.AddComponent(type);
				Fill(go, component, hasJson ? json : default(JsonElement), 0);
				AssetManager.AddAsset(name, go);
			}
			catch (Exception e)
			{
				Debug.LogError("prefab " + name + ": " + e.Message);
			}
		}

		// --- assets that are not pooled classes

		// GameManager instantiates Resources "SceneTransitioner"; the loading camera is a child of it.
		GameObject transitioner = Player.MakeAsset(new GameObject("SceneTransitioner"));
		Component sceneTransitioner = transitioner.AddComponent<SceneTransitioner>();
		Fill(transitioner, sceneTransitioner, default(JsonElement), 0);
		Player.AddResource("SceneTransitioner", transitioner);

		// DebugDialog.DoDialog spawns the dialog "DebugDialog", of unlocalized texts.
		GameObject debugDialog = Player.MakeAsset(new GameObject("DebugDialog"));
		Fill(debugDialog, debugDialog.AddComponent<DialogElementUnlocalized>(), default(JsonElement), 0);
		AssetManager.AddAsset("DebugDialog", debugDialog);

		// The plain white texture and the grey that text fields draw their selection with.
		AssetManager.AddAsset("UI_White_Opaque", ScriptableObject.CreateInstance(typeof(MUITextureAsset)));
		// The material that GameScreenSnapshot shows its capture with.
		Material snapshot = new Material();
		snapshot.name = "Snapshot";
		Player.AddResource("Snapshot", snapshot);
		MUIColor grey = (MUIColor)ScriptableObject.CreateInstance(typeof(MUIColor));
		grey.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		AssetManager.AddAsset("Color_Grey50", grey);
	}

	static Dictionary<string, JsonElement> ReadData()
	{
		Dictionary<string, JsonElement> data = new Dictionary<string, JsonElement>();
		TextAsset file = Resources.Load("prefabs", typeof(TextAsset)) as TextAsset;
		if (file == null)
			return data;
		using (JsonDocument doc = JsonDocument.Parse(file.text))
		{
			foreach (JsonProperty prefab in doc.RootElement.EnumerateObject())
				data[prefab.Name] = prefab.Value.Clone();
		}
		return data;
	}

	// --- filling an object: the data's values, then blanks for the empty fields

	static void Fill(GameObject go, Component component, JsonElement json, int depth)
	{
		if (json.ValueKind == JsonValueKind.Object)
		{
			JsonElement list;
			if (json.TryGetProperty("components", out list))
			{
				foreach (JsonElement typeName in list.EnumerateArray())
				{
					Type type = FindType(typeName.GetString());
					if (go.GetComponent(type) == null)
						go.AddComponent(type);
				}
			}
			if (json.TryGetProperty("clips", out list))
			{
				foreach (JsonElement clip in list.EnumerateArray())
				{
					AnimationClip blank = (AnimationClip)Value(clip, typeof(AnimationClip));
					go.GetComponent<Animation>().AddClip(blank, blank.name);
				}
			}
			if (json.TryGetProperty("active", out list))
				go.SetActive(list.GetBoolean());
			if (json.TryGetProperty("position", out list))
				go.transform.localPosition = new Vector3(list[0].GetSingle(), list[1].GetSingle(), list[2].GetSingle());
			if (json.TryGetProperty("children", out list))
			{
				foreach (JsonProperty child in list.EnumerateObject())
				{
					JsonElement typeName;
					Type type = child.Value.TryGetProperty("component", out typeName) ? FindType(typeName.GetString()) : null;
					GameObject childObject = Scenes.Child(go, child.Name);
					Component childComponent = type != null ? childObject.AddComponent(type) : null;
					Fill(childObject, childComponent, child.Value, depth + 1);
				}
			}
		}
		if (component == null)
			return;

		for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(FIELDS))
			{
				if (field.IsNotSerialized || field.IsInitOnly || field.IsLiteral)
					continue;
				if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true))
					continue;
				JsonElement value;
				if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty(field.Name, out value))
					SetField(go, component, field, value, depth);
				else if (IsEmpty(field.GetValue(component)))
					SetBlank(go, component, field, depth);
			}
		}
	}

	static bool IsEmpty(object value)
	{
		Object o = value as Object;
		return value == null || ((object)o != null && o == null);
	}

	static void SetBlank(GameObject go, Component component, FieldInfo field, int depth)
	{
		Type type = field.FieldType;
		if (IsSceneObject(type))
		{
			if (depth < MAX_DEPTH)
				field.SetValue(component, Blank(go, field.Name, type, default(JsonElement), depth + 1));
		}
		else if (type == typeof(AnimationCurve))
		{
			// as Unity serializes a curve that nobody drew: empty
			field.SetValue(component, new AnimationCurve());
		}
		else if (typeof(Object).IsAssignableFrom(type))
		{
			Object art = Placeholder(type);
			if (art != null)
			{
				art.name = field.Name;
				field.SetValue(component, art);
			}
		}
	}

	static bool IsSceneObject(Type type)
	{
		return type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract);
	}

	// A child named after the field, carrying the field's type, filled in its turn; a GameObject that "children"
	// made already is the field's (so that the fields declared before it can be placed under it).
	static object Blank(GameObject parent, string name, Type type, JsonElement json, int depth)
	{
		Transform made = type == typeof(GameObject) ? parent.transform.Find(name) : null;
		GameObject child = made != null ? made.gameObject : Scenes.Child(parent, name);
		if (type == typeof(GameObject))
		{
			Fill(child, null, json, depth);
			return child;
		}
		if (type == typeof(Transform))
		{
			Fill(child, null, json, depth);
			return child.transform;
		}
		Component component = child.AddComponent(type);
		Fill(child, component, json, depth);
		return component;
	}

	// Art: a blank object where the code needs one; none for other assets (styles, fonts), whose absence the
	// code allows.
	static Object Placeholder(Type type)
	{
		if (type.IsAssignableFrom(typeof(Texture2D)))
			return new Texture2D(1, 1);
		if (type == typeof(AudioClip))
			return new AudioClip();
		if (type == typeof(Material))
			return new Material();
		return null;
	}

	// --- values from prefabs.json

	static void SetField(GameObject go, Component component, FieldInfo field, JsonElement value, int depth)
	{
		Type type = field.FieldType;
		JsonElement length = default(JsonElement);
		bool each = value.ValueKind == JsonValueKind.Object && value.TryGetProperty("length", out length);
		if (type.IsArray && (value.ValueKind == JsonValueKind.Number || each))
		{
			// an array of that length: children named after the field and their index, each filled from
			// the object that gives the length
			Type element = type.GetElementType();
			Array array = Array.CreateInstance(element, each ? length.GetInt32() : value.GetInt32());
			for (int i = 0; i < array.Length; i++)
			{
				if (IsSceneObject(element))
					array.SetValue(Blank(go, field.Name + i, element, each ? value : default(JsonElement), depth + 1), i);
				else if (!element.IsValueType && element != typeof(string) && !typeof(Object).IsAssignableFrom(element))
					array.SetValue(Activator.CreateInstance(element, true), i);
			}
			field.SetValue(component, array);
		}
		else if (type.IsArray && value.ValueKind == JsonValueKind.Array && IsSceneObject(type.GetElementType()))
		{
			// an array of children, each filled from its object ("name" and "parent", a child's path, if given)
			Array array = Array.CreateInstance(type.GetElementType(), value.GetArrayLength());
			int i = 0;
			foreach (JsonElement item in value.EnumerateArray())
			{
				JsonElement name, parent;
				GameObject under = item.TryGetProperty("parent", out parent) ? go.transform.Find(parent.GetString()).gameObject : go;
				string childName = item.TryGetProperty("name", out name) ? name.GetString() : field.Name + i;
				array.SetValue(Blank(under, childName, type.GetElementType(), item, depth + 1), i);
				i++;
			}
			field.SetValue(component, array);
		}
		else if (IsSceneObject(type) || type == typeof(Transform))
		{
			// below the child that "parent" names (one made before it), else below the object
			JsonElement parent;
			GameObject under = value.ValueKind == JsonValueKind.Object && value.TryGetProperty("parent", out parent) ? go.transform.Find(parent.GetString()).gameObject : go;
			field.SetValue(component, Blank(under, field.Name, type, value, depth + 1));
		}
		else
		{
			field.SetValue(component, Value(value, type));
			// art that a reference names: a blank of the type the field requires
			RequireType require = (RequireType)Attribute.GetCustomAttribute(field, typeof(RequireType));
			if (type == typeof(AssetManagerRef) && value.ValueKind == JsonValueKind.String && require != null && typeof(ScriptableObject).IsAssignableFrom(require.type)
				&& AssetManager.GetAsset<Object>(value.GetString(), false) == null)
				AssetManager.AddAsset(value.GetString(), ScriptableObject.CreateInstance(require.type));
		}
	}

	// A plain value or a reference read as the data files are (JsonManager), but for a clip by name (a transition
	// to wait for): a blank clip of that name, and of a length if given.
	static object Value(JsonElement json, Type type)
	{
		if (type == typeof(AnimationClip))
		{
			AnimationClip clip = new AnimationClip();
			bool timed = json.ValueKind == JsonValueKind.Object;
			clip.name = timed ? json.GetProperty("name").GetString() : json.GetString();
			if (timed)
				clip.length = json.GetProperty("length").GetSingle();
			return clip;
		}
		return JsonManager.Read(json, type);
	}

	static Type FindType(string name)
	{
		Type type = gameAssembly.GetType(name);
		if (type == null)
			type = typeof(GameObject).Assembly.GetType("UnityEngine." + name);
		if (type == null)
			throw new ArgumentException("no component type " + name);
		return type;
	}
}
