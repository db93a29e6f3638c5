// The player (the start): does the Unity player's part, the boot and the scenes' contents (no scene files).
using System;
using System.IO;
using System.Reflection;
using Core;
using Core.Network;
using Core.Ui;
using Core.Ui.Map;
using FPS;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Object = UnityEngine.Object;

namespace Player
{
    /// <summary>
    /// What the Unity player does on start: the shipped assets, the project context from the
    /// CoreInstaller asset, the three scenes by build index (their contents, as the scene files
    /// would hold them), and scene 0 made active.
    /// </summary>
    public static class GameBoot
    {
        private static CoreInstaller _coreInstaller;

        /// <summary>The folder of the shipped assets, found from the program's folder upwards.</summary>
        public static string ResourcesFolder
        {
            get
            {
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                {
                    var candidate = Path.Combine(dir.FullName, "Resources");
                    if (Directory.Exists(candidate))
                        return candidate;
                }
                throw new DirectoryNotFoundException("Resources not found above " + AppContext.BaseDirectory);
            }
        }

        public static void Start(string prefsFile, ushort? port)
        {
            if (!Resources.SearchPaths.Contains(ResourcesFolder))
                Resources.SearchPaths.Add(ResourcesFolder);
            PlayerPrefs.FilePath = prefsFile;

            _coreInstaller = Resources.Load<CoreInstaller>("CoreInstaller");
            if (port.HasValue)
            {
                var configuration = Get<NetworkConfiguration>(_coreInstaller, "_networkConfiguration").ReleaseConfig;
                Set(configuration, "_port", port.Value);
            }

            SceneManager.RegisterScene(0, "Preloader", () =>
                AddSceneController(Resources.Load<PreloaderUiSceneController>("Scenes/PreloaderUiSceneController")));
            SceneManager.RegisterScene(1, "Menu", () =>
            {
                AddSceneController(Resources.Load<MainMenuUiSceneController>("Scenes/MainMenuUiSceneController"));
                AddObjects("Scenes/LoadingMapUiPanel", "Scenes/MainMenuUserPanel", "Scenes/MainMenuOnlinePanel");
            });
            SceneManager.RegisterScene(2, "Game", () =>
            {
                AddSceneController(Resources.Load<Core.Ui.Game.GameUiSceneController>("Scenes/GameUiSceneController"));
                var fpsInstaller = new GameObject("FPSInstaller").AddComponent<FPSInstaller>();
                Set(fpsInstaller, "_playerController", Object.Instantiate(Resources.Load<PlayerController>("Scenes/PlayerController")));
                AddObjects("Scenes/GameBottomPanel", "Scenes/CompanionHudPanel", "Scenes/WeaponDamageUiPanel",
                    "Scenes/ARCameraRender", "Scenes/CoefCorrectionUI");
            });
            SceneManager.LoadSceneAsync(0);
        }

        public static void Stop()
        {
            PlayerLoop.Reset();
        }

        /// <summary>
        /// The objects every scene starts with: the project context (made once, by the first
        /// scene), the scene context and the scene's UI controller installer.
        /// </summary>
        private static void AddSceneController(UiSceneController uiSceneController)
        {
            if (ProjectContext.Instance == null)
                ProjectContext.Create(_coreInstaller);
            new GameObject("SceneContext").AddComponent<SceneContext>();
            var installer = new GameObject("UiSceneControllerInstaller").AddComponent<UiSceneControllerInstaller>();
            Set(installer, "_uiSceneController", uiSceneController);
        }

        /// <summary>The scene's other objects, each from its prefab.</summary>
        private static void AddObjects(params string[] prefabs)
        {
            foreach (var prefab in prefabs)
                Object.Instantiate(Resources.Load<GameObject>(prefab));
        }

        private static T Get<T>(object target, string field) =>
            (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        private static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
