/*
 * Drives the whole game through TestGame's typed commands and the text dump of its screen,
 * checking the admin console, the AR camera background, the camera tuning sliders and the
 * chicken's animation keys. Each test boots its own game against a server on a loopback port, and
 * the using declaration stops it again when the test ends. Screen checks go through ScreenShows or
 * RunUntil, which run frames until the text appears or the game time runs out (ten seconds by
 * default), so asserts wait on the game instead of on a fixed delay. Private fields are read by
 * reflection where the screen text shows nothing.
 */
using System;
using System.Linq;
using System.Reflection;
using Core.Inventory;
using FPS;
using FPS.CoefficientDebug;
using GameCommonLibrary.MessagePackContent.Item;
using UnityEngine;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The admin console (J51), the AR camera background (J47), the camera tuning parts (J48) and
    /// the chicken's animation keys (J56).
    /// </summary>
    public class AdminJobsTests
    {
        /// <summary>
        /// Prefix of paths under the instantiated admin panel, so asserts using it match only lines
        /// inside the panel.
        /// </summary>
        private const string Panel = "AdminPanel(Clone)/";

        [Fact]
        public void AdminPanelListsTheLogShowsAStackTraceRunsTheCommandsAndAddsAnItem()
        {
            using var game = new TestGame();
            Assert.True(game.ScreenShows("_titleWindow/_playButton [button]"));
            game.Do("admin");
            Assert.True(game.ScreenShows("_commandNameText \"Remove PlayerPrefs\""));
            Assert.Contains("_logMessageText \"<color=#FFFFFF>[<b>Data</b>]</color> Initialize finish data context [DataContext]\"", game.Screen());
            Assert.Contains(Panel + "_itemsCountText [input] \"1\"", game.Screen());
            // An ordinary log row shows its caller's stack trace too.
            game.Do("click _showMessageButton#1");
            Assert.True(game.ScreenShows(Panel + "_stackTraceText \"at "));

            // A blank id is the harmless mistake: the FormatException lands in the list as a row,
            // and that row shows its stack trace.
            game.Do("click _addInventoryItem");
            Assert.True(game.ScreenShows("_logMessageText \"FormatException"));
            // Runs 0.1 seconds of game frames before the rows are read from the screen.
            game.Do("wait 0.1");
            var rows = game.Screen().Split('\n').Where(l => l.Contains("_consoleMessageItemSample")).ToList();
            // Finds which _showMessageButton belongs to the FormatException row: it counts the
            // button-bearing rows above that row and adds one, since the #n index starts at 1. For
            // example, if three rows above it have a button, it clicks #4.
            var row = rows.Take(rows.FindIndex(l => l.Contains("\"FormatException"))).Count(l => l.Contains("_showMessageButton")) + 1;
            game.Do($"click _showMessageButton#{row}");
            Assert.True(game.ScreenShows("AdminPanelUserInterface.OnAddInventoryItemClicked"));
            Assert.Contains(Panel + "_stackTraceText", game.Screen());

            // Op 25, then event 40 puts the item into the inventory.
            var rifle = new ItemId(ItemType.Weapon, 1);
            var inventory = game.Resolve<IInventory>();
            Assert.False(inventory.Items.ContainsKey(rifle));
            game.Do("type _itemIdText 1");
            game.Do("click _addInventoryItem");
            // The item arrives only after the server answers, so frames run until the inventory
            // holds it rather than checking right after the click.
            Assert.True(game.RunUntil(() => inventory.Items.ContainsKey(rifle)));
            Assert.True(game.ScreenShows("Inventory itemd add: True"));

            game.Do("click _executeButton#1");
            Assert.True(game.ScreenShows("_logMessageText \"<color=#FFFFFF>[<b>Unknown</b>]</color> Some text printed.\""));
            // The old id is kept so the second command can be seen to write a new Guid, not the
            // same value; the third command removes the key entirely.
            var oldId = PlayerPrefs.GetString("PlayerAuthId");
            game.Do("click _executeButton#2");
            Assert.True(Guid.TryParse(PlayerPrefs.GetString("PlayerAuthId"), out var newId));
            Assert.NotEqual(oldId, newId.ToString());
            game.Do("click _executeButton#3");
            Assert.False(PlayerPrefs.HasKey("PlayerAuthId"));

            // Back closes the panel, which leaves the console listener: later logs go on to its list.
            game.Do("click AdminPanel/_backButton");
            // Waits until no line under the panel remains, so the message below is logged while
            // the panel is closed.
            Assert.True(game.RunUntil(() => !game.Screen().Contains(Panel)));
            Debug.Log("after the panel");
            game.Do("admin");
            Assert.True(game.ScreenShows("_logMessageText \"after the panel\""));
        }

        [Fact]
        public void InBattleTheDeviceCameraPlaysOnTheBackgroundAndTheCameraFollowsFpsSettingsAndTheSliders()
        {
            using var game = new TestGame();
            game.ChooseNameAndClass("Walker7");
            game.Do("gps 52.5 13.4");
            game.Do("click _playButton");
            Assert.True(game.ScreenShows("_scanButton [button]"));
            game.Do("click _scanButton");
            Assert.True(game.ScreenShows("_fovSlider/_sliderValueLabel \"60\""));
            game.Do("wait 0.1");

            // J47: the AR background shows the playing device camera.
            var render = Object.FindObjectOfType<ARCameraRender>();
            // The background renderer is private, so it is read by reflection; its material's
            // _EmissionMap must be a WebCamTexture that is playing.
            var background = (MeshRenderer)typeof(ARCameraRender).GetField("_background", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(render);
            Assert.True(Assert.IsType<WebCamTexture>(background.material.GetTexture("_EmissionMap")).isPlaying);

            // J48: the player's camera takes the field of view and height from FpsSettings every frame.
            var settings = game.Resolve<FpsSettings>();
            var camera = Camera.main;
            Assert.NotNull(camera.GetComponent<PlayerUpdater>());
            // The camera is set away from the settings, so equality after the wait shows
            // PlayerUpdater wrote both values again in later frames.
            camera.fieldOfView = 30f;
            camera.transform.position = new Vector3(2f, 0f, 2f);
            game.Do("wait 0.1");
            Assert.Equal(settings.FieldOfView, camera.fieldOfView);
            Assert.Equal(Vector3.up * settings.PlayerHeigth, camera.transform.position);

            game.Do("click _fovSlider/_plusButton");
            Assert.Contains("_fovSlider/_sliderValueLabel \"61\"", game.Screen());
            // Both the label and CoefCorrectionUI.Instance are checked, so the shown value and the
            // value the camera code reads agree.
            Assert.Equal(61f, CoefCorrectionUI.Instance.FOV);
            // The base never goes below 0.
            game.Do("click _heigthSlider/_minusButton");
            game.Do("click _heigthSlider/_minusButton");
            Assert.Contains("_heigthSlider/_baseValueLabel \"0\"", game.Screen());
            Assert.Equal(0f, CoefCorrectionUI.Instance.Heigth);
        }

        [Fact]
        public void ChickenKeysOneToFourPlayItsFourAnimations()
        {
            using var game = new TestGame();
            Assert.True(game.ScreenShows("_titleWindow/_playButton [button]"));
            // The prefab is loaded from Resources and instantiated directly; the keys must drive
            // its Animation component.
            var chicken = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Chicken")).GetComponent<Animation>();
            foreach (var (key, clip) in new[] { ("1", "Chicken_Walk"), ("2", "Chicken_Idle1"), ("3", "Chicken_Idle2"), ("4", "Chicken_Death") })
            {
                game.Do("key " + key);
                // Each clip gets at most one second of game time, and its name is the assert
                // message, so a failure names the animation.
                Assert.True(game.RunUntil(() => chicken.IsPlaying(clip), 1f), clip);
            }
        }
    }
}
