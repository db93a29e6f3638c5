/*
 * Runs account and menu scenarios end to end. Most tests start an in-process game server from the
 * assembly reached through the extern alias; the others let TestGame supply one, and J09 reads
 * that server's port from game.Server. Each test opens one or more TestGame sessions and drives
 * them with text commands through Do, checking the screen text and services resolved from the
 * game's containers. A prefs file made by Prefs stands for the device's saved player prefs, so a
 * second session given the same file acts as a restart on the same device. Tests stop the servers
 * they start once their sessions are closed.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Core.Inventory;
using Core.Logging;
using Core.Player;
using Core.Sound;
using ExitGames.Client.Photon;
using GameCommonLibrary.MessagePackContent.User.Character;
using MessagePack;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests
{
    /// <summary>
    /// Account and menu jobs (J04, J06-J10, J49, J50, J52), run with the player's commands.
    /// </summary>
    public class AccountJobsTests
    {
        /// <summary>
        /// The choose button's path in the name popup. The tests append " [button, disabled]" or "
        /// [button]" to match that button's screen line before and after a valid name is typed.
        /// </summary>
        private const string NamePopup = "ChooseUserNamePopup(Clone)/_chooseButton";

        /// <summary>
        /// Gives a unique path in the temp folder. The file is written only when an id is given, so
        /// Prefs() returns the path of a file that does not exist yet, and the session starts with
        /// no saved prefs. The id goes into the JSON as it stands; the Guid strings used here need
        /// no escaping. The caller deletes the file.
        /// </summary>
        private static string Prefs(string authId = null)
        {
            var file = Path.Combine(Path.GetTempPath(), $"prefs-{Guid.NewGuid():N}.json");
            if (authId != null)
                File.WriteAllText(file, "{\"PlayerAuthId\": \"" + authId + "\"}");
            return file;
        }

        /// <summary>
        /// Checks ProjectContext.Instance first, so the player context is looked up only once a
        /// project context exists. The tests wrap RunUntil in Assert.True, so its result tells
        /// whether the condition came true in time.
        /// </summary>
        private static bool LoggedIn(TestGame game) =>
            game.RunUntil(() => ProjectContext.Instance != null && game.Resolve<PlayerDataContext>().IsLogged);

        /// <summary>Waits until the screen shows the text, then a moment, as a person would before tapping.</summary>
        private static void Shown(TestGame game, string text)
        {
            // ScreenShows returns whether the text appeared, and a false result fails the test
            // here. The half-second wait only follows once the text is on screen.
            Assert.True(game.ScreenShows(text));
            game.Do("wait 0.5");
        }

        [Fact]
        public void J04_LoginSavesTheDeviceIdentityAndTheSameIdentifierReachesTheSameAccount()
        {
            // Started on port 0. J06 reads the port actually used back from Port to start a second
            // server in the same place.
            var gameServer = new server::GameServer.Server();
            gameServer.Start(0);
            string authId;
            Guid account;
            using (var game = new TestGame(gameServer))
            {
                // The login's initialization ends only once the account has arrived.
                Assert.True(game.RunUntil(() => ProjectContext.Instance != null && game.Resolve<PlayerDataContext>().IsInitialized));
                Assert.True(game.Resolve<PlayerDataContext>().IsLogged);
                // No device id on this machine ("n/a"): a Guid is made and kept.
                authId = PlayerPrefs.GetString("PlayerAuthId");
                Assert.True(Guid.TryParse(authId, out _));
                Assert.Contains(authId, File.ReadAllText(game.PrefsFile));
                var player = game.Resolve<PlayerDataContext>();
                account = player.Account.UserId;
                // On a fresh login the session Guid equals the account's UserId.
                Assert.Equal(account, player.SessionGuid);
                Assert.Empty(player.Account.Friends.Fiends);
                // A new account starts with 500 money; J09 checks that the user panel shows the
                // same amount.
                Assert.Equal(500, game.Resolve<IInventory>().Money);
            }
            // Another device file holding that identifier (an older client's) logs in to the same account.
            var prefs = Prefs(authId);
            // The second session reads the first session's id from its prefs file. It reaches the
            // same UserId and keeps the id unchanged rather than making a new one.
            using (var again = new TestGame(gameServer, prefs))
            {
                Assert.True(LoggedIn(again));
                Assert.Equal(account, again.Resolve<PlayerDataContext>().Account.UserId);
                Assert.Equal(authId, PlayerPrefs.GetString("PlayerAuthId"));
            }
            gameServer.Stop();
            File.Delete(prefs);
        }

        [Fact]
        public void J07_J08_TheNameRuleATakenNameAndTheClassChoice()
        {
            var gameServer = new server::GameServer.Server();
            gameServer.Start(0);
            // The first session registers "Taken7" so that the second account meets a taken name.
            using (var first = new TestGame(gameServer))
            {
                Shown(first, NamePopup + " [button, disabled]");
                first.Do("type _userNameInputField Taken7");
                first.Do("click _chooseButton");
                Assert.True(first.ScreenShows("_userNameText \"Taken7\""));
            }
            using (var game = new TestGame(gameServer))
            {
                Shown(game, NamePopup + " [button, disabled]");
                // Each of these three names keeps the button disabled. "taken7" enables it, yet
                // the server rejects it as existing after "Taken7" was registered, so the
                // taken-name check ignores case.
                foreach (var wrong in new[] { "abc", "abcdefghij", "ab_cd" })
                {
                    game.Do("type _userNameInputField " + wrong);
                    Assert.Contains(NamePopup + " [button, disabled]", game.Screen());
                }
                game.Do("type _userNameInputField taken7");
                Assert.Contains(NamePopup + " [button]", game.Screen());
                game.Do("click _chooseButton");
                Shown(game, "_messageText \"Sorry but it name already exists\"");
                game.Do("click _closeButton");
                // Waits for the message popup to close before typing again, so the next type
                // command reaches the name popup.
                Assert.True(game.RunUntil(() => !game.Screen().Contains("InfoMessagePopup")));

                game.Do("type _userNameInputField Fresh7");
                game.Do("click _chooseButton");
                Shown(game, "ChooseCharacterPopup(Clone)/_previousClassButton [button, disabled]");
                Assert.DoesNotContain("ChooseUserNamePopup", game.Screen());
                // Two clicks on next reach the last class, where next turns disabled. One click
                // back selects the second class, and the account's type must become Medic.
                game.Do("click _nextClassButton");
                game.Do("click _nextClassButton");
                Assert.Contains("_nextClassButton [button, disabled]", game.Screen());
                game.Do("click _previousClassButton");
                game.Do("click _chooseClassButton");
                var player = game.Resolve<PlayerDataContext>();
                Assert.True(game.RunUntil(() => player.Account.CharacterType == CharacterType.Medic));
                // All popups have closed and the chosen name is kept, so the flow is complete.
                Assert.True(game.RunUntil(() => !game.Screen().Contains("Popup(Clone)")));
                Assert.Equal("Fresh7", player.PlayerName);
            }
            gameServer.Stop();
        }

        [Fact]
        public void J09_J10_TheUserPanelShowsHealthAndCashAndTheCounterFollowsPlayersComingAndGoing()
        {
            // No server argument is given; game.Server provides the port that the extra client
            // connects to.
            using var game = new TestGame();
            Assert.True(game.ScreenShows("_currentOnlineText \"1\""));
            Assert.Contains("_userHealthText \"100\"", game.Screen());
            Assert.Contains("_userCashText \"500\"", game.Screen());

            // A second player logs in from another device, then leaves.
            var other = new OtherClient();
            // A raw Photon peer over TCP acts as a second device. Service must be pumped by hand
            // until the status callback reports Connect.
            other.Peer.Connect("127.0.0.1:" + game.Server.Port, "ZombieServer");
            Assert.True(game.RunUntil(() => { other.Peer.Service(); return other.Connected; }));
            // Sends operation 1 reliably, with a device string serialized by
            // LZ4MessagePackSerializer. The online counter rising to 2 shows the server accepted
            // it as a second player.
            other.Peer.OpCustom(1, new Dictionary<byte, object>
            {
                [1] = (short)1, [10] = LZ4MessagePackSerializer.Serialize("another-device")
            }, true);
            Assert.True(game.ScreenShows("_currentOnlineText \"2\""));
            // Disconnecting the extra peer must bring the counter back to 1.
            other.Peer.Disconnect();
            Assert.True(game.ScreenShows("_currentOnlineText \"1\""));
        }

        private sealed class OtherClient : IPhotonPeerListener
        {
            public OtherClient() => Peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
            public PhotonPeer Peer { get; }
            public bool Connected { get; private set; }
            public void DebugReturn(DebugLevel level, string message) { }
            public void OnOperationResponse(OperationResponse operationResponse) { }
            /// <summary>
            /// Holds only the latest status, so any status after Connect, such as a disconnect,
            /// sets it false.
            /// </summary>
            public void OnStatusChanged(StatusCode statusCode) => Connected = statusCode == StatusCode.Connect;
            public void OnEvent(EventData eventData) { }
        }

        [Fact]
        public void J49_OptionsToggleTheChannelsClampTheVolumeAndKeepThemAcrossStarts()
        {
            var gameServer = new server::GameServer.Server();
            gameServer.Start(0);
            // One fresh prefs file is shared by both sessions, so the second session sees what the
            // first saved.
            var prefs = Prefs();
            using (var game = new TestGame(gameServer, prefs))
            {
                Shown(game, "_titleWindow/_optionsButton [button]");
                game.Do("click _optionsButton");
                Shown(game, "_buildVersionText \"Version 1.0\"");
                Assert.Contains($"_playerId \"User ID: {game.Resolve<PlayerDataContext>().Account.UserId}\"", game.Screen());
                game.Do("click _soundButton");
                game.Do("click _musicButton");
                Assert.Contains("_soundStatusText \"Off\"", game.Screen());
                Assert.Contains("_musicStatusText \"Off\"", game.Screen());

                var sound = game.Resolve<ISoundManager>();
                // One increase reaches 1.0, and twelve decreases clamp at 0 instead of going
                // negative. Two increases then give 0 + 0.1 + 0.1 = 0.2, compared to 3 decimals to
                // absorb float rounding.
                game.Do("click _increaseVolumeButton");
                Assert.Equal(1f, sound.TotalVolume);
                for (var i = 0; i < 12; i++)
                    game.Do("click _decreaseVolumeButton");
                Assert.Equal(0f, sound.TotalVolume);
                game.Do("click _increaseVolumeButton");
                game.Do("click _increaseVolumeButton");
                Assert.Equal(0.2f, sound.TotalVolume, 3);

                // The option buttons click through SoundButton on the Ui channel.
                var sources = PlayerLoop.RootObjects.Single(o => o.name == "SoundSources").GetComponentsInChildren<AudioSource>(true);
                Assert.Contains(sources, s => s.clip.name == "Click");
                // A click on a switched-off channel plays silent.
                sound.SetChannelStatus(AudioChannel.Ui, false);
                foreach (var source in sources)
                    source.volume = 1f;
                game.Do("click _backButton");
                Assert.True(game.RunUntil(() => !game.Screen().Contains("OptionsPopup")));
                Assert.Contains(sources, s => s.volume == 0f);
                sound.SetChannelStatus(AudioChannel.Ui, true);
            }
            // The restart with the same prefs file restores a volume of 0.2 and SFX and Background
            // off (the sound and music buttons), with Ui on.
            using (var again = new TestGame(gameServer, prefs))
            {
                Assert.True(LoggedIn(again));
                var sound = again.Resolve<ISoundManager>();
                Assert.Equal(0.2f, sound.TotalVolume, 3);
                Assert.False(sound.GetChannelStatus(AudioChannel.SFX));
                Assert.False(sound.GetChannelStatus(AudioChannel.Background));
                Assert.True(sound.GetChannelStatus(AudioChannel.Ui));
            }
            gameServer.Stop();
            File.Delete(prefs);
        }

        [Fact]
        public void J06_ReconnectAfterTheServerCameBackLeavesTheWorldAndLogsInAgain()
        {
            var gameServer = new server::GameServer.Server();
            gameServer.Start(0);
            var log = new List<string>();
            // Collects every log message, so that scene loads and logout can be detected from the
            // log.
            Application.LogCallback collect = (message, stack, type) => log.Add(message);
            Application.logMessageReceived += collect;
            server::GameServer.Server back = null;
            try
            {
                using var game = new TestGame(gameServer);
                game.Do("gps 55.75 37.61");
                Shown(game, "_titleWindow/_playButton [button]");
                game.Do("click _playButton");
                var world = game.Resolve<Core.Data.DataContext>().WorldDataContext;
                Assert.True(game.RunUntil(() => world.InWorld));

                // Stopping the server while in the world must bring up the disconnect message.
                gameServer.Stop();
                Shown(game, "_errorMessageText \"You disconected\"");
                // Reconnect while the server is still away: the failed status shows, the button comes back.
                game.Do("click _reconnectButton");
                Assert.True(game.ScreenShows("_errorMessageText \"ExceptionOnConnect\""));
                Assert.Contains("_reconnectButton [button]", game.Screen());

                // A new, empty server on the same port, so the client's saved address reaches it
                // again.
                back = new server::GameServer.Server();
                back.Start(gameServer.Port);
                // Cleared so that only messages after the second reconnect click count.
                log.Clear();
                game.Do("click _reconnectButton");
                // Reconnecting goes back through the Preloader scene and then to Menu, so these
                // waits allow 15 seconds.
                Assert.True(game.RunUntil(() => log.Exists(m => m.Contains("Start loading scene: Preloader")), 15f));
                Assert.True(game.RunUntil(() => SceneManager.GetActiveScene().name == "Menu"
                    && game.Resolve<PlayerDataContext>().IsLogged, 15f));
                Assert.False(world.InWorld);
                Assert.Contains(log, m => m.Contains("Logged out"));
                // The server came back empty: a new account, so the first-launch popup again.
                Assert.True(game.ScreenShows(NamePopup));
                Assert.DoesNotContain("ReconnectPopup", game.Screen());
            }
            finally
            {
                Application.logMessageReceived -= collect;
                // back is null when the test fails before the second server starts.
                back?.Stop();
            }
        }

        [Fact]
        public void J50_TheTitleExitEndsThePlayer()
        {
            using var game = new TestGame();
            Shown(game, "_titleWindow/_exitButton [button]");
            // Checked before the click, so the true afterwards is caused by the exit button.
            Assert.False(Application.IsQuitting);
            game.Do("click _exitButton");
            Assert.True(Application.IsQuitting);
        }

        [Fact]
        public void J52_UniLoggerWritesToDebugByTheCategorySettings()
        {
            var log = new List<(string, LogType)>();
            Application.LogCallback collect = (message, stack, type) => log.Add((message, type));
            Application.logMessageReceived += collect;
            // The settings file for the probe logger goes into its own temporary folder, which is
            // deleted in finally.
            var folder = Directory.CreateTempSubdirectory().FullName;
            try
            {
                using (var game = new TestGame())
                {
                    Assert.True(LoggedIn(game));
                    UniLogger.LogWarning(UniLogCategory.Gps, "probe");
                    // The expected line is the category in a colored bold tag followed by the
                    // message, logged as a Warning.
                    Assert.Contains(("<color=#FFFFFF>[<b>Gps</b>]</color> probe", LogType.Warning), log);
                }
                // A category switched off writes nothing; a filtered one only the types it lists.
                File.WriteAllText(Path.Combine(folder, "ProbeLogger.json"), "{\"_logConfigs\": [" +
                    "{\"_logCategory\": \"Gps\", \"_enabled\": false}," +
                    "{\"_logCategory\": \"Database\", \"_enableLogFilter\": true, \"_logFilter\": [\"Error\"]}]}");
                // Adds the folder to the Resources search paths, so that loading "ProbeLogger"
                // reads the file written above.
                Resources.SearchPaths.Add(folder);
                var logger = new UniLogDebugger(Resources.Load<UniLoggerSettings>("ProbeLogger"));
                log.Clear();
                logger.Log(UniLogCategory.Gps, "off");
                logger.Log(UniLogCategory.Database, "filtered");
                logger.LogError(UniLogCategory.Database, "passes", null);
                // Gps is disabled, so "off" is dropped. Database lets only Error through, so
                // "filtered" from Log is dropped and only the LogError line remains.
                Assert.Equal(new[] { ("<color=#FFFFFF>[<b>Database</b>]</color> passes", LogType.Error) }, log);
            }
            finally
            {
                Application.logMessageReceived -= collect;
                Resources.SearchPaths.Remove(folder);
                Directory.Delete(folder, true);
            }
        }
    }
}
