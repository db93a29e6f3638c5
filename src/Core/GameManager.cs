using Core.Data;
using Core.Logging;
using Core.SceneManagement;

namespace Core 
{
    /// <summary>
    /// This class contained main logic about game.
    /// Loads level, set ups current level.
    /// </summary>
    public sealed class GameManager : Zenject.IInitializable
    {
        private readonly ISceneLoader _sceneLoader;

        public GameManager(ISceneLoader sceneLoader)
        {
            _sceneLoader = sceneLoader;
        }

        public void Initialize()
        {
            // Data contexts initialize in the preloader. Starting from any other scene loads the
            // preloader first, then returns to that scene.
            var lastScene = _sceneLoader.Current;

            // DataContext initialize in preloader, so we should load it for each scene except PreLoader
            if (lastScene != ProjectScene.Preloader)
            {
                UniLogger.LogFormat(UniLogCategory.GameManager, "Load scene preloader for initialization {0}", lastScene);
                _sceneLoader.EnqueueLoadScene(ProjectScene.Preloader);
                _sceneLoader.EnqueueLoadScene(lastScene);
            }
            else
            {
                // Started from the preloader itself, the game continues to the menu.
                _sceneLoader.EnqueueLoadScene(ProjectScene.Menu);
            }
        }
    }
}
