// Game server stand-in: the console entry point. `dotnet run --project stubs/GameServer -- [port]`
// listens on 127.0.0.1 (default port 5055, app id "ZombieServer") until stopped.
using System;
using System.Threading;

namespace GameServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var port = Server.DefaultPort;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: GameServer [port]");
                return 2;
            }

            var server = new Server { Log = Console.WriteLine };
            server.Start(port);
            Console.WriteLine("Game server stand-in on 127.0.0.1:{0}, app id {1}", server.Port, Server.AppId);
            Console.WriteLine("Item catalogue (ItemType#ConcreteId):");
            foreach (var entry in Catalogue.Entries)
            {
                var ammo = entry.Ammo.HasValue ? "  ammo " + entry.Ammo.Value.ItemType + "#" + entry.Ammo.Value.ConcreteId : string.Empty;
                Console.WriteLine("  {0,-12} {1,-30} price {2,4}  damage {3,3}  health {4,3}{5}",
                    entry.Id.ItemType + "#" + entry.Id.ConcreteId, entry.Name, entry.Price, entry.Damage, entry.Health, ammo);
            }

            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
