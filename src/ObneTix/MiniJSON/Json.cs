using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace ObneTix.MiniJSON
{
	/// <summary>
	/// MiniJSON-style reading and writing of JSON text. Deserialize gives objects as
	/// Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, whole numbers as long, other numbers
	/// as double, and bool, string or null; text that is not JSON gives null.
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}

			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return ToObject(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					dict[property.Name] = ToObject(property.Value);
				}
				return dict;

			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(ToObject(item));
				}
				return list;

			case JsonValueKind.String:
				return element.GetString();

			case JsonValueKind.Number:
				long whole;
				if (element.TryGetInt64(out whole))
				{
					return whole;
				}
				return element.GetDouble();

			case JsonValueKind.True:
				return true;

			case JsonValueKind.False:
				return false;

			default:
				return null;
			}
		}

		// ---

		/// <summary>
		/// Writes dictionaries as objects, lists as arrays, numbers as numbers, bool, null, and
		/// anything else (an enum too) as the string of its ToString().
		/// </summary>
		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				JsonWriterOptions options = new JsonWriterOptions();
				options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;

				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
				{
					Write(writer, obj);
				}
				return System.Text.Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter writer, object value)
		{
			IDictionary dict = value as IDictionary;
			IList list = value as IList;

			if (value == null)
			{
				writer.WriteNullValue();
			}
			else if (value is string)
			{
				writer.WriteStringValue((string)value);
			}
			else if (value is bool)
			{
				writer.WriteBooleanValue((bool)value);
			}
			else if (dict != null)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry pair in dict)
				{
					writer.WritePropertyName(pair.Key.ToString());
					Write(writer, pair.Value);
				}
				writer.WriteEndObject();
			}
			else if (list != null)
			{
				writer.WriteStartArray();
				foreach (object item in list)
				{
					Write(writer, item);
				}
				writer.WriteEndArray();
			}
			else if (value is float)
			{
				writer.WriteNumberValue((float)value);
			}
			else if (value is double || value is decimal)
			{
				writer.WriteNumberValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
			}
			else if (value is int || value is long || value is short || value is sbyte
				|| value is uint || value is ushort || value is byte)
			{
				writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			else
			{
				writer.WriteStringValue(value.ToString());
			}
		}

		// ---

		/// <summary>
		/// Converts a value read by Deserialize to T: a long to int, a number or a numeric string
		/// to float, anything to its string, "true"/"false", "1"/"0" or a number to bool. Null gives
		/// default(T).
		/// </summary>
		public static T ConvertedJSONValue<T>(this object value)
		{
			if (value == null)
			{
				return default(T);
			}
			if (value is T)
			{
				return (T)value;
			}
			// Servers often send a flag as "1" or "0".
			double number;
			if (typeof(T) == typeof(bool) && value is string
				&& double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return (T)(object)(number != 0);
			}
			return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
