// Stand-in for UnityEngine.UI.Toggle and Slider (Unity UI): the value, its change event and (Toggle) the
// click that flips it. No ToggleGroup and no dragging: the player sets Slider.value directly.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField] private bool _isOn;

        /// <summary>Raises onValueChanged when the value changes.</summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value)
                {
                    return;
                }

                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>A left click flips isOn, only while active, enabled and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }

            isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float _minValue;
        [SerializeField] private float _maxValue = 1f;
        [SerializeField] private float _value;
        [SerializeField] private SliderEvent _onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        /// <summary>Clamped to [_minValue, _maxValue]; a change raises onValueChanged.</summary>
        public float value
        {
            get => _value;
            set => Set(value);
        }

        private void Set(float input)
        {
            var clamped = Mathf.Clamp(input, _minValue, _maxValue);
            if (clamped == _value)
            {
                return;
            }

            _value = clamped;
            _onValueChanged.Invoke(clamped);
        }
    }
}
