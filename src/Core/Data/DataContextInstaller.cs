/*
 * Binds DataContext and the player, world and store contexts as single instances; DataContext is
 * NonLazy, so it is built, and its online-players handler registered, at container start.
 */
using Core.Player;
using Zenject;

namespace Core.Data
{
    public class DataContextInstaller : Installer<DataContextInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<DataContext>().ToSelf().AsSingle().NonLazy();
            Container.Bind<PlayerDataContext>().ToSelf().AsSingle();
            Container.Bind<World.WorldDataContext>().ToSelf().AsSingle();
            Container.Bind<StoreDataContext>().ToSelf().AsSingle();
        }
    }
}
