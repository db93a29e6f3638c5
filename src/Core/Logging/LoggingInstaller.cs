using Zenject;

namespace Core.Logging
{
    public sealed class LoggingInstaller : Installer<LoggingInstaller>
    {
        public override void InstallBindings()
        {
            // FromResolve makes IUniLogger return the same singleton bound on the next line.
            Container.Bind<IUniLogger>().To<UniLogDebugger>().FromResolve();
            // NonLazy creates the logger at install time so UniLogger.DefaultLogger is set before
            // first use.
            Container.Bind<UniLogDebugger>().ToSelf().AsSingle().NonLazy();
            // Collects the log from the start for the admin panel's console.
            Container.Bind<DebugConsoleListener>().ToSelf().AsSingle().NonLazy();
        }
    }
}
