// Stand-in for Zenject's DiContainer (Zenject DI framework): bindings, resolution and injection as the
// game's installers and services use them. Parent/child containers; a binding is built by its own container.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
        public ZenjectException(string message, Exception inner) : base(message, inner) { }
    }

    internal enum BindingKind { New, Instance, Resolve, Prefab }

    /// <summary>One binding: the contracts it answers and how it makes the value.</summary>
    internal sealed class Binding
    {
        public DiContainer Owner;
        public readonly List<Type> Contracts = new List<Type>();
        public Type Concrete;
        public BindingKind Kind;
        public bool Single;
        public bool NonLazy;
        public object Instance;
        public GameObject Prefab;
    }

    public class DiContainer
    {
        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Types being constructed / injected right now, for cycle detection and error messages.
        private static readonly List<Type> _chain = new List<Type>();
        // Instances bound with FromInstance or queued by a context: injected once, on first resolve or at the flush.
        private static readonly Dictionary<object, DiContainer> _pendingInject = new Dictionary<object, DiContainer>(ReferenceEqualityComparer.Instance);
        private static readonly Dictionary<Type, InjectInfo> _injectInfos = new Dictionary<Type, InjectInfo>();

        private readonly DiContainer _parent;
        private readonly Dictionary<Type, List<Binding>> _bindings = new Dictionary<Type, List<Binding>>();
        private readonly List<Binding> _allBindings = new List<Binding>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
        private readonly HashSet<Binding> _nonLazyDone = new HashSet<Binding>();
        private readonly List<object> _queued = new List<object>();

        public DiContainer()
        {
        }

        public DiContainer(DiContainer parentContainer)
        {
            _parent = parentContainer;
        }

        #region Binding

        /// <summary>
        /// Unlike Zenject, the binder chain returned here has no WithId or When steps, so bindings
        /// cannot be told apart by identifier and there is no identifier-based resolve.
        /// </summary>
        public ConcreteIdBinderGeneric<TContract> Bind<TContract>()
        {
            return new ConcreteIdBinderGeneric<TContract>(AddBinding(typeof(TContract), new[] { typeof(TContract) }));
        }

        public FromBinder BindInterfacesTo<T>()
        {
            return new FromBinder(AddBinding(typeof(T), typeof(T).GetInterfaces()));
        }

        public FromBinder BindInterfacesAndSelfTo<T>()
        {
            return new FromBinder(AddBinding(typeof(T), typeof(T).GetInterfaces().Concat(new[] { typeof(T) })));
        }

        public ScopeConcreteIdArgConditionCopyNonLazyBinder BindInstance<TContract>(TContract instance)
        {
            return Bind<TContract>().FromInstance(instance);
        }

        public void BindInstances(params object[] instances)
        {
            foreach (object instance in instances)
            {
                var binder = new FromBinder(AddBinding(instance.GetType(), new[] { instance.GetType() }));
                binder.SetInstance(instance);
            }
        }

        private Binding AddBinding(Type concrete, IEnumerable<Type> contracts)
        {
            var binding = new Binding { Owner = this, Concrete = concrete };
            foreach (Type contract in contracts)
            {
                binding.Contracts.Add(contract);
                if (!_bindings.TryGetValue(contract, out List<Binding> list))
                {
                    _bindings[contract] = list = new List<Binding>();
                }
                list.Add(binding);
            }
            _allBindings.Add(binding);
            return binding;
        }

        internal void QueueForInject(object instance)
        {
            if (instance != null)
            {
                _pendingInject[instance] = this;
                _queued.Add(instance);
            }
        }

        #endregion

        #region Installers

        public void Install<TInstaller>() where TInstaller : InstallerBase
        {
            var installer = (TInstaller)Instantiate(typeof(TInstaller));
            installer.InstallBindings();
        }

        #endregion

        #region Resolution

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract));
        }

        /// <summary>
        /// Unlike Zenject, which fills a List&lt;T&gt; dependency with every binding of T, this
        /// stub treats List&lt;T&gt; as an ordinary contract. A List&lt;T&gt; parameter or field
        /// resolves only when List&lt;T&gt; itself is bound.
        /// </summary>
        public object Resolve(Type contract)
        {
            if (contract == typeof(DiContainer))
            {
                return this;
            }
            for (DiContainer container = this; container != null; container = container._parent)
            {
                if (container._bindings.TryGetValue(contract, out List<Binding> list) && list.Count > 0)
                {
                    if (list.Count > 1)
                    {
                        throw new ZenjectException($"Found multiple bindings for '{contract.FullName}' while resolving {ChainText(contract)}");
                    }
                    return container.GetInstance(list[0]);
                }
            }
            throw new ZenjectException($"Unable to resolve '{contract.FullName}' (no binding) while building {ChainText(contract)}");
        }

        /// <summary>Every value bound to the contract in this container only (not the parents), in binding order.</summary>
        internal List<T> ResolveAllLocal<T>()
        {
            var result = new List<T>();
            if (_bindings.TryGetValue(typeof(T), out List<Binding> list))
            {
                foreach (Binding binding in list.ToList())
                {
                    result.Add((T)GetInstance(binding));
                }
            }
            return result;
        }

        /// <summary>Builds the NonLazy bindings (binding order), then injects every still-queued instance of this container.</summary>
        internal void ResolveRoots()
        {
            foreach (Binding binding in _allBindings.ToList())
            {
                if (binding.NonLazy && _nonLazyDone.Add(binding))
                {
                    GetInstance(binding);
                }
            }
            foreach (object instance in _queued.ToList())
            {
                if (_pendingInject.TryGetValue(instance, out DiContainer owner) && owner == this)
                {
                    Inject(instance);
                }
            }
            _queued.Clear();
        }

        private object GetInstance(Binding binding)
        {
            switch (binding.Kind)
            {
                case BindingKind.Instance:
                    if (binding.Instance != null && _pendingInject.ContainsKey(binding.Instance))
                    {
                        Inject(binding.Instance);
                    }
                    return binding.Instance;
                case BindingKind.Resolve:
                    return Resolve(binding.Concrete);
            }
            if (binding.Single && _singletons.TryGetValue(binding.Concrete, out object existing))
            {
                return existing;
            }
            return binding.Kind == BindingKind.Prefab ? InstantiatePrefab(binding) : Instantiate(binding.Concrete, binding);
        }

        private object InstantiatePrefab(Binding binding)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(binding.Prefab);
            Component component = gameObject.GetComponentsInChildren<Component>(true).FirstOrDefault(c => binding.Concrete.IsInstanceOfType(c));
            if (component == null)
            {
                throw new ZenjectException($"Prefab '{binding.Prefab.name}' has no component '{binding.Concrete.FullName}' (FromComponentInNewPrefab)");
            }
            if (binding.Single)
            {
                _singletons[binding.Concrete] = component;
            }
            InjectGameObject(gameObject);
            return component;
        }

        /// <summary>Constructs the type with arguments from this container, then injects its members.</summary>
        private object Instantiate(Type type, Binding binding = null)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                throw new ZenjectException($"Cannot construct '{type.FullName}' (abstract or interface) while building {ChainText(type)}");
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                throw new ZenjectException($"Cannot construct component '{type.FullName}' with new; bind it FromInstance or FromComponentInNewPrefab");
            }
            if (_chain.Contains(type))
            {
                throw new ZenjectException($"Circular dependency: {ChainText(type)}");
            }
            ConstructorInfo constructor = SelectConstructor(type);
            object instance;
            _chain.Add(type);
            try
            {
                object[] args = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
                try
                {
                    instance = constructor.Invoke(args);
                }
                catch (TargetInvocationException e)
                {
                    throw new ZenjectException($"Constructor of '{type.FullName}' threw: {e.InnerException?.Message}", e.InnerException);
                }
            }
            finally
            {
                _chain.RemoveAt(_chain.Count - 1);
            }
            if (binding != null && binding.Single)
            {
                _singletons[binding.Concrete] = instance;
            }
            Inject(instance);
            return instance;
        }

        private static ConstructorInfo SelectConstructor(Type type)
        {
            ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ConstructorInfo marked = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), true));
            ConstructorInfo constructor = marked ?? constructors.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
            {
                throw new ZenjectException($"'{type.FullName}' has no constructor");
            }
            return constructor;
        }

        private static string ChainText(Type last)
        {
            return string.Join(" -> ", _chain.Select(t => t.Name).Concat(new[] { last.Name }));
        }

        #endregion

        #region Injection

        private sealed class InjectInfo
        {
            public readonly List<FieldInfo> Fields = new List<FieldInfo>();
            public readonly List<PropertyInfo> Properties = new List<PropertyInfo>();
            public readonly List<MethodInfo> Methods = new List<MethodInfo>();
        }

        /// <summary>Injects [Inject] fields and properties, then calls [Inject] methods; base classes first.</summary>
        public void Inject(object injectable)
        {
            _pendingInject.Remove(injectable);
            InjectInfo info = GetInjectInfo(injectable.GetType());
            _chain.Add(injectable.GetType());
            try
            {
                foreach (FieldInfo field in info.Fields)
                {
                    field.SetValue(injectable, Resolve(field.FieldType));
                }
                foreach (PropertyInfo property in info.Properties)
                {
                    property.SetValue(injectable, Resolve(property.PropertyType));
                }
                foreach (MethodInfo method in info.Methods)
                {
                    object[] args = method.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
                    try
                    {
                        method.Invoke(injectable, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw new ZenjectException($"[Inject] method {injectable.GetType().Name}.{method.Name} threw: {e.InnerException?.Message}", e.InnerException);
                    }
                }
            }
            finally
            {
                _chain.RemoveAt(_chain.Count - 1);
            }
        }

        private static InjectInfo GetInjectInfo(Type type)
        {
            if (_injectInfos.TryGetValue(type, out InjectInfo info))
            {
                return info;
            }
            info = new InjectInfo();
            var hierarchy = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                hierarchy.Insert(0, t);
            }
            foreach (Type t in hierarchy)
            {
                info.Fields.AddRange(t.GetFields(AllInstance).Where(f => f.IsDefined(typeof(InjectAttribute), true)));
                info.Properties.AddRange(t.GetProperties(AllInstance).Where(p => p.IsDefined(typeof(InjectAttribute), true)));
                info.Methods.AddRange(t.GetMethods(AllInstance).Where(m => m.IsDefined(typeof(InjectAttribute), true)
                    && m.GetBaseDefinition().DeclaringType == t));
            }
            _injectInfos[type] = info;
            return info;
        }

        /// <summary>Injects every MonoBehaviour on the object and its children (inactive too), children first.</summary>
        public void InjectGameObject(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in GetBehaviours(gameObject))
            {
                Inject(behaviour);
            }
        }

        internal static List<MonoBehaviour> GetBehaviours(GameObject gameObject, List<MonoBehaviour> result = null)
        {
            result = result ?? new List<MonoBehaviour>();
            Transform transform = gameObject.transform;
            for (int i = 0; i < transform.childCount; i++)
            {
                GetBehaviours(transform.GetChild(i).gameObject, result);
            }
            result.AddRange(gameObject.GetComponents<MonoBehaviour>().Where(b => b != null));
            return result;
        }

        #endregion
    }
}
