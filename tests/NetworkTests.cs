/*
 * Checks request and event traffic through PhotonService in a booted, logged-in game. LoggedInGame
 * waits until dependency injection is ready and the player is logged in. Each test then sends
 * requests whose callbacks set local variables, which RunUntil polls. The second test stops the
 * server and watches the timeout fire after about ten seconds of game time.
 */
using System;
using Core.Network;
using Core.Network.EventHandlers;
using Core.Network.Messages;
using Core.Player;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.Shop;
using GameCommonLibrary.MessagePackContent.User.Account;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The network layer (PhotonService, RequestBase, the event handlers) of a booted game against
    /// the game server stand-in.
    /// </summary>
    public class NetworkTests
    {
        private static TestGame LoggedInGame()
        {
            var game = new TestGame();
            // && stops before Resolve while the project context is still null, so the injection
            // container is ready before it is used.
            Assert.True(game.RunUntil(() => Zenject.ProjectContext.Instance != null && game.Resolve<PlayerDataContext>().IsLogged));
            return game;
        }

        [Fact]
        public void RepliesAndEventsArriveTypedAndAnErrorCodeReachesTheErrorCallback()
        {
            using var game = LoggedInGame();
            var photon = game.Resolve<PhotonService>();

            ProductInfoContainer? products = null;
            // The reply callback fills the nullable products, which the wait polls.
            photon.SendReliableRequest(new GetProductContainerRequest(reply => products = reply));
            Assert.True(game.RunUntil(() => products != null));
            Assert.NotEmpty(products.Value.ProductInfos);

            // A second login brings the account (event 10) to a registered handler.
            AccountInfo? account = null;
            Assert.True(photon.RegisterEventHandler(new AccountInfoHandler(info => account = info)));
            // Logs in again with the auth id kept in PlayerPrefs, so the server sends the account
            // event to the handler registered above.
            photon.SendReliableRequest(new LoginRequest(PlayerPrefs.GetString("PlayerAuthId")));
            Assert.True(game.RunUntil(() => account != null));

            // Nobody has this session id: the server answers return code 1.
            ErrorCode? error = null;
            var replied = false;
            var timedOut = false;
            // A random session id matches no user.
            photon.SendReliableRequest(new SearchUserRequest(Guid.NewGuid(), info => replied = true)
            {
                ErrorCallback = (code, message) => error = code,
                TimeoutCallback = () => timedOut = true
            });
            Assert.True(game.RunUntil(() => error != null));
            // The error callback receives code 1.
            Assert.Equal(1, (int)error.Value);
            // The reply callback never ran. Waiting 11 s of game time, past the 10 s timeout, must
            // then return false.
            Assert.False(replied);
            // An answered request does not time out as well.
            Assert.False(game.RunUntil(() => timedOut, 11f));
        }

        [Fact]
        public void AnAwaitedRequestWithoutAReplyTimesOutAfterTenSecondsOfGameTime()
        {
            using var game = LoggedInGame();
            var photon = game.Resolve<PhotonService>();
            // The server is stopped and the test waits until the service reports the
            // disconnection, so the request below gets no reply.
            game.Server.Stop();
            Assert.True(game.RunUntil(() => !photon.IsConnected));

            var timedOut = false;
            var replied = false;
            // Time.time is Unity's game time, the clock the test name refers to.
            var sent = Time.time;
            photon.SendReliableRequest(new GetProductContainerRequest(reply => replied = true)
            {
                TimeoutCallback = () => timedOut = true
            });
            // No timeout by 9.5 s, then one within the next second. The elapsed time must fall
            // between 10 and 10.5 s after sending.
            Assert.False(game.RunUntil(() => timedOut, 9.5f));
            Assert.True(game.RunUntil(() => timedOut, 1f));
            Assert.InRange(Time.time - sent, 10f, 10.5f);
            Assert.False(replied);
        }
    }
}
