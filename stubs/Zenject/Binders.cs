// Stand-in for Zenject's fluent binder classes (Zenject DI framework). The real library has many binder
// types; these keep its names for the chains the installers write (Bind/To/ToSelf/From*/As*/NonLazy).
using UnityEngine;

namespace Zenject
{
    public class ScopeConcreteIdArgConditionCopyNonLazyBinder
    {
        internal readonly Binding _binding;

        internal ScopeConcreteIdArgConditionCopyNonLazyBinder(Binding binding)
        {
            _binding = binding;
        }

        /// <summary>One instance per concrete type in the binding's container.</summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder AsSingle()
        {
            _binding.Single = true;
            return this;
        }

        public ScopeConcreteIdArgConditionCopyNonLazyBinder AsTransient()
        {
            _binding.Single = false;
            return this;
        }

        /// <summary>Built when the context starts, instead of on first use.</summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder NonLazy()
        {
            _binding.NonLazy = true;
            return this;
        }
    }

    public class FromBinder : ScopeConcreteIdArgConditionCopyNonLazyBinder
    {
        internal FromBinder(Binding binding) : base(binding)
        {
        }

        /// <summary>Answers with whatever the container resolves for the concrete type.</summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromResolve()
        {
            _binding.Kind = BindingKind.Resolve;
            return this;
        }

        /// <summary>Instantiates the prefab, injects it and answers with its component of the concrete type.</summary>
        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromComponentInNewPrefab(GameObject prefab)
        {
            _binding.Kind = BindingKind.Prefab;
            _binding.Prefab = prefab;
            return this;
        }

        internal ScopeConcreteIdArgConditionCopyNonLazyBinder SetInstance(object instance)
        {
            _binding.Kind = BindingKind.Instance;
            _binding.Instance = instance;
            if (instance != null)
            {
                _binding.Concrete = instance.GetType();
            }
            _binding.Owner.QueueForInject(instance);
            return this;
        }
    }

    public class FromBinderGeneric<TContract> : FromBinder
    {
        internal FromBinderGeneric(Binding binding) : base(binding)
        {
        }

        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromInstance(TContract instance)
        {
            return SetInstance(instance);
        }
    }

    public class ConcreteIdBinderGeneric<TContract> : FromBinderGeneric<TContract>
    {
        internal ConcreteIdBinderGeneric(Binding binding) : base(binding)
        {
        }

        public FromBinderGeneric<TConcrete> To<TConcrete>() where TConcrete : TContract
        {
            _binding.Concrete = typeof(TConcrete);
            return new FromBinderGeneric<TConcrete>(_binding);
        }

        public FromBinderGeneric<TContract> ToSelf()
        {
            return this;
        }
    }
}
