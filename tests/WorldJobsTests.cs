/*
 * Tests drive the booted game from the title screen into the world with typed player commands
 * (gps, click, wait, compass). They then check map markers, popups, world objects, the inventory
 * and the requests sent. Start boots a TestGame and waits for Play, and Enter also sets a GPS fix
 * and waits until the server's objects are on the map. Push hands a hand-built server event
 * straight to the game's PhotonService, so a test can stage objects the server would not send.
 * Each test disposes its TestGame through using, and Markers reads the map singleton, so it is
 * only meaningful while that game is running.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Core.GPS;
using Core.Inventory;
using Core.Network;
using Core.Player;
using ExitGames.Client.Photon;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.World.Damage;
using GameCommonLibrary.MessagePackContent.World.Health;
using GameCommonLibrary.MessagePackContent.World.SOI;
using GameCommonLibrary.MessagePackContent.World.WOI;
using GameCommonLibrary.MessagePackContent.World.WOP;
using MessagePack;
using World;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The world and map jobs (J11-J16, J54) and the batching of own damage (J42) from the player: GPS, the title's Play, map markers.
    /// </summary>
    public class WorldJobsTests
    {
        /// <summary>
        /// Metres in one degree of latitude, and of longitude at the equator; Near scales the
        /// longitude figure by the cosine of the latitude.
        /// </summary>
        private const double MetresPerDegree = 111320;

        /// <summary>
        /// Read afresh from the map singleton on every access, so it reflects markers added or
        /// removed since the last read.
        /// </summary>
        private static OnlineMapsMarker[] Markers => OnlineMaps.instance.markers;

        /// <summary>
        /// Takes the first marker with that texture and throws if none exists, which fails the
        /// calling test.
        /// </summary>
        private static OnlineMapsMarker Marker(string texture) => Markers.First(m => m.texture.name == texture);

        /// <summary>
        /// Boots a fresh game against its own server and returns once the title's Play button is on
        /// screen and half a second more has run.
        /// </summary>
        private static TestGame Start()
        {
            var game = new TestGame();
            Assert.True(game.ScreenShows("_titleWindow/_playButton [button]"));
            game.Do("wait 0.5");
            return game;
        }

        /// <summary>Enters the world at the position and waits for the objects around it.</summary>
        private static TestGame Enter(float latitude, float longitude)
        {
            var game = Start();
            // The fix is set before Play, so entering does not stop at the enable-GPS popup that
            // J11 exercises.
            game.Do(Gps(latitude, longitude));
            game.Do("click _titleWindow/_playButton");
            // A medical marker is taken as the sign that the world objects from the server have
            // arrived; the back button shows the play window is up.
            Assert.True(game.RunUntil(() => game.Screen().Contains("_playWindow/_backButton")
                                            && Markers.Any(m => m.texture.name == "MedicalMarker")));
            return game;
        }

        /// <summary>
        /// Invariant culture keeps a dot as the decimal separator on any machine, e.g. 52.52 and
        /// 13.4 give "gps 52.52 13.4".
        /// </summary>
        private static string Gps(double latitude, double longitude) =>
            string.Format(CultureInfo.InvariantCulture, "gps {0} {1}", latitude, longitude);

        /// <summary>The GPS command for a point the given metres north and east of a marker.</summary>
        private static string Near(OnlineMapsMarker marker, double north, double east)
        {
            marker.GetPosition(out var lon, out var lat);
            // A degree of longitude shrinks with the cosine of latitude: at 52.52° cos ≈ 0.6085,
            // so one degree east is about 67,740 m. Going 450 m north adds 450 / 111320 ≈ 0.00404°
            // of latitude.
            return Gps(lat + north / MetresPerDegree, lon + east / (MetresPerDegree * Math.Cos(lat * Math.PI / 180)));
        }

        /// <summary>
        /// Builds the event as the Photon client delivers it, with an LZ4 MessagePack payload under
        /// the ServerData parameter. It calls the service's OnEvent through the listener interface,
        /// so the game handles it as a server event. Asserts after a Push run no frames, so they
        /// rely on it being handled within that call.
        /// </summary>
        private static void Push<T>(TestGame game, EventCode code, T data)
        {
            var eventData = new EventData { Code = (byte) code };
            eventData.Parameters[(byte) ParameterCode.ServerData] = LZ4MessagePackSerializer.Serialize(data);
            ((IPhotonPeerListener) game.Resolve<PhotonService>()).OnEvent(eventData);
        }

        [Fact]
        public void J11_J12_EnterWaitsForTheGpsShowsTheMarkersAndLeavingTakesThemOff()
        {
            using var game = Start();
            var world = game.Resolve<WorldDataContext>();
            game.Do("gps off");
            game.Do("click _titleWindow/_playButton");
            // With GPS off, Play shows the popup; after three more seconds it is still up and the
            // player is still not in the world.
            Assert.True(game.ScreenShows("EnterGameWorldPopup(Clone)/_messageText \"Please enable GPS on your device\""));
            game.Do("wait 3");
            Assert.Contains("Please enable GPS on your device", game.Screen());
            Assert.False(world.InWorld);

            game.Do("gps 52.52 13.4");
            Assert.True(game.RunUntil(() => world.InWorld && game.Screen().Contains("_playWindow/_backButton [button]")
                                                          && Markers.Any(m => m.texture.name == "MedicalMarker")));
            Assert.DoesNotContain("EnterGameWorldPopup", game.Screen());
            // The player's marker is the first in the list, and map positions are (longitude,
            // latitude) as x and y.
            Assert.Equal("PlayerMarker", Markers[0].texture.name);
            Assert.Equal(new UnityEngine.Vector2(13.4f, 52.52f), Markers[0].position);
            Assert.Contains(Markers, m => m.texture.name == "ZombieMarker");

            game.Do("click _backButton");
            // Leaving clears every marker and every world object.
            Assert.True(game.RunUntil(() => !world.InWorld && game.Screen().Contains("_titleWindow/_playButton [button]")));
            Assert.Empty(Markers);
            Assert.Empty(game.Resolve<WorldObjectManager>().WorldObjects);

            // Entering again shows the player and each object once.
            game.Do("click _titleWindow/_playButton");
            Assert.True(game.RunUntil(() => Markers.Any(m => m.texture.name == "MedicalMarker"), 10f));
            game.Do("wait 1");
            Assert.Single(Markers, m => m.texture.name == "PlayerMarker");
            Assert.Single(Markers, m => m.texture.name == "MedicalMarker");
            // One marker per object plus the player's, so nothing from the first visit remains
            // duplicated.
            Assert.Equal(game.Resolve<WorldObjectManager>().WorldObjects.Count + 1, Markers.Length);
        }

        [Fact]
        public void J13_MovingLetsObjectsLeaveAndEnterTheViewAndTheMapFollowsPositionAndHeading()
        {
            using var game = Start();
            var location = game.Resolve<LocationDataContext>();
            // Outside the world a new position is not taken up (nor sent).
            game.Do("gps 10 10");
            game.Do("wait 1");
            // The location stays at its default value, since the fix arrived before entering.
            Assert.Equal(new WorldPosition(), location.Location);

            game.Do("gps 52.52 13.4");
            game.Do("click _titleWindow/_playButton");
            var objects = game.Resolve<WorldObjectManager>().WorldObjects;
            Assert.True(game.RunUntil(() => objects.Values.Any(o => o.ItemId.ItemType == ItemType.Medical)));
            // Keys of the objects seen at the first position, used to tell when all of them have
            // left.
            var first = objects.Keys.ToList();

            // 1.5 km north: the first place's objects leave the view (62), new ones enter (60).
            game.Do("gps 52.5335 13.4");
            Assert.True(game.RunUntil(() => !objects.Keys.Intersect(first).Any()
                                            && objects.Values.Any(o => o.ItemId.ItemType == ItemType.Medical)));
            Assert.Equal(objects.Count + 1, Markers.Length);
            // 0.01° of latitude is about 1.1 km, so every marker, the player's included, sits near
            // the new position.
            Assert.All(Markers, m => Assert.True(Math.Abs(m.position.y - 52.5335f) < 0.01f));
            Assert.Equal(new UnityEngine.Vector2(13.4f, 52.5335f), OnlineMaps.instance.position);
            Assert.Equal(new UnityEngine.Vector2(13.4f, 52.5335f), Marker("PlayerMarker").position);

            game.Do("compass 90");
            game.Do("wait 0.5");
            // The heading is stored as a fraction of a full turn: 90° gives 90 / 360 = 0.25, the
            // same value the player's marker takes as its rotation.
            Assert.Equal(0.25f, location.Compass);
            Assert.Equal(0.25f, Marker("PlayerMarker").rotation);
            // A turn within the 8-degree threshold keeps the heading.
            game.Do("compass 95");
            game.Do("wait 0.5");
            Assert.Equal(0.25f, location.Compass);

            // With emulation switched on in the asset, the emulated heading and position stay put.
            var gps = game.Resolve<ILocationService>().GpsSettings;
            ((UniRx.BoolReactiveProperty) gps.EmulateCoordinate).Value = true;
            gps.EmulateCompass.Value = 180;
            game.Do("gps 52.52 13.4");
            game.Do("wait 0.5");
            // The emulated heading of 180° gives 180 / 360 = 0.5, and the position stays at the
            // settings' coordinate instead of the typed fix.
            Assert.Equal(0.5f, location.Compass);
            Assert.Equal(new WorldPosition(50.2629814147949f, 28.6628189086914f), location.Location);
        }

        [Fact]
        public void J14_MarkerTexturesFollowTheObjectTypeAndMarkersFollowMoves()
        {
            using var game = Enter(52.52f, 13.4f);
            // Distinct keeps first occurrences in order, so this also checks the order in which
            // each marker type first appears, the player first.
            Assert.Equal(new[] { "PlayerMarker", "MedicalMarker", "FoodMarker", "AmmoPackMarker", "WeaponMarker", "ZombieMarker", "AnimalMarker" },
                Markers.Select(m => m.texture.name).Distinct());

            var other = Guid.NewGuid();
            var coin = Guid.NewGuid();
            var count = Markers.Length;
            Push(game, EventCode.WorldObjectEnter, new WorldObjectInfoContainer(new[]
            {
                new WorldObjectInfo(new SessionObjectInfo(other, new ItemId(ItemType.User, 1)), new WorldPosition(52.5201f, 13.4001f), new HealthInfo(100), null),
                new WorldObjectInfo(new SessionObjectInfo(coin, new ItemId(ItemType.Money, 0)), new WorldPosition(52.5202f, 13.4002f), new HealthInfo(1), null),
            }));
            // New objects append their markers at the end. A user gets UserMarker, and money,
            // which has no texture of its own, gets DefaultMarker.
            Assert.Equal(count + 2, Markers.Length);
            Assert.Equal("UserMarker", Markers[count].texture.name);
            Assert.Equal("DefaultMarker", Markers[count + 1].texture.name);

            Push(game, EventCode.WorldObjectMove, new WorldObjectInfoContainer(new[]
            {
                new WorldObjectInfo(new SessionObjectInfo(other, new ItemId(ItemType.User, 1)), new WorldPosition(52.5203f, 13.4003f), new HealthInfo(100), null),
            }));
            // The move updates the marker already held for that object in place, at the same
            // index.
            Assert.Equal(new UnityEngine.Vector2(13.4003f, 52.5203f), Markers[count].position);
        }

        [Fact]
        public void J15_AZombieWithinHalfAKilometreOpensItsPreviewAndFartherTapsAreIgnored()
        {
            using var game = Enter(52.52f, 13.4f);
            var zombie = Marker("ZombieMarker");
            zombie.Click();
            game.Do("wait 0.5");
            Assert.True(game.ScreenShows("EnemyPreviewPopup(Clone)/_enemyNameText \"Walker zombie\""));
            var screen = game.Screen();
            Assert.Contains("_difficultyText \"Easy\"", screen);
            Assert.Contains("_enemyHealth \"100\"", screen);
            Assert.Contains("_descriptionText \"A slow, shambling corpse.", screen);
            game.Do("click EnemyPreviewPopup/_closeButton");
            Assert.True(game.RunUntil(() => !game.Screen().Contains("EnemyPreviewPopup")));

            // About 550 m north and 5 m east of the zombie, past the 500 m limit, so the tap opens
            // nothing.
            game.Do(Near(zombie, 550, 5));
            game.Do("wait 0.5");
            zombie.Click();
            game.Do("wait 0.5");
            Assert.DoesNotContain("EnemyPreviewPopup", game.Screen());

            // About 450 m away, inside the limit, so the same tap opens the preview again.
            game.Do(Near(zombie, 450, 5));
            game.Do("wait 0.5");
            zombie.Click();
            Assert.True(game.ScreenShows("EnemyPreviewPopup(Clone)/_enemyNameText \"Walker zombie\""));
        }

        [Fact]
        public void J16_AnItemIsCollectedWithin20MetresAndFartherAwayThePlayerIsToldToWalkCloser()
        {
            using var game = Enter(52.52f, 13.4f);
            var inventory = game.Resolve<IInventory>();
            var medical = new ItemId(ItemType.Medical, 0);
            // GetItem may return null when none are held, which counts as zero.
            var before = inventory.GetItem(medical)?.Count ?? 0;
            var medKit = Marker("MedicalMarker");

            // About 25 m north and 1 m east, past the 20 m limit, so collecting is refused and the
            // marker stays.
            game.Do(Near(medKit, 25, 1));
            game.Do("wait 0.5");
            medKit.Click();
            game.Do("wait 0.5");
            Assert.True(game.ScreenShows("ItemPreviewPopup(Clone)/_itemNameText \"Med kit\""));
            game.Do("click _collectButton");
            game.Do("wait 0.5");
            Assert.True(game.ScreenShows("InfoMessagePopup(Clone)/_messageText \"Walk closer to collect this item\""));
            Assert.Contains("InfoMessagePopup(Clone)/_titleText \"Problem\"", game.Screen());
            game.Do("click InfoMessagePopup/_closeButton");
            Assert.True(game.RunUntil(() => !game.Screen().Contains("InfoMessagePopup")));
            Assert.Contains(medKit, Markers);

            // On the item's own longitude (where rounding once made the distance NaN).
            game.Do(Near(medKit, -11, 0));
            game.Do("wait 0.5");
            // The item preview is still open from the earlier tap, so collect is pressed again
            // without reopening it.
            game.Do("click _collectButton");
            // Collecting adds exactly one to the held count and removes the item's marker.
            Assert.True(game.RunUntil(() => !Markers.Contains(medKit) && (inventory.GetItem(medical)?.Count ?? 0) == before + 1));
            game.Do("wait 0.5");
            // After collecting, neither the preview nor the loading popup is left on screen.
            Assert.DoesNotContain("ItemPreviewPopup", game.Screen());
            Assert.DoesNotContain("LoadingDataPopup", game.Screen());
        }

        [Fact]
        public void J42_OwnDamageIsQueuedAndSentAsOneRequestPerWindow()
        {
            using var game = Enter(52.52f, 13.4f);
            var world = game.Resolve<WorldDataContext>();
            var photon = game.Resolve<PhotonService>();
            // The private sync code is read as a counter of requests sent, taken before the damage
            // calls.
            var syncCode = typeof(PhotonService).GetField("_syncCode", BindingFlags.NonPublic | BindingFlags.Instance);
            var sent = (short) syncCode.GetValue(photon);
            var miss = new DamageInfo(new SessionObjectInfo(game.Resolve<PlayerDataContext>().SessionGuid, new ItemId(ItemType.Weapon, 2)), UnityEngine.Vector3.forward);
            // Each call returns true as the damage is queued, not as a request goes out.
            Assert.True(world.SendDamage(miss));
            Assert.True(world.SendDamage(miss));
            Assert.True(world.SendDamage(miss));
            game.Do("wait 1.5");
            // After the 1.5-second wait, three queued damages have advanced the counter by one,
            // i.e. one request.
            Assert.Equal(sent + 1, (short) syncCode.GetValue(photon));
        }

        [Fact]
        public void J54_TheUserPanelShowsTheCityAndAskedNamesComeBack()
        {
            using var game = Enter(52.52f, 13.4f);
            // The sector shows the position to one decimal place: 52.61 becomes N52.6 and 13.41
            // becomes E13.4.
            Assert.True(game.ScreenShows("_userLocationText \"Sector N52.5 E13.4\""));
            game.Do("gps 52.61 13.41");
            Assert.True(game.ScreenShows("_userLocationText \"Sector N52.6 E13.4\""));

            var location = game.Resolve<LocationDataContext>();
            var self = game.Resolve<PlayerDataContext>().SessionGuid;
            var updates = 0;
            using (UniRx.ObservableExtensions.Subscribe(location.OnPlayersLocationChanged(), _ => updates++))
            {
                // Zeroing after Subscribe discards anything delivered during the subscription
                // itself, so only answers to the request below count.
                updates = 0;
                // The request mixes the player's own session id with a null entry, and the name
                // comes back keyed by the session id.
                location.GetLocationName(new Guid?[] { self, null });
                Assert.True(game.RunUntil(() => updates > 0));
            }
            // The subscription is disposed when the using block ends, while the answered name
            // stays in PlayersLocationName.
            Assert.Equal("Sector N52.6 E13.4", location.PlayersLocationName[self]);
        }
    }
}
