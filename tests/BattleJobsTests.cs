/*
 * Drives a complete game through text commands to play the battle features end to end. Every test
 * starts from a player who has chosen a name, entered the world at 52.5, 13.4 and waited for at
 * least two walkers. Helpers move the GPS position and the phone orientation next to a walker,
 * start the battle with Scan, fire, and open the HUD inventory. Assertions read the rendered
 * screen text, inventory counts and Unity log messages. The log list is filled by a static Unity
 * callback that the constructor hooks and Dispose releases, so each test collects messages from
 * its own setup onward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Database;
using Core.GPS;
using Core.Inventory;
using Core.Player;
using Core.Ui;
using Core.Ui.Popups;
using FPS;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.World.Damage;
using GameCommonLibrary.MessagePackContent.World.SOI;
using Map;
using UnityEngine;
using UnityEngine.UI;
using World;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The battle jobs (J38-J46) as a person plays them: the world entered at a GPS position, the
    /// play window's Scan, then the HUD, the companion panel and the battle menu. The server
    /// stand-in places walkers about 120 m and 175 m from the start.
    /// </summary>
    public sealed class BattleJobsTests : IDisposable
    {
        /// <summary>
        /// Approximate metres per degree of latitude: Face turns 8 m into 8 / 111320 ≈ 0.0000719°,
        /// and the 0.1° moves used in the tests are about 11 km.
        /// </summary>
        private const double MetresPerDegree = 111320;
        /// <summary>
        /// The ammo item that Ammo reads from the inventory; the magazine and reserve assertions
        /// compare against its count.
        /// </summary>
        private static readonly ItemId PistolAmmo = new ItemId(ItemType.Ammo, 0);

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own game and log list
        /// and no state carries over.
        /// </summary>
        private readonly TestGame _game = new TestGame();
        private readonly List<string> _log = new List<string>();
        /// <summary>
        /// Kept in a field so Dispose removes the same delegate instance; a new lambda there would
        /// not match, and the handler would stay on the static event.
        /// </summary>
        private readonly Application.LogCallback _collect;

        public BattleJobsTests()
        {
            _collect = (message, stack, type) => _log.Add(message);
            // Hooked before any command runs, so messages raised while entering the world are
            // captured too.
            Application.logMessageReceived += _collect;
            _game.ChooseNameAndClass("Walker7");
            _game.Do("gps 52.5 13.4");
            _game.Do("click _playButton");
            Assert.True(_game.ScreenShows("_scanButton [button]"));
            // The J38 test kills both walkers[0] and walkers[1], so setup waits until two are in
            // view.
            Assert.True(_game.RunUntil(() => Walkers.Length >= 2));
        }

        public void Dispose()
        {
            // Unhooked because logMessageReceived is static and would otherwise keep feeding this
            // list after the test.
            Application.logMessageReceived -= _collect;
            _game.Dispose();
        }

        /// <summary>The walkers in view of the map, nearest first.</summary>
        private WorldObject[] Walkers => _game.Resolve<WorldObjectManager>().WorldObjects.Values
            .Where(o => o.ItemId.Equals(new ItemId(ItemType.Zombie, 0)))
            .OrderBy(o => Math.Abs(o.Latitude - 52.5) + Math.Abs(o.Longitude - 13.4)).ToArray();

        /// <summary>
        /// Scan waits for this to be non-null before the battle is used.
        /// </summary>
        private PlayerController Player => Object.FindObjectOfType<PlayerController>();

        /// <summary>
        /// Zero when the inventory has no entry for the ammo. The rounds in the magazine are
        /// counted here too, so firing lowers it: 60 after Scan and 48 after twelve shots.
        /// </summary>
        private int Ammo => _game.Resolve<IInventory>().GetItem(PistolAmmo)?.Count ?? 0;

        /// <summary>Stands 8 m south (or north) of the object and looks at it.</summary>
        private void Face(WorldObject target, bool fromNorth = false)
        {
            // South by default, subtracting about 0.0000719° from the latitude; fromNorth adds it
            // instead. The longitude is kept, so the player stands on the target's meridian.
            var lat = target.Latitude + (fromNorth ? 8 : -8) / MetresPerDegree;
            // Invariant formatting keeps '.' as the decimal separator, so the command text does
            // not depend on the machine's culture.
            _game.Do(FormattableString.Invariant($"gps {lat} {target.Longitude}"));
            _game.Do(fromNorth ? "gyro -90 180 0" : "gyro 90 0 0");
            // Gives the position and orientation updates time to take effect before the caller
            // acts on them.
            _game.Do("wait 0.5");
        }

        private void Scan()
        {
            _game.Do("click _scanButton");
            // Scan has finished only when the player exists and FPS mode is on. The magazine check
            // then confirms a full load of 12.
            Assert.True(_game.RunUntil(() => Player != null && _game.Resolve<FpsManager>().FpsMode));
            Assert.True(_game.ScreenShows("_magazineAmmoCount \"12\""));
        }

        private void Shoot(int times = 1)
        {
            // Each shot is a press and a release followed by 0.4 s, which lets the next press
            // fire. The J43 test shows that presses 0.1 s apart fire only once.
            for (var i = 0; i < times; i++)
            {
                _game.Do("down _fireButton");
                _game.Do("up _fireButton");
                _game.Do("wait 0.4");
            }
        }

        /// <summary>Opens the inventory from the HUD and selects the rifle (the fourth cell).</summary>
        private void OpenRifleInTheHudInventory()
        {
            _game.Do("click _inventoryButton");
            _game.Do("wait 0.5");
            _game.Do("click InventoryCellItem/_cellButton#4");
            Assert.True(_game.ScreenShows("_weaponView/_itemNameText \"Rifle\""));
        }

        /// <summary>
        /// Single throws unless exactly one creature in the scene carries the walker's id, so this
        /// also asserts that the walker was placed once.
        /// </summary>
        private Creature CreatureOf(WorldObject o) => Object.FindObjectsOfType<Creature>().Single(c => c.Guid == o.Id);

        [Fact]
        public void J41_WalkersLeftBehindOnTheMapAreNotPlacedInTheBattle()
        {
            var first = Walkers[0];
            // The player stands next to the first walker before leaving, so this test shows that
            // having been near a walker on the map does not bring it into a later battle.
            Face(first);
            // Leaving the world, then entering it farther on.
            _game.Do("click _playWindow/_backButton");
            _game.Do("wait 2");
            // 0.1° north, about 11 km from the start.
            _game.Do("gps 52.6 13.4");
            _game.Do("click _playButton");
            // Waits for walkers around the new position. Walkers still sorts by distance from
            // 52.5, 13.4, not from where the player is.
            Assert.True(_game.RunUntil(() => Walkers.Any(w => w.Latitude > 52.55)));
            var second = Walkers[0];
            Face(second);
            // Walking away: the server removes the second walker.
            _game.Do("gps 52.7 13.4");
            // After another 0.1° north, Scan starts only once the second walker has left the
            // object manager.
            Assert.True(_game.RunUntil(() => !_game.Resolve<WorldObjectManager>().WorldObjects.ContainsKey(second.Id)));
            Scan();
            Assert.DoesNotContain(Object.FindObjectsOfType<Creature>(), c => c.Guid == first.Id || c.Guid == second.Id);
        }

        [Fact]
        public void J41_J42_J40_ScanThenShootingAWalkerKillsItReportsDamageAndShowsTheDroppedLoot()
        {
            var walker = Walkers[0];
            Face(walker);
            Scan();
            // Right after Scan the HUD shows 60 rounds in reserve and full health of 100.
            Assert.Contains("_totalAmmoCount \"60\"", _game.Screen());
            Assert.Contains("_healthCountText \"100\"", _game.Screen());
            var creature = CreatureOf(walker);

            // Four hits kill the walker. The later Ammo wait expects 60 − 4 + 10 dropped = 66.
            Shoot(4);
            Assert.True(_game.RunUntil(() => creature.AgentDead));
            // The floating damage text shows 25 for a hit.
            Assert.Contains("_textItemPrefab(Clone)/_text \"25\"", _game.Screen());
            // Three hits it survived, three strikes back (event 80).
            Assert.True(_game.ScreenShows("_healthCountText \"70\""));
            // The killed walker must leave the world list before the ammo count is checked.
            Assert.True(_game.RunUntil(() => !_game.Resolve<WorldObjectManager>().WorldObjects.ContainsKey(walker.Id)));
            // Four rounds spent (op 16 each), ten dropped (event 70/40).
            Assert.True(_game.RunUntil(() => Ammo == 66));

            _game.Do("click _droppedLootButton");
            // The popup counts the 10 dropped rounds.
            Assert.True(_game.ScreenShows("DroppedLootPopup(Clone)/_itemsCountText \"10\""));
            var icon = Object.FindObjectOfType<DroppedLootPopup>().transform.Find("_itemIconImage").GetComponent<Image>();
            // Assert.Same requires the very sprite the item database holds for that ammo, not just
            // an equal one.
            Assert.Same(_game.Resolve<ItemDatabase>().GetItem<InventoryItemBase>(PistolAmmo).InventoryIcon, icon.sprite);
            _game.Do("wait 0.5");
            // Collecting takes the loot, and the dropped loot button then disappears.
            _game.Do("click _collectButton");
            _game.Do("wait 0.5");
            Assert.DoesNotContain("_droppedLootButton", _game.Screen());
        }

        [Fact]
        public void J38_J39_J45_TheSecondZombieKilledCanBeRescuedAndTheRescuedAreFedAfterLeavingTheMatch()
        {
            _game.Do("click _rescuredPeople");
            _game.Do("wait 0.5");
            // Before any rescue, the Feed button is disabled.
            Assert.True(_game.ScreenShows("RescuedPeoplePopup(Clone)/_feedButton [button, disabled]"));
            _game.Do("click RescuedPeoplePopup/_closeButton");

            var walkers = Walkers;
            Face(walkers[0]);
            Scan();
            Shoot(4);
            Assert.True(_game.RunUntil(() => CreatureOf(walkers[0]).AgentDead));
            // The first kill offers no recovery button; only the second zombie killed can be
            // rescued.
            Assert.DoesNotContain("_recoveryButtonPrefab", _game.Screen());
            // Walking up to the next walker during the battle (a GPS update with no dog) places it.
            Face(walkers[1], fromNorth: true);
            // walkers[1] is approached from its north side and must be placed in the running
            // battle.
            Assert.True(_game.RunUntil(() => Object.FindObjectsOfType<Creature>().Any(c => c.Guid == walkers[1].Id)));
            Shoot(4);
            Assert.True(_game.ScreenShows("_recoveryButtonPrefab [button]"));
            _game.Do("click _recoveryButtonPrefab");
            // The recovery button leads to a message and then a confirm button. The rescue is
            // complete once PeopleAmount reaches 1.
            Assert.True(_game.ScreenShows("_messageText \"You can heal 1 zombies\""));
            _game.Do("wait 0.5");
            _game.Do("click _recoveryButton");
            Assert.True(_game.RunUntil(() => _game.Resolve<PlayerDataContext>().RescuedPeople.PeopleAmount == 1));
            Assert.DoesNotContain("_recoveryButtonPrefab", _game.Screen());

            // The first visit to settings checks that Back to game returns to the battle with its
            // fire button; the second visit leaves the match.
            _game.Do("click _settingsButton");
            _game.Do("wait 0.5");
            _game.Do("click _backToGameButton");
            Assert.True(_game.ScreenShows("_fireButton"));
            _game.Do("click _settingsButton");
            _game.Do("wait 0.5");
            _game.Do("click _leaveMatchButton");
            Assert.True(_game.RunUntil(() => _game.Resolve<UiManager>().CurrentSceneController is MainMenuUiSceneController));
            // The menu opened anew shows the city again after the next move, even one within the same
            // 0.1° sector (to its centre).
            var here = Input.location.lastData;
            // Reads the last position through Unity's location service and snaps it to the centre
            // of its 0.1° sector: 52.5 gives floor(525)/10 + 0.05 = 52.55, and 52.4993 gives 52.4
            // + 0.05 = 52.45.
            _game.Do(FormattableString.Invariant($"gps {Math.Floor(here.latitude * 10) / 10 + 0.05} {here.longitude}"));
            Assert.True(_game.ScreenShows("_userLocationText \"Sector "));
            _game.Do("wait 0.5");
            _game.Do("click _rescuredPeople");
            _game.Do("wait 0.5");
            // The person rescued in the battle now counts 1 and enables feeding.
            Assert.True(_game.ScreenShows("_peopleCountText \"1\""));
            Assert.Contains("_feedButton [button]", _game.Screen());
            var medKits = new ItemId(ItemType.Medical, 0);
            _game.Do("click _feedButton");
            // Feeding is complete when the inventory holds exactly one of the medKits item.
            Assert.True(_game.RunUntil(() => _game.Resolve<IInventory>().GetItem(medKits)?.Count == 1));
        }

        [Fact]
        public void J43_J46_CooldownEmptyMagazineReserveAmmoAndReEquipFromTheHudInventory()
        {
            Scan(); // looking at the ground: every shot misses but is still reported
            // With the magazine still full, the reload is refused and logged.
            _game.Do("click _reloadWeaponButton");
            Assert.Contains(_log, m => m.Contains("Can't reload weapon!"));
            // Two presses 0.1 s apart: the second falls inside the weapon's cooldown, so the
            // magazine drops only from 12 to 11.
            _game.Do("down _fireButton");
            _game.Do("up _fireButton");
            _game.Do("wait 0.1");
            _game.Do("down _fireButton");
            _game.Do("up _fireButton");
            _game.Do("wait 0.1");
            Assert.Equal(11, Player.CurrentWeapon.CurrentAmmoCount);
            // 0.2 s more lets each of the following Shoot presses fire.
            _game.Do("wait 0.2");
            // Eleven more shots empty the magazine after twelve rounds in all, and the inventory
            // falls from 60 to 48.
            Shoot(11);
            Assert.True(_game.ScreenShows("_magazineAmmoCount \"0\""));
            // The result of this wait is ignored; the Assert.Equal below checks the count.
            _game.RunUntil(() => Ammo == 48);
            Assert.Equal(48, Ammo);
            // A shot on the empty magazine sets MagazineEmpty. A second later the inventory is
            // still 48, so nothing was spent.
            Shoot();
            Assert.Equal(Weapon.WeaponStatus.MagazineEmpty, Player.CurrentWeapon.Status);
            _game.Do("wait 1");
            Assert.Equal(48, Ammo);

            // The reserve is what the inventory holds.
            _game.Resolve<PlayerDataContext>().SubInventoryItem(PistolAmmo, 45);
            // Taking 45 directly from the player data leaves 48 − 45 = 3.
            Assert.True(_game.RunUntil(() => Ammo == 3));
            _game.Do("click _reloadWeaponButton");
            // The reload fills only 3 of the 12 places because the inventory holds 3.
            Assert.True(_game.ScreenShows("_magazineAmmoCount \"3\""));
            // A reload loads only rounds the inventory holds (the magazine's are counted there).
            Shoot();
            // One shot takes both the magazine and the inventory from 3 to 2. Reloading then still
            // shows 2, because those rounds are already the magazine's.
            Assert.True(_game.RunUntil(() => Ammo == 2));
            _game.Do("click _reloadWeaponButton");
            _game.Do("wait 2");
            Assert.Contains("_magazineAmmoCount \"2\"", _game.Screen());

            // Companion commands without a dog are ignored (a thrown exception is logged).
            _game.Do("click _attackButton");
            Assert.DoesNotContain(_log, m => m.Contains("Exception: "));

            // A rifle equipped in the HUD inventory (its cell, then Equip) is in hand once it closes.
            var rifle = new ItemId(ItemType.Weapon, 1);
            var data = _game.Resolve<PlayerDataContext>();
            // A rifle and 40 rounds of its ammo are added straight through the player data. The
            // wait below lets the rifle reach the inventory before the HUD opens.
            data.TryAddInventoryItem(rifle, 1, null);
            data.TryAddInventoryItem(new ItemId(ItemType.Ammo, 1), 40, null);
            Assert.True(_game.RunUntil(() => _game.Resolve<IInventory>().GetItem(rifle) != null));
            OpenRifleInTheHudInventory();
            Assert.True(_game.ScreenShows("_weaponView/_equipButton/_buttonText \"Equip\""));
            _game.Do("click _weaponView/_equipButton");
            Assert.True(_game.ScreenShows("_weaponView/_equipButton/_buttonText \"Take off\""));
            _game.Do("click InventoryPopup/_closeButton");
            Assert.True(_game.RunUntil(() => Player.CurrentWeapon != null && Player.CurrentWeapon.ItemId.Equals(rifle)));
            // The equipped rifle shows 30 in its magazine while the inventory holds 40.
            Assert.True(_game.ScreenShows("_magazineAmmoCount \"30\""));

            // Taking it off there leaves the player unarmed: the fire button sends nothing.
            OpenRifleInTheHudInventory();
            _game.Do("click _weaponView/_equipButton");
            Assert.True(_game.ScreenShows("_weaponView/_equipButton/_buttonText \"Equip\""));
            _game.Do("click InventoryPopup/_closeButton");
            Assert.True(_game.RunUntil(() => Player.CurrentWeapon == null));
            // Taking the rifle off logs this message when the battle finds no weapon in the
            // equipment.
            Assert.Contains(_log, m => m.Contains("Equipment not contains weapon itemS."));
            // Unarmed, a fire press spends nothing, so the rifle ammo stays at 40.
            Shoot();
            _game.Do("wait 1");
            Assert.Equal(40, _game.Resolve<IInventory>().GetItem(new ItemId(ItemType.Ammo, 1)).Count);
        }

        [Fact]
        public void J44_TheDogAttacksTheTargetInTheCrosshairAndOnlyTheOwnSessionsDamageIsSent()
        {
            var dog = new ItemId(ItemType.Dog, 0);
            // The dog is added and then equipped directly. Each step waits for its change to reach
            // the inventory or the equipment.
            _game.Resolve<PlayerDataContext>().TryAddInventoryItem(dog, 1, null);
            Assert.True(_game.RunUntil(() => _game.Resolve<IInventory>().GetItem(dog) != null));
            _game.Resolve<IEquipment>().Equip(ItemType.Dog, dog);
            Assert.True(_game.RunUntil(() => _game.Resolve<IEquipment>().IsEquip(dog)));
            var walker = Walkers[0];
            Face(walker);
            Scan();
            // A step in the battle moves the dog by that step, not by the way walked before.
            _game.Do(FormattableString.Invariant($"gps {walker.Latitude - 6 / MetresPerDegree} {walker.Longitude}"));
            _game.Do("wait 0.5");
            Assert.True(Vector3.Distance(Player.CurrentDog.transform.position, Player.transform.position) < 20);

            // Damage from another session's object is not sent; the walker keeps its health.
            var hits = 0;
            // Counts health changes of this walker only, so the dog attack below must raise it to
            // exactly one.
            _game.Resolve<WorldDataContext>().WorldObjectHealthChanged += (id, info) => hits += id == walker.Id ? 1 : 0;
            var target = new[] { new SessionObjectInfo(walker.Id, walker.ItemId) };
            // The attacker has a new random id, so it is no object of this session even though it
            // carries the dog's item id.
            _game.Resolve<WorldDataContext>().SendDamage(new DamageInfo(new SessionObjectInfo(Guid.NewGuid(), dog), Vector3.forward, target));
            _game.Do("wait 1");
            Assert.Equal(0, hits);
            Assert.Contains(_log, m => m.Contains("Does not send damage"));

            _game.Do("click _openPanelButton");
            _game.Do("wait 0.5");
            // Attack from the companion panel sets the dog on the walker in the crosshair. Its hit
            // shows 20 and is the one health change counted.
            _game.Do("click _attackButton");
            Assert.Equal(DogState.AttackTarget, Player.CurrentDog.DogState);
            Assert.True(_game.ScreenShows("_textItemPrefab(Clone)/_text \"20\""));
            Assert.True(_game.RunUntil(() => hits == 1));
            Assert.True(_game.ScreenShows("_healthCountText \"90\""));
            // Idle stops the dog, and leaving the panel with its back button returns it to Follow.
            _game.Do("click _idleButton");
            Assert.Equal(DogState.Idle, Player.CurrentDog.DogState);
            _game.Do("click CompanionHudPanel/_backButton");
            Assert.Equal(DogState.Follow, Player.CurrentDog.DogState);
        }
    }
}
