// Stand-in for the Unity engine's native core (Unity engine): the registry of live objects, lifecycle
// messages found by reflection, deferred Destroy, Instantiate cloning and the lifecycle queue of a scene
// build. Used by Object/GameObject/Behaviour/SceneManager/PlayerLoop; not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const int DontDestroyHandle = -1;
        internal static readonly List<GameObject> LiveObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<(Object obj, double time)> _destroyQueue = new List<(Object, double)>();
        private static readonly List<MonoBehaviour> _pendingActivation = new List<MonoBehaviour>();
        private static bool _building;

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var method))
                return method;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; method == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                method = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
            return _methods[(type, name)] = method;
        }

        /// <summary>Calls the parameterless method named <paramref name="message"/>, if any; exceptions are logged.</summary>
        internal static void Send(Object target, string message)
        {
            var method = FindMethod(target.GetType(), message);
            if (method == null)
                return;
            try
            {
                // Any message that returns an IEnumerator is started as a coroutine here, Awake
                // and Update included, whereas Unity does this for Start but not for Awake or
                // Update.
                var result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
                if (result is IEnumerator routine && target is MonoBehaviour behaviour)
                    behaviour.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
            }
        }

        internal static List<GameObject> PreOrder(GameObject root)
        {
            var list = new List<GameObject>();
            void Visit(GameObject go)
            {
                list.Add(go);
                foreach (var child in go.transform._children.ToArray())
                    Visit(child._gameObject);
            }
            Visit(root);
            return list;
        }

        internal static List<GameObject> RootObjects() =>
            LiveObjects.Where(go => !go._destroyed && go.transform._parent == null).ToList();

        // ---- lifecycle ----

        /// <summary>Makes a hierarchy live (in the active scene when it is a root) and activates it.</summary>
        internal static void RegisterLive(GameObject root)
        {
            foreach (var go in PreOrder(root))
            {
                go._live = true;
                LiveObjects.Add(go);
                Behaviours.AddRange(go._components.OfType<MonoBehaviour>());
            }
            if (root.transform._parent == null)
                root._sceneHandle = SceneManager._active._handle;
            if (root.activeInHierarchy)
                Activate(root);
        }

        internal static void OnComponentAdded(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                Behaviours.Add(behaviour);
                Activate(behaviour);
            }
        }

        internal static void OnActiveChanged(GameObject go, bool wasActive)
        {
            if (!go._live)
                return;
            var isActive = go.activeInHierarchy;
            if (wasActive && !isActive)
                Deactivate(go);
            else if (!wasActive && isActive)
                Activate(go);
        }

        internal static void OnEnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b) || b._gameObject == null || !b._gameObject._live)
                return;
            if (b._enabled)
                Activate(b);
            else if (b._onEnabled)
            {
                b._onEnabled = false;
                Send(b, "OnDisable");
            }
        }

        private static void Activate(GameObject root)
        {
            foreach (var go in PreOrder(root))
                foreach (var behaviour in go._components.OfType<MonoBehaviour>().ToArray())
                    Activate(behaviour);
        }

        /// <summary>Awake (once, when first active in hierarchy), then OnEnable when enabled; queued during a scene build.</summary>
        private static void Activate(MonoBehaviour b)
        {
            if (_building)
            {
                _pendingActivation.Add(b);
                return;
            }
            if (b._destroyed || !b._gameObject.activeInHierarchy)
                return;
            if (!b._awoken)
            {
                b._awoken = true;
                Send(b, "Awake");
                if (b._destroyed || !b._gameObject.activeInHierarchy)
                    return;
            }
            if (b._enabled && !b._onEnabled)
            {
                b._onEnabled = true;
                Send(b, "OnEnable");
            }
        }

        private static void Deactivate(GameObject root)
        {
            foreach (var go in PreOrder(root))
                foreach (var b in go._components.OfType<MonoBehaviour>().ToArray())
                {
                    Coroutines.StopAll(b, false);
                    if (b._onEnabled)
                    {
                        b._onEnabled = false;
                        Send(b, "OnDisable");
                    }
                }
        }

        /// <summary>Runs a scene build with lifecycle messages queued, then sends them in creation order.</summary>
        internal static void RunBuild(Action build)
        {
            _building = true;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                _building = false;
            }
            var pending = _pendingActivation.ToArray();
            _pendingActivation.Clear();
            foreach (var b in pending)
                if (b._gameObject._live)
                    Activate(b);
        }

        /// <summary>Start for every enabled behaviour not started yet, repeated while Starts create more.</summary>
        internal static void RunStarts()
        {
            bool any;
            do
            {
                any = false;
                foreach (var b in Behaviours.ToArray())
                {
                    if (b._destroyed || b._started || !b._onEnabled)
                        continue;
                    b._started = true;
                    any = true;
                    Send(b, "Start");
                }
            } while (any);
        }

        internal static void RunMessage(string message)
        {
            foreach (var b in Behaviours.ToArray())
                if (!b._destroyed && b._started && b._onEnabled)
                    Send(b, message);
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (!(obj is null))
                _destroyQueue.Add((obj, Time.timeAsDouble + t));
        }

        internal static void RunDestroyQueue()
        {
            while (true)
            {
                var due = _destroyQueue.Where(d => d.time <= Time.timeAsDouble + 1e-6).ToList();
                if (due.Count == 0)
                    return;
                _destroyQueue.RemoveAll(d => d.time <= Time.timeAsDouble + 1e-6);
                foreach (var (obj, _) in due)
                    DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj._destroyed)
                return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted.");
                    break;
                case Component component:
                    if (component is MonoBehaviour b && b._gameObject._live)
                    {
                        if (b._onEnabled)
                        {
                            b._onEnabled = false;
                            Send(b, "OnDisable");
                        }
                        if (b._awoken)
                            Send(b, "OnDestroy");
                        Coroutines.StopAll(b, null);
                        Behaviours.Remove(b);
                    }
                    component._gameObject._components.Remove(component);
                    component._destroyed = true;
                    break;
                case ScriptableObject so:
                    Send(so, "OnDisable");
                    Send(so, "OnDestroy");
                    so._destroyed = true;
                    break;
                default:
                    obj._destroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            var all = PreOrder(root);
            if (root._live)
            {
                foreach (var b in all.SelectMany(go => go._components.OfType<MonoBehaviour>()).ToArray())
                    if (b._onEnabled)
                    {
                        b._onEnabled = false;
                        Send(b, "OnDisable");
                    }
                foreach (var b in all.SelectMany(go => go._components.OfType<MonoBehaviour>()).ToArray())
                    if (b._awoken && !b._destroyed)
                        Send(b, "OnDestroy");
            }
            root.transform.AttachRaw(null);
            foreach (var go in all)
            {
                go._destroyed = true;
                foreach (var component in go._components)
                {
                    component._destroyed = true;
                    if (component is MonoBehaviour b)
                        Coroutines.StopAll(b, null);
                }
            }
            if (root._live)
            {
                LiveObjects.RemoveAll(go => go._destroyed);
                Behaviours.RemoveAll(b => b._destroyed);
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root._gameObject._sceneHandle = DontDestroyHandle;
        }

        /// <summary>Destroys every live object at once and clears the queues (PlayerLoop.Reset).</summary>
        internal static void Reset()
        {
            _building = false;
            _pendingActivation.Clear();
            // Repeated in case an OnDestroy makes new objects.
            for (var i = 0; i < 3; i++)
                foreach (var root in RootObjects())
                    DestroyNow(root);
            LiveObjects.Clear();
            Behaviours.Clear();
            _destroyQueue.Clear();
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original._destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            var clone = CloneTree(source, null, map, pairs);
            foreach (var (from, to) in pairs)
                CopyFields(from, to, map);
            clone.name = source.name + "(Clone)";

            var worldPosition = clone.transform.localPosition;
            var worldRotation = clone.transform.localRotation;
            clone.transform.AttachRaw(parent);
            if (position.HasValue || worldPositionStays)
            {
                clone.transform.position = position ?? worldPosition;
                clone.transform.rotation = rotation ?? worldRotation;
            }
            if (parent == null || parent._gameObject._live)
                RegisterLive(clone);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var clone = new GameObject(source.name, false) { _activeSelf = source._activeSelf };
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.CopyLocal(source.transform);
            clone.transform.AttachRaw(parent);
            foreach (var component in source._components)
            {
                if (component is Transform)
                    continue;
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy._gameObject = clone;
                if (component is Behaviour behaviour)
                    ((Behaviour)copy)._enabled = behaviour._enabled;
                clone._components.Add(copy);
                map[component] = copy;
                pairs.Add((component, copy));
            }
            foreach (var child in source.transform._children)
                CloneTree(child._gameObject, clone.transform, map, pairs);
            return clone;
        }

        private static bool IsEngineBase(Type t) =>
            t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

        /// <summary>Field copy for a clone: references into the cloned hierarchy are remapped (also inside lists
        /// and arrays), UnityEvents are fresh, collections are new, readonly/delegate/[NonSerialized] fields keep
        /// the constructor's values.</summary>
        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = from.GetType(); !IsEngineBase(t); t = t.BaseType)
                foreach (var field in t.GetFields(flags))
                {
                    // Every writable instance field is copied here, including private fields
                    // without SerializeField, whereas Unity copies only the fields it serializes
                    // and leaves the others as the constructor set them.
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType))
                        continue;
                    field.SetValue(to, MapValue(field.GetValue(from), map));
                }
        }

        private static object MapValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    // A null field stays null here, whereas Unity's serializer gives a null field
                    // of a [Serializable] class type a new instance.
                    return null;
                case UnityEventBase unityEvent:
                    return Activator.CreateInstance(unityEvent.GetType(), true);
                case Object obj:
                    return map.TryGetValue(obj, out var mapped) ? mapped : obj;
                case Array array when array.Rank == 1:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                        newArray.SetValue(MapElement(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        newList.Add(MapElement(item, map));
                    return newList;
                case var plain when IsSerializedPlainClass(plain.GetType()):
                    // Unity serializes a [Serializable] plain object by value: the clone gets its own copy.
                    if (map.TryGetValue(plain, out var done))
                        return done;
                    var copy = _memberwiseClone.Invoke(plain, null);
                    map[plain] = copy;
                    for (var t = plain.GetType(); t != typeof(object); t = t.BaseType)
                        foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false))
                                field.SetValue(copy, MapValue(field.GetValue(plain), map));
                    return copy;
                default:
                    // Values of types Unity does not serialize, such as dictionaries, are shared
                    // by reference with the original here, whereas Unity would leave the clone's
                    // field at its constructor value.
                    return value;
            }
        }

        private static readonly MethodInfo _memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static bool IsSerializedPlainClass(Type t) =>
            t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
            && t.Namespace?.StartsWith("System") != true;

        private static object MapElement(object item, Dictionary<object, object> map) =>
            item is Object obj ? (map.TryGetValue(obj, out var mapped) ? mapped : item)
            : item != null && IsSerializedPlainClass(item.GetType()) ? MapValue(item, map) : item;
    }
}
