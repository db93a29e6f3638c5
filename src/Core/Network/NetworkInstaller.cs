/*
 * Zenject installer that binds the release Photon configuration as an instance, and PhotonService
 * as one shared object under its interfaces and its own type.
 */
using Zenject;


namespace Core.Network
{
    public sealed class NetworkInstaller : Installer<NetworkInstaller>
    {
        private readonly NetworkConfiguration _networkConfiguration;

        public NetworkInstaller(NetworkConfiguration configuration)
        {
            _networkConfiguration = configuration;
        }

        public override void InstallBindings()
        {
            // DevelopConfig is not read anywhere in this installer, so only the release settings
            // reach PhotonService.
            var photonConfiguration = _networkConfiguration.ReleaseConfig;
            
            Container.BindInstance(photonConfiguration);
            Container.BindInterfacesAndSelfTo<PhotonService>().AsSingle();
        }
    }
}
