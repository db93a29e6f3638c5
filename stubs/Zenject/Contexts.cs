// Stand-in for Zenject's ProjectContext and SceneContext (Zenject DI framework). Stand-in-only API (see
// stubs/README.md): ProjectContext.Create(installers) builds the root container; a SceneContext component added
// first by a scene's build makes the scene's child container in its Awake. Each runs only its own container's
// IInitializable (at start), ITickable (Update) and IDisposable (OnDestroy).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    /// <summary>Shared start-up, ticking and teardown of a context's own container.</summary>
    public abstract class Context : MonoBehaviour
    {
        private List<ITickable> _tickables = new List<ITickable>();
        private List<IDisposable> _disposables = new List<IDisposable>();
        private bool _disposed;

        public DiContainer Container { get; private set; }

        internal void Run(DiContainer container, Action install)
        {
            Container = container;
            install();
            container.ResolveRoots();
            List<IInitializable> initializables = container.ResolveAllLocal<IInitializable>();
            _tickables = container.ResolveAllLocal<ITickable>();
            _disposables = container.ResolveAllLocal<IDisposable>();
            foreach (IInitializable initializable in initializables)
            {
                initializable.Initialize();
            }
        }

        protected void Update()
        {
            foreach (ITickable tickable in _tickables.ToList())
            {
                tickable.Tick();
            }
        }

        protected void OnDestroy()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            // Reverse order of binding, as a teardown; one failing Dispose does not stop the others.
            for (int i = _disposables.Count - 1; i >= 0; i--)
            {
                try
                {
                    _disposables[i].Dispose();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public sealed class ProjectContext : Context
    {
        private static ProjectContext _instance;

        /// <summary>The live project context, or null (also after it was destroyed).</summary>
        public static ProjectContext Instance => _instance != null ? _instance : null;

        /// <summary>
        /// Makes the DontDestroyOnLoad "ProjectContext" object with a root container, injects and runs the
        /// installers, builds the NonLazy bindings and initializes the container's IInitializables.
        /// </summary>
        public static ProjectContext Create(params ScriptableObjectInstaller[] installers)
        {
            var gameObject = new GameObject("ProjectContext");
            DontDestroyOnLoad(gameObject);
            _instance = gameObject.AddComponent<ProjectContext>();
            var container = new DiContainer();
            _instance.Run(container, () =>
            {
                foreach (ScriptableObjectInstaller installer in installers)
                {
                    container.Inject(installer);
                    installer.InstallBindings();
                }
            });
            return _instance;
        }
    }

    public sealed class SceneContext : Context
    {
        private void Awake()
        {
            ProjectContext project = ProjectContext.Instance != null ? ProjectContext.Instance : ProjectContext.Create();
            var container = new DiContainer(project.Container);
            GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
            Run(container, () =>
            {
                List<MonoInstaller> installers = roots.SelectMany(r => r.GetComponentsInChildren<MonoInstaller>(true)).ToList();
                foreach (MonoInstaller installer in installers)
                {
                    container.Inject(installer);
                    installer.InstallBindings();
                }
                // The scene's other behaviours are injected after the NonLazy bindings are built (or earlier,
                // when something resolves them first).
                foreach (MonoBehaviour behaviour in roots.SelectMany(r => DiContainer.GetBehaviours(r)))
                {
                    if (behaviour != this && !(behaviour is MonoInstaller))
                    {
                        container.QueueForInject(behaviour);
                    }
                }
            });
        }
    }
}
