/*
 * Base for per-scene controllers. When Zenject initializes one, it registers itself with the scene
 * manager, which runs its InitializeCoroutine and, before the next load, its DisposeCoroutine.
 */
using System.Collections;
using Zenject;
using Core.Ui;
using Core.Sound;

namespace Core.SceneManagement
{
    public abstract class SceneController : IInitializable
    {
        [Inject] protected ISceneManager _sceneManager { get; private set; }
        [Inject] protected ISceneLoader _sceneLoader { get; private set; }
        [Inject] protected UiManager _uiManager { get; private set; }
        [Inject] protected ISoundManager _soundManager { get; private set; }
        
        void IInitializable.Initialize()
        {
            _sceneManager.SetCurrentSceneController(this);
        }

        public abstract IEnumerator InitializeCoroutine();

        public abstract IEnumerator DisposeCoroutine();
    }
}
