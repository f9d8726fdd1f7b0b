using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One entry of a data file, found through JsonManager by its id. See JsonManager for how id and displayName are
/// filled when a file leaves them out.
/// </summary>
[Serializable]
public class ManagedEntry
{
	public int id;
	public string displayName = string.Empty;

	/// <summary>
	/// The public fields named after a SystemLanguage (English, Italian ...), in declaration order.
	/// </summary>
	public FieldInfo[] GetLanguageFieldInfos()
	{
		List<FieldInfo> languageFields = new List<FieldInfo>();
		foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (Enum.IsDefined(typeof(SystemLanguage), field.Name))
			{
				languageFields.Add(field);
			}
		}
		return languageFields.ToArray();
	}
}
