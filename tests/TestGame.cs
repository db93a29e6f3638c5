extern alias server;
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using MessagePack.Resolvers;
using Player;
using UnityEngine;
using Xunit;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The game as the player starts it (GameBoot, the shipped assets), against the game server
    /// stand-in on a free loopback port, driven by the player's own commands.
    /// </summary>
    public sealed class TestGame : IDisposable
    {
        private readonly bool _ownServer;
        private readonly bool _ownPrefs;

        public TestGame(server::GameServer.Server gameServer = null, string prefsFile = null)
        {
            _ownServer = gameServer == null;
            Server = gameServer ?? new server::GameServer.Server();
            if (_ownServer)
                Server.Start(0);
            _ownPrefs = prefsFile == null;
            PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), $"prefs-{Guid.NewGuid():N}.json");
            // PhotonService.Initialize registers MessagePack's default resolver, which the library
            // allows once a process; every boot here is a new start of the game.
            typeof(CompositeResolver).GetField("isFreezed", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            // So does the billing controller IAPManager keeps in a static field.
            typeof(Core.IAP.IAPManager).GetField("_storeController", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            // And the ads singleton: the video and the handlers an earlier start left on it.
            foreach (var field in typeof(GoogleMobileAds.Api.RewardBasedVideoAd).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                field.SetValue(GoogleMobileAds.Api.RewardBasedVideoAd.Instance, null);
            GameBoot.Start(PrefsFile, (ushort)Server.Port);
        }

        public server::GameServer.Server Server { get; }
        public string PrefsFile { get; }
        public Commands Player { get; } = new Commands();

        public T Resolve<T>() => ProjectContext.Instance.Container.Resolve<T>();

        /// <summary>Runs one command as typed, and the frames it waits for.</summary>
        public void Do(string command)
        {
            Player.Execute(command);
            while (Player.Waiting)
                Frame();
        }

        public string Screen() => Player.Screen();

        /// <summary>Runs frames until the condition holds; false after that much game time.</summary>
        public bool RunUntil(Func<bool> condition, float seconds = 10f)
        {
            for (var frames = (int)(seconds / PlayerLoop.FrameStep); frames > 0; frames--)
            {
                if (condition())
                    return true;
                Frame();
            }
            return condition();
        }

        public bool ScreenShows(string text, float seconds = 10f) => RunUntil(() => Screen().Contains(text), seconds);

        /// <summary>A first start as a person goes through it: a user name, then the first class.</summary>
        public void ChooseNameAndClass(string name)
        {
            Assert.True(ScreenShows("_chooseButton"));
            Do("type _userNameInputField " + name);
            Do("click _chooseButton");
            Assert.True(ScreenShows("_chooseClassButton [button]"));
            Do("click _chooseClassButton");
            Assert.True(RunUntil(() => !Screen().Contains("ChooseCharacterPopup")));
        }

        private void Frame()
        {
            Player.Frame();
            // The server answers on its own threads.
            Thread.Sleep(1);
        }

        public void Dispose()
        {
            GameBoot.Stop();
            // Tests that run next in the process may register their own resolver.
            typeof(CompositeResolver).GetField("isFreezed", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            if (_ownServer)
                Server.Stop();
            if (_ownPrefs)
                File.Delete(PrefsFile);
        }
    }
}
