/*
 * Zenject installer for the first-person scene. It binds a GyroRotator as the player's input
 * controller and binds the PlayerController either to the scene instance or to a new prefab copy.
 * It also binds FpsGameManager as an eagerly created singleton.
 */
using FPS;
using GameCommonLibrary.MessagePackContent.Item;
using SessionActions;
using Zenject;
using UnityEngine;
using UnityEngine.EventSystems;

public class FPSInstaller : MonoInstaller<FPSInstaller>
{
    [SerializeField]
    private PlayerController _playerController;

    public override void InstallBindings()
    {
        Container.Bind<IPlayerController>().To<GyroRotator>().FromInstance(new GyroRotator()).NonLazy();

        // An active scene object is used directly, and an inactive one serves as a prefab to
        // instantiate.
        if (_playerController.gameObject.activeInHierarchy)
        {
            Container.Bind<PlayerController>().FromInstance(_playerController).NonLazy();
        }
        else
        {
            Container.Bind<PlayerController>().FromComponentInNewPrefab(_playerController.gameObject);
        }

        // NonLazy builds FpsGameManager when the container starts, and its constructor goes on to
        // start the scene through FpsManager.
        Container.Bind<FpsGameManager>().ToSelf().AsSingle().NonLazy();
    }
}
