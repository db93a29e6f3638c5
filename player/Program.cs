// The player (the start): stands in for the Unity player program; runs the frames and reads the commands.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Starts the game as the Unity player would and runs its frames, reading a person's commands
    /// one a line from the terminal or a piped file.
    /// Options: --prefs FILE (the PlayerPrefs file), --port N (the game server's port).
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string prefs = null;
            ushort? port = null;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--prefs") prefs = args[i + 1];
                else if (args[i] == "--port") port = ushort.Parse(args[i + 1]);
                else { Console.Error.WriteLine("usage: player [--prefs FILE] [--port N]"); return 2; }
            }

            GameBoot.Start(prefs, port);
            var commands = new Commands();
            var input = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    input.Add(line);
                input.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();

            while (!Application.IsQuitting)
            {
                if (!commands.Waiting && input.TryTake(out var command))
                    commands.Execute(command);
                else if (!commands.Waiting && input.IsCompleted)
                    break;
                commands.Frame();
                Thread.Sleep((int)(PlayerLoop.FrameStep * 1000));
            }
            GameBoot.Stop();
            return 0;
        }
    }
}
