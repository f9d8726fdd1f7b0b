using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The game's data, read from the Resources folder at first use.
///
/// Files: one for each JsonWrapper subclass, named after it (Resources/UIStateEntriesWrapper.json,
/// AwarenessHoleEntriesWrapper.json, GlobalDialogDataWrapper.json ...); a wrapper without a file has no data. A
/// file is one JSON object whose member "data" holds the wrapper's data field:
///   list data (an entries array):  { "data": { "entries": [ { "id": 658794261, "displayName": "Gameplay", ... } ] } }
///   global data:                   { "data": { "PremiumLocked": 1234, "UpgradeNow": "UpgradeNow", ... } }
/// Members are the public fields by name; a field that a file leaves out keeps its default from the class.
/// Values: numbers, strings and true/false as the field's type; an enum by name or number; an array or List as
/// a JSON array; a [Serializable] class or struct as an object of its fields; a ManagedEntryRef as the id
/// (a number), as the name of the entry (a string: its name hash, see ManagedEntryRef) or as { "id": 1234 };
/// an AssetManagerRef as the asset name (a string) or as { "name": "..." }. Engine objects (GameObject, Texture
/// ...) are not in files: such fields stay null.
/// Entries: every ManagedEntry in an entries array is served by its id. An entry without a displayName takes
/// the value of its [DefaultNameField] field, if that is a string or a reference; an entry without an id (or
/// with 0) takes the name hash of its displayName, so that the entry named "Gameplay" is the one that
/// ManagedEntryRef "Gameplay" finds. The ids that the code writes as numbers (1809728627 ...) must be given as
/// "id" in the file.
/// </summary>
public static class JsonManager
{
	static bool loaded;
	static Dictionary<Type, object> dataByType = new Dictionary<Type, object>();
	static Dictionary<RemoteSyncFolderRef, object> jsonData = new Dictionary<RemoteSyncFolderRef, object>();
	static Dictionary<Type, Dictionary<int, ManagedEntry>> managedEntries = new Dictionary<Type, Dictionary<int, ManagedEntry>>();

	/// <summary>
	/// The data of each file, keyed by a RemoteSyncFolderRef of the file's (the wrapper class's) name.
	/// </summary>
	public static Dictionary<RemoteSyncFolderRef, object> JsonData
	{
		get
		{
			Load();
			return jsonData;
		}
	}

	/// <summary>
	/// The entries of each entry class by id; every ManagedEntry class of the game has a dictionary, empty when
	/// no file holds such entries.
	/// </summary>
	public static Dictionary<Type, Dictionary<int, ManagedEntry>> ManagedEntriesDictionary
	{
		get
		{
			Load();
			return managedEntries;
		}
	}

	/// <summary>
	/// The data object of that class (the data field of its wrapper), or null, with an error logged, when no
	/// file holds it.
	/// </summary>
	public static object GetJsonData(Type type)
	{
		Load();
		object data;
		if (dataByType.TryGetValue(type, out data))
		{
			return data;
		}
		GeneratedPlugin.DebugLogError("JsonManager: no data file holds a " + type);
		return null;
	}

	/// <summary>
	/// All entries of T (and of its subclasses) by id.
	/// </summary>
	public static Dictionary<int, T> GetManagedEntries<T>() where T : ManagedEntry
	{
		Load();
		Dictionary<int, T> result = new Dictionary<int, T>();
		foreach (KeyValuePair<Type, Dictionary<int, ManagedEntry>> typeEntries in managedEntries)
		{
			if (typeof(T).IsAssignableFrom(typeEntries.Key))
			{
				foreach (KeyValuePair<int, ManagedEntry> pair in typeEntries.Value)
				{
					result[pair.Key] = (T)pair.Value;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// The entry of that id if it is a T, else null. An id that no entry has logs an error; 0 (none) and an
	/// entry of another class give null quietly.
	/// </summary>
	public static T GetEntry<T>(int id) where T : ManagedEntry
	{
		Load();
		if (id == 0)
		{
			return null;
		}
		bool found = false;
		foreach (Dictionary<int, ManagedEntry> typeEntries in managedEntries.Values)
		{
			ManagedEntry entry;
			if (typeEntries.TryGetValue(id, out entry))
			{
				T t = entry as T;
				if (t != null)
				{
					return t;
				}
				found = true;
			}
		}
		if (!found)
		{
			GeneratedPlugin.DebugLogError("JsonManager: no entry with id " + id + " (" + typeof(T) + ")");
		}
		return null;
	}

	public static T GetEntry<T>(uint id) where T : ManagedEntry
	{
		return GetEntry<T>((int)id);
	}

	// --- loading

	/// <summary>
	/// Reads every data file, once.
	/// </summary>
	internal static void Load()
	{
		if (loaded)
		{
			return;
		}
		loaded = true;
		dataByType.Clear();
		jsonData.Clear();
		managedEntries.Clear();
		foreach (Type type in typeof(JsonManager).Assembly.GetTypes())
		{
			if (type.IsAbstract)
			{
				continue;
			}
			if (typeof(ManagedEntry).IsAssignableFrom(type))
			{
				EntriesOf(type);
			}
			else if (typeof(JsonWrapper).IsAssignableFrom(type))
			{
				LoadFile(type);
			}
		}
	}

	static void LoadFile(Type wrapperType)
	{
		FieldInfo dataField = wrapperType.GetField("data");
		if (dataField == null)
		{
			return;
		}
		TextAsset file = Util.ResourcesLoad(wrapperType.Name, typeof(TextAsset)) as TextAsset;
		if (file == null)
		{
			return;
		}
		object data = null;
		try
		{
			using (JsonDocument document = JsonDocument.Parse(file.text))
			{
				JsonElement dataJson;
				if (document.RootElement.ValueKind != JsonValueKind.Object || !document.RootElement.TryGetProperty("data", out dataJson))
				{
					GeneratedPlugin.DebugLogError("JsonManager: " + wrapperType.Name + ".json has no \"data\"");
					return;
				}
				data = Read(dataJson, dataField.FieldType);
			}
		}
		catch (Exception e)
		{
			GeneratedPlugin.DebugLogError("JsonManager: " + wrapperType.Name + ".json: " + e.Message);
			return;
		}
		if (data == null)
		{
			return;
		}
		dataByType[dataField.FieldType] = data;
		jsonData[new RemoteSyncFolderRef(wrapperType.Name)] = data;
		AddEntries(data);
	}

	static Dictionary<int, ManagedEntry> EntriesOf(Type type)
	{
		Dictionary<int, ManagedEntry> typeEntries;
		if (!managedEntries.TryGetValue(type, out typeEntries))
		{
			typeEntries = new Dictionary<int, ManagedEntry>();
			managedEntries[type] = typeEntries;
		}
		return typeEntries;
	}

	static void AddEntries(object data)
	{
		FieldInfo entriesField = data.GetType().GetField("entries");
		IEnumerable entries = entriesField != null ? entriesField.GetValue(data) as IEnumerable : null;
		if (entries == null)
		{
			return;
		}
		foreach (object item in entries)
		{
			ManagedEntry entry = item as ManagedEntry;
			if (entry == null)
			{
				continue;
			}
			if (string.IsNullOrEmpty(entry.displayName))
			{
				entry.displayName = DefaultName(entry);
			}
			if (entry.id == 0)
			{
				entry.id = ((ManagedEntryRef)entry.displayName).id;
			}
			if (entry.id == 0)
			{
				GeneratedPlugin.DebugLogWarning("JsonManager: a " + entry.GetType() + " with neither id nor name is left out");
				continue;
			}
			Dictionary<int, ManagedEntry> typeEntries = EntriesOf(entry.GetType());
			if (typeEntries.ContainsKey(entry.id))
			{
				GeneratedPlugin.DebugLogWarning("JsonManager: two " + entry.GetType() + " entries with id " + entry.id + "; the later one is kept");
			}
			typeEntries[entry.id] = entry;
		}
	}

	static string DefaultName(ManagedEntry entry)
	{
		foreach (FieldInfo field in entry.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (!field.FieldType.IsValueType && field.IsDefined(typeof(DefaultNameField), true))
			{
				object value = field.GetValue(entry);
				return value != null ? value.ToString() : string.Empty;
			}
		}
		return string.Empty;
	}

	// --- JSON to objects

	internal static object Read(JsonElement json, Type type)
	{
		if (json.ValueKind == JsonValueKind.Null || typeof(Object).IsAssignableFrom(type))
		{
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
		if (type == typeof(string))
		{
			return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
		}
		if (type == typeof(bool))
		{
			return json.GetBoolean();
		}
		if (type.IsEnum)
		{
			if (json.ValueKind == JsonValueKind.String)
			{
				return Enum.Parse(type, json.GetString(), true);
			}
			return Enum.ToObject(type, json.GetInt64());
		}
		if (type.IsPrimitive || type == typeof(decimal))
		{
			if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
			{
				return Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
			}
			return Convert.ChangeType(json.GetInt64(), type, CultureInfo.InvariantCulture);
		}
		if (json.ValueKind == JsonValueKind.Array)
		{
			if (type.IsArray)
			{
				Type elementType = type.GetElementType();
				Array array = Array.CreateInstance(elementType, json.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in json.EnumerateArray())
				{
					array.SetValue(Read(item, elementType), i++);
				}
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type elementType = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in json.EnumerateArray())
				{
					list.Add(Read(item, elementType));
				}
				return list;
			}
		}
		if (json.ValueKind == JsonValueKind.Object)
		{
			object obj = Activator.CreateInstance(type, true);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				JsonElement value;
				if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && json.TryGetProperty(field.Name, out value))
				{
					field.SetValue(obj, Read(value, field.FieldType));
				}
			}
			return obj;
		}
		// a number or a string for a class that converts from it: ManagedEntryRef, AssetManagerRef
		bool isNumber = json.ValueKind == JsonValueKind.Number;
		MethodInfo conversion = ImplicitConversion(type, isNumber ? typeof(int) : typeof(string));
		if (conversion != null && (isNumber || json.ValueKind == JsonValueKind.String))
		{
			return conversion.Invoke(null, new object[] { isNumber ? (object)json.GetInt32() : json.GetString() });
		}
		throw new FormatException("can't read " + json.GetRawText() + " as a " + type);
	}

	static MethodInfo ImplicitConversion(Type type, Type from)
	{
		foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
		{
			if (method.Name == "op_Implicit" && method.ReturnType == type)
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length == 1 && parameters[0].ParameterType == from)
				{
					return method;
				}
			}
		}
		return null;
	}
}
