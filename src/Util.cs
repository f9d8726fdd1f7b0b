using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Util
{
	/// <summary>
	/// Resources.Load of a name as the given type; null when there is no such resource.
	/// </summary>
	public static Object ResourcesLoad(string name, Type t)
	{
		return Resources.Load(name, t);
	}

	/// <summary>
	/// The first live, active object of the type, or null.
	/// </summary>
	public static Object FindExpensivelyObjectOfType(Type t)
	{
		return Object.FindObjectOfType(t);
	}
}
