using System.Collections;
using Core.Data;
using Zenject;

namespace Core.SceneManagement
{
    /// <summary>
    /// The controller every scene registers with the scene loader: the preloader scene loads the
    /// game data and waits for it; on leaving, any scene takes its UI down.
    /// </summary>
    public sealed class ProjectSceneController : SceneController
    {
        [Inject]
        private DataContext _dataContext;

        public override IEnumerator InitializeCoroutine()
        {
            if (_sceneLoader.Current != ProjectScene.Preloader)
                yield break;

            _dataContext.Load();
            while (!_dataContext.IsInitialized)
                yield return null;
        }

        public override IEnumerator DisposeCoroutine()
        {
            _uiManager.DisposeSceneUi();
            yield break;
        }
    }
}
