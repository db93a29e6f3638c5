/*
 * Base scene UI controller that shows one window at a time and has SceneLoader injected by
 * Zenject.
 */
using Core.SceneManagement;
using UnityEngine;
using Zenject;

namespace Core.Ui
{
    public class UiSceneController : Common.UiController
    {
        protected UiWindowController CurrentUIController;
        
        [Inject]
        protected SceneLoader SceneLoader { get; private set; }

        protected void ShowWindow(UiWindowController windowsUIController)
        {
            // Hides the previous window first. Showing the window that is already current hides it
            // and then shows it again.
            if (CurrentUIController != null)
            {
                CurrentUIController.HideWindow();
            }

            windowsUIController.ShowWindow();
            CurrentUIController = windowsUIController;
        }
    }
}
