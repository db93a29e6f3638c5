/*
 * Zenject installer that registers this scene's UI controller with the injected UiManager. It
 * binds ProjectSceneController as a single IInitializable, which Zenject initializes after the
 * container is built.
 */
using UnityEngine;
using Zenject;

namespace Core.Ui
{
    public class UiSceneControllerInstaller : MonoInstaller
    {
        [SerializeField] 
        private UiSceneController _uiSceneController;
        [Inject]
        private UiManager _uiManager;

        public override void InstallBindings()
        {
            _uiManager.RegisterUISceneController(_uiSceneController);
            Container.Bind<IInitializable>().To<SceneManagement.ProjectSceneController>().AsSingle();
        }
    }
}
