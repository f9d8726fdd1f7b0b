// Stands in for Unity's engine API (UnityEngine.Resources, ScriptableObject, TextAsset): assets read from the folder
// Resources/ (a text or JSON file gives a TextAsset; a ScriptableObject is filled from the JSON file of its fields),
// after the in-memory assets that the start registers with Player.AddResource.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			Object asset;
			if (Player.s_Resources.TryGetValue(path, out asset) && asset != null && type.IsInstanceOfType(asset))
				return asset;
			string folder = Folder();
			if (folder == null)
				return null;
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				string file = FindFile(folder, path, ".json", "");
				if (file == null)
					return null;
				// Each call builds a new object from the file, and the TextAsset branch does the
				// same, so two loads of one path give two separate objects. Unity returns the same
				// loaded asset for repeated loads.
				ScriptableObject so = ScriptableObject.New(type);
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
					JsonFill.Fill(so, doc.RootElement);
				so.name = Path.GetFileName(path);
				return so;
			}
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = FindFile(folder, path, ".txt", ".json", ".bytes", "");
				if (file == null)
					return null;
				TextAsset text = new TextAsset(File.ReadAllBytes(file));
				text.name = Path.GetFileName(path);
				return text;
			}
			// Any other type, such as a prefab, texture, material or audio clip, gives null here.
			// Unity loads these from the Resources folder.
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded, and the operation reports itself done at once. Unity frees
			// unreferenced assets over later frames.
			AsyncOperation op = new AsyncOperation();
			op.m_Done = true;
			return op;
		}

		static string FindFile(string folder, string path, params string[] extensions)
		{
			foreach (string ext in extensions)
			{
				string file = Path.Combine(folder, path + ext);
				if (File.Exists(file))
					return file;
			}
			return null;
		}

		// GAME_RESOURCES, else the first Resources folder walking up from the current directory, then from the program's.
		static string Folder()
		{
			string env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
			if (!string.IsNullOrEmpty(env))
				return env;
			foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					string candidate = Path.Combine(dir.FullName, "Resources");
					if (Directory.Exists(candidate))
						return candidate;
				}
			}
			return null;
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			// No OnEnable is called on the new object here, whereas Unity's CreateInstance calls
			// it.
			return New(type);
		}

		// As Unity: the parameterless constructor if there is one, else none at all.
		internal static ScriptableObject New(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			ScriptableObject so = ctor != null ? (ScriptableObject)ctor.Invoke(null) : (ScriptableObject)RuntimeHelpers.GetUninitializedObject(type);
			so.m_Name = "";
			return so;
		}
	}

	public class TextAsset : Object
	{
		byte[] m_Bytes;

		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes;
		}

		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public byte[] bytes { get { return m_Bytes; } }
	}

	// Fills an object's serialized fields (public or [SerializeField]) from a JSON object; engine object references stay null,
	// except a ScriptableObject that the file holds inside it: { "class": "<its class>", <its fields> }.
	internal static class JsonFill
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static void Fill(object target, JsonElement json)
		{
			if (json.ValueKind != JsonValueKind.Object)
				return;
			for (Type t = target.GetType(); t != null && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral)
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					JsonElement value;
					if (!json.TryGetProperty(f.Name, out value))
						continue;
					object converted;
					if (Convert(value, f.FieldType, out converted))
						f.SetValue(target, converted);
				}
			}
		}

		static bool Convert(JsonElement json, Type type, out object result)
		{
			result = null;
			if (typeof(Object).IsAssignableFrom(type))
			{
				JsonElement className;
				if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty("class", out className))
				{
					Type inner = FindClass(className.GetString());
					if (inner != null && typeof(ScriptableObject).IsAssignableFrom(inner) && type.IsAssignableFrom(inner))
					{
						ScriptableObject so = ScriptableObject.New(inner);
						Fill(so, json);
						result = so;
					}
				}
				return true;
			}
			if (json.ValueKind == JsonValueKind.Null)
			{
				if (type.IsValueType)
					return false;
				return true;
			}
			if (type == typeof(string))
			{
				result = json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
				return true;
			}
			if (type == typeof(bool))
			{
				result = json.ValueKind == JsonValueKind.Number ? json.GetDouble() != 0 : json.ValueKind == JsonValueKind.True;
				return true;
			}
			if (type.IsEnum)
			{
				if (json.ValueKind == JsonValueKind.String)
					result = Enum.Parse(type, json.GetString(), true);
				else
					result = Enum.ToObject(type, json.GetInt64());
				return true;
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				if (json.ValueKind == JsonValueKind.String)
					result = System.Convert.ChangeType(json.GetString(), type, System.Globalization.CultureInfo.InvariantCulture);
				else if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
					result = System.Convert.ChangeType(json.GetDouble(), type);
				else
					result = System.Convert.ChangeType(json.GetInt64(), type);
				return true;
			}
			if (type.IsArray)
			{
				if (json.ValueKind != JsonValueKind.Array)
					return false;
				Type element = type.GetElementType();
				Array array = Array.CreateInstance(element, json.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in json.EnumerateArray())
				{
					object v;
					if (Convert(item, element, out v))
						array.SetValue(v, i);
					i++;
				}
				result = array;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				if (json.ValueKind != JsonValueKind.Array)
					return false;
				Type element = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in json.EnumerateArray())
				{
					object v;
					Convert(item, element, out v);
					list.Add(v);
				}
				result = list;
				return true;
			}
			if (json.ValueKind == JsonValueKind.Object && (type.IsValueType || (type.IsSerializable && (type.Namespace == null || !type.Namespace.StartsWith("System")))))
			{
				ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				object obj = ctor != null ? ctor.Invoke(null) : (type.IsValueType ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type));
				Fill(obj, json);
				result = obj;
				return true;
			}
			return false;
		}

		static Type FindClass(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(name);
				if (type != null)
					return type;
			}
			return null;
		}
	}
}
