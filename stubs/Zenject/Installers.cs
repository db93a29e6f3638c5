// Stand-in for Zenject's installer base classes, [Inject] and the kernel interfaces (Zenject DI framework).
// IDisposable is System.IDisposable, as in Zenject.
using System;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Unlike Zenject's, this attribute carries no Id, Optional or Source settings and cannot mark
    /// a parameter, so every injected member here is required.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field)]
    public class InjectAttribute : Attribute
    {
    }

    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    public abstract class InstallerBase
    {
        [Inject]
        private DiContainer _container = null;

        protected DiContainer Container => _container;

        public abstract void InstallBindings();
    }

    public abstract class Installer : InstallerBase
    {
    }

    /// <summary>Installed with Container.Install&lt;TDerived&gt;(); built by the container (constructor arguments resolved).</summary>
    public abstract class Installer<TDerived> : Installer where TDerived : Installer<TDerived>
    {
    }

    public abstract class MonoInstallerBase : MonoBehaviour
    {
        [Inject]
        private DiContainer _container = null;

        protected DiContainer Container => _container;

        public virtual void InstallBindings()
        {
            throw new NotImplementedException();
        }
    }

    public class MonoInstaller : MonoInstallerBase
    {
    }

    public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived>
    {
    }

    public abstract class ScriptableObjectInstallerBase : ScriptableObject
    {
        [Inject]
        [NonSerialized]
        private DiContainer _container = null;

        protected DiContainer Container => _container;

        public virtual void InstallBindings()
        {
            throw new NotImplementedException();
        }
    }

    public class ScriptableObjectInstaller : ScriptableObjectInstallerBase
    {
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived>
    {
    }
}
