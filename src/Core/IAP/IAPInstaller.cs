/*
 * Binds IPurchaseManager to IAPManager as one shared instance for Zenject injection.
 */
using Zenject;

namespace Core.IAP 
{
    public sealed class IAPInstaller : Installer<IAPInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<IPurchaseManager>()
                     .To<IAPManager>()
                     .AsSingle();
        }
        
    }
}
