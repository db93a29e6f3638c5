/*
 * Registers the game's core services in a Zenject container from a ScriptableObject asset whose
 * serialized fields supply the settings and database assets. InstallBindings first pulls in the
 * data, logging and IAP installers, binds the settings instances and installs the network layer.
 * It then calls one helper per subsystem. Several services are single instances shared behind more
 * than one contract type through FromResolve, and NonLazy bindings are created when the container
 * starts rather than on first request.
 */
using Core.Database;
using Core.GPS;
using Core.Inventory;
using Core.Logging;
using Core.Network;
using Core.Player;
using Core.SceneManagement;
using Core.Sound;
using Core.Ui;
using Core.Ui.Notification;
using FPS;
using GoogleAds;
using UniRx;
using UnityEngine;
using Zenject;

namespace Core
{
    /// <summary>
    /// The menu entry lets this asset be created in the editor; its fields are filled there and
    /// read when InstallBindings runs.
    /// </summary>
    [CreateAssetMenu(fileName = "CoreInstaller", menuName = "GameInstaller/Core")]
    public sealed class CoreInstaller : ScriptableObjectInstaller<CoreInstaller>
    {
        [SerializeField] 
        private NetworkConfiguration _networkConfiguration;
        
        [SerializeField]
        private GpsSettings _gpsSettings;
        
        [SerializeField]
        private UiSettings _uiSettings;
        
        [SerializeField]
        private UniLoggerSettings _loggerSettings;
        
        [SerializeField]
        private TextureDatabase _textureDatabase;

        [SerializeField] 
        private ItemDatabase _itemDatabase;

        [SerializeField]
        private ModelDatabase _modelDatabase;
        
        [SerializeField]
        private SoundSettings _soundSettings;
        
        [SerializeField]
        private GoogleAdsSettings _googleAdsSettings;
        
        [SerializeField]
        private FpsSettings _fpsSettings;

        public override void InstallBindings()
        {
            Container.Install<Data.DataContextInstaller>();
            Container.Install<LoggingInstaller>();
            Container.Install<IAP.IAPInstaller>();
            
            BindSettings();
            
            Container.Install<NetworkInstaller>();
            
            BindGameManager();
            BindUi();
            BindSceneLoader();
            BindInventory();
            BindMapController();
            BindWorldObjectManager();
            BindFps();
            BindDatabase();
            BindPlayerManager();
            BindSound();
            BindGoogleAds();
        }

        private void BindUi()
        {
            // UiManager can be reached both as itself and through every interface it implements,
            // and all of these resolve to one instance.
            Container.BindInterfacesAndSelfTo<UiManager>().AsSingle();
            Container.Bind<MessageBoxManager>().AsSingle().NonLazy();
            Container.Bind<INotificationManager>().To<NotificationManager>().AsSingle();
            // Binds the interfaces that INotificationManager itself extends to the
            // NotificationManager resolved above, so no second instance is made.
            Container.BindInterfacesTo<INotificationManager>().FromResolve();
        }

        private void BindGameManager()
        {
            // NonLazy creates GameManager at container start, and the IInitializable binding
            // resolves that same object so Zenject calls its Initialize.
            Container.Bind<GameManager>().ToSelf().AsSingle().NonLazy();
            Container.Bind<IInitializable>().To<GameManager>().FromResolve();
        }

        private void BindWorldObjectManager()
        {
            Container.Bind<WorldObjectManager>().ToSelf().AsSingle().NonLazy();
        }
        
        private void BindSceneLoader()
        {
            // One SceneLoader serves ISceneLoader, ISceneManager and IInitializable, and
            // FromResolve keeps all three on the instance bound here.
            Container.Bind<SceneLoader>().ToSelf().AsSingle();
            Container.Bind<ISceneLoader>().To<SceneLoader>().FromResolve();
            Container.Bind<ISceneManager>().To<SceneLoader>().FromResolve();
            Container.Bind<IInitializable>().To<SceneLoader>().FromResolve();
        }

        private void BindSettings()
        {
            // BindInstances binds each object to its own concrete type, so consumers inject the
            // settings classes directly.
            Container.BindInstances(_gpsSettings,
                _networkConfiguration,
                _uiSettings,
                _loggerSettings,
                _soundSettings);
        }

        private void BindInventory()
        {
            Container.Bind<IInventory>().To<ClientInventory>().AsSingle().NonLazy();
            Container.Bind<IEquipment>().To<ClientEquipment>().AsSingle().NonLazy();
        }
        
        private void BindFps()
        {
            Container.Bind<FpsSettings>().FromInstance(_fpsSettings);
            Container.Bind<SpawnSystem>().ToSelf().AsSingle().NonLazy();
            // Unlike SpawnSystem and SessionAgentManager, FpsManager is created only when it is
            // first requested.
            Container.Bind<FpsManager>().ToSelf().AsSingle();
            Container.Bind<SessionAgentManager>().ToSelf().AsSingle().NonLazy();
        }

        private void BindMapController()
        {
            Container.Bind<ILocationService>().To<UnityLocationService>().AsSingle();
            // Routing ITickable to the location service makes Zenject tick the same
            // UnityLocationService every frame.
            Container.Bind<ITickable>().To<ILocationService>().FromResolve();
        }
        
        private void BindDatabase()
        {
            // The database assets from the installer's fields are handed out as they are; the
            // container does not create them.
            Container.Bind<TextureDatabase>().FromInstance(_textureDatabase).AsSingle();
            Container.Bind<ItemDatabase>().FromInstance(_itemDatabase).AsSingle();
            Container.Bind<ModelDatabase>().FromInstance(_modelDatabase).AsSingle();
        }
        
        private void BindPlayerManager()
        {
            // LocationDataContext, which DataContext takes in its constructor, is bound here
            // rather than in DataContextInstaller.
            Container.Bind<LocationDataContext>().ToSelf().AsSingle();
        }

        private void BindSound()
        {
            Container.Bind<ISoundManager>().To<SoundManager>().AsSingle();
        }
        
        private void BindGoogleAds()
        {
            // The manager is built with new while bindings are being installed, so its constructor
            // runs before the container resolves anything; the container only hands out this
            // instance.
            GoogleAdsManager manager = new GoogleAdsManager(_googleAdsSettings);
            Container.Bind<GoogleAdsManager>().FromInstance(manager).AsSingle().NonLazy();
        }
    }
}
