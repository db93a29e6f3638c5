/*
 * Switches the game into and out of first-person mode. StartFpsMode queues the Game scene and
 * locks the cursor. The FpsGameManager created there reports back through GameLevelLoaded, which
 * starts the scene and sets FpsMode. CloseFpsMode frees the cursor, invokes CloseFpsModeAction and
 * queues the Menu scene.
 */
using Core;
using Core.SceneManagement;

using System;
using UnityEngine;

namespace FPS
{
    public sealed class FpsManager
    {
        private ISceneLoader _sceneLoader;
        private FpsGameManager _gameManager;
        private bool _fpsMode;
        private FpsSettings _fpsSettings;
        public Action CloseFpsModeAction;

        public FpsManager(ISceneLoader sceneLoader, FpsSettings fpsSettings)
        {
            _sceneLoader = sceneLoader;
            _fpsSettings = fpsSettings;
        }

        public bool FpsMode { get { return _fpsMode; } }

        public FpsGameManager GameManager { get { return _gameManager; } }

        public FpsSettings FpsSettings { get { return _fpsSettings; } }

        public void StartFpsMode()
        {
            _sceneLoader.EnqueueLoadScene(ProjectScene.Game);
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }

        public void GameLevelLoaded(FpsGameManager gameManager)
        {
            _gameManager = gameManager;
            _gameManager.StartScene();
            // FpsMode becomes true only after StartScene has returned.
            _fpsMode = true;
        }

        public void CloseFpsMode()
        {
            Core.Logging.UniLogger.Log("Exit from FPS mode");
            _fpsMode = false;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;

            // The callback runs before the Menu scene is queued.
            if (CloseFpsModeAction != null)
            {
                CloseFpsModeAction();
            }

            _sceneLoader.EnqueueLoadScene(ProjectScene.Menu);
        }
    }
}
