// Stand-in of MiniJSON: JSON text to and from Dictionary<string, object>, List<object>, long, double, bool, string, null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Invalid or empty text gives null.
		public static object Deserialize(string json)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			// Text with anything after its first value gives null in this stub, because
			// JsonDocument.Parse throws on trailing content; MiniJSON instead returns that first
			// value and ignores the rest.
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return Read(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
					Write(writer, obj);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						dict[p.Name] = Read(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(Read(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					if (e.TryGetInt64(out long l))
						return l;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		static void Write(Utf8JsonWriter w, object value)
		{
			switch (value)
			{
				case null:
					w.WriteNullValue();
					break;
				case string s:
					w.WriteStringValue(s);
					break;
				case bool b:
					w.WriteBooleanValue(b);
					break;
				case IDictionary dict:
					w.WriteStartObject();
					foreach (DictionaryEntry entry in dict)
					{
						w.WritePropertyName(entry.Key.ToString());
						Write(w, entry.Value);
					}
					w.WriteEndObject();
					break;
				case IEnumerable list:
					w.WriteStartArray();
					foreach (object item in list)
						Write(w, item);
					w.WriteEndArray();
					break;
				case sbyte or byte or short or ushort or int or uint or long:
					w.WriteNumberValue(Convert.ToInt64(value));
					break;
				case ulong u:
					w.WriteNumberValue(u);
					break;
				case decimal m:
					w.WriteNumberValue(m);
					break;
				case float f when float.IsFinite(f):
					w.WriteNumberValue(f);
					break;
				case double d when double.IsFinite(d):
					w.WriteNumberValue(d);
					break;
				default:
					w.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
					break;
			}
		}
	}
}
