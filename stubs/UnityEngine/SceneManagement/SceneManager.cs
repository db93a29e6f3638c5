// Stand-in for UnityEngine.SceneManagement (Unity engine): Scene and SceneManager. Scenes are not files:
// the player registers a build action per build index (RegisterScene, stand-in only); a load runs at the
// end of the frame in which LoadSceneAsync was called (see stubs/README.md).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly int _handle;

        internal Scene(int handle, int buildIndex, string name)
        {
            _handle = handle;
            this.buildIndex = buildIndex;
            this.name = name;
        }

        public int handle => _handle;

        public int buildIndex { get; }

        public string name { get; }


        public GameObject[] GetRootGameObjects()
        {
            var handle = _handle;
            return Engine.RootObjects().Where(go => go._sceneHandle == handle).ToArray();
        }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<int, (string name, Action build)> _registry = new Dictionary<int, (string, Action)>();
        private static readonly Queue<(int index, AsyncOperation operation)> _pending = new Queue<(int, AsyncOperation)>();
        private static int _nextHandle = 1;
        internal static Scene _active = new Scene(0, -1, "");

        /// <summary>Stand-in only: what building the scene with this build index creates.</summary>
        public static void RegisterScene(int buildIndex, string name, Action build) => _registry[buildIndex] = (name, build);
        public static Scene GetActiveScene() => _active;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!_registry.ContainsKey(sceneBuildIndex))
            {
                Debug.LogError($"Scene with build index: {sceneBuildIndex} couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var operation = new AsyncOperation();
            _pending.Enqueue((sceneBuildIndex, operation));
            return operation;
        }

        /// <summary>End of frame: unloads the active scene's roots (not DontDestroyOnLoad), builds the new one.</summary>
        internal static void RunPendingLoads()
        {
            while (_pending.Count > 0)
            {
                var (index, operation) = _pending.Dequeue();
                foreach (var root in Engine.RootObjects())
                    if (root._sceneHandle == _active._handle)
                        Engine.DestroyNow(root);
                var (name, build) = _registry[index];
                _active = new Scene(_nextHandle++, index, name);
                Engine.RunBuild(build);
                operation.Complete();
            }
        }

        internal static void Reset()
        {
            _pending.Clear();
            _active = new Scene(_nextHandle++, -1, "");
        }
    }
}
