/*
 * Drives the running game through inventory, store, in-app purchase and rewarded-ad scenarios,
 * each starting from a fresh account with 500 money, an equipped pistol, 60 pistol rounds and 2
 * med kits. Each test boots a new TestGame, taps through the UI with text commands and checks the
 * screen dump, the inventory and equipment services and the player's money. The Counts helper
 * reads the inventory grid's counts in cell order, so "x1 x60 x2" stands for pistol, rounds and
 * med kits.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Core.Data;
using Core.IAP;
using Core.Inventory;
using Core.Player;
using Core.Ui.Popups;
using GameCommonLibrary.MessagePackContent.Item;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Inventory, store and reward jobs (J05, J31-J37) run from the player on a new account:
    /// 500 money, a pistol (equipped), 60 pistol rounds and 2 med kits.
    /// </summary>
    public class StoreJobsTests
    {
        /// <summary>
        /// Cell path prefix; a 1-based cell number goes after the "#".
        /// </summary>
        private const string Cell = "_itemsContainer/InventoryCellItem/_cellButton#";
        private static readonly ItemId Pistol = new ItemId(ItemType.Weapon, 2);
        private static readonly ItemId Rifle = new ItemId(ItemType.Weapon, 1);
        private static readonly ItemId Dog = new ItemId(ItemType.Dog, 0);

        /// <summary>
        /// The cash text showing 500 is the sign that the new account's data has loaded.
        /// </summary>
        private static TestGame Boot()
        {
            var game = new TestGame();
            Assert.True(game.ScreenShows("_userCashText \"500\""));
            return game;
        }

        /// <summary>The grid's item counts in cell order, e.g. "x1 x60 x2".</summary>
        private static string Counts(TestGame game) => string.Join(" ", Regex
            .Matches(game.Screen(), "_itemsContainer/InventoryCellItem\\(Clone\\)/_itemsCountText \"(x\\d+)\"")
            .Select(m => m.Groups[1].Value));

        /// <summary>A tap between a few frames: a popup's buttons listen from its Start, a frame after it opens.</summary>
        private static void Tap(TestGame game, string path)
        {
            // Frames before and after the click let a just-opened popup wire its buttons and let
            // the result reach the screen.
            game.Do("wait 0.1");
            game.Do("click " + path);
            game.Do("wait 0.1");
        }

        /// <summary>
        /// True while a LoadingDataPopup exists anywhere; tests assert it has closed after server
        /// round trips.
        /// </summary>
        private static bool Loading() => Object.FindObjectOfType<LoadingDataPopup>() != null;

        /// <summary>
        /// Opens the slot's purchase popup, confirms, and waits for the resulting message, whether
        /// success or refusal.
        /// </summary>
        private static void Buy(TestGame game, string slot)
        {
            Tap(game, $"{slot}/_buyButton");
            Assert.True(game.ScreenShows("PurchaseProductPopup(Clone)/_buyButton"));
            Tap(game, "PurchaseProductPopup/_buyButton");
            Assert.True(game.ScreenShows("InfoMessagePopup(Clone)/_messageText"));
        }

        [Fact]
        public void J05_TheCatalogueAndTheInAppPricesAreLoadedAtBootAndShownOnTheStoreTiles()
        {
            // The catalogue is loaded at boot, while the in-app prices arrive later and are waited
            // for.
            using var game = Boot();
            var store = game.Resolve<StoreDataContext>();
            Assert.Equal(7, store.Products.Value.Length);
            Assert.True(game.RunUntil(() => store.InAppProducts.Value?.Length == 3));
            // Each StorePopup clone fills its own slots (not the prefab's), read once in Start.
            Tap(game, "_titleWindow/_storeButton");
            // Prices come from the catalogue: the Weapon2 tile shows 300 and the Dog1 tile 250.
            Assert.True(game.ScreenShows("StorePopup(Clone)/Weapon2/_priceText \"300\""));
            Assert.Contains("StorePopup(Clone)/Dog1/_priceText \"250\"", game.Screen());
            Assert.Contains("StorePopup(Clone)/_currentMoneyText \"500\"", game.Screen());
            Tap(game, "_buyGoldPopup");
            // Gold products show store prices and amounts by index in the buy-gold popup.
            Assert.True(game.ScreenShows("_productItems[0]/_itemPriceText \"$0.99\""));
            Assert.Contains("_productItems[2]/_itemsCountText \"1200\"", game.Screen());
        }

        [Fact]
        public void J31_InventoryFromTheTitleAndThePlayWindowShowsCellsSlotsAndTheInfoPanelForEachType()
        {
            using var game = Boot();
            Tap(game, "_titleWindow/_inventoryButton");
            // Three item stacks fill 3 of 36 cells: the pistol, the 60 rounds and the med kits.
            Assert.True(game.ScreenShows("_inventoryCapacityText \"3/36\""));
            Assert.Equal("x1 x60 x2", Counts(game));
            Assert.Contains("InventoryPopup(Clone)/_currentMoneyText \"500\"", game.Screen());
            Assert.Contains("_weaponSlotCell/_itemsCountText", game.Screen());
            // Each item type opens its own info view; the med kit hides the default view.
            Tap(game, Cell + "1");
            Assert.True(game.ScreenShows("_weaponView/_itemNameText \"Pistol\""));
            Tap(game, Cell + "2");
            Assert.True(game.ScreenShows("_defaultView/_itemTypeText \"Type: Ammo\""));
            Tap(game, Cell + "3");
            Assert.True(game.ScreenShows("_medicalView/_itemsCountText \"x2\""));
            Assert.DoesNotContain("_defaultView", game.Screen());
            // An empty cell is ignored: the panel keeps the med kit.
            Tap(game, Cell + "4");
            game.Do("wait 0.1");
            Assert.Contains("_medicalView/_itemNameText \"Med kit\"", game.Screen());
            Tap(game, "InventoryPopup/_closeButton");

            // The same inventory opens from the play window once the world is entered at the GPS
            // fix.
            Tap(game, "_titleWindow/_playButton");
            game.Do("gps 55.75 37.62");
            // Entering the world can take longer, so this wait allows 20 seconds.
            Assert.True(game.ScreenShows("_playWindow/_inventoryButton [button]", 20f));
            Tap(game, "_playWindow/_inventoryButton");
            Assert.True(game.ScreenShows("_inventoryCapacityText \"3/36\""));
        }

        [Fact]
        public void J32_EquipAndTakeOffFollowTheServersEquipmentUpdates()
        {
            using var game = Boot();
            var equipment = game.Resolve<IEquipment>();
            // Adding the rifle and the dog directly raises the count to 5 stacks, in cells 4 and
            // 5.
            game.Resolve<PlayerDataContext>().TryAddInventoryItem(Rifle, 1, null);
            game.Resolve<PlayerDataContext>().TryAddInventoryItem(Dog, 1, null);
            Tap(game, "_titleWindow/_inventoryButton");
            Assert.True(game.ScreenShows("_inventoryCapacityText \"5/36\""));

            // The equipped pistol offers Take off; taking it off empties the weapon slot without
            // leaving the loading popup open.
            Tap(game, Cell + "1");
            Assert.True(game.ScreenShows("_weaponView/_equipButton/_buttonText \"Take off\""));
            Tap(game, "_weaponView/_equipButton");
            Assert.True(game.ScreenShows("_weaponView/_equipButton/_buttonText \"Equip\""));
            Assert.False(equipment.IsEquip(ItemType.Weapon));
            Assert.DoesNotContain("_weaponSlotCell/_itemsCountText", game.Screen());
            Assert.False(Loading());

            // Equipping the rifle fills the empty slot; the pistol then replaces it there.
            Tap(game, Cell + "4");
            Tap(game, "_weaponView/_equipButton");
            Assert.True(game.RunUntil(() => equipment.IsEquip(Rifle)));
            Assert.True(game.ScreenShows("_weaponView/_equipButton/_buttonText \"Take off\""));
            Tap(game, Cell + "1");
            Tap(game, "_weaponView/_equipButton");
            Assert.True(game.RunUntil(() => equipment.IsEquip(Pistol)));
            Assert.False(equipment.IsEquip(Rifle));

            // A companion: equipped, its Equip button goes away and the companion slot fills.
            Tap(game, Cell + "5");
            Assert.True(game.ScreenShows("_companionView/_equipButton/_buttonText \"Equip\""));
            Tap(game, "_companionView/_equipButton");
            Assert.True(game.ScreenShows("_companionSlotCell/_itemsCountText"));
            Assert.DoesNotContain("_companionView/_equipButton", game.Screen());
            Assert.True(equipment.IsEquip(Dog));
            // A hidden view stays hidden when the equipment changes.
            Assert.DoesNotContain("_weaponView/", game.Screen());
            // Taking off the pistol must not bring back the hidden companion view.
            Tap(game, Cell + "1");
            Tap(game, "_weaponView/_equipButton");
            Assert.True(game.RunUntil(() => !equipment.IsEquip(Pistol)));
            Assert.DoesNotContain("_companionView/", game.Screen());
        }

        [Fact]
        public void J33_DiscardAsksFirstThenRemovesTheItemAndClearsItsSlot()
        {
            using var game = Boot();
            Tap(game, "_titleWindow/_inventoryButton");
            // Cell 2 holds the rounds; the first removal is declined and leaves the counts
            // unchanged.
            Tap(game, Cell + "2");
            Tap(game, "_defaultView/_removeItemButton");
            Assert.True(game.ScreenShows("AcceptMessagePopup(Clone)/_messageText \"Do you really want to remove this item?\""));
            Tap(game, "AcceptMessagePopup/_declineButton");
            game.Do("wait 0.5");
            Assert.Equal("x1 x60 x2", Counts(game));

            // Accepting removes the rounds: 2 stacks remain, "x1 x2".
            Tap(game, "_defaultView/_removeItemButton");
            Tap(game, "AcceptMessagePopup/_acceptButton");
            Assert.True(game.ScreenShows("_inventoryCapacityText \"2/36\""));
            Assert.Equal("x1 x2", Counts(game));

            // The equipped pistol: removed (state Removed), and the weapon slot empties.
            Tap(game, Cell + "1");
            Tap(game, "_weaponView/_removeItemButton");
            Tap(game, "AcceptMessagePopup/_acceptButton");
            Assert.True(game.ScreenShows("_inventoryCapacityText \"1/36\""));
            Assert.True(game.RunUntil(() => !game.Resolve<IEquipment>().IsEquip(ItemType.Weapon)));
            Assert.DoesNotContain("_weaponSlotCell/_itemsCountText", game.Screen());
            Assert.Null(game.Resolve<IInventory>().GetItem(Pistol));
        }

        [Fact]
        public void J34_UsingAMedKitSpendsOneAndTheHealthFollows()
        {
            using var game = Boot();
            // Event callbacks record the last health value and whether pet health was ever
            // reported.
            var health = 0;
            var petHealth = false;
            game.Resolve<PlayerDataContext>().OnHealthChanged += h => health = h.Health;
            game.Resolve<PlayerDataContext>().PetHealthChanged += h => petHealth = true;
            Tap(game, "_titleWindow/_inventoryButton");
            // Cell 3 holds the med kits; one use drops the count from 2 to 1 and brings health to
            // 100, with no pet health change.
            Tap(game, Cell + "3");
            Tap(game, "_medicalView/_useButton");
            Assert.True(game.ScreenShows("_medicalView/_itemsCountText \"x1\""));
            Assert.Equal("x1 x60 x1", Counts(game));
            Assert.True(game.RunUntil(() => health == 100));
            Assert.False(petHealth);
            Assert.False(Loading());
        }

        [Fact]
        public void J35_BuyingWithCashCreditsTheItemAndRefusesWhenShortOrAtTheLimit()
        {
            using var game = Boot();
            Tap(game, "_titleWindow/_storeButton");
            // The rifle costs 300 of the 500, leaving 200 on the store and the title screen.
            Buy(game, "Weapon2");
            Assert.True(game.ScreenShows("_messageText \"You have successfully made a purchase\""));
            Assert.True(game.ScreenShows("StorePopup(Clone)/_currentMoneyText \"200\""));
            Assert.Contains("_userCashText \"200\"", game.Screen());
            Tap(game, "InfoMessagePopup/_closeButton");
            Assert.True(game.RunUntil(() => !game.Screen().Contains("PurchaseProductPopup")));
            // A new item is Entered; more of a held one is an Update of its count.
            Assert.Equal(1, game.Resolve<IInventory>().GetItem(Rifle)?.Count);
            // More rounds raise the held stack from 60 to 90; the money then reads 185, so the
            // rounds cost 15.
            Buy(game, "Ammo1");
            Assert.True(game.RunUntil(() => game.Resolve<IInventory>().GetItem(new ItemId(ItemType.Ammo, 0)).Count == 90));
            Tap(game, "InfoMessagePopup/_closeButton");

            // The dog costs 250, above the 185 held, so the purchase is refused, nothing is
            // credited and the purchase popup stays open.
            Buy(game, "Dog1");
            Assert.Contains("_messageText \"You do not have enough money\"", game.Screen());
            Tap(game, "InfoMessagePopup/_closeButton");
            game.Do("wait 0.5");
            Assert.Contains("PurchaseProductPopup(Clone)/_nameText \"Dog\"", game.Screen());
            Assert.Contains("StorePopup(Clone)/_currentMoneyText \"185\"", game.Screen());
            Assert.Null(game.Resolve<IInventory>().GetItem(Dog));
            Tap(game, "PurchaseProductPopup/_closeButton");

            // The rifle is already held, so a second one is refused at the limit and the money
            // stays 185.
            Buy(game, "Weapon1");
            Assert.Contains("_messageText \"You have reached a limit in the number of items of this type\"", game.Screen());
            Assert.Equal(185, game.Resolve<IInventory>().Money);
        }

        [Fact]
        public void J36_AnUnpaidInAppPurchaseCreditsNothingAndAPaidOneCreditsTheGold()
        {
            // Collects Unity log messages so the failed purchase can be seen; the handler is
            // removed in finally so it does not outlive this test.
            var log = new List<string>();
            Application.LogCallback collect = (message, stack, type) => log.Add(message);
            Application.logMessageReceived += collect;
            try
            {
                using var game = Boot();
                Assert.True(game.RunUntil(() => game.Resolve<StoreDataContext>().InAppProducts.Value != null));
                Tap(game, "_titleWindow/_storeButton");
                Tap(game, "_buyGoldPopup");
                // Without a paid mark the purchase fails with PaymentDeclined, shows no message
                // and keeps the money at 500.
                Tap(game, "_productItems[1]/_itemButton");
                game.Do("wait 1");
                Assert.Contains(log, m => m.Contains("OnPurchaseFailed") && m.Contains("PaymentDeclined"));
                Assert.DoesNotContain("InfoMessagePopup", game.Screen());
                Assert.Equal(500, game.Resolve<IInventory>().Money);

                // Marks the next purchase of this product as paid; the second tap then credits 500
                // gold, bringing the money to 1000.
                StandardPurchasingModule.MarkNextPurchasePaid("gold_500");
                Tap(game, "_productItems[1]/_itemButton");
                Assert.True(game.ScreenShows("InfoMessagePopup(Clone)/_titleText \"Purchase\""));
                Assert.Contains("_messageText \"You have successfully made a purchase\"", game.Screen());
                Assert.True(game.ScreenShows("StorePopup(Clone)/_currentMoneyText \"1000\""));
                Assert.False(Loading());
            }
            finally
            {
                Application.logMessageReceived -= collect;
            }
        }

        [Fact]
        public void J37_ARewardedAdCreditsTheAwardAndThanks()
        {
            // Each rewarded ad credits 50: 500 becomes 550, then 600 after the second tap.
            using var game = Boot();
            Tap(game, "_titleWindow/_watchAdsButton");
            Assert.True(game.ScreenShows("InfoMessagePopup(Clone)/_titleText \"Thanks!\""));
            Assert.True(game.ScreenShows("_userCashText \"550\""));
            Assert.False(Loading());
            // The next video is loaded after the reward: the second tap shows it at once.
            Tap(game, "InfoMessagePopup/_closeButton");
            // The next video has loaded after the reward, so the second tap shows it at once.
            game.Do("wait 0.2");
            Tap(game, "_titleWindow/_watchAdsButton");
            Assert.True(game.ScreenShows("_userCashText \"600\""));
        }

        [Fact]
        public void J37_ASecondTapBeforeTheVideoLoadsShowsOneAdAndCreditsOnce()
        {
            using var game = Boot();
            // Two clicks without frames between them, before the video loads, must show one ad and
            // credit 50 only once.
            game.Do("click _titleWindow/_watchAdsButton");
            game.Do("click _titleWindow/_watchAdsButton");
            Assert.True(game.ScreenShows("_userCashText \"550\""));
            // The next video loads after the reward, and nothing shows it unasked.
            game.Do("wait 2");
            Assert.Contains("_userCashText \"550\"", game.Screen());
        }
    }
}
