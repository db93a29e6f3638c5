/*
 * In a debug build, opens the admin panel: each click on the button instantiates the panel prefab
 * under this object and has Zenject inject into it. Each click creates a new panel instance.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Admin
{
    internal class AdminPanelButton : MonoBehaviour
    {
        [SerializeField]
        private Button _openPanelButton;
        
        [Inject]
        private DiContainer _diContainer = null;

        [SerializeField]
        private AdminPanelUserInterface _adminPanelUi = null;

        private void Start()
        {
            // Only a debug build keeps the button; a release build drops it on its first frame.
            if (!Debug.isDebugBuild)
                Destroy(gameObject);
            // Destroy only takes effect at the end of the frame, so this listener is still added
            // in a release build. OnDestroy then removes it.
            _openPanelButton.onClick.AddListener(OpenAdminPanel);
        }

        private void OnDestroy()
        {
            _openPanelButton.onClick.RemoveAllListeners();
        }

        private void OpenAdminPanel()
        {
            var adminPanelWindow = Instantiate(_adminPanelUi, transform);
            // The panel is created at runtime with Instantiate, so its [Inject] members are filled
            // only by this explicit InjectGameObject call.
            _diContainer.InjectGameObject(adminPanelWindow.gameObject);
        }
    }
}
