/*
 * Drives the running game through end-to-end social scenarios: friend requests, party invites,
 * removal votes and the rating list. The game under test is one player, and each Peer is a further
 * client built from the game's own PhotonService, connected to the same server, logged in, named
 * and placed on the map near the game's GPS fix. Tests interact with the game through TestGame
 * text commands ("click", "wait", "gps", "marker") and check results by reading the screen dump,
 * the game's data contexts and the map markers. Two tests use no server at all: they inject events
 * straight into the game's PhotonService with Push.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Core.Data;
using Core.Logging;
using Core.Network;
using Core.Network.EventHandlers;
using Core.Network.Messages;
using Core.Player;
using ExitGames.Client.Photon;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.Account;
using GameCommonLibrary.MessagePackContent.User.Friends;
using GameCommonLibrary.MessagePackContent.User.Party;
using GameCommonLibrary.MessagePackContent.World.WOP;
using MessagePack;
using MessagePack.Resolvers;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests
{
    /// <summary>
    /// Social jobs (J17–J30): the in-process game is the first player; the others are more clients of
    /// the same server, each the project's own PhotonService with its requests and event handlers.
    /// </summary>
    public class SocialJobsTests
    {
        /// <summary>
        /// Path prefix of the player profile popup's clone in the screen dump; screen assertions
        /// join it with a child name.
        /// </summary>
        private const string Profile = "PlayerProfilePopup(Clone)/";

        /// <summary>A second player: its own PhotonService, ticked every frame of the game.</summary>
        private sealed class Peer : MonoBehaviour
        {
            /// <summary>
            /// Created in Join, not by Unity, so it stays null until Join has set it up.
            /// </summary>
            public PhotonService Photon;
            /// <summary>
            /// Filled by the AccountInfoHandler once the server answers the login; Join waits for
            /// it, so Id can be read only after Join returns.
            /// </summary>
            public AccountInfo? Account;
            /// <summary>
            /// Each friend status event is appended, never replaced, so tests read the newest entry
            /// with Last() or search with Any().
            /// </summary>
            public readonly List<FriendInfo> Friends = new List<FriendInfo>();
            /// <summary>
            /// Party member messages such as invites, appended in arrival order.
            /// </summary>
            public readonly List<PartyMemberInfo> Messages = new List<PartyMemberInfo>();
            /// <summary>
            /// The latest roster from a party state event; null until the first one arrives, then
            /// replaced as a whole each time.
            /// </summary>
            public PartyMemberInfo[] Party;

            /// <summary>
            /// Throws if Account has no value, which Join rules out by waiting for the login reply.
            /// </summary>
            public Guid Id => Account.Value.UserId;

            /// <summary>
            /// Brings a new client all the way into the world at the given latitude, blocking until
            /// it has connected and logged in.
            /// </summary>
            public static Peer Join(TestGame game, string name, float latitude)
            {
                // A GameObject is needed so Unity calls Update, which is the only thing that ticks
                // this client's PhotonService.
                var peer = new GameObject("Peer " + name).AddComponent<Peer>();
                // Keeps the peer, and with it the connection, alive through any scene load the
                // game does during a test.
                DontDestroyOnLoad(peer.gameObject);
                // Clears MessagePack's non-public static freeze flag on CompositeResolver through
                // reflection before a second PhotonService is built in the same process as the
                // game's own.
                typeof(CompositeResolver).GetField("isFreezed", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
                // Uses the game's own configuration and logger from its container, so the peer
                // talks to the same server as the game.
                peer.Photon = new PhotonService(game.Resolve<PhotonConfiguration>(), game.Resolve<IUniLogger>());
                // Handlers are registered before Initialize so no event sent right after
                // connecting is missed.
                peer.Photon.RegisterEventHandler(new AccountInfoHandler(a => peer.Account = a));
                peer.Photon.RegisterEventHandler(Handler<FriendInfo>("FriendStatusEventHandler", peer.Friends.Add));
                peer.Photon.RegisterEventHandler(Handler<PartyMemberInfo>("SendPartyMemberHandler", peer.Messages.Add));
                // Keeps only the member array of each roster container.
                peer.Photon.RegisterEventHandler(Handler<PartyMemberInfoContainer>("UpdatePartyStateHandler", p => peer.Party = p.PartyMembers));
                ((IInitializable)peer.Photon).Initialize();
                // Initialize starts the connection; the peer's Update ticks it until IsConnected
                // turns true or RunUntil gives up.
                Assert.True(game.RunUntil(() => peer.Photon.IsConnected));
                // A fresh GUID in the login name gives every run a new account, so no friends or
                // party carry over between tests.
                peer.Send(new LoginRequest("peer-" + Guid.NewGuid()));
                // Further requests need a logged-in account, so the login reply is awaited before
                // anything else is sent.
                Assert.True(game.RunUntil(() => peer.Account.HasValue));
                // The three remaining requests are sent without waiting. The longitude 37.61
                // matches the game's own GPS fix, and a latitude such as 55.7501 puts the peer a
                // few metres north, close enough to show up as a map marker.
                peer.Send(new ChangeUserNameRequest(name, null));
                peer.Send(new WorldEnter(null));
                peer.Send(new MoveRequest(new WorldPosition(latitude, 37.61f)));
                return peer;
            }

            // These handlers are internal to the game.
            private static IEventHandler Handler<T>(string name, Action<T> callback) => (IEventHandler)Activator.CreateInstance(
                typeof(PhotonService).Assembly.GetType("Core.Network.EventHandlers." + name), callback);

            /// <summary>
            /// Every peer request uses the reliable channel.
            /// </summary>
            public void Send<T>(T request) where T : IRequest => Photon.SendReliableRequest(request);

            /// <summary>
            /// True only once a roster has arrived and it lists the given session with status
            /// InParty; pending statuses do not count.
            /// </summary>
            public bool InPartyWith(Guid id) => Party != null && Party.Any(m => m.SessionId == id && m.StatusInfo == PartyMemberStatus.InParty);

            /// <summary>
            /// Each frame of the game ticks this peer's service, so its events are handled while
            /// the game runs or waits.
            /// </summary>
            private void Update() => ((ITickable)Photon).Tick();
        }

        /// <summary>Boots the game, chooses name and class, and enters the world at the given place.</summary>
        private static TestGame Enter(string name = "Alice7")
        {
            // Every test gets a new game, which is disposed by its using declaration.
            var game = new TestGame();
            game.ChooseNameAndClass(name);
            // The GPS fix 55.75 37.61 places the player in the world; the social button appearing
            // is the sign that the play window is up.
            Tap(game, "_playButton");
            game.Do("gps 55.75 37.61");
            Assert.True(game.ScreenShows("_playWindow/_socialButton [button]"));
            return game;
        }

        /// <summary>A tap, with frames around it as a person leaves them (popups wire their buttons in Start).</summary>
        private static void Tap(TestGame game, string path)
        {
            // Frames before the click give a newly opened popup its Start, where it wires its
            // buttons; frames after it let the click's result reach the screen.
            game.Do("wait 0.1");
            game.Do("click " + path);
            game.Do("wait 0.2");
        }

        /// <summary>
        /// The player's own session id, the id peers use when they add or invite this player.
        /// </summary>
        private static Guid Me(TestGame game) => game.Resolve<PlayerDataContext>().SessionGuid;

        private static PartyDataContext Party(TestGame game) => game.Resolve<PlayerDataContext>().PartyContext;

        /// <summary>Taps the map marker of the given kind (the one other player there).</summary>
        private static void TapMarker(TestGame game, string kind)
        {
            // Waits for the marker to appear, since the peer's move request is sent without
            // waiting for an answer. Its index in the marker array then goes to the "marker"
            // command; the first marker with that texture is chosen, which is the peer's when only
            // one other player is present.
            Assert.True(game.RunUntil(() => OnlineMaps.instance.markers.Any(m => m.texture.name == kind)));
            game.Do("marker " + Array.FindIndex(OnlineMaps.instance.markers, m => m.texture.name == kind));
            game.Do("wait 0.2");
        }

        /// <summary>
        /// Plays the part of the server: calls the game's PhotonService listener with an event
        /// whose ServerData parameter holds the MessagePack bytes of the data, so the game's
        /// handlers run as if the event had arrived over the network.
        /// </summary>
        private static void Push<T>(TestGame game, EventCode code, T data) =>
            ((IPhotonPeerListener)game.Resolve<PhotonService>()).OnEvent(new EventData
            {
                Code = (byte)code,
                Parameters = { [(byte)ParameterCode.ServerData] = MessagePackSerializer.Serialize(data) }
            });

        /// <summary>
        /// Bob stands next to the player, is reached through his map marker, and gets a friend
        /// request whose approval shows a notice that closes itself.
        /// </summary>
        [Fact]
        public void J17_J19_J23_ProfileFromAMarkerSendsARequestWhoseApprovalShowsANotice()
        {
            using var game = Enter();
            var bob = Peer.Join(game, "Bobby", 55.7501f);
            TapMarker(game, "UserMarker");
            Assert.True(game.ScreenShows(Profile + "_nameText \"Bobby\""));
            Assert.Contains(Profile + "_statusText \"Stranger\"", game.Screen());
            Assert.Contains(Profile + "_partyButton/_buttonText \"Add to party\"", game.Screen());
            Assert.Contains(Profile + "_addRemoveButtonText \"Add friend\"", game.Screen());

            // The request disables the button and shows "On approval" locally; Bob then receives
            // it as Unconfirmed with the sender's name.
            Tap(game, "_friendButton");
            Assert.Contains(Profile + "_addRemoveButtonText \"On approval\"", game.Screen());
            Assert.Contains(Profile + "_friendButton [button, disabled]", game.Screen());
            Assert.True(game.RunUntil(() => bob.Friends.Any(f => f.Status == FriendStatus.Unconfirmed && f.FriendName == "Alice7")));

            // Bob's first friend entry is the incoming request, so its AccountId is the game
            // player's.
            bob.Send(new ApproveFriendRequest(bob.Friends[0].AccountId));
            Assert.True(game.ScreenShows("_messageText \"<size=40><b>Bobby</b></size>\nYour friend request approved.\""));
            Assert.Contains(Profile + "_statusText \"Friend\"", game.Screen());
            Assert.Contains(Profile + "_addRemoveButtonText \"Remove friend\"", game.Screen());
            // After approval the peer's marker switches its texture to the friend marker.
            Assert.True(game.RunUntil(() => OnlineMaps.instance.markers.Any(m => m.texture.name == "FriendMarker")));
            // The notice closes itself after four and a half seconds.
            game.Do("wait 3.5");
            Assert.Contains("Your friend request approved.", game.Screen());
            game.Do("wait 1.2");
            Assert.DoesNotContain("Your friend request approved.", game.Screen());
        }

        [Fact]
        public void J18_J20_J22_RequestsTabApprovesAndTheFriendsTabShowsLocationOpensTheProfileAndRemoves()
        {
            // Bob asks first, so the request shows in the player's requests tab.
            using var game = Enter();
            var bob = Peer.Join(game, "Bobby", 55.7501f);
            bob.Send(new AddFriendRequest(Me(game)));
            Tap(game, "_socialButton");
            Tap(game, "_requestsTab");
            const string row = "_friendItemPrefab(Clone)/";
            Assert.True(game.ScreenShows(row + "_nameText \"Bobby\""));
            // The location is the peer's position rounded to one decimal: 55.7501 and 37.61 become
            // "N55.7 E37.6".
            Assert.True(game.ScreenShows(row + "_locationText \"Sector N55.7 E37.6\""));
            Assert.Contains(row + "_statusText \"Online\"", game.Screen());

            // Answering No to the confirmation leaves the request.
            Tap(game, "_showPlayerInfoButton");
            Assert.True(game.ScreenShows("_messageText \"Add this player to friends?\""));
            // Declining the confirmation must leave the friend entry Unconfirmed in the player's
            // data.
            Tap(game, "_declineButton");
            game.Do("wait 0.5");
            Assert.Equal(FriendStatus.Unconfirmed, game.Resolve<PlayerDataContext>().Friends[bob.Id].Status);
            Tap(game, "_showPlayerInfoButton");
            // Accepting drops the row from the requests tab, and Bob receives the Approval status.
            Tap(game, "_acceptButton");
            Assert.True(game.RunUntil(() => !game.Screen().Contains(row + "_nameText")));
            Assert.True(game.RunUntil(() => bob.Friends.Any(f => f.Status == FriendStatus.Approval)));

            Tap(game, "_friendsTab");
            Assert.True(game.ScreenShows(row + "_locationText \"Sector N55.7 E37.6\""));
            // Switching to the friends tab turns the requests toggle off.
            Assert.Contains("_requestsTab [toggle, off]", game.Screen());
            Tap(game, "_showPlayerInfoButton");
            Assert.True(game.ScreenShows(Profile + "_statusText \"Friend\""));
            Assert.Contains(Profile + "_nameText \"Bobby\"", game.Screen());
            Tap(game, "" + Profile + "_closeButton");

            // Removing a friend empties the player's friend list and sends Bob a Revoked status,
            // which he receives last.
            Tap(game, "_removeButton");
            Assert.True(game.ScreenShows("_messageText \"Are you sure to remove this friend?\""));
            Tap(game, "_acceptButton");
            Assert.True(game.RunUntil(() => !game.Screen().Contains(row + "_nameText")));
            Assert.Empty(game.Resolve<PlayerDataContext>().Friends);
            Assert.True(game.RunUntil(() => bob.Friends.Last().Status == FriendStatus.Revoked));
        }

        [Fact]
        public void J22_ConfirmingARemovalRemovesTheFriendAskedAboutThoughTheListChangedMeanwhile()
        {
            // Two friends are approved so that the friends list has two rows. Carol's row is
            // chosen for removal, and Carol then ends the friendship herself before the question
            // is answered.
            using var game = Enter();
            var player = game.Resolve<PlayerDataContext>();
            var carol = Peer.Join(game, "Carol", 55.7502f);
            var bob = Peer.Join(game, "Bobby", 55.7501f);
            carol.Send(new AddFriendRequest(Me(game)));
            // Each request is awaited before the next, so both entries exist before approving.
            Assert.True(game.RunUntil(() => player.Friends.ContainsKey(carol.Id)));
            bob.Send(new AddFriendRequest(Me(game)));
            Assert.True(game.RunUntil(() => player.Friends.ContainsKey(bob.Id)));
            player.ApproveFriend(carol.Id);
            player.ApproveFriend(bob.Id);
            Assert.True(game.RunUntil(() => player.Friends.Values.All(f => f.IsFriend)));
            Tap(game, "_socialButton");
            Assert.True(game.ScreenShows("_nameText \"Carol\""));
            // Collects the name rows in screen order so Carol's position can be found; the "#"
            // suffix on the remove button path is 1-based, hence the +1.
            var names = game.Screen().Split('\n').Where(l => l.Contains("_friendItemPrefab(Clone)/_nameText")).ToList();
            Tap(game, "_removeButton#" + (names.FindIndex(l => l.Contains("Carol")) + 1));
            // Carol ends it while the question is open; her row then shows Bobby.
            carol.Send(new RemoveFriendRequest(player.Account.UserId));
            Assert.True(game.RunUntil(() => !player.Friends.ContainsKey(carol.Id)));
            // The confirmation now answers for Carol, who is already gone, and Bobby must still be
            // a friend afterwards.
            Tap(game, "_acceptButton");
            game.Do("wait 1");
            Assert.True(player.Friends.ContainsKey(bob.Id));
        }

        [Fact]
        public void J23_ANoticeClosedByATapLeavesNoPendingCloseForTheNextNotice()
        {
            // Runs without entering the world: the notice comes from an event pushed straight into
            // the game.
            using var game = new TestGame();
            Assert.True(game.ScreenShows("_chooseButton"));
            Push(game, EventCode.UpdateFriendStatus, new FriendInfo(Guid.NewGuid(), null, FriendStatus.Approval, "Zed"));
            Assert.True(game.ScreenShows("<b>Zed</b>"));
            // Closing the first notice by a tap must not leave its timed close pending.
            Tap(game, "_messageButton");
            Assert.DoesNotContain("<b>Zed</b>", game.Screen());
            // Two seconds after the first notice, the second one is pushed; three more seconds
            // bring the first notice past its 4.5 seconds while the second has been up for only
            // three.
            game.Do("wait 2");
            Push(game, EventCode.UpdateFriendStatus, new FriendInfo(Guid.NewGuid(), null, FriendStatus.Approval, "Yan"));
            // Past the first notice's four and a half seconds, the second is still shown.
            game.Do("wait 3");
            Assert.Contains("<b>Yan</b>", game.Screen());
        }

        [Fact]
        public void J21_DecliningARequestAsksFirstAndEndsItOnBothSides()
        {
            // Removing from the requests tab asks first; declining the question keeps Bobby's row.
            using var game = Enter();
            var bob = Peer.Join(game, "Bobby", 55.7501f);
            bob.Send(new AddFriendRequest(Me(game)));
            Tap(game, "_socialButton");
            Tap(game, "_requestsTab");
            Assert.True(game.ScreenShows("_nameText \"Bobby\""), game.Screen());
            Tap(game, "_removeButton");
            Assert.True(game.ScreenShows("_messageText \"Remove invitation from this player?\""));
            Tap(game, "_declineButton");
            game.Do("wait 0.5");
            Assert.Contains("_nameText \"Bobby\"", game.Screen());
            Tap(game, "_removeButton");
            // Accepting ends the request: the row goes, Bob gets Revoked and the player's friend
            // list is empty.
            Tap(game, "_acceptButton");
            Assert.True(game.RunUntil(() => !game.Screen().Contains("_nameText \"Bobby\"")));
            Assert.True(game.RunUntil(() => bob.Friends.Last().Status == FriendStatus.Revoked));
            Assert.Empty(game.Resolve<PlayerDataContext>().Friends);
        }

        [Fact]
        public void J24_J25_J29_J26_InviteAcceptedFillsPartyViewsAndMarkersThenRemovingEmptiesThem()
        {
            // The player invites Bob from his profile; Bob accepts, and removing him later empties
            // everything again.
            using var game = Enter();
            var bob = Peer.Join(game, "Bobby", 55.7501f);
            TapMarker(game, "UserMarker");
            Assert.True(game.ScreenShows(Profile + "_partyButton/_buttonText \"Add to party\""));
            Tap(game, "" + Profile + "_partyButton");
            Assert.Contains(Profile + "_partyButton/_buttonText \"Waiting...\"", game.Screen());
            // While Bob has not answered, he is awaiting approval and not yet a member.
            Assert.True(game.RunUntil(() => bob.Messages.Any(m => m.StatusInfo == PartyMemberStatus.AwaitingApproval && m.Name == "Alice7")));
            Assert.False(Party(game).IsPartyMember(bob.Id));

            // Bob accepts the pending invite.
            bob.Send(new JoinToPartyRequest(true, null));
            Assert.True(game.ScreenShows(Profile + "_partyButton/_buttonText \"Remove from party\""));
            Assert.True(Party(game).InParty);
            Assert.True(Party(game).IsPartyMember(bob.Id));
            // Both sides must see the party: the game through its data context and markers, Bob
            // through his roster.
            Assert.True(game.RunUntil(() => bob.InPartyWith(Me(game))));
            Assert.Contains(OnlineMaps.instance.markers, m => m.texture.name == "PartyMemberMarker");
            Tap(game, "" + Profile + "_closeButton");
            Tap(game, "_playWindow/_partyButton");
            // The party popup lists Bob in the first slot, and that slot's empty view is gone.
            Assert.True(game.ScreenShows("_partyMembersList[0]/_playerInfoView/_nameText \"Bobby\""));
            Assert.DoesNotContain("_partyMembersList[0]/_emptyView", game.Screen());
            Tap(game, "PartyPopup/_backButton");

            // J26: with two in the party nobody else votes, so the member goes at once.
            TapMarker(game, "PartyMemberMarker");
            Assert.True(game.ScreenShows(Profile + "_partyButton/_buttonText \"Remove from party\""));
            Tap(game, "" + Profile + "_partyButton");
            Assert.True(game.ScreenShows(Profile + "_partyButton/_buttonText \"Add to party\""));
            Assert.False(Party(game).InParty);
            Assert.Contains(OnlineMaps.instance.markers, m => m.texture.name == "UserMarker");
            Assert.DoesNotContain(OnlineMaps.instance.markers, m => m.texture.name == "PartyMemberMarker");
            // Bob's roster becomes an empty array, not null, once the party ends.
            Assert.True(game.RunUntil(() => bob.Party.Length == 0));
        }

        [Fact]
        public void J25_J28_AnInviteLeftToTimeOutDeclinesAndLeavingEmptiesThePartyView()
        {
            // Bob invites the player, and the invite is first left unanswered.
            using var game = Enter();
            var bob = Peer.Join(game, "Bobby", 55.7501f);
            bob.Send(new AddToPartyRequest(Me(game), null));
            Assert.True(game.ScreenShows("PartyVotePopup(Clone)/_messageText \"Player Bobby invite you to party\""));
            // Waits past the vote popup's time; the popup closes and the invite counts as declined
            // on both sides.
            game.Do("wait 10.5");
            Assert.DoesNotContain("PartyVotePopup", game.Screen());
            Assert.True(game.RunUntil(() => bob.Party != null && bob.Party.Length == 0));
            Assert.False(Party(game).InParty);

            // A second invite is accepted, and leaving from the party popup then empties the view.
            bob.Send(new AddToPartyRequest(Me(game), null));
            Assert.True(game.ScreenShows("PartyVotePopup"));
            Tap(game, "_yesButton");
            Assert.True(game.RunUntil(() => Party(game).IsPartyMember(bob.Id)));
            Tap(game, "_playWindow/_partyButton");
            Assert.True(game.ScreenShows("_partyMembersList[0]/_playerInfoView/_nameText \"Bobby\""));
            Tap(game, "_leaveParty");
            Assert.True(game.RunUntil(() => !game.Screen().Contains("_nameText \"Bobby\"")));
            Assert.False(Party(game).InParty);
            // Bob's roster empties once the player has left.
            Assert.True(game.RunUntil(() => bob.Party.Length == 0));
        }

        [Fact]
        public void J27_TheOthersVoteOnARemovalATimedOutVoteKeepsTheMemberAYesRemovesThem()
        {
            // Three players make a party, so removing one needs the vote of the remaining one.
            using var game = Enter();
            var bob = Peer.Join(game, "Bobby", 55.7501f);
            var carol = Peer.Join(game, "Carol", 55.7502f);
            bob.Send(new AddToPartyRequest(Me(game), null));
            Assert.True(game.ScreenShows("PartyVotePopup"));
            Tap(game, "_yesButton");
            // In a party, another player's profile still offers the invite.
            Assert.True(game.RunUntil(() => Party(game).InParty));
            // With Bob in the party his marker is a party member marker, so the only user marker
            // left is Carol's.
            TapMarker(game, "UserMarker");
            Assert.True(game.ScreenShows(Profile + "_nameText \"Carol\""));
            Assert.Contains(Profile + "_partyButton/_buttonText \"Add to party\"", game.Screen());
            Tap(game, Profile + "_partyButton");
            // Carol receives exactly one party message, the invite, before she accepts it.
            Assert.True(game.RunUntil(() => carol.Messages.Count == 1));
            carol.Send(new JoinToPartyRequest(true, null));
            Assert.True(game.RunUntil(() => Party(game).IsPartyMember(carol.Id) && Party(game).IsPartyMember(bob.Id)));

            // Bob asks to remove Carol, so the player is asked to vote; meanwhile Carol is
            // AwaitingVote and not counted as a member.
            bob.Send(new RemoveFromPartyRequest(carol.Id));
            Assert.True(game.ScreenShows("_messageText \"Vote for remove Carol from party\""));
            Assert.True(game.RunUntil(() => Party(game).PartyMembers.Value[carol.Id].StatusInfo == PartyMemberStatus.AwaitingVote));
            Assert.False(Party(game).IsPartyMember(carol.Id));
            // A vote left to time out keeps Carol in the party.
            game.Do("wait 10.5");
            Assert.DoesNotContain("PartyVotePopup", game.Screen());
            Assert.True(game.RunUntil(() => Party(game).IsPartyMember(carol.Id)));

            // The second removal is voted Yes, and Carol leaves the roster; Bob stays.
            bob.Send(new RemoveFromPartyRequest(carol.Id));
            Assert.True(game.ScreenShows("PartyVotePopup"));
            Tap(game, "_yesButton");
            Assert.True(game.RunUntil(() => !Party(game).PartyMembers.Value.ContainsKey(carol.Id)));
            Assert.True(Party(game).IsPartyMember(bob.Id));
            Assert.True(game.RunUntil(() => carol.Party.Length == 0));
        }

        [Fact]
        public void J30_RatingListsTheTopWithInfoAndProfileButtons()
        {
            // A second account must exist for the rating to list more than one player.
            using var game = Enter();
            Peer.Join(game, "Bobby", 55.7501f);
            Tap(game, "_ratingButton");
            // Waits for the second rating row to be built before reading the rows.
            Assert.True(game.ScreenShows("_ratingItemPrefab(Clone)/_rankText \"#2\""));
            // Rows hold every rating field line in screen order; index 0 belongs to the first
            // item, which names the player.
            var rows = game.Screen().Split('\n').Where(l => l.Contains("_ratingItemPrefab(Clone)/_")).ToList();
            Assert.Contains("_nameText \"Alice7\"", rows[0]);
            Assert.Contains("_rankText \"#1\"", rows[1]);
            Assert.Contains("_nameText \"Bobby\"", rows[4]);
            // The "#2" suffix targets the second row's buttons, which belong to Bobby.
            Tap(game, "_showInfoButton#2");
            Assert.Contains("_profileUserNameText \"Bobby\"", game.Screen());
            Assert.Contains("_profileUserRateText \"0\"", game.Screen());
            Tap(game, "_showPlayerProfileButton#2");
            Assert.True(game.ScreenShows(Profile + "_nameText \"Bobby\""));
            Assert.Contains(Profile + "_ratingText \"2\"", game.Screen());
        }

        [Fact]
        public void FriendStatusesKeepPendingAndApprovedEntriesAndDropRevokedAndNone()
        {
            // Runs without the world: each status is pushed for the same friend id, replacing the
            // entry or dropping it.
            using var game = new TestGame();
            Assert.True(game.ScreenShows("_chooseButton"));
            var friends = game.Resolve<PlayerDataContext>().Friends;
            var other = Guid.NewGuid();
            // Pending and approved statuses keep an entry and only Approval makes it a friend;
            // Revoked and None remove it. The last pushed status is None, so the list ends empty.
            foreach (var (status, kept) in new[] {
                (FriendStatus.AwaitingApproval, true), (FriendStatus.Revoked, false), (FriendStatus.Unconfirmed, true),
                (FriendStatus.Approval, true), (FriendStatus.None, false) })
            {
                Push(game, EventCode.UpdateFriendStatus, new FriendInfo(other, null, status, "Zed"));
                Assert.Equal(kept, friends.ContainsKey(other));
                if (kept)
                    Assert.Equal(status == FriendStatus.Approval, friends[other].IsFriend);
            }
            Assert.Empty(friends);
        }

        [Fact]
        public void PartyRosterDropsStatusNoneAndOnlyInPartyMembersCount()
        {
            // Pushes whole rosters straight into the game and checks how the party context reads
            // them.
            using var game = new TestGame();
            Assert.True(game.ScreenShows("_chooseButton"));
            var party = Party(game);
            var me = Me(game);
            var other = Guid.NewGuid();
            // Local helpers build a member with a given status and push a roster of such members.
            PartyMemberInfo Member(Guid id, PartyMemberStatus status) => new PartyMemberInfo(id, "M", new PartyMemberStatusInfo(status));
            void Roster(params PartyMemberInfo[] members) => Push(game, EventCode.UpdatePartyState, new PartyMemberInfoContainer(members));

            // A member with status None is dropped from the roster, so the player is alone and not
            // in a party.
            Roster(Member(me, PartyMemberStatus.InParty), Member(other, PartyMemberStatus.None));
            Assert.False(party.PartyMembers.Value.ContainsKey(other));
            Assert.False(party.InParty);
            // An Unconfirmed member is kept and puts the player in a party, but does not count as
            // a member.
            Roster(Member(me, PartyMemberStatus.InParty), Member(other, PartyMemberStatus.Unconfirmed));
            Assert.True(party.InParty);
            Assert.False(party.IsPartyMember(other));
            Roster(Member(me, PartyMemberStatus.InParty), Member(other, PartyMemberStatus.InParty));
            Assert.True(party.IsPartyMember(other));
            Assert.True(party.IsPartyMember(me));
            // Alone in the roster is not in a party.
            Roster(Member(me, PartyMemberStatus.InParty));
            Assert.False(party.InParty);
            // An empty roster clears the other member.
            Roster();
            Assert.False(party.IsPartyMember(other));
        }
    }
}
