/*
 * Button that adds press and release events alongside onClick.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Core.Ui
{
    public class UiButton : Button
    {
        public ButtonClickedEvent onButtonUp = new ButtonClickedEvent();
        public ButtonClickedEvent onButtonDown = new ButtonClickedEvent();
        
        /// <summary>
        /// Raised after the base handling on every pointer down, whatever the button's interactable
        /// state and whichever pointer button was used.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            onButtonDown?.Invoke();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            onButtonUp?.Invoke();
        }

        /// <summary>
        /// Removes the runtime listeners from all three events so that none keeps its targets
        /// referenced.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            onClick.RemoveAllListeners();
            onButtonUp.RemoveAllListeners();
            onButtonDown.RemoveAllListeners();
        }
    }
}
