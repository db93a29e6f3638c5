// Stand-in for UnityEngine.Resources (Unity engine): assets are JSON files named <path>.json in the
// stand-in-only Resources.SearchPaths, turned into objects the way Unity fills serialized fields (see
// stubs/README.md "Resources"). AssetReader also serves JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>Stand-in only: folders searched, in order, for "&lt;path&gt;.json".</summary>
        public static readonly List<string> SearchPaths = new List<string>();
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!_cache.TryGetValue(path, out var asset))
            {
                var file = SearchPaths.Select(dir => Path.Combine(dir, path + ".json")).FirstOrDefault(File.Exists);
                // The untyped Load(path), and Load with typeof(Object), give null here for a path
                // not yet cached even when its file exists, whereas Unity returns whatever asset
                // is at that path.
                if (file == null || systemTypeInstance == typeof(Object))
                    return null;
                var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
                using var document = JsonDocument.Parse(File.ReadAllText(file), options);
                asset = new AssetReader(false).ReadAsset(document.RootElement, systemTypeInstance, Path.GetFileName(path),
                    created => _cache[path] = created);
            }
            return AsType(asset, systemTypeInstance);
        }

        private static Object AsType(Object asset, Type type)
        {
            if (asset is null || type.IsInstanceOfType(asset))
                return asset;
            var go = asset as GameObject ?? (asset as Component)?.gameObject;
            if (go == null)
                return null;
            return type == typeof(GameObject) ? go : go.GetComponent(type);
        }

        internal static void ClearCache() => _cache.Clear();
    }

    /// <summary>Which fields Unity serializes: public or [SerializeField] instance fields, not readonly,
    /// const, [NonSerialized] or delegates; declared below the engine base classes.</summary>
    internal static class Serialized
    {
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            if (_fields.TryGetValue(type, out var cached))
                return cached;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                list.InsertRange(0, t.GetFields(flags).Where(IsSerialized));
            return _fields[type] = list.ToArray();
        }

        private static bool IsEngineBase(Type t) =>
            t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component) ||
            t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);

        private static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType) &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        internal static object Create(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }
    }

    /// <summary>Fills serialized fields from JSON. Plain mode (JsonUtility) leaves engine-object fields alone.</summary>
    internal sealed class AssetReader
    {
        /// <summary>
        /// Filling stops once more than 16 objects are being built inside one another, so deeper
        /// fields keep the values they already hold; Unity's serializer has its own depth limit of
        /// 10 for nested serializable classes.
        /// </summary>
        private const int MaxDepth = 16;
        private readonly bool _plain;
        private readonly Stack<Type> _building = new Stack<Type>();

        internal AssetReader(bool plain)
        {
            _plain = plain;
        }

        /// <summary>Creates the asset, hands it to <paramref name="created"/> (the cache, so cyclic references
        /// resolve), then fills it.</summary>
        internal Object ReadAsset(JsonElement json, Type type, string name, Action<Object> created)
        {
            var named = Concrete(typeof(Object), json);
            if (type.IsAssignableFrom(named) || type == typeof(GameObject) && typeof(Component).IsAssignableFrom(named))
                type = named;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract)
                    return null;
                var so = (ScriptableObject)Serialized.Create(type);
                so.name = name;
                created(so);
                PopulateScriptableObject(so, json);
                return so;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type.IsInterface)
                    return null;
                var go = new GameObject(name, false);
                var component = type == typeof(GameObject) ? go : (Object)go.AddComponent(type);
                created(component);
                PopulatePrefab(go, component, json);
                return component;
            }
            var placeholder = (Object)Serialized.Create(type);
            placeholder.name = name;
            created(placeholder);
            Fill(placeholder, json, null);
            return placeholder;
        }

        internal void Fill(object target, JsonElement json, GameObject owner)
        {
            if (_building.Count > MaxDepth)
                return;
            foreach (var field in Serialized.Fields(target.GetType()))
            {
                JsonElement value = default;
                if (json.ValueKind == JsonValueKind.Object)
                    json.TryGetProperty(field.Name, out value);
                if (TryValue(field.FieldType, value, field.Name, owner, field.GetValue(target), out var result))
                    field.SetValue(target, result);
            }
        }

        private bool TryValue(Type t, JsonElement v, string name, GameObject owner, object existing, out object result)
        {
            result = null;
            var kind = v.ValueKind;
            var has = kind != JsonValueKind.Undefined;
            if (t == typeof(string))
            {
                if (!has)
                    return false;
                result = kind == JsonValueKind.String ? v.GetString() : kind == JsonValueKind.Null ? null : v.GetRawText();
                return true;
            }
            if (t.IsEnum)
            {
                if (!has || kind == JsonValueKind.Null)
                    return false;
                result = kind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
                return true;
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (!has || kind == JsonValueKind.Null)
                    return false;
                object raw = kind switch
                {
                    JsonValueKind.True => true,
                    JsonValueKind.False => false,
                    JsonValueKind.String => v.GetString(),
                    _ => v.GetDouble(),
                };
                result = Convert.ChangeType(raw, t, CultureInfo.InvariantCulture);
                return true;
            }
            var element = t.IsArray ? t.GetElementType() :
                t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (element != null)
            {
                if (!has && existing != null)
                    return false;
                var items = new List<object>();
                if (kind == JsonValueKind.Array)
                    foreach (var item in v.EnumerateArray())
                        items.Add(ElementValue(element, item, $"{name}[{items.Count}]", owner));
                else if (kind == JsonValueKind.Number)
                    for (var i = v.GetInt32(); i > 0; i--)
                        items.Add(ElementValue(element, default, $"{name}[{items.Count}]", owner));
                result = MakeCollection(t, element, items);
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
                return !_plain && TryEngineObject(t, v, name, owner, out result);
            // Any struct is filled here, with or without [Serializable], while Unity serializes a
            // custom struct only when it carries [Serializable]; plain classes need the attribute
            // in both.
            if (t.IsValueType || (t.IsClass && !t.IsAbstract && t != typeof(object) && t.IsDefined(typeof(SerializableAttribute), false)))
            {
                if (t.IsValueType && (!has || kind == JsonValueKind.Null))
                    return false;
                if (!has && _building.Count > MaxDepth)
                    return false;
                var target = existing ?? Serialized.Create(t);
                if (kind == JsonValueKind.Object)
                {
                    _building.Push(t);
                    Fill(target, v, owner);
                    _building.Pop();
                    if (target is Color color && !v.TryGetProperty("a", out _))
                        target = new Color(color.r, color.g, color.b, 1f);
                }
                result = target;
                return true;
            }
            return false;
        }

        private object ElementValue(Type element, JsonElement v, string name, GameObject owner) =>
            TryValue(element, v, name, owner, null, out var value) ? value :
            element.IsValueType ? Activator.CreateInstance(element) : null;

        private static object MakeCollection(Type t, Type element, List<object> items)
        {
            if (t.IsArray)
            {
                var array = Array.CreateInstance(element, items.Count);
                for (var i = 0; i < items.Count; i++)
                    array.SetValue(items[i], i);
                return array;
            }
            var list = (IList)Activator.CreateInstance(t);
            foreach (var item in items)
                list.Add(item);
            return list;
        }

        private bool TryEngineObject(Type t, JsonElement v, string name, GameObject owner, out object result)
        {
            result = null;
            var kind = v.ValueKind;
            if (kind == JsonValueKind.Null)
                return true;
            t = Concrete(t, v);
            var isPrefabType = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
            if (kind == JsonValueKind.String && (isPrefabType || typeof(ScriptableObject).IsAssignableFrom(t)))
            {
                result = Resources.Load(v.GetString(), t);
                if (result == null)
                    Debug.LogWarning($"Resources: '{v.GetString()}' ({t.Name}) for field '{name}' not found.");
                return true;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                if (kind != JsonValueKind.Object || t.IsAbstract)
                    return false;
                var so = (ScriptableObject)Serialized.Create(t);
                so.name = v.TryGetProperty("$name", out var soName) ? soName.GetString() : name;
                PopulateScriptableObject(so, v);
                result = so;
                return true;
            }
            if (isPrefabType)
            {
                if (t.IsAbstract || t.IsInterface)
                    return false;
                // In an asset a missing prefab is null; inside a prefab a missing child is still made.
                if (kind != JsonValueKind.Object && (owner == null || _building.Contains(t) || _building.Count > MaxDepth))
                    return false;
                var go = new GameObject(name, false);
                // "$parent": the child (made for an earlier field) that this object goes under.
                if (owner != null)
                    go.transform.AttachRaw(kind == JsonValueKind.Object && v.TryGetProperty("$parent", out var parent)
                        ? owner.transform.Find(parent.GetString()) ?? owner.transform : owner.transform);
                var component = t == typeof(GameObject) ? go : (Object)go.AddComponent(t);
                PopulatePrefab(go, component, v);
                result = component;
                return true;
            }
            if (t.IsAbstract)
                return false;
            var placeholder = (Object)Serialized.Create(t);
            placeholder.name = kind == JsonValueKind.String ? v.GetString() : name;
            if (kind == JsonValueKind.Object)
                Fill(placeholder, v, null);
            result = placeholder;
            return true;
        }

        /// <summary>The concrete type that an object names with "$type" (a full type name), where the
        /// field's type is a base class; else the field's type.</summary>
        private static Type Concrete(Type t, JsonElement v)
        {
            if (v.ValueKind != JsonValueKind.Object || !v.TryGetProperty("$type", out var typeName))
                return t;
            var concrete = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(typeName.GetString())).FirstOrDefault(found => found != null);
            return concrete != null && t.IsAssignableFrom(concrete) ? concrete : t;
        }

        private void PopulateScriptableObject(ScriptableObject so, JsonElement json)
        {
            _building.Push(so.GetType());
            Fill(so, json, null);
            _building.Pop();
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
        }

        private void PopulatePrefab(GameObject go, Object component, JsonElement json)
        {
            if (json.ValueKind == JsonValueKind.Object)
            {
                if (json.TryGetProperty("$name", out var goName))
                    go.name = goName.GetString();
                if (json.TryGetProperty("$active", out var active) && active.ValueKind == JsonValueKind.False)
                    go._activeSelf = false;
            }
            if (component is Component c && !(c is Transform))
            {
                _building.Push(c.GetType());
                Fill(c, json, go);
                _building.Pop();
            }
            // Further components on the same object: "$components": [{"$type": "...", fields...}].
            if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty("$components", out var others))
                foreach (var other in others.EnumerateArray())
                    PopulatePrefab(go, go.AddComponent(Concrete(typeof(Component), other)), other);
        }
    }
}
