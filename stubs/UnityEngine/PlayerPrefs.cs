// Stand-in for UnityEngine.PlayerPrefs (Unity engine): string/int/float values kept in the JSON file at
// the stand-in-only PlayerPrefs.FilePath (null: memory only), read lazily, written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string _filePath;
        private static Dictionary<string, object> _values;

        /// <summary>Stand-in only: the JSON file behind the values; setting it drops what is in memory.</summary>
        public static string FilePath
        {
            get => _filePath;
            set
            {
                _filePath = value;
                _values = null;
            }
        }

        private static Dictionary<string, object> Values => _values ?? (_values = Read());
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue(key, out var value) && value is string s ? s : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out var value) ? value is float f ? f : value is int i ? i : defaultValue : defaultValue;

        public static void SetString(string key, string value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            // With no FilePath, Save writes nothing and the values live only in memory, whereas
            // Unity's Save always writes the preferences to the platform's own storage.
            if (_filePath == null)
                return;
            var directory = Path.GetDirectoryName(Path.GetFullPath(_filePath));
            Directory.CreateDirectory(directory);
            using var stream = File.Create(_filePath);
            using var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true });
            writer.WriteStartObject();
            foreach (var pair in Values)
            {
                writer.WritePropertyName(pair.Key);
                switch (pair.Value)
                {
                    case string s:
                        writer.WriteStringValue(s);
                        break;
                    case int i:
                        writer.WriteNumberValue(i);
                        break;
                    case float f:
                        // Always with a decimal point, so that it reads back as a float.
                        var text = f.ToString("R", CultureInfo.InvariantCulture);
                        writer.WriteRawValue(text.Contains('.') || text.Contains('E') ? text : text + ".0");
                        break;
                }
            }
            writer.WriteEndObject();
        }

        private static Dictionary<string, object> Read()
        {
            var values = new Dictionary<string, object>();
            if (_filePath == null || !File.Exists(_filePath))
                return values;
            using var document = JsonDocument.Parse(File.ReadAllText(_filePath));
            foreach (var property in document.RootElement.EnumerateObject())
            {
                var value = property.Value;
                if (value.ValueKind == JsonValueKind.String)
                    values[property.Name] = value.GetString();
                else if (value.ValueKind == JsonValueKind.Number)
                    values[property.Name] = value.TryGetInt32(out var i) && !value.GetRawText().Contains('.')
                        ? i : (object)value.GetSingle();
            }
            return values;
        }
    }
}
