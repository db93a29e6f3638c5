/*
 * Boots the game against a running game server and checks the start screens and the behaviour when
 * no server is reachable. The first test runs two games one after the other on the same
 * preferences file, so the name chosen in the first is found by the second. The second test stops
 * the server before the game starts and watches the Unity log for the connection failure.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using Core.Ui;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void FirstStartShowsTheMenuWithTheNamePopupAndASecondStartShowsTheChosenName()
        {
            // A unique temporary file, shared by both games and deleted at the end.
            var prefs = Path.Combine(Path.GetTempPath(), $"prefs-{Guid.NewGuid():N}.json");
            var gameServer = new server::GameServer.Server();
            gameServer.Start(0);
            using (var game = new TestGame(gameServer, prefs))
            {
                // A fresh preferences file opens the name popup, and Choose stays disabled until a
                // name is typed.
                Assert.True(game.ScreenShows("ChooseUserNamePopup(Clone)/_chooseButton [button, disabled]"));
                Assert.Contains("_titleWindow/_playButton [button]", game.Screen());
                game.Do("type _userNameInputField Walker7");
                game.Do("click _chooseButton");
                Assert.True(game.ScreenShows("_userNameText \"Walker7\""));
                Assert.Contains("_userCashText \"500\"", game.Screen());
                Assert.Contains("_currentOnlineText \"1\"", game.Screen());
            }
            using (var again = new TestGame(gameServer, prefs))
            {
                // The second game reads the same file and goes straight to the main menu with the
                // saved name.
                Assert.True(again.ScreenShows("_userNameText \"Walker7\""));
                Assert.IsType<MainMenuUiSceneController>(again.Resolve<UiManager>().CurrentSceneController);
            }
            gameServer.Stop();
            File.Delete(prefs);
        }

        [Fact]
        public void WithNoServerThePlayerKeepsRunningAndLogsTheFailedConnection()
        {
            var gameServer = new server::GameServer.Server();
            gameServer.Start(0);
            // Stopped before the game is created, so the game's connection attempt must fail.
            gameServer.Stop();
            var log = new List<string>();
            Application.LogCallback collect = (message, stack, type) => log.Add(message);
            Application.logMessageReceived += collect;
            try
            {
                using var game = new TestGame(gameServer);
                // Waits up to 5 s for the failure to be logged. After that, the user name text
                // never appears.
                Assert.True(game.RunUntil(() => log.Exists(m => m.Contains("ExceptionOnConnect")), 5f));
                game.Do("wait 1");
                Assert.DoesNotContain("_userNameText", game.Screen());
            }
            finally
            {
                // Removed in finally, so a failed assertion does not leave the handler on the
                // static event.
                Application.logMessageReceived -= collect;
            }
        }
    }
}
