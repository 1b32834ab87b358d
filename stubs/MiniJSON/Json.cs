// Stand-in for the MiniJSON bundled with the Facebook SDK, handing on to System.Text.Json: objects come back as Dictionary<string, object>, arrays as List<object>, numbers as long or double.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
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

        static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                        dict[property.Name] = Read(property.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                        list.Add(Read(item));
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (element.TryGetInt64(out l))
                        return l;
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string Serialize(object obj)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream))
                    Write(writer, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter writer, object value)
        {
            // Enums are written as numbers and any IEnumerable that is not a dictionary as an
            // array, whereas MiniJSON writes an enum as its name string and turns only an IList
            // into an array, other objects becoming their ToString text.
            if (value == null)
                writer.WriteNullValue();
            else if (value is string || value is char)
                writer.WriteStringValue(value.ToString());
            else if (value is bool)
                writer.WriteBooleanValue((bool)value);
            else if (value is Enum)
                writer.WriteNumberValue(Convert.ToInt64(value));
            else if (value is ObscuredInt)
                writer.WriteNumberValue((int)(ObscuredInt)value);
            else if (value is ObscuredFloat)
                writer.WriteNumberValue((float)(ObscuredFloat)value);
            else if (value is float)
                writer.WriteNumberValue((float)value);
            else if (value is double)
                writer.WriteNumberValue((double)value);
            else if (value is decimal)
                writer.WriteNumberValue((decimal)value);
            else if (value is ulong)
                writer.WriteNumberValue((ulong)value);
            else if (value is int || value is long || value is uint || value is short || value is ushort || value is byte || value is sbyte)
                writer.WriteNumberValue(Convert.ToInt64(value));
            else if (value is IDictionary)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    writer.WritePropertyName(entry.Key.ToString());
                    Write(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IEnumerable)
            {
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value)
                    Write(writer, item);
                writer.WriteEndArray();
            }
            else
                writer.WriteStringValue(value.ToString());
        }
    }
}
