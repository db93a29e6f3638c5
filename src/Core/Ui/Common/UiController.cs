/*
 * Base for UI behaviours. Zenject injects the UiManager, popups are opened through it, and the
 * RectTransform cast is made once and then cached.
 */
using UnityEngine;
using Zenject;

namespace Core.Ui.Common
{
    public abstract class UiController : MonoBehaviour
    {
        [Inject]
        protected UiManager Manager { get; private set; }

        private RectTransform _rectTransform;
        public RectTransform RectTransform => _rectTransform ?? (_rectTransform = transform as RectTransform);

        protected T OpenPopup<T>() where T : UiPopupController
        {
            return Manager.OpenPopup<T>();
        }
        
        /// <summary>
        /// Empty virtual hooks that subclasses override and extend.
        /// </summary>
        protected virtual void Start()
        {
        }
        
        protected virtual void OnDestroy()
        {
        }
    }
}
