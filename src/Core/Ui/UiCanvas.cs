/*
 * Holds a Canvas and the three RectTransform containers for scene controllers, popups and
 * notifications. All are set in the inspector and exposed read-only.
 */
using UnityEngine;

namespace Core.Ui
{
    public class UiCanvas : MonoBehaviour
    {
        [SerializeField] 
        private Canvas _uiCanvas;
        [SerializeField]
        private RectTransform _sceneControllerContainer;
        [SerializeField] 
        private RectTransform _popupContainer;
        [SerializeField] 
        private RectTransform _notificationContainer;

        public Canvas Canvas => _uiCanvas;
        public RectTransform PopupContainer => _popupContainer;
        public RectTransform SceneControllerContainer => _sceneControllerContainer;
        public RectTransform NotificationContainer => _notificationContainer;
    }
}
