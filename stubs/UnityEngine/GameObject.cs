// Stand-in for UnityEngine.GameObject (Unity engine): a named node with components and an active flag.
// Every GameObject carries a RectTransform (a Transform with the UI rectangle members), so UI casts work.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        /// <summary>False for prefab assets (made by Resources.Load / cloning): no messages, not in any scene.</summary>
        internal bool _live;
        /// <summary>Scene handle of a root object (see SceneManager).</summary>
        internal int _sceneHandle;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var type in components)
                AddComponent(type);
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            _transform = new RectTransform { _gameObject = this };
            _components.Add(_transform);
            if (live)
                Engine.RegisterLive(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy =>
            _activeSelf && (_transform._parent == null || _transform._parent._gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == _activeSelf)
                return;
            var wasActive = activeInHierarchy;
            _activeSelf = value;
            Engine.OnActiveChanged(this, wasActive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
                return _transform;
            // RequireComponent and DisallowMultipleComponent are not honored here, whereas Unity
            // adds the required components first and refuses a second component that disallows
            // duplicates.
            var component = (Component)Activator.CreateInstance(componentType, true);
            component._gameObject = this;
            _components.Add(component);
            if (_live)
                Engine.OnComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in _components)
                if (component is T match)
                    return match;
            return default;
        }

        public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Engine.PreOrder(this).Where(go => includeInactive || go.activeInHierarchy)
                .SelectMany(go => go._components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            // Components on inactive parents are returned here too, whereas Unity's
            // GetComponentInParent without includeInactive returns only components on active
            // GameObjects.
            for (var t = _transform; t != null; t = t._parent)
            {
                var found = t._gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }
    }
}
