// Stand-in for UnityEngine.JsonUtility (Unity engine): JSON of plain [Serializable] objects by their
// serialized fields (public and [SerializeField]); enums as numbers; engine-object fields are left out.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            using var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
                WriteObject(writer, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            var obj = Serialized.Create(type);
            using var document = JsonDocument.Parse(json);
            new AssetReader(true).Fill(obj, document.RootElement, null);
            return obj;
        }

        private static void WriteObject(Utf8JsonWriter writer, object obj)
        {
            writer.WriteStartObject();
            foreach (var field in Serialized.Fields(obj.GetType()))
            {
                if (typeof(Object).IsAssignableFrom(field.FieldType))
                    continue;
                writer.WritePropertyName(field.Name);
                WriteValue(writer, field.GetValue(obj));
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, object value)
        {
            switch (value)
            {
                // A null field value is written as JSON null here, while Unity's serializer writes
                // no nulls for serialized fields; a null string field, for one, comes out as "" in
                // Unity.
                case null:
                    writer.WriteNullValue();
                    break;
                case string s:
                    writer.WriteStringValue(s);
                    break;
                case bool b:
                    writer.WriteBooleanValue(b);
                    break;
                case Enum e:
                    writer.WriteNumberValue(Convert.ToInt64(e));
                    break;
                case float f:
                    writer.WriteNumberValue(f);
                    break;
                case double d:
                    writer.WriteNumberValue(d);
                    break;
                case IList list:
                    writer.WriteStartArray();
                    foreach (var item in list)
                        WriteValue(writer, item);
                    writer.WriteEndArray();
                    break;
                default:
                    if (value.GetType().IsPrimitive || value is decimal)
                        writer.WriteRawValue(Convert.ToString(value, CultureInfo.InvariantCulture));
                    else
                        WriteObject(writer, value);
                    break;
            }
        }
    }
}
