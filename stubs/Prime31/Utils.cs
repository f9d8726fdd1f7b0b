// Stands in for Prime31's Utils: logObject writes a plugin result (dictionaries, lists and plain
// values, nested) to the log.
using System.Collections;
using System.Text;
using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// Logs a value on one line, recursing into dictionaries as { k: v } and non-string enumerables
	/// as [ a, b ].
	/// </summary>
	public static class Utils
	{
		public static void logObject(object obj)
		{
			StringBuilder builder = new StringBuilder();
			Append(builder, obj);
			Debug.Log(builder.ToString());
		}

		static void Append(StringBuilder builder, object obj)
		{
			IDictionary dict = obj as IDictionary;
			IEnumerable list = obj as IEnumerable;

			if (obj == null)
			{
				builder.Append("null");
			}
			else if (dict != null)
			{
				builder.Append("{");
				bool first = true;
				foreach (DictionaryEntry pair in dict)
				{
					builder.Append(first ? " " : ", ");
					builder.Append(pair.Key).Append(": ");
					Append(builder, pair.Value);
					first = false;
				}
				builder.Append(" }");
			}
			else if (list != null && !(obj is string))
			{
				builder.Append("[");
				bool first = true;
				foreach (object item in list)
				{
					builder.Append(first ? " " : ", ");
					Append(builder, item);
					first = false;
				}
				builder.Append(" ]");
			}
			else
			{
				builder.Append(obj);
			}
		}
	}
}
