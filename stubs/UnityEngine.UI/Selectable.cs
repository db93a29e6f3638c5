// Stand-in for UnityEngine.UI.Selectable and Button (Unity UI): interactable state, the pointer handlers and
// the click event. The player clicks with button.OnPointerClick(new PointerEventData(EventSystem.current)).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] private bool _interactable = true;

        public bool interactable
        {
            get => _interactable;
            set => _interactable = value;
        }

        public virtual bool IsInteractable() => _interactable;

        // Selection and visual state transitions are not modelled; subclasses add behaviour.
        public virtual void OnPointerDown(PointerEventData eventData) { }

        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => _onClick;
            set => _onClick = value;
        }

        /// <summary>Invokes onClick for a left click, only while active, enabled and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }

            _onClick.Invoke();
        }
    }
}
