/*
 * Loads scenes one at a time from a queue, inside a coroutine started by Initialize, and runs the
 * current SceneController's dispose and initialize coroutines around each load. _inLoading pauses
 * the queue while any controller coroutine runs. When it is false, a newly registered controller
 * is initialized at once. For each queued scene, the steps run in this order: dispose the old
 * controller, raise OnStartSceneLoading, load asynchronously, initialize the controller registered
 * by the new scene, raise OnEndSceneLoading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Core.Logging;

namespace Core.SceneManagement
{
    public sealed class SceneLoader : IInitializable, ISceneLoader, ISceneManager
    {
        private bool _inLoading;
        private SceneController _currentSceneController;
        
        private readonly Queue<ProjectScene> _loadQueue = new Queue<ProjectScene>();

        public void Initialize()
        {
            Application.backgroundLoadingPriority = ThreadPriority.Low;
            
            UniRx.MainThreadDispatcher.StartCoroutine(LoadingSceneProcess());
        }

        /// <summary>
        /// The cast requires ProjectScene values to match the scenes' build indices.
        /// </summary>
        public ProjectScene Current => (ProjectScene)SceneManager.GetActiveScene().buildIndex;
        public event Action<ProjectScene> OnEndSceneLoading;
        public event Action<ProjectScene> OnStartSceneLoading;
        
        public void EnqueueLoadScene(ProjectScene scene)
        {
            UniLogger.LogFormat(UniLogCategory.SceneLoader, "Enqueue load scene: {0}", scene);

            // A scene already waiting in the queue is not added twice. A scene being loaded right
            // now has already been dequeued, so it can be queued again.
            if (_loadQueue.Contains(scene))
                return;

            _loadQueue.Enqueue(scene);
        }

        public void SetCurrentSceneController(SceneController sceneController)
        {
            _currentSceneController = sceneController;

            // During a load the controller is only stored; LoadingSceneProcess initializes it
            // after the scene finishes loading.
            if (_inLoading == false)
                UniRx.MainThreadDispatcher.StartCoroutine(InitializeCurrentScene());
        }

        private IEnumerator DisposeCurrentScene()
        {
            // The flag is saved and restored, so this works both inside the loading loop, where it
            // is already true, and on its own.
            var inLoadin = _inLoading;
            
            if (_currentSceneController != null)
            {
                _inLoading = true;
                yield return UniRx.MainThreadDispatcher.StartCoroutine(_currentSceneController.DisposeCoroutine());
                _currentSceneController = null;
            }

            _inLoading = inLoadin;
        }
        
        private IEnumerator InitializeCurrentScene()
        {
            var inLoadin = _inLoading;
            
            if (_currentSceneController != null)
            {
                _inLoading = true;
                yield return UniRx.MainThreadDispatcher.StartCoroutine(_currentSceneController.InitializeCoroutine());
            }

            _inLoading = inLoadin;
        }

        private IEnumerator LoadingSceneProcess()
        {
            // Each pass yields at least one frame, then waits while a controller coroutine runs,
            // and drains the whole queue before waiting again.
            while (true)
            {
                do
                    yield return null;
                while (_inLoading);
                
                while (_loadQueue.Any())
                {
                    _inLoading = true;
                    
                    var targetScene = _loadQueue.Dequeue();
                    yield return UniRx.MainThreadDispatcher.StartCoroutine(DisposeCurrentScene());
                    OnStartSceneLoading?.Invoke(targetScene);
                    UniLogger.LogFormat(UniLogCategory.SceneLoader, "Start loading scene: {0}", targetScene);
                    var loadSceneAsyncOperation = SceneManager.LoadSceneAsync((int)targetScene);
                    
                    while (loadSceneAsyncOperation.isDone == false)
                        yield return null;

                    yield return UniRx.MainThreadDispatcher.StartCoroutine(InitializeCurrentScene());
                    
                    UniLogger.LogFormat(UniLogCategory.SceneLoader, "End loading and initialization scene: {0}", targetScene);
                    OnEndSceneLoading?.Invoke(targetScene);
                    _inLoading = false;
                }
                
            }
        }
    }
}
